namespace DotNet.OrderEntry.TDForm.Properties
{
    /// <summary>
    /// The window's defaults, kept per user between runs.
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("AON")]
        public string strategy
        {
            get { return ((string)(this["strategy"])); }
            set { this["strategy"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("LIMIT")]
        public string ordertype
        {
            get { return ((string)(this["ordertype"])); }
            set { this["ordertype"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("100")]
        public decimal riskpertrade
        {
            get { return ((decimal)(this["riskpertrade"])); }
            set { this["riskpertrade"] = value; }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("False")]
        public bool pintopmost
        {
            get { return ((bool)(this["pintopmost"])); }
            set { this["pintopmost"] = value; }
        }
    }
}
