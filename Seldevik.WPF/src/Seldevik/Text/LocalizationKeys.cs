namespace Seldevik.Text
{
    /// <summary>
    /// Keys of the texts that Localization.Provide looks up.
    /// </summary>
    public static class LocalizationKeys
    {
        public const string ShouldNotBeNullOrBlank = nameof(ShouldNotBeNullOrBlank);
    }
}
