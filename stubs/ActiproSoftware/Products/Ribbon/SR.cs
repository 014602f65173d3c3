// Stand-in for ActiproSoftware.Products.Ribbon string resources (not served by any registry): built-in (English) texts for the
// ribbon and ribbon window, keyed by SRName, with custom strings set and cleared by the program's localizers.
using System.Collections.Generic;

namespace ActiproSoftware.Products.Ribbon
{
    public enum SRName
    {
        ApplicationButtonText,
    }

    public static class SR
    {
        static readonly StringTable<SRName> Table = new StringTable<SRName>(new Dictionary<SRName, string>
        {
            [SRName.ApplicationButtonText] = "File",
        });

        public static string GetString(string name) => Table.GetString(name);

        public static void SetCustomString(string name, string value) => Table.SetCustomString(name, value);

        public static void ClearCustomStrings() => Table.ClearCustomStrings();
    }
}
