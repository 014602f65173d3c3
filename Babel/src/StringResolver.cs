// Stand-in for an obfuscator's hidden-string helper (see README, "Stand-ins"):
// it decodes nothing. Every string it would yield is returned as null.
internal static class StringResolver
{
    public static string GetString(int id)
    {
        return null;
    }
}
