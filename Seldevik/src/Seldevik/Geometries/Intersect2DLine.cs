/*
 * Finds where straight segments, rays, polygon outlines and axis-aligned rectangles cross in 2D,
 * returning each result as an Intersect2D with a status string from ResourceStringTable and a list
 * of crossing points. lineLine does the core parametric test, and the other shape methods break
 * their shapes into edges and merge the edge results with appendPoints. Polygons are closed by
 * joining the last vertex back to the first, and rectangles are rebuilt from two opposite corners.
 * Only boundary crossings are found, so a shape lying wholly inside another with no touching edges
 * gives no points.
 */
using System.Windows;
using System.Collections.Generic;

namespace Seldevik.Geometries
{
    public class Intersect2DLine : Intersect2D
    {
        /// <summary>
        /// Passes the status straight to Intersect2D.
        /// </summary>
        public Intersect2DLine(string status)
            : base(status) { }

        public Intersect2D lineLine(Point a1, Point a2, Point b1, Point b2)
        {
            Point a = new Point(a1.X, a1.Y);
            Point b;
            Point c;
            Point d;
            Intersect2D res;
            double uaT, ubT, denom, ua, ub;
            b = new Point(a2.X, a2.Y);
            c = new Point(b1.X, b1.Y);
            d = new Point(b2.X, b2.Y);
            // uaT and ubT are the numerators for the positions along segment a1-a2 and along
            // b1-b2, and denom is the cross product of the two direction vectors. For a
            // (0,0)-(2,2) against (0,2)-(2,0): uaT=-4, ubT=-4, denom=-8, so ua=ub=0.5 and the
            // point is (1,1).
            uaT = (d.X - c.X) * (a.Y - c.Y) - (d.Y - c.Y) * (a.X - c.X);
            ubT = (b.X - a.X) * (a.Y - c.Y) - (b.Y - a.Y) * (a.X - c.X);
            denom = (d.Y - c.Y) * (b.X - a.X) - (d.X - c.X) * (b.Y - a.Y);

            // A zero denom means the directions are parallel, so no division is done. A zero
            // numerator then marks the segments as lying on one line, which gets its own status.
            // No point is added in either case.
            if (denom == 0.0)
            {
                if (uaT == 0 || ubT == 0)
                    res = new Intersect2D(ResourceStringTable.LookupString(26486));
                else
                    res = new Intersect2D(ResourceStringTable.LookupString(26493));
            }
            else
            {
                ua = uaT / denom;
                ub = ubT / denom;

                // Each parameter must lie in [0,1] for the crossing to fall inside both segments.
                // Endpoints count, so touching segments report a point.
                if ((ua < 0 || ua > 1) || (ub < 0 || ub > 1))
                    res = new Intersect2D(ResourceStringTable.LookupString(26469));
                else
                {
                    res = new Intersect2D(ResourceStringTable.LookupString(26399));
                    res.points.Add(new Point(a1.X + ua * (b.X - a.X), a.Y + ua * (b.Y - a.Y)));
                }
            }
            return res;
        }

        /// <summary>
        /// Tests the segment against each polygon edge in turn and gathers every crossing. An empty
        /// list skips the loop and returns the starting status with no points.
        /// </summary>
        public Intersect2D linePolygon(Point a1, Point a2, List<Point> points)
        {
            Point a = new Point(a1.X, a1.Y);
            Point b = new Point(a2.X, a2.Y);
            Intersect2D res = new Intersect2D(ResourceStringTable.LookupString(26434));
            int n = points.Count;
            Point pi, pj;
            Intersect2D tmp;
            int i;

            for (i = 0; i < n; ++i)
            {
                pi = points[i];
                // The modulo wraps the last vertex back to vertex 0 to close the outline. With a
                // single vertex the edge runs from that point to itself, so denom is 0 and it adds
                // nothing.
                pj = points[(i + 1) % n];
                tmp = lineLine(a, b, pi, pj);
                res.appendPoints(tmp.points);
            }

            // The status changes only when some edge gave a point. Otherwise the status set at
            // creation is kept.
            if (res.points.Count > 0) res.status = ResourceStringTable.LookupString(26455);
            return res;
        }

        /// <summary>
        /// r1 and r2 are opposite corners in either order.
        /// </summary>
        public Intersect2D lineRectangle(Point a1, Point a2, Point r1, Point r2)
        {
            Point a = new Point(a1.X, a1.Y);
            Point b;
            Point p1 = new Point(r1.X, r1.Y);
            Point p2 = new Point(r2.X, r2.Y);
            Point min = GeoMath.Min(p1, p2);
            Point max = GeoMath.Max(p1, p2);
            Point topRight, bottomLeft;
            Intersect2D res, r1_, r2_, r3, r4;
            b = new Point(a2.X, a2.Y);
            // topRight takes X from max and Y from min, and bottomLeft does the reverse. If min is
            // (0,0) and max is (4,2), the edges run (0,0)-(4,0)-(4,2)-(0,2)-(0,0).
            topRight = new Point(max.X, min.Y);
            bottomLeft = new Point(min.X, max.Y);
            r1_ = lineLine(min, topRight, a, b);
            r2_ = lineLine(topRight, max, a, b);
            r3 = lineLine(max, bottomLeft, a, b);
            r4 = lineLine(bottomLeft, min, a, b);
            res = new Intersect2D(ResourceStringTable.LookupString(26461));
            res.appendPoints(r1_.points);
            res.appendPoints(r2_.points);
            res.appendPoints(r3.points);
            res.appendPoints(r4.points);
            if (res.points.Count > 0)
                res.status = ResourceStringTable.LookupString(26542);
            return res;
        }

        /// <summary>
        /// Each edge of the first polygon is checked against the whole second polygon with
        /// linePolygon. For n and m edges, that means n*m lineLine calls.
        /// </summary>
        public Intersect2D polygonPolygon(List<Point> points1, List<Point> points2)
        {
            Intersect2D res = new Intersect2D(ResourceStringTable.LookupString(26548));
            int n = points1.Count;
            Point pi, pj;
            Intersect2D tmp;
            int i;

            for (i = 0; i < n; ++i)
            {
                pi = points1[i];
                pj = points1[(i + 1) % n];
                tmp = linePolygon(pi, pj, points2);
                res.appendPoints(tmp.points);
            }

            if (res.points.Count > 0) res.status = ResourceStringTable.LookupString(26553);
            return res;
        }

        /// <summary>
        /// Builds the rectangle's four edges in the same order as lineRectangle. Each edge is then
        /// tested against the polygon.
        /// </summary>
        public Intersect2D polygonRectangle(List<Point> points, Point r1, Point r2)
        {
            Point p1 = new Point(r1.X, r1.Y);
            Point p2 = new Point(r2.X, r2.Y);
            Point min = GeoMath.Min(p1, p2);
            Point max = GeoMath.Max(p1, p2);
            Point topRight = new Point(max.X, min.Y);
            Point bottomLeft = new Point(min.X, max.Y);
            Intersect2D res, r1_, r2_, r3, r4;
            r1_ = linePolygon(min, topRight, points);
            r2_ = linePolygon(topRight, max, points);
            r3 = linePolygon(max, bottomLeft, points);
            r4 = linePolygon(bottomLeft, min, points);
            res = new Intersect2D(ResourceStringTable.LookupString(26511));
            res.appendPoints(r1_.points);
            res.appendPoints(r2_.points);
            res.appendPoints(r3.points);
            res.appendPoints(r4.points);
            if (res.points.Count > 0)
                res.status = ResourceStringTable.LookupString(26512);
            return res;
        }

        /// <summary>
        /// ua and ub are not range-checked here. Any non-parallel pair reports the point where
        /// their lines cross, even if it lies behind either start point or past either second
        /// point. ubT is used only in the parallel test.
        /// </summary>
        public Intersect2D RayRay(Point a1, Point a2, Point b1, Point b2)
        {
            Point a = new Point(a1.X, a1.Y);
            Point b;
            Point c;
            Point d;
            Intersect2D res;
            double uaT, ubT, denom, ua;
            b = new Point(a2.X, a2.Y);
            c = new Point(b1.X, b1.Y);
            d = new Point(b2.X, b2.Y);
            uaT = (d.X - c.X) * (a.Y - c.Y) - (d.Y - c.Y) * (a.X - c.X);
            ubT = (b.X - a.X) * (a.Y - c.Y) - (b.Y - a.Y) * (a.X - c.X);
            denom = (d.Y - c.Y) * (b.X - a.X) - (d.X - c.X) * (b.Y - a.Y);

            if (denom == 0.0)
            {
                if (uaT == 0 || ubT == 0)
                    res = new Intersect2D(ResourceStringTable.LookupString(26604));
                else
                    res = new Intersect2D(ResourceStringTable.LookupString(26611));
            }
            else
            {
                ua = uaT / denom;
                res = new Intersect2D(ResourceStringTable.LookupString(26598));
                res.points.Add(new Point(a.X + ua * (b.X - a.X), a.Y + ua * (b.Y - a.Y)));
            }
            return res;
        }

        /// <summary>
        /// The first pair is a segment and the ray starts at b1 and heads through b2. The parallel
        /// handling matches lineLine, but the status strings differ.
        /// </summary>
        public Intersect2D lineRay(Point a1, Point a2, Point b1, Point b2)
        {
            Point a = new Point(a1.X, a1.Y);
            Point b;
            Point c;
            Point d;
            Intersect2D res;
            double uaT, ubT, denom, ua, ub;
            b = new Point(a2.X, a2.Y);
            c = new Point(b1.X, b1.Y);
            d = new Point(b2.X, b2.Y);
            uaT = (d.X - c.X) * (a.Y - c.Y) - (d.Y - c.Y) * (a.X - c.X);
            ubT = (b.X - a.X) * (a.Y - c.Y) - (b.Y - a.Y) * (a.X - c.X);
            denom = (d.Y - c.Y) * (b.X - a.X) - (d.X - c.X) * (b.Y - a.Y);

            if (denom == 0.0)
            {
                if (uaT == 0 || ubT == 0)
                    res = new Intersect2D(ResourceStringTable.LookupString(26579));
                else
                    res = new Intersect2D(ResourceStringTable.LookupString(26150));
            }
            else
            {
                ua = uaT / denom;
                ub = ubT / denom;
                // The segment parameter is held to [0,1]; the ray parameter only to be non-negative.
                if ((ua < 0 || ua > 1) || (ub < 0))
                    res = new Intersect2D(ResourceStringTable.LookupString(26574));
                else
                {
                    res = new Intersect2D(ResourceStringTable.LookupString(26616));
                    // The point is found from ua along the segment. Because the pair passed both
                    // range checks, it lies on the segment and at or beyond the ray's start.
                    res.points.Add(new Point(a.X + ua * (b.X - a.X), a.Y + ua * (b.Y - a.Y)));
                }
            }
            return res;
        }

        /// <summary>
        /// Each edge of the first rectangle is tested against the whole second rectangle with
        /// lineRectangle, for 16 edge pairs in all. A crossing at a corner of either rectangle can
        /// be picked up by both edges that meet there.
        /// </summary>
        public Intersect2D rectangleRectangle(Point a1, Point a2, Point b1, Point b2)
        {
            Point a = new Point(a1.X, a1.Y);
            Point b = new Point(a2.X, a2.Y);
            Point c = new Point(b1.X, b1.Y);
            Point d = new Point(b2.X, b2.Y);
            Point min1 = GeoMath.Min(a, b);
            Point max1 = GeoMath.Max(a, b);
            Point d1 = new Point(max1.X, min1.Y);
            Point d2 = new Point(min1.X, max1.Y);

            Intersect2D p1 = lineRectangle(min1, d1, c, d);
            Intersect2D p2 = lineRectangle(d1, max1, c, d);
            Intersect2D p3 = lineRectangle(max1, d2, c, d);
            Intersect2D p4 = lineRectangle(d2, min1, c, d);
            Intersect2D res = new Intersect2D(ResourceStringTable.LookupString(26159));
            res.appendPoints(p1.points);
            res.appendPoints(p2.points);
            res.appendPoints(p3.points);
            res.appendPoints(p4.points);
            // The status changes only when at least one crossing was collected.
            if (res.points.Count > 0) res.status = ResourceStringTable.LookupString(26160);

            return res;
        }
    }
}
