// Stand-ins for the obfuscator's hidden-value helpers that this assembly calls
// (ResourceStringTable, ca, bv, UnicodeText). The program's own strings and numbers are not in
// these sources and are not decoded here: a member that yields a string returns null, and a
// member that yields a number throws NotSupportedException naming the id. Jobs that need
// these values do not work; that is known.
using System;

internal static class ResourceStringTable
{
    internal static string LookupString(int id) => null;
}

internal static class bv
{
    internal static string adx(int id) => null;
}

internal static class ca
{
    internal static double aee(int id) => throw new NotSupportedException("Hidden number ca.aee(" + id + ") is not available.");
}

internal static class UnicodeText
{
    internal static string f0x => null;
    internal static string f0xd => null;
    internal static string f0x1 => null;
    internal static string f5o => null;
    internal static string f5q => null;
    internal static string f5s => null;
    internal static string f5u => null;
    internal static string f5v => null;
    internal static string f5w => null;
    internal static string f5y => null;
    internal static string f5z => null;
}
