namespace Seldevik.WPF.Properties
{
    /// <summary>
    /// User settings of this library, kept in the user's configuration file.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        [global::System.Configuration.UserScopedSetting]
        [global::System.Configuration.DefaultSettingValue("ko")]
        public string Culture
        {
            get => (string)this["Culture"];
            set => this["Culture"] = value;
        }
    }
}
