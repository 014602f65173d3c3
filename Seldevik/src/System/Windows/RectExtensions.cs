using System.Windows.Media.Animation;

namespace System.Windows
{
    /// <summary>
    /// Extension methods for <see cref="System.Windows.Rect"/> class.
    /// </summary>
    public static class RectExtensions
    {
        /// <summary>
        /// Gets the center point of the rectangle.
        /// </summary>
        public static Point Center(this Rect rect)
        {
            // For an empty Rect, Left plus Right is infinity minus infinity, so the center is NaN.
            return new Point(
                (rect.Left + rect.Right) / 2,
                (rect.Top + rect.Bottom) / 2);
        }
    }
}
