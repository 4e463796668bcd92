/*
 * The user enters an email and, optionally, a licence file. The page first asks the licence
 * server, through LicenseServices, for a key already assigned to this email and the machine's
 * hashed name. Only when there is none does it read the file and ask for the file's next free key.
 * On success it sets IsLoginSuccessful and licKey and then closes the window holding the control,
 * so callers read those two values after the window closes.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using BatteryPack.Core;
using Strings = EGLanguageSupport.Resources;

namespace BatteryPack.NonCAD.UI
{
    /// <summary>
    /// Node-locked licence login: the key assigned to this machine for the email, else the next
    /// unused key of the licence file, as the vendor's licence server answers.
    /// </summary>
    public partial class UCLoginNodeLock : UserControl
    {
        public UCLoginNodeLock()
        {
            InitializeComponent();
        }

        public bool IsLoginSuccessful { get; private set; }

        public string licKey { get; private set; }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new OpenFileDialog { Filter = Strings.LicenseFileFilter };
            if (dlg.ShowDialog() == true)
                txtLicenseFile.Text = dlg.FileName;
        }

        private async void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            string email = txtEmail.Text.Trim();
            if (email.Length == 0)
            {
                txtStatus.Text = Strings.EnterEmail;
                return;
            }

            // The button stays disabled while the server calls are awaited, so a second click
            // cannot start a second request.
            btnLogin.IsEnabled = false;
            txtStatus.Text = Strings.CheckingLicense;
            var services = new LicenseServices();
            string machineId = GenerateMachineID.GetHashedMachineId();
            string key = await services.GetAssignedKey(email, machineId);
            string licenseFile = txtLicenseFile.Text.Trim();
            // The file is read only when the server has no assigned key. A file that yields no
            // licence object ends in the same error message as a refused key.
            if (key == null && licenseFile.Length > 0)
            {
                var license = services.LoadLicenseFile(licenseFile);
                if (license != null)
                    key = await services.GetNextAvailableKey(license, machineId);
            }
            btnLogin.IsEnabled = true;

            if (key == null)
            {
                txtStatus.Text = Strings.ErrorInvalidLicenseData;
                return;
            }
            IsLoginSuccessful = true;
            licKey = key;
            // A control that is not hosted in a window still records its result but closes
            // nothing.
            Window.GetWindow(this)?.Close();
        }
    }
}
