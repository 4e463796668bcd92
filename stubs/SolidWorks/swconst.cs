// STAND-IN for SolidWorks.Interop.swconst: only the constants that the add-ins use.
// Values follow the add-ins' own comments where they give one.
using System;

namespace SolidWorks.Interop.swconst
{
    /// <summary>
    /// This stub declares only the assembly member; SolidWorks's swDocumentTypes_e also has part,
    /// drawing and other document types.
    /// </summary>
    public enum swDocumentTypes_e { swDocASSEMBLY = 2 }

    public enum swDeleteSelectionOptions_e { swDelete_Children = 2 }

    public enum swMessageBoxIcon_e { swMbQuestion = 3, swMbStop = 4 }

    public enum swMessageBoxBtn_e { swMbOk = 2, swMbYesNo = 5 }

    public enum swMessageBoxResult_e { swMbHitYes = 6 }

    [Flags]
    public enum swPropertyManagerPageOptions_e
    {
        swPropertyManagerOptions_OkayButton = 1,
        swPropertyManagerOptions_CancelButton = 2
    }

    public enum swPropertyManagerPageStatus_e { swPropertyManagerPage_Okay = 0 }

    [Flags]
    public enum swAddGroupBoxOptions_e
    {
        swGroupBoxOptions_Checked = 2,
        swGroupBoxOptions_Visible = 4,
        swGroupBoxOptions_Expanded = 8
    }

    [Flags]
    public enum swAddControlOptions_e
    {
        swControlOptions_Visible = 1,
        swControlOptions_Enabled = 2
    }

    public enum swPropertyManagerPageControlType_e
    {
        swControlType_Label = 1,
        swControlType_Button = 3,
        swControlType_Textbox = 5,
        swControlType_Combobox = 7,
        swControlType_Numberbox = 8
    }

    public enum swPropertyManagerPageControlLeftAlign_e { swControlAlign_LeftEdge = 1 }

    public enum swNumberboxUnitType_e { swNumberBox_UnitlessDouble = 3 }

    public enum swPropMgrPageComboBoxStyle_e { swPropMgrPageComboBoxStyle_EditBoxReadOnly = 4 }

    public enum swPropMgrPageTextBoxStyle_e { swPropMgrPageTextBoxStyle_ReadOnly = 2 }

    [Flags]
    public enum swCommandItemType_e { swMenuItem = 1, swToolbarItem = 2 }

    public enum swCommandTabButtonTextDisplay_e { swCommandTabButton_TextBelow = 4 }
}
