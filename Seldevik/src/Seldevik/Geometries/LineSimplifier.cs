/*
 * Chooses polygon or polyline simplification by whether the point sequence is closed.
 */
using System.Windows;

namespace Seldevik.Geometries
{
    public class LineSimplifier
    {
        /// <summary>
        /// Open input always keeps both of its end points; closed input is rotated first, so its
        /// output may start at a different vertex.
        /// </summary>
        public static Point[] Simplify(Point[] samples, bool isClosed, double distanceTolerance)
        {
            return isClosed ? SimplifyPolygon(samples, distanceTolerance) : SimplifyPolyline(samples, distanceTolerance);
        }

        public static Point[] SimplifyPolyline(Point[] samples, double distanceTolerance)
        {
            return PolylineSimplifier.Simplify(samples, distanceTolerance);
        }

        public static Point[] SimplifyPolygon(Point[] samples, double distanceTolerance)
        {
            return PolygonSimplifier.Simplify(samples, distanceTolerance);
        }
    }
}
