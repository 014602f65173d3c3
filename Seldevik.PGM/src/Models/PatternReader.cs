/*
 * Loads a pattern design from disk and picks the loader by the file's extension, compared in lower
 * case so that .XAML and .Dxf also match. XAML files are deserialized straight into a
 * PatternDesign through XamlReader. DXF files go through the AAMA reader with the given rule file,
 * and the result is tagged with the DXF format. Any other extension throws NotSupportedException.
 */
using System;
using System.IO;
using System.Windows.Markup;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Extensibility;
using Seldevik.PGM.Models;
using WW.Cad.Model;
using WW.Cad.Drawing;

namespace Seldevik.PGM.Models
{
    /// <summary>
    /// PGM形式のファイルのリーダを提供します。
    /// </summary>
    public static class PatternReader
    {
        /// <summary>
        /// ファイルからパターンデザインを取得します。
        /// </summary>
        /// <param name="fileName"> ファイル名を指定します。 </param>
        /// <param name="ruleFileName"> モデルを作成する際の工程ルールファイル名を指定します。 </param>
        /// <param name="lineFeedOption"> モデルを作成する際のポイント解析のオプションを指定します。 </param>
        /// <returns> パターンデザインを返します。 </returns>
        public static PatternDesign Load(string fileName, string ruleFileName, LineFeedOption lineFeedOption = LineFeedOption.ALL)
        {
            string extension = Path.GetExtension(fileName).ToLower();
            if (extension == ".xaml")
            {
                using (var stream = File.OpenRead(fileName))
                {
                    // The cast throws if the XAML root is not a PatternDesign; the using block
                    // closes the stream once the method returns.
                    return (PatternDesign)XamlReader.Load(stream);
                }
            }
            else if(extension == ".dxf")
            {
                PatternDesign patternDesign;
                PatternAamaReader dxfReader = new PatternAamaReader();
                DxfClassifier classifier = new DxfClassifier();
                DxfReaderSettings dxfSettings = classifier.GetDxfReaderSettings(fileName);

                // The rule file name is passed on to the reader to build the model, and Format is
                // set afterward so callers can tell which loader produced the design.
                patternDesign = dxfReader.Read(fileName, ruleFileName);
                patternDesign.Format = "DXF";
                return patternDesign;
            }
            else
            {
                throw new NotSupportedException();
            }
        }
    }
}
