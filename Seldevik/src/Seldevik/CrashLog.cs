/*
 * Writes a plain-text crash report for an exception into one file per product under the user's
 * application data folder. Write gets the path from GetCrashFileFixedName, which in turn uses
 * GetCrashLogFolder. It then writes application and system details, the exception's full text, and
 * each exception returned by the EnumerateExceptions extension. Later crashes are added to the
 * same file, with a separator line before each one.
 */
using Seldevik.Diagnostics;
using System;
using System.IO;

namespace Seldevik
{
    public static class CrashLog
    {

        private static readonly string _separator = "================================================================================";

        private const string SND_ADDR = "dev@vendor.example";
        private const string LINE = "========================================";
        private const string SND_SBJ = "ERR";

      
        private static string GetCrashLogFolder()
        {
            string folderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            // CreateDirectory does nothing if the folder already exists, so calling it on every
            // write is fine.
            Directory.CreateDirectory(folderPath);
            return folderPath;
        }


        private static string GetCrashFileFixedName()
        {
            // The name has no extension and is the product name in upper case, so every crash of
            // one product goes to the same file.
            return Path.Combine(GetCrashLogFolder(), ApplicationInfo.Current.Product.ToUpper());
        }

        public static void Write(Exception ex)
        {
            
            DateTime now;
            // A null exception throws before any file is opened, so no partial report is written.
            if (ex != null)
            	now = DateTime.Now;
            else
                throw new ArgumentNullException("ex");


            string crashFile = GetCrashFileFixedName();

            // If the file exists, the new report is appended after the separator line; otherwise
            // the file is created and starts directly with the header.
            bool append = File.Exists(crashFile);
            using (StreamWriter writer = new StreamWriter(crashFile, append))
            {
                writer.AutoFlush = true;
                if (append)
                    writer.WriteLine(_separator);
                writer.WriteLine("Base Exception");

                writer.WriteLine($"Application: {ApplicationInfo.Current.Product}");
                writer.WriteLine($"Product: {ApplicationInfo.Current.Version}");
                // Prints the local time followed by the same moment in UTC in parentheses.
                writer.WriteLine($"DateTime: {now} ({now.ToUniversalTime()})");
                writer.WriteLine();

                writer.WriteLine($"OS: {SystemInfo.Current.OSFullName}");
                writer.WriteLine($"CLR ver: {SystemInfo.Current.CLRVersion}");

                writer.WriteLine();
                writer.WriteLine("Exception");
                writer.WriteLine(ex.ToString());
                writer.WriteLine();
                // The true argument's meaning comes from EnumerateExceptions in
                // Seldevik.Diagnostics.
                foreach (Exception baseEx in ex.EnumerateExceptions(true))
                {
                    writer.WriteLine("INNER EXCEPTION");
                    writer.WriteLine(baseEx.ToString());
                    writer.WriteLine();
                }
                writer.Flush();
            }
        }
    }
}
