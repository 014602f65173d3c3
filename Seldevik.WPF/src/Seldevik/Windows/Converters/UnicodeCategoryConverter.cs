using System;
using System.Globalization;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    /// <summary>
    ///     Converts a character to its category for <see cref="P:System.Windows.Controls.TextBox.TextChanged" /> event.
    /// </summary>
    public class UnicodeCategoryConverter : Markup.MarkupExtension<UnicodeCategoryConverter>, IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string { Length: > 0 } text
                ? char.GetUnicodeCategory(text, 0)
                : Binding.DoNothing;

        /// <inheritdoc />
        /// <exception cref="T:System.NotSupportedException">This method is not supported.</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
