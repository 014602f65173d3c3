// Stand-in for the obfuscator's hidden-string helper (see /work/shared/BUILD.md, "Hidden strings and numbers"). It
// decodes nothing: every string it yields is null.
internal static class StringTable
{
    internal static string LookupString(int id)
    {
        return null;
    }
}
