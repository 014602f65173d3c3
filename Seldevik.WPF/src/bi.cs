// Stand-in for a hidden-value helper that an obfuscator put in place of this assembly's own literals. It decodes
// nothing: members that yield a number throw NotSupportedException naming the id. The values are not in these sources.
internal static class bi
{
    internal static int aci(int id) => throw new System.NotSupportedException("Hidden constant bi.aci(" + id + ") is not available.");
}
