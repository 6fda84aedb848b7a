namespace DotNet.TD.Api.Properties
{
    /// <summary>
    /// The broker tokens, kept per user between runs.
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The broker service's base address. It is read from the program's configuration file,
        /// where it can be pointed at another server.
        /// </summary>
        [System.Configuration.ApplicationScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("https://api.tdameritrade.com/v1")]
        public string ApiBaseUrl
        {
            get { return ((string)(this["ApiBaseUrl"])); }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("")]
        public string AccessToken
        {
            get { return ((string)(this["AccessToken"])); }
            set { this["AccessToken"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("")]
        public string RefreshToken
        {
            get { return ((string)(this["RefreshToken"])); }
            set { this["RefreshToken"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("01/01/0001 00:00:00")]
        public System.DateTime ExpiresAt
        {
            get { return ((System.DateTime)(this["ExpiresAt"])); }
            set { this["ExpiresAt"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("01/01/0001 00:00:00")]
        public System.DateTime RefreshTokenExpiresAt
        {
            get { return ((System.DateTime)(this["RefreshTokenExpiresAt"])); }
            set { this["RefreshTokenExpiresAt"] = value; }
        }
    }
}
