/*
 * Registers pax pattern files with MEF. Read converts the file to a temporary .amx with PaxToAmx,
 * which runs the external pax2amx.exe, and then delegates drawing to AmxFileType's reader. Create
 * takes the other route, through MyuConvert.Pax2Amx, a MyuReader load and AmxToDxf, like the mybp
 * and mypt types. PaxToAmx mirrors MyptToAmx, with the same executable, argument layout and folder
 * handling. It keeps its own static folder field, so changing one class's folder leaves the
 * other's unchanged.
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
using Seldevik.IO;
using Seldevik.PGM.Models;
using Seldevik.MyuConvert;

using Seldevik.AlphaMyu;

#endregion <- using...

namespace Seldevik.FileConverter
{
    #region -> PaxFileType

    [Export(typeof(IFileType))]
    public class PaxFileType : IFileType, IReader<System.Windows.Media.Drawing>, ICreatePatternDesign
    {
        #region -> property...

        public string Name
        {
            get
            {
                return "pax";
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
                return ".pax";
            }
        }

        public string[] Extensions
        {
            get
            {
                return new string[] { ".pax" };
            }
        }

        public string OpenFileFilter
        {
            get
            {
                return "パタンファイル(*.pax)|*.pax";
            }
        }
        #endregion <- property...

        #region -> IReader

        System.Windows.Media.Drawing IReader<System.Windows.Media.Drawing>.Read(string path)
        {
            // GetTempFileName creates an empty .tmp file. The converter writes the .amx content to
            // it, and AmxFileType reads it despite its extension.
            string amxPath = System.IO.Path.GetTempFileName();

            // The two-argument overload uses the stored folder. If the conversion fails, an error
            // box is shown and Read still goes on to read the file.
            PaxToAmx.ConvertFile(path, amxPath);

            // AmxFileType implements Read explicitly, so the instance must be cast to the
            // interface before the call.
            return ((IReader<System.Windows.Media.Drawing>)new AmxFileType()).Read(amxPath);
        }
        #endregion <- IRead

        #region -> ICreatePatternDesign

        public PatternDesign Create(string fileName, string ruleFileName)
        {
            string ruleFile = "";

            // An input of a.pax gives <temp>a.amx, the path Pax2Amx writes and MyuReader then
            // loads.
            String paxFile2 = Path.GetTempPath() + Path.GetFileNameWithoutExtension(fileName) + ".amx";
            using (TempFile amx = TempFile.Create(".amx"))
            {
                // Pax2Amx receives the local ruleFile as its fourth argument, not the ruleFileName
                // parameter.
                MyuConvert.MyuConvert.Pax2Amx(fileName,paxFile2, Path.GetDirectoryName(amx.FullPath), ruleFile);
                MyuDesign myuDesign = MyuReader.Load(paxFile2, fileName);
                // The intermediate file is deleted after loading; the returned PatternDesign is
                // built from the in-memory MyuDesign.
                File.Delete(paxFile2);
                return AmxToDxf.Amx2Dxf(myuDesign);
            }
        }
        #endregion <- ICreatePatternDesign
    }
    #endregion <- PaxFileType

    public static class PaxToAmx
    {
        private const string Location = "PAX2AMX\\pax2amx.exe";
        private const string argFile = "FILE";
        private const string argDir = "DIR";
        private const string argNo = "Null";

        /// <summary>
        /// This field is separate from MyptToAmx's folder; it starts as "D2A" and is resolved
        /// against the entry-assembly folder on first use.
        /// </summary>
        private static string Wspa3Dir = "D2A";

        public static void ConvertFile(string paxFile, string amxFile, string wspa3Dir)
        {
            // Every later call on this class, ConvertDir included, uses this stored folder.
            Wspa3Dir = wspa3Dir;
            ConvertFile(paxFile, amxFile);
        }

        public static void ConvertFile(String paxFile, String amxFile)
        {
            // The entry-assembly folder is prefixed only when the stored value is still the default
            // "D2A".
            if (Wspa3Dir.CompareTo("D2A") == 0)
            {
                Wspa3Dir = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), Wspa3Dir);
            }

            // The path of a new empty temp file, passed as the last converter argument.
            string workDir = System.IO.Path.GetTempFileName();

            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();

            processStartInfo.FileName = Location;
            // Paths are quoted, so a path containing spaces stays a single converter
            // argument.
            processStartInfo.Arguments = string.Format(@"FILE ""{0}"" ""{1}"" ""{2}"" Null ""{3}"" ", paxFile, amxFile, Wspa3Dir, workDir);
            // Together with CreateNoWindow, this keeps the converter's console from appearing.
            processStartInfo.UseShellExecute = false;
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            processStartInfo.CreateNoWindow = true;


            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(processStartInfo))
            {
                // Waits without a time limit; the exit code is read only after the process ends.
                process.WaitForExit();
                // On failure the user sees a message box, and the method returns normally without
                // throwing.
                if (process.ExitCode != 0)
                {
                    System.Windows.MessageBox.Show("ファイル変換コマンドの実行に失敗しました。", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
        }

        public static void ConvertDir(string paxDir, string amxDir)
        {
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo();

            processStartInfo.FileName = Location;
            // Argument order here is DIR, input, output, folder, Null. The folder is the stored
            // value as is, without the "D2A" resolution that ConvertFile applies.
            processStartInfo.Arguments = string.Format(@" {1} ""{0}"" ""{2}"" ""{3}"" {4} ", paxDir, argDir, amxDir, Wspa3Dir, argNo);
            processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            System.Diagnostics.Process p = System.Diagnostics.Process.Start(processStartInfo);
            p.WaitForExit();
            int retcode = p.ExitCode;
        }
    }
}
