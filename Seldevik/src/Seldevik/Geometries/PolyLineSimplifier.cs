/*
 * Simplifies an open polyline with the Ramer–Douglas–Peucker scheme. ComputeKeepFlags marks every
 * point as kept, then SimplifySection recursively clears the flags of interior points that lie
 * within tolerance of the chord between two kept points. Simplify copies the still-flagged points
 * in their original order. The first and last points are never cleared.
 */
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    internal class PolylineSimplifier
    {
        public static Point[] Simplify(Point[] points, double tolerance)
        {            
            bool[] fls = PolylineSimplifier.ComputeKeepFlags(points, tolerance);
            List<Point> result = new List<Point>();
            for (int i = 0; i < points.Length; i++)
            {
                if (!fls[i])
                {
                    continue;
                }

                result.Add(points[i]);
            }

            return result.ToArray();
        }

        public static bool[] ComputeKeepFlags(Point[] points, double tolerance)
        {
            bool[] fls = new bool[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                fls[i] = true;
            }

            PolylineSimplifier.SimplifySection(points, 0, points.Length - 1, tolerance, fls);
            return fls;
        }

        /// <summary>
        /// Finds the interior point farthest from the start–end chord. If even that point is within
        /// tolerance, the whole interior is dropped; otherwise the section splits at it and both
        /// halves recurse, sharing that point, which stays kept. Adjacent indices have no interior
        /// and end the recursion.
        /// </summary>
        private static void SimplifySection(Point[] points, int start, int end, double tolerance, bool[] keep)
        {
            if (start + 1 == end)
            {
                return;
            }
            double maxDistance = double.MinValue;
            int i = start;
            for (int j = start + 1; j < end; j++)
            {
                double distance = PolylineSimplifier.DistanceToLine(points[j], points[start], points[end]);
                if (distance <= maxDistance)
                {
                    continue;
                }
                maxDistance = distance;
                i = j;
            }

            if (maxDistance <= tolerance)
            {
                for (int k = start + 1; k < end; k++)
                {
                    keep[k] = false;
                }
                return;
            }
            PolylineSimplifier.SimplifySection(points, start, i, tolerance, keep);
            PolylineSimplifier.SimplifySection(points, i, end, tolerance, keep);
        }

        public static double DistanceToLine(Point point, Point lineStart, Point lineEnd)
        {
            return GeoMath.DistancePointLine(point, lineStart, lineEnd);
        }
    }
}
