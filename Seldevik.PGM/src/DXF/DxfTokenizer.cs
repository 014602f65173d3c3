using System;
using System.Globalization;
using System.IO;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Reads an ASCII DXF text as its group code / value pairs: a code line, then a value line.
	/// </summary>
	public class DxfTokenizer
	{
		private readonly StreamReader reader;
		private readonly string fileName;
		private int lineNumber;

		public DxfTokenizer(StreamReader reader, string fileName)
		{
			this.reader = reader;
			this.fileName = fileName;
		}

		public CodeValuePair Current { get; private set; }

		/// <summary>
		/// Moves to the next pair; false at the end of the text, where Current keeps the last pair. A code
		/// line that is not a whole number throws FormatException naming the file and line.
		/// </summary>
		public bool MoveNext()
		{
			string codeLine = reader.ReadLine();
			while (codeLine != null && codeLine.Trim().Length == 0)
			{
				lineNumber++;
				codeLine = reader.ReadLine();
			}
			if (codeLine == null)
				return false;
			lineNumber++;

			int code;
			if (!int.TryParse(codeLine.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out code))
				throw new FormatException(string.Format("{0}({1}): '{2}' is not a DXF group code.", fileName, lineNumber, codeLine.Trim()));

			string value = reader.ReadLine();
			if (value == null)
				return false;
			lineNumber++;

			Current = new CodeValuePair(code, value);
			return true;
		}
	}
}
