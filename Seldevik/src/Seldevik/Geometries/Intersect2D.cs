using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    /// <summary>
    /// Result of an intersection test: a status text and the points found.
    /// </summary>
    public class Intersect2D
    {
        public string status;
        public List<Point> points = new List<Point>();

        public Intersect2D(string status)
        {
            this.status = status;
        }

        public void appendPoints(List<Point> other)
        {
            points.AddRange(other);
        }
    }
}
