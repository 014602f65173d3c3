// Stand-in for the ActiproSoftware product string tables (not served by any registry): each product's SR holds the
// built-in texts of that product's controls, keyed by that product's SRName, and lets a program replace them with
// custom (translated) strings.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.Products
{
    internal sealed class StringTable<TName> where TName : struct, Enum
    {
        readonly Dictionary<string, string> _builtIn = new Dictionary<string, string>();
        readonly Dictionary<string, string> _custom = new Dictionary<string, string>();

        public StringTable(IDictionary<TName, string> builtIn)
        {
            foreach (var pair in builtIn)
                _builtIn[pair.Key.ToString()] = pair.Value;
        }

        /// <summary>The custom string when one is set, else the built-in text; null for an unknown name.</summary>
        public string GetString(string name)
        {
            if (_custom.TryGetValue(name, out var custom))
                return custom;
            _builtIn.TryGetValue(name, out var text);
            return text;
        }

        public void SetCustomString(string name, string value) => _custom[name] = value;

        public void ClearCustomStrings() => _custom.Clear();
    }
}
