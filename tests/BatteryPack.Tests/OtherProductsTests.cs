/*
 * Connects the DemoTabs add-in with cookie 7 and checks that it makes three tabs, each with one
 * command that opens a configurator page holding one group and one placeholder control. After Ok
 * closes the page, disconnecting removes the groups and tabs, and the command can no longer be
 * run.
 */
using System.Linq;
using OtherProducts.SwCAD.UI;
using SolidWorks.Interop.swpublished;
using SolidWorks.StandIn;
using Xunit;

namespace BatteryPack.Tests
{
    public class OtherProductsTests
    {
        [Fact]
        public void TabsOpenTheirConfiguratorPagesAndGoOnUnload()
        {
            var sw = new StandInSldWorks();
            ISwAddin addin = new DemoTabs();
            Assert.True(addin.ConnectToSW(sw, 7));
            sw.NewAssembly();

            var manager = sw.CommandManagers[7];
            Assert.Equal(new[] { "Motor", "Pressure Vessel", "Heat Exchanger" }, manager.Tabs.Select(t => t.Title));
            Assert.Equal(new[] { "CreateMotorConfigurator", "CreatePressureVesselConfigurator", "CreateHeatExchangerConfigurator" },
                         manager.Tabs.Select(t => manager.FindCommand(t.CommandIds.Single()).Callback));

            Assert.True(sw.RunCommand("CreateMotorConfigurator"));
            var page = sw.OpenPage;
            Assert.Equal("Motor Configurator", page.Title);
            Assert.Equal("Motor Configurator", page.Groups.Single().Caption);
            Assert.StartsWith("Configurator UI will appear here.", page.Groups.Single().Controls.Single().Caption);
            page.Close(true);
            Assert.Null(sw.OpenPage);

            Assert.True(addin.DisconnectFromSW());
            Assert.Empty(manager.Groups);
            Assert.Empty(manager.Tabs);
            Assert.False(sw.RunCommand("CreateMotorConfigurator"));
        }
    }
}
