/*
 * Finds crossings between infinite lines, straight segments and flattened cubic Bézier curves.
 * IntersectRayXRay and IntersectSegmentXSegment both solve p0 + r·(p1−p0) = p2 + s·(p3−p2) by
 * Cramer's rule. The segment version first rejects by bounding boxes and then requires r and s to
 * lie in [0,1]. The Bézier methods flatten curves through SplitGeometry2.GenerateCubicBezier and
 * pass each pair of consecutive points to the segment test.
 */
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    public static class Intersection
    {   
        /// <summary>
        /// r is not limited, so the point may lie outside both point pairs, and null comes only
        /// from exactly parallel directions (f = 0). Example: p0=(0,0), p1=(2,0), p2=(1,-1),
        /// p3=(1,1) gives f=4, r=0.5 and the point (1,0).
        /// </summary>
        public static Point? IntersectRayXRay(Point p0, Point p1, Point p2, Point p3)
        {
            // calculate dividers:
            double ax = p1.X - p0.X;
            double ay = p1.Y - p0.Y;
            double bx = p2.X - p3.X;
            double by = p2.Y - p3.Y;
            double cx = p0.X - p2.X;
            double cy = p0.Y - p2.Y;

            double f = ax*-by - ay*-bx;
            if (f != 0)
            {
                double r = (cy*-bx - cx*-by)/f;

                return new Point(p0.X + r*ax, p0.Y + r*ay);
            }

            return null;
        }
        
        /// <summary>
        /// Endpoints count as hits. Bounding-box tests on x and then on y run first, so distant
        /// segments return before any cross products are formed.
        /// </summary>
        public static Point? IntersectSegmentXSegment(Point p0, Point p1, Point p2, Point p3)
        {
            double ax = p1.X - p0.X;
            double bx = p2.X - p3.X;
            double minax, maxax;

            if (ax < 0)
            {
                minax = p1.X;
                maxax = p0.X;
            }
            else
            {
                maxax = p1.X;
                minax = p0.X;
            }

            // b runs from p3 to p2, so bx > 0 makes p2.X the second segment's maximum; the boxes
            // are disjoint if either segment's maximum is below the other's minimum.
            if (bx > 0)
            {
                if (maxax < p3.X || p2.X < minax)
                {
                    return null;
                }
            }
            else
            {
                if (maxax < p2.X || p3.X < minax)
                {
                    return null;
                }
            }

            double ay = p1.Y - p0.Y;
            double by = p2.Y - p3.Y;
            double minay, maxay;

            if (ay < 0)
            {
                minay = p1.Y;
                maxay = p0.Y;
            }
            else
            {
                maxay = p1.Y;
                minay = p0.Y;
            }

            if (by > 0)
            {
                if (maxay < p3.Y || p2.Y < minay)
                {
                    return null;
                }
            }
            else
            {
                if (maxay < p2.Y || p3.Y < minay)
                {
                    return null;
                }
            }

            double cx = p0.X - p2.X;
            double cy = p0.Y - p2.Y;

            // d equals r·f and eps equals s·f, so comparing them with 0 and f according to the
            // sign of f tests r and s in [0,1] without dividing. When f = 0, only d = eps = 0,
            // meaning collinear segments, gets through.
            double d = by*cx - bx*cy;
            double f = ay*bx - ax*by;
            if (f > 0)
            {
                if (d < 0 || d > f)
                {
                    return null;
                }
            }
            else
            {
                if (d > 0 || d < f)
                {
                    return null;
                }
            }

            double eps = ax*cy - ay*cx;
            if (f > 0)
            {
                if (eps < 0 || eps > f)
                {
                    return null;
                }
            }
            else
            {
                if (eps > 0 || eps < f)
                {
                    return null;
                }
            }

            // line segments are colinear ?
            double delta = ax*-by - ay*-bx;
            // delta repeats f; zero here means collinear segments with overlapping boxes, answered
            // with an endpoint of the second segment instead of a division.
            if (delta == 0)
            {
                if (ax * -cy == -cx * ay)
                {
                    return new Point(p2.X, p2.Y);
                }

                return new Point(p3.X, p3.Y);
            }

            delta = (cy*-bx - cx*-by)/delta;

            return new Point(p0.X + delta*ax, p0.Y + delta*ay);
        }

        /// <summary>
        /// Tests every segment of the first flattened curve against every segment of the second, so
        /// cost grows with the product of the point counts. A crossing at a vertex shared by two
        /// adjacent segments can be added twice, because endpoints count as hits.
        /// </summary>
        public static List<Point> IntersectBezierSegmentXBezierSegment(Point[] bezier1, Point[] bezier2, int steps)
        {
            List<Point> first, second;
            int i, j;
            Point? intersection;

            List<Point> intersections = new List<Point>();

            for (first = new List<Point>(), SplitGeometry2.GenerateCubicBezier(bezier1, steps, first), second = new List<Point>(), SplitGeometry2.GenerateCubicBezier(bezier2, steps, second), i = 0; i < first.Count - 1; i++)
            {
                for (j = 0; j < second.Count - 1; j++)
                {
                    intersection = IntersectSegmentXSegment(first[i], first[i + 1], second[j], second[j + 1]);
                    if (!intersection.HasValue)
                    {
                        continue;
                    }

                    intersections.Add(intersection.Value);
                }
            }

            return intersections;
        }

        /// <summary>
        /// Only line[0]–line[1] is tested; any later entries of line are ignored.
        /// </summary>
        public static List<Point> IntersectBezierSegmentXLineSegment(Point[] bezier1, Point[] line, int steps)
        {
            List<Point> first;
            int i;
            Point? intersection;

            List<Point> intersections = new List<Point>();

            for (first = new List<Point>(), SplitGeometry2.GenerateCubicBezier(bezier1, steps, first), i = 0; i < first.Count - 1; i++)
            {
                intersection = IntersectSegmentXSegment(first[i], first[i + 1], line[0], line[1]);
                if (!intersection.HasValue)
                {
                    continue;
                }

                intersections.Add(intersection.Value);
            }

            return intersections;
        }

        /// <summary>
        /// Uses the infinite lines through elements 2 and 5 of each array, so both arrays need at
        /// least six points.
        /// </summary>
        public static Point? IntersectBezierRayXBezierRay(Point[] curve1, Point[] curve2, int p)
        {
            return IntersectRayXRay(curve1[2], curve1[5], curve2[2], curve2[5]);
        }

        /// <summary>
        /// Same as above, with the line through line[0] and line[1] as the second line.
        /// </summary>
        public static Point? IntersectBezierRayXLineRay(Point[] curve, Point[] line, int p)
        {
            return IntersectRayXRay(curve[2], curve[5], line[0], line[1]);
        }
    }
}
