/*
 * Formats messages with the invariant culture and writes them to the Trace listeners; WriteLine,
 * DebugWriteLine and Log all forward to Message.
 */
using System.Diagnostics;
using System.Globalization;

namespace Seldevik
{
    /// <summary>
    /// 자주 사용하는 CLR 및 .Net 프레임워크 함수 모음.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// 추적 출력.
        /// </summary>
        static internal void Message(string format, params object[] args)
        {
            // The invariant culture keeps number formatting the same whatever the machine's
            // locale.
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, format, args));
        }

        static internal void WriteLine(string format, params object[] args)
        {
            Message(format, args);
        }

        /// <summary>
        /// Calls to this method are compiled away unless the calling code defines DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        static internal void DebugWriteLine(string format, params object[] args)
        {
            Message(format, args);
        }

        static internal void Log(string format, params object[] args)
        {
            Message(format, args);
        }
    }
}
