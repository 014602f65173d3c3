/*
 * Lets application code pick an Actipro theme by name from a fixed list of six. The extension
 * method forwards to ActiproHelper.SetTheme, which falls back to the first listed theme for
 * unknown names. The static constructor turns on native themes before any member is used, and each
 * theme change sits between BeginUpdate and EndUpdate on ThemeManager.
 */
namespace System.Windows
{
    using Seldevik.Actipro;

    public static class ApplicationExtensions
    {
        /// <summary>
        /// The application instance is not used; only theme reaches SetTheme.
        /// </summary>
        public static void ApplyTheme(this Application application, string? theme = null) => 
            ActiproHelper.SetTheme(theme);
    }
}

namespace Seldevik.Actipro
{
    using System.Linq;

    public static class ActiproHelper
    {
        static bool _areNativeThemesEnabled;
        static string[]? _themes;

        static ActiproHelper() => InitializeNativeThemes();

        public static string ThemeIconUriStringFormat => @"pack://application:,,,/{0};component/Images/Theme.{1}.svg";

        public static string[] Themes => _themes ??= new string[] {
            ActiproSoftware.Windows.Themes.ThemeName.Default.ToString(),
            ActiproSoftware.Windows.Themes.ThemeName.Blue.ToString(),
            ActiproSoftware.Windows.Themes.ThemeName.Expression.ToString(),
            ActiproSoftware.Windows.Themes.ThemeName.Generic.ToString(),
            ActiproSoftware.Windows.Themes.ThemeName.System.ToString(),
            ActiproSoftware.Windows.Themes.ThemeName.ObsidianPremium.ToString()
        };

        static void InitializeNativeThemes()
        {
            ActiproSoftware.Windows.Themes.ThemeManager.BeginUpdate();
            ActiproSoftware.Windows.Themes.ThemeManager.AreNativeThemesEnabled = true;
            ActiproSoftware.Windows.Themes.ThemeManager.EndUpdate();
        }

        public static void InitializeTheme(string? themeName)
        {
            try
            {
                ActiproSoftware.Windows.Themes.ThemeManager.BeginUpdate();
                ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = themeName;
            }
            finally
            {
                ActiproSoftware.Windows.Themes.ThemeManager.EndUpdate();
            }
        }

        internal static void SetTheme(string? theme = null)
        {
            ActiproSoftware.Windows.Themes.ThemeManager.BeginUpdate();

            if (!_areNativeThemesEnabled)
            {
                _areNativeThemesEnabled = true;
                ActiproSoftware.Windows.Themes.ThemeManager.AreNativeThemesEnabled = true;
            }

            // An unknown or null name selects the first entry, Default. For example, "Blue" is set
            // as given, while "Foo" or null becomes "Default". Nothing is assigned when the
            // current theme already equals the argument.
            if (ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme != theme)
                ActiproSoftware.Windows.Themes.ThemeManager.CurrentTheme = Themes.Contains(theme) ? theme : Themes.FirstOrDefault()!;

            ActiproSoftware.Windows.Themes.ThemeManager.EndUpdate();
        }
    }
}
