// Stand-in for the obfuscator's hidden-string helper (see README, "Stand-ins"). It
// decodes nothing: every string it yields is null.
internal static class StringTable
{
    internal static string LookupString(int id)
    {
        return null;
    }
}
