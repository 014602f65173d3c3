using System;
using System.Windows.Shell;

namespace System
{
    /// <summary>
    /// Provides extension methods for <see cref="Uri"/> class.
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Creates a readable string from the uri.
        /// </summary>
        public static string ToReadableString(this Uri uri)
        {
            if (uri.IsAbsoluteUri)
            {
                if (uri.IsFile)
                {
                    return uri.LocalPath;
                }
            }
            return uri.ToString();
        }
    }
}
