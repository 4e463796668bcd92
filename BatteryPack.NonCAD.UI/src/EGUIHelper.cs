/*
 * Sets the Win32 owner of a WPF window to the current process's main window before showing it, so
 * the window stays tied to that host. One method shows it modeless; the other shows it modal and
 * returns the ShowDialog result.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using EGLanguageSupport;

namespace BatteryPack.NonCAD.UI
{
    public static class EGUIHelper
    {
        public static void ShowDialogModeless(Window dlg)
        {
            WindowInteropHelper helper = new WindowInteropHelper(dlg);
            helper.Owner = Process.GetCurrentProcess().MainWindowHandle;
            dlg.Show();
        }

        public static bool? ShowDialogPopup(Window dlg)
        {
            WindowInteropHelper helper = new WindowInteropHelper(dlg);
            helper.Owner = Process.GetCurrentProcess().MainWindowHandle;
            return dlg.ShowDialog();
        }
    }
}
