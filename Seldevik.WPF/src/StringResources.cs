/*
 * Holds a flat set of public static string fields, each initialized when the class is first used
 * and writable by any code in the assembly because none is readonly. The values mix composite
 * format patterns for percentages, converter names and pipe-separated word pairs, and the class is
 * excluded from code coverage measurement.
 */
using System.Diagnostics.CodeAnalysis;

[ExcludeFromCodeCoverage]
internal static class StringResources
{
  /// <summary>
  /// With the custom format 0.#, 12.345 formats as 12.3% and 12 as 12%; Text02 keeps up to two
  /// decimals, and Text03 always shows at least one, so 12 gives 12.0%.
  /// </summary>
  public static string Text01 = "{0:0.#}%";
  public static string Text02 = "{0:0.##}%";
  public static string Text03 = "{0:0.0#}%";
  public static string Text04 = "S2Converter";
  public static string Text05 = "invisible|visible";
  public static string Text06 = "Pow10Converter";
  public static string Text07 = "{0}";
  public static string Text08 = "BooleanConverter";
  public static string Text09 = "invisible|visible";
  public static string Text10 = "gray|red";
  public static string Text11 = "LesserThanVisibilityConverter";
  public static string Text12 = "^1";
  public static string Text13 = "EqualVisibilityConverter";
  public static string Text14 = "^1";
  public static string Text15 = "OddVisibilityConverter";
  public static string Text16 = "visible|invisible";
  public static string Text17 = "EvenVisibilityConverter";
  public static string Text18 = "visible|invisible";
  public static string Text19 = "GreaterThanVisibilityConverter";
  public static string Text20 = "^0";
  public static string Text21 = "ObjectIsTypeVisibilityConverter";
  public static string Text22 = "ObjectIsTypeVisibilityConverter";
  /// <summary>
  /// Fields without an initializer stay null until some code assigns them.
  /// </summary>
  public static string Text23;
  public static string Text24;
  public static string Text25 = "visible|invisible";
  public static string Text26 = "visible|invisible";
  public static string Text27;
  public static string Text28;
  public static string Text29;
  public static string Text30 = "BooleanConverter";
  public static string Text31;
  public static string Text32 = "{0:0.0#}%";
  public static string Text33;
}
