using Seldevik.Windows.Markup;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    public class SameVisibleMultiConverter : MarkupExtension<SameVisibleMultiConverter>, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but exactly two values leaves the target unchanged. The pair is compared by
            // value, and a mismatch gives Hidden, which keeps the element's layout space.
            return values is not { Length: 2 }
                ? Binding.DoNothing
                : Equals(values[0], values[1])
                    ? Visibility.Visible
                    : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
