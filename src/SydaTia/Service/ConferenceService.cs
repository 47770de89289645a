using System;
using System.Collections.Generic;
using System.Diagnostics;
using SydaTia.Models.Request;
using SydaTia.Models.Response;
using SydaTia.ViewModels;

namespace SydaTia.Service
{
    /// <summary>
    /// The account's meetings on the conferencing web service. Each call carries the login name and
    /// password the service was created with; a status of "100" is the only success.
    /// </summary>
    internal class ConferenceService
    {
        private readonly string loginName;
        private readonly string password;

        public ConferenceService(string loginName, string password)
        {
            this.loginName = loginName;
            this.password = password;
        }

        /// <summary>
        /// Logs in: the account's information, or null with the service's message when it refuses.
        /// </summary>
        public AccountInfoModel GetAccountInfo(out string errorMsg)
        {
            using (var baseService = new BaseService<AccountInfoModel>("appapi/getAccountInfo"))
            {
                var response = baseService.PostData(new LoginRequestModel(loginName, password));
                errorMsg = GetMessage(response);
                return response != null && response.Status == "100" ? response : null;
            }
        }

        public void DisplaySystemTimeZoneDialog()
        {
            Process.Start("control.exe", "timedate.cpl");
        }

        /// <summary>
        /// The account's meetings starting between startTime and endTime: the ended ones when
        /// isHistory is set, else the others. Empty when the call fails.
        /// </summary>
        public List<ConfigDataModel> GetConfsByLoginNameAndTime(DateTime startTime, DateTime endTime, bool isHistory)
        {
            using (var baseService = new BaseService<ResultWithListData<ConfigDataModel>>("appapi/getConfsByLoginNameAndTime"))
            {
                var requestModel = new GetConfsByLoginNameAndTimeRequestModel(loginName, password);
                requestModel.StartTime = startTime;
                requestModel.EndTime = endTime;
                requestModel.IsHistory = isHistory;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100" && response.Data != null)
                {
                    return response.Data;
                }

                return new List<ConfigDataModel>();
            }
        }

        /// <summary>
        /// Reserves a meeting of a shared-room or concurrent account.
        /// </summary>
        public bool ShareUserConfReservation(AppointmentDetails confInfo, ref string meetingNumber, out string status, out string errorMsg)
        {
            return Reserve("appapi/shareConfReservation", confInfo, ref meetingNumber, out status, out errorMsg);
        }

        /// <summary>
        /// Reserves a meeting of an exclusive account.
        /// </summary>
        public bool ConfReservation(AppointmentDetails confInfo, ref string meetingNumber, out string status, out string errorMsg)
        {
            return Reserve("appapi/confReservation", confInfo, ref meetingNumber, out status, out errorMsg);
        }

        public bool ModifyShareModeMeeting(AppointmentDetails confInfo, out string status, out string errorMsg)
        {
            return PostConfInfo("appapi/modifyShareConf", confInfo, out status, out errorMsg) != null;
        }

        public bool ModifyExclusiveModeMeeting(AppointmentDetails confInfo, out string status, out string errorMsg)
        {
            return PostConfInfo("appapi/modifyExclusiveConf", confInfo, out status, out errorMsg) != null;
        }

        public bool ModifyConcurrentModeMeeting(AppointmentDetails confInfo, out string status, out string errorMsg)
        {
            return PostConfInfo("appapi/modifyConcurrentConf", confInfo, out status, out errorMsg) != null;
        }

        /// <summary>
        /// Null when the account has no such meeting.
        /// </summary>
        public ConfigDataModel GetConfBymeetingNumber(string meetingNumber)
        {
            using (var baseService = new BaseService<ResultWithData<ConfigDataModel>>("appapi/getConfBymeetingNumber"))
            {
                var requestModel = new GetConfByMeetingNumberRequestModel(loginName, password);
                requestModel.MeetingNumber = meetingNumber;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.Data;
                }

                return null;
            }
        }

        /// <summary>
        /// For each room capacity of the site, how many of those rooms are free from startTime less
        /// startAhead minutes to the end of the meeting. Empty when the call fails.
        /// </summary>
        public List<RoomCapacityModel> GetMeetingRoomsAvailability(DateTime startTime, int duration, int startAhead)
        {
            using (var baseService = new BaseService<ResultWithListData<RoomCapacityModel>>("appapi/getMeetingRoomsAvailability"))
            {
                var requestModel = new GetRoomsAvailabilityRequestModel(loginName, password);
                requestModel.StartTime = startTime;
                requestModel.Duration = duration;
                requestModel.BeforeTime = startAhead;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100" && response.Data != null)
                {
                    return response.Data;
                }

                return new List<RoomCapacityModel>();
            }
        }

        /// <summary>
        /// One page (from 1) of the site's shared rooms, by capacity, each with the meetings that
        /// occupy it between startTime and endTime. An empty page when the call fails.
        /// </summary>
        public ResultWithListPagerData<RoomBasicMeetingListDataModel> GetAllConfsByRoomInSite(DateTime startTime, DateTime endTime, int pageIndex, int pageSize)
        {
            using (var baseService = new BaseService<ResultWithListPagerData<RoomBasicMeetingListDataModel>>("appapi/getAllConfsByRoomInSite"))
            {
                var requestModel = new GetAllConfsByRoomInSiteRequestModel(loginName, password);
                requestModel.StartTime = startTime;
                requestModel.EndTime = endTime;
                requestModel.PageIndex = pageIndex;
                requestModel.PageSize = pageSize;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100" && response.Data != null)
                {
                    return response;
                }

                return new ResultWithListPagerData<RoomBasicMeetingListDataModel> { Data = new List<RoomBasicMeetingListDataModel>() };
            }
        }

        private bool Reserve(string url, AppointmentDetails confInfo, ref string meetingNumber, out string status, out string errorMsg)
        {
            var meeting = PostConfInfo(url, confInfo, out status, out errorMsg);
            if (meeting == null)
            {
                return false;
            }

            meetingNumber = meeting.MeetingNumber;
            return true;
        }

        /// <summary>
        /// Sends the meeting; the service's copy of it on success, else null.
        /// </summary>
        private ConfigDataModel PostConfInfo(string url, AppointmentDetails confInfo, out string status, out string errorMsg)
        {
            using (var baseService = new BaseService<ResultWithData<ConfigDataModel>>(url))
            {
                var requestModel = new ConfInfoRequestModel(loginName, password);
                requestModel.MeetingNumber = confInfo.MeetingNumber;
                requestModel.ConfName = confInfo.ConfName;
                requestModel.StartTime = confInfo.StartTime;
                requestModel.Duration = (int)confInfo.Duration.TotalMinutes;
                requestModel.ConfNumParties = confInfo.ConfNumParties;
                requestModel.SpanStartAhead = confInfo.SpanStartAhead;
                requestModel.HostKey = confInfo.HostKey;
                requestModel.IsCycle = confInfo.IsCycle;
                requestModel.EnableEnterpriseWebcast = confInfo.EnableEnterpriseWebcast;
                requestModel.EnableCustomWebcast = confInfo.EnableCustomWebcast;
                requestModel.StreamUrl = confInfo.StreamUrl;
                requestModel.StreamKey = confInfo.StreamKey;
                requestModel.StreamWatchUrl = confInfo.StreamWatchUrl;
                requestModel.EnableWaitingRoom = confInfo.EnableWaitingRoom;
                requestModel.OnlyAuthenticatedUserCanJoin = confInfo.OnlyAuthenticatedUserCanJoin;
                requestModel.EnableWatermark = confInfo.EnableWatermark;
                requestModel.EnableInterpretation = confInfo.EnableInterpretation;
                requestModel.OptionVideoHostStatus = confInfo.OptionVideoHostStatus;
                requestModel.OptionVideoParticipantsStatus = confInfo.OptionVideoParticipantsStatus;
                requestModel.OptionJbhStatus = confInfo.OptionJbhStatus;

                var response = baseService.PostData(requestModel);
                status = response != null ? response.Status : string.Empty;
                errorMsg = GetMessage(response);
                return status == "100" ? response.Data : null;
            }
        }

        /// <summary>
        /// The reply's message in the UI language; empty without a reply.
        /// </summary>
        private static string GetMessage(SimpleResult response)
        {
            if (response == null)
            {
                return string.Empty;
            }

            return Properties.Settings.Default.Culture == "zh-cn" ? response.MessageCH : response.MessageEN;
        }
    }
}
