/*
 * Simplifies a closed ring by cutting it open at the start of its longest edge, counting the
 * closing edge from the last point to the first. It then runs the polyline keep-flag pass on the
 * rotated sequence. The result begins at that vertex rather than at samples[0].
 */
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    public static class PolygonSimplifier
    {
        public static Point[] Simplify(Point[] samples, double distanceTolerance)
        {
            int num = FindLongestEdgeIndex(samples);
            Point[] point = Rotate<Point>(samples, num);
            bool[] fls = PolylineSimplifier.ComputeKeepFlags(point, distanceTolerance);
            List<Point> points = new List<Point>();
            for (int i = 0; i < point.Length; i++)
            {
                if (!fls[i])
                {
                    continue;
                }
                points.Add(point[i]);
            }
            return points.ToArray();
        }

        /// <summary>
        /// Ties keep the earliest edge; an empty array makes the closing-edge read throw.
        /// </summary>
        private static int FindLongestEdgeIndex(Point[] points)
        {
            double maxDistance = 0;
            int num = 0;
            for (int i = 0; i < points.Length - 1; i++)
            {
                double ld = (points[i] - points[i + 1]).LengthSquared;
                if (ld <= maxDistance)
                {
                    continue;
                }
                maxDistance = ld;
                num = i;
            }
            double num1 = (points[points.Length - 1] - points[0]).LengthSquared;
            if (num1 > maxDistance)
            {
                num = points.Length - 1;
            }
            return num;
        }

        /// <summary>
        /// Rotates left, so rotated[i] = items[(offset+i) % n]; for example, offset 2 on
        /// [p0,p1,p2,p3] gives [p2,p3,p0,p1]. An offset that is a multiple of the length returns
        /// the input array itself.
        /// </summary>
        private static T[] Rotate<T>(T[] items, int offset)
        {
            if (offset % items.Length == 0)
            {
                return items;
            }
            T[] rotated = new T[items.Length];
            for (int i = 0; i < rotated.Length; i++)
            {
                int num = (offset + i) % rotated.Length;
                rotated[i] = items[num];
            }
            return rotated;
        }
    }
}
