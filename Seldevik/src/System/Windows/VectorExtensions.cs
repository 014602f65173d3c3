/*
 * Tests a WPF vector for zero and turns it into a point with the same coordinates.
 */
using System.Windows.Media.Animation;

namespace System.Windows
{
    /// <summary>
    /// Extension methods for <see cref="System.Windows.Vector"/> class.
    /// </summary>
    public static class VectorExtensions
    {
        /// <summary>
        /// True only when both components are exactly zero.
        /// </summary>
        public static bool IsZero(this Vector vector)
        {
            return vector == default(Vector);
        }

        public static Point ToPoint(this Vector vector)
        {
            return new Point(vector.X, vector.Y);
        }
    }
}
