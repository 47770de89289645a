/*
 * Holds the meeting that the schedule form edits. Only ConfName, IsCycle and HostKey raise
 * PropertyChanged, so bindings on those three refresh when code sets them, for example after
 * MyMeetingsControl fills the form. Changing any other property after binding does not update the
 * UI. Duration is not stored but worked out from EndTime minus StartTime. Appointment is a plain
 * record with no change notification.
 */
using System;
using System.ComponentModel;
using SydaTia.Models.Response;

namespace SydaTia.ViewModels
{
    /// <summary>
    /// The meeting the schedule form edits. ConfName, IsCycle and HostKey are bound by the form.
    /// </summary>
    public class AppointmentDetails : INotifyPropertyChanged
    {
        private string confName;
        private bool isCycle;
        private string hostKey;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ConfName
        {
            get { return confName; }
            // PropertyChanged is raised on every set, even when the value does not change.
            set { confName = value; OnPropertyChanged("ConfName"); }
        }

        public bool IsCycle
        {
            get { return isCycle; }
            set { isCycle = value; OnPropertyChanged("IsCycle"); }
        }

        public string HostKey
        {
            get { return hostKey; }
            set { hostKey = value; OnPropertyChanged("HostKey"); }
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// This is derived and raises no notification. For example, 09:00 to 10:30 gives 90
        /// minutes, and an EndTime before StartTime gives a negative span.
        /// </summary>
        public TimeSpan Duration
        {
            get { return EndTime - StartTime; }
        }

        public int ConfNumParties { get; set; }

        /// <summary>
        /// Minutes the meeting can be started before StartTime.
        /// </summary>
        public int SpanStartAhead { get; set; }

        public string MeetingNumber { get; set; }

        public bool EnableEnterpriseWebcast { get; set; }

        public bool EnableCustomWebcast { get; set; }

        public string StreamUrl { get; set; }

        public string StreamKey { get; set; }

        public string StreamWatchUrl { get; set; }

        /// <summary>
        /// Null outside concurrent sites.
        /// </summary>
        public bool? EnableWaitingRoom { get; set; }

        public bool OnlyAuthenticatedUserCanJoin { get; set; }

        public bool EnableWatermark { get; set; }

        public bool EnableInterpretation { get; set; }

        public OptionVideoHostStatus OptionVideoHostStatus { get; set; }

        public OptionVideoParticipantsStatus OptionVideoParticipantsStatus { get; set; }

        public OptionJbhStatus OptionJbhStatus { get; set; }

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Plain data with no change notification, unlike AppointmentDetails; TToken and TUserID are
    /// carried as given.
    /// </summary>
    public class Appointment
    {
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string MeetingNumber { get; set; }

        public string ConfName { get; set; }

        public string HostName { get; set; }

        public string TToken { get; set; }

        public string TUserID { get; set; }
    }

    /// <summary>
    /// The type of AppointmentControl's SelectedMeetingRoom property.
    /// </summary>
    public class MeetingRoom
    {
    }
}
