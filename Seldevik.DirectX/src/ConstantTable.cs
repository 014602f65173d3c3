// Stand-in for a hidden-value helper that an obfuscator put in place of this assembly's own literals. It decodes
// nothing: members that yield a number throw NotSupportedException naming the id. The values are not in these sources.
internal static class ConstantTable
{
    internal static float ec(int id) => throw new System.NotSupportedException("Hidden constant ConstantTable.ec(" + id + ") is not available.");
}
