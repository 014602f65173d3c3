// Stand-in for a hidden-value helper that an obfuscator put in place of this assembly's own literals. It decodes
// nothing: members that yield a number throw NotSupportedException naming the id. The values are not in these sources.
internal static class ConstantTable
{
    internal static int su(int id) => throw new System.NotSupportedException("Hidden constant ConstantTable.su(" + id + ") is not available.");

    internal static double sx(int id) => throw new System.NotSupportedException("Hidden constant ConstantTable.sx(" + id + ") is not available.");

    internal static float sw(int id) => throw new System.NotSupportedException("Hidden constant ConstantTable.sw(" + id + ") is not available.");
}
