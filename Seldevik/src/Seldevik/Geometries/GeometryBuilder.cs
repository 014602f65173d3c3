using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Geometries {
    /// <summary>
    /// Contains methods for creating geometries.
    /// </summary>
    public static class GeometryBuilder {
        /// <summary>
        /// Creates a PathGeometry instance that features a polyline.
        /// </summary>
        /// <param name="points">Collection of points of an enumerable that contains
        /// the points.</param>
        public static PathGeometry Polyline(IEnumerable<Point> points) {
            var pnt = points.ToList();
            var pf = new PathFigure();
            // Throws on an empty sequence, since the first point is read without a check; a single
            // point gives a figure with an empty polyline segment.
            pf.StartPoint = pnt[0];
            // The start point is removed so it is not repeated as the first polyline vertex.
            pnt.RemoveAt(0);
            pf.Segments.Add(new PolyLineSegment(pnt, true));

            var pg = new PathGeometry {
                Figures = { pf }
            };

            return pg;
        }

        /// <summary>
        /// Transforms a geometry using the specified transformation filter.
        /// </summary>
        /// <param name="geometry">The geometry to be transformed.</param>
        /// <param name="transform">The transformation filter.</param>
        public static PathGeometry Transform(Geometry geometry, Transform transform) {
            // Union with an empty geometry flattens any geometry type into a PathGeometry with the
            // transform already applied.
            return Geometry.Combine(Geometry.Empty, geometry, GeometryCombineMode.Union, transform);
        }
    }
}
