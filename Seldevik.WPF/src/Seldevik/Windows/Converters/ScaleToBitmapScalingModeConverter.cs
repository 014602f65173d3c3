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
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is double scale
                ? (scale > 1.0 ? BitmapScalingMode.NearestNeighbor : BitmapScalingMode.HighQuality)
                : DependencyProperty.UnsetValue;

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            DependencyProperty.UnsetValue;
    }
}
