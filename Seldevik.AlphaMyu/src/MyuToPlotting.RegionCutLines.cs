using Seldevik.Plotting;
using System.Collections.Generic;

namespace Seldevik.AlphaMyu;

/// <summary>
/// Extension-style helpers for converting Myu programs into a
/// <see cref="PlottingPath"/> stream.
///
/// Every <see cref="MyuLine"/> of every <see cref="MyuGrCutline"/> in a
/// <see cref="MyuGrRegion"/> becomes one <see cref="PlottingPath"/>.
/// </summary>
public static partial class MyuToPlotting
{
    /// <summary>Stream the lines of a Myu region as plotting paths.</summary>
    public static IEnumerable<PlottingPath> ToPlottingSource(this MyuGrRegion region)
    {
        // Iterator method: nothing is read from region until enumeration starts, and each
        // enumeration walks the cutlines again, so callers that need a stable snapshot should
        // materialise it.
        foreach (var cutline in region.GrCutLine)
        {
            // Order is preserved: all lines of one cutline are yielded before the next cutline
            // begins.
            foreach (var line in cutline.Lines)
                yield return ToPlottingPath(line);
        }
    }
}
