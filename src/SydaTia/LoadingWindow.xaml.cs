/*
 * Shows and hides a loading window at a position the caller chooses. Every public method runs its
 * change through Dispatcher.Invoke, so code on another thread can call it, and each call blocks
 * until the UI thread has applied the change. Hiding only sets Visibility and never closes the
 * window, so one instance can be shown again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

namespace SydaTia
{
    /// <summary>
    /// LoadingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingWindow : Window
    {
        public LoadingWindow()
        {
            InitializeComponent();
        }

        private void loadingHideButton_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Hides instead of closing, which keeps the instance usable by a later ShowLoading.
            this.Visibility = Visibility.Hidden;
        }

        public void ShowLoading(double top, double left)
        {
            this.Dispatcher.Invoke(() =>
            {
                // 新版本使用border显示的框使用显示，但是需要把topmost属性置为true，利用非topmostwindow显示到前台之前会显示到topmostwindow后面的的原理，实现loading(框外完成透明)显示，但是不抢前台焦点
                Topmost = true;
                this.Top = top;
                this.Left = left;
                // This fixed 850 by 591 size replaces any earlier SetSize value each time the
                // window is shown.
                this.Width = 850;
                this.Height = 591;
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
                // Values are not checked or clamped, and the next ShowLoading resets them.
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
    }
}
