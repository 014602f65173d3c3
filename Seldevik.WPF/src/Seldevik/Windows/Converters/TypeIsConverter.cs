/*
 * Reports whether the bound value is an instance of the Type given as the converter parameter,
 * counting derived types and implemented interfaces.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    [ValueConversion(typeof(object), typeof(bool))]
    public class TypeIsConverter : Markup.MarkupExtension<TypeIsConverter>, IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value and a parameter that is not a Type both give false rather than an
            // error.
            if (value is null)
                return false;

            if (parameter is not Type type)
                return false;

            // A Button checked against Control gives true, since a base class matches.
            return type.IsAssignableFrom(value.GetType());
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            DependencyProperty.UnsetValue;
    }
}
