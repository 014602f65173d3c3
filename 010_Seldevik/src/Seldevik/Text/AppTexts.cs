using System.Globalization;
using System.Resources;

namespace Seldevik.Text
{
    /// <summary>
    /// Texts of this library's controls, from the embedded resource Seldevik.Text.AppTexts in the
    /// current UI culture.
    /// </summary>
    public static class AppTexts
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Seldevik.Text.AppTexts", typeof(AppTexts).Assembly);

        public static string Common_Download_Thumbnail => ResourceManager.GetString(nameof(Common_Download_Thumbnail), CultureInfo.CurrentUICulture);

        public static string Common_Reset_Thumbnail => ResourceManager.GetString(nameof(Common_Reset_Thumbnail), CultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// Keys of the texts that Localization.Provide looks up.
    /// </summary>
    public static class LocalizationKeys
    {
        public const string ShouldNotBeNullOrBlank = nameof(ShouldNotBeNullOrBlank);
    }

}

namespace Seldevik.Windows
{
    using System.Globalization;
    using Seldevik.Text;

    /// <summary>
    /// Stands in Seldevik.Windows, so that the controls here find it before WPF's own
    /// System.Windows.Localization.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// The text under the key in the current UI culture; the key itself when there is none.
        /// </summary>
        public static string Provide(string key) =>
            AppTexts.ResourceManager.GetString(key, CultureInfo.CurrentUICulture) ?? key;
    }
}
