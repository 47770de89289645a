using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SydaTia.Models.Response
{
    public class ConcurrentMeetingLeftTimeModel : SimpleResult
    {
        /// <summary>
        /// Seconds until the meeting ends.
        /// </summary>
        public int? LeftTime { get; set; }
    }

    public class LeftConcurrentCountModel : SimpleResult
    {
        public int LeftConcurrentCount { get; set; }
    }

    public class IncreaseMeetingDurationAndCapacityResult : SimpleResult
    {
        public IncreaseMeetingDurationAndCapacityResponseData Data1 { get; set; }
    }

    public class IncreaseMeetingDurationAndCapacityResponseData
    {
    }

    public class MeetingCommonInfo : SimpleResult
    {
    }

    public class CheckCellPhoneNumberNeedDialZeroResponse : SimpleResult
    {
        public bool NeedDialZero { get; set; }
    }

    public class MeetingWebcastInfoModel
    {
    }

    public class RoomsTerminalInfoBaseModel
    {
    }

    /// <summary>
    /// A meeting as the service keeps it.
    /// </summary>
    public class ConfigDataModel : MeetingInfoModel
    {
        public uint? VirtualConfId { get; set; }

        public string HostName { get; set; }

        public string TToken { get; set; }

        public string TUserID { get; set; }
    }

    /// <summary>
    /// How many shared rooms of one capacity are free in a time span.
    /// </summary>
    public class RoomCapacityModel
    {
        public int Capacity { get; set; }

        public int AvailableCount { get; set; }
    }

    public class RoomBasicDataModel
    {
        public string RoomId { get; set; }

        public string RoomName { get; set; }

        /// <summary>
        /// The room's capacity.
        /// </summary>
        public int RoomParties { get; set; }
    }

    /// <summary>
    /// A shared room with the meetings that occupy it.
    /// </summary>
    public class RoomBasicMeetingListDataModel : RoomBasicDataModel
    {
        public List<RoomMeetingTimeModel> Meetings { get; set; }
    }

    public class RoomMeetingTimeModel
    {
        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime StartTime { get; set; }

        [JsonConverter(typeof(UtcTimeConverter))]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Minutes the room is taken before StartTime.
        /// </summary>
        public int SpanStartAhead { get; set; }
    }
}
