/*
 * Shows, hides, moves and resizes a loading window shown at login, at a 650 by 405 default size.
 * Each public method goes through Dispatcher.Invoke, so it is callable from any thread and waits
 * for the UI thread. The hide button and HideLoading only hide the window, keeping it for reuse.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SydaTia
{
    /// <summary>
    /// LoginLoadingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginLoadingWindow : Window
    {
        public LoginLoadingWindow()
        {
            InitializeComponent();
        }

        private void loadingHideButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        public void ShowLoading(double top, double left)
        {
            this.Dispatcher.Invoke(() =>
            {
                // Topmost is raised only while the window becomes visible and then cleared, so it
                // comes to the front without staying above other windows.
                Topmost = true;
                this.Top = top;
                this.Left = left;
                this.Width = 650;
                this.Height = 405;
                this.Visibility = Visibility.Visible;
                Topmost = false;
            });
        }

        public void HideLoading()
        {
            this.Dispatcher.Invoke(() =>
            {
                this.Visibility = Visibility.Hidden;
            });
        }

        public void SetSize(double width, double height)
        {
            this.Dispatcher.Invoke(() =>
            {
                this.Width = width;
                this.Height = height;
            });
        }

        public void SetTopMost(bool isTopMost)
        {
            this.Dispatcher.Invoke(() =>
            {
                Topmost = isTopMost;
            });
        }

        /// <summary>
        /// Moves the window without changing its size or visibility.
        /// </summary>
        public void SetLocation(double top, double left)
        {
            this.Dispatcher.Invoke(() =>
            {
                this.Top = top;
                this.Left = left;
            });
        }
    }
}
