/*
 * Hosts a caller-supplied user control in a light-gray dialog and shows one of three button rows,
 * chosen by DlgButtonStyle. Each button handler first raises its matching event to subscribers,
 * then sets DialogResult and closes. Apply is the exception and leaves the window open. Navigate
 * swaps the hosted content without rebuilding the window, and Escape closes with a false result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace BatteryPack.NonCAD.UI
{
    public enum DlgButtonStyle
    {
        Default,
        Close,
        ApplyClose
    }

    /// <summary>
    /// Interaction logic for EGDlgHost.xaml
    /// </summary>
    public partial class EGDlgHost : Window
    {
        private bool isProgrammaticClose = false;

        public EGDlgHost(string title, UserControl uc, DlgButtonStyle bc)
        { 

            this.InitializeComponent();
            // The content is assigned after InitializeComponent, because ccHost exists only once
            // the XAML has loaded.
            this.ccHost.Content = uc;

            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            uc.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            uc.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            this.UpdateLayout();

            this.Title = title;

            // Exactly one of the three button panels ends up Visible. The others are Hidden rather
            // than Collapsed, so they still take up their layout space.
            if (bc == DlgButtonStyle.Default)
                this.spOkCancel.Visibility = Visibility.Visible;
            else
                this.spOkCancel.Visibility = Visibility.Hidden;

            if (bc == DlgButtonStyle.Close)
                this.spClose.Visibility = Visibility.Visible;
            else
                this.spClose.Visibility = Visibility.Hidden;

            if (bc == DlgButtonStyle.ApplyClose)
                this.spApplyClose.Visibility = Visibility.Visible;
            else
                this.spApplyClose.Visibility = Visibility.Hidden;

            this.Background = Brushes.LightGray;
        }

      

        public event RoutedEventHandler CancelClicked;
        public event RoutedEventHandler CloseClicked;
        public event RoutedEventHandler ApplyClicked;
        public event RoutedEventHandler OKClicked;

        public void Navigate(UserControl uc)
        {
            this.ccHost.Content = uc;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this.CancelClicked != null)
                this.CancelClicked(this, e);

            // Setting DialogResult assumes the window was opened with ShowDialog, because WPF
            // throws if it is set on a window shown with Show.
            this.DialogResult = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
         
            if (this.OKClicked != null)
            {
                // OK is disabled before subscribers run and is not re-enabled here, since the
                // window closes right afterwards.
                this.btnOK.IsEnabled= false;
                this.OKClicked(this, e);
            }

            this.DialogResult = true;
            this.isProgrammaticClose = true;
            this.Close();
        }


        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (this.CloseClicked != null)
                this.CloseClicked(this, e);

            // Unlike Cancel and OK, Close leaves DialogResult unassigned.
            this.Close();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            // Apply only notifies subscribers; the dialog stays open.
            if (this.ApplyClicked != null)
                this.ApplyClicked(this, e);

        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape cancels without raising CancelClicked, so subscribers are not told.
            if( e.Key == System.Windows.Input.Key.Escape)
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
    }
}
