/*
 * Converts WPF geometries between path and stream forms, wraps them with a transform, and rebuilds
 * them as GDI+ GraphicsPath objects. ToGdiPlus flattens any geometry to figures, replays each
 * figure's segments into the path, and applies the geometry's transform at the end.
 */
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace System.Windows.Media
{
    public static class GeometryExtensions
    {
        public static PathGeometry ToPathGeometry(this Geometry source)
        {
            // A PathGeometry input is returned as the same instance, not a copy.
            return (source is PathGeometry) ? source as PathGeometry : PathGeometry.CreateFromGeometry(source);
        }

        public static StreamGeometry ToStreamGeometry(this Geometry source)
        {
            // A StreamGeometry input is returned as the same instance.
            return (source is StreamGeometry) ? source as StreamGeometry : ToPathGeometry(source).ToStreamGeometry();
        }

        public static Geometry GetTransformedGeometry(this Geometry geometry, Transform transform)
        {
            var group = new PathGeometry();
            group.AddGeometry(geometry);
            // Cloning stops later changes to the caller's transform from moving the result.
            group.Transform = transform.Clone();
            return group;
        }

        /// <summary>
        /// Converts the geometry into a <see cref="System.Drawing.Drawing2D.GraphicsPath"/> object.
        /// </summary>
        public static System.Drawing.Drawing2D.GraphicsPath ToGdiPlus(this Geometry geo)
        {
            var sg = PathGeometry.CreateFromGeometry(geo);
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            path.FillMode = sg.FillRule.ToGdiPlus();
            foreach (var figure in sg.Figures)
            {
                // An unfilled figure is still added to the path; only a debug message marks it.
                if (!figure.IsFilled)
                    Seldevik.Utility.DebugWriteLine("figure is not filled");
                path.StartFigure();
                var lastPoint = figure.StartPoint.ToGdiPlus();
                // WPF segments store only their end and control points, so each segment receives
                // the previous end point and returns its own.
                foreach (var segment in figure.Segments)
                    lastPoint = segment.AddToPath(lastPoint, path);
                if (figure.IsClosed)
                    path.CloseFigure();
            }
            // The matrix transforms every point already in the path, and an identity matrix is
            // skipped.
            if ((sg.Transform != null) && (!sg.Transform.Value.IsIdentity))
                path.Transform(sg.Transform.Value.ToGdiPlus());
            return path;
        }
    }
}
