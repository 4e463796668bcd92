using System;
using System.IO;

namespace BatteryPack.Core
{
    /// <summary>
    /// Counts the trial sessions used, kept in the user's application-data folder.
    /// The trial is over once MaxSessions have been used.
    /// </summary>
    public static class TrialManager
    {
        public const int MaxSessions = 10;

        private static string CountFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BatteryPack", "trial.txt");

        public static int SessionsUsed
        {
            get
            {
                int used;
                // A missing file, or text that is not an integer, reads as 0 sessions used.
                return File.Exists(CountFile) && int.TryParse(File.ReadAllText(CountFile), out used) ? used : 0;
            }
        }

        /// <summary>
        /// With &gt;=, the trial ends as soon as the tenth session has been counted.
        /// </summary>
        public static bool IsTrialOver => SessionsUsed >= MaxSessions;

        public static void IncrementSession()
        {
            // Read and write are separate steps, so the count is the value on disk plus one at
            // this moment.
            int used = SessionsUsed + 1;
            Directory.CreateDirectory(Path.GetDirectoryName(CountFile));
            File.WriteAllText(CountFile, used.ToString());
        }
    }
}
