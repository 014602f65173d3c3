/*
 * Snaps drawing coordinates in three ways: rounding to a grid, pulling to the nearest guide line
 * within a distance, and limiting a direction to multiples of 45 degrees. The overload for a sized
 * object centres a rectangle on the mouse, grid-snaps its four corners and rebuilds the centre
 * from one of them. SnapAngle45 passes the anchor-to-lead offset to SnapVectorAngle and adds the
 * result back to the anchor. The guide overload snaps X against the vertical guides and Y against
 * the horizontal ones, independently. No state is shared and every method is static.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    /// <summary>
    /// ヘルパー
    /// </summary>
    public static class SnapHelper
    {
        /// <summary>
        /// Adds half a step, divides and truncates with the int cast. For non-negative input with
        /// snapSize 10, 17 gives 2.2, then 2, then 20, and 14 gives 1.9, then 1, then 10.
        /// </summary>
        public static double ToSnap(double source, bool snapToGrid, double snapSize)
        {
            return snapToGrid ? (int)((source + snapSize / 2) / snapSize) * snapSize : source;
        }
        public static Point ToSnap(Point source, bool snapToGrid, double snapSize)
        {
            return new Point(ToSnap(source.X, snapToGrid, snapSize), ToSnap(source.Y, snapToGrid, snapSize));
        }
        /// <summary>
        /// Returns a centre point, not a corner. The result puts one grid-snapped corner exactly
        /// where it snapped, while the other corners may stay off the grid.
        /// </summary>
        public static Point ToSnap(double width, double height, Point mousePoint, bool snapToGrid, double snapSize)
        {
            Point lt = new Point(mousePoint.X - width / 2, mousePoint.Y - height / 2);
            Point lb = new Point(mousePoint.X - width / 2, mousePoint.Y + height / 2);
            Point rt = new Point(mousePoint.X + width / 2, mousePoint.Y - height / 2);
            Point rb = new Point(mousePoint.X + width / 2, mousePoint.Y + height / 2);

            Point lT = new Point(ToSnap(lt.X, snapToGrid, snapSize), ToSnap(lt.Y, snapToGrid, snapSize));
            Point lB = new Point(ToSnap(lb.X, snapToGrid, snapSize), ToSnap(lb.Y, snapToGrid, snapSize));
            Point rT = new Point(ToSnap(rt.X, snapToGrid, snapSize), ToSnap(rt.Y, snapToGrid, snapSize));
            Point rB = new Point(ToSnap(rb.X, snapToGrid, snapSize), ToSnap(rb.Y, snapToGrid, snapSize));

            Vector length_wDif;
            double length_w;
            double length_w2;
            List<double> lengths = new List<double>();

            // The four distances are added in the order top-left, top-right, bottom-left,
            // bottom-right, which must match the switch cases below.
            length_wDif = lT - lt;
            length_w = length_wDif.Length;
            lengths.Add(length_w);
            length_wDif = rT - rt;
            length_w2 = length_wDif.Length;
            lengths.Add(length_w2);
            length_wDif = lB - lb;
            length_w = length_wDif.Length;
            lengths.Add(length_w);
            length_wDif = rB - rb;
            length_w2 = length_wDif.Length;
            lengths.Add(length_w2);

            // Ties go to the earliest index, because the comparison is strict and IndexOf finds
            // the first match. If no corner moved, every length is 0, the index is 0 and the
            // top-left case is used.
            double maxLengths = 0;
            foreach (double length in lengths)
            {
                if (length > maxLengths)
                    maxLengths = length;
            }

            switch (lengths.IndexOf(maxLengths))
            {
                case 0:
                    return new Point(lT.X + width / 2, lT.Y + height / 2); // 左上
                case 1:
                    return new Point(rT.X - width / 2, rT.Y + height / 2); // 右上
                case 2:
                    return new Point(lB.X + width / 2, lB.Y - height / 2); // 左下
                case 3:
                    return new Point(rB.X - width / 2, rB.Y - height / 2); // 右下
                default:
                    return new Point(lT.X + width / 2, lT.Y + height / 2);
            }
        }

        /// <summary>
        /// ベクトルを最もXYに吸着させる。結果は45度間隔を保つ。
        /// </summary>
        static Vector SnapVectorAngle(Vector vector)
        {
            // A zero vector has no direction, and dividing by d would give NaN.
            double d = vector.Length;
            if (d == 0)
                return vector;

            // cosV is the cosine of the angle from the +X axis. The sign of Y then decides above
            // or below that axis.
            double cosV = vector.X / d;
            if (cosV > CosAxisLimit)
                return new Vector(vector.X, 0);
            // Reached when the angle lies between 22.5 and 67.5 degrees, because the two
            // limits are cos(22.5) and cos(67.5).
            if (cosV > CosDiagonalLimit)
            {
                if (vector.Y > 0)
                {
                    // (X+Y)/2 on both axes is the orthogonal projection onto the (1,1) diagonal.
                    // For example, (2,1.5) has cosV 0.8, so m is 1.75 and the result is
                    // (1.75,1.75).
                    var m = (vector.X + vector.Y) / 2;
                    return new Vector(m, m);
                }
                else
                {
                    var m = (vector.X - vector.Y) / 2;
                    return new Vector(m, -m);
                }
            }
            // Angles between 67.5 and 112.5 degrees become purely vertical and keep the original
            // Y.
            if (cosV > -CosDiagonalLimit)
                return new Vector(0, vector.Y);
            if (cosV > -CosAxisLimit)
            {
                if (vector.Y > 0)
                {
                    // With X negative and Y positive, m is negative, so (m,-m) lies on the (-1,1)
                    // diagonal.
                    var m = (vector.X - vector.Y) / 2;
                    return new Vector(m, -m);
                }
                else
                {
                    var m = (vector.X + vector.Y) / 2;
                    return new Vector(m, m);
                }
            }
            // Angles within 22.5 degrees of -X keep their negative X and lose Y.
            return new Vector(vector.X, 0);
        }
        static readonly double CosAxisLimit = Math.Cos(Math.PI / 8);
        static readonly double CosDiagonalLimit = Math.Cos(Math.PI * 3 / 8);

        /// <summary>
        /// アンカーに対しリードを角度スナップした座標を返す
        /// </summary>
        public static Point SnapAngle45(Point anchor, Point lead)
        {
            Vector v = SnapVectorAngle(lead - anchor);

            return anchor + v;
        }

        /// <summary>
        /// 指定した座標をスナップした座標を返します。
        /// </summary>
        /// <param name="source">スナップさせる座標</param>
        /// <param name="snapToGuide">補助線にスナップするかどうか</param>
        /// <param name="hGuides">横の補助線</param>
        /// <param name="vGuides">縦の補助線</param>
        /// <param name="snapSize">びったんこの距離</param>
        public static Point ToSnap(Point source, bool snapToGuide, IList<double> hGuides, IList<double> vGuides, double snapSize)
        {
            return snapToGuide ? new Point(ToSnap(source.X, vGuides, snapSize), ToSnap(source.Y, hGuides, snapSize)) : source;
        }
        private static double ToSnap(double source, IList<double> guides, double snapSize)
        {
            // NaN marks that no guide has been seen yet, so an empty list leaves nearestIndex
            // unused.
            int nearestIndex = -1;
            double nearestDistance = double.NaN;
            for (int i = 0; i < guides.Count; i++)
            {
                double value = guides[i];
                double snapped = Math.Abs(source - value);
                if (double.IsNaN(nearestDistance) || snapped < nearestDistance)
                {
                    nearestDistance = snapped;
                    nearestIndex = i;
                }
            }
            // The value snaps only when it is strictly closer than snapSize. For example, 103 with
            // guides {100,110} and snapSize 5 gives 100.
            return double.IsNaN(nearestDistance) || nearestDistance >= snapSize ? source : guides[nearestIndex];
        }
    }
}
