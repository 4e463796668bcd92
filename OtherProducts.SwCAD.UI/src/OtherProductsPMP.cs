/*
 * Builds and shows a SolidWorks PropertyManager page titled with the given text, holding one
 * checked group box with a placeholder label. Show creates a handler bound to this instance and
 * passes it to CreatePropertyManagerPage. If creation fails, it returns without adding controls.
 * OnPageClosed clears the page reference, after which Close does nothing.
 */
using System;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace OtherProducts.SwCAD.UI
{
    public class OtherProductsPMP
    {
        private readonly ISldWorks _swApp;
        private readonly string _title;

        private IPropertyManagerPage2 _page;
        private OtherProductsPmpHandler _handler;

        // control ids on the page
        private const int GRP_ID = 1;
        private const int LBL_ID = 2;

        public OtherProductsPMP(ISldWorks sw, string title)
        {
            _swApp = sw ?? throw new ArgumentNullException(nameof(sw));
            _title = title;
        }

        internal void Show()
        {
            int errors = 0;

            // no AutoClose
            int options = (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_OkayButton
                        | (int)swPropertyManagerPageOptions_e.swPropertyManagerOptions_CancelButton;

            // The handler is built first because page creation takes it as its callback target.
            _handler = new OtherProductsPmpHandler(this);

            _page = (IPropertyManagerPage2)_swApp.CreatePropertyManagerPage(
                _title,
                options,
                _handler,
                ref errors);

            // A null page or any status other than Okay stops here, so nothing is added or shown.
            if (_page == null || errors != (int)swPropertyManagerPageStatus_e.swPropertyManagerPage_Okay)
            {
                return;
            }

            var group = (IPropertyManagerPageGroup)_page.AddGroupBox(
                GRP_ID,
                _title,
                (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Visible
                | (int)swAddGroupBoxOptions_e.swGroupBoxOptions_Checked);

            group.AddControl2(
                LBL_ID,
                (short)swPropertyManagerPageControlType_e.swControlType_Label,
                "Configurator UI will appear here.\nWork in Progress.",
                (short)swPropertyManagerPageControlLeftAlign_e.swControlAlign_LeftEdge,
                (int)swAddControlOptions_e.swControlOptions_Visible
                | (int)swAddControlOptions_e.swControlOptions_Enabled,
                "");

            _page.Show2(0);
        }

        public void Close()
        {
            // Passing true closes the page as if OK were pressed; the null check covers calls
            // before Show or after OnPageClosed.
            _page?.Close(true);
        }

        internal void OnPageClosed()
        {
            _page = null;
        }
    }
}
