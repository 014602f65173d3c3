/*
 * The ReadLines methods yield lines lazily, so the reader only moves forward as the caller
 * enumerates. The bounded version stops after maxLines lines; with zero or a negative count it
 * yields nothing. For example, maxLines 2 on a three-line input yields the first two lines.
 */
using System.Collections.Generic;
using System.IO;

namespace System.IO
{
    public static class StreamReaderExtensions
    {
        public static IEnumerable<string> ReadLines(this StreamReader reader)
        {
            while (true)
            {
                var line = reader.ReadLine();
                if (line == null) yield break;
                yield return line;
            }
        }

        public static IEnumerable<string> ReadLines(this StreamReader reader, int maxLines)
        {
            int lines = 0;
            while (lines < maxLines)
            {
                var line = reader.ReadLine();
                if (line == null) yield break;
                yield return line;
                lines++;
            }
            yield break;
        }

        public static void SkipLines(this StreamReader reader, int count)
        {
            int i = count;
            // A negative count throws. A count larger than the remaining lines is allowed, because
            // ReadLine then just returns null.
            if (0 > i) 
                throw new ArgumentOutOfRangeException();
            i = 0;
            while (i < count)
            {
                reader.ReadLine();
                i += 1;
            }
        }
    }
}
