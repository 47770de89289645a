/*
 * Wraps the application's server endpoints as static calls. Each method creates a BaseService
 * typed with the expected response model and an endpoint path, fills a request model (many built
 * from App.UserName and App.Password), posts it, and disposes the service when the using block
 * ends. A response counts as successful when it is non-null and its Status equals "100". Most
 * methods then return the payload and otherwise fall back to null, false, 0 or an empty list, so a
 * failed call and an empty or negative answer often look the same to the caller.
 */
using System;
using System.Collections.Generic;
using SydaTia.Service;
using SydaTia.Models.Request;
using SydaTia.Models.Response;
using System.Linq;

namespace SydaTia
{
    internal class RalbeVikWebAPI
    {
        /// <summary>
        /// On success the message is empty. On a non-success status the message is the server's
        /// localized text. A null response also returns false with an empty message.
        /// </summary>
        internal static bool CheckSiteSupportADLogin(string siteName, out string message)
        {
            using (var baseService = new BaseService<SimpleResult>("appapi/checkSiteSignAD"))
            {
                var requestModel = new CheckSiteSupportADRequestModel();
                requestModel.SiteSign = siteName;
                var response = baseService.PostData(requestModel);
                if (response != null)
                {
                    if (response.Status == "100")
                    {
                        message = string.Empty;
                        return true;
                    }
                    else
                    {                        
                        // The comparison is ordinal and case-sensitive, so only exactly "zh-cn"
                        // selects the Chinese text; "zh-CN" gets the English one.
                        if (Properties.Settings.Default.Culture == "zh-cn")
                        {
                            message = response.MessageCH;
                        }
                        else
                        {
                            message = response.MessageEN;
                        }
                        return false;
                    }
                }
                else
                {
                    message = string.Empty;
                }

                return false;
            }
        }
        
        internal static bool GetConcurrentMeetingLeftTime(string meetingNumber, out int leftSeconds)
        {
            using (var baseService = new BaseService<ConcurrentMeetingLeftTimeModel>("appapi/getConfRemaindTimeBf"))
            {
                var requestModel = new GetConcurrentMeetingLeftTimeModel();
                requestModel.MeetingNumber = meetingNumber;

                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    // A success without LeftTime reports 0 seconds, while a failure reports -1, so
                    // the two cases stay distinguishable.
                    leftSeconds = response.LeftTime ?? 0;
                    return true;
                }

                leftSeconds = -1;
                return false;
            }
        }

        internal static List<OrganizationStructure> GetOrganizationStructure()
        {
            using (var baseService = new BaseService<ResultWithListData<OrganizationStructure>>("appapi/getDepttreeByLoginName"))
            {
                // The request carries App.UserName and App.Password, so these must be set before
                // the call.
                var requestModel = new GetContactsModel(App.UserName, App.Password);
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    // Data may itself be null even on success, so callers get null both from
                    // failures and from an empty payload.
                    return response.Data;
                }

                return null;
            }
        }
        internal static List<ContactsItemModel> GetContacts()
        {
            using (var baseService = new BaseService<ResultWithListData<ContactsItemModel>>("appapi/getImContacts"))
            {
                var requestModel = new GetContactsModel(App.UserName, App.Password);
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.Data;
                }

                return null;
            }
        }

        /// <summary>
        /// Returns the whole response model rather than a payload property, or null unless Status
        /// is "100"; PageIndex is unsigned.
        /// </summary>
        internal static ContactListModel GetContactsByDeptId(string DeptId,uint PageIndex)
        {
            using (var baseService = new BaseService<ContactListModel>("appapi/getImContactsByPage"))
            {
                var requestModel = new GetContactsByDeptIdModel(App.UserName, App.Password);
                requestModel.PageIndex = PageIndex;
                requestModel.DeptId = DeptId;


                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response;
                }

                return null;
            }
        }

        /// <summary>
        /// Same shape as GetContactsByDeptId, but keyed by search words instead of a department id.
        /// </summary>
        internal static ContactListModel SearchContactsInServer(string searchText, uint pageIndex)
        {
            using (var baseService = new BaseService<ContactListModel>("appapi/searchContactsByPage"))
            {
                var requestModel = new SearchContactsModel(App.UserName, App.Password);
                requestModel.PageIndex = pageIndex;
                requestModel.KeyWords = searchText;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response;
                }

                return null;
            }
        }
        /// <summary>
        /// The account id is sent in the Accid field; only the Data payload is returned.
        /// </summary>
        internal static ImUserNameModel GetImUserName(string imAccountId)
        {
            using (var baseService = new BaseService<ResultWithData<ImUserNameModel>>("appapi/getImIcon"))
            {
                var requestModel = new GetUserNameByImIdModel(App.UserName, App.Password);
                requestModel.Accid = imAccountId;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.Data;
                }

                return null;
            }
        }

        internal static int GetLeftConcurrentCount(DateTime startTime, int duration, int spanStartAhead = 0, string meetingNumber = null)
        {
            using (var baseService = new BaseService<LeftConcurrentCountModel>("appapi/getReMainNumPartis"))
            {
                var requestModel = new GetLeftConcurrentCountModel(App.UserName, App.Password);

                // The start time is converted to UTC before formatting. ToUniversalTime treats a
                // DateTime of Unspecified kind as local, so a value already in UTC must carry Utc
                // kind or it is shifted twice.
                requestModel.StartTime = startTime.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                requestModel.Duration = duration;
                // spanStartAhead is sent as BeforeTime and meetingNumber as ConfNumber.
                requestModel.BeforeTime = spanStartAhead;
                requestModel.ConfNumber = meetingNumber;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.LeftConcurrentCount;
                }

                // A failure returns 0, the same value as a real count of zero.
                return 0;
            }
        }
        /// <summary>
        /// Unlike GetLeftConcurrentCount, this builds its request without App credentials and
        /// identifies the meeting by number and an optional host id.
        /// </summary>
        internal static int GetLeftConcurrentCountWithoutLogin(string meetingNumber, string hostId="")
        {
            using (var baseService = new BaseService<LeftConcurrentCountModel>("appapi/getConfReMainNumPartis"))
            {
                var requestModel = new GetLeftConcurrentCountWithoutLoginModel();
                requestModel.MeetingNumber = meetingNumber;
                requestModel.HostId = hostId;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.LeftConcurrentCount;
                }

                return 0;
            }
        }
        internal static bool IncreaseMeetingDurationAndCapacity(string meetingNumber, int duration, int capacity, out IncreaseMeetingDurationAndCapacityResponseData responseData)
        {
            using (var baseService = new BaseService<IncreaseMeetingDurationAndCapacityResult>("appapi/shareOpeningconfModify"))
            {
                var requestModel = new IncreaseMeetingDurationAndCapacityModel();
                requestModel.MeetingNumber = meetingNumber;
                requestModel.Duration = duration;
                requestModel.Capacity = capacity;

                var response = baseService.PostData(requestModel);
                if (
                    response != null 
                    && response.Status == "100")
                {
                    // The payload comes from Data1; on failure the out value is null.
                    responseData = response.Data1;
                    return true;
                }
                responseData = null;
                return false;
            }
        }

        internal static bool InviteContactsToJoinMeeting(string virtualMeetingId, List<string> contactList)
        {
            using (var baseService = new BaseService<InviteContactsToJoinMeetingResponse>("appapi/addInviters"))
            {
                var requestModel = new InviteContactsToJoinMeetingRequest(App.UserName, App.Password);
                requestModel.VirtualMeetingId = virtualMeetingId;
                // Joins the ids with commas and then strips trailing commas: ["a","b"] gives
                // "a,b," and is trimmed to "a,b". TrimEnd removes every trailing comma, so
                // ["a",""] also ends as "a". A null or empty list sends an empty string.
                string inviteList = string.Empty;
                if (contactList != null)
                {
                    foreach (var item in contactList)
                    {
                        inviteList = inviteList + item + ",";
                    }


                    if (inviteList.Length > 0 && (inviteList.Last() == ','))
                    {
                        inviteList = inviteList.TrimEnd(',');
                    }
                }
                requestModel.Contacts = inviteList;
                
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {                    
                    return true;
                }
            }
            // Reached when the response is null or its Status is not "100"; the service has
            // already been disposed at this point.
            return false;
        }
        /// <summary>
        /// Takes the meeting id as a uint, whereas InviteContactsToJoinMeeting takes it as a
        /// string. Returns null on failure.
        /// </summary>
        internal static List<ContactsItemModel> GetMeetingHaveInvitedContacts(uint virtualMeetingId)
        {
            using (var baseService = new BaseService<ResultWithListData<ContactsItemModel>>("appapi/getAttendeeList"))
            {
                var requestModel = new GetMeetingHasInvitedContactsRequestModel(App.UserName, App.Password);
                requestModel.VirtualMeetingId = virtualMeetingId;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.Data;
                }
            }
            return null;
        }

        internal static MeetingCommonInfo GetMeetingCommonInfo(string meetingNumber, string hostId = "")
        {
            using (var baseService = new BaseService<MeetingCommonInfo>("appapi/getConfInfoBymeetingNumber"))
            {
                var requestModel = new GetMeetingCommonInfoRequestModel();
                requestModel.MeetingNumber = meetingNumber;
                requestModel.HostId = hostId;
                // Returns the raw response without checking Status, so a non-null result may still
                // carry a non-success status; callers have to inspect Status themselves.
                return baseService.PostData(requestModel);
            }

        }

        /// <summary>
        /// False covers both a negative server answer and a failed call.
        /// </summary>
        internal static bool CheckCellPhoneNumberNeedDialZero(string meetingNumber, string cellPhoneNumber)
        {
            using (var baseService = new BaseService<CheckCellPhoneNumberNeedDialZeroResponse>("appapi/getConfCallerLoc"))
            {
                var requestModel = new CheckCellPhoneNumberNeedDialZeroRequest();
                requestModel.MeetingNumber = meetingNumber;
                requestModel.CellPhoneNumber = cellPhoneNumber;

                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.NeedDialZero;
                }
                return false;
            }
        }
        internal static SdkLoginInfoModel GetSdkLoginInfo(string site, string userId, string loginName,string timestamp, string token, bool isStartMeeting)
        {
            using (var baseService = new BaseService<SdkLoginInfoModel>("appapi/getLoginInfoByUserAndSite"))
            {
                var requestModel = new GetVideoSdkLoginInfoRequestModel();
                requestModel.SiteSign = site;
                requestModel.UserId = userId;
                requestModel.LoginName = loginName;
                requestModel.TimeStamp = timestamp;
                requestModel.Token = token;
                // isStartMeeting is sent as 1 or 0.
                requestModel.IsStart = isStartMeeting ? 1u : 0u;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    // LoginPswd is replaced in place by the result of PasswordCryptoAES.Decrypt,
                    // so the returned model holds the decrypted value.
                    response.LoginPswd = PasswordCryptoAES.Decrypt(response.LoginPswd);
                    return response;
                }

                return null;
            }
        }

        internal static List<CountryCodeModel> GetSmsSupportedCountryList()
        {
            using (var baseService = new BaseService<ResultWithListData<CountryCodeModel>>("appapi/getAllCountryCode"))
            {                
                // This endpoint is fetched with GetData and a null request rather than with
                // PostData.
                var response = baseService.GetData(null);
                if (response != null && response.Status == "100")
                {
                    return response.Data;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns true only for Status "100"; any other status and a null response both return
        /// false.
        /// </summary>
        internal static bool GetUserByMobilePhoneNumber(string ISOCountryCode, string phoneNumber)
        {
            using (var baseService = new BaseService<SimpleResult>("appapi/getBindUserByMobile"))
            {
                var requestModel = new GetUserByPhoneNumberReqeustModel();
                requestModel.PhoneNumber = phoneNumber;
                requestModel.ISOCountryCode = ISOCountryCode;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return true;
                }
                return false;
            }
        }
        internal static bool SendVerificationCode(string ISOCountryCode, string phoneNumber,  out string verificationCodeId)
        {
            using (var baseService = new BaseService<SendVerificationCodeResponseModel>("appapi/sendSmsByPhone"))
            {
                var requestModel = new SendVerificationCodeRequestModel();
                requestModel.PhoneNumber = phoneNumber;
                requestModel.ISOCountryCode = ISOCountryCode;
                // Type is fixed to "mobile_binding" on every call.
                requestModel.Type = "mobile_binding";
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    // This id is what VerifyTheVerificationCode expects together with the entered
                    // code; on failure it is set to empty.
                    verificationCodeId = response.VerificationCodeId;
                    return true;
                }

                verificationCodeId = string.Empty;
                return false;
            }
        }
        /// <summary>
        /// Checks a code against the id returned by SendVerificationCode; returns true only for
        /// Status "100".
        /// </summary>
        internal static bool VerifyTheVerificationCode(string verificationCodeId, string verificationCode)
        {
            using (var baseService = new BaseService<SimpleResult>("appapi/checkSmsCodeByPhone"))
            {
                var requestModel = new VerifyTheVerificationCodeRequestModel();

                requestModel.VerificationCodeId = verificationCodeId;
                requestModel.VerificationCode = verificationCode;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return true;
                }

                return false;
            }
        }

        internal static bool BindMobilePhoneNumber(string loginName,string hashedPswd ,string ISOCountryCode,string phoneNumber)
        {
            // The response is typed as SendVerificationCodeResponseModel, but only its Status is
            // read.
            using (var baseService = new BaseService<SendVerificationCodeResponseModel>("appapi/bindMobile"))
            {
                // The given login name and already hashed password go to the request constructor
                // in place of the App credentials.
                var requestModel = new BindMobilePhoneNumberRequestModel(loginName, hashedPswd);
                requestModel.ISOCountryCode = ISOCountryCode;
                requestModel.MobilePhoneNumber = phoneNumber;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return true;
                }

                return false;
            }
        }
        internal static MeetingWebcastInfoModel GetMeetingWebcastInfo(string meetingNumber)
        {
            using (var baseService = new BaseService<ResultWithData<MeetingWebcastInfoModel>>("appapi/webinarApi/getWebinarTuiliu"))
            {
                var requestModel = new GetWebcastInfoRequestModel();
                // The meeting number is sent as WebinarNo.
                requestModel.WebinarNo = meetingNumber;
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    return response.Data;
                }

                return null;
            }
        }

        internal static List<RoomsTerminalInfoBaseModel> GetAllRoomsForMeeting(string meetingNumber)
        {
            using (var service = new BaseService<ResultWithListData<RoomsTerminalInfoBaseModel>>("appapi/getAllBVRoomsByRoomid"))
            {
                GetRoomsTerminalForMeetingRequestModel requestModel = new GetRoomsTerminalForMeetingRequestModel(App.UserName, App.Password);
                requestModel.ConfNo = meetingNumber;
                var responseModel = service.PostData(requestModel);
                // Only a null response is checked here, not Status, so the server's Data is
                // returned even on a non-success status and may be null. A null response gives an
                // empty list.
                if (responseModel != null)
                {
                    return responseModel.Data;
                }
                
                return new List<RoomsTerminalInfoBaseModel>();
            }
        }
        internal static List<string> GetPresetADLoginNameSuffix(string siteSign)
        {
            // A null or empty site sign returns null without contacting the server, whereas a
            // failed call returns an empty list.
            if (string.IsNullOrEmpty(siteSign))
            {
                return null;
            }
            using (var baseService = new BaseService<PresetADLoginNameSuffixModel>("appapi/loginforADMailSuffix"))
            {
                var requestModel = new GetPresetADLoginNameSuffixModel(siteSign);
                var response = baseService.PostData(requestModel);
                if (response != null && response.Status == "100")
                {
                    // If Data is null, it is returned as null.
                    if (response.Data != null)
                    {
                        //suffix begin with "@"
                        for (int i = 0; i < response.Data.Count; i++)
                        {
                            var suffix = response.Data[i];
                            if (string.IsNullOrEmpty(suffix))
                            {
                                // RemoveAt shifts later items down by one index, so i is
                                // decremented to examine the item that moved into slot i.
                                response.Data.RemoveAt(i);
                                i--;
                            }
                            else
                            {
                                if (!suffix.StartsWith("@"))
                                {
                                    // Example: ["corp.local", "", "@x.local"] becomes
                                    // ["@corp.local", "@x.local"]; the response list is changed in
                                    // place.
                                    response.Data[i] = "@" + suffix;
                                }
                            }
                        }
                    }
                    return response.Data;
                }
                return new List<string>();
            }
        }
    }
}
