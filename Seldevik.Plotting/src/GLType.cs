/*
 * Declares GLType, with five named values numbered 0 to 4.
 */
namespace Seldevik.Plotting
{
    public enum GLType
    {
        HPGL = 0,
        GPGL = 1,
        PenPlot = 2,
        None = 3,
        GL2 = 4,
    }
}
