// STAND-IN HOST: does SolidWorks' part, which can't be had here. It connects the add-ins to the
// stand-in SolidWorks, opens an empty assembly, then takes typed commands until input ends.
using System;
using System.Linq;
using BatteryPack.SwCAD.UI;
using OtherProducts.SwCAD.UI;
using SolidWorks.Interop.swpublished;
using SolidWorks.StandIn;

namespace SolidWorksHost
{
    public static class Program
    {
        public static void Main()
        {
            var sw = new StandInSldWorks();
            // SolidWorks itself finds add-ins through their registry entries and creates them over
            // COM; this host creates its two add-ins directly and gives each the cookie of its
            // position plus one.
            var addins = new ISwAddin[] { new BatteryPackApp(), new DemoTabs() };
            for (int i = 0; i < addins.Length; i++)
                addins[i].ConnectToSW(sw, i + 1);
            var assembly = sw.NewAssembly();

            foreach (var manager in sw.CommandManagers.Values)
            {
                foreach (var tab in manager.Tabs)
                {
                    Console.WriteLine("Tab \"" + tab.Title + "\": " + string.Join(", ", tab.CommandIds
                        .Select(manager.FindCommand).Select(c => c.Name + " (run " + c.Callback + ")")));
                }
            }
            Console.WriteLine("Commands: run <callback>, ok, cancel, page, components");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(new[] { ' ' }, 2);
                try
                {
                    switch (words[0])
                    {
                        case "run":
                            if (words.Length < 2 || !sw.RunCommand(words[1].Trim()))
                                Console.WriteLine("No enabled command with that callback.");
                            break;
                        case "ok":
                        case "cancel":
                            if (sw.OpenPage == null)
                                Console.WriteLine("No page is open.");
                            else
                                sw.OpenPage.Close(words[0] == "ok");
                            break;
                        case "page":
                            Console.WriteLine(sw.OpenPage == null ? "No page is open." : sw.OpenPage.ToString());
                            break;
                        case "components":
                            Console.WriteLine(assembly.Components.Count + " components");
                            assembly.Components.ForEach(c => Console.WriteLine("  " + c));
                            break;
                        case "":
                            break;
                        default:
                            Console.WriteLine("Unknown command: " + words[0]);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("The add-in failed: " + ex.GetType().Name + ": " + ex.Message);
                }
            }

            foreach (var addin in addins)
                addin.DisconnectFromSW();
        }
    }
}
