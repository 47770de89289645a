/*
 * Holds the request bodies for meeting calls. They use two time conventions. DateTime fields
 * marked with UtcTimeConverter stay local in memory and go out as UTC text.
 * GetLeftConcurrentCountModel.StartTime, by contrast, is a string the caller must already have
 * turned into UTC text. Some types carry credentials through LoginRequestModel, while others name
 * the meeting by number and host id and need no login.
 */
using System;
using Newtonsoft.Json;

namespace SydaTia.Models.Request
{
    /// <summary>
    /// Needs no credentials; the meeting number alone names the meeting.
    /// </summary>
    public class GetConcurrentMeetingLeftTimeModel
    {
        public string MeetingNumber { get; set; }
    }

    public class GetLeftConcurrentCountModel : LoginRequestModel
    {
        public GetLeftConcurrentCountModel(string loginName, string password) : base(loginName, password)
        {
        }

        /// <summary>
        /// UTC, "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public string StartTime { get; set; }

        /// <summary>
        /// Minutes.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Start-ahead minutes.
        /// </summary>
        public int BeforeTime { get; set; }

        /// <summary>
        /// The meeting being edited, left out of the count; null when scheduling.
        /// </summary>
        public string ConfNumber { get; set; }
    }

    /// <summary>
    /// Uses HostId instead of a login, so it can be sent without credentials.
    /// </summary>
    public class GetLeftConcurrentCountWithoutLoginModel
    {
        public string MeetingNumber { get; set; }

        public string HostId { get; set; }
    }

    /// <summary>
    /// Both amounts are increases added to the meeting's current values, not new totals.
    /// </summary>
    public class IncreaseMeetingDurationAndCapacityModel
    {
        public string MeetingNumber { get; set; }

        /// <summary>
        /// Minutes added to the meeting.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Parties added to the meeting.
        /// </summary>
        public int Capacity { get; set; }
    }

    public class GetMeetingCommonInfoRequestModel
    {
        public string MeetingNumber { get; set; }

        public string HostId { get; set; }
    }

    public class CheckCellPhoneNumberNeedDialZeroRequest
    {
        public string MeetingNumber { get; set; }

        public string CellPhoneNumber { get; set; }
    }

    public class GetWebcastInfoRequestModel
    {
        public string WebinarNo { get; set; }
    }

    /// <summary>
    /// The meeting is named ConfNo here, where the other requests use MeetingNumber.
    /// </summary>
    public class GetRoomsTerminalForMeetingRequestModel : LoginRequestModel
    {
        public GetRoomsTerminalForMeetingRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        public string ConfNo { get; set; }
    }

    public class GetConfsByLoginNameAndTimeRequestModel : LoginRequestModel
    {
        public GetConfsByLoginNameAndTimeRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        /// <summary>
        /// Both ends of the range go through UtcTimeConverter, so the caller passes local times.
        /// </summary>
        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// True for the meetings that have ended, false for the others.
        /// </summary>
        public bool IsHistory { get; set; }
    }

    /// <summary>
    /// A meeting to reserve or change; MeetingNumber is empty for a new one.
    /// </summary>
    public class ConfInfoRequestModel : MeetingInfoModel
    {
        /// <summary>
        /// This type derives from MeetingInfoModel and not LoginRequestModel, so it stores the
        /// credentials in its own properties instead of calling a base constructor.
        /// </summary>
        public ConfInfoRequestModel(string loginName, string password)
        {
            LoginName = loginName;
            Password = password;
        }

        public string LoginName { get; set; }

        public string Password { get; set; }
    }

    public class GetConfByMeetingNumberRequestModel : LoginRequestModel
    {
        public GetConfByMeetingNumberRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        public string MeetingNumber { get; set; }
    }

    public class GetRoomsAvailabilityRequestModel : LoginRequestModel
    {
        public GetRoomsAvailabilityRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        /// <summary>
        /// Together with Duration and BeforeTime this sets the span to check: from StartTime minus
        /// BeforeTime up to StartTime plus Duration.
        /// </summary>
        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Minutes.
        /// </summary>
        public int Duration { get; set; }

        /// <summary>
        /// Start-ahead minutes.
        /// </summary>
        public int BeforeTime { get; set; }
    }

    public class GetAllConfsByRoomInSiteRequestModel : LoginRequestModel
    {
        public GetAllConfsByRoomInSiteRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// int here, while the contact requests use uint for PageIndex.
        /// </summary>
        public int PageIndex { get; set; }

        public int PageSize { get; set; }
    }
}
