using System.Windows.Controls;
using BatteryPack.Core;
using Strings = EGLanguageSupport.Resources;

namespace BatteryPack.NonCAD.UI
{
    /// <summary>About: the product's name and version, and the licence state (key, or trial sessions used).</summary>
    public partial class UCEGBdryAbout : UserControl
    {
        public UCEGBdryAbout()
        {
            InitializeComponent();
            txtVersion.Text = string.Format(Strings.VersionFormat, GetType().Assembly.GetName().Version);
            // A null key is taken as unlicensed, and then the trial line shows the sessions used
            // out of the maximum instead of a key.
            string key = LicenseValidator.GetLicense(false);
            txtLicense.Text = key != null
                ? string.Format(Strings.LicensedFormat, key)
                : string.Format(Strings.TrialFormat, TrialManager.SessionsUsed, TrialManager.MaxSessions);
        }
    }
}
