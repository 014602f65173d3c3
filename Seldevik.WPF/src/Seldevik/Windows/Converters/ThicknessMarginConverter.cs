/*
 * Turns a Thickness into a negative margin one third its size on each side, so a thickness of 6 on
 * every edge becomes a margin of -2 on every edge.
 */
using Seldevik.Windows.Markup;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    [Localizability(LocalizationCategory.NeverLocalize)]
    public sealed class ThicknessMarginConverter : MarkupExtension<ThicknessMarginConverter>, IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value yields a null result; a non-null value that is not a Thickness throws
            // InvalidCastException here.
            var thickness = (Thickness?)value;
            return thickness.HasValue
                ? new Thickness(-thickness.Value.Left / 3, -thickness.Value.Top / 3, -thickness.Value.Right / 3, -thickness.Value.Bottom / 3)
                : null;
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
