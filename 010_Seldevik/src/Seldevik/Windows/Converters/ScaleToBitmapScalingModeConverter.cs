using Seldevik.Windows.Markup;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Seldevik.Windows.Converters
{
    /// <inheritdoc />
    [ValueConversion(typeof(double), typeof(BitmapScalingMode))]
    public class ScaleToBitmapScalingModeConverter : MarkupExtension<ScaleToBitmapScalingModeConverter>, IValueConverter
    {
        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            DependencyProperty.UnsetValue;
    }
}
