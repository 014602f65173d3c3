/*
 * Turns Myu records into Plotting objects. Text records and part-info positions become
 * PlottingText items: tokens in the text are replaced, the text is decoded, and a base angle is
 * measured against a fixed reference vector. For part-info text, corners are also adjusted and the
 * angle is corrected for mirrored positions. Separately, a mirror transform is built from the
 * parent part's mirror axis. A piece outline is found by trying visible paths (or texts when there
 * are no paths), then seam lines, then sew lines, until one gives non-empty bounds.
 */
using Seldevik.Plotting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.IO;

namespace Seldevik.AlphaMyu
{
    public static partial class MyuToPlotting
    {
        #region それ以外

        /// <summary>
        /// Builds the part-info text for one position from pos.PartInfo. The text is only added to
        /// piece.Texts when the parent part shows info, but piece.PartInfo is set in either case.
        /// </summary>
        private static void LoadTextRecoverPoint(PlottingPiece piece, MyuPos pos, int ver, List<string> changedFuncNames)
        {
            var mpi = pos.PartInfo;

            PlottingText plottingText = new PlottingText()
            {
                Color = ad.abj(1),
                Height = mpi.Height,
                Pitch = mpi.Pitch,
                PitchLow = mpi.PitchRow,
                VOrigin = mpi.VOrigin,
                HOrigin = mpi.HOrigin,
                Font = mpi.Font,
                IsVertical = mpi.IsVertical,
                SlantAngle = mpi.SlantAngle,
                IsPlotOut = ad.abj(3) != 0,
                IsPartInfo = ad.abj(3) != 0,
                X1 = mpi.X1,
                Y1 = mpi.Y1,
                X2 = mpi.X2,
                Y2 = mpi.Y2
            };
            // This runs after the initializer, so mpi.textAlign, not mpi.HOrigin, is the
            // horizontal origin the text keeps.
            plottingText.HOrigin = mpi.textAlign;
            plottingText.Location = new Point(mpi.X, mpi.Y);
            // Tokens are replaced before decoding, so they are matched in the raw stored form.
            plottingText.Text = MyuTextDecoder.Decode(MyuToPlotting.ReplaceTextTokens(mpi, mpi.GetPartInfo()));
            // For Ver 0 data, the X2/Y2 corner is moved along the line toward Location. The step
            // taken is (start - end) / length * shift. Example: Location (0,0) and corner (30,40)
            // give length 50; a shift of 5 moves the corner to (27,36). If the two points
            // coincide, length is zero and the divisions give non-finite coordinates.
            if (mpi.Ver == 0)
            {
                Point end = new Point(plottingText.X2, plottingText.Y2);
                Point start = new Point(plottingText.Location.X, plottingText.Location.Y);
                double dy = end.Y - start.Y;
                double dx = start.X - end.X;
                double length = Math.Sqrt(dy * dy + dx * dx);
                double normalY = dy / length;
                double normalX = dx / length;
                double rowCount = mpi.GetRowCount();
                Vector diagonal = Point.Subtract(plottingText.Location, new Point(plottingText.X2, plottingText.Y2));
                // The shift grows with the Location-to-corner distance and shrinks as the row
                // count rises.
                double shift = diagonal.Length / rowCount / ad.aeo(10);
                plottingText.X2 += shift * normalX;
                plottingText.Y2 -= shift * normalY;
            }
            Point location = new Point(mpi.X, mpi.Y);
            Point point = new Point(plottingText.X1, plottingText.Y1);
            Point point1 = new Point(plottingText.X2, plottingText.Y2);
            // AngleBetween gives signed degrees, so a clockwise turn from the X1/Y1 direction to
            // the X2/Y2 direction yields a negative value. Below the threshold, Location and the
            // X1/Y1 corner swap places.
            if (Vector.AngleBetween(point - location, point1 - location) < ad.aeo(1))
            {
                plottingText.Location = new Point(point.X, point.Y);
                plottingText.X1 = location.X;
                plottingText.Y1 = location.Y;
            }
            // The angle is measured from the unswapped mpi.X/mpi.Y point toward the possibly
            // shifted X2/Y2 corner.
            plottingText.BaseAngle = MyuToPlotting.GetAngle(location.X, location.Y, point1.X, point1.Y);
            PositionAxis positionAxis = new PositionAxis(pos.X0, pos.Y0, pos.X1, pos.Y1, pos.X2, pos.Y2);
            // num3 is the signed angle of the position's first axis, from point0 to point1.
            double num3 = Vector.AngleBetween(new Vector(ad.aeo(2), ad.aeo(1)), positionAxis.point1 - positionAxis.point0);
            if (pos.IsMirrored)
            {
                // When mirrored, the base angle is replaced by the axis angle minus the original
                // angle.
                plottingText.BaseAngle = num3 - plottingText.BaseAngle;
                plottingText.IsMirrored = ad.abj(3) != 0;
            }
            if (pos.ParentPart.isShowInfo)
            {
                // UpdateGeometry is skipped when ver equals ad.abj(16); the text is still added.
                if (ver != ad.abj(16))
                {
                    plottingText.UpdateGeometry(ver, changedFuncNames);
                }
                piece.Texts.Add(plottingText);
            }
            piece.PartInfo = pos.PartInfo.GetPartInfoForGroup();
        }
 
        /// <summary>
        /// Builds a text from a stored MyuText for the caller to place. Unlike
        /// LoadTextRecoverPoint, there is no corner swap and no mirror correction; the base angle
        /// runs from Location to X2/Y2.
        /// </summary>
        private static PlottingText GetText(MyuText myuText, int ver, MyuPartInfo mpi, List<string> changedFuncNames)
        {
            PlottingText plottingText = new PlottingText()
            {
                Id = myuText.ID,
                Color = myuText.Color,
                Height = myuText.Height,
                Pitch = myuText.Pitch,
                PitchLow = myuText.PitchRow,
                VOrigin = myuText.VOrigin,
                HOrigin = myuText.HOrigin,
                Location = new Point(myuText.X, myuText.Y),
                X1 = myuText.X1,
                Y1 = myuText.Y1,
                X2 = myuText.X2,
                Y2 = myuText.Y2,
                Text = myuText.Text,
                Font = myuText.Font,
                IsVertical = myuText.IsVertical,
                SlantAngle = myuText.SlantAngle,
                IsPlotOut = ad.abj(3) != 0,
                IsPartInfo = myuText.IsInfo
            };
            // Replacement must precede decoding, as in LoadTextRecoverPoint.
            plottingText.Text = MyuToPlotting.ReplaceTextTokens(mpi, plottingText.Text);
            plottingText.Text = MyuTextDecoder.Decode(plottingText.Text);
            plottingText.BaseAngle = MyuToPlotting.GetLineAngle(plottingText.Location.X, plottingText.Location.Y, plottingText.X2, plottingText.Y2);
            if (ver != ad.abj(16))
            {
                plottingText.UpdateGeometry(ver, changedFuncNames);
            }
            return plottingText;
        }

        #endregion

        #region 変換

        /// <summary>
        /// 配置
        /// </summary>
        private static TransformGroup GetMirrorTransform(MyuPos myuPos)
        {
            // The mirror axis is the line through the parent part's two mirror points.
            Point point = new Point(myuPos.ParentPart.mirrorX1, myuPos.ParentPart.mirrorY1);
            Point point1 = new Point(myuPos.ParentPart.mirrorX2, myuPos.ParentPart.mirrorY2);
            Vector vector = point1 - point;
            Point center = MyuToPlotting.GetMidpoint(point, point1);
            // This is the signed angle from the axis to the reference vector, scaled by a factor.
            double num = Vector.AngleBetween(vector, new Vector(ad.aeo(1), ad.aeo(2))) * ad.aeo(4);
            // TransformGroup applies its children in order, scale first and then rotation. Both
            // are centred on the axis midpoint, so that point stays fixed.
            return new TransformGroup() { Children = { new ScaleTransform(ad.aeo(3), ad.aeo(2), center.X, center.Y), new RotateTransform(num, center.X, center.Y) } };
        }

        #endregion

        #region 図形

        /// <summary>
        /// MYUのパーツの図形を作る
        /// </summary>
        private static Geometry MyuPieceToPlotting(PlottingPiece piece)
        {
            PathGeometry pathGeometry = new PathGeometry();
            int num = ad.abj(3);
            Geometry surroundingsGeometry;

            foreach (PlottingPath current in piece.Pathes)
            {
                if (current.IsView)
                {
                    pathGeometry.AddGeometry(current.Geometry);
                }
            }
            // Texts are used only when the piece has no paths at all. If there are paths but none
            // is visible, the first attempt stays empty and falls through.
            if (piece.Pathes.Count == 0)
            {
                foreach (PlottingText returns2 in piece.Texts)
                {
                    pathGeometry.AddGeometry(returns2.Geometry);
                }
            }
            surroundingsGeometry = pathGeometry.GetSurroundingsGeometry(num);
            if (!surroundingsGeometry.Bounds.IsEmpty)
            {
                return surroundingsGeometry;
            }

            // Clearing keeps the seam attempt from mixing with the earlier geometry.
            pathGeometry.Clear();
            // The seam pass needs enough seam lines to run, and it takes only the visible ones.
            if (piece.Pathes.Where((PlottingPath x) => x.IsSeamLine).Count<PlottingPath>() > ad.abj(1))
            {
                foreach (PlottingPath current3 in piece.Pathes)
                {
                    if (current3.IsSeamLine 
                        && current3.IsView)
                    {
                        pathGeometry.AddGeometry(current3.Geometry);
                    }
                }
                surroundingsGeometry = pathGeometry.GetSurroundingsGeometry(num);
                if (!surroundingsGeometry.Bounds.IsEmpty)
                {
                    return surroundingsGeometry;
                }
            }

            pathGeometry.Clear();
            // The sew pass ignores IsView. Its result is returned even when empty. If this pass
            // does not run, the empty geometry from the last attempt is returned.
            if (piece.Pathes.Where((PlottingPath x) => x.IsSewLine).Count<PlottingPath>() > ad.abj(1))
            {
                foreach (PlottingPath current4 in piece.Pathes)
                {
                    if (current4.IsSewLine)
                    {
                        pathGeometry.AddGeometry(current4.Geometry);
                    }
                }
                surroundingsGeometry = pathGeometry.GetSurroundingsGeometry(num);
            }
            return surroundingsGeometry;
        }

        #endregion

        #region テキスト

        /// <summary>
        /// テキストの置き換え
        /// </summary>
        private static string ReplaceTextTokens(MyuPartInfo mpi, string text)
        {
            // Replacements run in sequence, so a value inserted early that contains a later token
            // is replaced again. A null replacement value inserts nothing.
            string str = text;
            // Only the bare file name is used; for example, "patterns/shirt.dat" becomes "shirt".
            str = str.Replace(aa.abg(30275), Path.GetFileNameWithoutExtension(mpi.FileName));
            str = str.Replace(aa.abg(30313), mpi.ProductNumber);
            str = str.Replace(aa.abg(30276), mpi.Size);
            // Fabric tokens are replaced only when the fabric count passes the check, and then
            // from the first fabric. Otherwise they stay in the text.
            if (mpi.Fabrics.Count > ad.abj(1))
            {
                str = str.Replace(aa.abg(30323), mpi.Fabrics.First().Name);
                str = str.Replace(aa.abg(30282), mpi.Fabrics.First().Count);
            }
            str = str.Replace(aa.abg(30290), mpi.PartName);
            str = str.Replace(aa.abg(30252), aa.abg(30260));
            // partComment is a class-level member, not taken from mpi.
            str = str.Replace(aa.abg(30298), partComment);
            return str;
        }

        #endregion

        #region 座標計算

        /// <summary>
        /// Adds the coordinates and divides each sum by ad.aeo(0). GetMirrorTransform uses the
        /// result as its scale and rotation centre.
        /// </summary>
        private static Point GetMidpoint(Point start, Point end)
        {
            Point point;
            point = new Point();
            point.X = (end.X + start.X) / ad.aeo(0);
            point.Y = (end.Y + start.Y) / ad.aeo(0);
            return point;
        }

        /// <summary>
        /// Returns signed degrees in (-180, 180] from the reference vector to the start-to-end
        /// vector. Coincident points give 0, since AngleBetween takes Atan2 of a zero cross product
        /// and a zero dot product.
        /// </summary>
        private static double GetAngle(double startX, double startY, double endX, double endY)
        {
            Vector vector1 = new Vector(ad.aeo(1), ad.aeo(2));
            return Vector.AngleBetween(vector1, new Point(endX, endY) - new Point(startX, startY));
        }

        /// <summary>
        /// Same reference vector, taking a direction that has already been computed.
        /// </summary>
        private static double GetAngle(Vector dir)
        {
            return Vector.AngleBetween(new Vector(ad.aeo(1), ad.aeo(2)), dir);
        }

        /// <summary>
        /// Same calculation as GetAngle; GetText uses this one.
        /// </summary>
        private static double GetLineAngle(double startX, double startY, double endX, double endY)
        {
            return Vector.AngleBetween(new Vector(ad.aeo(1), ad.aeo(2)), new Point(endX, endY) - new Point(startX, startY));
        }

        private static double GetLineAngle(Point start, Point end) => MyuToPlotting.GetLineAngle(start.X, start.Y, end.X, end.Y);


        #endregion

        #region 要素毎

        /// <summary>
        /// An iterator: it yields a single seam path with one segment, built lazily when
        /// enumerated, with a new object on each enumeration.
        /// </summary>
        private static IEnumerable<PlottingPath> ToSeamLinePaths(MyuStitch mst)
        {
            PlottingPath plottingPath = new PlottingPath()
            {
                IsSeamLine = true,
                Color = mst.Color,
                IsVertical = mst.IsVertical,
                Points = { new Line(mst.X1, mst.Y1, mst.X2, mst.Y2) }
            };
            yield return plottingPath;
        }

        #endregion
    }
}
