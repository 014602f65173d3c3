/*
 * Exports a file type named "rul" for ".dxf" files. It builds a pattern design by first
 * classifying the DXF file to choose reader settings, then creating a reader from them. That
 * reader reads the DXF together with a separate rule file.
 */
using System;
using System.ComponentModel.Composition;
using Seldevik.Addins;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.RUL
{
  [Export(typeof(IFileType))]
  public class RulFileType: IFileType, ICreateRulPatternDesign
  {
    #region IFileType Members

    public string Name
    {
      get
      {
        return "rul";
      }
    }

    public bool IsAvailable
    {
      get
      {
        return true;
      }
    }

    public string[] Extensions
    {
      get
      {
        // Only the DXF extension is listed; the rule file path is passed to Create separately.
        return new string[] { ".dxf", };
      }
    }
    #endregion
    #region Public methods

    public PatternDesign Create(string fileName, string ruleFileName)
    {
      try
      {
        DxfClassifier classifier = new DxfClassifier();
        var settings = classifier.GetDxfReaderSettings(fileName);
        DxfReader dxfReader = DxfReader.Create(settings);
        return dxfReader.Read(fileName, ruleFileName);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    #endregion
  }
}
