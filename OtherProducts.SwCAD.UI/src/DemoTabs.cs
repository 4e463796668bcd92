using BatteryPack.Core;
using SolidWorks.Interop.sldworks;

namespace OtherProducts.SwCAD.UI
{
    /// <summary>
    /// Demo command set.
    /// Only the PMP content is specific to each tab.
    /// </summary>
    public partial class DemoTabs
    {
        private ISldWorks _swApp;
        private ICommandManager _cmdMgr;

        // Unique command group ids (keep unique across your addin)
        private const int MotorGrpId = 9001;
        private const int PressureVesselGrpId = 9002;
        private const int HeatExchangerGrpId = 9003;

        private OtherProductsPMP _activePmp;

        /// <summary>
        /// These titles also name the pages, e.g. "Motor Configurator".
        /// </summary>
        private string _motorTab = "Motor";
        private string _pressureVesselTab = "Pressure Vessel";
        private string _heatExchangerTab = "Heat Exchanger";

        public void Load(ISldWorks swApp, int cookie, object addinInstance)
        {
            Logger.Info("Loading Demo Tabs");

            _swApp = swApp;
            // The command manager and the callback target are both set before AddTab, which uses
            // _cmdMgr.
            _cmdMgr = swApp.GetCommandManager(cookie);

            // Register this add-in as the target of command callbacks
            swApp.SetAddinCallbackInfo(0, addinInstance, cookie);

            // Create 3 tabs, each bound to its command by name.
            AddTab(_motorTab, MotorGrpId, nameof(CreateMotorConfigurator));
            AddTab(_pressureVesselTab, PressureVesselGrpId, nameof(CreatePressureVesselConfigurator));
            AddTab(_heatExchangerTab, HeatExchangerGrpId, nameof(CreateHeatExchangerConfigurator));

            Logger.Info("Demo Tabs Loaded");
        }

        public void Unload()
        {
            // This only drops the reference; an open page is not closed here.
            _activePmp = null;

            // Groups are removed by the same IDs that Load created them with; a changed ID leaves
            // its group behind.
            _cmdMgr?.RemoveCommandGroup(MotorGrpId);
            _cmdMgr?.RemoveCommandGroup(PressureVesselGrpId);
            _cmdMgr?.RemoveCommandGroup(HeatExchangerGrpId);
        }

        // ----------------- commands (public, callable by string) -----------------

        public void CreateMotorConfigurator()
        {
            OpenPmp($"{_motorTab} Configurator");
        }

        public void CreatePressureVesselConfigurator()
        {
            OpenPmp($"{_pressureVesselTab} Configurator");
        }

        public void CreateHeatExchangerConfigurator()
        {
            OpenPmp($"{_heatExchangerTab} Configurator");
        }

        private void OpenPmp(string title)
        {
            // Each command replaces _activePmp, so an earlier page object is no longer referenced
            // here.
            _activePmp = new OtherProductsPMP(_swApp, title);
            _activePmp.Show();
        }

        /// <summary>
        /// This is the enable method that AddTab names for every command; the return value 1 means
        /// enabled.
        /// </summary>
        public int EnableAssemble()
        {
            // Always enabled
            return 1;
        }
    }
}
