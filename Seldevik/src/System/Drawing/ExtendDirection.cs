namespace System.Drawing
{
    /// <summary>
    /// Direction code returned by <see cref="PointExtensions.GetDirection"/>: the number it
    /// computes, 0 to 20. The code names no members.
    /// </summary>
    public enum ExtendDirection
    {
    }
}
