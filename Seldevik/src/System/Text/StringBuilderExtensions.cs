/*
 * Adds AppendFormatLine overloads to StringBuilder. Each one formats its arguments into the
 * builder, then appends a line terminator and returns the same builder so that calls can be
 * chained.
 */
using System;
using System.Text;
using Seldevik;

namespace System.Text
{
	public static class StringBuilderExtensions
	{
		public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, object arg0)
		{
			builder.AppendFormat(format, arg0);
			// The terminator is Environment.NewLine, added after the formatted text.
			return builder.AppendLine();
		}

		public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, params object[] args)
		{
			// Passing CurrentCulture explicitly matches the provider-less overloads, which also
			// format with the current culture.
			builder.AppendFormat(Globalization.CultureInfo.CurrentCulture, format, args);
			return builder.AppendLine();
		}

		public static StringBuilder AppendFormatLine(this StringBuilder builder, IFormatProvider provider, string format, params object[] args)
		{
			builder.AppendFormat(provider, format, args);
			return builder.AppendLine();
		}

		public static StringBuilder AppendFormatLine(this StringBuilder builder, string format, object arg0, object arg1)
		{
			builder.AppendFormat(format, arg0, arg1);
			return builder.AppendLine();
		}
	}
}
