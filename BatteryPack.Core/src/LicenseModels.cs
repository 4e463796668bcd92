using System.Collections.Generic;

namespace BatteryPack.Core
{
    /// <summary>A licence file: the buyer's email and the keys bought.</summary>
    public class LicenseFileModel
    {
        /// <summary>
        /// Filled by Json.NET from the licence file; an absent Keys entry leaves the list null.
        /// </summary>
        public string Email { get; set; }
        public List<string> Keys { get; set; }
    }

    /// <summary>The licence server's answer to nodelock/checkkey.</summary>
    public class CheckKeyResponse
    {
        public bool IsUsed { get; set; }
    }

    /// <summary>The licence server's answer to nodelock/get-assigned-key.</summary>
    public class AssignedKeyResponse
    {
        /// <summary>
        /// LicenseKey only carries a key when Found is true.
        /// </summary>
        public bool Found { get; set; }
        public string LicenseKey { get; set; }
    }
}
