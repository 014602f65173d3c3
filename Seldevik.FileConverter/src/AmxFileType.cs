/*
 * Exports, through MEF, the .amx file type so the host can render a file as a WPF drawing or build
 * a pattern design from it. Read loads the file with MyuReader, turns every position of every part
 * into a geometry, scales the result and gives it a pen taken from resources. Create loads the
 * same file on its own and hands it to AmxToDxf. The two methods share no state.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using Seldevik.Addins;
using Seldevik.AlphaMyu;
using Seldevik.PGM.Models;
using Seldevik.IO;

namespace Seldevik.FileConverter
{
    /// <summary>
    /// AlphaMyu形式のファイルの入出力処理を提供するクラスです。
    /// </summary>
    [Export(typeof(IFileType))]
    public class AmxFileType : IFileType, IReader<System.Windows.Media.Drawing>, ICreatePatternDesign
    {
        /// <summary>
        /// 入出力するファイルの種類名を取得します。
        /// </summary>
        public string Name
        {
            get
            {
                return "MY-AlphaMyu";
            }
        }

        /// <summary>
        /// 入出力可能かどうかを判定する値を取得します。
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// 入出力するファイルの拡張子を取得します。
        /// </summary>
        public string Extension
        {
            get
            {
                return ".amx";
            }
        }

        /// <summary>
        /// 入出力するファイルの拡張子を取得します。
        /// </summary>
        public string[] Extensions
        {
            get
            {
                // Holds the same single extension that Extension returns.
                string[] exts = new string[1];
                exts[0] = ".amx";
                return exts;
            }
        }

        /// <summary>
        /// ファイルを開くダイアログに対するフィルタを取得します。
        /// </summary>
        public string OpenFileFilter
        {
            get
            {
                return "*.amx;";
            }
        }

        /// <summary>
        /// ファイルを開いて<see cref="Drawing"/>を取得します。
        /// </summary>
        /// <param name="fileName">読み込むファイルのパス。</param>
        /// <returns>読み込んだ<see cref="Drawing"/>。</returns>
        System.Windows.Media.Drawing IReader<System.Windows.Media.Drawing>.Read(string fileName)
        {
            var draw = new GeometryDrawing();
            var geometory = new GeometryGroup();
            // Read is an explicit interface member, so callers reach it only through
            // IReader<Drawing>.
            foreach (MyuPart part in MyuReader.Load(fileName).Parts)
            {
                foreach (MyuPos pos in part.Poss)
                {
                    // Each position adds one child geometry in part order; a file with no parts
                    // gives an empty group.
                    geometory.Children.Add(MyuGeometryBuilder.GetGeometry(pos));
                }
            }

            var scale = UnitConvert.MMToDIP(1);
            // The pen is set by resource key, not as a fixed pen, so it resolves from the
            // "DrawPen" resource wherever the drawing is placed.
            draw.SetValue(GeometryDrawing.PenProperty, new DynamicResourceExtension("DrawPen").ProvideValue(null));
            geometory.Transform = new ScaleTransform(scale, scale);
            draw.Geometry = geometory.ToStreamGeometry();

            return draw;
        }

        /// <summary>
        /// 型紙データを新規作成します。
        /// </summary>
        /// <param name="fileName">読み込むファイル名。</param>
        /// <param name="ruleFileName">読み込む作図ルール</param>
        /// <returns>新規作成した<see cref="PatternDesign"/>。</returns>
        public PatternDesign Create(string fileName, string ruleFileName)
        {
            using (var tempDxfFile = TempFile.Create(".dxf"))
            {
                // The result is returned inside the using block, so the temporary file is disposed
                // only after conversion ends.
                return AmxToDxf.Amx2Dxf(MyuReader.Load(fileName));
            }
        }
    }
}
