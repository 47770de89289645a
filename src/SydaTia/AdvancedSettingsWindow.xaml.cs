/*
 * Implements a single-instance settings window with two tabs: one holds the share-start and
 * share-stop timer options, the other takes full-desktop screenshots of a meeting. Every setting
 * is written to the application settings as soon as its control changes. SingleScreenshots
 * captures on demand. The start button arms a one-second System.Timers.Timer, and Timer_Tick calls
 * AutoScreenshots once per chosen number of minutes. Both capture paths store PNGs in a folder
 * named after the first capture time, then add a record to two parallel lists: raw text lines in
 * logStringList and display rows in logInfoList. WriteLogToFile rewrites the whole of
 * logStringList to a per-executable file in the roaming AppData folder, and ReadLogFromFile
 * rebuilds both lists from that file at construction.
 */
using FenreVio;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Forms;
using System.Reflection;
using System.Timers;
using NLog;

namespace SydaTia
{
    /// <summary>
    /// AdvancedSettingsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedSettingsWindow : Window
    {
        /// <summary>
        /// Shared window handed out by getInstance; it is created on first request and kept alive
        /// because Window_Closing hides the window instead of closing it.
        /// </summary>
        static private AdvancedSettingsWindow Instance = null;
        /// <summary>
        /// Tab header colours: an unselected tab has a white background and grey text, and the
        /// selected tab has a blue background and white text.
        /// </summary>
        static private SolidColorBrush kTabNormalBackgroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        static private SolidColorBrush kTabNormalForegroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(128, 128, 128));
        static private SolidColorBrush kTabHighlightBackgroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(14, 113, 235));
        static private SolidColorBrush ktabHighlightForegroundBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));

        /// <summary>
        /// Fires every 1000 ms on a thread-pool thread once the start button arms it; Timer_Tick
        /// counts these ticks to pace automatic captures.
        /// </summary>
        public System.Timers.Timer mAutoTimer;
        /// <summary>
        /// Time of the first capture in the current session, or DateTime.MinValue when unset; it
        /// names the folder that all later captures share.
        /// </summary>
        public DateTime FirstScreenShotTime { get; set; }
        /// <summary>
        /// Number of timer ticks handled since auto capture started, which is roughly elapsed
        /// seconds; StopAutoScreenshots resets it to 0.
        /// </summary>
        public long timerExeCount = 0;
        /// <summary>
        /// Set only while auto capture is running; Timer_Tick skips a capture whenever it is false.
        /// </summary>
        public bool needTimerTick = false;
        private TabType Tab_;
        /// <summary>
        /// Interval choices in minutes, 1 through 20, bound to the ScreenshotsInterval combo box.
        /// </summary>
        ObservableCollection<int> MinuteSelectList = new ObservableCollection<int>();
        //log
        public List<string> logStringList = new List<string>();
        /// <summary>
        /// Rows shown in LogListView, newest first because every insert goes to index 0; it is a
        /// plain List, so the view must be refreshed by hand.
        /// </summary>
        public List<LogInfo> logInfoList = new List<LogInfo>();
        /// <summary>
        /// One row of the screenshot log: icon, capture kind ("Single" or "Auto"), file path,
        /// display name, localized result, and a reason text shown beneath the result.
        /// </summary>
        public class LogInfo
        {
            public string IconPath { get; set; }
            public string Type { get; set; }
            public string Path { get; set; }
            public string Name { get; set; }
            public string Result { get; set; }
            public string Reason { get; set; }
        }

        /// <summary>
        /// Opens on the timer tab with the interval choices filled and the start button showing.
        /// The timer is configured but not started, and the saved log is loaded so earlier captures
        /// appear at once.
        /// </summary>
        public AdvancedSettingsWindow()
        {
            InitializeComponent();

            Tab = TabType.TabTimer;

            for (int i = 1; i <= 20; i++)
            {
                MinuteSelectList.Add(i);
            }
            // The combo box holds int items, so the matching selection is made by index in
            // InitScreenshotsTabData.
            ScreenshotsInterval.ItemsSource = MinuteSelectList;

            ChangePath.IsEnabled = true;
            ScreenshotsInterval.IsEnabled = true;
            ScreenshotsStartBorder.Visibility = Visibility.Visible;
            ScreenshotsStopBorder.Visibility = Visibility.Collapsed;

            // AutoReset keeps the timer firing every second until StopAutoScreenshots calls Stop.
            mAutoTimer = new System.Timers.Timer();
            mAutoTimer.Interval = 1000;
            mAutoTimer.Elapsed += new ElapsedEventHandler(Timer_Tick);
            mAutoTimer.AutoReset = true;

            logInfoList.Clear();
            LogListView.ItemsSource = logInfoList;
            // Clears the session start so the first capture after construction opens a new folder.
            this.setFirstScreenShotTime(0);
            this.ReadLogFromFile();

        }
        public void SetDefault()
        {
        }

        /// <summary>
        /// Always cancels the close. While auto capture runs (start button collapsed), it shows a
        /// tip in the in-window overlay and stays open; otherwise it only hides, so the singleton
        /// instance stays usable.
        /// </summary>
        private void Window_Closing(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            if (ScreenshotsStartBorder.Visibility == Visibility.Collapsed)
            {
                string str = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsClosedTip").ToString();
                ShowMessageBox(str);

                e.Cancel = true;
            }
            else
            {
                this.Hide();
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Lazily creates the single shared window; callers should reach it through here rather
        /// than constructing their own.
        /// </summary>
        static public AdvancedSettingsWindow getInstance()
        {
            if (Instance == null)
            {
                Instance = new AdvancedSettingsWindow();
            }
            return Instance;
        }

        /// <summary>
        /// Always acts on the shared instance, not necessarily on this object. It restores from
        /// minimized, shows and activates the window, then selects a tab using ShowTab's codes (0
        /// refreshes both tabs, 1 selects timer, 2 selects screenshots).
        /// </summary>
        public void ShowSingleWindow(int nTab)
        {
            AdvancedSettingsWindow window = getInstance();
            window.WindowState = WindowState.Normal;
            window.Show();
            window.Activate();
            window.ShowTab(nTab);
        }
        /// <summary>
        /// 0 clears the session start to DateTime.MinValue and 1 stamps the current time; any other
        /// value leaves it unchanged.
        /// </summary>
        public void setFirstScreenShotTime(int nType)
        {
            if (nType == 0)
            {
                this.FirstScreenShotTime = DateTime.MinValue;
            }
            else if (nType == 1)
            {
                this.FirstScreenShotTime = DateTime.Now;
            }
        }
        /// <summary>
        /// Takes one full-desktop screenshot if capture flag 0 is positive, and otherwise shows a
        /// modal tip and returns false. Before returning it logs the capture, saves the log, and
        /// asks whether to view the log tab or open the capture folder. The info argument does not
        /// affect the result.
        /// </summary>
        public bool SingleScreenshots(string info)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("SingleScreenshots");

            bool canCaptureScreen = true;
            bool canCaptureAndUpload = true;

            // Only the first flag blocks capture; the upload flag is logged but does not change
            // the outcome.
            int canCaptureScreenNew = SafeNativeMethods.GetCaptureEnableFlag(0);
            int canCaptureAndUploadNew = SafeNativeMethods.GetCaptureEnableFlag(1);
            if (canCaptureScreenNew > 0)
            {
                canCaptureScreen = true;
            }
            else
            {
                canCaptureScreen = false;
            }

            if (canCaptureAndUploadNew > 0)
            {
                canCaptureAndUpload = true;
            }
            else
            {
                canCaptureAndUpload = false;
            }

            string logMessage = "canCaptureScreen = " + canCaptureScreen.ToString() +
                " canCaptureAndUpload = " + canCaptureAndUpload.ToString();


            NLog.LogManager.GetCurrentClassLogger().Debug(logMessage);

            if (!canCaptureScreen)
            {
                AppMessageBox messageBox = new AppMessageBox();
                messageBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                messageBox.Message = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsDisableTip").ToString();
                messageBox.ButtonOption = MessageBoxButton.OK;
                messageBox.ShowDialog();

                return false;
            }


            // Starts a new session on the first capture, so later single or automatic shots land
            // in the same folder until the start is cleared.
            if (this.FirstScreenShotTime == DateTime.MinValue)
            {
                this.setFirstScreenShotTime(1);
            }

            //1.get message
            string meetingID = SafeNativeMethods.GetMeetingNumber();
            string meetingName = SafeNativeMethods.GetMeetingTopic();
            // Characters that Windows forbids in folder names, plus the apostrophe, become spaces
            // so the topic can be used inside the folder name.
            meetingName = meetingName.Replace("\\", " ");
            meetingName = meetingName.Replace("/", " ");
            meetingName = meetingName.Replace(":", " ");
            meetingName = meetingName.Replace("\"", " ");
            meetingName = meetingName.Replace("*", " ");
            meetingName = meetingName.Replace("?", " ");
            meetingName = meetingName.Replace("<", " ");
            meetingName = meetingName.Replace(">", " ");
            meetingName = meetingName.Replace("|", " ");
            meetingName = meetingName.Replace("\"", " ");
            meetingName = meetingName.Replace("'", " ");
            DateTime time = this.FirstScreenShotTime;
            // Times use dots instead of colons, which are not allowed in file names. Each file is
            // named "<now> <meeting number>.png", and captures within the same second overwrite
            // each other.
            string filename = System.DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + " " + meetingID + ".png";
            string filepath = SydaTia.Properties.Settings.Default.ScreenshotsSavePath;
            // The folder is "<session start> <cleaned topic> <meeting number>" under the
            // configured save path. The path is also logged as a plain line that ReadLogFromFile
            // keeps only in the text view, because it does not split into four fields.
            string folderPath = time.ToString("yyyy-MM-dd HH.mm.ss") + " " + meetingName + " " + meetingID;
            string folderPathLine = "folderPath = " + folderPath;
            logStringList.Add(folderPathLine);
            filepath = filepath + "\\" + folderPath;
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string allFilePath = filepath + "\\" + filename;

            bool hr = Screenshots_SaveFile(allFilePath);

            //3.add log
            string str = "Single" + "|+|" + allFilePath + "|+|" + "Success" + "|+| ";
            logStringList.Add(str);
            string msg = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_Success").ToString();
            string reason = "\n" + msg;
            // The display row's reason is a newline followed by the localized result. This matches
            // what ReadLogFromFile builds for a blank reason.
            logInfoList.Insert(0, new LogInfo { IconPath = "pack://application:,,,/images/AdvanceSetting_ScreenshotsSingle.png", Type = "Single", Path = allFilePath, Name = filename, Result = msg, Reason = reason });
            this.UpdateLogTextBox();

            //3.1 write log
            WriteLogToFile();

         
            NLog.LogManager.GetCurrentClassLogger().Debug("Dana--------101");
            AppMessageBox successMessageBox = new AppMessageBox();
            NLog.LogManager.GetCurrentClassLogger().Debug("Dana--------102");
            successMessageBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
             NLog.LogManager.GetCurrentClassLogger().Debug("Dana--------103");
            successMessageBox.Message = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsSuccessTip").ToString();
            // The cancel slot carries the "yes" text and the confirm slot the "no" text. The code
            // below acts only on CustomResult values 1 and -1.
            successMessageBox.ButtonOption = MessageBoxButton.OKCancel;
            successMessageBox.CancelText = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsYesBtnText").ToString();
            successMessageBox.ConfirmText = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsNoBtnText").ToString();
            successMessageBox.ShowDialog();
            NLog.LogManager.GetCurrentClassLogger().Debug("Dana--------104");
            int retCode = successMessageBox.CustomResult;
            NLog.LogManager.GetCurrentClassLogger().Debug("Dana--------105");

            //yes
            if (retCode == 1)
            {
                // Result 1 brings the shared window to the screenshots tab, where the new log row
                // is listed.
                getInstance().ShowSingleWindow(2);
                return hr;
            }
            else if (retCode == -1)
            {
                // Result -1 opens the capture folder in Explorer; any other result simply returns.
                openFilePath(filepath);
            }

            return hr;
        }
        /// <summary>
        /// Captures one screenshot for the timer with the same folder and file naming as
        /// SingleScreenshots. It does no capture-permission check and shows no dialog. The record
        /// is tagged "Auto" and the log file is rewritten. It runs on the UI thread through
        /// Timer_Tick's Dispatcher.Invoke because it updates controls.
        /// </summary>
        public bool AutoScreenshots(string info)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("AutoScreenshots");
            if (this.FirstScreenShotTime == DateTime.MinValue)
            {
                this.setFirstScreenShotTime(1);
            }

            //1.get message
            string meetingID = SafeNativeMethods.GetMeetingNumber();
            string meetingName = SafeNativeMethods.GetMeetingTopic();
            meetingName = meetingName.Replace("\\", " ");
            meetingName = meetingName.Replace("/", " ");
            meetingName = meetingName.Replace(":", " ");
            meetingName = meetingName.Replace("\"", " ");
            meetingName = meetingName.Replace("*", " ");
            meetingName = meetingName.Replace("?", " ");
            meetingName = meetingName.Replace("<", " ");
            meetingName = meetingName.Replace(">", " ");
            meetingName = meetingName.Replace("|", " ");
            meetingName = meetingName.Replace("\"", " ");
            meetingName = meetingName.Replace("'", " ");
            DateTime time = this.FirstScreenShotTime;
            string filename = System.DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss") + " " + meetingID + ".png";
            string filepath = SydaTia.Properties.Settings.Default.ScreenshotsSavePath;
            filepath = filepath + "\\" + time.ToString("yyyy-MM-dd HH.mm.ss") + " " + meetingName + " " + meetingID;

            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            string allFilePath = filepath + "\\" + filename;

            //2.1 save file
            bool hr = Screenshots_SaveFile(allFilePath);
            //3.add log
            string str = "Auto" + "|+|" + allFilePath + "|+|" + "Success" + "|+| ";
            logStringList.Add(str);
            string msg = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_Success").ToString();
            string reason = "\n" + msg;
            logInfoList.Insert(0, new LogInfo { IconPath = "pack://application:,,,/images/AdvanceSetting_ScreenshotsAuto.png", Type = "Auto", Path = allFilePath, Name = filename, Result = msg, Reason = reason });
            this.UpdateLogTextBox();
            //3.1 write log
            WriteLogToFile();
            return hr;
        }
        /// <summary>
        /// Unlocks the path and interval controls and swaps back to the start button. It clears
        /// needTimerTick before stopping the timer, so a tick already queued on the dispatcher
        /// skips its capture. Resetting the counter makes the next start capture on its first tick.
        /// </summary>
        public void StopAutoScreenshots()
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("StopAutoScreenshots");
            ChangePath.IsEnabled = true;
            ScreenshotsInterval.IsEnabled = true;
            ScreenshotsStartBorder.Visibility = Visibility.Visible;
            ScreenshotsStopBorder.Visibility = Visibility.Collapsed;

            needTimerTick = false;


            mAutoTimer.Stop();
            timerExeCount = 0;
        }
        /// <summary>
        /// Code 0 refreshes both tabs' controls from settings without changing the selected tab, 1
        /// selects the timer tab, and 2 selects the screenshots tab; other values do nothing.
        /// </summary>
        public void ShowTab(int nTab)
        {
            if (nTab == 0)
            {
                InitTimerTabData();
                InitScreenshotsTabData();
            }
            else if (1 == nTab)
            {
                this.Tab = TabType.TabTimer;
                InitTimerTabData();
            }
            else if (2 == nTab)
            {
                this.Tab = TabType.TabScreenShots;
                InitScreenshotsTabData();
            }
        }

        /// <summary>
        /// Setting the tab restyles both headers and swaps the content panes. The inactive pane is
        /// Hidden rather than Collapsed, so it keeps its layout space. Values other than the two
        /// enum members change only the stored field.
        /// </summary>
        public TabType Tab
        {
            get
            {
                return Tab_;
            }
            set
            {
                Tab_ = value;

                switch (Tab_)
                {
                    case TabType.TabTimer:
                        TimerTabBorder.Background = kTabHighlightBackgroundBrush;
                        TimerTabBorder.BorderBrush = kTabHighlightBackgroundBrush;
                        TimerTabTextBlock.Foreground = ktabHighlightForegroundBrush;
                        TimerTabIcon.Source = new BitmapImage(new Uri("pack://application:,,,/images/AdvanceSetting_TimerTab_active.png"));

                        ScreenshotsTabBorder.Background = kTabNormalBackgroundBrush;
                        ScreenshotsTabBorder.BorderBrush = kTabNormalBackgroundBrush;
                        ScreenshotsTabTextBlock.Foreground = kTabNormalForegroundBrush;
                        ScreenshotsTabIcon.Source = new BitmapImage(new Uri("pack://application:,,,/images/AdvanceSetting_ScreenshotsTab_normal.png"));

                        TimerContainer.Visibility = Visibility.Visible;
                        ScreenshotsContainer.Visibility = Visibility.Hidden;

                        break;
                    case TabType.TabScreenShots:
                        TimerTabBorder.Background = kTabNormalBackgroundBrush;
                        TimerTabBorder.BorderBrush = kTabNormalBackgroundBrush;
                        TimerTabTextBlock.Foreground = kTabNormalForegroundBrush;
                        TimerTabIcon.Source = new BitmapImage(new Uri("pack://application:,,,/images/AdvanceSetting_TimerTab_normal.png"));

                        ScreenshotsTabBorder.Background = kTabHighlightBackgroundBrush;
                        ScreenshotsTabBorder.BorderBrush = kTabHighlightBackgroundBrush;
                        ScreenshotsTabTextBlock.Foreground = ktabHighlightForegroundBrush;
                        ScreenshotsTabIcon.Source = new BitmapImage(new Uri("pack://application:,,,/images/AdvanceSetting_ScreenshotsTab_active.png"));

                        TimerContainer.Visibility = Visibility.Hidden;
                        ScreenshotsContainer.Visibility = Visibility.Visible;


                        break;
                    default:
                        break;
                }
            }
        }

        private void TimerTab_Click(object sender, RoutedEventArgs e)
        {
            ShowTab(1);
        }

        private void ScreenshotsTab_Click(object sender, RoutedEventArgs e)
        {
            ShowTab(2);
        }
        /// <summary>
        /// Copies the four share-event settings into the controls. A value other than "Nothing" or
        /// the matching timer word leaves the controls as they were. Setting IsChecked here can
        /// raise the Checked handlers, which save the same value back.
        /// </summary>
        private void InitTimerTabData()
        {
            if (SydaTia.Properties.Settings.Default.SelfStartShareOperation == "Nothing")
            {
                SelfStartStartTimer.IsChecked = false;
            }
            else if (SydaTia.Properties.Settings.Default.SelfStartShareOperation == "StartTimer")
            {
                SelfStartStartTimer.IsChecked = true;
            }

            if (SydaTia.Properties.Settings.Default.SelfStopShareOperation == "Nothing")
            {
                SelfStopDoNothing.IsChecked = true;
                SelfStopStopTimer.IsChecked = false;
            }
            else if (SydaTia.Properties.Settings.Default.SelfStopShareOperation == "StopTimer")
            {
                SelfStopDoNothing.IsChecked = false;
                SelfStopStopTimer.IsChecked = true;
            }

            if (SydaTia.Properties.Settings.Default.OtherStartShareOperation == "Nothing")
            {
                OtherStartStartTimer.IsChecked = false;
            }
            else if (SydaTia.Properties.Settings.Default.OtherStartShareOperation == "StartTimer")
            {
                OtherStartStartTimer.IsChecked = true;
            }

            if (SydaTia.Properties.Settings.Default.OtherStopShareOperation == "Nothing")
            {
                OtherStopDoNothing.IsChecked = true;
                OtherStopStopTimer.IsChecked = false;
            }
            else if (SydaTia.Properties.Settings.Default.OtherStopShareOperation == "StopTimer")
            {
                OtherStopDoNothing.IsChecked = false;
                OtherStopStopTimer.IsChecked = true;
            }
        }
        /// <summary>
        /// Shows the save path and the free space on drive C. It selects the stored interval by
        /// comparing each list item's text, for example "5" selects index 4. If no item matches,
        /// the selection is left unchanged. It then refreshes the log views.
        /// </summary>
        private void InitScreenshotsTabData()
        {
            PathEdit.Text = SydaTia.Properties.Settings.Default.ScreenshotsSavePath;
            string str = GetHardDiskSpace("C").ToString() + "GB";
            DiskSpaceText.Text = str;
            string interval = SydaTia.Properties.Settings.Default.ScreenshotsInterval;
            ScreenshotsInterval.SelectedValue = interval;
            for (int i = 0; i < MinuteSelectList.Count(); i++)
            {
                if (interval == MinuteSelectList[i].ToString())
                {
                    ScreenshotsInterval.SelectedIndex = i;
                    break;
                }
            }

            UpdateLogTextBox();
        }

        /// <summary>
        /// Shows a message in the window's own overlay instead of a separate dialog;
        /// ConfirmMessageBtn_Click hides it again.
        /// </summary>
        private void ShowMessageBox(string message)
        {
            this.MessageBlock.Text = message;
            MessageBoxLayer.Visibility = Visibility.Visible;
        }

        private void ConfirmMessageBtn_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxLayer.Visibility = Visibility.Hidden;
            MessageBlock.Text = "";
        }

        /// <summary>
        /// Each of the following handlers stores one option as the string that InitTimerTabData
        /// reads back, and saves the settings at once.
        /// </summary>
        private void SelfStartStartTimer_Checked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("SelfStartStartTimer_Checked");
            SydaTia.Properties.Settings.Default.SelfStartShareOperation = "StartTimer";
            SydaTia.Properties.Settings.Default.Save();
        }

        private void SelfStartStartTimer_Unchecked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("SelfStartStartTimer_Unchecked");
            SydaTia.Properties.Settings.Default.SelfStartShareOperation = "Nothing";
            SydaTia.Properties.Settings.Default.Save();
        }

        private void SelfStopDoNothing_Checked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("SelfStopDoNothing_Checked");
            SydaTia.Properties.Settings.Default.SelfStopShareOperation = "Nothing";
            SydaTia.Properties.Settings.Default.Save();
        }
        private void SelfStopStopTimer_Checked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("SelfStopStopTimer_Checked");
            SydaTia.Properties.Settings.Default.SelfStopShareOperation = "StopTimer";
            SydaTia.Properties.Settings.Default.Save();
        }

        private void OtherStartStartTimer_Checked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("OtherStartStartTimer_Checked");
            SydaTia.Properties.Settings.Default.OtherStartShareOperation = "StartTimer";
            SydaTia.Properties.Settings.Default.Save();
        }

        private void OtherStartStartTimer_Unchecked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("OtherStartStartTimer_Unchecked");
            SydaTia.Properties.Settings.Default.OtherStartShareOperation = "Nothing";
            SydaTia.Properties.Settings.Default.Save();
        }

        private void OtherStopDoNothing_Checked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("OtherStopDoNothing_Checked");
            SydaTia.Properties.Settings.Default.OtherStopShareOperation = "Nothing";
            SydaTia.Properties.Settings.Default.Save();
        }
        private void OtherStopStopTimer_Checked(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("OtherStopStopTimer_Checked");
            SydaTia.Properties.Settings.Default.OtherStopShareOperation = "StopTimer";
            SydaTia.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Always returns true once the image is written. Errors from creating, capturing or saving
        /// the bitmap are not caught and reach the caller.
        /// </summary>
        private bool Screenshots_SaveFile(string filepath)
        {
            // Union of all monitor bounds in device pixels from Windows Forms, rather than the
            // WPF SystemParameters values, which are in device-independent units. Left or
            // top can be negative when a monitor sits left of or above the primary one. Example:
            // 1920x1080 at (0,0) plus 1280x1024 at (-1280,0) gives origin (-1280,0) and a
            // 3200x1080 image.
            int left = Screen.AllScreens.Min(screen => screen.Bounds.X);
            int top = Screen.AllScreens.Min(screen => screen.Bounds.Y);
            int right = Screen.AllScreens.Max(screen => screen.Bounds.X + screen.Bounds.Width);
            int bottom = Screen.AllScreens.Max(screen => screen.Bounds.Y + screen.Bounds.Height);

            // Both the bitmap and the Graphics object are disposed at the end of the using blocks,
            // which frees their GDI resources after each capture.
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(right - left, bottom - top))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
                {
                    // Copies from the union's top-left corner, which may be negative, to the
                    // bitmap's origin, so every monitor lands at its offset from that corner.
                    g.CopyFromScreen(left, top, 0, 0, new System.Drawing.Size(image.Width, image.Height));
                    image.Save(filepath);

                }
            }

            return true;
        }

        /// <summary>
        /// Saves on every text change, including each typed character and the change made by
        /// ChangePathBtn_Click, so the setting always matches the box.
        /// </summary>
        private void PathEdit_TextChanged(object sender, RoutedEventArgs e)
        {
            SydaTia.Properties.Settings.Default.ScreenshotsSavePath = PathEdit.Text;
            SydaTia.Properties.Settings.Default.Save();
        }

        private void OpenPathBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("OpenPathBtn_Click");
            string filepath = PathEdit.Text;
            openFilePath(filepath);

        }

        /// <summary>
        /// Starts the folder picker at the current path. Choosing OK writes the trimmed selection
        /// into PathEdit, and that change is saved by PathEdit_TextChanged; other results leave the
        /// path unchanged.
        /// </summary>
        private void ChangePathBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("ChangePathBtn_Click");
            System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.SelectedPath = PathEdit.Text;
            System.Windows.Forms.DialogResult result = folderBrowser.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                PathEdit.Text = folderBrowser.SelectedPath.Trim();

            }
            else if (result == System.Windows.Forms.DialogResult.Cancel)
            {
                return;
            }

        }

        /// <summary>
        /// Returns the free space, not the capacity, of the named drive in whole gigabytes, with
        /// the remainder dropped by integer division: 50.7 GB becomes 50. It matches the drive by
        /// its root name, for example "C:\", and returns 0 when no drive matches.
        /// </summary>
        private long GetHardDiskSpace(string str_HardDiskName)
        {
            long totalSize = 0;
            str_HardDiskName = str_HardDiskName + ":\\";
            System.IO.DriveInfo[] drives = System.IO.DriveInfo.GetDrives();
            foreach (System.IO.DriveInfo drive in drives)
            {
                if (drive.Name == str_HardDiskName)
                {
                    totalSize = drive.TotalFreeSpace / (1024 * 1024 * 1024);
                }
            }
            return totalSize;
        }

        /// <summary>
        /// Saves the chosen minute count as a string, for example index 2 becomes "3". A negative
        /// index means the selection was cleared, and the method then leaves the setting alone.
        /// </summary>
        private void ScreenshotsInterval_Changed(object sender, SelectionChangedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("ScreenshotsInterval_Changed");
            int index = ScreenshotsInterval.SelectedIndex;

            NLog.LogManager.GetCurrentClassLogger().Debug("index = " + index.ToString());

            if (index < 0)
            {
                return;
            }
            else if (index > MinuteSelectList.Count())
            {
                return;
            }
            int Min = MinuteSelectList[index];
            SydaTia.Properties.Settings.Default.ScreenshotsInterval = Min.ToString();
            SydaTia.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Starts automatic capture only if capture flag 0 is positive and the user is in a meeting
        /// as host or cohost. Otherwise it shows either the disabled tip or the failure tip in the
        /// overlay.
        /// </summary>
        private void ScreenshotsStartBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("ScreenshotsStartBtn_Click");
            bool isInMeeting = SafeNativeMethods.IsInMeetingNow();
            bool IsHost = SafeNativeMethods.IsHost(SafeNativeMethods.GetMyID());
            bool Iscohost = SafeNativeMethods.IsCohost(SafeNativeMethods.GetMyID());

            bool canCaptureScreen = true;
            bool canCaptureAndUpload = true;

            int canCaptureScreenNew = SafeNativeMethods.GetCaptureEnableFlag(0);
            int canCaptureAndUploadNew = SafeNativeMethods.GetCaptureEnableFlag(1);
            if (canCaptureScreenNew > 0)
            {
                canCaptureScreen = true;
            }
            else
            {
                canCaptureScreen = false;
            }

            if (canCaptureAndUploadNew > 0)
            {
                canCaptureAndUpload = true;
            }
            else
            {
                canCaptureAndUpload = false;
            }

            string logMessage = "IsInMeeting = " + isInMeeting.ToString() +
                " IsHost = " + IsHost.ToString() +
                " IsCohost = " + Iscohost.ToString() +
                " canCaptureScreen = " + canCaptureScreen.ToString() +
                " canCaptureAndUpload = " + canCaptureAndUpload.ToString() +
                " canCaptureScreenNew = " + canCaptureScreenNew.ToString() +
                " canCaptureAndUploadNew = " + canCaptureAndUploadNew.ToString();

            NLog.LogManager.GetCurrentClassLogger().Debug(logMessage);

            if (!canCaptureScreen)
            {
                string str = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsDisableTip").ToString();
                ShowMessageBox(str);

                return;
            }

            if (isInMeeting)
            {
                // Locks the path and interval controls while running, so the folder and pacing
                // stay fixed until StopAutoScreenshots unlocks them.
                if ((IsHost) || (Iscohost))
                {
                    ChangePath.IsEnabled = false;
                    ScreenshotsInterval.IsEnabled = false;
                    ScreenshotsStartBorder.Visibility = Visibility.Collapsed;
                    ScreenshotsStopBorder.Visibility = Visibility.Visible;

                    this.needTimerTick = true;
                    mAutoTimer.Start();
                    return;
                }
            }
            string failMsg = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_ScreenshotsFailedTip").ToString();
            ShowMessageBox(failMsg);
        }

        private void ScreenshotsStopBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("ScreenshotsStopBtn_Click");
            StopAutoScreenshots();
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the work is marshalled to the UI thread with
        /// Dispatcher.Invoke. It captures whenever the tick count is a multiple of interval×60. For
        /// an interval of 5, the count hits 300 every 300 ticks, which is every five minutes.
        /// Because the counter starts at 0, the first tick captures at once.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The interval is reread on every tick. int.Parse throws if the stored setting is
                // not a number.
                int interval = int.Parse(SydaTia.Properties.Settings.Default.ScreenshotsInterval);
                interval = interval * 60;
                if (timerExeCount  % interval == 0)
                {
                    if (!needTimerTick)
                    {
                        NLog.LogManager.GetCurrentClassLogger().Debug("Do_not_need_tick");
                        // This early return also skips the increment below, so the counter stays
                        // where it was.
                        return;
                    }
                    AutoScreenshots("");
                }
                timerExeCount++;
            }));
        }
        /// <summary>
        /// Rebuilds both lists from the log file in the roaming AppData folder, creating an empty
        /// file first if none exists. Every line goes into logStringList. Only lines that split
        /// into exactly four "|+|" fields become display rows, and each is inserted at index 0, so
        /// the newest appear first.
        /// </summary>
        private void ReadLogFromFile()
        {
            String appdatapath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalbeVikLog");
            string exeName = Assembly.GetExecutingAssembly().GetName().Name;
            string fileName = appdatapath + @"\" + exeName + ".exe" + "_ScreenshotsLog.txt";
            if (!File.Exists(fileName))
            {
                File.Create(fileName).Close();
            }

            logStringList.Clear();
            logInfoList.Clear();
            // Encoding.Default matches the encoding WriteLogToFile uses, so non-ASCII paths and
            // topics read back unchanged.
            using (StreamReader sr = new StreamReader(fileName, Encoding.Default))
            {
                int lineCount = 0;
                while (sr.Peek() > 0)
                {
                    lineCount++;
                    string linestr = sr.ReadLine();
                    logStringList.Add(linestr);
                    string[] arr = linestr.Split(new[] { "|+|" }, StringSplitOptions.RemoveEmptyEntries);
                    if (arr.Count() == 4)
                    {
                        string Type = arr[0];
                        string Path = arr[1];
                        string Result = arr[2];
                        string Reason = arr[3];
                        string iconPath = "";
                        if (Type == "Single")
                        {
                            iconPath = "pack://application:,,,/images/AdvanceSetting_ScreenshotsSingle.png";
                        }
                        else if (Type == "Auto")
                        {
                            iconPath = "pack://application:,,,/images/AdvanceSetting_ScreenshotsAuto.png";
                        }

                        string resultS;
                        if (Result == "Success")
                        {
                            resultS = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_Success").ToString();
                        }
                        else if (Result == "Failed")
                        {
                            resultS = System.Windows.Application.Current.TryFindResource("AdvancedSettingsWindow_Failed").ToString();
                        }
                        else
                        {
                            resultS = Result;
                        }

                        string reasonS;
                        // A reason of a single space means none was recorded; the row then shows a
                        // newline plus the result, matching rows built at capture time.
                        if (Reason == " ")
                        {
                            reasonS = "\n" + resultS;
                        }
                        else
                        {
                            reasonS = resultS + "\n" + Reason;
                        }

                        // Rows loaded from the file use the full path as their display name,
                        // whereas rows added during a capture use only the file name.
                        logInfoList.Insert(0, new LogInfo { IconPath = iconPath, Type = Type, Path = Path, Name = Path, Result = resultS, Reason = reasonS });
                    }
                }
            }
        }
        /// <summary>
        /// Writes every entry of logStringList from the start of the file. FileMode.OpenOrCreate
        /// creates the file if it is missing but does not truncate it.
        /// </summary>
        private void WriteLogToFile()
        {
            String appdatapath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalbeVikLog");
            string exeName = Assembly.GetExecutingAssembly().GetName().Name;
            string fileName = appdatapath + @"\" + exeName + ".exe" + "_ScreenshotsLog.txt";
            using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
            {
                using (StreamWriter sw = new StreamWriter(fs, Encoding.Default))
                {
                    for (int i = 0; i < logStringList.Count; i++)
                    {
                        sw.WriteLine(logStringList[i]);
                    }
                }
            }
        }
        /// <summary>
        /// Empties the log file by setting its length to 0, creating the file first if it does not
        /// exist.
        /// </summary>
        private void ClearLogFile()
        {
            String appdatapath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RalbeVikLog");
            string exeName = Assembly.GetExecutingAssembly().GetName().Name;
            string fileName = appdatapath + @"\" + exeName + ".exe" + "_ScreenshotsLog.txt";
            using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
            {
                fs.Seek(0, SeekOrigin.Begin);
                fs.SetLength(0);
                fs.Close();
            }
        }
        /// <summary>
        /// Rebuilds the raw text view from logStringList. List&lt;T&gt; raises no change
        /// notifications, so the list view is refreshed by hand. The empty-log tip appears in place
        /// of the list when there are no rows.
        /// </summary>
        private void UpdateLogTextBox()
        {
            LogTextBox.Text = "";
            for (var i = 0; i < logStringList.Count; i++)
            {
                LogTextBox.Text += logStringList[i];
                LogTextBox.Text += "\n";
            }

            LogListView.Items.Refresh();
            if (LogListView.Items.Count > 0)
            {
                LogNullTip.Visibility = Visibility.Collapsed;
                LogListView.Visibility = Visibility.Visible;
            }
            else
            {
                LogNullTip.Visibility = Visibility.Visible;
                LogListView.Visibility = Visibility.Collapsed;
            }

        }

        /// <summary>
        /// Clears both in-memory lists and the file. The final UpdateLogTextBox switches the view
        /// to the empty-log tip.
        /// </summary>
        private void ClearLogBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("ClearLogBtn_Click");
            logStringList.Clear();
            LogTextBox.Text = "";

            logInfoList.Clear();
            LogListView.Items.Refresh();
            ClearLogFile();
            UpdateLogTextBox();
        }


        /// <summary>
        /// Win32 ShellExecute from shell32, used by openFilePath to start Explorer with arguments.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        private static extern IntPtr ShellExecute(
            IntPtr hwnd,
            string lpOperation,
            string lpFile,
            string lpParameters,
            string lpDirectory,
            ShowCommands nShowCmd);

        /// <summary>
        /// Win32 SW_ show-window values passed as nShowCmd; several names share one value, such as
        /// SW_NORMAL and SW_SHOWNORMAL (both 1).
        /// </summary>
        public enum ShowCommands : int
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_NORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_MAXIMIZE = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9,
            SW_SHOWDEFAULT = 10,
            SW_FORCEMINIMIZE = 11,
            SW_MAX = 11
        }

        /// <summary>
        /// The two tabs that the Tab property can select; ShowTab maps its integer codes 1 and 2
        /// onto these.
        /// </summary>
        public enum TabType : int
        {
            TabTimer = 0,
            TabScreenShots = 1
        }


        /// <summary>
        /// For an existing file, it opens Explorer with that file selected; for an existing folder,
        /// it opens Explorer in that folder. Any other path does nothing.
        /// </summary>
        private void openFilePath(string filepath)
        {
            if (System.IO.File.Exists(filepath))
            {
                //3. only open dir,not exe;
                ShellExecute(IntPtr.Zero, "open", "explorer", "/select,\"" + filepath + "\"", "", ShowCommands.SW_SHOWNORMAL);
            }
            else if (Directory.Exists(filepath))
            {
                // The path is wrapped in quotes so spaces, which the folder names always contain,
                // do not split the Explorer argument.
                ShellExecute(IntPtr.Zero, "open", "explorer", "/e,\"" + filepath + "\"", "", ShowCommands.SW_SHOWNORMAL);
            }
        }


    }
}
