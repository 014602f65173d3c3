/*
 * Exposes a fixed set of display strings as public static fields, each filled by one
 * StringResolver.GetString call with an integer key. The initializers run in declaration order
 * when the class is first used, so every lookup happens then rather than on each read. The fields
 * are not readonly, so any code in the assembly can replace a value after initialization.
 */
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Keeps this class out of code-coverage measurement.
/// </summary>
[ExcludeFromCodeCoverage]
internal static class LocalizedStrings
{
    /// <summary>
    /// If GetString throws here or in any later initializer, the error surfaces as a
    /// TypeInitializationException on first access to the class.
    /// </summary>
    public static string DefaultText = StringResolver.GetString(11047);
    public static string HeaderText = StringResolver.GetString(11258);
    public static string FooterText = StringResolver.GetString(11256);
    public static string TitleText = StringResolver.GetString(11147);
    public static string SubtitleText = StringResolver.GetString(11138);
    public static string BannerText = StringResolver.GetString(10759);
    /// <summary>
    /// Requested with the same key as DefaultText; keys repeat across several fields in this list.
    /// </summary>
    public static string BannerAltText = StringResolver.GetString(11047);
    public static string ErrorText = StringResolver.GetString(10765);
    public static string ErrorDetailText = StringResolver.GetString(11256);
    public static string ButtonText = StringResolver.GetString(11114);
    public static string ButtonAltText = StringResolver.GetString(11174);
    public static string LabelText = StringResolver.GetString(11262);
    public static string LabelAltText = StringResolver.GetString(11248);
    public static string HintText = StringResolver.GetString(10872);
    public static string HintAltText = StringResolver.GetString(10868);
    public static string ToolTipText = StringResolver.GetString(11123);
    public static string ToolTipAltText = StringResolver.GetString(11123);
    public static string MessageText = StringResolver.GetString(10776);
    public static string MessageAltText = StringResolver.GetString(10795);
    public static string PromptText = StringResolver.GetString(11162);
    public static string PromptAltText = StringResolver.GetString(11156);
    public static string CaptionText = StringResolver.GetString(11045);
    public static string CaptionAltText = StringResolver.GetString(11090);
    public static string FooterNoteText = StringResolver.GetString(10868);
    public static string FooterNoteAltText = StringResolver.GetString(10868);
    public static string LinkText = StringResolver.GetString(11130);
    public static string LinkAltText = StringResolver.GetString(11130);
    public static string ConfirmText = StringResolver.GetString(11045);
    public static string ConfirmAltText = StringResolver.GetString(11256);
    public static string CancelText = StringResolver.GetString(11114);
    public static string CancelAltText = StringResolver.GetString(11119);
}
