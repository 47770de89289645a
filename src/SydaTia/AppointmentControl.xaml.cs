/*
 * Runs a WPF form that schedules a new meeting or edits an existing one, adjusting its controls to
 * the account type in App.AccountType. Init resets the form to schedule mode with default values.
 * SetAppointmentInfo switches it to edit mode and loads an AppointmentDetails into the controls.
 * Setting OperateMode runs UpdateChildControlsState, which shows, hides, resets and locks controls
 * by mode and account type. okBtn_Click validates the input, copies it into ConfInfo and calls the
 * App.ConferenceService reserve or modify method that matches the mode and account type, then
 * shows the result. Changes to date, time, duration and start-ahead refresh room availability or
 * the remaining concurrent count through UpdateMeetingRoomsCapacityInfo, and a background thread
 * refreshes the displayed time zone once a second.
 */
using SydaTia.Controls;
using SydaTia.Models.Response;
using SydaTia.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using NLog;

namespace SydaTia
{
    /// <summary>
    /// Interaction logic for AppointmentControl.xaml
    /// </summary>
    public partial class AppointmentControl : System.Windows.Controls.UserControl, Controls.IControlBase
    {
        public static readonly DependencyProperty SelectedMeetingRoomProperty
            = DependencyProperty.Register("SelectedMeetingRoom", typeof(MeetingRoom),
                                          typeof(AppointmentControl), new PropertyMetadata(null));

        /// <summary>
        /// Backs ConfInfo. WPF creates the default AppointmentDetails once, at registration, so
        /// every instance shares it until ConfInfo is assigned; Init assigns a fresh one in
        /// schedule mode.
        /// </summary>
        public static readonly DependencyProperty confInfoProperty
            = DependencyProperty.Register("ConfInfo", typeof(AppointmentDetails),
                                          typeof(AppointmentControl), new PropertyMetadata(new AppointmentDetails()));

        public static string MeetingTheme = null;

        /// <summary>
        /// Sets both the step of the normal minute list (4 × 15 gives 0, 15, 30, 45) and an index
        /// into the 0..59 edit list in hourInput_SelectedNumberChanged. Changing it changes both
        /// uses together.
        /// </summary>
        private const int kMinuteStep = 15;

        /// <summary>
        /// While false, the start-ahead and hour selection handlers skip the capacity refresh. Init
        /// and SetAppointmentInfo clear it while they set several combos in code, set it back, then
        /// refresh once. The date and time handlers do not check it.
        /// </summary>
        private bool UpdateRoomsAvailabilityWhenSelectionChange = false;

        // 0 -> normal schedule meeting, 1 -> edit meeting
        public enum AppointmentControlOperateMode
        {
            Schedule = 0,
            Edit = 1,
        }
        /// <summary>
        /// Backing field for OperateMode. Writes go through the property so that
        /// UpdateChildControlsState runs with them.
        /// </summary>
        private AppointmentControlOperateMode OperateMode_;

        /// <summary>
        /// Start time of the meeting being edited, captured in SetAppointmentInfo. After a failed
        /// edit on a non-concurrent account, okBtn_Click puts this value back into the pickers.
        /// </summary>
        private System.DateTime meetingStartTime;

        /// <summary>
        /// Replaced on each prompt, so only the newest timer hides the password prompt after 3
        /// seconds.
        /// </summary>
        DispatcherTimer timerHidePswdPrompt;
        /// <summary>
        /// Filled by UpdateAvailableRooms. Its order matches the items of
        /// CapacityWithAvailabilityComboBox one to one, so okBtn_Click and
        /// ShowAvailableTimesBtn_Click read this list using the combo's SelectedIndex. It is null
        /// until the first refresh for a shared account.
        /// </summary>
        private List<RoomCapacityModel> RoomsCapacityList;

        /// <summary>
        /// Shared by the paste path and the typing path for the topic prompt, so a new prompt from
        /// either path restarts the same 3-second hide.
        /// </summary>
        private DispatcherTimer timerHideTopicPrompt;

        /// <summary>
        /// Last value returned by GetLeftConcurrentCount, formatted into the prompt text below the
        /// capacity box.
        /// </summary>
        private int LeftConcurrentCount;

        /// <summary>
        /// Runs on the UI thread once a second, called from the watcher thread. It clears the
        /// TimeZoneInfo cache so that TimeZoneInfo.Local reflects a zone changed after startup. It
        /// prefers a localized name from a resource keyed by the zone Id and falls back to
        /// DisplayName. The text is written only when it differs, so the label is not touched every
        /// second.
        /// </summary>
        private void RefreshTimeZone()
        {
            // Without this call TimeZoneInfo.Local keeps returning the zone cached when the
            // process started.
            System.TimeZoneInfo.ClearCachedData();
            // TryFindResource returns null rather than throwing when the zone Id has no resource,
            // which triggers the fallback below.
            object displayName = Application.Current.TryFindResource(TimeZoneInfo.Local.Id);
            string currentTimeZoneInfo = TimeZoneInfo.Local.DisplayName;
            if (displayName != null)
            {
                currentTimeZoneInfo = displayName.ToString();
            }
            if (currentTimeZoneInfo != timeZoneInfo.Text)
            {
                timeZoneInfo.Text = currentTimeZoneInfo;
            }
        }

        /// <summary>
        /// Delegate type used to pass the refresh lambda to Dispatcher.Invoke.
        /// </summary>
        private delegate void DelegateSetNewestTimeZone();

        /// <summary>
        /// Paste handler for txtTopic, registered in the constructor. It rejects a paste that would
        /// push the topic past 128 characters. Otherwise it keeps only the first line of the pasted
        /// text, turns reserved characters into spaces and replaces the paste data with the result.
        /// </summary>
        private void OnPasteToMeetingTopic(object sender, DataObjectPastingEventArgs e)
        {
            // Content without Unicode text, such as an image, counts as an empty paste.
            string text = e.DataObject.GetData(DataFormats.UnicodeText) as string ?? string.Empty;

            // Selected text is replaced by the paste, so its length is subtracted. Example: 120
            // characters with 5 selected, pasting 14, gives 120 − 5 + 14 = 129, which exceeds 128
            // and cancels the paste.
            if (txtTopic.Text.Length - txtTopic.SelectionLength + text.Length > 128)
            {
                // Cancels the whole paste, so nothing is inserted, not even a truncated part.
                e.CancelCommand();

                MeetingTopicPromptTextBlock.Text = FindResource("appointment_MeetingTopicLengthPrompt").ToString();
                MeetingTopicPrompt.Visibility = Visibility.Visible;

                // Stops the earlier timer, so its tick cannot hide this new prompt before its own
                // 3 seconds have passed.
                if (timerHideTopicPrompt != null)
                {
                    timerHideTopicPrompt.Stop();
                    timerHideTopicPrompt = null;
                }

                timerHideTopicPrompt = new DispatcherTimer();
                timerHideTopicPrompt.Interval = new TimeSpan(0, 0, 3);
                timerHideTopicPrompt.Tick += TimerHideTopicPrompt_Tick;
                timerHideTopicPrompt.Start();
                return;
            }

            // strip some chars to get a valid title
            int index = -1;
            // Cuts at the first line break, checking \r before \n. "ab\r\ncd" and "ab\ncd" both
            // become "ab".
            index = text.IndexOf('\r');

            if (index >= 0)
            {
                text = text.Substring(0, index);
            }
            else
            {
                index = text.IndexOf('\n');
                if (index >= 0)
                {
                    text = text.Substring(0, index);
                }
                else if ((index = text.IndexOf(System.Environment.NewLine, StringComparison.OrdinalIgnoreCase)) >= 0)
                {
                    text = text.Substring(0, index);
                }
            }

            // Each reserved character becomes exactly one space, so the length does not change;
            // "a/b:c" becomes "a b c". This set is the one PreviewMeetingTopicTextInput blocks
            // when typed, plus the apostrophe.
            text = text.Replace("\\", " ");
            text = text.Replace("/", " ");
            text = text.Replace(":", " ");
            text = text.Replace("\"", " ");
            text = text.Replace("*", " ");
            text = text.Replace("?", " ");
            text = text.Replace("<", " ");
            text = text.Replace(">", " ");
            text = text.Replace("|", " ");
            text = text.Replace("\"", " ");
            text = text.Replace("'", " ");

            // Swapping in a new DataObject makes the TextBox insert the cleaned text in place of
            // the original clipboard content.
            DataObject dataObject = new DataObject();
            dataObject.SetText(text);
            e.DataObject = dataObject;
        }
        /// <summary>
        /// Start-ahead values in minutes (0, 30, 60, 120), added in the constructor.
        /// StartMeetingAheadComboBox's SelectedIndex is used as an index into this list, so the
        /// combo's items must stay in the same order.
        /// </summary>
        private List<int> StartAheadSpanList = new List<int>();
        /// <summary>
        /// Hours 0..23. Each index equals its value, so HourSelectList[i] == i.
        /// </summary>
        private ObservableCollection<int> HourSelectList = new ObservableCollection<int>();
        /// <summary>
        /// Minutes 0, 15, 30, 45, used by the normal minute combo.
        /// </summary>
        private ObservableCollection<int> MinuteSelectList = new ObservableCollection<int>();
        // 编辑会议的时候显示分钟
        private ObservableCollection<int> MinuteSelectListForEditMeeting = new ObservableCollection<int>();
        /// <summary>
        /// Holds the single current capacity of an edited shared-account meeting, filled in
        /// SetAppointmentInfo.
        /// </summary>
        private ObservableCollection<int> RoomCapacityListForEditMeeting = new ObservableCollection<int>();

        /// <summary>
        /// InitializeComponent must run first, because every later step uses the named controls it
        /// creates. After that the constructor starts the time-zone watcher, hooks the paste and
        /// IME handlers, fills the selection lists and binds them to their combos.
        /// </summary>
        public AppointmentControl()
        {
            BizDebugger.Instance.Debug("Start init AppointmentControl");
            InitializeComponent();

            // Starts one background watcher thread for each control instance.
            AutoRefreshTimeZone();

            DataObject.AddPastingHandler(this.txtTopic, new DataObjectPastingEventHandler(OnPasteToMeetingTopic));

            // The update event fires while an IME composition is still in progress, so unfinished
            // composed text is checked as well as committed text.
            TextCompositionManager.AddPreviewTextInputUpdateHandler(this.txtTopic, this.txtTopic_PreviewTextInputUpdate);
            TextCompositionManager.AddPreviewTextInputHandler(this.txtTopic, this.txtTopic_PreviewTextInput);

            for (int i = 0; i < 24; ++i)
            {
                HourSelectList.Add(i);
            }

            hourSelectComboBox.ItemsSource = HourSelectList;

            // i = 0..3 gives 0, 15, 30, 45.
            for (int i = 0; i < 4; ++i)
            {
                MinuteSelectList.Add(i * kMinuteStep);
            }

            minuteSelectComboBox.ItemsSource = MinuteSelectList;

            for (int i = 0; i < 60; ++i)
            {
                MinuteSelectListForEditMeeting.Add(i);
            }

            minuteSelectComboBoxForEditMeeting.ItemsSource = MinuteSelectListForEditMeeting;

            DataObject.AddPastingHandler(this.txtHostPassword, new DataObjectPastingEventHandler(PasteMeetingPswdHandler));

            // The order here must match the items of StartMeetingAheadComboBox. Init selects index
            // 1, which is 30 minutes.
            StartAheadSpanList.Add(0);
            StartAheadSpanList.Add(30);
            StartAheadSpanList.Add(60);
            StartAheadSpanList.Add(120);

            // Hidden until cbxIsCycle is checked.
            cycleMeetingTip.Visibility = Visibility.Collapsed;

            CapacityComboxBoxForEditMeeting.ItemsSource = RoomCapacityListForEditMeeting;
        }

        /// <summary>
        /// Opens the system time-zone dialog. The watcher thread shows the new zone within about a
        /// second after it changes.
        /// </summary>
        void timeZoneInfo_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            App.ConferenceService.DisplaySystemTimeZoneDialog();
        }

        /// <summary>
        /// The thread loops forever. Each pass calls RefreshTimeZone on the UI thread through a
        /// synchronous Invoke at SystemIdle priority, so the refresh runs only when the dispatcher
        /// has nothing more urgent. Because Invoke waits, the refresh finishes before the thread
        /// sleeps for a second. IsBackground lets the process exit without waiting for this thread.
        /// </summary>
        private void AutoRefreshTimeZone()
        {
            Thread timeWatcher = new Thread(() =>
            {
                while (true)
                {
                    this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.SystemIdle,
                    new DelegateSetNewestTimeZone(() =>
                    {
                        RefreshTimeZone();
                    }));

                    Thread.Sleep(1000);
                }
            })
            {
                Name = "TimeZoneWatcherThread",
                IsBackground = true
            };
            timeWatcher.Start(); 
        }

        /// <summary>
        /// Shows or hides optional feature rows by site flags, then resets the form for a new
        /// schedule. When IgnoreInit is set, the reset is skipped for this one call and the flag is
        /// cleared, so the form keeps its current contents.
        /// </summary>
        public void Init()
        {
            BizDebugger dbg = new BizDebugger("AppointmentControl.Init");

            // The past-time check is armed each time the form is initialised, and it applies to
            // every submit from the form.
            CheckStartTime = true;

            // okBtn_Click uses the same condition to decide whether EnableWaitingRoom is sent as a
            // bool or as null.
            bool isConcurrentAccount = App.IsExclusiveUserInConcurrentSite || App.AccountType == AccountType.Concurrent;
            WaitingRoomOptionContainer.Visibility = (isConcurrentAccount ? Visibility.Visible : Visibility.Collapsed);

            LiveStreamingContainer.Visibility = App.SupportLiveStreaming ? Visibility.Visible : Visibility.Collapsed;
            WatermarkOptionContainer.Visibility = App.IsSiteSupportWatermark ? Visibility.Visible : Visibility.Collapsed;
            InterpretationOptionContainer.Visibility = App.IsSupportInterpretation ? Visibility.Visible : Visibility.Collapsed;

            if (!IgnoreInit)
            {
                // Setting the mode first resets the options and controls through
                // UpdateChildControlsState. Assigning a new ConfInfo then fills in the default
                // meeting name.
                OperateMode = AppointmentControlOperateMode.Schedule;
                ConfInfo = new AppointmentDetails();

                // Default start is the next whole hour after adding one hour. At 14:20 it is 15:20
                // truncated to 15:00; at 23:40 AddHours rolls to the next day, giving 00:00.
                DateTime now = DateTime.Now.AddHours(1);
                DateTime defaultAppointTime = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0);

                datePicker.SetDate(defaultAppointTime);
                timeInput.SetTime(defaultAppointTime);

                UpdateRoomsAvailabilityWhenSelectionChange = false;

                // Hour index 1 and minute index 0 give a default duration of 1 hour. Start-ahead
                // index 1 gives 30 minutes.
                hourSelectComboBox.SelectedIndex = 1;
                minuteSelectComboBox.SelectedIndex = 0;
                StartMeetingAheadComboBox.SelectedIndex = 1;

                UpdateRoomsAvailabilityWhenSelectionChange = true;

                // A single refresh after all combos are set, instead of one refresh per combo
                // change.
                UpdateMeetingRoomsCapacityInfo();

                scrollView.ScrollToTop();
            }
            else
                IgnoreInit = false;

            dbg.Debug("Finished All");
        }


        /// <summary>
        /// The setter runs UpdateChildControlsState even when the value is unchanged, so setting
        /// Schedule again still resets the schedule options.
        /// </summary>
        public AppointmentControlOperateMode OperateMode
        {
            get
            {
                return OperateMode_;
            }

            set
            {
                OperateMode_ = value;
                UpdateChildControlsState();
            }
        }

        /// <summary>
        /// Fetches the current user's conferences for the whole calendar month that contains date,
        /// from day 1 at 00:00:00 to the last day at 23:59:59 (DaysInMonth handles 28 to 31 days).
        /// It maps each conference to an Appointment, with the end computed as StartTime plus
        /// Duration minutes, so a 10:00 start with Duration 45 ends at 10:45.
        /// </summary>
        private List<Appointment> GetAppointmentListForCurrentUser(DateTime date)
        {
            List<Appointment> appointments = new List<Appointment>();

            DateTime firstDayInMonth = new DateTime(date.Year, date.Month, 1);
            DateTime lastDayInMonth = new DateTime(date.Year, date.Month, System.DateTime.DaysInMonth(date.Year, date.Month), 23, 59, 59);

            var confs = App.ConferenceService.GetConfsByLoginNameAndTime(firstDayInMonth, lastDayInMonth, false);

            foreach (var conf in confs)
            {
                Appointment appoint = new Appointment();
                appoint.StartTime = conf.StartTime;
                appoint.EndTime = conf.StartTime.AddMinutes(conf.Duration);
                appoint.MeetingNumber = conf.MeetingNumber;
                appoint.ConfName = conf.ConfName;
                appoint.HostName = conf.HostName;
                appoint.TToken = conf.TToken;
                appoint.TUserID = conf.TUserID;

                appointments.Add(appoint);
            }


            return appointments;
        }

        /// <summary>
        /// Runs at the end of SetAppointmentInfo and after every submit attempt, whether it
        /// succeeded or failed. It passes the current moment to datePicker.SetStartDate.
        /// </summary>
        private void ResetDetailsUI()
        {
            this.scrollView.ScrollToTop();
            this.datePicker.SetStartDate(System.DateTime.Now);
        }

        /// <summary>
        /// The setter changes the object passed in: an empty ConfName becomes App.NickName followed
        /// by the localized default-name suffix. The value is then stored and a change notification
        /// is raised with the old and new objects.
        /// </summary>
        public AppointmentDetails ConfInfo
        {
            get
            {
                return (AppointmentDetails)GetValue(confInfoProperty);
            }

            set
            {
                // Read before SetValue so the notification carries the previous object.
                var oldValue = ConfInfo;
                if (string.IsNullOrEmpty(value.ConfName))
                {
                    value.ConfName = App.NickName + FindResource("appointment_defaultMeetingName")?.ToString();
                }
                SetValue(confInfoProperty, value);
                OnPropertyChanged(new DependencyPropertyChangedEventArgs(confInfoProperty, oldValue, value));
            }
        }

        /// <summary>
        /// Loads an existing meeting into the form in edit mode and does nothing for null. The mode
        /// is set first because UpdateChildControlsState sets the visibility and enabled state that
        /// the rest of this method then adjusts.
        /// </summary>
        public void SetAppointmentInfo(AppointmentDetails appointmentInfo)
        {
            if (appointmentInfo == null)
                return;

            OperateMode = AppointmentControlOperateMode.Edit;
            ConfInfo = appointmentInfo;
            meetingStartTime = appointmentInfo.StartTime;

            hostPassword.IsChecked = !string.IsNullOrEmpty(ConfInfo.HostKey);
            cbxIsCycle.IsChecked = appointmentInfo.IsCycle;
            // Called directly because setting IsChecked to the value it already has raises no
            // Checked event. This call syncs txtHostPassword's visibility for either state.
            hostPassword_Checked(null, null);

            datePicker.SetDate(appointmentInfo.StartTime);
            timeInput.SetTime(appointmentInfo.StartTime);

            UpdateRoomsAvailabilityWhenSelectionChange = false;

            // TimeSpan.Hours is the hour part, so a 1:30 duration selects index 1. An hour part
            // not in 0..23 gives IndexOf −1, which leaves no selection.
            hourSelectComboBox.SelectedIndex = HourSelectList.IndexOf(appointmentInfo.Duration.Hours);

            // A minute part that is a multiple of 15 uses the normal combo. Otherwise the 0..59
            // combo is shown; for a 1:20 duration, IndexOf(20) in {0, 15, 30, 45} is −1, so the
            // edit combo selects index 20.
            int minuteIndex = MinuteSelectList.IndexOf(appointmentInfo.Duration.Minutes);
            if (minuteIndex != -1)
            {
                minuteSelectComboBox.SelectedIndex = minuteIndex;
                minuteSelectComboBox.Visibility = Visibility.Visible;
                minuteSelectComboBoxForEditMeeting.Visibility = Visibility.Hidden;
            }
            else
            {
                minuteSelectComboBoxForEditMeeting.SelectedIndex = MinuteSelectListForEditMeeting.IndexOf(appointmentInfo.Duration.Minutes);
                minuteSelectComboBox.Visibility = Visibility.Hidden;
                minuteSelectComboBoxForEditMeeting.Visibility = Visibility.Visible;
            }


            // Shared-room accounts cannot change capacity on edit, so the edit combo holds only the
            // meeting's current capacity.
            if (App.AccountType == AccountType.Shared)
            {
                RoomCapacityListForEditMeeting.Clear();
                RoomCapacityListForEditMeeting.Add(appointmentInfo.ConfNumParties);
                CapacityComboxBoxForEditMeeting.SelectedIndex = 0;
                // A SpanStartAhead outside {0, 30, 60, 120} gives index −1, which leaves the
                // start-ahead combo without a selection.
                StartMeetingAheadComboBox.SelectedIndex = StartAheadSpanList.IndexOf(appointmentInfo.SpanStartAhead);
            }
            else if (App.AccountType == AccountType.Concurrent)
            {
                // Written with the invariant culture, matching the plain digits the box accepts on
                // input.
                textBoxConcurrentCount.Text = appointmentInfo.ConfNumParties.ToString(CultureInfo.InvariantCulture);
                StartMeetingAheadComboBox.SelectedIndex = StartAheadSpanList.IndexOf(appointmentInfo.SpanStartAhead);
            }
            // Turned back on before the single capacity refresh at the end of the method.
            UpdateRoomsAvailabilityWhenSelectionChange = true;
            
            // Live streaming shows as on if either webcast type is enabled. All three controls are
            // then disabled, so the webcast type cannot change while editing.
            LiveStreamingFeatureCheckBox.IsChecked = appointmentInfo.EnableEnterpriseWebcast | appointmentInfo.EnableCustomWebcast;
            EnterpriseWebcastRadioBtn.IsChecked = appointmentInfo.EnableEnterpriseWebcast;
            CustomWebcastRadioBtn.IsChecked = appointmentInfo.EnableCustomWebcast;
            StreamServerTextBox.Text = appointmentInfo.StreamUrl;
            StreamKeyTextBox.Text = appointmentInfo.StreamKey;
            // The key goes into both the PasswordBox and the TextBox, so showing or hiding the key
            // shows the same value.
            StreamKeyPasswordBox.Password = appointmentInfo.StreamKey;
            WebcastWatchUrlTextBox.Text = appointmentInfo.StreamWatchUrl;

            LiveStreamingFeatureCheckBox.IsEnabled = false;
            EnterpriseWebcastRadioBtn.IsEnabled = false;
            CustomWebcastRadioBtn.IsEnabled = false;


            WaitingRoomFeatureCheckBox.IsChecked = appointmentInfo.EnableWaitingRoom;
            OnlyAuthenticatedUserCanJoinCheckBox.IsChecked = appointmentInfo.OnlyAuthenticatedUserCanJoin;
            // Setting OnlyAuthenticatedUserCanJoinCheckBox above may run its Checked handler,
            // which clears the watermark. The stored EnableWatermark is applied after it for that
            // reason. Without authenticated-only join, the watermark is hidden and forced off.
            if (appointmentInfo.OnlyAuthenticatedUserCanJoin)
            {
                WatermarkFeatureTitle.Visibility = Visibility.Visible;
                WatermarkFeatureCheckBox.Visibility = Visibility.Visible;
                WatermarkFeatureCheckBox.IsChecked = appointmentInfo.EnableWatermark;
            }
            else
            {
                WatermarkFeatureTitle.Visibility = Visibility.Hidden;
                WatermarkFeatureCheckBox.Visibility = Visibility.Hidden;
                WatermarkFeatureCheckBox.IsChecked = false;
            }
            InterpretationFeatureCheckBox.IsChecked = appointmentInfo.EnableInterpretation;
            // An unset video option shows as on, the form's default.
            (appointmentInfo.OptionVideoHostStatus == OptionVideoHostStatus.No ? hostUnchecked : hostChecked).IsChecked = true;
            (appointmentInfo.OptionVideoParticipantsStatus == OptionVideoParticipantsStatus.No ? attendeeUnchecked : attendeeChecked).IsChecked = true;
            // Checked only for Yes; any other status shows as unchecked.
            optionJbh.IsChecked = appointmentInfo.OptionJbhStatus == OptionJbhStatus.Yes;

            UpdateMeetingRoomsCapacityInfo();

            ResetDetailsUI();
        }

        /// <summary>
        /// Schedule mode counts as config mode: it resets the feature options and the capacity text
        /// to defaults. Edit mode leaves the values to SetAppointmentInfo. It then shows the
        /// capacity and start-ahead sections for the account type and switches the schedule or edit
        /// variants of the combos and buttons. For shared accounts it locks the time and capacity
        /// fields while editing.
        /// </summary>
        private void UpdateChildControlsState()
        {
            bool isConfigMode = false;
            if (OperateMode == AppointmentControlOperateMode.Schedule)
            {
                isConfigMode = true;
                okBtn.Content = FindResource("appointment_OK").ToString();
                // Unchecking runs hostPassword_Unchecked, which also clears any typed password.
                hostPassword.IsChecked = false;

                this.LiveStreamingFeatureCheckBox.IsEnabled = true;
                this.LiveStreamingFeatureCheckBox.IsChecked = false;
                this.EnterpriseWebcastRadioBtn.IsEnabled = true;
                this.CustomWebcastRadioBtn.IsEnabled = true;
                this.StreamServerTextBox.Text = string.Empty;
                this.StreamKeyTextBox.Text = string.Empty;
                this.StreamKeyPasswordBox.Password = string.Empty;
                this.WebcastWatchUrlTextBox.Text = string.Empty;

                WaitingRoomFeatureCheckBox.IsChecked = false;
                OnlyAuthenticatedUserCanJoinCheckBox.IsChecked = false;
                WatermarkFeatureTitle.Visibility = Visibility.Hidden;
                WatermarkFeatureCheckBox.Visibility = Visibility.Hidden;
                WatermarkFeatureCheckBox.IsChecked = false;
                InterpretationFeatureCheckBox.IsChecked = false;
                hostChecked.IsChecked = true;
                attendeeChecked.IsChecked = true;
                optionJbh.IsChecked = false;

                // With auto-increasing capacity, the capacity box is prefilled with
                // App.MeetingInitCapacity and the placeholder is hidden. Otherwise the box is
                // empty and the placeholder shows.
                if (App.IsMeetingAutoIncreaseCapacity)
                {
                    this.inputConcurrentCountPlaceholder.Visibility = Visibility.Hidden;
                    this.textBoxConcurrentCount.Text = App.MeetingInitCapacity.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    this.inputConcurrentCountPlaceholder.Visibility = Visibility.Visible;
                    this.textBoxConcurrentCount.Text = string.Empty;
                }
            }
            else
            {
                isConfigMode = false;
                okBtn.Content = FindResource("appointment_update").ToString();
                this.inputConcurrentCountPlaceholder.Visibility = Visibility.Hidden;
            }

            // Shared accounts show start-ahead and the room-capacity combo. Exclusive accounts
            // show neither. Concurrent accounts show start-ahead and show the typed capacity box
            // only without auto-increasing capacity.
            if (App.AccountType == AccountType.Shared)
            {
                StartAheadGrid.Visibility = Visibility.Visible;
                SharedCapacityContainer.Visibility = Visibility.Visible;
                ConcurrentCapacityContainer.Visibility = Visibility.Collapsed;
            }
            else if (App.AccountType == AccountType.Exclusive)
            {
                StartAheadGrid.Visibility = Visibility.Collapsed;
                SharedCapacityContainer.Visibility = Visibility.Collapsed;
                ConcurrentCapacityContainer.Visibility = Visibility.Collapsed;
            }
            else if (App.AccountType == AccountType.Concurrent)
            {
                StartAheadGrid.Visibility = Visibility.Visible;
                SharedCapacityContainer.Visibility = Visibility.Collapsed;
                if (App.IsMeetingAutoIncreaseCapacity)
                {
                    ConcurrentCapacityContainer.Visibility = Visibility.Collapsed;
                }
                else
                {
                    ConcurrentCapacityContainer.Visibility = Visibility.Visible;
                }
            }
            // Only exclusive accounts see the recurring option, and it can be changed only while
            // scheduling.
            this.CycleMeetingContainer.Visibility = (App.AccountType == AccountType.Exclusive) ? Visibility.Visible : Visibility.Collapsed;
            this.cbxIsCycle.IsEnabled = isConfigMode;
            scrollView.Margin = isConfigMode ? new System.Windows.Thickness(0, 0, 0, 0) : new System.Windows.Thickness(0, 20, 0, 0);
            cancelBtn.Visibility = isConfigMode ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            // Schedule mode shows the availability combo and the 15-minute combo; edit mode shows
            // the fixed capacity combo and the 0..59 combo. SetAppointmentInfo later switches back
            // to the 15-minute combo when the minutes allow it.
            CapacityComboxBoxForEditMeeting.Visibility = isConfigMode ? Visibility.Hidden : Visibility.Visible;
            CapacityWithAvailabilityComboBox.Visibility = isConfigMode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            ShowAvailableTimesBtn.Visibility = isConfigMode ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            minuteSelectComboBox.Visibility = isConfigMode ? Visibility.Visible : Visibility.Hidden;
            minuteSelectComboBoxForEditMeeting.Visibility = isConfigMode ? Visibility.Hidden : Visibility.Visible;

            // For shared-room accounts the time, duration, capacity and start-ahead are locked on edit.
            // Other account types can still change them.
            if (App.AccountType == AccountType.Shared)
            {
                datePicker.IsEnabled = isConfigMode;
                timeInput.IsEnabled = isConfigMode;
                hourSelectComboBox.IsEnabled = isConfigMode;
                minuteSelectComboBox.IsEnabled = isConfigMode;
                minuteSelectComboBoxForEditMeeting.IsEnabled = isConfigMode;
                CapacityComboxBoxForEditMeeting.IsEnabled = isConfigMode;
                StartMeetingAheadComboBox.IsEnabled = isConfigMode;
            }
        }

        /// <summary>
        /// Submits the form. Checks stop at the first failure with a message: empty topic, a start
        /// in the past, zero duration, bad concurrent capacity, incomplete custom stream data, a
        /// short host key. It then copies the options into ConfInfo and calls the service method
        /// for the mode and account type. On success it shows the result; on failure it picks a
        /// message from meetingStatus. It always ends with ResetDetailsUI and hiding the loading
        /// box.
        /// </summary>
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            // Every message box and the loading box are shown through the MainWindow stored in
            // Tag.
            MainWindow window = Tag as MainWindow;

            if (string.IsNullOrEmpty(txtTopic.Text))
            {
                window.ShowMessageBox(FindResource("appointment_emptyTopic").ToString(), "");
                return;
            }

            ConfInfo.StartTime = this.timeInput.SelectedTime;

            // The duration comes from two indices. Hour index 1 with minute index 2 gives 60 + 30
            // = 90 minutes, so EndTime is the start plus 90 minutes.
            int hour = HourSelectList[hourSelectComboBox.SelectedIndex];
            int minute = MinuteSelectList[minuteSelectComboBox.SelectedIndex];
            if (OperateMode == AppointmentControlOperateMode.Edit)
            {
                // In edit mode the 0..59 combo wins whenever it is the visible one.
                if (minuteSelectComboBoxForEditMeeting.Visibility == Visibility.Visible)
                {
                    minute = MinuteSelectListForEditMeeting[minuteSelectComboBoxForEditMeeting.SelectedIndex];
                }
            }
            int durationInMin = hour * 60 + minute;

            ConfInfo.EndTime = ConfInfo.StartTime.Add(TimeSpan.FromMinutes(durationInMin));

            // Init sets CheckStartTime to true, so a start earlier than now is refused in both
            // schedule and edit mode.
            if (CheckStartTime && ConfInfo.StartTime < DateTime.Now)
            {
                window.ShowMessageBox(FindResource("appointment_pastBlock").ToString(), "");
                return;
            }

            // Rejected when the stored duration is zero minutes.
            if (ConfInfo.Duration.TotalMinutes == 0)
            {
                window.ShowMessageBox(FindResource("appointment_invalidDuration").ToString(), "");
                return;
            }

            int partNumber = 0;
            // Concurrent capacity must be non-blank, parse as an int and lie in
            // 2..App.MeetingMaxCapacity. With a maximum of 100, "1" and "101" are refused and "2"
            // to "100" pass. Digits too large for an int fail TryParse.
            if (App.AccountType == AccountType.Concurrent)
            {
                if (string.IsNullOrEmpty(textBoxConcurrentCount.Text) ||
                    string.IsNullOrWhiteSpace(textBoxConcurrentCount.Text))
                {
                    window.ShowMessageBox(TryFindResource("appointment_InputCapacityPrompt").ToString(), "");
                    return;
                }

                if (!int.TryParse(textBoxConcurrentCount.Text, out partNumber))
                {
                    window.ShowMessageBox(TryFindResource("appointment_InputCapacityInvalidCharPrompt").ToString(), "");
                    return;
                }

                if (partNumber < 2 || partNumber > App.MeetingMaxCapacity)
                {
                    string msgTemplate = TryFindResource("appointment_InputInvalidCapacityPrompt").ToString();
                    // The template's placeholder receives App.MeetingMaxCapacity.
                    window.ShowMessageBox(string.Format(CultureInfo.InvariantCulture, msgTemplate, App.MeetingMaxCapacity), "");
                    return;
                }
            }

            // check webcast option
            if (this.LiveStreamingFeatureCheckBox.IsChecked == true)
            {
                if (this.EnterpriseWebcastRadioBtn.IsChecked == true)
                {
                    ConfInfo.EnableEnterpriseWebcast = true;
                    ConfInfo.EnableCustomWebcast = false;

                    ConfInfo.StreamUrl = null;
                    ConfInfo.StreamKey = null;
                    ConfInfo.StreamWatchUrl = null;
                }
                else if (this.CustomWebcastRadioBtn.IsChecked == true)
                {
                    ConfInfo.EnableEnterpriseWebcast = false;
                    ConfInfo.EnableCustomWebcast = true;

                    ConfInfo.StreamUrl = this.StreamServerTextBox.Text;
                    // The PasswordBox holds the key while it is hidden; after
                    // ShowStreamSecretBtn_Click the TextBox holds it.
                    if (this.StreamKeyPasswordBox.Visibility == Visibility.Visible)
                        ConfInfo.StreamKey = this.StreamKeyPasswordBox.Password;
                    else
                    {
                        ConfInfo.StreamKey = this.StreamKeyTextBox.Text;
                    }

                    ConfInfo.StreamWatchUrl = this.WebcastWatchUrlTextBox.Text;

                    if (string.IsNullOrEmpty(ConfInfo.StreamUrl) || string.IsNullOrEmpty(ConfInfo.StreamKey) || string.IsNullOrEmpty(ConfInfo.StreamWatchUrl))
                    {
                        string msg;
                        msg = TryFindResource("appointment_StreamParameterIsEmptyPrompt").ToString();
                        window.ShowMessageBox(msg, "");
                        return;
                    }
                }
                else
                {
                    NLog.LogManager.GetCurrentClassLogger().Error("the webcast option is abnormal.");
                }
            }
            else
            {
                ConfInfo.EnableEnterpriseWebcast = false;
                ConfInfo.EnableCustomWebcast = false;
                ConfInfo.StreamUrl = null;
                ConfInfo.StreamKey = null;
                ConfInfo.StreamWatchUrl = null;
            }

            // Other account types send null for the waiting room, not false.
            if (App.IsExclusiveUserInConcurrentSite
                || App.AccountType == AccountType.Concurrent)
            {
                ConfInfo.EnableWaitingRoom = this.WaitingRoomFeatureCheckBox.IsChecked == true;
            }
            else
            {
                ConfInfo.EnableWaitingRoom = null;
            }
            ConfInfo.OnlyAuthenticatedUserCanJoin = this.OnlyAuthenticatedUserCanJoinCheckBox.IsChecked == true;
            ConfInfo.EnableWatermark = this.WatermarkFeatureCheckBox.IsChecked == true;
            ConfInfo.EnableInterpretation = this.InterpretationFeatureCheckBox.IsChecked == true;
            ConfInfo.OptionVideoHostStatus = hostChecked.IsChecked == true ? OptionVideoHostStatus.Yes : OptionVideoHostStatus.No;
            ConfInfo.OptionVideoParticipantsStatus = attendeeChecked.IsChecked == true ? OptionVideoParticipantsStatus.Yes : OptionVideoParticipantsStatus.No;
            ConfInfo.OptionJbhStatus = optionJbh.IsChecked == true ? OptionJbhStatus.Yes : OptionJbhStatus.No;

            // A checked host password needs a HostKey of at least 6 characters. An unchecked one
            // stores an empty key.
            if (hostPassword.IsChecked == true)
            {
                if (string.IsNullOrEmpty(ConfInfo.HostKey) || ConfInfo.HostKey.Length < 6)
                {
                    window.ShowMessageBox(FindResource("appointment_MeetingPswdPrompt2").ToString(), "");
                    return;
                }
            }
            else
                ConfInfo.HostKey = string.Empty;

            BizDebugger debugger = new BizDebugger();
            window.ShowLoadingBox();

            bool isSuccess = false;
            string meetingNumber = "";
            string meetingStatus = string.Empty;
            string errorMsg = string.Empty;

            // Shared scheduling sends the capacity of the chosen room entry and the start-ahead.
            // Concurrent scheduling sends the typed capacity through the same
            // ShareUserConfReservation call. Exclusive scheduling sends neither. meetingNumber is
            // passed by ref to receive the new meeting's number.
            if (OperateMode == AppointmentControlOperateMode.Schedule)
            {
                if (App.AccountType == AccountType.Shared)
                {
                    ConfInfo.ConfNumParties = RoomsCapacityList[CapacityWithAvailabilityComboBox.SelectedIndex].Capacity;
                    ConfInfo.SpanStartAhead = StartAheadSpanList[StartMeetingAheadComboBox.SelectedIndex];
                    isSuccess = App.ConferenceService.ShareUserConfReservation(ConfInfo, ref meetingNumber,
                                                                               out meetingStatus, out errorMsg);
                }
                else if (App.AccountType == AccountType.Exclusive)
                {
                    isSuccess = App.ConferenceService.ConfReservation(ConfInfo, ref meetingNumber,
                        out meetingStatus, out errorMsg);
                }
                else if (App.AccountType == AccountType.Concurrent)
                {
                    ConfInfo.ConfNumParties = partNumber;
                    ConfInfo.SpanStartAhead = StartAheadSpanList[StartMeetingAheadComboBox.SelectedIndex];
                    isSuccess = App.ConferenceService.ShareUserConfReservation(ConfInfo, ref meetingNumber,
                        out meetingStatus, out errorMsg);
                }
            }
            else
            {
                // Edits keep the existing meeting number. Only the concurrent branch writes the
                // capacity and start-ahead from the form into ConfInfo; the shared and exclusive
                // branches send ConfInfo without changing those two values here.
                meetingNumber = ConfInfo.MeetingNumber;

                if (App.AccountType == AccountType.Shared)
                {
                    isSuccess = App.ConferenceService.ModifyShareModeMeeting(ConfInfo, out meetingStatus,
                        out errorMsg);
                }
                else if (App.AccountType == AccountType.Exclusive)
                {
                    isSuccess = App.ConferenceService.ModifyExclusiveModeMeeting(ConfInfo, out meetingStatus,
                        out errorMsg);
                }
                else if (App.AccountType == AccountType.Concurrent)
                {
                    ConfInfo.ConfNumParties = partNumber;
                    ConfInfo.SpanStartAhead = StartAheadSpanList[StartMeetingAheadComboBox.SelectedIndex];
                    isSuccess = App.ConferenceService.ModifyConcurrentModeMeeting(ConfInfo, out meetingStatus,
                        out errorMsg);
                }
            }

            debugger.Debug("---okBtn_Click--- Finished call ConfReservation API");

            if (isSuccess)
            {
                window.InviteMeetingNumber = meetingNumber;
                window.InviteMeetingName = this.txtTopic.Text;
                // Keeps the same ticks but marks the time as local.
                window.InviteMeetingStartTime = new DateTime(ConfInfo.StartTime.Ticks, DateTimeKind.Local);
                // The cast drops fractional minutes, so a duration of 90.5 minutes stores 90.
                window.InviteMeetingDuration = (int)ConfInfo.Duration.TotalMinutes;
                if (OperateMode == AppointmentControlOperateMode.Schedule)
                {
                    // Hidden before the modal dialog so the loading box does not cover it.
                    window.HideLoadingBox();

                    // 弹出自动邀请框
                    ScheduleSuccessPromptWindow showWnd = null;
                    try
                    {
                        window.ShowDisableOperateLayer(true);
                        showWnd = new ScheduleSuccessPromptWindow();
                        showWnd.Owner = window;
                        showWnd.MeetingTopic = this.txtTopic.Text;
                        showWnd.MeetingID = meetingNumber;
                        showWnd.MeetingTime = ConfInfo.StartTime;

                        if (App.AccountType == AccountType.Shared)
                        {
                            showWnd.MeetingCapacity = ConfInfo.ConfNumParties;
                        }
                        else if (App.AccountType == AccountType.Exclusive)
                        {
                            showWnd.MeetingCapacity = App.PrivateMeetingRoomCapacity;
                        }
                        else if (App.AccountType == AccountType.Concurrent)
                        {
                            showWnd.MeetingCapacity = ConfInfo.ConfNumParties;
                        }

                        // The invite limit equals the meeting capacity, so a capacity of 25 allows
                        // 25 selected contacts. With auto-increasing capacity it is uint.MaxValue,
                        // which is effectively no limit.
                        uint maxInviteCount = App.IsMeetingAutoIncreaseCapacity ? uint.MaxValue : (uint) showWnd.MeetingCapacity;
                        window.contactsForInvite.SelectLimit = maxInviteCount;

                        showWnd.ShowDialog();
                    }
                    finally
                    {
                        // Runs even if building or showing the dialog throws. The overlay is
                        // removed, the window goes to its first tab and the new meeting's
                        // VirtualConfId (0 when null) is stored. The invite box opens only if the
                        // dialog ended with the Invite operation.
                        window.ShowDisableOperateLayer(false);

                        //去会议首页
                        window.SwitchToFirstTab();
                        ConfigDataModel model = App.ConferenceService.GetConfBymeetingNumber(meetingNumber);
                        if (model != null)
                        {
                            window.InviteVirtualMeetingId = model.VirtualConfId ?? 0;
                        }
                        if (showWnd != null && showWnd.operation == ScheduleSuccessPromptWindowOperation.Invite)
                        {
                            window.ShowInviteBox();
                        }
                    }

                    // Resets the form for the next schedule once the dialog has closed.
                    Init();
                }
                else if (OperateMode == AppointmentControlOperateMode.Edit)
                {
                    // 编辑成功跳转到“我的会议”页面
                    SwitchToMyMeetingsTab();
                    // Reloads the My Meetings list after switching to it, so the edited meeting
                    // shows its new values.
                    UpdateMyMeetingsTab();
                }
            }
            else
            {
                // The status strings "101", "202" and "104" pick dedicated messages. Any other
                // status falls back to a message chosen by account type, with errorMsg as detail.
                switch (OperateMode)
                {
                    case AppointmentControlOperateMode.Schedule:
                        {
                            if (meetingStatus == "101")
                            {
                                if (App.AccountType == AccountType.Concurrent)
                                {
                                    window.ShowMessageBox(FindResource("appointment_ConcurrentReserveError").ToString(), string.Empty);
                                }
                                else if (App.AccountType == AccountType.Shared)
                                {
                                    window.ShowMessageBox(FindResource("ReserveRoomErrorDescription").ToString(), string.Empty);
                                }
                                else
                                {
                                    window.ShowMessageBox(FindResource("appointment_reserveFailed").ToString(), errorMsg);
                                }
                            }
                            else if (meetingStatus == "202")
                            {
                                window.ShowMessageBox(FindResource("appointment_haveExisted").ToString(), "");
                            }
                            else if (meetingStatus == "104")
                            {
                                window.ShowMessageBox(FindResource("appointment_InvalidCharacterInMeetingTopic").ToString(), "");
                            }
                            else if (App.AccountType == AccountType.Exclusive)
                            {
                                window.ShowMessageBox(FindResource("appointment_reserveFailed").ToString(), errorMsg);
                            }
                            else if (App.AccountType == AccountType.Shared)
                            {
                                window.ShowMessageBox(FindResource("ReserveRoomError").ToString(), errorMsg);
                            }
                            else
                            {
                                window.ShowMessageBox(FindResource("ReserveRoomError").ToString(), errorMsg);
                            }
                        }
                        break;
                    case AppointmentControlOperateMode.Edit:
                        {
                            // Concurrent edits have a dedicated message for "101". For other
                            // accounts, a failed edit also puts the original start time back into
                            // the pickers.
                            if (App.AccountType == AccountType.Concurrent)
                            {
                                if (meetingStatus == "101")
                                {
                                    window.ShowMessageBox(FindResource("appointment_ConcurrentReserveError").ToString(), "");
                                }
                                else
                                {
                                    window.ShowMessageBox(FindResource("appointment_modifyFailed").ToString(), errorMsg);
                                }
                            }
                            else
                            {
                                window.ShowMessageBox(FindResource("appointment_modifyFailed").ToString(), errorMsg);
                                this.datePicker.SetDate(meetingStartTime);
                                this.timeInput.SetTime(meetingStartTime);
                            }
                        }
                        break;
                    default:
                        window.ShowMessageBox(FindResource("common_failed").ToString(), "");
                        break;
                }
            }

            // Runs after both success and failure. HideLoadingBox below covers the paths that did
            // not hide the box earlier.
            debugger.Debug("---okBtn_Click--- start ResetDetailsUI");
            ResetDetailsUI();
            debugger.Debug("---okBtn_Click--- Finished ResetDetailsUI");

            window.HideLoadingBox();
        }

        /// <summary>
        /// Keeps the date picker in step with the time input, then refreshes capacity. The
        /// UpdateRoomsAvailabilityWhenSelectionChange flag does not gate this refresh.
        /// </summary>
        private void timeInput_SelectedTimeChanged(DateTime selectedTime)
        {
            this.datePicker.SetDate(selectedTime);

            UpdateMeetingRoomsCapacityInfo();
        }
        /// <summary>
        /// Prevents a zero duration. With hour index 0 and minute index 0 in whichever minute combo
        /// is visible, it moves the minute to 15 and returns early, skipping the refresh below.
        /// </summary>
        private void hourInput_SelectedNumberChanged(object sender, SelectionChangedEventArgs e)
        {
            if (minuteSelectComboBox.Visibility == Visibility.Visible)
            {
                if (hourSelectComboBox.SelectedIndex == 0 && minuteSelectComboBox.SelectedIndex == 0)
                {
                    minuteSelectComboBox.SelectedIndex = 1;
                    return;
                }
            }
            else
            {
                if (hourSelectComboBox.SelectedIndex == 0 && minuteSelectComboBoxForEditMeeting.SelectedIndex == 0)
                {
                    // Index kMinuteStep in the 0..59 list is 15 minutes, the same result as index 1
                    // in the normal list.
                    minuteSelectComboBoxForEditMeeting.SelectedIndex = kMinuteStep;
                    return;
                }
            }

            if (UpdateRoomsAvailabilityWhenSelectionChange)
            {
                UpdateMeetingRoomsCapacityInfo();
            }
        }

        #region IControlBase接口的实现

        /// <summary>
        /// When true, the next Init keeps the form's contents and clears this flag.
        /// </summary>
        public bool IgnoreInit { get; set; }

        /// <summary>
        /// Enables the past-start check in okBtn_Click; Init sets it to true.
        /// </summary>
        public bool CheckStartTime { get; set; }

        #endregion

        /// <summary>
        /// Visibility is computed from IsChecked rather than from the event, which lets
        /// SetAppointmentInfo call this method with null arguments for either state.
        /// </summary>
        private void hostPassword_Checked(object sender, RoutedEventArgs e)
        {
            txtHostPassword.Visibility = hostPassword.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void hostPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking also clears the typed password.
            txtHostPassword.Visibility = hostPassword.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            txtHostPassword.Text = "";
        }

        private void cbxIsCycle_Checked(object sender, RoutedEventArgs e)
        {
            cycleMeetingTip.Visibility = Visibility.Visible;
        }

        private void cbxIsCycle_Unchecked(object sender, RoutedEventArgs e)
        {
            cycleMeetingTip.Visibility = Visibility.Collapsed;
        }

        // 跳转到“我的会议”页面
        private void SwitchToMyMeetingsTab()
        {
            // Does nothing unless Tag holds a MainWindow. Otherwise it shows My Meetings and hides
            // this form.
            MainWindow window = Tag as MainWindow;
            if (window != null)
            {
                window.content_MyMeetings.Visibility = Visibility.Visible;
                this.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Calls Init on the My Meetings content so it reloads.
        /// </summary>
        private void UpdateMyMeetingsTab()
        {
            MainWindow window = Tag as MainWindow;
            if (window != null)
            {
                window.content_MyMeetings.Init();
            }
        }

        /// <summary>
        /// Leaves the form without saving; the button shows only in edit mode.
        /// </summary>
        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            SwitchToMyMeetingsTab();
        }

        /// <summary>
        /// Mirror of timeInput_SelectedTimeChanged: pushes the chosen date into the time input,
        /// then refreshes capacity.
        /// </summary>
        private void datePicker_SelectedDateChanged(DateTime selectedDate)
        {
            timeInput.SetTime(selectedDate);

            UpdateMeetingRoomsCapacityInfo();
        }

        /// <summary>
        /// Shows the password prompt and restarts its 3-second hide timer; the earlier timer is
        /// stopped first.
        /// </summary>
        private void ShowMeetingPswdPrompt()
        {
            MeetingPswdPrompt.Visibility = Visibility.Visible;

            if (timerHidePswdPrompt != null)
            {
                timerHidePswdPrompt.Stop();
                timerHidePswdPrompt = null;
            }

            timerHidePswdPrompt = new DispatcherTimer();
            timerHidePswdPrompt.Interval = new TimeSpan(0, 0, 3);
            timerHidePswdPrompt.Tick += TimerHidePswdPrompt_Tick;
            timerHidePswdPrompt.Start();
        }

        /// <summary>
        /// Rejects input that is not ASCII letters or digits, or that would make the password
        /// longer than 10 characters, counting selected text as replaced. With 8 characters and 2
        /// selected, "abc" gives 9 and is accepted; with 9 characters and nothing selected, "ab"
        /// gives 11 and is refused. Empty text fails the regex, so it is refused too.
        /// </summary>
        private void txtHostPassword_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            bool isAlphanumeric = IsAlphanumeric(e.Text);
            bool isHandled = false;

            int newPswdLength = txtHostPassword.Text.Length - txtHostPassword.SelectionLength + e.Text.Length;
            if (!isAlphanumeric || newPswdLength > 10)
            {
                isHandled = true;
            }

            e.Handled = isHandled;
            if (isHandled)
                ShowMeetingPswdPrompt();
        }

        private void TimerHidePswdPrompt_Tick(object sender, EventArgs e)
        {
            MeetingPswdPrompt.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Blocks the space key and keys handled by an input method.
        /// </summary>
        private void txtHostPassword_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }

        /// <summary>
        /// A paste is accepted only when it carries a string that is entirely ASCII letters or
        /// digits and the result stays within 10 characters. Any other paste, including one without
        /// text, is cancelled and the prompt is shown. Example: 6 characters with none selected
        /// plus a 5-character paste gives 11, which is refused.
        /// </summary>
        private void PasteMeetingPswdHandler(object sender, DataObjectPastingEventArgs e)
        {
            bool isHandled = false;
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string strSrc = e.DataObject.GetData(typeof(string)) as string;

                if (IsAlphanumeric(strSrc))
                    isHandled = true;

                if (isHandled && txtHostPassword.Text.Length - txtHostPassword.SelectionLength + strSrc.Length > 10)
                    isHandled = false;
            }
            if (!isHandled)
            {
                e.CancelCommand();
                ShowMeetingPswdPrompt();
            }
        }

        /// <summary>
        /// The + quantifier needs at least one character, so an empty string returns false, as do
        /// accented letters and other non-ASCII characters.
        /// </summary>
        private bool IsAlphanumeric(string s)
        {
            Regex pattern = new Regex("^[a-zA-Z0-9]+$");
            return pattern.IsMatch(s);
        }

        /// <summary>
        /// Shared accounts only. It asks the service for room availability over the chosen start,
        /// duration and start-ahead, then rebuilds the capacity combo as "capacity status" lines,
        /// "vacant" when AvailableCount &gt; 0 and "engaged" otherwise. The duration uses only the
        /// 15-minute combo.
        /// </summary>
        private void UpdateAvailableRooms()
        {
            int hour = HourSelectList[hourSelectComboBox.SelectedIndex];
            int minute = MinuteSelectList[minuteSelectComboBox.SelectedIndex];

            int durationInMin = hour * 60 + minute;
            int StartAheadInMin = StartAheadSpanList[StartMeetingAheadComboBox.SelectedIndex];

            RoomsCapacityList = App.ConferenceService.GetMeetingRoomsAvailability(timeInput.SelectedTime, durationInMin, StartAheadInMin);
            // Captured before Clear, which empties the items and drops the selection.
            int currentCapacitySelectedIndex = CapacityWithAvailabilityComboBox.SelectedIndex;

            CapacityWithAvailabilityComboBox.Items.Clear();
            foreach (var roomCapacity in RoomsCapacityList)
            {
                string resString;
                if (roomCapacity.AvailableCount > 0)
                {
                    string roomVacantItemString = this.FindResource("RoomVacant").ToString();
                    resString = string.Format("{0} {1}", roomCapacity.Capacity,
                                                   roomVacantItemString);
                }
                else
                {
                    string roomEngageItemString = this.FindResource("RoomEngaged").ToString();
                    resString = string.Format("{0} {1}", roomCapacity.Capacity,
                                                   roomEngageItemString);
                }

                CapacityWithAvailabilityComboBox.Items.Add(resString);
            }

            if (RoomsCapacityList.Count > 0)
            {
                // 没有旧的选择记录的话，选择容量最小的
                if (currentCapacitySelectedIndex < 0)
                {
                    CapacityWithAvailabilityComboBox.SelectedIndex = 0;
                }
                else
                {
                    // Restores the previous index. Indices follow the new list order, so a
                    // position keeps its place even if that position's capacity changed.
                    CapacityWithAvailabilityComboBox.SelectedIndex = currentCapacitySelectedIndex;
                }
            }
        }

        /// <summary>
        /// Shared check for typed and IME-composed topic text. The input is blocked if it contains
        /// a reserved character or would push the topic past 128 characters. When both apply, the
        /// invalid-character message replaces the length message. A blocked input shows the prompt
        /// for 3 seconds. Example: 126 characters, nothing selected, typing "abc" gives 129 and is
        /// blocked.
        /// </summary>
        private void PreviewMeetingTopicTextInput(string TextInput, TextCompositionEventArgs e,
                                                  bool CheckLength)
        {
            bool isHandled = false;
            foreach (var c in new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' })
            {
                if (TextInput.IndexOf(c) >= 0)
                {
                    isHandled = true;
                    break;
                }
            }

            bool isTooLong = false;

            if (CheckLength)
            {
                if (txtTopic.Text.Length - txtTopic.SelectionLength + TextInput.Length > 128)
                {
                    isTooLong = true;
                    MeetingTopicPromptTextBlock.Text = FindResource("appointment_MeetingTopicLengthPrompt").ToString();
                }
            }

            if (isHandled)
            {
                MeetingTopicPromptTextBlock.Text = FindResource("appointment_InvalidCharacterInMeetingTopic").ToString();
            }

            if (isHandled || isTooLong)
            {
                e.Handled = true;
                MeetingTopicPrompt.Visibility = Visibility.Visible;

                if (timerHideTopicPrompt != null)
                {
                    timerHideTopicPrompt.Stop();
                    timerHideTopicPrompt = null;
                }

                timerHideTopicPrompt = new DispatcherTimer();
                timerHideTopicPrompt.Interval = new TimeSpan(0, 0, 3);
                timerHideTopicPrompt.Tick += TimerHideTopicPrompt_Tick;
                timerHideTopicPrompt.Start();
            }
        }

        /// <summary>
        /// Checks the composition text still being built in an IME.
        /// </summary>
        private void txtTopic_PreviewTextInputUpdate(object sender, TextCompositionEventArgs e)
        {
            PreviewMeetingTopicTextInput(e.TextComposition.CompositionText, e, true);
        }

        /// <summary>
        /// Checks committed text before it reaches the box.
        /// </summary>
        private void txtTopic_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            PreviewMeetingTopicTextInput(e.Text, e, true);
        }

        private void TimerHideTopicPrompt_Tick(object sender, EventArgs e)
        {
            MeetingTopicPrompt.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Refreshes capacity only when the change is not part of a programmatic reset.
        /// </summary>
        private void StartMeetingAheadComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (UpdateRoomsAvailabilityWhenSelectionChange)
            {
                UpdateMeetingRoomsCapacityInfo();
            }
        }

        /// <summary>
        /// Collects every room conference in the site from the start time through 23:59:59 of the
        /// following day, then opens AvailableTimeWindow to pick a slot. If the user confirms, the
        /// chosen start time and capacity are written back and room availability is recomputed.
        /// </summary>
        private void ShowAvailableTimesBtn_Click(object sender, RoutedEventArgs e)
        {
            // Get All Conferences inside site
            int StartAheadInMin = StartAheadSpanList[StartMeetingAheadComboBox.SelectedIndex];

            DateTime startTime;
            DateTime endTime;

            // For today the window starts now. For another day it starts at that day's midnight
            // minus the start-ahead, so with 60 minutes it starts at 23:00 on the previous day.
            if (timeInput.SelectedTime.Date == DateTime.Now.Date)
            {
                startTime = DateTime.Now;
                endTime = startTime.AddDays(1);
                endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, 23, 59, 59);
            }
            else
            {
                startTime = new DateTime(timeInput.SelectedTime.Year, timeInput.SelectedTime.Month, timeInput.SelectedTime.Day);

                DateTime nextDay = startTime.AddDays(1);
                endTime = new DateTime(nextDay.Year, nextDay.Month, nextDay.Day, 23, 59, 59);

                startTime = startTime.AddMinutes(-StartAheadInMin);
            }

            var allConferences = new List<RoomBasicMeetingListDataModel>();
            // Fetches pages of 20. The first page supplies TotalPage, and pages 2..TotalPage are
            // then fetched one by one.
            ResultWithListPagerData<RoomBasicMeetingListDataModel> confsIndPage
                = App.ConferenceService.GetAllConfsByRoomInSite(startTime, endTime, 1, 20);

            if (confsIndPage.Data.Count > 0)
            {
                allConferences.AddRange(confsIndPage.Data);
            }

            if (confsIndPage.TotalPage > 1)
            {
                for (int i = 2; i <= confsIndPage.TotalPage; i++)
                {
                    confsIndPage = App.ConferenceService.GetAllConfsByRoomInSite(startTime, endTime, i, 20);
                    if (confsIndPage.Data.Count > 0)
                    {
                        allConferences.AddRange(confsIndPage.Data);
                    }
                }
            }

            // Sorted by ascending RoomParties.
            allConferences.Sort(new RoomComparer());



            var wnd = new AvailableTimeWindow();

            // The modal overlay is used only when Tag holds a MainWindow; the finally block
            // removes it.
            MainWindow mainWnd = Tag as MainWindow;
            if (mainWnd != null)
            {
                wnd.Owner = mainWnd;
                mainWnd.ShowDisableOperateLayer(true);
            }

            try
            {
                wnd.StartAhead = StartAheadInMin;
                wnd.ScheduleDate = timeInput.SelectedTime;

                int hour = HourSelectList[hourSelectComboBox.SelectedIndex];
                // Uses the 15-minute combo only; the edit-mode 0..59 combo is not read here.
                int minute = MinuteSelectList[minuteSelectComboBox.SelectedIndex];
                wnd.MeetingDuration = new TimeSpan(hour, minute, 0);
                wnd.SelectedRoomCapacity = RoomsCapacityList[CapacityWithAvailabilityComboBox.SelectedIndex].Capacity;
                wnd.RoomList = allConferences;
                wnd.RoomCapacityList = new ObservableCollection<int>(RoomsCapacityList.Select(p => p.Capacity));
                wnd.InitUI();
                wnd.ShowDialog();

                if (wnd.Confirmed)
                {
                    this.datePicker.SetDate(wnd.SelectedStartTime);
                    this.timeInput.SetTime(wnd.SelectedStartTime);
                    // FindIndex returns −1 if the capacity is no longer listed, which clears the
                    // selection before the refresh.
                    CapacityWithAvailabilityComboBox.SelectedIndex =
                              RoomsCapacityList.FindIndex(p => p.Capacity == wnd.SelectedRoomCapacity);
                    UpdateAvailableRooms();
                }
            }
            finally
            {
                if (mainWnd != null)
                {
                    mainWnd.ShowDisableOperateLayer(false);
                }
            }
        }
        /// <summary>
        /// Orders rooms by ascending RoomParties, using RoomParties' own CompareTo.
        /// </summary>
        private class RoomComparer : IComparer<RoomBasicDataModel>
        {
            public int Compare(RoomBasicDataModel d1, RoomBasicDataModel d2)
            {
                return d1.RoomParties.CompareTo(d2.RoomParties);
            }
        }

        /// <summary>
        /// Placeholder text hides while the box has focus.
        /// </summary>
        private void textBoxConcurrentCount_GotFocus(object sender, RoutedEventArgs e)
        {
            this.inputConcurrentCountPlaceholder.Visibility = Visibility.Hidden;
        }

        private void textBoxConcurrentCount_LostFocus(object sender, RoutedEventArgs e)
        {
            // The placeholder comes back only if the box is left empty.
            if (string.IsNullOrEmpty(textBoxConcurrentCount.Text))
            {
                this.inputConcurrentCountPlaceholder.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Space and IME keys are blocked, so the count can be entered only as plain digits.
        /// </summary>
        private void textBoxConcurrentCount_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }

        /// <summary>
        /// Any character outside '0'..'9' rejects the whole input: "12a" is refused while "12"
        /// passes. Empty text passes.
        /// </summary>
        private void textBoxConcurrentCount_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = false;
            string text = e.Text;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c < '0' || c > '9')
                {
                    e.Handled = true;
                    return;
                }
            }

            return;
        }

        /// <summary>
        /// Builds the duration the way okBtn_Click does and asks RalbeVikWebAPI for the remaining
        /// concurrent count, passing the meeting number in edit mode and null when scheduling. The
        /// number is shown through a localized template formatted with the current culture.
        /// </summary>
        private void UpdateLeftConcurrentCount()
        {
            int hour = HourSelectList[hourSelectComboBox.SelectedIndex];
            int minute = MinuteSelectList[minuteSelectComboBox.SelectedIndex];
            // As in okBtn_Click, the 0..59 combo wins in edit mode whenever it is the visible one.
            if (OperateMode == AppointmentControlOperateMode.Edit && minuteSelectComboBoxForEditMeeting.Visibility == Visibility.Visible)
            {
                minute = MinuteSelectListForEditMeeting[minuteSelectComboBoxForEditMeeting.SelectedIndex];
            }

            int durationInMin = hour * 60 + minute;
            int startAheadInMin = StartAheadSpanList[StartMeetingAheadComboBox.SelectedIndex];

            string conferenceNumber = null;
            if (this.OperateMode == AppointmentControlOperateMode.Edit)
            {
                conferenceNumber = ConfInfo.MeetingNumber;
            }

            this.LeftConcurrentCount = RalbeVikWebAPI.GetLeftConcurrentCount(timeInput.SelectedTime, durationInMin, startAheadInMin, conferenceNumber);
            string msg = string.Format(this.TryFindResource("appointment_LeftConcurrentCountPromptTemplate").ToString(),
                LeftConcurrentCount);
            this.textBlockLeftConcurrentCountPrompt.Text = msg;
        }

        /// <summary>
        /// Shared accounts refresh room availability and concurrent accounts refresh the remaining
        /// count. Exclusive accounts have nothing to refresh.
        /// </summary>
        private void UpdateMeetingRoomsCapacityInfo()
        {
            if (App.AccountType == AccountType.Shared)
            {
                UpdateAvailableRooms();
            }
            else if (App.AccountType == AccountType.Concurrent)
            {  
                UpdateLeftConcurrentCount();
            }
        }

        /// <summary>
        /// The custom stream fields show only while custom webcast is chosen.
        /// </summary>
        private void CustomWebcastRadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            this.CustomWebcastParameterContainer.Visibility = Visibility.Visible;
        }

        private void CustomWebcastRadioBtn_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CustomWebcastParameterContainer.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// When both webcast types are supported, enterprise is preselected. Custom is preselected
        /// only when enterprise is not supported. An unsupported type is hidden and unchecked, so
        /// with neither supported no radio shows.
        /// </summary>
        private void LiveStreamingFeatureCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (App.SupportEnterpriseWebcast)
            {
                this.EnterpriseWebcastRadioBtn.Visibility = Visibility.Visible;
                this.EnterpriseWebcastRadioBtn.IsChecked = true;
                this.CustomWebcastRadioBtn.IsChecked = false;
            }
            else
            { 
                this.EnterpriseWebcastRadioBtn.Visibility = Visibility.Collapsed;
                this.EnterpriseWebcastRadioBtn.IsChecked = false;
            }

            if (App.SupportCustomWebcast)
            {
                this.CustomWebcastRadioBtn.Visibility = Visibility.Visible;
                if (!App.SupportEnterpriseWebcast)
                {
                    this.CustomWebcastRadioBtn.IsChecked = true;
                }
            }
            else
            {
                this.CustomWebcastRadioBtn.Visibility = Visibility.Collapsed;
                this.CustomWebcastRadioBtn.IsChecked = false;
            }
        }

        /// <summary>
        /// Hides both radios and the custom fields and unchecks custom. EnterpriseWebcastRadioBtn
        /// keeps its checked state, but okBtn_Click ignores both radios while live streaming is
        /// off.
        /// </summary>
        private void LiveStreamingFeatureCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            this.CustomWebcastRadioBtn.IsChecked = false;
            this.EnterpriseWebcastRadioBtn.Visibility = Visibility.Collapsed;
            this.CustomWebcastRadioBtn.Visibility = Visibility.Collapsed;
            this.CustomWebcastParameterContainer.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// This handler and the next three block the space key and IME keys in the stream server,
        /// key and watch-URL boxes.
        /// </summary>
        private void StreamServerAddressTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }
        private void LiveStreamKeyPasswordBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }
        private void LiveStreamKeyTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }
        private void WebcastWatchUrlTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
                e.Handled = true;
        }
        /// <summary>
        /// Copies the key into the plain TextBox and swaps which box and button are visible.
        /// okBtn_Click reads the key from whichever box is visible.
        /// </summary>
        private void ShowStreamSecretBtn_Click(object sender, RoutedEventArgs e)
        {
            this.StreamKeyTextBox.Text = this.StreamKeyPasswordBox.Password;
            this.StreamKeyPasswordBox.Visibility = Visibility.Hidden;
            this.StreamKeyTextBox.Visibility = Visibility.Visible;
            this.ShowStreamKeyBtn.Visibility = Visibility.Hidden;
            this.HideStreamKeyBtn.Visibility = Visibility.Visible;
            this.StreamKeyTextBox.Focus();
        }
        /// <summary>
        /// Copies the key back into the PasswordBox and hides the plain text again.
        /// </summary>
        private void HideStreamSecretBtn_Click(object sender, RoutedEventArgs e)
        {
            this.StreamKeyPasswordBox.Password = this.StreamKeyTextBox.Text;
            this.StreamKeyTextBox.Visibility = Visibility.Hidden;
            this.StreamKeyPasswordBox.Visibility = Visibility.Visible;
            this.HideStreamKeyBtn.Visibility = Visibility.Hidden;
            this.ShowStreamKeyBtn.Visibility = Visibility.Visible;
            this.StreamKeyPasswordBox.Focus();
        }

        /// <summary>
        /// Shows the watermark option but starts it unchecked. Unchecking authenticated-only join
        /// hides it and clears it, so a watermark can be on only together with authenticated-only
        /// join.
        /// </summary>
        private void OnlyAuthenticatedUserCanJoinCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            WatermarkFeatureTitle.Visibility = Visibility.Visible;
            WatermarkFeatureCheckBox.Visibility = Visibility.Visible;
            WatermarkFeatureCheckBox.IsChecked = false;
        }

        private void OnlyAuthenticatedUserCanJoinCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            WatermarkFeatureTitle.Visibility = Visibility.Hidden;
            WatermarkFeatureCheckBox.Visibility = Visibility.Hidden;
            WatermarkFeatureCheckBox.IsChecked = false;
        }

    }

}
