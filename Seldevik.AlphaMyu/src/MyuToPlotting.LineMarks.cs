/*
 * Converts Myu shapes into lazily produced sequences of PlottingPath objects. Each overload passes
 * its shape's lines through ToPlottingPath and marks the results as line paths. The contraction
 * and arrow-head overloads then emit their arrows through makePath, coloured with the last
 * converted line's colour. The notch and gather overloads extend each path with its line's first
 * and last points and differ only in the closed flag. Every overload is an iterator, so nothing is
 * converted until the result is enumerated, and enumerating again converts again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using Seldevik.Plotting;

namespace Seldevik.AlphaMyu
{
    public static partial class MyuToPlotting
    {
        /// <summary>
        /// Example: if the lines convert to colours 3 and then 5, every arrow is drawn with 5; if
        /// no line converts, the arrows get 0.
        /// </summary>
        public static IEnumerable<PlottingPath> Convert(MyuContraction contraction)
        {
            PlottingPath plotA;
            int col = 0;
            foreach (MyuLine line in contraction.Lines)
            {
                plotA = new PlottingPath();
                // ToPlottingPath may return null for a line; such lines are skipped and do not change the
                // arrow colour.
                plotA = ToPlottingPath(line);
                if (plotA != null)
                {
                    plotA.PlottingPathType = PathType.lines;
                    yield return plotA;
                    // col is read only after the consumer resumes the iterator, so any change the
                    // consumer makes to the yielded path's Color carries over to the arrows.
                    col = plotA.Color;
                    plotA = null;
                }
            }
            foreach (MyuArrow arrow in contraction.Arrows)
            {
                yield return makePath(arrow, col);
            }
        }
        public static IEnumerable<PlottingPath> Convert(MyuNotch notch)
        {
            PlottingPath plotA;
            foreach (MyuLine line in notch.Shapes)
            {
                plotA = new PlottingPath();
                plotA = ToPlottingPath(line);
                if (plotA != null)
                {
                    plotA.PlottingPathType = PathType.lines;
                    // The start point and then the end point are appended to the converted path
                    // data before the path is handed on.
                    plotA.PathData += line.Points[0].X.ToString() + " " + line.Points[0].Y.ToString() + " ";
                    plotA.LocalClosed = true;
                    plotA.PathData += line.Points[line.Points.Count - 1].X.ToString() + " " + line.Points[line.Points.Count - 1].Y.ToString() + " ";
                    yield return plotA;
                    plotA = null;
                }
            }
        }
        /// <summary>
        /// Yields exactly one path, which may be null if ToPlottingPath returns null.
        /// </summary>
        public static IEnumerable<PlottingPath> Convert(MyuArrow arrow, int col)
        {
            PlottingPath plotB;
            plotB = makePath(arrow, col);
            yield return plotB;
        }
        public static IEnumerable<PlottingPath> Convert(MyuArrowHead arrowHead, int col)
        {
            PlottingPath plotA;
            int color = 0;
            foreach (MyuLine line in arrowHead.Lines)
            {
                plotA = new PlottingPath();
                plotA = ToPlottingPath(line);
                if (plotA != null)
                {
                    plotA.PlottingPathType = PathType.lines;
                    yield return plotA;
                    color = plotA.Color;
                    plotA = null;
                }
            }
            // As in the contraction overload, arrows take the colour of the last line that
            // converted, or 0 when none did.
            foreach (MyuArrow arrow in arrowHead.Arrows)
            {
                yield return makePath(arrow, color);
            }
        }
        /// <summary>
        /// Padding lines are passed through with only their path type set; no end points are
        /// appended, and LocalClosed keeps whatever ToPlottingPath gave it.
        /// </summary>
        public static IEnumerable<PlottingPath> Convert(MyuPadding padding)
        {
            PlottingPath plotA;
            foreach (MyuLine line in padding.Lines)
            {
                plotA = new PlottingPath();
                plotA = ToPlottingPath(line);
                if (plotA != null)
                {
                    plotA.PlottingPathType = PathType.lines;
                    yield return plotA;
                }
            }
        }
        public static IEnumerable<PlottingPath> Convert(MyuGather gather)
        {
            PlottingPath plotA;
            foreach (MyuLine line in gather.Lines)
            {
                plotA = new PlottingPath();
                plotA = ToPlottingPath(line);
                if (plotA != null)
                {
                    plotA.PlottingPathType = PathType.lines;
                    // This appends the first and then the last point, as for notches, but the path
                    // is then marked open; a line with no points fails here at index 0.
                    plotA.PathData += line.Points[0].X.ToString() + " " + line.Points[0].Y.ToString() + " ";
                    plotA.PathData += line.Points[line.Points.Count - 1].X.ToString() + " " + line.Points[line.Points.Count - 1].Y.ToString() + " ";
                    plotA.LocalClosed = false;
                    yield return plotA;
                    plotA = null;
                }
            }
        }
    }
}
