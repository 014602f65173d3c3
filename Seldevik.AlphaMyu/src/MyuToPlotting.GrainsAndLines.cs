/*
 * Builds plotting paths for a grain marking. Each grain entry point picks one set of edge points
 * for the fabric group of the given position, turns the segment or segments between them into line
 * paths, then adds arrow-head paths. makePath and makePath2 run the same group walk; they differ
 * in which edge-point lists they read and in whether arrow heads come from MyuGeometryBuilder or
 * are drawn by hand in makePath2(MyuArrow, int). The two ToPlottingPath overloads convert a single
 * MyuEllipse or MyuLine into a PlottingPath, returning null when there is nothing to draw. Every
 * builder here sets IsPlotOut from the same comparison of ad.abj(3) with zero.
 */
using Seldevik.Plotting;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.AlphaMyu
{
    /// <summary>
    /// MyuPartクラスでプロットに必要な情報パスを抽出するメソッドを格納します。
    /// </summary>
    public static partial class MyuToPlotting
    {
        /// <summary>
        /// Returns the line paths first and then the arrow paths for recty, as an array. HMove
        /// supplies the fabric list of its parent part and the FabricID that selects both the
        /// edge-point set and the arrows.
        /// </summary>
        private static IEnumerable<PlottingPath> makePath(MyuGrain recty, MyuPos HMove)
        {
            var pathDataList = new List<PlottingPath>();
            ObservableCollection<MyuFabricInfo> fabricInfos = HMove.ParentPart.FabricInfos;
            // DistinctBy keeps the first entry of each GroupID in original order, so a list
            // position is the rank of a group's first appearance; arrow FabricIdx values index
            // into this list below.
            var list = fabricInfos.DistinctBy(info => info.GroupID).ToList();
            var groupID = ad.abj(1);
            var index = ad.abj(1);
            MyuLine line = recty.Lines[ad.abj(1)];
            // Walks fabric infos until it reaches group 0 or the position's own FabricID. Each new
            // group ID seen before that steps index by ad.abj(3), but only while Edgepnts1 still
            // has an entry beyond index + ad.abj(3), so index cannot run past Edgepnts1. A repeat
            // of the group last counted does not step again, because groupID remembers it.
            foreach (MyuFabricInfo fabricInfo in partFabricInfos)
            {
                if (fabricInfo.GroupID == 0 || fabricInfo.GroupID == HMove.FabricID)
                {
                    break;
                }
                if (groupID != fabricInfo.GroupID && recty.Edgepnts1.Count > index + ad.abj(3))
                {
                    groupID = fabricInfo.GroupID;
                    index += ad.abj(3);
                }
            }

            // Two parallel segments are drawn, from the Edgepnts1/Edgepnts2 pair and the
            // Edgepnts3/Edgepnts4 pair at index, when the grain type is ad.abj(7). They are also
            // drawn when the type is ad.abj(10), the third/fourth pair exists and its span length
            // differs from ad.aeo(1). Otherwise only the first pair is drawn. The Count test runs
            // before the indexing, so an empty Edgepnts3 is never indexed.
            if (recty.GrainType == ad.abj(7)
                || (recty.GrainType == ad.abj(10)
                    && recty.Edgepnts3.Count != 0
                    && (recty.Edgepnts3[index] - recty.Edgepnts4[index]).Length != ad.aeo(1)))
            {
                var line1 = makePath(recty.Edgepnts1[index], recty.Edgepnts2[index], line);
                var line2 = makePath(recty.Edgepnts3[index], recty.Edgepnts4[index], line);
                var path1 = ToPlottingPath(line1);
                var path2 = ToPlottingPath(line2);
                // Both segment paths get the same PathType, replacing the one ToPlottingPath chose
                // from the line style.
                path1.PlottingPathType = (PathType)ad.abj(10);
                path2.PlottingPathType = (PathType)ad.abj(10);
                pathDataList.Add(path1);
                pathDataList.Add(path2);
            }
            else
            {
                var path = ToPlottingPath(makePath(recty.Edgepnts1[index], recty.Edgepnts2[index], line));
                path.PlottingPathType = (PathType)ad.abj(10);
                pathDataList.Add(path);
            }

            if (recty.GrainType == ad.abj(7))
            {
                foreach (MyuArrow arrow in recty.Arrows)
                {
                    // An arrow is considered only if its FabricIdx is at least ad.abj(1) and below
                    // list.Count, and the list holds at least ad.abj(3) groups; the range test
                    // runs before list is indexed on the next line.
                    if (arrow.FabricIdx >= ad.abj(1) && list.Count >= ad.abj(3) && arrow.FabricIdx < list.Count)
                    {
                        // An arrow matches when its group is the position's FabricID; a FabricID
                        // equal to ad.abj(18) lets every arrow that passed the range test through.
                        if (list[arrow.FabricIdx].GroupID == HMove.FabricID || ad.abj(18) == HMove.FabricID)
                        {
                            var path2 = new PlottingPath();
                            path2 = makePath(arrow, recty.Lines[ad.abj(1)].LineColor);
                            path2.PlottingPathType = (PathType)ad.abj(10);
                            pathDataList.Add(path2);
                        }
                    }
                }
            }
            else if (recty.IsBoth)
            {
                foreach (MyuArrow arrow2 in recty.Arrows)
                {
                    if (arrow2.FabricIdx >= ad.abj(1) && list.Count >= ad.abj(3) && arrow2.FabricIdx < list.Count)
                    {
                        if (list[arrow2.FabricIdx].GroupID == HMove.FabricID || ad.abj(18) == HMove.FabricID)
                        {
                            var path3 = new PlottingPath();
                            path3 = makePath(arrow2, recty.Lines[ad.abj(1)].LineColor);
                            // Unlike the ad.abj(7) branch, these arrow paths keep the PathType set
                            // inside makePath(MyuArrow, int).
                            pathDataList.Add(path3);
                        }
                    }
                }
            }
            else
            {
                var path4 = new PlottingPath();
                // Any other grain draws only the arrow at index ad.abj(1), with no fabric
                // filtering.
                path4 = makePath(recty.Arrows[ad.abj(1)], recty.Lines[ad.abj(1)].LineColor);
                pathDataList.Add(path4);
            }
            return pathDataList.ToArray();
        }

        /// <summary>
        /// Same job as makePath, but reads the alternate edge-point sets and builds arrow heads
        /// through makePath2. Index only moves on while Edgepnts1 still holds a further set.
        /// </summary>
        private static IEnumerable<PlottingPath> makePath2(MyuGrain recty, MyuPos HMove)
        {
            var pathDataList = new List<PlottingPath>();
            ObservableCollection<MyuFabricInfo> fabricInfos = HMove.ParentPart.FabricInfos;
            var list = fabricInfos.DistinctBy(info => info.GroupID).ToList();
            MyuLine line = recty.Lines[ad.abj(1)];
            var index = ad.abj(1);
            var groupID = ad.abj(1);
            foreach (MyuFabricInfo fabricInfo in partFabricInfos)
            {
                if (fabricInfo.GroupID == 0 || fabricInfo.GroupID == HMove.FabricID)
                {
                    break;
                }
                if (groupID != fabricInfo.GroupID && recty.Edgepnts1.Count > index + ad.abj(3))
                {
                    groupID = fabricInfo.GroupID;
                    index += ad.abj(3);
                }
            }

            // Grain types ad.abj(7) and ad.abj(10) both draw two segments here, from the
            // Edgepnts11/22 and Edgepnts33/44 lists, with no empty or length check. Those lists
            // must therefore hold an entry at index. Other types fall back to the
            // Edgepnts1/Edgepnts2 pair.
            if (recty.GrainType == ad.abj(7) || recty.GrainType == ad.abj(10))
            {
                var line2 = makePath(recty.Edgepnts11[index], recty.Edgepnts22[index], line);
                var line3 = makePath(recty.Edgepnts33[index], recty.Edgepnts44[index], line);
                var path1 = ToPlottingPath(line2);
                var path2 = ToPlottingPath(line3);
                path1.PlottingPathType = (PathType)ad.abj(10);
                path2.PlottingPathType = (PathType)ad.abj(10);
                pathDataList.Add(path1);
                pathDataList.Add(path2);
            }
            else
            {
                var line4 = ToPlottingPath(makePath(recty.Edgepnts1[index], recty.Edgepnts2[index], line));
                line4.PlottingPathType = (PathType)ad.abj(10);
                pathDataList.Add(line4);
            }

            // Arrows here are filtered by group only, with no ad.abj(18) wildcard and no minimum
            // list size, unlike makePath.
            if (recty.GrainType == ad.abj(7))
            {
                foreach (MyuArrow arrow in recty.Arrows)
                {
                    // FabricIdx indexes the distinct-group list once it is within range.
                    if (arrow.FabricIdx >= 0 && arrow.FabricIdx < list.Count && list[arrow.FabricIdx].GroupID == HMove.FabricID)
                    {
                        var metaData = new PlottingPath();
                        metaData = makePath2(arrow, recty.Lines[ad.abj(1)].LineColor);
                        metaData.PlottingPathType = (PathType)ad.abj(10);
                        pathDataList.Add(metaData);
                    }
                }
            }
            else if (recty.GrainType == ad.abj(10))
            {
                // Type ad.abj(10) takes just the arrow at index ad.abj(1) and keeps the PathType
                // set in makePath2(MyuArrow, int).
                var extensionMember = new PlottingPath();
                extensionMember = makePath2(recty.Arrows[ad.abj(1)], recty.Lines[ad.abj(1)].LineColor);
                pathDataList.Add(extensionMember);
            }
            else if (recty.IsBoth)
            {
                foreach (MyuArrow arrow2 in recty.Arrows)
                {
                    if (arrow2.FabricIdx >= 0 && arrow2.FabricIdx < list.Count && list[arrow2.FabricIdx].GroupID == HMove.FabricID)
                    {
                        var callrefParam = new PlottingPath();
                        callrefParam = makePath2(arrow2, recty.Lines[ad.abj(1)].LineColor);
                        pathDataList.Add(callrefParam);
                    }
                }
            }
            else
            {
                var path3 = new PlottingPath();
                path3 = makePath2(recty.Arrows[ad.abj(1)], recty.Lines[ad.abj(1)].LineColor);
                pathDataList.Add(path3);
            }
            return pathDataList.ToArray();
        }

        /// <summary>
        /// Wraps one arrow into a path whose geometry comes entirely from MyuGeometryBuilder;
        /// callers may override the PathType afterwards.
        /// </summary>
        private static PlottingPath makePath(MyuArrow line, int color)
        {
            var pathData = new PlottingPath();
            pathData.Color = color;
            pathData.IsPlotOut = ad.abj(3) != 0;
            pathData.PlottingPathType = (PathType)ad.abj(7);
            pathData.Geometry = MyuGeometryBuilder.GetGeometry(line);
            return pathData;
        }

        private static PlottingPath makePath2(MyuArrow line, int color)
        {
            // basePoint lies Length units from StartPoint1 toward EndPoint1. Rotating it by +Angle
            // and -Angle degrees about StartPoint1 gives the two barb ends, so the head's tip is
            // StartPoint1. Example: StartPoint1 (0,0), EndPoint1 (10,0), Length 2 and Angle 30
            // give basePoint (2,0), headPoint1 about (1.73,1.00) and headPoint2 about
            // (1.73,-1.00).
            var vector = line.EndPoint1 - line.StartPoint1;
            vector.Normalize();
            var offset = vector * line.Length;
            var basePoint = new Point(offset.X + line.StartPoint1.X, offset.Y + line.StartPoint1.Y);
            var headPoint1 = new RotateTransform(line.Angle, line.StartPoint1.X, line.StartPoint1.Y).Transform(basePoint);
            var headPoint2 = new RotateTransform(-line.Angle, line.StartPoint1.X, line.StartPoint1.Y).Transform(basePoint);
            var geometry = new PathGeometry();
            // Type 0 and any unlisted type draw only the headPoint2 barb added after this block.
            // ad.abj(3) adds the second barb, ad.abj(6) adds the bar across the two barb ends, and
            // ad.abj(7) adds both, closing a triangle.
            if (line.Type != 0)
            {
                if (line.Type == ad.abj(3))
                {
                    geometry.AddGeometry(new LineGeometry(headPoint1, line.StartPoint1));
                }
                else if (line.Type == ad.abj(6))
                {
                    geometry.AddGeometry(new LineGeometry(headPoint1, headPoint2));
                }
                else if (line.Type == ad.abj(7))
                {
                    geometry.AddGeometry(new LineGeometry(headPoint1, line.StartPoint1));
                    geometry.AddGeometry(new LineGeometry(headPoint1, headPoint2));
                }
            }
            geometry.AddGeometry(new LineGeometry(headPoint2, line.StartPoint1));
            var pathData = new PlottingPath();
            pathData.Color = color;
            pathData.IsPlotOut = ad.abj(3) != 0;
            pathData.PlottingPathType = (PathType)ad.abj(7);
            pathData.Geometry = geometry;
            return pathData;
        }

        /// <summary>
        /// Returns null for a null ellipse, so callers must be ready for a missing path.
        /// </summary>
        private static PlottingPath ToPlottingPath(MyuEllipse ellipse)
        {
            if (!(ellipse == null))
            {
                var path = new PlottingPath();
                path.PlottingPathType = (PathType)ad.abj(3);
                path.Color = ellipse.Color;
                path.IsPlotOut = ad.abj(3) != 0;
                path.Geometry = MyuGeometryBuilder.GetGeometry(ellipse);
                return path;
            }
            return null;
        }

        /// <summary>
        /// Extension method. It returns null when the line has no points; otherwise it returns a
        /// path carrying the line's Id, color, width and geometry.
        /// </summary>
        private static PlottingPath ToPlottingPath(this MyuLine line)
        {
            if (line.Points.Count == 0)
            {
                return null;
            }
            var pathData = new PlottingPath();
            var lineStyle = line.LineStyle;
            // Subtracting ad.abj(3) maps four consecutive styles starting at ad.abj(3) onto cases
            // 0 to 3. For example, a LineStyle of ad.abj(3) + 2 lands in case 2 and gets
            // (PathType)ad.abj(21), while any style outside that run gets (PathType)ad.abj(1).
            switch (lineStyle - ad.abj(3))
            {
                case 0:
                    pathData.PlottingPathType = (PathType)ad.abj(19);
                    break;
                case 1:
                    pathData.PlottingPathType = (PathType)ad.abj(20);
                    break;
                case 2:
                    pathData.PlottingPathType = (PathType)ad.abj(21);
                    break;
                case 3:
                    pathData.PlottingPathType = (PathType)ad.abj(5);
                    break;
                default:
                    pathData.PlottingPathType = (PathType)ad.abj(1);
                    break;
            }
            pathData.Id = line.Id;
            pathData.Color = line.LineColor;
            pathData.IsPlotOut = ad.abj(3) != 0;
            pathData.Width = line.LineWidth;
            pathData.Geometry = MyuGeometryBuilder.GetGeometry(line);
            return pathData;
        }
    }
}
