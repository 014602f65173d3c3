/*
 * Registers the mybp format with MEF as an IFileType, with its name, extension and open-dialog
 * filter. The class turns such a file into either a WPF drawing or a PatternDesign. Read loads the
 * file directly through MyuReader and collects one geometry for each entry in every part's Poss.
 * Create first converts the file to an intermediate .amx file with MyuConvert, loads that file
 * back with MyuReader, deletes it, and hands the loaded design to AmxToDxf.
 */
#region -> using...

using System;
using System.IO;

using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

using Seldevik.Addins;
using Seldevik.IO;
using Seldevik.PGM.Models;
using Seldevik.MyuConvert;

using Seldevik.AlphaMyu;

#endregion <- using...

namespace Seldevik.FileConverter
{
    #region -> MybpFileType

    /// <summary>
    /// The Export attribute lets a MEF container find this class as an IFileType without a direct
    /// reference to it.
    /// </summary>
    [Export(typeof(IFileType))]
    public class MybpFileType : IFileType, IReader<System.Windows.Media.Drawing>, ICreatePatternDesign
    {
        #region -> property...

        public string Name
        {
            get
            {
                return "mybp";
            }
        }

        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }

        public string Extension
        {
            get
            {
                return ".mybp";
            }
        }

        public string[] Extensions
        {
            get
            {
                return new string[] { ".mybp" };
            }
        }

        public string OpenFileFilter
        {
            get
            {
                return "設計OLE2ファイル(*.mybp)|*.mybp";
            }
        }
        #endregion <- property...

        #region -> IReader

        /// <summary>
        /// Explicit interface implementation: callers reach Read only through an
        /// IReader&lt;Drawing&gt; reference, not through a MybpFileType variable.
        /// </summary>
        System.Windows.Media.Drawing IReader<System.Windows.Media.Drawing>.Read(string path)
        {
            string style = "DrawPen";

            GeometryDrawing d = new GeometryDrawing();

            GeometryGroup gg = new GeometryGroup();

            foreach (var part in MyuReader.Load(path).Parts)
            {
                foreach (var pos in part.Poss)
                {
                    gg.Children.Add(MyuGeometryBuilder.GetGeometry(pos));
                }
            }

            // u is the number of device-independent pixels in one millimetre. Scaling the group by
            // u on both axes keeps the geometry in millimetre coordinates, so a point at (10, 5)
            // is drawn at (10u, 5u).
            double u = UnitConvert.MMToDIP(1);

            gg.Transform = new ScaleTransform(u, u);
            d.Geometry = gg.ToStreamGeometry();
            // The pen is looked up by the resource key "DrawPen" at call time, so the stroke follows
            // whatever resource that key resolves to.
            d.SetValue(GeometryDrawing.PenProperty, new DynamicResourceExtension(style).ProvideValue(null));
            return d;
        }
        #endregion <- IRead

        #region -> ICreatePatternDesign

        public PatternDesign Create(string fileName, string ruleFileName)
        {
            // GetTempPath ends with a separator, so an input of shirt.mybp gives <temp>shirt.amx;
            // two inputs with the same base name map to the same intermediate path.
            String paxFile2 = Path.GetTempPath() + Path.GetFileNameWithoutExtension(fileName) + ".amx";
            // The TempFile here only supplies a directory, which is passed as the converter's
            // third argument.
            using (TempFile amx = TempFile.Create(".amx"))
            {
                MyuConvert.MyuConvert.Mybp2Amx(fileName,paxFile2, Path.GetDirectoryName(amx.FullPath));
                MyuDesign myuDesign = MyuReader.Load(paxFile2, fileName);
                // The intermediate file is removed once it has been loaded, so Amx2Dxf works only
                // from the in-memory MyuDesign.
                File.Delete(paxFile2);
                return AmxToDxf.Amx2Dxf(myuDesign);
            }
        }
        #endregion <- ICreatePatternDesign
    }
    #endregion <- MybpFileType

}
