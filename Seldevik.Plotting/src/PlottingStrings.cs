/*
 * Groups string fields under one internal static class so that other code can read and assign them
 * by name.
 */
namespace Seldevik.Plotting
{
    /// <summary>
    /// This attribute keeps the class out of code-coverage measurement.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    static class PlottingStrings
    {
        /// <summary>
        /// None of these fields has an initializer, so each one is null until some code assigns it.
        /// Because they are mutable static fields, any assignment is seen by every reader in the
        /// process.
        /// </summary>
        public static string Flip;
        public static string Normal;
        public static string ArcString;
        public static string Words;
        public static string FlipString;
        public static string FlipOriginal;
        public static string EditColorPattern;
        public static string EditColorDetail;
        public static string Stitch;
        public static string ResetColor ;
        public static string ReadOut;
        public static string EditLayer;
        public static string CopyLayer;
        public static string Yes;
        public static string No;
        public static string NoMatchTheShape;
        public static string Poly;
        public static string Partial;
        public static string SystemLock;
        public static string SeriallyNumber;
        public static string Mirroring;
        public static string Reverse;
        public static string NoButExit;
        public static string ProcessingManual;
        public static string BusyRunningMultipleTwinCircles;
        public static string ComparingHashValues;
        public static string ShapeNotAvailable;
        public static string SettingChanged;
        public static string Unavailable;
        public static string X;
        public static string SizeNotCutout;
        public static string Confirm;
        public static string Cancel;
    }
}
