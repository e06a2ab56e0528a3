using System.Configuration;

namespace Common.Update.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        /// <summary>
        /// The update server; the program's config file may point it at another address.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("https://updates.example/win")]
        public string UpdateServerUri
        {
            get { return (string)this["UpdateServerUri"]; }
        }

        /// <summary>
        /// The version that ran last, to tell the first start after an update.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LastVersion
        {
            get { return (string)this["LastVersion"]; }
            set { this["LastVersion"] = value; }
        }
    }
}
