/*
 * Shows a Uri as text. A file Uri becomes just its file name, and any other Uri is shown in full.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    [ValueConversion(typeof(Uri), typeof(string))]
    public class UriToStringConverter : Markup.MarkupExtension<UriToStringConverter>, IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Uri uri)
                return uri.IsFile
                    ? Path.GetFileName(uri.LocalPath)
                    : uri.ToString();

            // Values that are not a Uri, null included, give UnsetValue, so the binding falls
            // back.
            return DependencyProperty.UnsetValue;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            DependencyProperty.UnsetValue;
    }
}
