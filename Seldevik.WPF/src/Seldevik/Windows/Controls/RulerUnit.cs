namespace Seldevik.Windows.Controls
{
    /// <summary>
    /// The unit a Ruler is marked in.
    /// </summary>
    public enum RulerUnit
    {
        MM,
        CM,
        Inch,
        PX
    }
}
