using System;
using System.Security.Cryptography;
using System.Text;

namespace BatteryPack.Core
{
    /// <summary>Identifies this machine for node-locked licences.</summary>
    public static class GenerateMachineID
    {
        /// <summary>The SHA-256 of the machine's name, as lower-case hex.</summary>
        public static string GetHashedMachineId()
        {
            using (var sha = SHA256.Create())
            {
                // The id depends only on the machine name, so renaming the machine changes it and
                // a saved licence stops matching. The result is 64 hex characters.
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                return BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
