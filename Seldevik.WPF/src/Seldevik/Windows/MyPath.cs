using System.IO;

namespace Seldevik.Windows
{
    /// <summary>
    /// Settings files, relative to the program folder.
    /// </summary>
    public static class MyPath
    {
        /// <summary>The bug report details saved for next time.</summary>
        public static readonly string BugReportSettings = "BugReportSetting.xml";

        /// <summary>The default user settings that ship with the program.</summary>
        public static readonly string Settings = Path.Combine("Data", "settings", "defaultUserSettings.xml");
    }
}
