using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    [ValueConversion(typeof(object), typeof(string))]
    public class TypeNameConverter : Markup.MarkupExtension<TypeNameConverter>, IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is { }
                ? value.GetType().Name
                : DependencyProperty.UnsetValue;

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            DependencyProperty.UnsetValue;
    }
}
