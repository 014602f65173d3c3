/*
 * Returns itself as the formatter only when an ICustomFormatter is requested, and null for any
 * other format type.
 */
using System;

namespace Seldevik
{

    public partial class BooleanFormatProvider : System.IFormatProvider, System.ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
                return this;
            else
                return null;
        }
    }
}
