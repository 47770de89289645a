/*
 * A draggable floating stopwatch window that counts elapsed seconds from a one-second
 * System.Timers.Timer. ChangeTimerState switches between reset (0), play (1) and pause (2), and
 * the buttons, CheckNeedReset and the constructor all go through it. getInstance hands out one
 * shared window, and closing it only hides it, so the same instance and its count are reused.
 * SetRunMode places the window next to a given rectangle or in the work-area corner. Ticks arrive
 * off the UI thread and are passed to the Dispatcher before the count and text change.
 */
using System;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenreVio;
using System.ServiceModel.Security;
using System.Timers;

namespace SydaTia
{
    /// <summary>
    /// MeetingTimerWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MeetingTimerWindow : Window
    {
        /// <summary>
        /// The timer fires every 1000 ms on a thread-pool thread, and Timer_Tick moves each tick
        /// onto the UI thread.
        /// </summary>
        private Timer mDataTimer;
        /// <summary>
        /// Holds the elapsed seconds shown in TimeText. Only reset (state 0) sets it back to zero,
        /// and CheckNeedReset treats zero as nothing to lose.
        /// </summary>
        private long timerExeCount;

        /// <summary>
        /// Holds the mode last passed to SetRunMode, which is compared against TIMER_RUN_MODE
        /// values cast to int.
        /// </summary>
        private int mRunMode;

        /// <summary>
        /// The shared window returned by getInstance. It survives a close because Window_Closing
        /// cancels the close.
        /// </summary>
        private static MeetingTimerWindow Instance;

        public MeetingTimerWindow()
        {
            InitializeComponent();
            this.grid.MouseLeftButtonDown += (o, e) => { DragMove(); };
            this.mDataTimer = new System.Timers.Timer(1000);
            this.mDataTimer.Elapsed += Timer_Tick;
            this.mDataTimer.AutoReset = true;
            // The window starts in the reset state: the count is 0, the play button is visible and
            // the timer is stopped.
            this.ChangeTimerState(0);
        }

        /// <summary>
        /// The close is turned into a hide, so the singleton stays usable and keeps its state.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Hide();
            e.Cancel = true;
        }
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Test_ChangeRunMode(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Creates the window on the first call and returns the same window afterwards.
        /// </summary>
        public static MeetingTimerWindow getInstance()
        {
            if (Instance == null)
                Instance = new MeetingTimerWindow();
            return Instance;
        }

        /// <summary>
        /// For SMALL_WINDOW and WINDOW_MIXED the window sits 20 px right of rect's left edge, with
        /// its bottom 90 px above rect's bottom. For example, with rect.Top 100, rect.Height 600
        /// and window Height 80, Top becomes 100 + 600 - 80 - 90 = 530. WATER_WINDOW ignores rect
        /// and places the window 30 px from the left edge and 30 px from the bottom of the work
        /// area. Only those first two modes show the window, and any other value just records the
        /// mode. The fetched window handles are only logged.
        /// </summary>
        public void SetRunMode(int nMode, Rect rect)
        {
            this.mRunMode = nMode;

            IntPtr firstWnd = IntPtr.Zero;
            IntPtr secondWnd = IntPtr.Zero;
            SafeNativeMethods.GetMeetingUIWnd(ref firstWnd, ref secondWnd);

            NLog.LogManager.GetCurrentClassLogger().Debug("SetRunMode = "+this.mRunMode.ToString() + " firstWnd = "+ firstWnd.ToString() + " secondWnd = "+ secondWnd.ToString());

            if (this.mRunMode == (int)TIMER_RUN_MODE.SMALL_WINDOW)
            {
                //自定义设置窗体
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = rect.Left + 20;
                this.Top = rect.Top + rect.Height - this.Height - 90;
                this.ShowSingleWindow();
            }
            else if ((int)TIMER_RUN_MODE.WATER_WINDOW == this.mRunMode)
            {
                //自定义设置窗体
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = 30;
                this.Top = SystemParameters.WorkArea.Height - this.Height - 30;
                this.ShowSingleWindow();
            }
            else if ((int)TIMER_RUN_MODE.WINDOW_MIXED == this.mRunMode)
            {
                //自定义设置窗体
                this.WindowStartupLocation = WindowStartupLocation.Manual;
                this.Left = rect.Left + 20;
                this.Top = rect.Top + rect.Height - this.Height - 90;
            }
        }

        public void ShowSingleWindow()
        {
            this.Show();
            this.Activate();
        }

        public void HideSingleWindow()
        {
            this.Hide();
        }

        /// <summary>
        /// Starts a fresh run. A hidden window, or a visible one whose count is still 0, is reset,
        /// started and shown without asking. Otherwise the user is asked: CustomResult 1 (confirm)
        /// resets and restarts, -1 (cancel) keeps the count and resumes, and 0 (closed any other
        /// way) leaves the timer as it was and only shows the window.
        /// </summary>
        public void CheckNeedReset()
        {
            if (this.IsVisible)
            {
                if (this.timerExeCount == 0)
                {
                    ChangeTimerState(0);
                    ChangeTimerState(1);
                    ShowSingleWindow();
                }
                else
                {
                    AppMessageBox messageBox = new AppMessageBox();
                    messageBox.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    messageBox.Message = Application.Current.TryFindResource("AdvancedSettingsWindow_TimerTipText").ToString();
                    messageBox.ButtonOption = MessageBoxButton.OKCancel;
                    // The labels are set after ButtonOption because setting ButtonOption would
                    // otherwise overwrite them with the default texts.
                    messageBox.CancelText = Application.Current.TryFindResource("AdvancedSettingsWindow_TimerYesBtnText").ToString();
                    messageBox.ConfirmText = Application.Current.TryFindResource("AdvancedSettingsWindow_TimerNoBtnText").ToString();
                    messageBox.ShowDialog();

                    int nResult = messageBox.CustomResult;
                    if (nResult == 1)
                    {
                        ChangeTimerState(0);
                        ChangeTimerState(1);
                        ShowSingleWindow();
                    }
                    else if (nResult == -1)
                    {
                        ChangeTimerState(1);
                        ShowSingleWindow();
                    }else
                    {
                        ShowSingleWindow();
                    }
                }
            }
            else
            {
                ChangeTimerState(0);
                ChangeTimerState(1);
                ShowSingleWindow();
            }
        }
        /// <summary>
        /// State 0 sets the count to 0, shows it and stops the timer. State 1 starts the timer,
        /// continuing from the current count, and state 2 stops it while keeping the count. The
        /// play and pause buttons swap, so only the action that applies is visible. Other values
        /// are only logged, and the method returns false in every case.
        /// </summary>
        public bool ChangeTimerState(int nState)
        {
            String logInfo = "ChangeTimerState = " + nState.ToString();
            NLog.LogManager.GetCurrentClassLogger().Debug(logInfo);
            if (nState == 0)//reset timer
            {
                this.PauseBtn.Visibility = Visibility.Hidden;
                this.PlayBtn.Visibility = Visibility.Visible;
                timerExeCount = 0;
                TimeText.Text = sec_to_hms(this.timerExeCount);

                if (this.mDataTimer != null)
                    this.mDataTimer.Stop();
   
            }
            else if (1 == nState)//play timer
            {
                this.PlayBtn.Visibility = Visibility.Hidden;
                this.PauseBtn.Visibility = Visibility.Visible;
                if (this.mDataTimer != null)
                    this.mDataTimer.Start();
            }
            else if (2 == nState)//pause timer
            {
                this.PauseBtn.Visibility = Visibility.Hidden;
                this.PlayBtn.Visibility = Visibility.Visible;
                if (this.mDataTimer != null)
                    this.mDataTimer.Stop();
            }
            return false;
        }

        private void PlayBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("PlayBtn_Click!!!");
            ChangeTimerState(1);
        }

        private void PauseBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("PauseBtn_Click!!!");
            ChangeTimerState(2);
        }

        private void ResetBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("ResetBtn_Click!!!");
            ChangeTimerState(0);
        }

        /// <summary>
        /// Unlike a title-bar close, which only hides the window, this button also resets the
        /// count.
        /// </summary>
        private void CloseBtn_Click(object sender, RoutedEventArgs e)
        {
            NLog.LogManager.GetCurrentClassLogger().Debug("CloseBtn_Click!!!");
            ChangeTimerState(0);
            HideSingleWindow();
        }

        void Timer_Tick(object sender, EventArgs e)
        {
            // TimeText can only be changed on the UI thread, so the increment and display run
            // through the Dispatcher. A tick still queued when reset or pause stopped the timer
            // is dropped.
            this.Dispatcher.Invoke(new Action(() =>
            {
                if (!this.mDataTimer.Enabled)
                    return;
                timerExeCount++;
                TimeText.Text = sec_to_hms(timerExeCount);
            }));
        }


        /// <summary>
        /// Formats whole seconds as HH:MM:SS with two-digit fields, with one branch each for counts
        /// with hours, with only minutes and under a minute. For example, 3725 gives 01:02:05, 125
        /// gives 00:02:05 and 5 gives 00:00:05.
        /// </summary>
        string sec_to_hms(long duration){
            TimeSpan time_span = new TimeSpan(0,0, Convert.ToInt32(duration));
            string str = "";
            if(time_span.Hours> 0){
                str = string.Format("{0:00}", time_span.Hours) + ":" + string.Format("{0:00}", time_span.Minutes) + ":" + string.Format("{0:00}", time_span.Seconds);
            }
            if (time_span.Hours == 0 && time_span.Minutes > 0)
            {
                str = "00:" + string.Format("{0:00}", time_span.Minutes) + ":" + string.Format("{0:00}", time_span.Seconds);
            }

            if (time_span.Hours == 0 && time_span.Minutes == 0)
            {
                str =  "00:00:" + string.Format("{0:00}", time_span.Seconds);
            }
            return str;
        }

        

    }
}
