/*
 * Replays the figures of a PathGeometry into an open StreamGeometryContext. Each figure gets one
 * BeginFigure call, followed by one drawing call per segment. DrawGeometry walks the figures in
 * order, and DrawFigure maps each segment type to the matching context method, passing along its
 * stroke and smooth-join flags. The caller must supply a context from StreamGeometry.Open and
 * dispose it afterwards, as ToStreamGeometry does. Segment types that no branch matches are
 * skipped.
 */
using System.Windows.Media;

namespace System.Windows.Media
{
	public static class StreamGeometryExtension
    {
       
            /// <summary>
            /// Figures are drawn in collection order. An empty Figures collection leaves the
            /// context untouched.
            /// </summary>
            public static void DrawGeometry(this StreamGeometryContext ctx, PathGeometry geometry)
            {
                foreach (var figure in geometry.Figures)
                    DrawFigure(ctx, figure);
            }

            public static void DrawFigure(this StreamGeometryContext ctx, PathFigure figure)
            {
                // BeginFigure must precede every segment call for this figure. Passing IsClosed
                // makes the context join the last point back to the start point.
                ctx.BeginFigure(figure.StartPoint, figure.IsFilled, figure.IsClosed);
                foreach (var es in figure.Segments)
                {
                    if (es is LineSegment)
                    {
                        var seg = es as LineSegment;
                        ctx.LineTo(seg.Point,
                                   seg.IsStroked,
                                   seg.IsSmoothJoin);
                    }
                    else if (es is BezierSegment)
                    {
                        var seg = es as BezierSegment;
                        ctx.BezierTo(seg.Point1,
                                     seg.Point2,
                                     seg.Point3,
                                     seg.IsStroked,
                                     seg.IsSmoothJoin);
                    }
                    else if (es is QuadraticBezierSegment)
                    {
                        var seg = es as QuadraticBezierSegment;
                        
                        ctx.QuadraticBezierTo(seg.Point1,
                                              seg.Point2,
                                              seg.IsStroked,
                                              seg.IsSmoothJoin);
                    }

                    else if (es is PolyLineSegment)
                    {
                        var seg = es as PolyLineSegment;
                        var pts = seg.Points;

                        // The whole point list goes in one call, and the context draws a line to
                        // each point in turn, so three points give three line segments.
                        ctx.PolyLineTo(pts, seg.IsStroked, seg.IsSmoothJoin);
                    }
                    else if (es is PolyBezierSegment)
                    {
                        var seg = es as PolyBezierSegment;
                        var pts = seg.Points;

                        // Points are consumed in groups of three: two control points, then an end
                        // point. Six points therefore make two cubic curves.
                        ctx.PolyBezierTo(pts, seg.IsStroked, seg.IsSmoothJoin);
                    }
                    else if (es is PolyQuadraticBezierSegment)
                    {
                        var seg = es as PolyQuadraticBezierSegment;
                        var pts = seg.Points;

                        // Points are consumed in pairs, a control point followed by an end point.
                        ctx.PolyQuadraticBezierTo(pts, seg.IsStroked, seg.IsSmoothJoin);
                    }
                    else if (es is ArcSegment)
                    {
                        var seg = es as ArcSegment;
                        // Size gives the ellipse radii and RotationAngle its rotation in degrees.
                        // IsLargeArc and SweepDirection pick which of the possible arcs joins the
                        // current point to Point.
                        ctx.ArcTo(seg.Point, 
                                    seg.Size, 
                                    seg.RotationAngle, 
                                    seg.IsLargeArc, 
                                    seg.SweepDirection, 
                                    seg.IsStroked, 
                                    seg.IsSmoothJoin);
                    }
                }
            }
    }
}
