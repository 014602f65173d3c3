namespace Seldevik
{
    /// <summary>
    /// Units that <see cref="UnitConvert.ToDIP"/> and <see cref="UnitConvert.ToLogical"/> convert
    /// from and to.
    /// </summary>
    public enum LengthUnits
    {
        MM,
        CM,
        Inch,
        DIP
    }
}
