/*
 * On connect, the add-in sets the static Instance, loads the cell catalogue from
 * Data/DesignData.db beside the assembly, sets TrialMode from the licence check, and builds the
 * document manager and the page. Only after that does it register its callbacks and commands,
 * which use those objects. SolidWorks calls each command by the method name passed to
 * AddCommandItem2. Create and Edit open the same page and differ only in the flag passed to Show,
 * and both are blocked once a trial is over. Licence Login reruns the licence check, so TrialMode
 * follows a new key without a restart.
 */
using System.IO;
using System.Runtime.InteropServices;
using BatteryPack.Core;
using BatteryPack.NonCAD.UI;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using SolidWorks.Interop.swpublished;

namespace BatteryPack.SwCAD.UI
{
    /// <summary>
    /// The battery-pack add-in that SolidWorks loads: opens the cell library, decides licensed
    /// or trial, and adds the Battery Pack commands for assemblies.
    /// No WPF type is named here outside the Licence Login and About commands: the start must
    /// run where WPF does not.
    /// </summary>
    [ComVisible(true)]
    [Guid("C2E1F6A4-3B8D-4F0E-9D27-6A5B1E8C4D93")]
    public sealed class BatteryPackApp : ISwAddin
    {
        /// <summary>
        /// Both CreateCommandGroup2 and DisconnectFromSW's RemoveCommandGroup use this id, so they
        /// must keep the same value.
        /// </summary>
        private const int CommandGroupId = 8001;

        private ISldWorks _sw;
        private ICommandManager _cmdMgr;
        private BatteryPackPMP _pmp;

        public static BatteryPackApp Instance { get; private set; }

        public CellCatalogueService CellCatalogue { get; private set; }
        public DocumentManager Documents { get; private set; }
        public bool TrialMode { get; private set; }

        public bool ConnectToSW(object ThisSW, int Cookie)
        {
            Instance = this;
            _sw = (ISldWorks)ThisSW;

            string folder = Path.GetDirectoryName(typeof(BatteryPackApp).Assembly.Location);
            CellCatalogue = new CellCatalogueService(new DesignDataSql(Path.Combine(folder, "Data", "DesignData.db")));
            CellCatalogue.Load();
            // A null key from GetLicense means there is no licence, so the add-in runs in trial
            // mode.
            TrialMode = LicenseValidator.GetLicense(true) == null;
            Documents = new DocumentManager(_sw);
            _pmp = new BatteryPackPMP(_sw, this);

            // This must come before AddCommands, because it tells SolidWorks which object receives
            // the callbacks named there.
            _sw.SetAddinCallbackInfo(0, this, Cookie);
            _cmdMgr = _sw.GetCommandManager(Cookie);
            AddCommands();
            Logger.Info("Battery Pack add-in loaded" + (TrialMode ? " in trial mode" : ""));
            return true;
        }

        public bool DisconnectFromSW()
        {
            // The null check covers a disconnect that happens when no command manager was ever
            // fetched.
            _cmdMgr?.RemoveCommandGroup(CommandGroupId);
            return true;
        }

        // ── Commands (called by SolidWorks by name) ──────────────────────────────

        public void CreateBatteryPack()
        {
            if (!TrialRefused())
                _pmp.Show(false);
        }

        public void EditBatteryPack()
        {
            if (!TrialRefused())
                _pmp.Show(true);
        }

        public void LicenceLogin()
        {
            LicenseUiManager.DisplayLoginUI();
            TrialMode = LicenseValidator.GetLicense(true) == null;
        }

        public void ShowAbout()
        {
            LicenseUiManager.ShowLicenseManager();
        }

        // ── Private ──────────────────────────────────────────────────────────────

        private bool TrialRefused()
        {
            // A licensed session is never refused. A trial session is refused only once
            // TrialManager's count has reached MaxSessions; for example, with 10 of 10 sessions
            // used, both page commands stop here.
            if (!TrialMode || !TrialManager.IsTrialOver)
                return false;
            _sw.SendMsgToUser2("The Battery Pack trial is over. Use Licence Login to go on.",
                (int)swMessageBoxIcon_e.swMbStop, (int)swMessageBoxBtn_e.swMbOk);
            return true;
        }

        private void AddCommands()
        {
            int errors = 0;
            var group = _cmdMgr.CreateCommandGroup2(CommandGroupId, "Battery Pack", "Battery Pack",
                "Battery pack design", -1, true, ref errors);
            // The ids come back in the order the commands are added, and the tab box below takes
            // one text mode per id, so the two arrays must stay the same length.
            var ids = new[]
            {
                AddCommand(group, "Create Battery Pack", nameof(CreateBatteryPack)),
                AddCommand(group, "Edit Battery Pack", nameof(EditBatteryPack)),
                AddCommand(group, "Licence Login", nameof(LicenceLogin)),
                AddCommand(group, "About", nameof(ShowAbout))
            };
            group.Activate();

            // The tab is registered only for assembly documents, so it appears only when an
            // assembly is active.
            var tab = _cmdMgr.AddCommandTab((int)swDocumentTypes_e.swDocASSEMBLY, "Battery Pack");
            var textBelow = (int)swCommandTabButtonTextDisplay_e.swCommandTabButton_TextBelow;
            tab.AddCommandTabBox().AddCommands(ids, new[] { textBelow, textBelow, textBelow, textBelow });
        }

        private static int AddCommand(CommandGroup group, string name, string callback)
        {
            // A position of -1 appends the item, and the option flags put it in both the menu and
            // the toolbar. The returned index is then turned into the command id that the tab box
            // needs.
            int index = group.AddCommandItem2(name, -1, name, name, 0, callback, "", 0,
                (int)(swCommandItemType_e.swMenuItem | swCommandItemType_e.swToolbarItem));
            return group.get_CommandID(index);
        }
    }
}
