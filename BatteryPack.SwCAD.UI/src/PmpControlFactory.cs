using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace BatteryPack.SwCAD.UI
{
    /// <summary>
    /// Centralises every piece of PMP control plumbing that's easy to get wrong.
    ///
    /// SolidWorks PMP control quirks this factory enforces:
    ///
    ///   Visible+Enabled  = Options  3   (0x3)
    ///   Visible only     = Options  1   (0x1)
    ///   Enabled only     = Options  2   (0x2)
    ///
    ///   Numberbox  SetRange2: min/max MUST use the user display unit (mm, V, Ah — NOT metres/SI)
    ///
    ///   Caption labels: every label gets ID = pairedId + 1000 so it never collides with a control ID.
    /// </summary>
    internal static class PmpControlFactory
    {
        // All labels and visible controls: Visible (1) + Enabled (2) = 0x3
        private static int EnabledVisible => (int)(swAddControlOptions_e.swControlOptions_Visible |
                                                    swAddControlOptions_e.swControlOptions_Enabled);

        // Visible-only options
        private static int VisibleOnly => (int)swAddControlOptions_e.swControlOptions_Visible;

        // Every control is aligned to the group's left edge
        private static short LeftEdge => (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge;

        // ── Group ────────────────────────────────────────────────────────────────

        public static IPropertyManagerPageGroup AddGroup(IPropertyManagerPage2 page, string title)
        {
            // Groups open expanded, so their controls show without the user clicking the header.
            int ext = (int)(swAddGroupBoxOptions_e.swGroupBoxOptions_Visible |
                            swAddGroupBoxOptions_e.swGroupBoxOptions_Expanded);
            return (IPropertyManagerPageGroup)page.AddGroupBox(0, title, ext);
        }

        // ── Numberbox ────────────────────────────────────────────────────────────

        /// <summary>
        /// Adds a Numberbox with its left-side label.
        /// All numeric values (min, max, increment, default) must be in USER DISPLAY units:
        ///   Millimetres  (not metres)
        ///   Volts        (not SI volts — same in this case)
        ///   Ampere-hours (not Coulombs)
        /// </summary>
        public static IPropertyManagerPageNumberbox AddNumberBox(
            IPropertyManagerPageGroup grp,
            int id, string label,
            double defaultVal, double increment, double min, double max)
        {
            // Added before its control because a PMP group stacks controls in the order they are
            // added, which puts the caption directly above the box.
            AddCaptionLabel(grp, id, label);

            // The box's own caption repeats the label text, and the same text is passed again as
            // its tooltip.
            var nb = (IPropertyManagerPageNumberbox)grp.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Numberbox,
                label, LeftEdge, EnabledVisible, label);

            // SetRange2: Inclusive = true (range is [min, max], not exclusive)
            nb.SetRange2((int)swNumberboxUnitType_e.swNumberBox_UnitlessDouble,
                         min, max, true, increment, increment * 10, defaultVal);
            nb.Value = defaultVal;
            return nb;
        }

        // ── Combobox ─────────────────────────────────────────────────────────────

        public static IPropertyManagerPageCombobox AddComboBox(
            IPropertyManagerPageGroup grp, int id, string label)
        {
            AddCaptionLabel(grp, id, label);

            var cb = (IPropertyManagerPageCombobox)grp.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Combobox,
                label, LeftEdge, EnabledVisible, label);

            // Read-only edit box: the user can only pick one of the listed items, never type a
            // value.
            cb.Style = (int)swPropMgrPageComboBoxStyle_e.swPropMgrPageComboBoxStyle_EditBoxReadOnly;
            return cb;
        }

        // ── Read-only textbox ────────────────────────────────────────────────────

        public static IPropertyManagerPageTextbox AddReadOnlyTextbox(
            IPropertyManagerPageGroup grp, int id, string label)
        {
            AddCaptionLabel(grp, id, label);

            var tb = (IPropertyManagerPageTextbox)grp.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Textbox,
                label, LeftEdge, EnabledVisible, label);

            // Read-only, so the box only displays text and the user cannot edit it.
            tb.Style = (int)swPropMgrPageTextBoxStyle_e.swPropMgrPageTextBoxStyle_ReadOnly;
            return tb;
        }

        // ── Button ───────────────────────────────────────────────────────────────

        public static IPropertyManagerPageButton AddButton(
            IPropertyManagerPageGroup grp, int id, string caption, string tip)
        {
            var btn = (IPropertyManagerPageButton)grp.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Button,
                caption, LeftEdge, EnabledVisible, tip);
            btn.Caption = caption;
            return btn;
        }

        // ── Warning label ────────────────────────────────────────────────────────

        public static IPropertyManagerPageLabel AddWarningLabel(
            IPropertyManagerPageGroup grp, int id)
        {
            // Starts with an empty caption and tooltip, and gets no paired caption label, so its
            // id + 1000 stays free.
            return (IPropertyManagerPageLabel)grp.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Label,
                "", LeftEdge, EnabledVisible, "");
        }

        // ── Paired caption label ─────────────────────────────────────────────────

        private const int LabelIdOffset = 1000;

        /// <summary>
        /// Example: control 12 gets label 1012. Keep every control ID below 1000, or a control
        /// could share an ID with another control's label (control 1012 against the label of
        /// control 12).
        /// </summary>
        private static void AddCaptionLabel(IPropertyManagerPageGroup grp, int pairedControlId, string text)
        {
            // ID = pairedControlId + LabelIdOffset  (1000+) so it never collides with a control ID.
            grp.AddControl2(
                pairedControlId + LabelIdOffset,
                (short)swPropertyManagerPageControlType_e.swControlType_Label,
                text, LeftEdge, EnabledVisible, text);
        }

        // Default options for standalone labels: Visible (1) + Enabled (2) = 0x3
        private static int DefaultOpts => (int)(swAddControlOptions_e.swControlOptions_Visible |
                                                 swAddControlOptions_e.swControlOptions_Enabled);

        /// <summary>
        /// Adds a plain instruction label with Visible+Enabled options.
        /// Use this instead of AddWarningLabel for standalone instruction text.
        /// </summary>
        public static IPropertyManagerPageLabel AddLabel(
            IPropertyManagerPageGroup grp, int id, string tip)
        {
            // The caption is empty; the given text goes only to the tooltip.
            return (IPropertyManagerPageLabel)grp.AddControl2(
                id,
                (short)swPropertyManagerPageControlType_e.swControlType_Label,
                "", LeftEdge, DefaultOpts, tip);
        }
    }
}
