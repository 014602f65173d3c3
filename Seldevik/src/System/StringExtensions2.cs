namespace System
{
    /// <summary>
    /// Provides extension methods for <see cref="string"/>.
    /// </summary>
    public static class StringExtensions2
    {
        /// <summary>
        /// Determines whether the string is in the intern pool.
        /// </summary>
        public static bool IsInterned(this string s)
        {
            // string.IsInterned returns the pooled instance or null, so null means not in the
            // pool.
            return string.IsInterned(s) != null;
        }

        /// <summary>
        /// Determines whether the string is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string s)
        {
            return string.IsNullOrEmpty(s);
        }

        /// <summary>
        /// Returns the string, or the placeholder if the string is null.
        /// </summary>
        public static string ValueOrDefault(this string s, string nullPlaceHolder = "<null>")
        {
            var result = s;
            // Only null is replaced; an empty string is returned as is.
            if (s == null)
                result = nullPlaceHolder;
            return result;
        }

        /// <summary>
        /// Throws away the last n chars of the string.
        /// </summary>
        public static string TrimEnd(this string s, int len)
        {
            // len must lie between 0 and s.Length, otherwise Substring throws; for example
            // "abcdef".TrimEnd(2) gives "abcd".
            return s.Substring(0, s.Length - len);
        }
    }
}
