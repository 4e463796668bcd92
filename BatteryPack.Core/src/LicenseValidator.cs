using System;
using System.IO;
using Newtonsoft.Json;

namespace BatteryPack.Core
{
    /// <summary>
    /// Keeps this machine's licence key, with the time it was last validated,
    /// in the user's application-data folder.
    /// </summary>
    public static class LicenseValidator
    {
        private const int ValidationDays = 30;

        private static string LicenseFile => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BatteryPack", "license.json");

        public static void SaveLicense(string key, string machineId)
        {
            // Replaces the whole file, so LastValidated starts at DateTime.MinValue until
            // UpdateValidationTime stamps it.
            Write(new SavedLicense { Key = key, MachineId = machineId });
        }

        public static void UpdateValidationTime()
        {
            var saved = Read();
            if (saved == null)
                return;
            // UTC here matches the UtcNow comparison in GetLicense.
            saved.LastValidated = DateTime.UtcNow;
            Write(saved);
        }

        /// <summary>
        /// The saved key, or null when none is saved or it was saved for another machine;
        /// with checkValidationTime, also null when it was last validated over 30 days ago.
        /// </summary>
        public static string GetLicense(bool checkValidationTime)
        {
            var saved = Read();
            // A file copied from another machine holds that machine's hashed id and so gives null
            // here.
            if (saved == null || saved.MachineId != GenerateMachineID.GetHashedMachineId())
                return null;
            // A key saved but never stamped has LastValidated at DateTime.MinValue and always
            // fails this check.
            if (checkValidationTime && DateTime.UtcNow - saved.LastValidated > TimeSpan.FromDays(ValidationDays))
                return null;
            return saved.Key;
        }

        private static SavedLicense Read()
        {
            // Malformed JSON in the file throws rather than giving null.
            return File.Exists(LicenseFile)
                ? JsonConvert.DeserializeObject<SavedLicense>(File.ReadAllText(LicenseFile))
                : null;
        }

        private static void Write(SavedLicense saved)
        {
            // Creates the BatteryPack folder on first write; it does nothing when the folder
            // exists.
            Directory.CreateDirectory(Path.GetDirectoryName(LicenseFile));
            File.WriteAllText(LicenseFile, JsonConvert.SerializeObject(saved));
        }

        private sealed class SavedLicense
        {
            public string Key { get; set; }
            public string MachineId { get; set; }
            public DateTime LastValidated { get; set; }
        }
    }
}
