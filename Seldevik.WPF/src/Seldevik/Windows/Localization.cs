using System.Globalization;
using Seldevik.Text;

namespace Seldevik.Windows
{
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
