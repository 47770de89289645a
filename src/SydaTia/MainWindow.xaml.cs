using System;
using System.Windows;
using System.Windows.Controls;

namespace SydaTia
{
    /// <summary>
    /// Two tabs, "My meetings" (with the form that edits a meeting over it) and "Schedule"; the
    /// pages reach this window through their Tag for messages, loading, the invite box and tabs.
    /// </summary>
    public partial class MainWindow : Window
    {
        private LoadingWindow loadingWindow;

        public MainWindow()
        {
            InitializeComponent();
            content_EditMeeting.Tag = this;
            content_Schedule.Tag = this;

            tabControl.SelectionChanged += tabControl_SelectionChanged;
            content_MyMeetings.Init();
        }

        public string InviteMeetingNumber { get; set; }

        public string InviteMeetingName { get; set; }

        public DateTime InviteMeetingStartTime { get; set; }

        /// <summary>
        /// Minutes.
        /// </summary>
        public int InviteMeetingDuration { get; set; }

        public uint InviteVirtualMeetingId { get; set; }

        /// <summary>
        /// A page's Init runs each time its tab is shown.
        /// </summary>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection changes of the pages' own lists bubble up to here.
            if (e.Source != tabControl)
            {
                return;
            }

            if (tabControl.SelectedIndex == 0)
            {
                content_EditMeeting.Visibility = Visibility.Hidden;
                content_MyMeetings.Visibility = Visibility.Visible;
                content_MyMeetings.Init();
            }
            else
            {
                content_Schedule.Init();
            }
        }

        public void SwitchToFirstTab()
        {
            tabControl.SelectedIndex = 0;
        }

        public void ShowMessageBox(string content, string description)
        {
            var messageBox = new AppMessageBox();
            messageBox.Owner = this;
            messageBox.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            messageBox.Message = string.IsNullOrEmpty(description) ? content : content + "\n" + description;
            messageBox.ShowDialog();
        }

        public void ShowLoadingBox()
        {
            if (loadingWindow == null)
            {
                loadingWindow = new LoadingWindow();
                loadingWindow.Owner = this;
            }

            loadingWindow.ShowLoading(Top, Left);
        }

        public void HideLoadingBox()
        {
            if (loadingWindow != null)
            {
                loadingWindow.HideLoading();
            }
        }

        /// <summary>
        /// Covers the window so that it takes no clicks while a dialog or the invite box is open.
        /// </summary>
        public void ShowDisableOperateLayer(bool show)
        {
            disableOperateLayer.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The invite box for the meeting in the Invite* properties: the contacts, with those
        /// already invited chosen.
        /// </summary>
        public void ShowInviteBox()
        {
            inviteMeetingInfo.Text = string.Format(FindResource("inviteBox_meetingTemplate").ToString(),
                InviteMeetingName, InviteMeetingNumber, InviteMeetingStartTime, InviteMeetingDuration);
            contactsForInvite.SetContacts(RalbeVikWebAPI.GetContacts(), RalbeVikWebAPI.GetMeetingHaveInvitedContacts(InviteVirtualMeetingId));

            ShowDisableOperateLayer(true);
            inviteBox.Visibility = Visibility.Visible;
        }

        private void inviteButton_Click(object sender, RoutedEventArgs e)
        {
            bool isSuccess = RalbeVikWebAPI.InviteContactsToJoinMeeting(InviteVirtualMeetingId.ToString(), contactsForInvite.GetSelectedContactIds());
            ShowMessageBox(FindResource(isSuccess ? "inviteBox_success" : "inviteBox_failed").ToString(), string.Empty);
        }

        private void inviteCloseButton_Click(object sender, RoutedEventArgs e)
        {
            inviteBox.Visibility = Visibility.Collapsed;
            ShowDisableOperateLayer(false);
        }
    }
}
