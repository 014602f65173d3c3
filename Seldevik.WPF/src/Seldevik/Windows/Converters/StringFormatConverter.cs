/*
 * Formats bound values into text, using the converter parameter as a composite format string. The
 * single-value path formats one value. The multi-value path passes the whole array, so a parameter
 * such as "{1} of {0}" indexes into the bound values. Neither ConvertBack converts anything; each
 * one only traces an error.
 */
using Seldevik.Windows.Markup;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    /// <summary>
    ///     Converts the binding source value into a string object using the format specified
    ///     in the converter parameter of <see cref="M:System.Windows.Data.IValueConverter.Convert(System.Object,System.Type,System.Object,System.Globalization.CultureInfo)" />
    ///     or <see cref="M:System.Windows.Data.IMultiValueConverter.Convert(System.Object[],System.Type,System.Object,System.Globalization.CultureInfo)" />.
    ///     The target type object should always be <see cref="T:System.String" />.
    /// </summary>
    [ValueConversion(typeof(object), typeof(string))]
    public class StringFormatConverter
        : MarkupExtension<StringFormatConverter>, IValueConverter, IMultiValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A non-string or empty parameter falls back to "{0}", which gives the value's plain
            // text, or an empty string for null.
            if (parameter is not string stringFormat || string.IsNullOrEmpty(stringFormat))
                return string.Format("{0}", value);

            // Unlike the multi-value path, a malformed format here throws FormatException to the
            // caller.
            return string.Format(stringFormat, value);
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Trace.TraceError("StringFormatConverter ConvertBack is not supported.");
            return DependencyProperty.UnsetValue;
        }

        /// <inheritdoc />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var formatBuilder = new StringBuilder();
                var parameterString = parameter?.ToString();
                var hasOriginalFormat = !string.IsNullOrEmpty(parameterString);

                // Without a parameter, one " {i}" placeholder is built per value, so the values a,
                // b and c give the format " {0} {1} {2}" and the text " a b c", with a leading
                // space.
                if (hasOriginalFormat)
                {
                    // original format with manual index
                    formatBuilder.Append(parameterString);
                }
                else
                {
                    // generate new format with auto indexes based on values count
                    for (var i = 0; i < values.Count(); i++)
                        formatBuilder.Append(" {" + i + "}");
                }

                var format = formatBuilder.ToString();
                // The array fills the format's indexes in order. An index beyond its length throws
                // FormatException, which the catch turns into UnsetValue.
                return string.Format(format, values);
            }
            catch (Exception exception)
            {
                // Only the exception message is logged, in the second placeholder.
                Trace.TraceError("StringFormatConverter format error using {0} with values:{1}", parameter,
                    exception.Message);
                // UnsetValue lets the binding use its fallback value instead of showing partial
                // text.
                return DependencyProperty.UnsetValue;
            }
        }

        /// <inheritdoc />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            CultureInfo culture)
        {
            Trace.TraceError("StringFormatConverter ConvertBack is not supported.");
            return null;
        }
    }
}
