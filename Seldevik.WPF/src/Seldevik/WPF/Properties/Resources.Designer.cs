namespace Seldevik.WPF.Properties
{
    /// <summary>
    /// Strongly typed access to the embedded resource Seldevik.WPF.Properties.Resources.
    /// </summary>
    public static class Resources
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; } =
            new global::System.Resources.ResourceManager("Seldevik.WPF.Properties.Resources", typeof(Resources).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string MissingBugReport_From => ResourceManager.GetString("MissingBugReport_From", Culture);

        public static string MissingBugReport_EmailValidation => ResourceManager.GetString("MissingBugReport_EmailValidation", Culture);

        public static string MissingBugReport_Company => ResourceManager.GetString("MissingBugReport_Company", Culture);

        public static string MissingBugReport_Name => ResourceManager.GetString("MissingBugReport_Name", Culture);

        public static string MissingBugReport_Contact => ResourceManager.GetString("MissingBugReport_Contact", Culture);

        public static string MessageSent => ResourceManager.GetString("MessageSent", Culture);

        public static string RemoveAttachment => ResourceManager.GetString("RemoveAttachment", Culture);

        public static string Removed => ResourceManager.GetString("Removed", Culture);

        public static string MailTitle => ResourceManager.GetString("MailTitle", Culture);

        public static string Mail_Concatenation => ResourceManager.GetString("Mail_Concatenation", Culture);

        public static string From_Concatenation => ResourceManager.GetString("From_Concatenation", Culture);
    }
}
