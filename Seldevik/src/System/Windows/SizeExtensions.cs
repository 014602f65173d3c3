using System.Windows.Media.Animation;

namespace System.Windows
{
    /// <summary>
    /// Extension methods for <see cref="System.Windows.Size"/> class.
    /// </summary>
    public static class SizeExtensions
    {
        /// <summary>
        /// Gets the center point of the size.
        /// </summary>
        public static Point Center(this Size size)
        {
            // The center relative to a rectangle placed at the origin, so 100x50 gives (50, 25).
            return new Point(size.Width / 2, size.Height / 2);
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        public static double Area(this Size size)
        {
            // Size.Empty has negative infinite width and height, so its area is positive infinity.
            return size.Width * size.Height;
        }

        /// <summary>
        /// Converts the size to a zero based rectangle.
        /// </summary>
        public static Rect ToRect(this Size size)
        {
            // Rect rejects negative sizes, but Size.Empty passes through and produces Rect.Empty.
            return new Rect(0, 0, size.Width, size.Height);
        }
    }
}
