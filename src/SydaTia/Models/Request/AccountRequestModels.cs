/*
 * Holds the request bodies for account, login and phone-binding calls. The types that derive from
 * LoginRequestModel get the login name and password through the base constructor. The others
 * identify the caller by a site sign or a phone number instead.
 */
namespace SydaTia.Models.Request
{
    public class CheckSiteSupportADRequestModel
    {
        public string SiteSign { get; set; }
    }

    public class GetPresetADLoginNameSuffixModel
    {
        /// <summary>
        /// Unlike CheckSiteSupportADRequestModel, this takes its site sign through the constructor,
        /// yet the setter stays public.
        /// </summary>
        public GetPresetADLoginNameSuffixModel(string siteSign)
        {
            SiteSign = siteSign;
        }

        public string SiteSign { get; set; }
    }

    public class GetVideoSdkLoginInfoRequestModel
    {
        public string SiteSign { get; set; }

        public string UserId { get; set; }

        public string LoginName { get; set; }

        /// <summary>
        /// Held as text, so the caller formats the time before sending.
        /// </summary>
        public string TimeStamp { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// 1 to start the meeting, 0 to join it.
        /// </summary>
        public uint IsStart { get; set; }
    }

    /// <summary>
    /// The phone number is looked up together with its ISO country code.
    /// </summary>
    public class GetUserByPhoneNumberReqeustModel
    {
        public string ISOCountryCode { get; set; }

        public string PhoneNumber { get; set; }
    }

    public class SendVerificationCodeRequestModel
    {
        public string ISOCountryCode { get; set; }

        public string PhoneNumber { get; set; }

        /// <summary>
        /// What the code is for, such as "mobile_binding".
        /// </summary>
        public string Type { get; set; }
    }

    /// <summary>
    /// VerificationCodeId has the same name as the field that SendVerificationCodeResponseModel
    /// returns.
    /// </summary>
    public class VerifyTheVerificationCodeRequestModel
    {
        public string VerificationCodeId { get; set; }

        public string VerificationCode { get; set; }
    }

    /// <summary>
    /// Pairs the account's credentials, from the base constructor, with the phone number to bind.
    /// </summary>
    public class BindMobilePhoneNumberRequestModel : LoginRequestModel
    {
        public BindMobilePhoneNumberRequestModel(string loginName, string password) : base(loginName, password)
        {
        }

        public string ISOCountryCode { get; set; }

        public string MobilePhoneNumber { get; set; }
    }
}
