/*
 * Stores the validation key as a per-user application setting; callers share the one instance lv,
 * which Synchronized wraps so that it can be used from several threads.
 */
using System.Configuration;

namespace Seldevik.LicensingService
{
    /// <summary>
    /// User settings store holding the saved validation key.
    /// </summary>
    internal sealed class LicenseSettings : ApplicationSettingsBase
    {
        public static LicenseSettings lv { get; } = (LicenseSettings)Synchronized(new LicenseSettings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string ValidationKey
        {
            get
            {
                return (string)this["ValidationKey"];
            }
            set
            {
                this["ValidationKey"] = value;
            }
        }
    }
}
