// The stand-in's seed data (data.json) and its in-memory meetings.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    /// <summary>
    /// Holds the data read from the seed JSON, meaning the site with its rooms, the accounts, the
    /// contacts, and the departments and country codes kept as raw JObjects, together with the
    /// Meeting records the server keeps in memory and the Form reader it builds them from. A
    /// Meeting's end is StartTime plus Duration minutes, and it is taken from SpanStartAhead
    /// minutes before its start. Occupies counts only true overlap: a meeting at 10:00 for 60
    /// minutes with 15 ahead holds 09:45 to 11:00, so a span ending at 09:45 does not clash with
    /// it. Form's Int gives 0 for text it cannot parse, Bool is true only for "true" in any case,
    /// and Time throws unless the text has the fixed format, which it reads as UTC. FromForm leaves
    /// EnableWaitingRoom null when that field is empty.
    /// </summary>
    public class SeedData
    {
        public Site Site { get; set; }

        public List<Account> Accounts { get; set; }

        public List<JObject> Departments { get; set; }

        public List<Contact> Contacts { get; set; }

        public List<JObject> CountryCodes { get; set; }
    }

    public class Site
    {
        public string Sign { get; set; }

        public bool SupportAD { get; set; }

        public List<string> ADSuffixes { get; set; }

        /// <summary>
        /// Parties that the concurrent meetings may have at one time.
        /// </summary>
        public int ConcurrentCapacity { get; set; }

        public List<Room> Rooms { get; set; }

        public List<JObject> RoomTerminals { get; set; }

        public List<string> LocalPhonePrefixes { get; set; }
    }

    public class Room
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public int Capacity { get; set; }
    }

    public class Account
    {
        public const int Shared = 0;
        public const int Exclusive = 1;
        public const int Concurrent = 2;

        public string LoginName { get; set; }

        public string Password { get; set; }

        public string NickName { get; set; }

        public int AccountType { get; set; }

        public bool IsExclusiveUserInConcurrentSite { get; set; }

        public bool SupportLiveStreaming { get; set; }

        public bool SupportEnterpriseWebcast { get; set; }

        public bool SupportCustomWebcast { get; set; }

        public bool IsSiteSupportWatermark { get; set; }

        public bool IsSupportInterpretation { get; set; }

        public bool IsMeetingAutoIncreaseCapacity { get; set; }

        public int MeetingInitCapacity { get; set; }

        public int MeetingMaxCapacity { get; set; }

        public int PrivateMeetingRoomCapacity { get; set; }

        public string SdkLoginName { get; set; }

        public string SdkPassword { get; set; }

        public string PhoneISOCountryCode { get; set; }

        public string PhoneNumber { get; set; }
    }

    public class Contact
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string DeptId { get; set; }

        public string ImId { get; set; }
    }

    /// <summary>
    /// A meeting; times are UTC.
    /// </summary>
    public class Meeting
    {
        [JsonIgnore]
        public string Owner { get; set; }

        [JsonIgnore]
        public int AccountType { get; set; }

        [JsonIgnore]
        public string RoomId { get; set; }

        public string MeetingNumber { get; set; }

        public uint VirtualConfId { get; set; }

        public string ConfName { get; set; }

        public DateTime StartTime { get; set; }

        public int Duration { get; set; }

        public int ConfNumParties { get; set; }

        public int SpanStartAhead { get; set; }

        public string HostKey { get; set; }

        public bool IsCycle { get; set; }

        public string HostName { get; set; }

        public string TToken { get; set; }

        public string TUserID { get; set; }

        public bool EnableEnterpriseWebcast { get; set; }

        public bool EnableCustomWebcast { get; set; }

        public string StreamUrl { get; set; }

        public string StreamKey { get; set; }

        public string StreamWatchUrl { get; set; }

        public bool? EnableWaitingRoom { get; set; }

        public bool OnlyAuthenticatedUserCanJoin { get; set; }

        public bool EnableWatermark { get; set; }

        public bool EnableInterpretation { get; set; }

        public int OptionVideoHostStatus { get; set; }

        public int OptionVideoParticipantsStatus { get; set; }

        public int OptionJbhStatus { get; set; }

        [JsonIgnore]
        public DateTime EndTime
        {
            get { return StartTime.AddMinutes(Duration); }
        }

        /// <summary>
        /// The meeting takes its room or its places from here, its start less its start-ahead.
        /// </summary>
        [JsonIgnore]
        public DateTime OccupiedFrom
        {
            get { return StartTime.AddMinutes(-SpanStartAhead); }
        }

        public Meeting Copy()
        {
            return (Meeting)MemberwiseClone();
        }

        public bool Occupies(DateTime from, DateTime to)
        {
            return OccupiedFrom < to && from < EndTime;
        }

        public static Meeting FromForm(Form form)
        {
            return new Meeting
            {
                ConfName = form["ConfName"],
                StartTime = form.Time("StartTime"),
                Duration = form.Int("Duration"),
                ConfNumParties = form.Int("ConfNumParties"),
                SpanStartAhead = form.Int("SpanStartAhead"),
                HostKey = form["HostKey"],
                IsCycle = form.Bool("IsCycle"),
                EnableEnterpriseWebcast = form.Bool("EnableEnterpriseWebcast"),
                EnableCustomWebcast = form.Bool("EnableCustomWebcast"),
                StreamUrl = form["StreamUrl"],
                StreamKey = form["StreamKey"],
                StreamWatchUrl = form["StreamWatchUrl"],
                EnableWaitingRoom = form["EnableWaitingRoom"] == string.Empty ? (bool?)null : form.Bool("EnableWaitingRoom"),
                OnlyAuthenticatedUserCanJoin = form.Bool("OnlyAuthenticatedUserCanJoin"),
                EnableWatermark = form.Bool("EnableWatermark"),
                EnableInterpretation = form.Bool("EnableInterpretation"),
                OptionVideoHostStatus = form.Int("OptionVideoHostStatus"),
                OptionVideoParticipantsStatus = form.Int("OptionVideoParticipantsStatus"),
                OptionJbhStatus = form.Int("OptionJbhStatus")
            };
        }
    }

    /// <summary>
    /// A request's fields: a missing one reads as empty.
    /// </summary>
    public class Form
    {
        public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly Dictionary<string, string> fields;

        public Form(Dictionary<string, string> fields)
        {
            this.fields = fields;
        }

        public string this[string name]
        {
            get
            {
                string value;
                return fields.TryGetValue(name, out value) ? value : string.Empty;
            }
        }

        public int Int(string name)
        {
            int value;
            int.TryParse(this[name], NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public bool Bool(string name)
        {
            return string.Equals(this[name], "true", StringComparison.OrdinalIgnoreCase);
        }

        public DateTime Time(string name)
        {
            return DateTime.ParseExact(this[name], TimeFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }
    }
}
