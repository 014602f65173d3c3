// Stand-in for ActiproSoftware.Windows.Themes.ThemeManager and ThemeName (not served by any registry): keeps the
// current theme name and the native-themes switch; changes made between BeginUpdate and EndUpdate count as one batch.
using System;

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
        static int _updateCount;

        public static bool AreNativeThemesEnabled { get; set; }

        public static string CurrentTheme { get; set; } = ThemeName.Default.ToString();

        public static void BeginUpdate() => _updateCount++;

        public static void EndUpdate()
        {
            if (_updateCount == 0)
                throw new InvalidOperationException("EndUpdate was called without a matching BeginUpdate.");
            _updateCount--;
        }
    }
}
