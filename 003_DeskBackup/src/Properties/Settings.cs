using System.Configuration;
using DeskTimer.net.Konfiguration;

namespace DeskBackup.Properties
{
    /// <summary>
    /// Die Einstellungen von DeskBackup (DeskBackup.exe.config).
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The base folder of the suite; empty means the folder "DeskTimer" in the user's
        /// application data folder.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string BasePath
        {
            get { return (string)this["BasePath"]; }
        }

        public BaseConfiguration BaseConfiguration
        {
            get { return string.IsNullOrEmpty(BasePath) ? new BaseConfiguration() : new BaseConfiguration(BasePath); }
        }
    }
}
