/*
 * Lists the user's meetings and opens one for editing. Init fetches, on the UI thread, the
 * meetings that have not ended from today to a month ahead and binds them to the list. A row's
 * edit button turns that row's ConfigDataModel into an AppointmentDetails. It passes that to the
 * MainWindow's content_EditMeeting form, shows the form and hides this list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SydaTia.Models.Response;
using SydaTia.ViewModels;

namespace SydaTia
{
    /// <summary>
    /// The "My meetings" page: the user's meetings that have not ended, from today to a month on.
    /// A row's edit opens the meeting in the MainWindow's edit form, over this list.
    /// </summary>
    public partial class MyMeetingsControl : UserControl, Controls.IControlBase
    {
        public MyMeetingsControl()
        {
            InitializeComponent();
        }

        public void Init()
        {
            // The call is synchronous and uses App.ConferenceService, so OnStartup must have built
            // it first. DateTime.Today is local midnight, and false asks for the meetings that
            // have not ended.
            meetingList.ItemsSource = App.ConferenceService.GetConfsByLoginNameAndTime(DateTime.Today, DateTime.Today.AddMonths(1), false);
        }

        private void editButton_Click(object sender, RoutedEventArgs e)
        {
            // Each row's DataContext is its list item. The cast throws if the list is bound to
            // anything but ConfigDataModel.
            var meeting = (ConfigDataModel)((Button)sender).DataContext;
            // The cast assumes this control sits inside the MainWindow.
            var window = (MainWindow)Window.GetWindow(this);

            // Init sets the form's lists and defaults, which the meeting's values then replace.
            window.content_EditMeeting.Init();
            window.content_EditMeeting.SetAppointmentInfo(ToAppointmentDetails(meeting));
            window.content_EditMeeting.Visibility = Visibility.Visible;
            // Hidden keeps the list's layout space, unlike Collapsed.
            Visibility = Visibility.Hidden;
        }

        private static AppointmentDetails ToAppointmentDetails(ConfigDataModel meeting)
        {
            return new AppointmentDetails
            {
                MeetingNumber = meeting.MeetingNumber,
                ConfName = meeting.ConfName,
                StartTime = meeting.StartTime,
                EndTime = meeting.StartTime.AddMinutes(meeting.Duration),
                ConfNumParties = meeting.ConfNumParties,
                SpanStartAhead = meeting.SpanStartAhead,
                HostKey = meeting.HostKey,
                IsCycle = meeting.IsCycle,
                EnableEnterpriseWebcast = meeting.EnableEnterpriseWebcast,
                EnableCustomWebcast = meeting.EnableCustomWebcast,
                StreamUrl = meeting.StreamUrl,
                StreamKey = meeting.StreamKey,
                StreamWatchUrl = meeting.StreamWatchUrl,
                EnableWaitingRoom = meeting.EnableWaitingRoom,
                OnlyAuthenticatedUserCanJoin = meeting.OnlyAuthenticatedUserCanJoin,
                EnableWatermark = meeting.EnableWatermark,
                EnableInterpretation = meeting.EnableInterpretation,
                OptionVideoHostStatus = meeting.OptionVideoHostStatus,
                OptionVideoParticipantsStatus = meeting.OptionVideoParticipantsStatus,
                OptionJbhStatus = meeting.OptionJbhStatus
            };
        }
    }
}
