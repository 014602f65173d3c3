using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    /// <summary>
    /// Finds the corners (cusps) of a sampled stroke. Cusps holds the indices that cut the
    /// stroke into smooth runs: the first point, every sharp turn, and the last point.
    /// </summary>
    public class FindCuspsEx
    {
        /// <summary>
        /// A turn of at least this many degrees between the incoming and outgoing direction is a
        /// cusp.
        /// </summary>
        private const double CuspAngle = 60.0;

        public List<int> Cusps { get; private set; } = new List<int>();

        /// <summary>
        /// Directions are taken over span points on each side, so jitter between neighbouring
        /// samples is not taken for a corner.
        /// </summary>
        public void Find(IList<Point> points, int span)
        {
            Cusps = new List<int>();
            Cusps.Add(0);
            for (int i = span; i < points.Count - span; i++)
            {
                Vector incoming = points[i] - points[i - span];
                Vector outgoing = points[i + span] - points[i];
                if (incoming.Length == 0 || outgoing.Length == 0)
                    continue;
                if (Math.Abs(Vector.AngleBetween(incoming, outgoing)) >= CuspAngle && i - Cusps[Cusps.Count - 1] >= span)
                    Cusps.Add(i);
            }
            if (points.Count > 1)
                Cusps.Add(points.Count - 1);
        }
    }
}
