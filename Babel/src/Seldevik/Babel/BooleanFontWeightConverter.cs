/*
 * WPF converter, usable directly as a markup extension, that turns a boolean into a font weight.
 * True gives ExtraBold; false or null gives Normal. Conversion is one-way only.
 */
using Seldevik.Windows.Markup;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Seldevik.Babel {
    public class BooleanFontWeightConverter : MarkupExtension<BooleanFontWeightConverter>, IValueConverter {

        private FontWeight b = FontWeights.ExtraBold;

        private FontWeight Bold {
            get => b;
            set {
                if(b != value)
                    b = value;
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            switch(value) {
                case null:
                    break;
                default:
                    // A non-null value that is not a bool makes this cast throw.
                    if((bool)value)
                        return Bold;
                    break;
            }
            return FontWeights.Normal;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
