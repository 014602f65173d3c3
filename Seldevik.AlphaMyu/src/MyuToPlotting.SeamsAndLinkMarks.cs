/*
 * Turns link marks and seams into lazily produced sequences of PlottingPath objects. Each path
 * comes from converting one line with its own ToPlottingPath and is then tagged with a path type,
 * a color and flags. Any line that converts to null is skipped. Seam paths come out in a fixed
 * order: for each corner its shapes, source lines, notch figure 0 shapes and notch figure 1
 * shapes; then all width lines, all width source lines and the extended notch shapes. Because both
 * methods use yield, nothing is converted until the result is enumerated, and each new enumeration
 * builds fresh paths.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Seldevik.Plotting;

namespace Seldevik.AlphaMyu
{
    public static partial class MyuToPlotting
    {
        /// <summary>
        /// Every path produced here is tagged LinkMark and nothing else is set, so its color and
        /// flags stay as the line conversion left them.
        /// </summary>
        public static IEnumerable<PlottingPath> ToPlottingPath(this MyuLinkMark myuLinkMark)
        {
            foreach (var item in myuLinkMark.Lines)
            {
                // The new PlottingPath is replaced at once by the conversion result, so the null
                // check below tests what the line conversion returned.
                PlottingPath plottingPathWork = new PlottingPath();

                plottingPathWork = item.ToPlottingPath();

                if (plottingPathWork == null)
                {
                    continue;
                }

                plottingPathWork.PlottingPathType = PathType.LinkMark;

                yield return plottingPathWork;
            }
        }

        /// <summary>
        /// The color argument goes on most seam paths, but notch shapes map a color of 1 to 0.
        /// </summary>
        public static IEnumerable<PlottingPath> ToPlottingPath(this MyuSeam myuSeam, int color)
        {
            foreach (var seamCorner in myuSeam.SeamCorners)
            {
                foreach (MyuLine item in seamCorner.Shapes)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.PlottingPathType = PathType.SeamLine;
                    plottingPathWork.IsSeamLine = true;
                    plottingPathWork.Color = color;

                    yield return plottingPathWork;
                }

                // Source lines are kept in the output as seam lines but marked neither plotted nor
                // viewed, so consumers can still reach them.
                foreach (var item in seamCorner.SeamSrcLines)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.IsSeamLine = true;
                    plottingPathWork.IsPlotOut = false;
                    plottingPathWork.IsView = false;
                    plottingPathWork.PlottingPathType = PathType.SeamLine;
                    plottingPathWork.Color = color;

                    yield return plottingPathWork;
                }

                // Notch handling for the corner depends on the FigType of the first SeamNotches
                // entry, and First() throws InvalidOperationException if that collection is empty.
                foreach (MyuLine item in seamCorner.SeamNotchesFig0.Shapes)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.PlottingPathType = PathType.SeamLine;

                    // Only a color of 1 is remapped, to 0; any other value passes through, so a
                    // color of 3 stays 3.
                    if (color == 1)
                    {
                        plottingPathWork.Color = 0;
                    }
                    else
                    {
                        plottingPathWork.Color = color;
                    }

                    // Only FigType 1 keeps the converted flags; any other figure type is marked as
                    // a seam line that is neither plotted nor viewed.
                    if (seamCorner.SeamNotches.First().FigType != 1)
                    {
                        plottingPathWork.IsSeamLine = true;
                        plottingPathWork.IsPlotOut = false;
                        plottingPathWork.IsView = false;
                    }

                    if (seamCorner.SeamNotches.First().FigType == 11)
                    {
                        // For FigType 11 the geometry is doubled in size about the line's first
                        // point, which replaces any existing transform. For example, a segment
                        // from (10,5) to (12,5) would then reach (14,5). The line must have at
                        // least one point.
                        plottingPathWork.Geometry.Transform = new ScaleTransform(2, 2, item.Points[0].X, item.Points[0].Y);
                    }

                    yield return plottingPathWork;
                }

                // Figure 1 notch shapes follow the same color, flag and scaling rules as figure 0,
                // still keyed on the corner's first notch.
                foreach (MyuLine item in seamCorner.SeamNotchesFig1.Shapes)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.PlottingPathType = PathType.SeamLine;

                    if (color == 1)
                    {
                        plottingPathWork.Color = 0;
                    }
                    else
                    {
                        plottingPathWork.Color = color;
                    }

                    if (seamCorner.SeamNotches.First().FigType != 1)
                    {
                        plottingPathWork.IsSeamLine = true;
                        plottingPathWork.IsPlotOut = false;
                        plottingPathWork.IsView = false;
                    }

                    if (seamCorner.SeamNotches.First().FigType == 11)
                    {
                        plottingPathWork.Geometry.Transform = new ScaleTransform(2, 2, item.Points[0].X, item.Points[0].Y);
                    }

                    yield return plottingPathWork;
                }
            }

            // Width lines are emitted only after every corner has been processed, as seam lines in
            // the given color with their view and plot flags left unchanged.
            foreach (var seamWidth in myuSeam.SeamWidths)
            {
                foreach (var item in seamWidth.Lines)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.IsSeamLine = true;
                    plottingPathWork.PlottingPathType = PathType.SeamLine;
                    plottingPathWork.Color = color;

                    yield return plottingPathWork;
                }
            }

            // A separate pass over the widths makes all width source lines follow all width lines
            // rather than being interleaved with them.
            foreach (var seamWidth in myuSeam.SeamWidths)
            {
                foreach (var item in seamWidth.SeamSrcLines)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.IsSeamLine = true;
                    plottingPathWork.IsPlotOut = false;
                    plottingPathWork.IsView = false;
                    plottingPathWork.PlottingPathType = PathType.SeamLine;
                    plottingPathWork.Color = color;

                    yield return plottingPathWork;
                }
            }

            // Extended notches use the same color remapping and scaling as corner notches, but
            // each is keyed on its own FigType instead of a corner's first notch.
            foreach (var extendNotch in myuSeam.SeamExtendNotch)
            {
                foreach (MyuLine item in extendNotch.Shapes)
                {
                    PlottingPath plottingPathWork = new PlottingPath();

                    plottingPathWork = item.ToPlottingPath();

                    if (plottingPathWork == null)
                    {
                        continue;
                    }

                    plottingPathWork.PlottingPathType = PathType.SeamLine;

                    if (color == 1)
                    {
                        plottingPathWork.Color = 0;
                    }
                    else
                    {
                        plottingPathWork.Color = color;
                    }

                    if (extendNotch.FigType != 1)
                    {
                        plottingPathWork.IsSeamLine = true;
                        plottingPathWork.IsPlotOut = false;
                        plottingPathWork.IsView = false;
                    }

                    if (extendNotch.FigType == 11)
                    {
                        plottingPathWork.Geometry.Transform = new ScaleTransform(2, 2, item.Points[0].X, item.Points[0].Y);
                    }

                    yield return plottingPathWork;
                }
            }
        }
    }
}
