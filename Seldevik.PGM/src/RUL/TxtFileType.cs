/*
 * Exports itself through MEF as an IFileType named "RUL File" for the .rul extension, always
 * reporting itself available. Create classifies the given DXF file to get reader settings, builds
 * a matching DxfReader and reads the design together with the rule file.
 */
using Seldevik.PGM.Models;
using Seldevik.PGM.DXF;
using System.ComponentModel.Composition;
using Seldevik.Addins;
using System.Windows;
using Seldevik.PGM.Extensibility;

namespace Seldevik.PGM.RUL
{
    [Export(typeof(IFileType))]
    public class TxtFileType : IFileType, ICreateRulPatternDesign
    {
        public string Name
        {
            get { return "RUL File"; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public string[] Extensions
        {
            get { return new string[] { ".rul" }; }
        }

        public PatternDesign Create(string fileName, string ruleFileName)
        {
            DxfClassifier dxfFileObject = new DxfClassifier();
            DxfReaderSettings settings = dxfFileObject.GetDxfReaderSettings(fileName);
            DxfReader reader = DxfReader.Create(settings);
            return reader.Read(fileName, ruleFileName);
        }
    }
}
