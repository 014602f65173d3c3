/*
 * Declares PathType. The numeric values do not follow declaration order: for example, Line1 to
 * Line6 are 7 to 12 and SeamLine is 13, and no member has the value 15. Stored integers therefore
 * map to members by value, not by position.
 */
namespace Seldevik.Plotting
{
    public enum PathType
    {
        Line = 0,
        Line1 = 7,
        Line2 = 8,
        Line3 = 9,
        Line4 = 10,
        Line5 = 11,
        Line6 = 12,
        Ellipse = 1,
        Button = 2,
        Arrow = 3,
        Grain = 4,
        Drill = 5,
        Notch = 6,
        LinkMark = 17,
        Gather = 18,
        CrossMark = 19,
        BustPoint = 20,
        HangingHole = 21,
        Extends = 22,
        DimObj = 23,
        SeamLine = 13,
        PartInfo = 14,
        Text = 16,
        Back = 24,
        DashLine = 25,
        DottedAddLine = 26,
        DottedLine = 27,
        Normal = 28,
        OnePointDash = 29,
        PolyLine = 30,
        Solid = 31,
        StrokeStitch = 32,
        TowPointDash = 33,
        lines = 34,
    }
}
