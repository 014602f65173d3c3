/*
 * Loads a CAD model, using the DWG reader when the extension is ".dwg" in any letter case and the
 * DXF reader otherwise.
 */
using System.IO;
using WW.Cad.IO;
using WW.Cad.Model;

namespace Seldevik.PGM.DXF
{
	public class DxfModelReader
	{
		public DxfModel Read(string fileName)
		{
			string fileExtension = default(string);
			fileExtension = Path.GetExtension(fileName).ToLower();
			bool isBinary = false;
			isBinary = fileExtension == ".dwg";
			if (isBinary)
				return DwgReader.Read(fileName);
			return WW.Cad.IO.DxfReader.Read(fileName);
		}
	}
}
