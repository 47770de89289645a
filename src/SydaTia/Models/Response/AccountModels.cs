/*
 * Holds the response bodies for account calls. Each type except CountryCodeModel derives from
 * SimpleResult. AccountInfoModel is what App.OnStartup receives at login and copies field by field
 * into App's static properties.
 */
using System.Collections.Generic;
using SydaTia.ViewModels;

namespace SydaTia.Models.Response
{
    /// <summary>
    /// The logged-in account: its type, the site's features and its capacities.
    /// </summary>
    public class AccountInfoModel : SimpleResult
    {
        public string NickName { get; set; }

        /// <summary>
        /// AccountType comes from the ViewModels namespace, which is why that using is needed here.
        /// </summary>
        public AccountType AccountType { get; set; }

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
    }

    public class SdkLoginInfoModel : SimpleResult
    {
        /// <summary>
        /// LoginPswd is used here exactly as the service names it.
        /// </summary>
        public string LoginPswd { get; set; }
    }

    public class SendVerificationCodeResponseModel : SimpleResult
    {
        public string VerificationCodeId { get; set; }
    }

    public class PresetADLoginNameSuffixModel : SimpleResult
    {
        /// <summary>
        /// Newtonsoft leaves this null when the response has no Data field, so readers should check
        /// for null before iterating.
        /// </summary>
        public List<string> Data { get; set; }
    }

    public class CountryCodeModel
    {
    }
}
