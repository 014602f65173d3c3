namespace System.Windows
{
    /// <summary>
    /// Extension methods for <see cref="System.Windows.Point"/> class for conversion to GDI+ equivalent structures.
    /// </summary>
    public static class PointGdiPlusExtensions
    {
        /// <summary>
        /// Converts the point to a <see cref="System.Drawing.PointF"/> object.
        /// </summary>
        public static System.Drawing.PointF ToGdiPlus(this Point point)
        {
            // Double to float conversion loses precision beyond about seven significant digits.
            return new System.Drawing.PointF((float)point.X, (float)point.Y);
        }
    }
}
