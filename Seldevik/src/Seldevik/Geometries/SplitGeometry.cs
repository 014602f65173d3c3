/*
 * Clips a WPF geometry to a rectangle. Each figure is flattened to straight edges at a tolerance
 * of 1/64, each edge is clipped against the rectangle, and the inside pieces are rebuilt as open,
 * stroked figures in a new PathGeometry. Each point where an edge crosses a rectangle side is
 * appended to caller-owned lists: one shared list in Split, or one list per side in Split2. The
 * two public methods share the same walk and differ only in which per-edge overload they call.
 * Those overloads use Intersect for the side crossings, and AddVisibleRun flushes a finished
 * polyline run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Geometries
{
    public static class SplitGeometry
    {
        /// <summary>
        /// Clips a geometry to the visible rectangle and collects the points where it crosses the rectangle's edges.
        /// </summary>
        public static Geometry Split(Geometry geometry, Rect rect, ref List<Point> interPts)
        {
            PathGeometry scaleGeo = new PathGeometry();
            PathFigure figure = new PathFigure();

            // Flattening turns curves into line and polyline segments, so the loop below checks
            // only those two segment types; any other segment type is passed over.
            PathGeometry interGeo = geometry.GetFlattenedPathGeometry(0.015625, ToleranceType.Absolute);

            foreach (PathFigure s in interGeo.Figures)
            {
                // EndPt carries the previous segment's end across segments, starting at the
                // figure's start point, so each segment is clipped from where the last one
                // stopped.
                Point StartPt, EndPt = s.StartPoint;
                foreach (PathSegment segment in s.Segments)
                {
                    if (segment is LineSegment ls)
                    {
                        StartPt = EndPt;
                        EndPt = ls.Point;

                        // Only the first two visible points become the kept line. For an edge
                        // fully inside, these are its start and end. For rect (0,0,10,10) and an
                        // edge from (-5,5) to (5,5), they are the crossing (0,5) and the end
                        // (5,5).
                        if (Split(StartPt, EndPt, rect, out List<Point> visPts, ref interPts) && visPts.Count > 1)
                        {
                            LineSegment Seg = new LineSegment(visPts[1], true);
                            PathFigure newPathFigure = new PathFigure(visPts[0], new LineSegment[] { Seg }, false);
                            scaleGeo.Figures.Add(newPathFigure);
                        }
                    }

                    else if (segment is PolyLineSegment polyLineSegment)
                    {
                        // The visible points of one polyline are gathered into one figure per
                        // continuous visible run.
                        List<Point> visibleLinePts = new List<Point>();
                        foreach (var item in polyLineSegment.Points)
                        {
                            StartPt = EndPt;
                            EndPt = item;

                            if (Split(StartPt, EndPt, rect, out List<Point> visPts, ref interPts))
                            {
                                visibleLinePts.AddRange(visPts);
                            }
                            // Once a vertex lies outside, the run built so far ends at its exit
                            // crossing. It is flushed as its own figure, and a new run starts at
                            // the next entry crossing.
                            if (!rect.Contains(EndPt))
                            {
                                AddVisibleRun(scaleGeo, visibleLinePts);
                            }
                        }

                        // Points left after the last vertex form a final run; the list is local,
                        // so it needs no clearing here.
                        if (visibleLinePts.Count > 1)
                        {
                            PolyLineSegment newPathSegment = new PolyLineSegment(visibleLinePts.ToArray(), true);

                            figure = new PathFigure(visibleLinePts.First(), new PolyLineSegment[] { newPathSegment }, false);

                            newPathSegment.IsSmoothJoin = true;

                            scaleGeo.Figures.Add(figure);
                        }
                    }
                }
                // A closed figure's closing edge, from the last end point back to the start, is
                // clipped like any other edge and added as its own two-point figure, not joined to
                // a run.
                if (s.IsClosed && Split(EndPt, s.StartPoint, rect, out List<Point> closePts, ref interPts) && closePts.Count > 1)
                {
                    scaleGeo.Figures.Add(new PathFigure(closePts[0], new LineSegment[] { new LineSegment(closePts[1], true) }, false));
                }
            }

            return scaleGeo;
        }

        /// <summary>
        /// Same walk as Split, but every crossing is filed into the list for the side it lies on,
        /// so callers can tell which edge of rect each crossing belongs to.
        /// </summary>
        public static Geometry Split2(
                Geometry geometry,
                Rect rect,
                // 4 sets of lines are:
                ref List<Point> leftInterPts,   // left,
                ref List<Point> rightInterPts,  // right,
                ref List<Point> topInterPts,    // top,
                ref List<Point> bottomInterPts  // bottom
            )
        {
            PathGeometry scaleGeo = new PathGeometry();
            PathFigure figure = new PathFigure();

            PathGeometry interGeo = geometry.GetFlattenedPathGeometry(0.015625, ToleranceType.Absolute);

            foreach (PathFigure s in interGeo.Figures)
            {
                Point StartPt, EndPt = s.StartPoint;
                foreach (PathSegment segment in s.Segments)
                {
                    if (segment is LineSegment ls)
                    {
                        StartPt = EndPt;
                        EndPt = ls.Point;

                        if (Split(StartPt, EndPt, rect, out List<Point> visPts, ref leftInterPts, ref rightInterPts, ref topInterPts, ref bottomInterPts) && visPts.Count > 1)
                        {
                            LineSegment Seg = new LineSegment(visPts[1], true);
                            PathFigure newPathFigure = new PathFigure(visPts[0], new LineSegment[] { Seg }, false);
                            scaleGeo.Figures.Add(newPathFigure);
                        }
                    }

                    else if (segment is PolyLineSegment polyLineSegment)
                    {
                        List<Point> visibleLinePts = new List<Point>();
                        foreach (var item in polyLineSegment.Points)
                        {
                            StartPt = EndPt;
                            EndPt = item;

                            if (Split(StartPt, EndPt, rect, out List<Point> visPts, ref leftInterPts, ref rightInterPts, ref topInterPts, ref bottomInterPts))
                            {
                                visibleLinePts.AddRange(visPts);
                            }
                            if (!rect.Contains(EndPt))
                            {
                                AddVisibleRun(scaleGeo, visibleLinePts);
                            }
                        }

                        if (visibleLinePts.Count > 1)
                        {
                            PolyLineSegment newPathSegment = new PolyLineSegment(visibleLinePts.ToArray(), true);

                            figure = new PathFigure(visibleLinePts.First(), new PolyLineSegment[] { newPathSegment }, false);

                            newPathSegment.IsSmoothJoin = true;

                            scaleGeo.Figures.Add(figure);
                        }
                    }
                }
                // The closing edge of a closed figure also feeds the per-side lists.
                if (s.IsClosed && Split(EndPt, s.StartPoint, rect, out List<Point> closePts, ref leftInterPts, ref rightInterPts, ref topInterPts, ref bottomInterPts) && closePts.Count > 1)
                {
                    scaleGeo.Figures.Add(new PathFigure(closePts[0], new LineSegment[] { new LineSegment(closePts[1], true) }, false));
                }
            }

            return scaleGeo;
        }

        /// <summary>
        /// Collects the visible points of one edge in a fixed order: the start if inside, then any
        /// crossings with the top, bottom, left and right sides, then the end if inside. The order
        /// follows the sides, not position along the edge. Returns true when at least one point is
        /// visible, which includes an outside edge that only touches a corner.
        /// </summary>
        private static bool Split(Point start, Point end, Rect rect, out List<Point> visiblePts, ref List<Point> interPts)
        {
            visiblePts = new List<Point> { };

            // Rect.Contains counts the boundary as inside, so a start lying on a side is also
            // found again as a crossing below.
            if (rect.Contains(start))          // Start point is in the rect
            {
                visiblePts.Add(start);
            }

            if (Intersect(start, end, rect.TopLeft, rect.TopRight, out Point firstIntersect)) { interPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }
            if (Intersect(start, end, rect.BottomLeft, rect.BottomRight, out firstIntersect)) { interPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }
            if (Intersect(start, end, rect.TopLeft, rect.BottomLeft, out firstIntersect)) { interPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }
            if (Intersect(start, end, rect.TopRight, rect.BottomRight, out firstIntersect)) { interPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }

            if (rect.Contains(end)) { visiblePts.Add(end); }   // End point is in the rect

            // Distinct drops exact repeats, such as that boundary start, or an edge passing
            // through a corner where two sides report the same point; interPts still receives both
            // corner hits.
            visiblePts = visiblePts.Distinct().ToList();

            return visiblePts.Count > 0;
        }


        /// <summary>
        /// Same clipping as the single-list overload, with each crossing appended to the list of
        /// the side it was found on.
        /// </summary>
        private static bool Split(
            Point start, 
            Point end, 
            Rect rect, 
            out List<Point> visiblePts, 
            ref List<Point> leftInterPts,
            ref List<Point> rightInterPts, 
            ref List<Point> topInterPts, 
            ref List<Point> bottomInterPts)
        {// Find the inside Segment only.
            visiblePts = new List<Point> { };

            if (rect.Contains(start))          // Start point is in the rect
            {
                visiblePts.Add(start);
            }

            if (Intersect(start, end, rect.TopLeft, rect.TopRight, out Point firstIntersect)) { topInterPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }
            if (Intersect(start, end, rect.BottomLeft, rect.BottomRight, out firstIntersect)) { bottomInterPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }
            if (Intersect(start, end, rect.TopLeft, rect.BottomLeft, out firstIntersect)) { leftInterPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }
            if (Intersect(start, end, rect.TopRight, rect.BottomRight, out firstIntersect)) { rightInterPts.Add(firstIntersect); visiblePts.Add(firstIntersect); }

            if (rect.Contains(end)) { visiblePts.Add(end); }   // End point is in the rect

            visiblePts = visiblePts.Distinct().ToList();

            return visiblePts.Count > 0;
        }

        /// <summary>
        /// Emits the run as one open, smooth-joined polyline figure when it has at least two
        /// points, and clears the list in every case so a lone point never carries into the next
        /// run.
        /// </summary>
        private static void AddVisibleRun(PathGeometry scaleGeo, List<Point> pts)
        {
            if (pts.Count > 1)
            {
                PolyLineSegment runSegment = new PolyLineSegment(pts.ToArray(), true) { IsSmoothJoin = true };
                scaleGeo.Figures.Add(new PathFigure(pts.First(), new PolyLineSegment[] { runSegment }, false));
            }
            pts.Clear();
        }

        /// <summary>
        /// Intersects segment p1-p2 with segment p3-p4 by solving p1 + B*v1 = p3 + A*v2 with 2D
        /// cross products; both parameters must lie in 0..1, ends included.
        /// </summary>
        private static bool Intersect(Point p1, Point p2, Point p3, Point p4, out Point p0)
        {
            Vector v1 = p2 - p1;
            Vector v2 = p4 - p3;

            double Div = v1.X * v2.Y - v1.Y * v2.X;
            // A zero cross product means the segments are parallel or collinear, which is reported
            // as no crossing even where they overlap.
            if (Div == 0)
            {
                // p0 is a placeholder on failure; the callers read it only after a true result.
                p0 = new Point(0, 0);
                return false;
            }

            Vector v3 = p3 - p1;
            // B is the position along p1-p2. For p1 (-5,5), p2 (5,5), p3 (0,0) and p4 (0,10), Div
            // is 100, v3 is (5,-5) and B is 50/100 = 0.5.
            double B = (v3.X * v2.Y - v3.Y * v2.X) / Div;
            
            if(B < 0 || B > 1)
            {
                p0 = new Point(0, 0);
                return false;
            }
            // A is the position along p3-p4; in that example A is also 0.5.
            double A = (v3.X * v1.Y - v3.Y * v1.X) / Div;

            if (A < 0 || A > 1)
            {
                p0 = new Point(0, 0);
                return false;
            }

            // The crossing is taken along p1-p2: (-5,5) + 0.5*(10,0) gives (0,5).
            p0 = p1 + B * v1;

            return true;
        }
    }
}
