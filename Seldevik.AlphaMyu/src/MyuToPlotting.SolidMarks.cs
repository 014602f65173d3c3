using Seldevik.Plotting;
using System.Collections.Generic;

namespace Seldevik.AlphaMyu
{
    /// <summary>
    /// Provides conversion methods from Myu types to Plotting.
    /// </summary>
    public static partial class MyuToPlotting
    {
        /// <summary>
        /// Converts a MyuGather to a list of PlottingPath.
        /// </summary>
        /// <param name="myuGather">The source MyuGather.</param>
        /// <returns>An enumerable of PlottingPath.</returns>
        public static IEnumerable<PlottingPath> ToPlottingPaths(this MyuGather myuGather)
        {
            // Iterator method: nothing here runs until the result is enumerated, so a null gather
            // yields an empty sequence rather than throwing, and no argument check happens at call
            // time.
            if (myuGather == null) yield break;

            foreach (var line in myuGather.Lines)
            {
                // Each enumeration converts the lines again and returns new path objects, so
                // changing a path's type after one pass does not carry over to the next.
                var path = line.ToPlottingPath();
                // Lines that fail to convert are dropped without any error, so the path count can
                // be lower than the line count.
                if (path != null)
                {
                    // Every marking is drawn solid whatever type the conversion set, because the
                    // plotter draws gathers as plain strokes.
                    path.PlottingPathType = PathType.Solid;
                    yield return path;
                }
            }
        }

        /// <summary>
        /// Converts a MyuCrossmark to a list of PlottingPath.
        /// </summary>
        /// <param name="myuCrossmark">The source MyuCrossmark.</param>
        /// <returns>An enumerable of PlottingPath.</returns>
        public static IEnumerable<PlottingPath> ToPlottingPaths(this MyuCrossmark myuCrossmark)
        {
            // Same lazy, null-tolerant pattern as the gather overload; keep the four overloads in
            // step.
            if (myuCrossmark == null) yield break;

            foreach (var line in myuCrossmark.Lines)
            {
                var path = line.ToPlottingPath();
                if (path != null)
                {
                    path.PlottingPathType = PathType.Solid;
                    yield return path;
                }
            }
        }

        /// <summary>
        /// Converts a MyuBustPoint to a list of PlottingPath.
        /// </summary>
        /// <param name="myuBustPoint">The source MyuBustPoint.</param>
        /// <returns>An enumerable of PlottingPath.</returns>
        public static IEnumerable<PlottingPath> ToPlottingPaths(this MyuBustPoint myuBustPoint)
        {
            // Null yields an empty sequence once enumerated.
            if (myuBustPoint == null) yield break;

            foreach (var line in myuBustPoint.Lines)
            {
                var path = line.ToPlottingPath();
                if (path != null)
                {
                    path.PlottingPathType = PathType.Solid;
                    yield return path;
                }
            }
        }

        /// <summary>
        /// Converts a MyuHangingHole to a list of PlottingPath.
        /// </summary>
        /// <param name="myuHangingHole">The source MyuHangingHole.</param>
        /// <returns>An enumerable of PlottingPath.</returns>
        public static IEnumerable<PlottingPath> ToPlottingPaths(this MyuHangingHole myuHangingHole)
        {
            // Null yields an empty sequence once enumerated.
            if (myuHangingHole == null) yield break;

            foreach (var line in myuHangingHole.Lines)
            {
                var path = line.ToPlottingPath();
                if (path != null)
                {
                    path.PlottingPathType = PathType.Solid;
                    yield return path;
                }
            }
        }
    }
}
