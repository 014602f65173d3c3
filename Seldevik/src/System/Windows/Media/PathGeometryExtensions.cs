/*
 * Converts a WPF PathGeometry into a StreamGeometry, and finds the end point of a path's last
 * figure. ToStreamGeometry opens a context on a new StreamGeometry, replays the source figures
 * through the DrawGeometry extension defined alongside, then copies the transform and fill rule.
 * GetLastPoint looks only at the final figure and its final segment.
 */
using System.Linq;
using System.Windows.Media;
using System.Windows;

namespace System.Windows.Media
{
    public static class PathGeometryExtensions
    {
        public static StreamGeometry ToStreamGeometry(this PathGeometry source)
        {
            if (source == null)
                return null;

            var result = new StreamGeometry();
            using (var ctx = result.Open())
                ctx.DrawGeometry(source);

            // The context only receives figures and segments, so the transform and fill rule must
            // be copied separately or the result would render untransformed with the default fill
            // rule.
            result.Transform = source.Transform;
            result.FillRule = source.FillRule;

            return result;
        }

        public static Point? GetLastPoint(this PathGeometry path)
        {
            var figure = path.Figures.LastOrDefault();

            if (figure == null) 
                return null;
            // A closed figure ends back at its start point, so the start point is returned
            // whatever its segments are.
            if (figure.IsClosed) 
                return figure.StartPoint;

            var segment = figure.Segments.LastOrDefault();
            if (segment == null) 
                return figure.StartPoint;

            if (segment is LineSegment) 
                return (segment as LineSegment).Point;
            if (segment is PolyLineSegment) 
                return (segment as PolyLineSegment).Points.Last();
            if (segment is BezierSegment) 
                return (segment as BezierSegment).Point3;
            if (segment is PolyBezierSegment) 
                return (segment as PolyBezierSegment).Points.Last();
            if (segment is QuadraticBezierSegment) 
                return (segment as QuadraticBezierSegment).Point2;
            if (segment is PolyQuadraticBezierSegment) 
                return (segment as PolyQuadraticBezierSegment).Points.Last();

            // Segment types not listed above, ArcSegment among them, give null.
            return null;
        }
    }
}
