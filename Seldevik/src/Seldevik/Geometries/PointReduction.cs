/*
 * Reduces a polyline by recursive splitting, keeping only points that stand at least a given
 * distance from the chord of their sub-range. Simplify stores the input and a keep flag per point
 * in fields. It then calls dive, which clears flags for ranges whose farthest point is below the
 * limit and otherwise splits at that point. Each call to Simplify overwrites this shared state.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    public class PointReduction
    {
        Point[] points;
        bool[] in_points;
        public List<Point> Simplify(Point[] pts, double distance)
        {
            points = pts;
            List<Point> rpoints = new List<Point>();

            // Every point starts as kept; dive only ever clears flags.
            in_points = new bool[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                in_points[i] = true;
            }

            dive(0, (points.Length - 1), distance);


            // The first point is added unconditionally, so the input must hold at least one point;
            // the loop skips index 0 to avoid adding it twice.
            rpoints.Add(points[0]);
            for (int i = 0; i < points.Length; i++)
            {
                if (in_points[i] == true && i !=0)
                {
                    rpoints.Add(points[i]);
                }
            }

            return rpoints;
        }
        private void dive(int start, int end, double limit)
        {
            double c = -1;
            int p = 0;
            if ((start + 1) == end)
            {
                return;
            }
            for (int i = start + 1; i < end; i++)
            {
                // Heights are rounded to one decimal before comparison, and the strict > keeps the
                // earliest index on ties.
                double tmp = Math.Round(CalculateHeight(points[i], points[start], points[end]), 1);
                if (tmp > c)
                {
                    c = tmp;
                    p = i;
                }
            }
            // With limit 1, a range whose largest rounded height is 0.4 loses all interior points;
            // otherwise both halves recurse and point p stays kept.
            if (c < limit)
            {
                for (int i = start + 1; i < end; i++)
                {
                    in_points[i] = false;
                }
            }
            else {
                dive(start, p, limit);
                dive(p, end, limit);
            }

        }



        public static double CalculateHeight(Point heightPoint, Point startPoint, Point endPoint)
        {
            double edgeLenght = GetDistanceBwtweenPoints(startPoint, endPoint);
            double leg1 = GetDistanceBwtweenPoints(startPoint, heightPoint);
            double leg2 = GetDistanceBwtweenPoints(endPoint, heightPoint);
            // leg3 is the projection of start→heightPoint onto the edge, from the law of cosines.
            // For start (0,0), end (4,0) and point (1,3): edge 4, leg1²=10, leg2²=18, leg3=1,
            // height=sqrt(10-1)=3.
            double leg3 = leg1 * ((Math.Pow(leg1, 2) + Math.Pow(edgeLenght, 2) - Math.Pow(leg2, 2)) / (2 * edgeLenght * leg1));

            return (float)Math.Sqrt(Math.Pow(leg1, 2) - Math.Pow(leg3, 2));
        }

        private static double GetDistanceBwtweenPoints(Point start, Point end)
        {
            // Axis-aligned pairs skip the square root; the general result is cast to float, so it
            // carries single precision.
            if (start.X == end.X)
            {
                return Math.Abs(end.Y - start.Y);
            }
            else if (start.Y == end.Y)
            {
                return Math.Abs(end.X - start.X);
            }
            return (float)Math.Sqrt(Math.Pow((end.X - start.X), 2) + Math.Pow((end.Y - start.Y), 2));
        }
    }
}
