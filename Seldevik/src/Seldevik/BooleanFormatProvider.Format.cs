using System;

namespace Seldevik
{
    public partial class BooleanFormatProvider
    {
        /// <summary>
        /// A bool formatted with "TrueText;FalseText" gives the matching text; everything else is
        /// formatted as usual.
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is bool value && format != null)
            {
                string[] parts = format.Split(';');
                if (parts.Length == 2)
                    return value ? parts[0] : parts[1];
            }
            if (arg is IFormattable formattable)
                return formattable.ToString(format, System.Globalization.CultureInfo.CurrentCulture);
            return arg == null ? string.Empty : arg.ToString();
        }
    }
}
