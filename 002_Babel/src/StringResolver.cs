// Stand-in for an obfuscator's hidden-string helper (see BUILD.md, "Hidden strings and numbers"):
// it decodes nothing. Every string it would yield is returned as null.
internal static class StringResolver
{
    public static string GetString(int id)
    {
        return null;
    }
}
