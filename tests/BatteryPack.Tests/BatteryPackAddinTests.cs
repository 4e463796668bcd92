using System.Linq;
using BatteryPack.Core;
using BatteryPack.SwCAD.UI;
using SolidWorks.StandIn;
using Xunit;

namespace BatteryPack.Tests
{
    /// <summary>The battery-pack add-in on the stand-in SolidWorks, driven through its page handler's callbacks.</summary>
    public class BatteryPackAddinTests
    {
        private readonly StandInSldWorks _sw = new StandInSldWorks();
        private readonly BatteryPackApp _app = new BatteryPackApp();
        private readonly StandInAssembly _assembly;

        public BatteryPackAddinTests()
        {
            // Reset comes first, so the trial count and any saved licence are empty before the
            // add-in reads them on connecting.
            TestAppData.Reset();
            _app.ConnectToSW(_sw, 3);
            _assembly = _sw.NewAssembly();
        }

        [Fact]
        public void ConnectsWithItsCommandsAndDisconnects()
        {
            Assert.Same(_app, BatteryPackApp.Instance);
            // TrialMode is true because Reset left no saved licence.
            Assert.True(_app.TrialMode);
            Assert.Equal(4, _app.CellCatalogue.Companies.Count);
            var manager = _sw.CommandManagers[3];
            var tab = manager.Tabs.Single();
            Assert.Equal("Battery Pack", tab.Title);
            Assert.Equal(new[] { "CreateBatteryPack", "EditBatteryPack", "LicenceLogin", "ShowAbout" },
                         tab.CommandIds.Select(id => manager.FindCommand(id).Callback));

            // Disconnecting removes every command group and tab the add-in added to its manager.
            Assert.True(_app.DisconnectFromSW());
            Assert.Empty(manager.Groups);
            Assert.Empty(manager.Tabs);

            LicenseValidator.SaveLicense("KEY-1", GenerateMachineID.GetHashedMachineId());
            LicenseValidator.UpdateValidationTime();
            var licensed = new BatteryPackApp();
            licensed.ConnectToSW(new StandInSldWorks(), 4);
            Assert.False(licensed.TrialMode);
        }

        [Fact]
        public void DesignModeOkInsertsTheCellsStoresTheSpecAndCountsASession()
        {
            // The page and handler are built directly rather than through a command, so the combo
            // indices below pick catalogue entries by position.
            var pmp = new BatteryPackPMP(_sw, _app);
            var handler = new BatteryPackPmpHandler(pmp);
            handler.OnComboboxSelectionChanged(CtrlIds.Company, 3);      // Samsung SDI
            handler.OnComboboxSelectionChanged(CtrlIds.Country, 0);      // South Korea
            handler.OnComboboxSelectionChanged(CtrlIds.Chemistry, 0);    // Li-ion NMC, 3.6 V
            handler.OnComboboxSelectionChanged(CtrlIds.CellForm, 1);     // 21700
            handler.OnComboboxSelectionChanged(CtrlIds.CellCapacity, 1); // 5.0 Ah
            // Required 36 V and 20 Ah with a 3.6 V, 5.0 Ah cell give 36 / 3.6 = 10 in series and
            // 20 / 5.0 = 4 in parallel.
            handler.OnNumberboxChanged(CtrlIds.Voltage, 36);
            handler.OnNumberboxChanged(CtrlIds.Capacity, 20);
            // Reason 1 means Okay; AfterClose is called too, and the checks below run only after
            // both.
            handler.OnClose(1);
            handler.AfterClose();

            Assert.Equal(40, _assembly.Components.Count);                 // S 10 × P 4
            // Index 39 is the last of the 40 cells, at series position s = 9 and parallel position
            // p = 3, so x = 9 × 0.021 m = 0.189 and y = 3 × 0.021 m = 0.063; its name carries
            // instance number 40.
            var last = _assembly.Components[39];
            Assert.Equal("Cell_21700-40", last.Name2);
            Assert.Equal(0.189, last.Transform[9], 9);                    // s = 9, 21 mm pitch
            Assert.Equal(0.063, last.Transform[10], 9);                   // p = 3
            var info = _app.Documents.ActiveDocument.GeneralInfo;
            Assert.Equal("21700", info.CellSpec.FormName);
            Assert.Equal(5.0, info.CellSpec.Capacity);
            Assert.Equal(10, info.ElectricalConfig.SeriesCount);
            Assert.Equal(4, info.ElectricalConfig.ParallelCount);
            // One Okay counts exactly one trial session.
            Assert.Equal(1, TrialManager.SessionsUsed);

            // A plain part the add-in did not make, added through AddComponents3 like any other
            // part, shows that deletion removes only the add-in's cells.
            string bracket = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Bracket.SLDPRT");
            System.IO.File.WriteAllText(bracket, "");
            _assembly.AddComponents3(new[] { bracket }, new double[16], null);
            Assert.True(pmp.BatteryPackElementExists());
            pmp.DeleteAllBatteryPackComponents();
            Assert.Equal("Bracket-1", _assembly.Components.Single().Name2);   // the user's own part stays
            Assert.False(pmp.BatteryPackElementExists());
            // After deletion the assembly's feature tree is enabled.
            Assert.True(_assembly.EnableFeatureTree);
        }

        [Fact]
        public void CancelInsertsNothing()
        {
            var handler = new BatteryPackPmpHandler(new BatteryPackPMP(_sw, _app));
            handler.OnNumberboxChanged(CtrlIds.Voltage, 48);
            // Reason 2 is Cancel: nothing is inserted, no spec is stored in the document and no
            // session is counted, even though a voltage was entered.
            handler.OnClose(2);
            handler.AfterClose();

            Assert.Empty(_assembly.Components);
            Assert.Null(_app.Documents.ActiveDocument.GeneralInfo);
            Assert.Equal(0, TrialManager.SessionsUsed);
        }

        [Fact]
        public void ModeComboRebuildsThePageInTheOtherMode()
        {
            var handler = new BatteryPackPmpHandler(new BatteryPackPMP(_sw, _app));
            handler.OnComboboxSelectionChanged(CtrlIds.Mode, 1);
            handler.AfterClose();

            var page = _sw.OpenPage;
            Assert.Equal(new[] { "Mode", "Electrical Configuration", "Battery Supplier", "Cell Selection", "Pack Output" },
                         page.Groups.Select(g => g.Caption));
            // The rebuilt page has its own handler, taken from the page itself.
            var analyse = (BatteryPackPmpHandler)page.Handler;
            analyse.OnNumberboxChanged(CtrlIds.SeriesCount, 4);
            analyse.OnNumberboxChanged(CtrlIds.ParallelCount, 2);
            Assert.Equal("14.4", page.Control(CtrlIds.Voltage).Text);    // 4 × 3.6 V
            // Total cells is 4 × 2 = 8.
            Assert.Equal("8", page.Control(CtrlIds.TotalCells).Text);

            // Switching back to index 0 gives the design layout, and neither switch inserts cells
            // or counts a session.
            analyse.OnComboboxSelectionChanged(CtrlIds.Mode, 0);
            Assert.Equal("Required Output", _sw.OpenPage.Groups[1].Caption);
            Assert.Empty(_assembly.Components);
            Assert.Equal(0, TrialManager.SessionsUsed);
        }

        [Fact]
        public void ViewModelLoadsAnalyseSpecsAndRefusesOnesTheLibraryNoLongerHolds()
        {
            var vm = new PmpViewModel(_app.CellCatalogue);
            // Company id 99 is not in the catalogue, so Load returns false and the view model
            // stays in assembly-design mode.
            var gone = new CellSpec(99, "1", 1, 1, "18650", 3.0);
            Assert.False(vm.Load(new BatteryPackGeneralInfo(PmpMode.Analyse, gone, new ElectricalConfig(5, 3), null, null, null)));
            Assert.Equal(PmpMode.AssemblyDesign, vm.Mode);

            var held = _app.CellCatalogue.BuildSpec(3, 0, 0, 1, 0);     // Samsung 21700, 4.0 Ah
            Assert.True(vm.Load(new BatteryPackGeneralInfo(PmpMode.Analyse, held, new ElectricalConfig(5, 3),
                                                           new PackRequirements(12, 20), PackOutput.Empty, new LayoutOption(3, 5))));
            // The loaded 5S3P pack of a 3.6 V, 4.0 Ah cell gives 5 × 3.6 = 18 V and 3 × 4.0 = 12
            // Ah, so the output is recalculated rather than taken from the stored
            // PackOutput.Empty.
            Assert.Equal(5, vm.SeriesCount);
            Assert.Equal(3, vm.ParallelCount);
            Assert.Equal(18.0, vm.PackOutput.Voltage, 6);
            Assert.Equal(12.0, vm.PackOutput.CapacityAh, 6);
            Assert.Equal(3, vm.SelectedLayout.Rows);                      // the stored 3 × 5, not the first 1 × 15
            Assert.Equal(5, vm.SelectedLayout.Columns);
        }

        [Fact]
        public void CreateIsRefusedOnceTheTrialIsOver()
        {
            // Using up MaxSessions sessions ends the trial.
            for (int i = 0; i < TrialManager.MaxSessions; i++)
                TrialManager.IncrementSession();

            // RunCommand is true because the command exists and runs; the refusal shows only as a
            // message, and no page opens.
            Assert.True(_sw.RunCommand("CreateBatteryPack"));
            Assert.Contains("trial is over", _sw.LastMessage);
            Assert.Null(_sw.OpenPage);
        }
    }
}
