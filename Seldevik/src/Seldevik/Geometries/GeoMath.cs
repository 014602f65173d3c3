using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    /// <summary>
    /// Small geometry helpers shared by the intersection and simplification code.
    /// </summary>
    public static class GeoMath
    {
        public static Point Min(Point a, Point b)
        {
            return new Point(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y));
        }

        public static Point Max(Point a, Point b)
        {
            return new Point(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }

        /// <summary>
        /// Perpendicular distance from point to the infinite line through lineStart and lineEnd;
        /// when both are the same point, the distance to that point.
        /// </summary>
        public static double DistancePointLine(Point point, Point lineStart, Point lineEnd)
        {
            Vector line = lineEnd - lineStart;
            if (line.Length == 0)
                return (point - lineStart).Length;
            return Math.Abs(Vector.CrossProduct(line, point - lineStart)) / line.Length;
        }

        /// <summary>
        /// Length of the cubic bezier (four points) measured along steps samples.
        /// </summary>
        public static double BezierCurveLength(Point[] bezier, double steps)
        {
            var samples = new List<Point>();
            SplitGeometry2.GenerateCubicBezier(bezier, (int)steps, samples);
            double length = 0;
            for (int i = 1; i < samples.Count; i++)
                length += SplitGeometry2.DistancePointPoint(samples[i - 1], samples[i]);
            return length;
        }

        public static double ToRadian(double degree)
        {
            return degree * Math.PI / 180.0;
        }
    }
}
