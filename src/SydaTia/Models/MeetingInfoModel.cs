/*
 * Carries a meeting's settings to and from the web service through Newtonsoft.Json. Only StartTime
 * has a converter, so it is a local DateTime in memory and UTC text on the wire.
 * ConfInfoRequestModel builds on this type and adds the login credentials.
 */
using System;
using Newtonsoft.Json;
using SydaTia.Models.Response;

namespace SydaTia.Models
{
    /// <summary>
    /// A meeting's settings, as the web service takes and gives them.
    /// </summary>
    public class MeetingInfoModel
    {
        public string MeetingNumber { get; set; }

        public string ConfName { get; set; }

        /// <summary>
        /// UtcTimeConverter writes this field as UTC and reads it back as local time.
        /// </summary>
        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Minutes.
        /// </summary>
        public int Duration { get; set; }

        public int ConfNumParties { get; set; }

        public int SpanStartAhead { get; set; }

        public string HostKey { get; set; }

        public bool IsCycle { get; set; }

        public bool EnableEnterpriseWebcast { get; set; }

        public bool EnableCustomWebcast { get; set; }

        public string StreamUrl { get; set; }

        public string StreamKey { get; set; }

        public string StreamWatchUrl { get; set; }

        /// <summary>
        /// Nullable, unlike the other switches, matching AppointmentDetails.EnableWaitingRoom,
        /// which copies it.
        /// </summary>
        public bool? EnableWaitingRoom { get; set; }

        public bool OnlyAuthenticatedUserCanJoin { get; set; }

        public bool EnableWatermark { get; set; }

        public bool EnableInterpretation { get; set; }

        public OptionVideoHostStatus OptionVideoHostStatus { get; set; }

        public OptionVideoParticipantsStatus OptionVideoParticipantsStatus { get; set; }

        public OptionJbhStatus OptionJbhStatus { get; set; }
    }
}
