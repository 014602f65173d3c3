// Stand-ins for the obfuscator's hidden-value helpers that this assembly calls
// (ad, aa, ConstantPool). The program's own strings and numbers are not in these sources and
// are not decoded here: a member that yields a string returns null, and a member that yields a
// number throws NotSupportedException naming the id. Jobs that need these values do not work;
// that is known.
using System;

internal static class ad
{
    internal static int abj(int id) => throw new NotSupportedException("Hidden number ad.abj(" + id + ") is not available.");

    internal static double aeo(int id) => throw new NotSupportedException("Hidden number ad.aeo(" + id + ") is not available.");
}

internal static class aa
{
    internal static string abg(int id) => null;
}

internal static class ConstantPool
{
    internal static int Int32(int id) => throw new NotSupportedException("Hidden number ConstantPool.Int32(" + id + ") is not available.");

    internal static double Double(int id) => throw new NotSupportedException("Hidden number ConstantPool.Double(" + id + ") is not available.");
}
