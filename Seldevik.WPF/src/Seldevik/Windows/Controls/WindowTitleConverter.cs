/*
 * Converts a bound value into window title text, optionally combined with the converter parameter
 * through the WindowTitleFormat resource string. It works one way only, because ConvertBack always
 * yields UnsetValue.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using Seldevik.Windows.Markup;

namespace Seldevik.Windows.Controls
{
    public sealed class WindowTitleConverter : MarkupExtension<WindowTitleConverter>, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var Param = parameter as string;
            var Content = GetValue(value);

            // With both a parameter and content, the formatted string is returned; with only the
            // parameter, the parameter alone; with only content, the content; with neither,
            // UnsetValue, so the binding falls back.
            if (Param != null)
            {
                if (Content != null)
                {
                    return string.Format(Converters.Properties.Resources.WindowTitleFormat, Content, Param);
                }
                return Param;
            }

            if (Content != null)
            {
                return Content;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }


        private static string GetValue(object value)
        {
            var Str = value as string;

            if (Str != null)
            {
                return Str;
            }

            var Uri = value as Uri;

            if (Uri != null)
            {
                if (Uri.IsAbsoluteUri && Uri.IsFile)
                {
                    return Path.GetFileName(Uri.LocalPath);
                }

                return Uri.ToReadableString();
            }

            if (value != null)
            {
                return value.ToString();
            }
            return null;
        }
    }
}
