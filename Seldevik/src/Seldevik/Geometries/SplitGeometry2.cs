/*
 * Clips a WPF Geometry to an axis-aligned rectangle and returns a PathGeometry made of open
 * figures for the parts inside it, adding boundary crossing points to interPts along the way.
 * Split walks every figure segment by segment, keeping a current point that each handler reads as
 * the segment's start and moves to its end. Quadratic curves are raised to cubics and arcs are
 * flattened into lines before clipping. Lines are clipped by segment intersection against the four
 * edges. Cubics are cut at each edge in turn, and a piece is kept when its parameter-midpoint lies
 * inside the rectangle.
 */
using MathNet.Numerics.RootFinding;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Geometries
{
    public static class SplitGeometry2
    {
        /// <summary>
        /// The result holds only the clipped pieces as separate open figures, so pieces of one
        /// input figure are not joined to each other.
        /// </summary>
        public static Geometry Split(Geometry geometry, Rect rect, ref List<Point> interPts)
        {
            PathGeometry g = new PathGeometry();
            // AddGeometry turns any Geometry kind into figures and segments, so rectangles,
            // ellipses and stream geometries are walked the same way as paths.
            g.AddGeometry(geometry);
            PathGeometry final = new PathGeometry();
            foreach (var fig in g.Figures)
            {
                // Segments store only their end points, so current_point supplies each segment's
                // start and is advanced by every handler.
                Point current_point = fig.StartPoint;
                foreach (var segment in fig.Segments)
                {
                    switch (segment)
                    {
                        case LineSegment line:
                            add_line(rect, ref interPts, final, ref current_point, (LineSegment)segment);
                            break;
                        case PolyLineSegment polyline:
                            add_polyline(rect, ref interPts, final, ref current_point, (PolyLineSegment)segment);
                            break;
                        case BezierSegment bezier:
                            add_bezier(rect, ref interPts, final, ref current_point, (BezierSegment)segment);
                            break;
                        case PolyBezierSegment polybezier:
                            add_polybezier(rect, ref interPts, final, ref current_point, (PolyBezierSegment)segment);
                            break;
                        case ArcSegment arc:
                            add_arc(rect, ref interPts, final, ref current_point, (ArcSegment)segment);
                            break;
                        case QuadraticBezierSegment quad:
                            // Degree elevation gives an identical cubic: start (0,0), control
                            // (3,3) and end (6,0) become controls (2,2) and (4,2) with end (6,0),
                            // and the stroke flag is kept.
                            add_bezier(rect, ref interPts, final, ref current_point, new BezierSegment(current_point + (quad.Point1 - current_point) * 2.0 / 3.0, quad.Point2 + (quad.Point1 - quad.Point2) * 2.0 / 3.0, quad.Point2, quad.IsStroked));
                            break;
                        case PolyQuadraticBezierSegment polyquad:
                            add_polybezier(rect, ref interPts, final, ref current_point, quad_to_cubic(current_point, polyquad));
                            break;
                        default:
                            break;
                    }
                }
                // A closed figure's implied closing edge is clipped like any other line, so it
                // appears in the output as an open piece.
                if (fig.IsClosed && current_point != fig.StartPoint)
                {
                    add_line(rect, ref interPts, final, ref current_point, new LineSegment(fig.StartPoint, true));
                }
            }
            return final;
        }
        /// <summary>
        /// Applies the same two-thirds elevation to each control/end pair, chaining each end into
        /// the next start; a trailing unpaired point is ignored because the loop needs i + 1 in
        /// range.
        /// </summary>
        private static PolyBezierSegment quad_to_cubic(Point start, PolyQuadraticBezierSegment q)
        {
            List<Point> pts = new List<Point>();
            for (int i = 0; i + 1 < q.Points.Count; i += 2)
            {
                pts.Add(start + (q.Points[i] - start) * 2.0 / 3.0);
                pts.Add(q.Points[i + 1] + (q.Points[i] - q.Points[i + 1]) * 2.0 / 3.0);
                pts.Add(q.Points[i + 1]);
                start = q.Points[i + 1];
            }
            return new PolyBezierSegment(pts, q.IsStroked);
        }
        /// <summary>
        /// Each group of three points forms one cubic from the running current point. Curves fully
        /// inside go straight to final, curves that cross the boundary are cut by the edge passes,
        /// and curves with no overlap are dropped.
        /// </summary>
        private static void add_polybezier(Rect r, ref List<Point> interPts, PathGeometry final, ref Point current_point, PolyBezierSegment bezier)
        {
            RectangleGeometry inters = new RectangleGeometry(r);
            List<CubicCurve> contain = new List<CubicCurve>();
            for (int f = 0; f < bezier.Points.Count; f += 3)
            {
                CubicCurve c = new CubicCurve(current_point, bezier.Points[f], bezier.Points[f + 1], bezier.Points[f + 2]);
                PathGeometry inter = geom_from_contain(new List<CubicCurve> { c });
                // The fill region of an open curve is closed by its chord; because the rectangle
                // is convex, containing that region means containing the curve.
                if (inters.FillContains(inter))
                {
                    final.AddGeometry(inter);
                }
                else if (inters.FillContainsWithDetail(inter) == IntersectionDetail.Intersects)
                {
                    contain.Add(c);
                }
                // Advances for every curve, kept or not, so the next triple starts where this one
                // ended.
                current_point = c.End;
            }
            // The right-edge pass must stay last, because add_final treats p1 == TopRight as the
            // final pass. Each pass replaces contain with the pieces it kept, so later edges cut
            // the pieces left by earlier ones.
            add_final(r, r.TopLeft, r.TopRight, final, ref interPts, ref contain);
            add_final(r, r.BottomLeft, r.BottomRight, final, ref interPts, ref contain);
            add_final(r, r.TopLeft, r.BottomLeft, final, ref interPts, ref contain);
            add_final(r, r.TopRight, r.BottomRight, final, ref interPts, ref contain);
            if (contain.Count > 0)
            {
                PathGeometry last = geom_from_contain(contain);
                if (last != null)
                {
                    final.AddGeometry(last);
                }
            }
        }
        /// <summary>
        /// Single-curve form of add_polybezier: it keeps the original segment when fully inside and
        /// cuts it at the edges when it crosses the boundary.
        /// </summary>
        private static void add_bezier(Rect r, ref List<Point> interPts, PathGeometry final, ref Point current_point, BezierSegment b)
        {
            RectangleGeometry inters = new RectangleGeometry(r);
            // Wraps the segment in a figure that starts at current_point so the containment tests
            // see it at its real position.
            PathGeometry old = geom_from_contain_from_pos(current_point, b);
            if (inters.FillContains(old))
            {
                final.AddGeometry(old);
            }
            else if (inters.FillContainsWithDetail(old) == IntersectionDetail.Intersects)
            {
                List<CubicCurve> contain = new List<CubicCurve>();
                contain.Add(new CubicCurve(current_point, b.Point1, b.Point2, b.Point3));
                add_final(r, r.TopLeft, r.TopRight, final, ref interPts, ref contain);
                add_final(r, r.BottomLeft, r.BottomRight, final, ref interPts, ref contain);
                add_final(r, r.TopLeft, r.BottomLeft, final, ref interPts, ref contain);
                add_final(r, r.TopRight, r.BottomRight, final, ref interPts, ref contain);
                if (contain.Count > 0)
                {
                    PathGeometry last = geom_from_contain(contain);
                    if (last != null)
                    {
                        final.AddGeometry(last);
                    }
                }
            }
            current_point = b.Point3;
        }
        /// <summary>
        /// Cuts every curve in contain at the edge p1–p2 and replaces contain with the pieces to
        /// keep. On earlier passes, curves with no crossing are kept for later edges; pieces
        /// produced by a cut are kept only if their midpoint is inside r.
        /// </summary>
        private static void add_final(Rect r, Point p1, Point p2, PathGeometry final, ref List<Point> interPts, ref List<CubicCurve> contain)
        {
            List<CubicCurve> temp = new List<CubicCurve>();
            foreach (var c in contain)
            {
                var cx = new double[] { c.Start.X, c.Control1.X, c.Control2.X, c.End.X };
                var cy = new double[] { c.Start.Y, c.Control1.Y, c.Control2.Y, c.End.Y };
                var plx = new double[] { p1.X, p2.X };
                var ply = new double[] { p1.Y, p2.Y };
                // Each result carries the curve parameter T of a crossing with the edge segment
                // and its Location.
                var intersX = Intersection2D.CubicBezXLine(cx, cy, plx, ply).ToList();
                if (intersX.Count == 0)
                {
                    // Kept for the later edge passes. At the last edge a curve that crossed no edge
                    // lies wholly inside or wholly outside, so its midpoint decides.
                    if (p1 != r.TopRight || r.Contains(new Point(GetPointOnCubicBeziers(0.5, c.Start.X, c.Control1.X, c.Control2.X, c.End.X), GetPointOnCubicBeziers(0.5, c.Start.Y, c.Control1.Y, c.Control2.Y, c.End.Y))))
                    {
                        temp.Add(c);
                    }
                    continue;
                }
                var pts = c.ToList();
                var new_pts = new List<Point>();
                List<Point> vals = new List<Point>();
                bool first = true;
                // Walking backwards keeps Remove from shifting entries not yet visited. A hit
                // exactly at an end point (T 0 or 1) cuts nothing, so the whole curve is queued
                // for the midpoint test instead; the other hits are recorded in interPts.
                for (int i = intersX.Count - 1; i >= 0; i--)
                {
                    if (intersX[i].T == 0f || intersX[i].T == 1f)
                    {
                        intersX.Remove(intersX[i]);
                        new_pts.AddRange(pts);
                        continue;
                    }
                    interPts.Add(intersX[i].Location);
                }
                for (int l = 0; l < intersX.Count; l++)
                {
                    if (intersX[l].T == 0f)
                    {
                        break;
                    }
                    vals = new List<Point>();
                    double dist = 0;
                    // The first cut can use T directly because pts is still the whole curve.
                    if (first)
                    {
                        dist = intersX[l].T;
                        first = false;
                    }
                    else
                    {
                        // Later cuts act on the right-hand remainder, whose own parameter differs
                        // from the original T. The parameter is therefore estimated from the
                        // sampled point nearest the crossing location.
                        dist = BezierCurveLengthFromPoint(pts.ToArray(), 1000, intersX[l].Location);
                    }
                    vals = splitcurve(pts, dist);
                    if (vals.Count == 0 || vals.Count != 8)
                    {
                        break;
                    }
                    // The left half is final; the right half becomes the curve for the next cut.
                    new_pts.Add(vals[0]);
                    new_pts.Add(vals[1]);
                    new_pts.Add(vals[2]);
                    new_pts.Add(vals[3]);
                    pts = new List<Point> { vals[4], vals[5], vals[6], vals[7] };
                }
                // After the last cut, the remaining right half is added too, so n crossings yield
                // n + 1 pieces.
                if (vals.Count > 0)
                {
                    new_pts.Add(vals[4]);
                    new_pts.Add(vals[5]);
                    new_pts.Add(vals[6]);
                    new_pts.Add(vals[7]);
                }
                if (new_pts.Count > 0)
                {
                    // new_pts holds groups of four control points. Example with r = (0,0,10,10): a
                    // straight cubic from (-5,5) to (5,5) cut at T 0.5 on the left edge gives a
                    // piece with midpoint x = -2.5, which is dropped, and one with midpoint x =
                    // 2.5, which is kept.
                    for (int i = 0; i < new_pts.Count; i += 4)
                    {
                        Point mid = new Point(GetPointOnCubicBeziers(0.5f, new_pts[i].X, new_pts[i + 1].X, new_pts[i + 2].X, new_pts[i + 3].X), GetPointOnCubicBeziers(0.5f, new_pts[i].Y, new_pts[i + 1].Y, new_pts[i + 2].Y, new_pts[i + 3].Y));
                        RectangleGeometry r2 = new RectangleGeometry(r);
                        if (r2.FillContains(mid))
                        {
                            temp.Add(new CubicCurve(new_pts[i], new_pts[i + 1], new_pts[i + 2], new_pts[i + 3]));
                        }
                    }
                }
            }
            // Only this pass's survivors reach the next edge pass.
            contain = temp;
        }
        /// <summary>
        /// De Casteljau subdivision at t: returns the left cubic's four points and then the right
        /// cubic's four points, sharing j. For (0,0), (0,1), (1,1), (1,0) at t 0.5, j is
        /// (0.5,0.75), the left half is (0,0), (0,0.5), (0.25,0.75), (0.5,0.75), and the right half
        /// is (0.5,0.75), (0.75,0.75), (1,0.5), (1,0).
        /// </summary>
        public static List<Point> splitcurve(List<Point> pts, double t)
        {
            Point a = pts[0];
            Point b = pts[1];
            Point c = pts[2];
            Point d = pts[3];
            Point e = A_B_point(a, b, t);
            Point f = A_B_point(b, c, t);
            Point g = A_B_point(c, d, t);
            Point h = A_B_point(e, f, t);
            Point i = A_B_point(f, g, t);
            Point j = A_B_point(h, i, t);
            return new Point[]{
                a, e, h, j,
                j, i, g, d
            }.ToList();
        }
        /// <summary>
        /// Despite measuring no length, this returns an approximate curve parameter for point. It
        /// samples steps points along the curve and finds the sample nearest to point.
        /// </summary>
        public static double BezierCurveLengthFromPoint(Point[] bezier, int steps, Point point)
        {
            List<Point> array = new List<Point>(steps);
            GenerateCubicBezier(bezier, steps, array);
            double dist = 0;
            int p = 0;
            double nearest_dist = double.MaxValue;
            double num2 = 0;
            for (; p < array.Count - 1; p++)
            {
                dist = DistancePointPoint(array[p + 1], point);
                if (dist < nearest_dist)
                {
                    nearest_dist = dist;
                    num2 = p;
                }
            }
            // Returns p / steps, where array[p + 1] is the nearest sample; with 1000 steps, a
            // nearest sample at index 501 gives 0.5.
            return num2 / steps;
        }
        public static double DistancePointPoint(Point a, Point b)
        {
            double num = a.X - b.X;
            double num2 = a.Y - b.Y;
            return System.Math.Sqrt(num * num + num2 * num2);
        }
        /// <summary>
        /// Appends point_count samples to point_list, starting at t 0 and stepping evenly.
        /// </summary>
        public static void GenerateCubicBezier(Point[] bezier, int point_count, List<Point> point_list)
        {
            if (point_count == 0)
            {
                return;
            }
            double num = 0f;
            // With 1000 points the step is 1/999, so samples run from t 0 up to about t 1; with
            // one point the step is infinite and only t 0 is sampled.
            double num2 = 1f / (1f * (double)point_count - 1f);
            CalculateCubicBezierCoefficients(bezier, out double ax, out double bx, out double cx, out double ay, out double by, out double cy);
            for (int num3 = 0; num3 < point_count; num3++)
            {
                point_list.Add(CreatePointOnBezier(bezier[0], ax, bx, cx, ay, by, cy, num));
                num += num2;
            }
        }
        /// <summary>
        /// Converts control points to the power form P(t) = a t³ + b t² + c t + P0. For x values 0,
        /// 0, 1, 1 this gives c = 0, b = 3 and a = -2, so x(0.5) = 0.5.
        /// </summary>
        public static void CalculateCubicBezierCoefficients(Point[] bezier, out double ax, out double bx, out double cx, out double ay, out double by, out double cy)
        {
            cx = 3 * (bezier[1].X - bezier[0].X);
            bx = 3 * (bezier[2].X - bezier[1].X) - cx;
            ax = bezier[3].X - bezier[0].X - cx - bx;
            cy = 3 * (bezier[1].Y - bezier[0].Y);
            by = 3 * (bezier[2].Y - bezier[1].Y) - cy;
            ay = bezier[3].Y - bezier[0].Y - cy - by;
        }

        private static double GetPointOnCubicBeziers(double t, double a, double b, double c, double d)
        {
            // t3 holds t squared and w3 holds t cubed. The return expression expands to a(1-t)³ +
            // 3b t(1-t)² + 3c t²(1-t) + d t³.
            double t3 = t * t;
            double w3 = t3 * t;
            return a + (-a * 3 + t * (3 * a - a * t)) * t + (3 * b + t * (-6 * b + b * 3 * t)) * t + (c * 3 - c * 3 * t) * t3 + d * w3;
        }
        /// <summary>
        /// Evaluates the power form from CalculateCubicBezierCoefficients; start supplies the
        /// constant term.
        /// </summary>
        public static Point CreatePointOnBezier(Point start, double ax, double bx, double cx, double ay, double by, double cy, double t)
        {
            double num = t * t;
            double num2 = t * num;
            return new Point(ax * num2 + bx * num + cx * t + start.X, ay * num2 + by * num + cy * t + start.Y);
        }
        /// <summary>
        /// Gives each curve its own figure so separate pieces are not joined by connecting lines.
        /// </summary>
        private static PathGeometry geom_from_contain(List<CubicCurve> contain)
        {
            PathGeometry result = new PathGeometry();
            foreach (CubicCurve c in contain)
            {
                PathFigure pf = new PathFigure();
                pf.StartPoint = c.Start;
                BezierSegment bb = new BezierSegment(c.Control1, c.Control2, c.End, false);
                pf.Segments.Add(bb);
                result.Figures.Add(pf);
            }
            return result;
        }

        private static PathGeometry geom_from_contain_from_pos(Point pos, BezierSegment c)
        {
            PathGeometry result = new PathGeometry();
            PathFigure pf = new PathFigure();
            pf.StartPoint = pos;
            pf.Segments.Add(c);
            result.Figures.Add(pf);
            return result;
        }
        /// <summary>
        /// Linear interpolation: t 0 returns a, t 1 returns b, and t 0.5 returns their midpoint.
        /// </summary>
        private static Point A_B_point(Point a, Point b, double t)
        {
            double mt = 1 - t;
            return new Point(a.X * mt + b.X * t, a.Y * mt + b.Y * t);
        }

        /// <summary>
        /// Flattening with an absolute tolerance of 0.1 replaces the arc with straight segments.
        /// Each one is clipped by the line handlers, which also move current_point to the arc's
        /// end, so arc pieces in the output are polylines.
        /// </summary>
        private static void add_arc(Rect r, ref List<Point> interPts, PathGeometry final, ref Point current_point, ArcSegment segment)
        {
            var f = new PathFigure()
            {
                StartPoint = current_point,
                Segments = { segment }
            };
            f = f.GetFlattenedPathFigure(0.1, ToleranceType.Absolute);
            foreach (PathSegment val in f.Segments)
            {
                switch (val)
                {
                    case LineSegment line:
                        add_line(r, ref interPts, final, ref current_point, (LineSegment)val);
                        break;
                    case PolyLineSegment polyline:
                        add_polyline(r, ref interPts, final, ref current_point, (PolyLineSegment)val);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Each vertex closes a line from the previous point. Every clipped part becomes its own
        /// open figure, and current_point moves to each vertex whether or not anything was kept.
        /// </summary>
        private static void add_polyline(Rect r, ref List<Point> interPts, PathGeometry final, ref Point current_point, PolyLineSegment segment)
        {
            foreach (Point p in segment.Points)
            {
                if (line_rectangle_check2(current_point, p, r, out var list, ref interPts))
                {
                    // The first clipped point is both the figure start and the first polyline
                    // point.
                    PolyLineSegment val2 = new PolyLineSegment(list.ToArray(), isStroked: true);
                    PathFigure val3 = new PathFigure(list[0], new PathSegment[1]
                    {
                        val2
                    }, closed: false);
                    final.Figures.Add(val3);
                }
                current_point = p;
            }
        }
        /// <summary>
        /// The first two clipped points become the piece's ends. Example: with r = (0,0,10,10) and
        /// a line from (5,5) to (15,5), list is (10,5) then (5,5), so the emitted piece runs from
        /// the edge back to the inside end.
        /// </summary>
        private static void add_line(Rect r, ref List<Point> interPts, PathGeometry final, ref Point current_point, LineSegment segment)
        {
            var current_lineSegment = segment;
            if (line_rectangle_check2(current_point, current_lineSegment.Point, r, out var list, ref interPts))
            {
                LineSegment val2 = new LineSegment(list[1], isStroked: true);
                Point val = list[0];
                LineSegment[] array = new LineSegment[1]
                {
                    val2
                };
                PathFigure val3 = new PathFigure(val, array, closed: false);
                final.Figures.Add(val3);
            }
            current_point = current_lineSegment.Point;
        }
        /// <summary>
        /// Writes the line as a x + b y + c = 0, substitutes the cubic's coefficient form, solves
        /// for the curve parameter, and keeps roots that lie on both the curve and the line
        /// segment.
        /// </summary>
        public static IEnumerable<InterX> CubicBezXLine(List<Point> bezierPts, List<Point> linePts)
        {
            double a = linePts[1].Y - linePts[0].Y;
            double b = linePts[0].X - linePts[1].X;
            double c = linePts[0].X * (linePts[0].Y - linePts[1].Y) + linePts[0].Y * (linePts[1].X - linePts[0].X);
            double[] bx = Math2D.BezierCoeffs(bezierPts[0].X, bezierPts[1].X, bezierPts[2].X, bezierPts[3].X);
            double[] by = Math2D.BezierCoeffs(bezierPts[0].Y, bezierPts[1].Y, bezierPts[2].Y, bezierPts[3].Y);
            double[] poly = new double[4];
            poly[0] = a * bx[0] + b * by[0];
            poly[1] = a * bx[1] + b * by[1];
            poly[2] = a * bx[2] + b * by[2];
            poly[3] = a * bx[3] + b * by[3] + c;
            // Dividing by poly[0] makes the cubic monic. MathNet's RealRoots takes the constant,
            // linear and quadratic terms of x³ + a2 x² + a1 x + a0, so poly[0] acts as the cubic
            // coefficient and poly[3], which absorbs c, acts as the constant.
            double[] roots = TupleExtensions.ToArray(Cubic.RealRoots(poly[3] / poly[0], poly[2] / poly[0], poly[1] / poly[0]));
            foreach (double root in roots)
            {
                // NaN entries stand for roots that are not real.
                if (double.IsNaN(root))
                {
                    continue;
                }
                double t = root;
                if (t < 0.0 || t > 1.0)
                {
                    continue;
                }
                double x = Math2D.EvaluableCubic(bx[3], bx[2], bx[1], bx[0], t);
                double y = Math2D.EvaluableCubic(by[3], by[2], by[1], by[0], t);
                // s places the point along linePts[0] to linePts[1]; outside 0 to 1 it lies on the
                // line's extension beyond the segment.
                double s = Math2D.LinearParameter(linePts[0].X, linePts[0].Y, linePts[1].X, linePts[1].Y, x, y);
                if (s < 0.0 || s > 1.0)
                {
                    continue;
                }
                yield return new InterX(t, s, new Point(x, y));
            }
        }
        /// <summary>
        /// Mutable holder for one cubic; ToArray and ToList give Start, Control1, Control2 and End
        /// in the order that splitcurve and the coefficient helpers index.
        /// </summary>
        private class CubicCurve
        {
            public Point Start;
            public Point Control1;
            public Point Control2;
            public Point End;
            public CubicCurve(Point start, Point control1, Point control2, Point end)
            {
                Start = start;
                Control1 = control1;
                Control2 = control2;
                End = end;
            }
            internal Point[] ToArray()
            {
                Point[] array = new Point[4];
                array[0] = Start;
                array[1] = Control1;
                array[2] = Control2;
                array[3] = End;
                return array;
            }
            internal List<Point> ToList()
            {
                return new List<Point> { Start, Control1, Control2, End };
            }
        }
        /// <summary>
        /// Returns the clipped part of start–end in points. When both ends are inside it returns
        /// them unchanged and records no crossings. Otherwise it collects hits on the top, bottom,
        /// left and right edges, records them in interPts, and then appends whichever end is
        /// inside. It returns false when no edge is hit.
        /// </summary>
        private static bool line_rectangle_check2(Point start, Point end, Rect rect, out List<Point> points, ref List<Point> interPts)
        {
            points = new List<Point>();
            if (rect.Contains(start) && rect.Contains(end))
            {
                points.Add(start);
                points.Add(end);
                return true;
            }
            if (line_intersection(start, end, rect.TopLeft, rect.TopRight, out var hit))
            {
                points.Add(hit);
            }
            if (line_intersection(start, end, rect.BottomLeft, rect.BottomRight, out hit))
            {
                points.Add(hit);
            }
            if (line_intersection(start, end, rect.TopLeft, rect.BottomLeft, out hit))
            {
                points.Add(hit);
            }
            if (line_intersection(start, end, rect.TopRight, rect.BottomRight, out hit))
            {
                points.Add(hit);
            }
            if (points.Count == 0)
            {
                return false;
            }
            // Only edge crossings reach interPts, because the inside end is appended afterwards.
            interPts.AddRange(points);
            // Both ends cannot be inside here, so at most one end is appended.
            if (rect.Contains(start))
            {
                points.Add(start);
            }
            else if (rect.Contains(end))
            {
                points.Add(end);
            }
            return points.Count > 0;
        }
        /// <summary>
        /// Segment–segment intersection by cross products: ta and tb are the fractions along each
        /// segment, and both must lie in 0 to 1. Example: (5,5)–(15,5) against (10,0)–(10,10) gives
        /// denom 100 and ta = tb = 0.5, so the hit is (10,5).
        /// </summary>
        private static bool line_intersection(Point a1, Point a2, Point b1, Point b2, out Point intersection)
        {
            intersection = new Point(0.0, 0.0);
            Vector dirA = a2 - a1;
            Vector dirB = b2 - b1;
            double denom = dirA.X * dirB.Y - dirA.Y * dirB.X;
            // Parallel segments, collinear ones included, report no intersection.
            if (denom == 0.0)
            {
                return false;
            }
            Vector diff = b1 - a1;
            double ta = (diff.X * dirB.Y - diff.Y * dirB.X) / denom;
            if (ta < 0.0 || ta > 1.0)
            {
                return false;
            }
            double tb = (diff.X * dirA.Y - diff.Y * dirA.X) / denom;
            if (tb < 0.0 || tb > 1.0)
            {
                return false;
            }
            intersection = a1 + ta * dirA;
            return true;
        }
    }
}
