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

    /// <summary>
    /// Element and attribute names of the settings XML.
    /// </summary>
    public static class KnownIDs
    {
        public const string MailBugReportSetting = nameof(MailBugReportSetting);
        public const string SubscribeMailAddress = nameof(SubscribeMailAddress);
        public const string CompanyName = nameof(CompanyName);
        public const string Name = nameof(Name);
        public const string Contact = nameof(Contact);
    }
}
