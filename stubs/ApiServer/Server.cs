// The stand-in web service: an HttpListener that answers SydaTia's appapi/... calls from the seed
// data and the meetings it keeps in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public class Server : IDisposable
    {
        private const string SdkPasswordKey = "RalbeVik#SdkPswd";
        private const int ContactsPageSize = 20;

        private static readonly char[] InvalidTopicCharacters = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };

        private readonly HttpListener listener = new HttpListener();
        private readonly SeedData data;
        private readonly Dictionary<string, Func<Form, JObject>> handlers;
        private readonly object stateLock = new object();
        private readonly List<Meeting> meetings = new List<Meeting>();
        private readonly Dictionary<uint, HashSet<string>> invitations = new Dictionary<uint, HashSet<string>>();
        private readonly Dictionary<string, string> verificationCodes = new Dictionary<string, string>();
        private readonly Random random = new Random();
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            DateFormatString = Form.TimeFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Utc
        };

        private long nextMeetingNumber = 100000001;
        private uint nextVirtualConfId = 1;

        public Server(string prefix, string dataPath)
        {
            listener.Prefixes.Add(prefix);
            data = JsonConvert.DeserializeObject<SeedData>(File.ReadAllText(dataPath));
            handlers = new Dictionary<string, Func<Form, JObject>>
            {
                { "appapi/getAccountInfo", GetAccountInfo },
                { "appapi/getConfsByLoginNameAndTime", GetConfsByLoginNameAndTime },
                { "appapi/shareConfReservation", form => SaveMeeting(form, false) },
                { "appapi/confReservation", form => SaveMeeting(form, false) },
                { "appapi/modifyShareConf", form => SaveMeeting(form, true) },
                { "appapi/modifyExclusiveConf", form => SaveMeeting(form, true) },
                { "appapi/modifyConcurrentConf", form => SaveMeeting(form, true) },
                { "appapi/getConfBymeetingNumber", GetConfByMeetingNumber },
                { "appapi/getMeetingRoomsAvailability", GetMeetingRoomsAvailability },
                { "appapi/getAllConfsByRoomInSite", GetAllConfsByRoomInSite },
                { "appapi/getReMainNumPartis", GetLeftConcurrentCount },
                { "appapi/getConfReMainNumPartis", GetLeftConcurrentCountOfMeeting },
                { "appapi/getConfRemaindTimeBf", GetMeetingLeftTime },
                { "appapi/shareOpeningconfModify", IncreaseDurationAndCapacity },
                { "appapi/addInviters", AddInviters },
                { "appapi/getAttendeeList", GetAttendeeList },
                { "appapi/getConfInfoBymeetingNumber", GetMeetingCommonInfo },
                { "appapi/getConfCallerLoc", CheckNeedDialZero },
                { "appapi/getLoginInfoByUserAndSite", GetSdkLoginInfo },
                { "appapi/getAllCountryCode", form => WithData(Ok(), data.CountryCodes) },
                { "appapi/getBindUserByMobile", GetBindUserByMobile },
                { "appapi/sendSmsByPhone", SendVerificationCode },
                { "appapi/checkSmsCodeByPhone", CheckVerificationCode },
                { "appapi/bindMobile", BindMobile },
                { "appapi/webinarApi/getWebinarTuiliu", GetWebcastInfo },
                { "appapi/getAllBVRoomsByRoomid", form => Authorized(form, account => WithData(Ok(), data.Site.RoomTerminals)) },
                { "appapi/loginforADMailSuffix", GetADSuffixes },
                { "appapi/checkSiteSignAD", CheckSiteSupportAD },
                { "appapi/getDepttreeByLoginName", form => Authorized(form, account => WithData(Ok(), data.Departments)) },
                { "appapi/getImContacts", form => Authorized(form, account => WithData(Ok(), data.Contacts.Select(ToContactItem))) },
                { "appapi/getImContactsByPage", form => Authorized(form, account => ContactsPage(data.Contacts.Where(c => c.DeptId == form["DeptId"]), form.Int("PageIndex"))) },
                { "appapi/searchContactsByPage", form => Authorized(form, account => ContactsPage(data.Contacts.Where(c => c.Name.IndexOf(form["KeyWords"], StringComparison.OrdinalIgnoreCase) >= 0), form.Int("PageIndex"))) },
                { "appapi/getImIcon", GetImUserName }
            };
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Listen);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                var ignored = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath.Trim('/');
                Func<Form, JObject> handler;
                if (!handlers.TryGetValue(path, out handler))
                {
                    response.StatusCode = 404;
                    return;
                }

                Form form = ReadForm(context.Request);
                JObject reply;
                lock (stateLock)
                {
                    reply = handler(form);
                }

                byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
                response.ContentType = "application/json; charset=utf-8";
                response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>
        /// The fields of a multipart form POST, or of a GET's query.
        /// </summary>
        private static Form ReadForm(HttpListenerRequest request)
        {
            var fields = new Dictionary<string, string>();
            if (request.HttpMethod == "GET")
            {
                foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
                {
                    fields[key] = request.QueryString[key];
                }

                return new Form(fields);
            }

            var content = new StreamContent(request.InputStream);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse(request.ContentType);
            MultipartMemoryStreamProvider provider = content.ReadAsMultipartAsync().Result;
            foreach (HttpContent part in provider.Contents)
            {
                fields[part.Headers.ContentDisposition.Name.Trim('"')] = part.ReadAsStringAsync().Result;
            }

            return new Form(fields);
        }

        private static JObject Ok()
        {
            return new JObject { ["status"] = "100", ["messageCH"] = string.Empty, ["messageEN"] = string.Empty };
        }

        private static JObject Fail(string status, string messageEN, string messageCH)
        {
            return new JObject { ["status"] = status, ["messageCH"] = messageCH, ["messageEN"] = messageEN };
        }

        private static JObject NotFound()
        {
            return Fail("105", "Not found.", "未找到。");
        }

        private static JObject WithData(JObject reply, object value, string name = "Data")
        {
            reply[name] = ToToken(value);
            return reply;
        }

        /// <summary>
        /// Times become UTC text "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        private static JToken ToToken(object value)
        {
            return JToken.Parse(JsonConvert.SerializeObject(value, JsonSettings));
        }

        /// <summary>
        /// Runs the handler for the account whose login name and password the request carries;
        /// refuses when none matches.
        /// </summary>
        private JObject Authorized(Form form, Func<Account, JObject> handler)
        {
            Account account = data.Accounts.FirstOrDefault(a => a.LoginName == form["LoginName"] && a.Password == form["Password"]);
            if (account == null)
            {
                return Fail("103", "The login name or the password is wrong.", "用户名或密码错误。");
            }

            return handler(account);
        }

        private JObject GetAccountInfo(Form form)
        {
            return Authorized(form, account =>
            {
                JObject reply = Ok();
                reply.Merge(JObject.FromObject(new
                {
                    account.NickName,
                    account.AccountType,
                    account.IsExclusiveUserInConcurrentSite,
                    account.SupportLiveStreaming,
                    account.SupportEnterpriseWebcast,
                    account.SupportCustomWebcast,
                    account.IsSiteSupportWatermark,
                    account.IsSupportInterpretation,
                    account.IsMeetingAutoIncreaseCapacity,
                    account.MeetingInitCapacity,
                    account.MeetingMaxCapacity,
                    account.PrivateMeetingRoomCapacity
                }));
                return reply;
            });
        }

        private JObject GetConfsByLoginNameAndTime(Form form)
        {
            return Authorized(form, account =>
            {
                DateTime from = form.Time("StartTime");
                DateTime to = form.Time("EndTime");
                bool isHistory = form.Bool("IsHistory");
                DateTime now = DateTime.UtcNow;
                var found = meetings
                    .Where(m => m.Owner == account.LoginName && m.StartTime >= from && m.StartTime <= to && (m.EndTime < now) == isHistory)
                    .OrderBy(m => m.StartTime);
                return WithData(Ok(), found);
            });
        }

        /// <summary>
        /// Reserves a meeting, or changes the account's meeting with the request's MeetingNumber,
        /// with the rules of the account's type.
        /// </summary>
        private JObject SaveMeeting(Form form, bool isChange)
        {
            return Authorized(form, account =>
            {
                Meeting existing = null;
                if (isChange)
                {
                    existing = meetings.FirstOrDefault(m => m.MeetingNumber == form["MeetingNumber"] && m.Owner == account.LoginName);
                    if (existing == null)
                    {
                        return NotFound();
                    }
                }

                Meeting meeting = Meeting.FromForm(form);
                if (meeting.ConfName.IndexOfAny(InvalidTopicCharacters) >= 0)
                {
                    return Fail("104", "The topic holds a character that is not allowed.", "会议主题包含非法字符。");
                }

                meeting.Owner = account.LoginName;
                meeting.AccountType = account.AccountType;
                meeting.HostName = account.NickName;
                meeting.TUserID = account.LoginName;
                if (account.AccountType == Account.Exclusive)
                {
                    meeting.ConfNumParties = account.PrivateMeetingRoomCapacity;
                }

                JObject refusal = CheckCapacity(meeting, existing);
                if (refusal != null)
                {
                    return refusal;
                }

                if (existing != null)
                {
                    meeting.MeetingNumber = existing.MeetingNumber;
                    meeting.VirtualConfId = existing.VirtualConfId;
                    meeting.TToken = existing.TToken;
                    meetings[meetings.IndexOf(existing)] = meeting;
                }
                else
                {
                    meeting.MeetingNumber = (nextMeetingNumber++).ToString();
                    meeting.VirtualConfId = nextVirtualConfId++;
                    meeting.TToken = Guid.NewGuid().ToString("N");
                    meetings.Add(meeting);
                }

                return WithData(Ok(), meeting);
            });
        }

        /// <summary>
        /// Null when the meeting fits beside the others (existing, the meeting it replaces, left
        /// out); else the refusal. A shared-room meeting gets its room here.
        /// </summary>
        private JObject CheckCapacity(Meeting meeting, Meeting existing)
        {
            var others = meetings.Where(m => m != existing && m.Occupies(meeting.OccupiedFrom, meeting.EndTime)).ToList();
            switch (meeting.AccountType)
            {
                case Account.Shared:
                    // The room it holds is tried first, so that a change keeps its room when it can.
                    Room room = data.Site.Rooms
                        .Where(r => r.Capacity == meeting.ConfNumParties)
                        .OrderBy(r => existing != null && r.Id == existing.RoomId ? 0 : 1)
                        .FirstOrDefault(r => !others.Any(m => m.RoomId == r.Id));
                    if (room == null)
                    {
                        return Fail("101", "No room of this capacity is free at this time.", "该时间段没有此容量的空闲会议室。");
                    }

                    meeting.RoomId = room.Id;
                    return null;
                case Account.Concurrent:
                    if (ConcurrentPartiesIn(others) + meeting.ConfNumParties > data.Site.ConcurrentCapacity)
                    {
                        return Fail("101", "Not enough places are left at this time.", "该时间段剩余方数不足。");
                    }

                    return null;
                default:
                    if (others.Any(m => m.Owner == meeting.Owner))
                    {
                        return Fail("202", "You already have a meeting at this time.", "该时间段您已有会议。");
                    }

                    return null;
            }
        }

        private static int ConcurrentPartiesIn(IEnumerable<Meeting> occupying)
        {
            return occupying.Where(m => m.AccountType == Account.Concurrent).Sum(m => m.ConfNumParties);
        }

        private JObject GetConfByMeetingNumber(Form form)
        {
            return Authorized(form, account =>
            {
                Meeting meeting = meetings.FirstOrDefault(m => m.MeetingNumber == form["MeetingNumber"] && m.Owner == account.LoginName);
                return meeting == null ? NotFound() : WithData(Ok(), meeting);
            });
        }

        /// <summary>
        /// For each room capacity of the site, how many of those rooms are free in the span.
        /// </summary>
        private JObject GetMeetingRoomsAvailability(Form form)
        {
            return Authorized(form, account =>
            {
                DateTime start = form.Time("StartTime");
                DateTime from = start.AddMinutes(-form.Int("BeforeTime"));
                DateTime to = start.AddMinutes(form.Int("Duration"));
                var availability = data.Site.Rooms
                    .GroupBy(r => r.Capacity)
                    .OrderBy(g => g.Key)
                    .Select(g => new
                    {
                        Capacity = g.Key,
                        AvailableCount = g.Count(r => !meetings.Any(m => m.RoomId == r.Id && m.Occupies(from, to)))
                    });
                return WithData(Ok(), availability);
            });
        }

        /// <summary>
        /// A page of the shared rooms, by capacity, each with the meetings that occupy it in the
        /// window.
        /// </summary>
        private JObject GetAllConfsByRoomInSite(Form form)
        {
            return Authorized(form, account =>
            {
                DateTime from = form.Time("StartTime");
                DateTime to = form.Time("EndTime");
                int pageIndex = Math.Max(form.Int("PageIndex"), 1);
                int pageSize = Math.Max(form.Int("PageSize"), 1);
                var rooms = data.Site.Rooms.OrderBy(r => r.Capacity).ThenBy(r => r.Id).ToList();
                var page = rooms.Skip((pageIndex - 1) * pageSize).Take(pageSize).Select(r => new
                {
                    RoomId = r.Id,
                    RoomName = r.Name,
                    RoomParties = r.Capacity,
                    Meetings = meetings
                        .Where(m => m.RoomId == r.Id && m.Occupies(from, to))
                        .OrderBy(m => m.StartTime)
                        .Select(m => new { m.StartTime, m.EndTime, m.SpanStartAhead })
                });
                JObject reply = WithData(Ok(), page);
                reply["PageIndex"] = pageIndex;
                reply["TotalPage"] = (rooms.Count + pageSize - 1) / pageSize;
                return reply;
            });
        }

        /// <summary>
        /// The site's concurrent capacity less the parties of the concurrent meetings in the span,
        /// the meeting being edited (ConfNumber) left out.
        /// </summary>
        private JObject GetLeftConcurrentCount(Form form)
        {
            return Authorized(form, account =>
            {
                DateTime start = form.Time("StartTime");
                DateTime from = start.AddMinutes(-form.Int("BeforeTime"));
                DateTime to = start.AddMinutes(form.Int("Duration"));
                string editedNumber = form["ConfNumber"];
                int used = ConcurrentPartiesIn(meetings.Where(m => m.MeetingNumber != editedNumber && m.Occupies(from, to)));
                return WithData(Ok(), data.Site.ConcurrentCapacity - used, "LeftConcurrentCount");
            });
        }

        private JObject GetLeftConcurrentCountOfMeeting(Form form)
        {
            Meeting meeting = FindMeeting(form["MeetingNumber"]);
            if (meeting == null)
            {
                return NotFound();
            }

            int used = ConcurrentPartiesIn(meetings.Where(m => m != meeting && m.Occupies(meeting.OccupiedFrom, meeting.EndTime)));
            return WithData(Ok(), data.Site.ConcurrentCapacity - used, "LeftConcurrentCount");
        }

        /// <summary>
        /// Seconds from now to the meeting's end, 0 once it has ended.
        /// </summary>
        private JObject GetMeetingLeftTime(Form form)
        {
            Meeting meeting = FindMeeting(form["MeetingNumber"]);
            if (meeting == null)
            {
                return NotFound();
            }

            int leftSeconds = (int)Math.Max(0, (meeting.EndTime - DateTime.UtcNow).TotalSeconds);
            return WithData(Ok(), leftSeconds, "LeftTime");
        }

        /// <summary>
        /// Adds Duration minutes and Capacity parties to a meeting, with the capacity rules of its
        /// type.
        /// </summary>
        private JObject IncreaseDurationAndCapacity(Form form)
        {
            Meeting existing = FindMeeting(form["MeetingNumber"]);
            if (existing == null)
            {
                return NotFound();
            }

            Meeting meeting = existing.Copy();
            meeting.Duration += form.Int("Duration");
            meeting.ConfNumParties += form.Int("Capacity");
            JObject refusal = CheckCapacity(meeting, existing);
            if (refusal != null)
            {
                return refusal;
            }

            meetings[meetings.IndexOf(existing)] = meeting;
            return WithData(Ok(), new { meeting.Duration, Capacity = meeting.ConfNumParties }, "Data1");
        }

        private JObject AddInviters(Form form)
        {
            return Authorized(form, account =>
            {
                Meeting meeting = FindMeetingByVirtualId(form["VirtualMeetingId"]);
                if (meeting == null)
                {
                    return NotFound();
                }

                HashSet<string> invited;
                if (!invitations.TryGetValue(meeting.VirtualConfId, out invited))
                {
                    invited = new HashSet<string>();
                    invitations[meeting.VirtualConfId] = invited;
                }

                foreach (string id in form["Contacts"].Split(',').Where(id => data.Contacts.Any(c => c.Id == id)))
                {
                    invited.Add(id);
                }

                return Ok();
            });
        }

        private JObject GetAttendeeList(Form form)
        {
            return Authorized(form, account =>
            {
                Meeting meeting = FindMeetingByVirtualId(form["VirtualMeetingId"]);
                if (meeting == null)
                {
                    return NotFound();
                }

                HashSet<string> invited;
                invitations.TryGetValue(meeting.VirtualConfId, out invited);
                var attendees = data.Contacts.Where(c => invited != null && invited.Contains(c.Id)).Select(ToContactItem);
                return WithData(Ok(), attendees);
            });
        }

        private JObject GetMeetingCommonInfo(Form form)
        {
            Meeting meeting = FindMeeting(form["MeetingNumber"]);
            if (meeting == null)
            {
                return NotFound();
            }

            JObject reply = Ok();
            reply.Merge(ToToken(new { meeting.MeetingNumber, meeting.ConfName, meeting.StartTime, meeting.Duration, meeting.HostName }));
            return reply;
        }

        /// <summary>
        /// A zero is needed when the number starts with none of the site's local prefixes.
        /// </summary>
        private JObject CheckNeedDialZero(Form form)
        {
            string number = form["CellPhoneNumber"];
            bool needDialZero = !data.Site.LocalPhonePrefixes.Any(prefix => number.StartsWith(prefix, StringComparison.Ordinal));
            return WithData(Ok(), needDialZero, "NeedDialZero");
        }

        /// <summary>
        /// The account's SDK login name and its SDK password, AES-encrypted.
        /// </summary>
        private JObject GetSdkLoginInfo(Form form)
        {
            Account account = data.Accounts.FirstOrDefault(a => a.LoginName == form["LoginName"]);
            if (form["SiteSign"] != data.Site.Sign || account == null)
            {
                return NotFound();
            }

            JObject reply = WithData(Ok(), account.SdkLoginName, "LoginName");
            return WithData(reply, EncryptSdkPassword(account.SdkPassword), "LoginPswd");
        }

        private static string EncryptSdkPassword(string password)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(SdkPasswordKey);
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plain = Encoding.UTF8.GetBytes(password);
                    return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
                }
            }
        }

        private JObject GetBindUserByMobile(Form form)
        {
            bool isBound = data.Accounts.Any(a => a.PhoneNumber == form["PhoneNumber"] && a.PhoneISOCountryCode == form["ISOCountryCode"]);
            return isBound ? Ok() : NotFound();
        }

        /// <summary>
        /// Keeps a random 6-digit code under a new id; the code goes to the console in place of an
        /// SMS.
        /// </summary>
        private JObject SendVerificationCode(Form form)
        {
            string id = Guid.NewGuid().ToString("N");
            string code = random.Next(0, 1000000).ToString("000000");
            verificationCodes[id] = code;
            Console.WriteLine("SMS to +" + form["ISOCountryCode"] + " " + form["PhoneNumber"] + ": verification code " + code);
            return WithData(Ok(), id, "VerificationCodeId");
        }

        private JObject CheckVerificationCode(Form form)
        {
            string code;
            if (verificationCodes.TryGetValue(form["VerificationCodeId"], out code) && code == form["VerificationCode"])
            {
                return Ok();
            }

            return Fail("106", "The verification code is wrong.", "验证码错误。");
        }

        private JObject BindMobile(Form form)
        {
            return Authorized(form, account =>
            {
                account.PhoneISOCountryCode = form["ISOCountryCode"];
                account.PhoneNumber = form["MobilePhoneNumber"];
                return Ok();
            });
        }

        private JObject GetWebcastInfo(Form form)
        {
            Meeting meeting = FindMeeting(form["WebinarNo"]);
            if (meeting == null)
            {
                return NotFound();
            }

            return WithData(Ok(), new { meeting.StreamUrl, meeting.StreamKey, meeting.StreamWatchUrl });
        }

        private JObject GetADSuffixes(Form form)
        {
            return form["SiteSign"] == data.Site.Sign ? WithData(Ok(), data.Site.ADSuffixes) : NotFound();
        }

        private JObject CheckSiteSupportAD(Form form)
        {
            if (form["SiteSign"] == data.Site.Sign && data.Site.SupportAD)
            {
                return Ok();
            }

            return Fail("108", "This site does not support AD login.", "该站点不支持AD登录。");
        }

        private JObject GetImUserName(Form form)
        {
            return Authorized(form, account =>
            {
                Contact contact = data.Contacts.FirstOrDefault(c => c.ImId == form["Accid"]);
                return contact == null ? NotFound() : WithData(Ok(), new { contact.Name });
            });
        }

        private JObject ContactsPage(IEnumerable<Contact> contacts, int pageIndex)
        {
            var all = contacts.ToList();
            pageIndex = Math.Max(pageIndex, 1);
            JObject reply = WithData(Ok(), all.Skip((pageIndex - 1) * ContactsPageSize).Take(ContactsPageSize).Select(ToContactItem));
            reply["PageIndex"] = pageIndex;
            reply["TotalPage"] = (all.Count + ContactsPageSize - 1) / ContactsPageSize;
            return reply;
        }

        private static object ToContactItem(Contact contact)
        {
            return new { contact.Id, contact.Name };
        }

        private Meeting FindMeeting(string meetingNumber)
        {
            return meetings.FirstOrDefault(m => m.MeetingNumber == meetingNumber);
        }

        private Meeting FindMeetingByVirtualId(string virtualId)
        {
            return meetings.FirstOrDefault(m => m.VirtualConfId.ToString() == virtualId);
        }
    }
}
