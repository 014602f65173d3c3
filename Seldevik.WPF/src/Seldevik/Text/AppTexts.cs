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
}
