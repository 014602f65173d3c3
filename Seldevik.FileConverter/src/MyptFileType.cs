/*
 * Registers mypt pattern files with MEF and handles them the same way as the mybp type. Read
 * builds a WPF drawing from MyuReader's parts, scaled from millimetres to screen units. Create
 * goes through an intermediate .amx file made by MyuConvert.Mypt2Amx before AmxToDxf produces the
 * PatternDesign. The file also holds MyptToAmx, a static wrapper that runs the external
 * pax2amx.exe with no visible window and blocks until it exits. The folder argument for that
 * executable lives in a static field that every call shares: the three-argument ConvertFile
 * overwrites it, and the two-argument overload replaces the default "D2A" with an absolute path
 * and keeps that result.
 */
#region -> using...

using System;
using System.IO;
using System.Diagnostics;

using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Markup;

using Seldevik.Addins;
using Seldevik.PGM.Models;
using Seldevik.IO;
using Seldevik.MyuConvert;

using Seldevik.AlphaMyu;

#endregion <- using...

namespace Seldevik.FileConverter
{
    #region -> MyptFileType

    [Export(typeof(IFileType))]
    public class MyptFileType : IFileType, IReader<System.Windows.Media.Drawing>, ICreatePatternDesign
    {
        /// <summary>
        /// PGM パターンの単位。AmxToDxf が変換後の PatternDesign.Units に入れる値です。
        /// </summary>
        public static class PGMPattern
        {
            public enum Unit
            {
                millimeter,
            }
        }

        #region -> property...

        public string Name
        {
            get
            {
                return "mypt";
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
                return ".mypt";
            }
        }

        public string[] Extensions
        {
            get
            {
                return new string[] { ".mypt" };
            }
        }

        public string OpenFileFilter
        {
            get
            {
                return "パタンファイル(*.mypt)|*.mypt";
            }
        }
        #endregion <- property...

        #region -> IReader

        /// <summary>
        /// Geometry is gathered part by part in file order; a file with no parts gives a drawing
        /// whose group has no children.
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

            // u is the DIP count for one millimetre, so the uniform scale maps millimetre
            // coordinates to screen units.
            double u = UnitConvert.MMToDIP(1);

            gg.Transform = new ScaleTransform(u, u);
            d.Geometry = gg.ToStreamGeometry();
            // The pen is resolved dynamically from the resource key "DrawPen", so the stroke comes
            // from whatever resource that key resolves to.
            d.SetValue(GeometryDrawing.PenProperty, new DynamicResourceExtension(style).ProvideValue(null));
            return d;
        }
        #endregion <- IRead

        #region -> ICreatePatternDesign

        public PatternDesign Create(string fileName, string ruleFileName)
        {
            // For an input of a.mypt this yields <temp>a.amx; inputs with the same base name share
            // one intermediate path.
            String paxFile2 = Path.GetTempPath() + Path.GetFileNameWithoutExtension(fileName) + ".amx";
            using (TempFile amx = TempFile.Create(".amx"))
            {
                // Mypt2Amx writes paxFile2, and the directory of the TempFile is passed as its
                // third argument.
                MyuConvert.MyuConvert.Mypt2Amx(fileName,paxFile2, Path.GetDirectoryName(amx.FullPath));
                MyuDesign myuDesign = MyuReader.Load(paxFile2, fileName);
                File.Delete(paxFile2);
                return AmxToDxf.Amx2Dxf(myuDesign);
            }
        }
        #endregion <- ICreatePatternDesign
    }
    #endregion <- MyptFileType

    /// <summary>
    /// Every ConvertFile call starts a separate converter process and waits for it to finish before
    /// returning.
    /// </summary>
    public static class MyptToAmx
    {
        #region -> const

        /// <summary>
        /// This is a relative path, and no folder is prefixed to it before the process starts.
        /// </summary>
        private const string Location = "PAX2AMX\\pax2amx.exe";
        /// <summary>
        /// argDir and argNo feed only ConvertDir's argument string; ConvertFile writes FILE and
        /// Null inline.
        /// </summary>
        private const string argFile = "FILE";
        private const string argDir = "DIR";
        private const string argNo = "Null";

        #endregion <- const

        #region -> private

        /// <summary>
        /// This value is shared by all calls and starts as "D2A". For example, with the entry
        /// assembly at C:\App\app.exe, the first two-argument ConvertFile rewrites it to C:\App\D2A
        /// and keeps that value.
        /// </summary>
        private static string Wspa3Dir = "D2A";

        #endregion <- private

        #region -> public

        /// <summary>
        /// マイパタ「pax」ファイルをマイユー「amx」ファイルに変換
        /// </summary>
        /// <param name="paxFile">入力ファイル名称</param>
        /// <param name="amxFile">出力ファイル名称</param>
        /// <param name="wspa3Dir">pax2amx.exeに渡すフォルダの場所</param>
        public static void ConvertFile(string paxFile, string amxFile, string wspa3Dir)
        {
            // Overwriting the shared field affects later calls, ConvertDir included. A value that
            // is exactly "D2A" is still rewritten under the entry-assembly folder by the next
            // overload.
            Wspa3Dir = wspa3Dir;
            ConvertFile(paxFile, amxFile);
        }

        /// <summary>
        /// マイパタ「pax」ファイルをマイユー「amx」ファイルに変換
        /// </summary>
        /// <param name="paxFile">入力ファイル名称</param>
        /// <param name="amxFile">出力ファイル名称</param>
        public static void ConvertFile(String paxFile, String amxFile)
        {
            // The entry-assembly folder is prefixed only when the stored value is still the default
            // "D2A"; any other value is passed as given.
            if (Wspa3Dir.CompareTo("D2A") == 0)
            {
                Wspa3Dir = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), Wspa3Dir);
            }

            // GetTempFileName creates an empty uniquely named file and returns its path; that path
            // is the converter's last argument.
            string workDir = System.IO.Path.GetTempFileName();

            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();

            processStartInfo.FileName = Location;
            // Positional arguments in this order: mode FILE, input, output, folder, Null, work
            // path. Paths are quoted, so a path containing spaces stays a single
            // argument.
            processStartInfo.Arguments = string.Format(@"FILE ""{0}"" ""{1}"" ""{2}"" Null ""{3}"" ", paxFile, amxFile, Wspa3Dir, workDir);
            // CreateNoWindow takes effect only when UseShellExecute is false, so the two settings
            // work together to keep the console hidden.
            processStartInfo.UseShellExecute = false;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processStartInfo.CreateNoWindow = true;


            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo))
            {
                // Blocks the calling thread until the converter exits, with no time limit.
                process.WaitForExit();
                // A non-zero exit code only shows an error box; the method returns normally either
                // way, so callers cannot tell from it whether the output file exists.
                if (process.ExitCode != 0)
                {
                    System.Windows.MessageBox.Show("ファイル変換コマンドの実行に失敗しました。", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// マイパタ「pax」フォルダをマイユー「amx」フォルダに変換
        /// </summary>
        /// <param name="paxDir">入力フォルダ名称</param>
        /// <param name="amxDir">出力フォルダ名称</param>
        public static void ConvertDir(string paxDir, string amxDir)
        {
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();

            processStartInfo.FileName = Location;
            // Arguments in order: DIR, input, output, folder, Null, with no work path. The stored
            // folder is used as is, so before any ConvertFile call it is the literal "D2A".
            processStartInfo.Arguments = string.Format(@" {1} ""{0}"" ""{2}"" ""{3}"" {4} ", paxDir, argDir, amxDir, Wspa3Dir, argNo);
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            System.Diagnostics.Process p = System.Diagnostics.Process.Start(processStartInfo);
            p.WaitForExit();
            int retcode = p.ExitCode;
        }
        #endregion <- public
    }
}
