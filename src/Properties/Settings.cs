namespace SilentImage.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's application settings; the defaults below are overridden by MapView.exe.config.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The database the program opens; Main sets it to RunTimeDatabaseConnectionString.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue(@"Data Source=|DataDirectory|\MapView.sdf")]
        public string DatabaseConnectionString
        {
            get { return (string)this["DatabaseConnectionString"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue(@"Data Source=|DataDirectory|\MapView.sdf")]
        public string RunTimeDatabaseConnectionString
        {
            get { return (string)this["RunTimeDatabaseConnectionString"]; }
        }

        /// <summary>
        /// The schema version this build expects; an older database is brought up to it.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1.0")]
        public string CurrentDBVersion
        {
            get { return (string)this["CurrentDBVersion"]; }
        }
    }
}
