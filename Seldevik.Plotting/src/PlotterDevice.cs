/*
 * Declares PlotterDevice, in which Other is 2 yet is listed after a member valued 3.
 */
namespace Seldevik.Plotting
{
    public enum PlotterDevice
    {
        Mutoh_AC800 = 0,
        Graphtec_CE5000 = 1,
        Graphtec_FCX2000 = 3,
        Other = 2,
        HP_PenPlot_44m4 = 4,
        HP_PenPlot_44m5 = 5,
        HP_Graph_46k5 = 6,
    }
}
