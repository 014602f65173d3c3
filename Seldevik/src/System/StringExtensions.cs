using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace System
{
    /// <summary>
    /// Extension methods for <see cref="string"/>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Splits the string into a collection of sub-strings, cut off at new lines.
        /// </summary>
        public static IEnumerable<string> ReadLines(this string lines)
        {
            // A null input yields an empty sequence rather than throwing, because the check runs
            // lazily on first enumeration.
            if (lines == null)
                yield break;
            using (StringReader reader = new StringReader(lines))
            {
                string line;
                // ReadLine accepts "\r\n", "\r" or "\n" as line ends, so "a\r\nb\n" yields "a" and
                // "b", with no trailing empty line.
                while ((line = reader.ReadLine()) != null)
                {
                    yield return line;
                }
            }
        }

        /// <summary>
        /// Joins the string collection with the new line character.
        /// </summary>
        public static string Join(this IEnumerable<string> lines)
        {
            return lines.Join(Environment.NewLine);
        }

        /// <summary>
        /// Joins the string collection with the specified separator, throws exception if separator is null.
        /// Returns null if the set is null.
        /// </summary>
        public static string Join(this IEnumerable<string> lines, string separator)
        {
            // A null separator reaches String.Join, which treats it as empty.
            if (lines == null)
                return null;
            return String.Join(separator, lines);
        }

        /// <summary>
        /// Determines whether the string consists of alphabetical characters.
        /// </summary>
        public static bool IsAlpahbetic(this string str)
        {
            foreach (var c in str)
            {
                // Only ASCII letters A-Z (65-90) and a-z (97-122) pass, so accented letters fail;
                // an empty string returns true.
                if ((c >= 65 && c <= 90) || (c >= 97 && c <= 122))
                    continue;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the string consists of alphabetical or numeric characters.
        /// </summary>
        public static bool IsAlphabeticOrNumeric(this string str)
        {
            // ASCII letters and digits 0-9 (48-57) only; an empty string returns true, and null
            // throws.
            foreach (var c in str)
            {
                if (c >= 65 && c <= 90)
                    continue;
                if (c >= 97 && c <= 122)
                    continue;
                if (c >= 48 && c <= 57)
                    continue;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Formats are tried in order against the invariant culture, so month names must be
        /// English.
        /// </summary>
        static string[] formats = new[]
        {
            "yyyy/MM/dd HH:mm:ss", // 2017/12/21 13:43:22
            "yyyy/M/d H:m:s",
            "yyyy/M/d",
            "d MMM H:m:s",
            "d MMM yyyy",
            "M/d/yyyy h:mm:ss tt", // 12/21/2017 1:43 PM
            "M/d/yyyy h:mm tt",
            "M/d h:mm tt",
            "M/d/yyyy",
            "ddd d MMM H:m:s UTCK yyyy",
            "ddd, dd MMM yyyy HH:mm:ss K"
        };

        /// <summary>
        /// Determines whether the string is a date/time.
        /// </summary>
        public static bool IsDateTime(this string str)
        {
            if (!string.IsNullOrWhiteSpace(str))
            {
                DateTime dtm;
                if (DateTime.TryParseExact(str, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtm))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Determines whether the string is numeric.
        /// </summary>
        public static bool IsNumeric(this string str)
        {
            // Only plain unsigned digits with dots pass: "12.5" is accepted, as is "1.2.3", while
            // "-1", ".5" and "1e3" are rejected.
            if (string.IsNullOrEmpty(str))
                return false;
            // Already rejected by the digit check below, which also excludes '.'.
            if (str[0] == '.')
                return false;
            if (str[0] < 48 || str[0] > 57)
                return false;
            for (var i = 1; i < str.Length; i++)
            {
                var c = str[i];
                if (c >= 48 && c <= 57)
                    continue;
                if (c == '.')
                    continue;
                return false;
            }
            return true;
        }
    }
}
