/*
 * Holds one DXF group code with its raw text value, as the classifier reads them from the
 * tokenizer; ReadString gives a normalized value for comparison.
 */
using System;
using System.Diagnostics;

namespace Seldevik.PGM.DXF
{
	public class CodeValuePair
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int code;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string value;

		public CodeValuePair(int code, string value)
		{
			Code = code;
			Value = value;
		}

		public int Code
		{
			get { return code; }
			set { code = value; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public string ReadString()
		{
			bool isValueNull = Value == null;
			if (isValueNull)
				return null;

			// Trims, upper-cases and drops every asterisk, so " *astm" reads as "ASTM"; a null
			// value returns null.
			return Value.Trim().ToUpper().Replace("*", "");
		}

		public override string ToString()
		{
			string result = default(string);
			result = string.Format("{0}: {1}", Code, Value);
			return result;
		}
	}
}
