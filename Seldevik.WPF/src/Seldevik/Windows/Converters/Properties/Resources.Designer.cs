namespace Seldevik.Windows.Converters.Properties
{
    /// <summary>
    /// Strongly typed access to the embedded resource Seldevik.Windows.Converters.Properties.Resources.
    /// </summary>
    internal static class Resources
    {
        public static global::System.Resources.ResourceManager ResourceManager { get; } =
            new global::System.Resources.ResourceManager("Seldevik.Windows.Converters.Properties.Resources", typeof(Resources).Assembly);

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string WindowTitleFormat => ResourceManager.GetString("WindowTitleFormat", Culture);
    }
}
