/*
 * A modal message box with a confirm button and an optional cancel button, whose layout and
 * default labels come from ButtonOption. Each close leaves two results: DialogResult, which is
 * true only for confirm, and CustomResult, which is 1 for confirm, -1 for cancel and 0 for any
 * other close such as the title bar. The button handlers clear isCloseButtonClicked before
 * closing, so that Window_Closing fills in the 0/false result only for other closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;


namespace SydaTia
{
	/// <summary>
	/// AppMessageBox.xaml 的交互逻辑
	/// </summary>
	public partial class AppMessageBox : Window
	{
        /// <summary>
        /// This is true except while a button handler is closing the window, and Window_Closing
        /// writes the "closed by other means" result only when it is true.
        /// </summary>
        private bool isCloseButtonClicked = true;
        public AppMessageBox()
        {
            this.InitializeComponent();
            MessageBlock.Text = string.Empty;
            // The box starts in the single-button OK layout.
            this.ButtonOption = MessageBoxButton.OK;
        }

        public string Message
        {
            set { MessageBlock.Text = value; }
        }

        public string ConfirmText
        {
            set { ConfirmBtn.Content = value; }
        }

        public string CancelText
        {
            set { CancelBtn.Content = value; }
        }

        public int CustomResult
        {
            get;
            set;
        }

        /// <summary>
        /// Opens a box owned by the main window and blocks until it closes. It returns true only
        /// when confirm was clicked, because cancel or any other close leaves DialogResult false.
        /// </summary>
        public static bool Show(string message, MessageBoxButton buttonOption)
        {
            return new AppMessageBox() { Owner = Application.Current.MainWindow, Message = message, ButtonOption = buttonOption }.ShowDialog().GetValueOrDefault();
        }

        /// <summary>
        /// This property is write-only and also overwrites the button labels from resources, so a
        /// custom ConfirmText or CancelText must be set after it. Options other than OK, OKCancel
        /// and YesNo hide both buttons with Hidden, which keeps their layout space.
        /// </summary>
        public MessageBoxButton ButtonOption
        {
            set
            {
                switch (value)
                {
                    case MessageBoxButton.OK:
                        this.CancelBtn.Visibility = Visibility.Collapsed;
                        this.MarginControl.Visibility = Visibility.Collapsed;
                        this.ConfirmBtn.Visibility = Visibility.Visible;
                        this.ConfirmBtn.Content = this.TryFindResource("AppMessageBox_OK").ToString();
                        break;
                    case MessageBoxButton.OKCancel:
                        this.CancelBtn.Visibility = Visibility.Visible;
                        this.MarginControl.Visibility = Visibility.Visible;
                        this.ConfirmBtn.Visibility = Visibility.Visible;
                        this.CancelBtn.Content = this.TryFindResource("AppMessageBox_Cancel").ToString();
                        this.ConfirmBtn.Content = this.TryFindResource("AppMessageBox_OK").ToString();
                        break;
                    case MessageBoxButton.YesNo:
                        this.CancelBtn.Visibility = Visibility.Visible;
                        this.MarginControl.Visibility = Visibility.Visible;
                        this.ConfirmBtn.Visibility = Visibility.Visible;
                        this.CancelBtn.Content = this.TryFindResource("AppMessageBox_No").ToString();
                        this.ConfirmBtn.Content = this.TryFindResource("AppMessageBox_Yes").ToString();
                        break;
                    default:
                        this.CancelBtn.Visibility = Visibility.Hidden;
                        this.ConfirmBtn.Visibility = Visibility.Hidden;
                        break;
                }
            }
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog begins closing it, so the
            // flag must already be false by the next line. The flag is set back to true
            // afterwards.
            this.isCloseButtonClicked = false;
            this.DialogResult = false;
            this.CustomResult = -1;
            this.Close();
            this.isCloseButtonClicked = true;
        }

        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            this.isCloseButtonClicked = false;
            this.DialogResult = true;
            this.CustomResult = 1;
            this.Close();
            this.isCloseButtonClicked = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (isCloseButtonClicked)
            {
                this.CustomResult = 0;
                this.DialogResult = false;
            }
        }
    }
}
