/*
 * Turns tilde-marked text into display text and splits it into pieces. Decode converts line feeds
 * into CRLF pairs under tilde escape rules. RowDecode splits that output into rows at each CRLF.
 * The two VerticalDecode overloads break text into single UTF-16 characters; the MyuText overload
 * copies the source's layout properties onto each piece.
 */
using Seldevik.Plotting;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Seldevik.AlphaMyu
{
	public static class MyuTextDecoder
	{
		public static string Decode(string text)
		{
			char[] textArray = text.ToCharArray();
			int pos = 0;
			int len = textArray.Count();
			bool cutFlag = false;
			var ret = new List<char>();
			bool nextCutFlag = false;

			while (pos < len)
			{
				// cutFlag false means this character opens a line. A '~' here sets nextCutFlag;
				// after that, bare line feeds pass through unchanged and only "~\n" ends the line
				// as CRLF. So "~a\nb~\nc" gives "a\nb\r\nc".
				if (cutFlag is false)
				{
					if (textArray[pos] is '~')
					{
						nextCutFlag = true;
					}
					else
					{
						if (textArray[pos] is '\n' && nextCutFlag is false)
						{
							ret.Add('\r');
							ret.Add('\n');
						}
						else
						{
							ret.Add(textArray[pos]);
						}
					}
					cutFlag = true;
					pos++;
					continue;
				}

				// Pair checks need a following character; "~~" emits a single tilde.
				if (pos + 1 < len)
				{
					if (textArray[pos] is '~' && textArray[pos + 1] is '~')
					{
						ret.Add(textArray[pos]);
						pos += 2;
						continue;
					}
					if (textArray[pos] is '\n' && nextCutFlag is false)
					{
						ret.Add('\r');
						ret.Add('\n');
						cutFlag = false;
						pos++;
						continue;
					}
					if (textArray[pos] is '~' && textArray[pos + 1] is '\n')
					{
						ret.Add('\r');
						ret.Add('\n');
						nextCutFlag = false;
						cutFlag = false;
						pos += 2;
						continue;
					}
					ret.Add(textArray[pos]);
					pos++;
					continue;
				}
				// The final character is kept as it is, except a lone '~', which is dropped.
				if (textArray[pos] is '~')
				{
					pos++;
					continue;
				}
				ret.Add(textArray[pos]);
				pos++;
			}

			return new string(ret.ToArray());
		}

		public static List<string> RowDecode(string text)
		{
			var ret = new List<string>();
			var opts = new List<char>();
			int pos = 0;
			int endPos = text.Count() - 1;

			// Splits on CRLF, so "a\r\nb" yields "a" and "b". A trailing CRLF adds no empty row,
			// and empty input returns an empty list.
			while (pos < text.Count())
			{
				if (pos == endPos)
				{
					opts.Add(text[pos]);
					ret.Add(new string(opts.ToArray()));
				}
				else if (text[pos] is '\r' && text[pos + 1] is '\n')
				{
					ret.Add(new string(opts.ToArray()));
					pos++;
					opts.Clear();
				}
				else
				{
					opts.Add(text[pos]);
				}
				pos++;
			}

			return ret;
		}

		public static List<string> VerticalDecode(string text)
		{
			var ret = new List<string>();
			string decoded = text;
			for (int pos = 0; pos < decoded.Length; pos++)
			{
				char indexChar = decoded[pos];
				ret.Add(indexChar.ToString());
			}

			return ret;
		}
		/// <summary>
		/// Each clone keeps the source's X, Y and pitch values unchanged, so this method does not
		/// advance per-character positions.
		/// </summary>
		public static List<MyuText> VerticalDecode(MyuText myuText)
		{
			var ret = new List<MyuText>();
			string decoded = myuText.Text;
			for (int pos = 0; pos < decoded.Length; pos++)
			{
				char indexChar = decoded[pos];
				var text = new MyuText();
				text.X = myuText.X;
				text.PitchRow = myuText.PitchRow;
				text.Pitch = myuText.Pitch;
				text.Y = myuText.Y;
				text.Height = myuText.Height;
				text.X1 = myuText.X1;
				text.Y1 = myuText.Y1;
				text.X2 = myuText.X2;
				text.Y2 = myuText.Y2;
				text.HOrigin = myuText.HOrigin;
				text.VOrigin = myuText.VOrigin;
				text.BaseAngle = myuText.BaseAngle;
				text.SlantAngle = myuText.SlantAngle;
				text.ID = myuText.ID;
				text.Text = indexChar.ToString();
				text.Color = myuText.Color;
				text.Locale = myuText.Locale;
				text.Font = myuText.Font;
				text.IsVertical = myuText.IsVertical;
				text.IsInfo = myuText.IsInfo;
				ret.Add(text);
			}

			return ret;
		}
	}
}
