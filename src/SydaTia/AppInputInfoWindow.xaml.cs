/*
 * Shows a modal WPF dialog with a message, a text box and confirm/cancel buttons, and returns what
 * the user typed. The static Show builds the window, makes the application's main window its owner
 * when one exists, and applies the texts. It then blocks in ShowDialog and returns the input only
 * when the dialog result is true. The button handlers set DialogResult and CustomResult (1 for
 * confirm, -1 for cancel). They also use isCloseButtonClicked so that Window_Closing can tell a
 * button close from any other close, which it records as 0 and false.
 */
namespace SydaTia
{
    using System.Windows;

    /// <summary>
    /// AppInputInfoWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AppInputInfoWindow : Window
    {
        /// <summary>
        /// Stays true except while a button handler is closing the window, so Window_Closing treats
        /// every close it does not mark as a non-button close.
        /// </summary>
        bool isCloseButtonClicked = true;
        #region Constructors

        public AppInputInfoWindow()
        {
            InitializeComponent();
            this.MessageBlock.Text = string.Empty;
            this.InputBox.Text = string.Empty;
            //默认如果使用该类默认展现是OKCanel，按钮内容初始化放在ButtonOption函数里
            this.ButtonOption = MessageBoxButton.OKCancel;
        }
        #endregion Constructors

        #region Properties

        public string Message
        {
            set
            {
                this.MessageBlock.Text = value;
            }
        }

        public string InputText
        {
            get
            {
                return this.InputBox.Text;
            }
            set
            {
                this.InputBox.Text = value;
            }
        }

        public string ConfirmText
        {
            set
            {
                this.ConfirmBtn.Content = value;
            }
        }

        public string CancelText
        {
            set
            {
                this.CancelBtn.Content = value;
            }
        }

        public int CustomResult { get; set; }

        #endregion Properties
        #region 自定义Show方法提供给别的窗口调用

        /// <summary>
        /// Custom button texts are applied only when non-empty, so null or "" keeps the labels the
        /// constructor loaded from resources. The return value is null on cancel or any other
        /// close, and "" on confirm with an empty box, so callers must tell null from "".
        /// </summary>
        public static string Show(string message,string defaultInput="",string confirmText=null,string cancelText=null)
        {
            var subWindow = new AppInputInfoWindow();
            //源码带的MsgBox会让MainWindow具有IsModal模态效果
            if (System.Windows.Application.Current != null && System.Windows.Application.Current.MainWindow != null)
            {
                subWindow.Owner = System.Windows.Application.Current.MainWindow;
            }
            subWindow.Message = message;
            subWindow.InputText = defaultInput;
            if (!string.IsNullOrEmpty(confirmText))
            {
                subWindow.ConfirmText = confirmText;
            }
            if (!string.IsNullOrEmpty(cancelText))
            {
                subWindow.CancelText = cancelText;
            }
            // ShowDialog blocks until the window closes and yields the DialogResult left by the
            // handlers or by Window_Closing.
            bool? Result = subWindow.ShowDialog();
            if (Result == true)
            {
                return subWindow.InputText;
            }
            else
            {
                return null;
            }
        }

        #endregion
        #region XAML分离扩展属性
        /// <summary>
        /// 先初始化按钮
        /// </summary>
        public MessageBoxButton ButtonOption
        {
            set
            {
                switch (value)
                {
                    case MessageBoxButton.OK:
                        this.CancelBtn.Visibility = System.Windows.Visibility.Collapsed;
                        this.MarginControl.Visibility = System.Windows.Visibility.Collapsed;
                        this.ConfirmBtn.Visibility = System.Windows.Visibility.Visible;
                        // TryFindResource gives null for a missing key, so the label falls back to
                        // fixed English text; with no "AppMessageBox_OK" resource, the button
                        // reads "OK".
                        this.ConfirmBtn.Content = this.TryFindResource("AppMessageBox_OK")?.ToString() ?? "OK";
                        break;
                    case MessageBoxButton.OKCancel:
                        this.CancelBtn.Visibility = System.Windows.Visibility.Visible;
                        this.MarginControl.Visibility = System.Windows.Visibility.Visible;
                        this.ConfirmBtn.Visibility = System.Windows.Visibility.Visible;
                        this.CancelBtn.Content = this.TryFindResource("AppMessageBox_Cancel")?.ToString() ?? "Cancel";
                        this.ConfirmBtn.Content = this.TryFindResource("AppMessageBox_OK")?.ToString() ?? "OK";
                        break;
                    case MessageBoxButton.YesNo:
                        this.CancelBtn.Visibility = System.Windows.Visibility.Visible;
                        this.MarginControl.Visibility = System.Windows.Visibility.Visible;
                        this.ConfirmBtn.Visibility = System.Windows.Visibility.Visible;
                        this.CancelBtn.Content = this.TryFindResource("AppMessageBox_No")?.ToString() ?? "No";
                        this.ConfirmBtn.Content = this.TryFindResource("AppMessageBox_Yes")?.ToString() ?? "Yes";
                        break;
                    // Any other value, such as YesNoCancel, hides both buttons and leaves
                    // MarginControl as it was. Hidden keeps their layout space, where Collapsed in
                    // the OK case does not.
                    default:
                        this.CancelBtn.Visibility = System.Windows.Visibility.Hidden;
                        this.ConfirmBtn.Visibility = System.Windows.Visibility.Hidden;
                        break;
                }
            }
        }
        #endregion
        #region 公共事件
        /// <summary>
        /// Cancel按钮命令
        /// </summary>
        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // The flag is cleared before DialogResult is set because setting it on a modal window
            // starts closing and raises Window_Closing; with the flag false, that handler keeps
            // this result.
            isCloseButtonClicked = false;
            this.DialogResult = false;
            CustomResult = -1;
            Close();
            // Restored so that a later close of this same window counts again as a non-button
            // close.
            isCloseButtonClicked = true;
        }
        /// <summary>
        /// Confirm按钮命令
        /// </summary>
        private void ConfirmBtn_Click(object sender, RoutedEventArgs e)
        {
            isCloseButtonClicked = false;
            this.DialogResult = true;
            // 1 marks confirm, matching -1 for cancel and 0 for any other close.
            CustomResult = 1;
            Close();
            isCloseButtonClicked = true;
        }
        /// <summary>
        /// 窗口关闭时执行
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reached for title-bar or system closes; the false result makes Show return null, as
            // a cancel does.
            if (isCloseButtonClicked)
            {
                CustomResult = 0;
                this.DialogResult = false;
            }
        }
        #endregion
    }
}
