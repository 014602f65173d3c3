// Stand-in for ActiproSoftware.Windows.Themes.ThemeManager and ThemeName (not served by any registry): keeps the
// current theme name and the native-themes switch. It draws no themes, so BeginUpdate and EndUpdate have nothing
// to hold back.

namespace ActiproSoftware.Windows.Themes
{
    public enum ThemeName
    {
        Default,
        Blue,
        Expression,
        Generic,
        System,
        ObsidianPremium,
        Windows8,
    }

    public static class ThemeManager
    {
        public static bool AreNativeThemesEnabled { get; set; }

        public static string CurrentTheme { get; set; } = ThemeName.Default.ToString();

        public static void BeginUpdate()
        {
        }

        public static void EndUpdate()
        {
        }
    }
}
