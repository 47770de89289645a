/*
 * Shows the details of a booked meeting and reports which button closed it. The caller sets the
 * meeting's values, shows the window and reads operation once it has closed. The setters write
 * straight into the text blocks, so they work only after the constructor's InitializeComponent.
 */
using System;
using System.Globalization;
using System.Windows;

namespace SydaTia
{
    /// <summary>
    /// Tells that a meeting is booked. operation says which button closed it; closing it otherwise
    /// is Confirm.
    /// </summary>
    public partial class ScheduleSuccessPromptWindow : Window
    {
        /// <summary>
        /// The backing field keeps the number so that MeetingCapacity can be read back, since the
        /// text block only holds its formatted text.
        /// </summary>
        private int meetingCapacity;

        public ScheduleSuccessPromptWindow()
        {
            InitializeComponent();
            operation = ScheduleSuccessPromptWindowOperation.Confirm;
        }

        /// <summary>
        /// The name is lowercase, and the property can only be set from inside the window.
        /// </summary>
        public ScheduleSuccessPromptWindowOperation operation { get; private set; }

        public string MeetingTopic
        {
            set { meetingTopicText.Text = value; }
        }

        public string MeetingID
        {
            set { meetingIdText.Text = value; }
        }

        public DateTime MeetingTime
        {
            // Uses a 24-hour clock, so 14:05 stays 14:05 and is not shown as 2:05 PM.
            set { meetingTimeText.Text = value.ToString("yyyy-MM-dd HH:mm", CultureInfo.CurrentCulture); }
        }

        public int MeetingCapacity
        {
            get { return meetingCapacity; }
            set
            {
                meetingCapacity = value;
                meetingCapacityText.Text = value.ToString(CultureInfo.CurrentCulture);
            }
        }

        private void inviteBtn_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close, so the value is in place when the caller's ShowDialog returns.
            operation = ScheduleSuccessPromptWindowOperation.Invite;
            Close();
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            operation = ScheduleSuccessPromptWindowOperation.Confirm;
            Close();
        }
    }
}
