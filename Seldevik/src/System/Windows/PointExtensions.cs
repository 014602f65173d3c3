using System.Windows.Media.Animation;

namespace System.Windows
{
    /// <summary>
    /// Extension methods for <see cref="System.Windows.Point"/> class.
    /// </summary>
    public static class PointExtensions
    {
        /// <summary>
        /// Converts the point to a vector object.
        /// </summary>
        public static Vector ToVector(this Point point)
        {
            // The point's coordinates become the vector's components, which amounts to a
            // displacement from the origin.
            return new Vector(point.X, point.Y);
        }
    }
}
