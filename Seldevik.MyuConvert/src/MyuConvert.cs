/*
 * Wraps a native conversion library behind static C# methods that convert between files named by
 * formats such as Mypt, Mybp, Amx, Aama, Tiip, Pax and Dxf, and that extract or save pattern
 * images. Each of these methods makes its file paths absolute, in some cases copies the input to a
 * temporary file or deletes an existing output first, calls one exported function, and throws an
 * ApplicationException carrying the returned code when that code is not zero. The library's
 * folder, myuConvert\dll under the application base, is registered through kernel32's
 * SetDllDirectory in the static constructor of the import class. That constructor has to run
 * before the first native call loads the DLL. RuntimeEnv exposes that process-wide search folder
 * for reading and writing.
 */
using System;
using System.Text;

namespace Seldevik.MyuConvert
{
    /// <summary>
    /// Reads and sets the single extra folder that Windows searches when loading DLLs; the setting
    /// applies to every later load in the process, not just this library's.
    /// </summary>
    public static class RuntimeEnv 
    {
        /// <summary>
        /// Each call replaces any folder set earlier, because Windows keeps only one such directory
        /// per process.
        /// </summary>
        public static void SetDllDirectory(string path)
        {
            Kernel32.SetDllDirectory2(path);
        }

        /// <summary>
        /// Returns the folder currently registered through SetDllDirectory; once a MyuConvert call
        /// has run and nothing else has changed it, this is the application base folder joined with
        /// myuConvert\dll.
        /// </summary>
        public static string GetDllDirectory()
        {
            var stb = new System.Text.StringBuilder(256);
            // The buffer's capacity is passed as its size, so the API writes at most 256
            // characters; the int it returns is not used, and the string comes from the buffer
            // contents alone.
            Kernel32.GetDllDirectory2(stb.Capacity, stb);
            return stb.ToString();
        }

        /// <summary>
        /// Both imports name the real export through EntryPoint, so the C# method names can differ
        /// from it; with no CharSet given, strings are marshalled as ANSI and the ANSI form of each
        /// API is the one bound.
        /// </summary>
        private static class Kernel32
        {
            /// <summary>
            /// SetLastError makes the Win32 error code available through Marshal.GetLastWin32Error
            /// after the call returns.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetDllDirectory",
                 SetLastError = true)]
            public static extern bool SetDllDirectory2(string p0);

            /// <summary>
            /// The first argument is the buffer length in characters and the StringBuilder receives
            /// the path; the int result is the length of what was written.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetDllDirectory",
                 SetLastError = true)]
            public static extern int GetDllDirectory2(int p0, System.Text.StringBuilder p1);
        }
    }

    /// <summary>
    /// Exceptions reach callers from two sources: .NET path and file calls, such as GetFullPath on
    /// a null or invalid path or File.Copy on a missing input, and native result codes that
    /// CreateException turns into ApplicationException.
    /// </summary>
    public static class MyuConvert
    {
        /// <summary>
        /// The imports find myuConvert.dll by file name through the normal Windows DLL search
        /// order, and that order includes the folder registered in the static constructor below.
        /// </summary>
        private static class ConverterInterop
        {
            const string DLLNAME = "MyuConvert";
            /// <summary>
            /// All imports use this file name; Windows loads the library once per process, so the
            /// search folder in effect at the first call decides which copy is used.
            /// </summary>
            const string DLLFILENAME = "myuConvert.dll";

            /// <summary>
            /// Status codes returned by the exports; the methods below compare only against
            /// ResultSuccess, so any other value, named here or not, ends up as the number in the
            /// exception message.
            /// </summary>
            internal const uint ResultSuccess = 0;
            internal const uint ResultFileNotFound = 1;
            internal const uint ResultFormatError = 2;
            internal const uint ResultIoError = 3;
            internal const uint ResultCancelled = 4;
            internal const uint ResultInvalidPath = 5;
            internal const uint ResultUnsupported = 6;
            internal const uint ResultOutOfMemory = 7;
            internal const uint ResultVersionMismatch = 8;
            internal const uint ResultTimeout = 9;
            internal const uint ResultAborted = 10;
            internal const uint ResultInvalidHeader = 11;
            internal const uint ResultChecksumError = 12;
            internal const uint ResultUnknown = 13;
            internal const uint ResultBufferFlag = 0x0200;

            /// <summary>
            /// Returns the library's version as a double; this call marshals no strings.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "GetDllVersion")]
            public static extern double GetDllVersion();

            /// <summary>
            /// Takes four UTF-16 path strings, marshalled as LPWStr and passed in only; Mypt2Amx
            /// fills the second and fourth slots with the output folder and the full output path.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertMypt2Amx4")]
            internal static extern uint ConvertMypt2Amx4(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string spaFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string aamaFile);

            /// <summary>
            /// A three-path form with no folder argument; Mybp2Amx passes the temporary copy, the
            /// full output path and the environment path, in that order.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertMybp2Amx")]
            internal static extern uint ConvertMybp2Amx(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string mybFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath);

            /// <summary>
            /// The Amx and Pax imports share one shape: input path, output path, environment path,
            /// then extra paths, all as LPWStr, with a uint result taken from the codes listed
            /// above.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertAmx2Aama")]
            public static extern uint ConvertAmx2Aama(
                    [System.Runtime.InteropServices.In, 
                    System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amxFile,
                    [System.Runtime.InteropServices.In, 
                    System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string aamaFile,
                    [System.Runtime.InteropServices.In, 
                    System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath, 
                    [System.Runtime.InteropServices.In, 
                    System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string dxfParamFile);

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertAmx2Tiip")]
            public static extern uint ConvertAmx2Tiip(
                 [System.Runtime.InteropServices.In, 
                 System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amxFile,
                 [System.Runtime.InteropServices.In, 
                 System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string tiipFile,
                 [System.Runtime.InteropServices.In, 
                 System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath, 
                 [System.Runtime.InteropServices.In, 
                 System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string dxfParamFile);

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertPax2Amx")]
            public static extern uint ConvertPax2Amx(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string paxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string spaEnvPath);

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertPax2Aama")]
            public static extern uint ConvertPax2Aama(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string paxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string aamaFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath, 
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string spaEnvPath, 
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string dxfParamFile);

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertPax2Tiip")]
            public static extern uint ConvertPax2Tiip(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string paxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string tiipFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath, 
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string spaEnvPath, 
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string dxfParamFile);

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertDxf2Amx")]
            public static extern uint ConvertDxf2Amx(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string dxfFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amx,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath, 
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string dxfParamFile);

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ConvertAmx2Pax")]
            public static extern uint ConvertAmx2Pax(
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string amxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string paxFile,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath,
                [System.Runtime.InteropServices.In, 
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string spaEnvPath);

            /// <summary>
            /// CharSet.Unicode is set for the whole import as well as LPWStr on each parameter;
            /// both select UTF-16, so this matches the marshalling of the conversion imports.
            /// </summary>
            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "ExtractPatternImage", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
            public static extern uint ExtractPatternImage2(
                [System.Runtime.InteropServices.In,
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string patternFile,
                [System.Runtime.InteropServices.In,
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string imageFile,
                [System.Runtime.InteropServices.In,
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath
                );

            [System.Runtime.InteropServices.DllImport(DLLFILENAME, EntryPoint = "SavePatternImage", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
            public static extern uint SavePatternImage2(
                [System.Runtime.InteropServices.In,
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string patternFile,
                [System.Runtime.InteropServices.In,
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string imageFile,
                [System.Runtime.InteropServices.In,
                System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string myuEnvPath
                );

            static ConverterInterop() {
                // The type initializer runs before the first call into any member of this class,
                // so the search directory is set before the native library is loaded. The path is
                // built from the application folder, so it does not depend on the process's
                // current directory.
                RuntimeEnv.SetDllDirectory(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"myuConvert\dll"));
            }
        }

        /// <summary>
        /// Wraps a native status code in an ApplicationException whose message is fixed text
        /// followed by the code in parentheses; a return of 3 produces a message ending in (3).
        /// </summary>
        private static System.Exception CreateException(uint error) {
            return new ApplicationException(String.Format(@"エラーが発生しました。 ({0})", error));
        }

        /// <summary>
        /// DLLのvesion情報を取得します。
        /// </summary>
        /// <returns></returns>
        public static string GetVersion() {
            // Touching any member of ConverterInterop first runs its static constructor, so this
            // call also registers the DLL folder before the library is loaded.
            var ret = ConverterInterop.GetDllVersion();
            // Double.ToString with no arguments formats with the current culture, so a version of
            // 1.5 can come back as 1.5 or 1,5 depending on the thread's culture settings.
            return ret.ToString();
        }

        /// <summary>
        /// Mypt形式のファイルを、Amx形式に変換します。
        /// </summary>
        /// <param name="myptFile">Mypt形式ファイル</param>
        /// <param name="amxFile">出力先のamx形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        public static void Mypt2Amx(string myptFile, string amxFile, string myuEnvPath) {
            // GetTempFileName creates an empty file and returns its path; appending .Mypt gives a
            // second, distinct path, and that second path is where the input copy is written.
            var tmpaama = System.IO.Path.GetTempFileName() + @".Mypt";
            myptFile = System.IO.Path.GetFullPath(myptFile);

            // With overwrite set, the native converter gets its own copy and the caller's file is
            // never passed to native code here; a missing input throws FileNotFoundException at
            // this point, before any native call.
            System.IO.File.Copy(myptFile, tmpaama, true);
            // directory holds the full output file path and parentDir holds its folder; for
            // C:\work\out\a.amx these are C:\work\out\a.amx and C:\work\out.
            var directory = System.IO.Path.GetFullPath(amxFile);
            var parentDir = System.IO.Path.GetDirectoryName(directory);

            // 出力先のプロダクションファイルが存在するなら、削除しておく。
            if (System.IO.File.Exists(directory)) System.IO.File.Delete(directory);
            // Argument order is temporary copy, output folder, environment path and full output
            // path; because the output was deleted just above, a file at that path after success
            // comes from this call.
            var ret = ConverterInterop.ConvertMypt2Amx4(tmpaama, parentDir, myuEnvPath, directory);
            // When the code is not zero, the exception is raised after the old output was already
            // removed, so a failed conversion leaves no earlier output at that path.
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// Mybp形式のファイルを、Amx形式に変換します。
        /// </summary>
        /// <param name="mypbFile">Mybp形式ファイル</param>
        /// <param name="amxFile">出力先のamx形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        public static void Mybp2Amx(string mypbFile, string amxFile, string myuEnvPath) {
            // The same temporary-copy step as Mypt2Amx, with a .Mybp suffix appended to the
            // generated temp path.
            var tmpaama = System.IO.Path.GetTempFileName() + @".Mybp";
            mypbFile = System.IO.Path.GetFullPath(mypbFile);

            System.IO.File.Copy(mypbFile, tmpaama, true);
            // amxPathDir is the full output file path, and it is what the native call receives;
            // for out.amx with C:\work as the current directory, it is C:\work\out.amx.
            var amxPathDir = System.IO.Path.GetFullPath(amxFile);
            var amxFilePath = System.IO.Path.GetDirectoryName(amxPathDir);

            // 出力先のプロダクションファイルが存在するなら、削除しておく。
            if (System.IO.File.Exists(amxPathDir)) System.IO.File.Delete(amxPathDir);
            // Unlike the Mypt call, no separate folder is passed; the output was removed just
            // before, so a file there after success was written by this call.
            var ret = ConverterInterop.ConvertMybp2Amx(tmpaama, amxPathDir, myuEnvPath);
            if (ret != ConverterInterop.ResultSuccess)
                throw CreateException(ret);
        }

        /// <summary>
        /// Amxファイルを、Aamaファイルに変換します。
        /// </summary>
        /// <param name="amxFile">Amx形式ファイル</param>
        /// <param name="aamaFile">出力先の Aama形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="dxfParamFile">DXF出力のパラメータファイルを指すパス</param>
        public static void Amx2Aama(string amxFile, string aamaFile, string myuEnvPath, string dxfParamFile) {
            // 元ファイルのパス
            amxFile = System.IO.Path.GetFullPath(amxFile);

            // 保存ファイルのパス
            aamaFile = System.IO.Path.GetFullPath(aamaFile);

            // Only the input and output paths are made absolute; myuEnvPath and dxfParamFile are
            // passed exactly as given, and an existing output is not deleted first, unlike in
            // Mypt2Amx.
            var ret = ConverterInterop.ConvertAmx2Aama(amxFile, aamaFile, myuEnvPath, dxfParamFile);
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// Amxファイルを、Tiipファイルに変換します。
        /// </summary>
        /// <param name="amxFile">Amx形式ファイル</param>
        /// <param name="tiipFile">出力先の Tiip形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="dxfParamFile">DXF出力のパラメータファイルを指すパス</param>
        public static void Amx2Tiip(string amxFile, string tiipFile, string myuEnvPath, string dxfParamFile) {
            // 元ファイルのパス
            amxFile = System.IO.Path.GetFullPath(amxFile);

            // 保存ファイルのパス
            tiipFile = System.IO.Path.GetFullPath(tiipFile);

            // Same flow as Amx2Aama with the Tiip export; both file paths reach native code in
            // absolute form.
            var ret = ConverterInterop.ConvertAmx2Tiip(amxFile, tiipFile, myuEnvPath, dxfParamFile);
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// Amxファイルを、Paxファイルに変換します。
        /// </summary>
        /// <param name="amxFile">Amx形式ファイル</param>
        /// <param name="paxFile">出力先のPax形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="spaEnvPath">Spaエンジン環境を指すパス</param>
        public static void Amx2Pax(string amxFile, string paxFile, string myuEnvPath, string spaEnvPath) {
            // 入力ファイルのパス
            amxFile = System.IO.Path.GetFullPath(amxFile);

            // 保存ファイルのパス
            paxFile = System.IO.Path.GetFullPath(paxFile);
            // The input goes straight to the native call rather than through a temporary copy, and
            // spaEnvPath is forwarded untouched as the fourth argument.
            var ret = ConverterInterop.ConvertAmx2Pax(amxFile, paxFile, myuEnvPath, spaEnvPath);
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// pax形式ファイルを、Amxファイルに変換します。
        /// </summary>
        /// <param name="paxFile">Pax形式ファイル</param>
        /// <param name="amxFile">Amx形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="spaEnvPath">Spaエンジン環境を指すパス</param>
        public static void Pax2Amx(string paxFile, string amxFile, string myuEnvPath, string spaEnvPath) {
            // Pax input goes through a temporary copy, as Mypt and Mybp input does; the .pax
            // suffix is appended to the generated temp name.
            var tmppax = System.IO.Path.GetTempFileName() + @".pax";
            paxFile = System.IO.Path.GetFullPath(paxFile);

            // The copy runs after GetFullPath, so a relative paxFile is resolved against the
            // current directory at this moment; a missing file throws here.
            System.IO.File.Copy(paxFile, tmppax, true);
            var amxPathDir = System.IO.Path.GetFullPath(amxFile);
            var amxFilePath = System.IO.Path.GetDirectoryName(amxPathDir);

            // Here an existing file at the output path is not deleted first, unlike in Mypt2Amx
            // and Mybp2Amx; the native call receives the full output path.
            var ret = ConverterInterop.ConvertPax2Amx(tmppax, amxPathDir, myuEnvPath, spaEnvPath);
            if (ret != ConverterInterop.ResultSuccess)
                throw CreateException(ret);
        }

        /// <summary>
        /// Pax形式ファイルを、Aama形式ファイルに変換します。
        /// </summary>
        /// <param name="paxFile">Pax形式ファイル</param>
        /// <param name="aamaFile">出力先の Aama形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="spaEnvPath">Spaエンジン環境を指すパス</param>
        /// <param name="dxfParamFile">DXF出力のパラメータファイルを指すパス</param>
        public static void Pax2Aama(string paxFile, string aamaFile, string myuEnvPath, string spaEnvPath, string dxfParamFile) {
            // 入力ファイルのパス
            paxFile = System.IO.Path.GetFullPath(paxFile);

            // 保存ファイルのパス
            aamaFile = System.IO.Path.GetFullPath(aamaFile);

            // Five arguments: input, output, environment path, Spa environment path and DXF
            // parameter file; only the first two have been made absolute.
            var ret = ConverterInterop.ConvertPax2Aama(paxFile, aamaFile, myuEnvPath, spaEnvPath, dxfParamFile);
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// Pax形式ファイルを、Tiip形式に変換します。
        /// </summary>
        /// <param name="paxFile">Pax形式ファイル</param>
        /// <param name="tiipFile">出力先の Tiip形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="spaEnvPath">Spaエンジン環境を指すパス</param>
        /// <param name="dxfParamFile">DXF出力のパラメータファイルを指すパス</param>
        public static void Pax2Tiip(string paxFile, string tiipFile, string myuEnvPath, string spaEnvPath, string dxfParamFile) {
            // 入力ファイルのパス
            paxFile = System.IO.Path.GetFullPath(paxFile);

            // 保存ファイルのパス
            tiipFile = System.IO.Path.GetFullPath(tiipFile);

            // Mirrors Pax2Aama with the Tiip export; a nonzero result throws before the method
            // returns, so a normal return means the native side reported success.
            var ret = ConverterInterop.ConvertPax2Tiip(paxFile, tiipFile, myuEnvPath, spaEnvPath, dxfParamFile);
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// Dxf形式ファイルを、Amx形式ファイルに変換します。
        /// </summary>
        /// <param name="dxfFile">Dxf形式ファイル</param>
        /// <param name="amxFile">Amx形式ファイル</param>
        /// <param name="myuEnvPath">Myu-Envを指すパス</param>
        /// <param name="dxfParamFile">DXF出力のパラメータファイルを指すパス</param>
        public static void Dxf2Amx(string dxfFile, string amxFile, string myuEnvPath, string dxfParamFile) {
            // GetFullPath resolves a relative path against the process's current directory, so the
            // same relative argument can point somewhere else if that directory changes between
            // calls.
            dxfFile = System.IO.Path.GetFullPath(dxfFile);

            amxFile = System.IO.Path.GetFullPath(amxFile);

            // Both file paths are now absolute; the other two are forwarded as given.
            var ret = ConverterInterop.ConvertDxf2Amx(dxfFile, amxFile, myuEnvPath, dxfParamFile);
            // Zero is the only result accepted; ResultFormatError, for example, with value 2,
            // becomes an ApplicationException whose message ends in (2).
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }

        /// <summary>
        /// 指定されたパターンファイルから埋め込む画像情報を抽出し、指定のファイルに出力します。
        /// </summary>
        /// <param name="patternFile">パターンファイルのパス</param>
        /// <param name="imageFile">出力する画像ファイルのパス</param>
        /// <param name="myuEnvPath">Myu-Envのパス</param>
        public static void ExtractPatternImage(string patternFile, string imageFile, string myuEnvPath) {
            // The pattern path and the output image path are both made absolute before the output
            // is touched.
            var patternd = System.IO.Path.GetFullPath(patternFile);
            var imagefile = System.IO.Path.GetFullPath(imageFile);
            // Removing any previous image first means that a file at imagefile after a successful
            // return was written by this call.
            if (System.IO.File.Exists(imagefile)) System.IO.File.Delete(imagefile);
            // Uses the import declared with CharSet.Unicode; the environment path is forwarded as
            // given.
            var ret = ConverterInterop.ExtractPatternImage2(patternd, imagefile, myuEnvPath);

            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }


        /// <summary>
        /// 指定されたパターンファイルから埋め込む画像情報を保存します。
        /// </summary>
        /// <param name="patternFile">パターンファイルのパス</param>
        /// <param name="imageFile">出力する画像ファイルのパス</param>
        /// <param name="myuEnvPath">Myu-Envのパス</param>
        public static void SavePatternImage(string patternFile, string imageFile, string myuEnvPath) {
            // Same preparation as ExtractPatternImage: the source and destination are made
            // absolute, then any file already at the destination is deleted.
            var srcFile = System.IO.Path.GetFullPath(patternFile);
            var destFile = System.IO.Path.GetFullPath(imageFile);
            if (System.IO.File.Exists(destFile)) System.IO.File.Delete(destFile);
            var ret = ConverterInterop.SavePatternImage2(srcFile, destFile, myuEnvPath);

            // Native errors surface as ApplicationException; the destination was already deleted
            // by then, so a failure leaves no earlier file there.
            if (ret != ConverterInterop.ResultSuccess) throw CreateException(ret);
        }
    }
}
