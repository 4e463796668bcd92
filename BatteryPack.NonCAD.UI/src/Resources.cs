/*
 * Fixed English strings for the licence dialogs, each exposed as a property that returns a
 * literal.
 */
namespace EGLanguageSupport
{
    /// <summary>The strings of the licence dialogs.</summary>
    public static class Resources
    {
        public static string ProductName => "Battery Pack Designer for SolidWorks";
        public static string About => "About";
        public static string EnterLoginDetails => "Enter login details";
        public static string Email => "Email";
        public static string LicenseFile => "Licence file";
        /// <summary>
        /// This is file-dialog filter syntax: label and pattern pairs are separated by |, and the
        /// patterns within one entry are separated by ;.
        /// </summary>
        public static string LicenseFileFilter => "Licence files (*.json;*.lic)|*.json;*.lic|All files (*.*)|*.*";
        public static string Browse => "Browse…";
        public static string Login => "Login";
        public static string EnterEmail => "Enter the email the licence was bought with.";
        public static string CheckingLicense => "Checking the licence…";
        public static string ErrorInvalidLicenseData => "The licence data is not valid, or no key is free for this machine.";
        public static string LicenseError => "Licence error";
        /// <summary>
        /// These are composite formats. VersionFormat takes the assembly version, LicensedFormat
        /// takes the key, and TrialFormat takes the sessions used followed by MaxSessions, as
        /// UCEGBdryAbout fills them.
        /// </summary>
        public static string VersionFormat => "Version {0}";
        public static string LicensedFormat => "Licensed: {0}";
        public static string TrialFormat => "Trial: {0} of {1} sessions used";
    }
}
