using System.Runtime.InteropServices;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace OtherProducts.SwCAD.UI
{
    /// <summary>
    /// The Other Products add-in that SolidWorks loads: one tab per product,
    /// each with a command opening that product's configurator page.
    /// </summary>
    [ComVisible(true)]
    [Guid("5B0B6C3E-7A2F-4C39-9A51-3D7E2C4F1A08")]
    public partial class DemoTabs : ISwAddin
    {
        /// <summary>
        /// The cookie is passed through to Load, which needs it for the command manager and the
        /// callback registration.
        /// </summary>
        public bool ConnectToSW(object ThisSW, int Cookie)
        {
            Load((ISldWorks)ThisSW, Cookie, this);
            return true;
        }

        public bool DisconnectFromSW()
        {
            Unload();
            return true;
        }

        // A command group with one command, and a tab for assemblies showing it.
        private void AddTab(string title, int groupId, string callbackName)
        {
            int errors = 0;
            var group = _cmdMgr.CreateCommandGroup2(groupId, title, title, title, -1, true, ref errors);
            // The callback and EnableAssemble are given by method name. SolidWorks calls them on
            // the object registered in Load, so these methods must stay public and keep their
            // names.
            int index = group.AddCommandItem2(title + " Configurator", -1, title, title, 0,
                callbackName, nameof(EnableAssemble), 0,
                (int)(swCommandItemType_e.swMenuItem | swCommandItemType_e.swToolbarItem));
            group.Activate();

            // The tab is created for assembly documents only.
            var tab = _cmdMgr.AddCommandTab((int)swDocumentTypes_e.swDocASSEMBLY, title);
            // The tab box takes command IDs, so the item index is first converted with
            // get_CommandID.
            tab.AddCommandTabBox().AddCommands(new[] { group.get_CommandID(index) },
                new[] { (int)swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow });
        }
    }
}
