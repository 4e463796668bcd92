/*
 * Gives the tests a private application-data folder, GUID-named once per run, by setting
 * XDG_CONFIG_HOME and deleting any earlier contents. Tests run one at a time because they share
 * this process-wide variable.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BatteryPack.Tests
{
    /// <summary>Keeps the application-data folder (trial count, saved licence) in a temporary folder.</summary>
    internal static class TestAppData
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "batterypack-tests-" + Guid.NewGuid().ToString("N"));

        public static void Reset()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root);
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            Assert.StartsWith(Root, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
        }
    }
}
