namespace CalbemexData.Properties
{
    using System.Configuration;

    /// <summary>
    /// Settings of the data layer. The program sets the connection string at start through the
    /// indexer (<c>Settings.Default["DatabaseConnectionString"] = ...</c>).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings DefaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        /// <summary>Gets the shared settings object.</summary>
        public static Settings Default
        {
            get { return DefaultInstance; }
        }

        /// <summary>Gets the connection string of the MapView database.</summary>
        [ApplicationScopedSetting]
        [SpecialSetting(SpecialSetting.ConnectionString)]
        [DefaultSettingValue(@"Data Source=|DataDirectory|\MapView.sdf")]
        public string DatabaseConnectionString
        {
            get { return (string)this["DatabaseConnectionString"]; }
        }
    }
}
