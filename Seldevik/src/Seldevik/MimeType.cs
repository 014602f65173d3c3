/*
 * Reads MIME types and file extensions from HKEY_CLASSES_ROOT in the registry without write
 * access, returning an empty string when the key or value is missing.
 */
using Microsoft.Win32;
using System;

namespace Seldevik
{
    public static class MimeType
    {
        public static string GetDefaultExtension(string mimeType)
        {
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"MIME\Database\Content Type\" + mimeType, false);
            var value = key != null ? key.GetValue("Extension", null) : null;

            return value == null ? string.Empty : value.ToString();
        }
        public static string GetMimeTypeFromExtension(string extension)
        {
            // The extension is used directly as the key name, so it has to include the leading
            // dot, as in ".png".
            RegistryKey key = Registry.ClassesRoot.OpenSubKey(extension, false);
            var value = key != null ? key.GetValue("Content Type", null) : null;

            return value == null ? string.Empty : value.ToString();
        }
    }
}
