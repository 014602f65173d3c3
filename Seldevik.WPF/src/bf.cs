// Stand-in for a hidden-value helper that an obfuscator put in place of this assembly's own literals. It decodes
// nothing: members that yield a string return null. The values are not in these sources.
internal static class bf
{
    internal static string ace(int id) => null;
}
