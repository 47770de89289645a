/*
 * A dialog for choosing whether webinar attendees are promoted automatically or manually, backed
 * by a boolean read and written through SafeNativeMethods. Each time the window becomes visible,
 * its radio buttons are reloaded from that setting, which discards any unsaved choice. OK writes
 * the choice and hides the window, Cancel hides without writing, and a close becomes a hide so the
 * window can be shown again.
 */
using System.Windows;
using System.Windows.Controls;
using FenreVio;

namespace SydaTia
{
    /// <summary>
    /// WebinarAttendeePromoteModeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class WebinarAttendeePromoteModeWindow : Window
    {
        public WebinarAttendeePromoteModeWindow()
        {
            InitializeComponent();
        }

        private void OkBtn_Click(object sender, RoutedEventArgs e)
        {
            if (AutomaticallyPromoteRadioBtn.IsChecked == true)
            {
                SafeNativeMethods.SetWebinarAttendeePromoteMode(true);
            }
            else
            {
                // Any state other than a checked automatic button, including null, writes false.
                SafeNativeMethods.SetWebinarAttendeePromoteMode(false);
            }

            this.Hide();
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                bool mode = SafeNativeMethods.GetWebinarAttendeePromoteMode();
                if(mode)
                {
                    AutomaticallyPromoteRadioBtn.IsChecked = true;
                }
                else {
                    ManuallyPromoteRadioBtn.IsChecked = true;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }
    }
}
