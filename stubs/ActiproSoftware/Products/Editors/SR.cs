// Stand-in for ActiproSoftware.Products.Editors string resources (not served by any registry): built-in (English) texts for the
// value editors (as in the property grid), keyed by SRName, with custom strings set and cleared by the program's localizers.
using System.Collections.Generic;

namespace ActiproSoftware.Products.Editors
{
    public enum SRName
    {
        TrueText,
        FalseText,
        NullValueText,
    }

    public static class SR
    {
        static readonly StringTable<SRName> Table = new StringTable<SRName>(new Dictionary<SRName, string>
        {
            [SRName.TrueText] = "True",
            [SRName.FalseText] = "False",
            [SRName.NullValueText] = "(none)",
        });

        public static string GetString(string name) => Table.GetString(name);

        public static void SetCustomString(string name, string value) => Table.SetCustomString(name, value);

        public static void ClearCustomStrings() => Table.ClearCustomStrings();
    }
}
