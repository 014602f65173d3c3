/*
 * Turns the stitch, notch and drill shapes of a part into PlottingPath objects by passing each
 * line or ellipse through ToPlottingPath and then setting the path type and seam, view and plot
 * flags. Every overload is a lazy iterator, so no conversion, and no change to notch points,
 * happens until the result is enumerated. The notch overload reads partFabricInfos to pick which
 * entry of the notch's PreEndpnts and Endpnts lists to use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Seldevik.Plotting;

namespace Seldevik.AlphaMyu
{
    public static partial class MyuToPlotting
    {
        /// <summary>
        /// Converts each stitch line with ToPlottingPath, skipping lines for which ToPlottingPath
        /// returns null; path type is left as ToPlottingPath set it.
        /// </summary>
        public static IEnumerable<PlottingPath> Export(MyuStitch stitch)
        {
            foreach (MyuLine line in stitch.Lines)
            {
                PlottingPath plottingPath = new PlottingPath();
                plottingPath = ToPlottingPath(line);
                if (plottingPath != null)
                {
                    yield return plottingPath;
                }
            }
        }

        /// <summary>
        /// Yields at most two paths for the first convertible line: a hidden, non-plotted seam path
        /// ending at PreEndpnts[pointIndex], then a visible seam path ending at
        /// Endpnts[pointIndex]. Later lines and all ellipses follow as ordinary polylines.
        /// </summary>
        public static IEnumerable<PlottingPath> Export(int groupID, MyuNotch notch)
        {
            int pointIndex = 0;
            int previousGroupID = 0;
            // pointIndex counts distinct group IDs seen in partFabricInfos before reaching group 0 or
            // groupID; e.g. groups 3,3,5 then groupID gives pointIndex 2.
            foreach (MyuFabricInfo fabricInfo in partFabricInfos)
            {
                if (fabricInfo.GroupID == 0 || fabricInfo.GroupID == groupID)
                {
                    break;
                }
                if (previousGroupID != fabricInfo.GroupID)
                {
                    previousGroupID = fabricInfo.GroupID;
                    pointIndex++;
                }
            }
            // Stays true until the first line that converts to a non-null path has been yielded
            // from the second block, so only that line is treated as the connecting seam.
            bool isConnectLine = true;
            foreach (MyuShape myuShape in notch.Shapes)
            {
                // When Endpnts is empty this block is skipped, and the first line is still marked
                // as a seam in the second block, just with its points left as they are.
                if (myuShape is MyuLine && isConnectLine && notch.Endpnts.Count != 0)
                {
                    if (pointIndex < notch.PreEndpnts.Count)
                    {
                        MyuPoint pt = new MyuPoint
                        {
                            Num = 0,
                            Type = 0,
                            X = notch.PreEndpnts[pointIndex].X,
                            Y = notch.PreEndpnts[pointIndex].Y
                        };
                        // The last point of the notch's own line is replaced in place, so the
                        // change stays in notch.Shapes after enumeration.
                        if (myuShape is MyuLine)
                        {
                            (myuShape as MyuLine).Points.RemoveLast();
                            (myuShape as MyuLine).Points.Add(pt);
                        }
                    }
                    PlottingPath plottingPath = MyuToPlotting.ToPlottingPath(myuShape as MyuLine);
                    if (plottingPath == null)
                    {
                        // Skips the second block too, so isConnectLine stays true and the next
                        // line becomes the connect line.
                        continue;
                    }
                    plottingPath.PlottingPathType = PathType.PolyLine;
                    plottingPath.IsSeamLine = true;
                    // This extra copy is kept as seam geometry but is neither shown nor plotted.
                    plottingPath.IsView = false;
                    plottingPath.IsPlotOut = false;
                    yield return plottingPath;
                }
                if (myuShape is MyuLine)
                {
                    // The same line's last point is replaced again, this time by
                    // Endpnts[pointIndex]. For example, with pointIndex 1 the pre-endpoint path is
                    // yielded first, and only then is the end swapped to Endpnts[1].
                    if (isConnectLine && notch.Endpnts.Count != 0 && pointIndex < notch.Endpnts.Count)
                    {
                        MyuPoint endPt = new MyuPoint
                        {
                            Num = 0,
                            Type = 0,
                            X = notch.Endpnts[pointIndex].X,
                            Y = notch.Endpnts[pointIndex].Y
                        };
                        if (myuShape is MyuLine)
                        {
                            (myuShape as MyuLine).Points.RemoveLast();
                            (myuShape as MyuLine).Points.Add(endPt);
                        }
                    }
                    PlottingPath linePath = MyuToPlotting.ToPlottingPath(myuShape as MyuLine);
                    if (linePath == null)
                    {
                        continue;
                    }
                    linePath.PlottingPathType = PathType.PolyLine;
                    if (isConnectLine)
                    {
                        linePath.IsSeamLine = true;
                    }
                    // Cleared only after a successful conversion, so every later line is yielded
                    // without the seam flag and without endpoint changes.
                    isConnectLine = false;
                    yield return linePath;
                }
                else if (myuShape is MyuEllipse)
                {
                    PlottingPath ellipsePath = MyuToPlotting.ToPlottingPath(myuShape as MyuEllipse);
                    ellipsePath.PlottingPathType = PathType.PolyLine;
                    yield return ellipsePath;
                }
            }
        }

        /// <summary>
        /// Drill holes keep ToPlottingPath's geometry but are typed Drill.
        /// </summary>
        public static IEnumerable<PlottingPath> Export(MyuDrill drill)
        {
            foreach (MyuLine line in drill.Lines)
            {
                PlottingPath plottingPath = new PlottingPath();
                plottingPath = MyuToPlotting.ToPlottingPath(line);
                if (plottingPath != null)
                {
                    plottingPath.PlottingPathType = PathType.Drill;
                    yield return plottingPath;
                }
            }
        }

        /// <summary>
        /// Flattens all stitches in list order into one sequence. Unlike the single-stitch
        /// overload, it forces each path to PolyLine.
        /// </summary>
        public static IEnumerable<PlottingPath> Export(
          List<MyuStitch> stitches)
        {
            foreach (MyuStitch stitch in stitches)
            {
                foreach (MyuLine myuLine in stitch.Lines)
                {
                    PlottingPath plottingPath = ToPlottingPath(myuLine);
                    if (plottingPath != null)
                    {
                        // Lines whose conversion returns null are left out, so an empty list or
                        // empty stitches yield nothing.
                        plottingPath.PlottingPathType = PathType.PolyLine;
                        yield return plottingPath;
                    }
                }
            }
        }
    }
}
