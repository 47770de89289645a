using System.Configuration;

namespace SydaTia.Properties
{
    /// <summary>
    /// The program's settings. User-scoped values are saved per user by Save; their defaults can be
    /// changed in the userSettings section of SydaTia.exe.config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// UI language; "zh-cn" picks the services' Chinese messages.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("en-us")]
        public string Culture
        {
            get { return (string)this["Culture"]; }
            set { this["Culture"] = value; }
        }

        /// <summary>
        /// Base address of the conferencing web service, without a trailing slash.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("https://api.conference.example")]
        public string ServerUrl
        {
            get { return (string)this["ServerUrl"]; }
            set { this["ServerUrl"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ScreenshotsSavePath
        {
            get { return (string)this["ScreenshotsSavePath"]; }
            set { this["ScreenshotsSavePath"] = value; }
        }

        /// <summary>
        /// Whole minutes, one of AdvancedSettingsWindow's 1..20.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("5")]
        public string ScreenshotsInterval
        {
            get { return (string)this["ScreenshotsInterval"]; }
            set { this["ScreenshotsInterval"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Nothing")]
        public string SelfStartShareOperation
        {
            get { return (string)this["SelfStartShareOperation"]; }
            set { this["SelfStartShareOperation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Nothing")]
        public string SelfStopShareOperation
        {
            get { return (string)this["SelfStopShareOperation"]; }
            set { this["SelfStopShareOperation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Nothing")]
        public string OtherStartShareOperation
        {
            get { return (string)this["OtherStartShareOperation"]; }
            set { this["OtherStartShareOperation"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Nothing")]
        public string OtherStopShareOperation
        {
            get { return (string)this["OtherStopShareOperation"]; }
            set { this["OtherStopShareOperation"] = value; }
        }

        /// <summary>
        /// The meeting SDK's authorization (AuthSdk). Ships empty: the SDK refuses until the
        /// vendor's channel id and key are put in SydaTia.exe.config.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SdkChannelId
        {
            get { return (string)this["SdkChannelId"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string SdkKey
        {
            get { return (string)this["SdkKey"]; }
        }
    }
}
