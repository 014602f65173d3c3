namespace Seldevik.Windows
{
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
