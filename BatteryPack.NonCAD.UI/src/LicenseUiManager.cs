/*
 * Runs the license login dialog and the About dialog. Login blocks until the dialog closes and
 * then reads the outcome from the control. On success, it stores the key with a hashed machine id
 * and records the validation time. On failure, it shows an error only when no license is already
 * stored. About dialog exceptions are shown in a message box.
 */
using System;
using System.Windows;
using BatteryPack.Core;
using EGLanguageSupport;

namespace BatteryPack.NonCAD.UI
{
    public class LicenseUiManager
    {
        public static void DisplayLoginUI()
        {
            UCLoginNodeLock ucLogin = new UCLoginNodeLock();
            EGUIHelper.ShowDialogPopup(new EGDlgHost(Resources.EnterLoginDetails, ucLogin, DlgButtonStyle.Close));
            // The result is read only after ShowDialogPopup returns, because the modal call blocks
            // until the user closes the dialog.
            if (ucLogin.IsLoginSuccessful)
            {
                //save  enter-based-license to local machine
                var machine_id = GenerateMachineID.GetHashedMachineId();
              

                LicenseValidator.SaveLicense(ucLogin.licKey, machine_id);
                // The validation time is recorded only after the license has been saved.
                LicenseValidator.UpdateValidationTime();
           }
            else
            {
                if (LicenseValidator.GetLicense(false) == null)
                    MessageBox.Show(Resources.ErrorInvalidLicenseData, Resources.LicenseError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    
        public static void ShowLicenseManager()
        {
            try
            {
                UCEGBdryAbout ucAbout = new UCEGBdryAbout();
                EGUIHelper.ShowDialogPopup(new EGDlgHost(Resources.About, ucAbout, DlgButtonStyle.Close));

            }
            catch (Exception ex) { MessageBox.Show(ex.ToString()); }
        }

    }
}
