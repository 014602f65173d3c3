/*
 * Wraps functions of a native conversion library that turn design files from one format into
 * another. Each public method resolves its input and output file paths to absolute paths and
 * passes them, along with the environment paths, to the matching native entry point. Any nonzero
 * return is turned into an ApplicationException that carries the code. The nested NativeConverter
 * class is initialised once, on the first call to one of its extern methods, and hands a folder
 * next to the executable to RuntimeEnv.SetDllDirectory. Apart from that, the class keeps no shared
 * state, so its methods can be called in any order.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Seldevik.Babel
{
    /// <summary>
    /// Every conversion method follows the same steps: resolve the paths, make the native call,
    /// check the result. A new format pair needs an extern declaration in NativeConverter and a
    /// wrapper here that follows those steps.
    /// </summary>
    public static class MyuConvert
    {
        #region Myu Convert
        /// <summary>
        /// Convert Myu formats file to another Myu formats file.
        /// </summary>
        public static void Mypt2Amx(string myptFile, string amxFile, string myuEnvPath)
        {
            // Paths are resolved against the process's current directory, and Path.GetFullPath
            // throws on null, empty or malformed input before any native work starts.
            string myptFileFullPath = Path.GetFullPath(myptFile);
            string amxFileFullPath = Path.GetFullPath(amxFile);

            // This entry point takes the output folder as well as the output file, both taken from
            // the resolved output path; for C:\out\a.amx it receives C:\out and C:\out\a.amx.
            // myuEnvPath is passed as given.
            var result = NativeConverter.ConvertMypt2Amx4(myptFileFullPath, Path.GetDirectoryName(amxFileFullPath), myuEnvPath, amxFileFullPath);
            // Only zero counts as success; any other code is just reported in the exception
            // message and not mapped to a specific error.
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        /// Only the two file paths are resolved; myuEnvPath and dxfParamFile reach the native call
        /// unchanged.
        /// </summary>
        public static void Amx2Aama(string amxFile, string aamaFile, string myuEnvPath, string dxfParamFile)
        {
            string amxFileFullPath = Path.GetFullPath(amxFile);
            string aamaFileFullPath = Path.GetFullPath(aamaFile);

            var result = NativeConverter.ConvertAmx2Aama(amxFileFullPath, aamaFileFullPath, myuEnvPath, dxfParamFile);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        /// Same steps as Amx2Aama, with a different native entry point and output format.
        /// </summary>
        public static void Amx2Tiip(string amxFile, string tiipFile, string myuEnvPath, string dxfParamFile)
        {
            string amxFileFullPath = Path.GetFullPath(amxFile);
            string tiipFileFullPath = Path.GetFullPath(tiipFile);

            var result = NativeConverter.ConvertAmx2Tiip(amxFileFullPath, tiipFileFullPath, myuEnvPath, dxfParamFile);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        /// Convert Amx formats file to Pax formats file.
        /// </summary>
        public static void Amx2Pax(string amxFile, string paxFile, string myuEnvPath, string spaEnvPath)
        {
            amxFile = Path.GetFullPath(amxFile);
            paxFile = Path.GetFullPath(paxFile);
            // spaEnvPath is a second environment path that only the Pax conversions take; like
            // myuEnvPath, it goes through unresolved.
            var result = NativeConverter.ConvertAmx2Pax(Path.GetFullPath(amxFile), Path.GetFullPath(paxFile), myuEnvPath, spaEnvPath);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        ///  Convert Pax formats file to Amx formats file.
        /// </summary>
        public static void Pax2Amx(string paxFile, string amxFile, string myuEnvPath, string spaEnvPath)
        {
            // Reverse of Amx2Pax, with the arguments in the same order: source, destination, Myu
            // environment, Spa environment.
            string paxFileFullPath = Path.GetFullPath(paxFile);
            string amxFileFullPath = Path.GetFullPath(amxFile);

            var result = NativeConverter.ConvertPax2Amx(paxFileFullPath, amxFileFullPath, myuEnvPath, spaEnvPath);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        /// One of the two wrappers taking five strings: both environment paths and the dxf
        /// parameter file, of which only the file paths are resolved.
        /// </summary>
        public static void Pax2Aama(string paxFile, string aamaFile, string myuEnvPath, string spaEnvPath, string dxfParamFile)
        {
            paxFile = Path.GetFullPath(paxFile);
            aamaFile = Path.GetFullPath(aamaFile);
            var result = NativeConverter.ConvertPax2Aama(Path.GetFullPath(paxFile), Path.GetFullPath(aamaFile), myuEnvPath, spaEnvPath, dxfParamFile);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        /// Mirrors Pax2Aama argument for argument; only the native entry point and output format
        /// differ.
        /// </summary>
        public static void Pax2Tiip(string paxFile, string tiipFile, string myuEnvPath, string spaEnvPath, string dxfParamFile)
        {
            paxFile = Path.GetFullPath(paxFile);
            tiipFile = Path.GetFullPath(tiipFile);
            var result = NativeConverter.ConvertPax2Tiip(Path.GetFullPath(paxFile), Path.GetFullPath(tiipFile), myuEnvPath, spaEnvPath, dxfParamFile);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }

        /// <summary>
        /// Convert Dxf2Amx files
        /// </summary>
        public static void Dxf2Amx(string dxfFile, string amxFile, string myuEnvPath, string dxfParamFile)
        {
            // The resolved paths are stored back into the parameters, so the native call always
            // receives full paths; the calls still throw early on paths that Path.GetFullPath rejects.
            dxfFile = Path.GetFullPath(dxfFile);
            amxFile = Path.GetFullPath(amxFile);
            var result = NativeConverter.ConvertDxf2Amx(dxfFile, amxFile, myuEnvPath, dxfParamFile);
            if (result != NativeConverter.ResultOk)
            {
                throw MyuConvertException(result);
            }
        }
        #endregion
        #region Myu Convert Dll
        /// <summary>
        /// Private platform-invoke declarations that return a uint status. Every string is
        /// marshalled in-only as a UTF-16 pointer (LPWStr), so the library gets wide strings and
        /// cannot pass changes back through them.
        /// </summary>
        private static class NativeConverter
        {
            private const string DllName = "MyuConvert";
            private const string DllFileName = "myuConvert.dll";
            /// <summary>
            /// As a const, ResultOk is inlined wherever it is compared, so reading it does not run
            /// the static constructor; only calling an extern method does.
            /// </summary>
            internal const uint ResultOk = 0;
            internal const uint ResultCode1 = 1;
            internal const uint ResultCode2 = 2;
            internal const uint ResultCode3 = 3;
            internal const uint ResultCode4 = 4;
            internal const uint ResultCode5 = 5;
            internal const uint ResultCode6 = 6;
            internal const uint ResultCode7 = 7;
            internal const uint ResultCode8 = 8;
            internal const uint ResultCode9 = 9;
            internal const uint ResultCode10 = 10;
            internal const uint ResultCode11 = 11;
            internal const uint ResultCode12 = 12;
            internal const uint ResultCode13 = 13;
            internal const uint ResultCode512 = 512U;

            /// <summary>
            /// An exception thrown here is wrapped in TypeInitializationException and rethrown on
            /// every later use of NativeConverter, which would leave every converter unusable for
            /// the rest of the process.
            /// </summary>
            static NativeConverter()
            {
                // The relative directory is resolved against the executable's folder, not against
                // the current working directory. It must run before
                // the first native call, because the DLL is loaded lazily on that call.
                RuntimeEnv.SetDllDirectory(Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\CommonResource\MyuConvert")));
            }

            /// <summary>
            /// Get the MyuConvert Dll version number
            /// </summary>
            [DllImport(DllFileName, EntryPoint = "GetDllVersion")]
            public static extern double GetDllVersion();

            /// <summary>
            /// Unlike the other entry points, this one takes the output folder second and the
            /// output file last. Arguments are passed by position, so the order must match the
            /// native export.
            /// </summary>
            [DllImport(DllFileName, EntryPoint = "ConvertMypt2Amx4")]
            internal static extern uint ConvertMypt2Amx4
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string myptFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxFile
            );

            [DllImport(DllFileName, EntryPoint = "ConvertAmx2Aama")]
            public static extern uint ConvertAmx2Aama
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string aamaFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string dxfParamFile
            );

            [DllImport(DllFileName, EntryPoint = "ConvertAmx2Tiip")]
            public static extern uint ConvertAmx2Tiip
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string tiipFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string dxfParamFile
            );

            [DllImport(DllFileName, EntryPoint = "ConvertPax2Amx")]
            public static extern uint ConvertPax2Amx
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string paxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string spaEnvPath
            );

            /// <summary>
            /// The parameter order paxFile, aamaFile, myuEnvPath, spaEnvPath, dxfParamFile must
            /// match the native export; a swap would still compile and pass strings, only into the
            /// wrong slots.
            /// </summary>
            [DllImport(DllFileName, EntryPoint = "ConvertPax2Aama")]
            public static extern uint ConvertPax2Aama
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string paxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string aamaFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string spaEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string dxfParamFile
            );

            [DllImport(DllFileName, EntryPoint = "ConvertPax2Tiip")]
            public static extern uint ConvertPax2Tiip
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string paxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string tiipFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string spaEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string dxfParamFile
            );

            [DllImport(DllFileName, EntryPoint = "ConvertDxf2Amx")]
            public static extern uint ConvertDxf2Amx
            (
                [In, MarshalAs(UnmanagedType.LPWStr)] string dxfFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string dxfParamFile
            );

            /// <summary>
            /// Binding is by the EntryPoint name, not by position in this class, so this
            /// declaration works even though Amx2Pax is declared above it.
            /// </summary>
            [DllImport(DllFileName, EntryPoint = "ConvertAmx2Pax")]
            public static extern uint ConvertAmx2Pax
                (
                [In, MarshalAs(UnmanagedType.LPWStr)] string amxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string paxFile,
                [In, MarshalAs(UnmanagedType.LPWStr)] string myuEnvPath,
                [In, MarshalAs(UnmanagedType.LPWStr)] string spaEnvPath
                );
        }
        #endregion

        /// <summary>
        /// Returns the exception instead of throwing it, so callers write throw
        /// MyuConvertException(result) and the stack trace starts at the wrapper. A return of 3
        /// reads "Myu Convert Failed,The result code is 3".
        /// </summary>
        static Exception MyuConvertException(uint fileResult)
        {
            return new ApplicationException(
                $"Myu Convert Failed,The result code is {fileResult}"
            );
        }

        /// <summary>
        /// Gets the MyuConvert Dll version number.
        /// </summary>
        public static string GetVersion()
        {
            // The double is formatted with the current culture, so a version of 1.5 may read 1,5
            // on some systems. If no conversion has run yet, this call also runs the static
            // constructor that sets the library folder.
            return NativeConverter.GetDllVersion().ToString();
        }
    }
}
