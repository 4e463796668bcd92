// STAND-IN for SolidWorks' PropertyManager pages: a page keeps its groups and controls with their
// values; closing it calls the handler's OnClose (1 Okay, 2 Cancel) then AfterClose.
using System;
using System.Collections.Generic;
using System.Linq;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace SolidWorks.StandIn
{
    public sealed class StandInPage : IPropertyManagerPage2
    {
        private readonly StandInSldWorks _sw;

        internal StandInPage(StandInSldWorks sw, string title, int options, IPropertyManagerPage2Handler9 handler)
        {
            _sw = sw;
            Title = title;
            Options = options;
            Handler = handler;
        }

        public string Title { get; }
        public int Options { get; }
        public IPropertyManagerPage2Handler9 Handler { get; }
        public List<StandInGroup> Groups { get; } = new List<StandInGroup>();

        /// <summary>
        /// Options is ignored here, while SolidWorks reads it to decide how the group box is shown.
        /// </summary>
        public object AddGroupBox(int Id, string Caption, int Options)
        {
            var group = new StandInGroup(Id, Caption);
            Groups.Add(group);
            return group;
        }

        /// <summary>
        /// This only records the page as the open one and returns 0, whereas SolidWorks displays
        /// the page in the PropertyManager.
        /// </summary>
        public int Show2(int Options)
        {
            _sw.OpenPage = this;
            return 0;
        }

        /// <summary>Closes the page as its OK (true) or Cancel (false) button does.</summary>
        public void Close(bool Okay)
        {
            Handler.OnClose(Okay ? 1 : 2);
            if (_sw.OpenPage == this)
                _sw.OpenPage = null;
            Handler.AfterClose();
        }

        public StandInControl Control(int id)
        {
            return Groups.SelectMany(g => g.Controls).First(c => c.Id == id);
        }

        public override string ToString()
        {
            return "Page \"" + Title + "\"" + string.Concat(Groups.Select(g => Environment.NewLine + g));
        }
    }

    public sealed class StandInGroup : IPropertyManagerPageGroup
    {
        internal StandInGroup(int id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        public int Id { get; }
        public string Caption { get; }
        public List<StandInControl> Controls { get; } = new List<StandInControl>();

        /// <summary>
        /// LeftAlign and Tip are dropped, while SolidWorks uses them to align the control and to
        /// show its tooltip.
        /// </summary>
        public object AddControl2(int Id, short ControlType, string Caption, short LeftAlign, int Options, string Tip)
        {
            var control = new StandInControl(Id, (swPropertyManagerPageControlType_e)ControlType, Caption, Options);
            Controls.Add(control);
            return control;
        }

        public override string ToString()
        {
            return "  Group \"" + Caption + "\"" + string.Concat(Controls.Select(c => Environment.NewLine + "    " + c));
        }
    }

    /// <summary>Any page control: label, button, text box, combo box or number box.</summary>
    public sealed class StandInControl : IPropertyManagerPageCombobox, IPropertyManagerPageNumberbox,
        IPropertyManagerPageTextbox, IPropertyManagerPageButton, IPropertyManagerPageLabel
    {
        internal StandInControl(int id, swPropertyManagerPageControlType_e type, string caption, int options)
        {
            Id = id;
            Type = type;
            Caption = caption;
            Options = options;
        }

        public int Id { get; }
        public swPropertyManagerPageControlType_e Type { get; }
        public string Caption { get; set; }
        public int Options { get; }
        public int Style { get; set; }
        public List<string> Items { get; } = new List<string>();
        public short CurrentSelection { get; set; } = -1;
        public double Value { get; set; }
        public double Minimum { get; private set; }
        public double Maximum { get; private set; }
        public string Text { get; set; } = "";

        public short AddItems(object Texts)
        {
            var texts = Texts as string[] ?? new[] { (string)Texts };
            Items.AddRange(texts);
            return (short)(Items.Count - 1);
        }

        public void Clear()
        {
            Items.Clear();
            CurrentSelection = -1;
        }

        /// <summary>
        /// Only the bounds are kept. Units, Inclusive and the three increments are ignored here,
        /// though SolidWorks applies them to the number box.
        /// </summary>
        public bool SetRange2(int Units, double Minimum, double Maximum, bool Inclusive, double Increment, double FastIncrement, double SlowIncrement)
        {
            this.Minimum = Minimum;
            this.Maximum = Maximum;
            return true;
        }

        public override string ToString()
        {
            string kind = Type.ToString().Replace("swControlType_", "");
            switch (Type)
            {
                case swPropertyManagerPageControlType_e.swControlType_Combobox:
                    string selected = CurrentSelection >= 0 && CurrentSelection < Items.Count ? Items[CurrentSelection] : "";
                    return string.Format("[{0}] {1} \"{2}\": {3}  (items: {4})", Id, kind, Caption, selected, string.Join(" | ", Items));
                case swPropertyManagerPageControlType_e.swControlType_Numberbox:
                    return string.Format("[{0}] {1} \"{2}\": {3} ({4}..{5})", Id, kind, Caption, Value, Minimum, Maximum);
                case swPropertyManagerPageControlType_e.swControlType_Textbox:
                    return string.Format("[{0}] {1} \"{2}\": {3}", Id, kind, Caption, Text);
                default:
                    return string.Format("[{0}] {1} \"{2}\"", Id, kind, Caption);
            }
        }
    }
}
