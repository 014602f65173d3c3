// Stand-in for a hidden resource string: the obfuscator put the key "yh" in place of the program's
// own message, and these sources do not hold it. Nothing is decoded: it yields null. It sits in the
// Resources class (not the global namespace) because that is where its callers read it.
namespace Seldevik.Plotting.Properties {
    internal partial class Resources {
        internal static string yh => null;
    }
}
