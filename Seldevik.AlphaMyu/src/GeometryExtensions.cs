/*
 * Copies any WPF Geometry into a StreamGeometryContext that the caller has already opened.
 * DrawGeometry turns non-path geometry into a PathGeometry and hands each figure to DrawFigure.
 * DrawFigure begins the figure and replays its segments through the matching context call, passing
 * on each segment's stroke and smooth-join flags.
 */
using System.Windows;
using System.Windows.Media;

namespace Seldevik.AlphaMyu {
    public static class GeometryExtensions {
        
        public static void DrawGeometry(this StreamGeometryContext ctx, Geometry geo) {
            // If path geometry, access figures collection directly
            PathGeometry pg = geo as PathGeometry;
            if (!(geo is PathGeometry)) {
                // If not path geometry, create one from geometry
                pg = PathGeometry.CreateFromGeometry(geo);
            }
            // Figures are replayed in collection order, and each one becomes a separate figure in
            // the context.
            foreach (PathFigure figure in pg.Figures) {
                DrawFigure(ctx, figure);
            }
        }
        
        public static void DrawFigure(this StreamGeometryContext ctx, PathFigure figure) {
            // Every figure is begun with its own IsFilled and IsClosed, so an open outline
            // stays open.
            ctx.BeginFigure(figure.StartPoint, figure.IsFilled, figure.IsClosed);
            // Segments are replayed in order because each one continues from the end point of the
            // previous one, starting at StartPoint.
            foreach (PathSegment segment in figure.Segments) {
                // Check all possible segment types
                LineSegment ls = segment as LineSegment;
                if (!(segment is LineSegment)) {
                    BezierSegment bs = segment as BezierSegment;
                    if (!(segment is BezierSegment)) {
                        QuadraticBezierSegment qbs = segment as QuadraticBezierSegment;
                        if (!(segment is QuadraticBezierSegment)) {
                            PolyLineSegment pls = segment as PolyLineSegment;
                            if (!(segment is PolyLineSegment)) {
                                PolyBezierSegment pbs = segment as PolyBezierSegment;
                                if (!(segment is PolyBezierSegment)) {
                                    PolyQuadraticBezierSegment pqbs = segment as PolyQuadraticBezierSegment;
                                    if (!(segment is PolyQuadraticBezierSegment)) {
                                        ArcSegment afs = segment as ArcSegment;
                                        // A segment matching none of the seven checked types
                                        // reaches this test and adds nothing to the figure.
                                        if ((segment is ArcSegment)) {
                                            ctx.ArcTo(afs.Point, afs.Size, afs.RotationAngle, afs.IsLargeArc, afs.SweepDirection, afs.IsStroked, afs.IsSmoothJoin);
                                        }
                                    }
                                    else {
                                        // The points are read in pairs of control point and end
                                        // point, so four points draw two quadratic curves.
                                        ctx.PolyQuadraticBezierTo(pqbs.Points, pqbs.IsStroked, pqbs.IsSmoothJoin);
                                    }
                                }
                                else {
                                    // The points are read in groups of three, two control points
                                    // then an end point, so six points draw two cubic curves.
                                    ctx.PolyBezierTo(pbs.Points, pbs.IsStroked, pbs.IsSmoothJoin);
                                }
                            }
                            else {
                                ctx.PolyLineTo(pls.Points, pls.IsStroked, pls.IsSmoothJoin);
                            }
                        }
                        else {
                            // Point1 is the control point and Point2 is where the curve ends.
                            ctx.QuadraticBezierTo(qbs.Point1, qbs.Point2, qbs.IsStroked, qbs.IsSmoothJoin);
                        }
                    }
                    else {
                        // Point1 and Point2 are control points and Point3 is where the curve ends.
                        ctx.BezierTo(bs.Point1, bs.Point2, bs.Point3, bs.IsStroked, bs.IsSmoothJoin);
                    }
                }
                else {
                    ctx.LineTo(ls.Point, ls.IsStroked, ls.IsSmoothJoin);
                }
            }
        }
    }
}
