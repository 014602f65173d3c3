using System.IO;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Tells which kind of DXF a file is, so DxfReader.Create picks its reader.
	/// </summary>
	public class DxfClassifier
	{
		/// <summary>
		/// A file with a section named as PatternTiipWriter names its information section is TIIP; one
		/// whose texts name AAMA or ASTM is an ASTM/AAMA pattern; otherwise one with an AutoCAD version
		/// header is an AutoCAD drawing; any other file is read as AAMA.
		/// </summary>
		public DxfReaderSettings GetDxfReaderSettings(string fileName)
		{
			bool isTiip = false;
			bool isAama = false;
			bool isAutoCad = false;

			using (StreamReader streamReader = new StreamReader(fileName, System.Text.Encoding.Default))
			{
				DxfTokenizer tokenizer = new DxfTokenizer(streamReader, fileName);
				while (!isTiip && !isAama && tokenizer.MoveNext())
				{
					string value = tokenizer.Current.ReadString();
					if (tokenizer.Current.Code == 2 && tokenizer.Current.Value == StringTable.LookupString(25180))
						isTiip = true;
					else if (tokenizer.Current.Code == 9 && value == "$ACADVER")
						isAutoCad = true;
					else if ((tokenizer.Current.Code == 1 || tokenizer.Current.Code == 999) && (value.Contains("AAMA") || value.Contains("ASTM")))
						isAama = true;
				}
			}

			DxfReaderSettings settings = new DxfReaderSettings();
			if (isTiip)
				settings.DxfFormat = DxfFileFormat.Pds2006;
			else if (isAama)
				settings.DxfFormat = DxfFileFormat.Astm;
			else if (isAutoCad)
				settings.DxfFormat = DxfFileFormat.DefaultAutoCad;
			else
				settings.DxfFormat = DxfFileFormat.Aama;
			return settings;
		}
	}
}
