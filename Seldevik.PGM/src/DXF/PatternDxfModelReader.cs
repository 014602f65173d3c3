/*
 * Reads a DXF through WW.Cad into a DxfModel, then converts that model to a PatternDesign;
 * ruleFileName is not used.
 */
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;

using Seldevik.PGM.Models;

namespace Seldevik.PGM.DXF
{
    public class PatternDxfModelReader : DxfReader
    {
		protected override PatternDesign ReadDesign(string fileName, string ruleFileName)
        {
			DxfModel dxfModel = WW.Cad.IO.DxfReader.Read(fileName);

			DxfPatternConverter converter = new DxfPatternConverter();
			PatternDesign pattern = converter.ConvertModel(dxfModel);
			
			return pattern;
        }
    }
}
