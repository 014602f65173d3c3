namespace System.Windows
{
        /// <summary>
        /// Extension methods for <see cref="System.Windows.Rect"/> class for conversion to GDI+ equivalent structures.
        /// </summary>
    public static class RectGdpiExtensions
    {
        /// <summary>
        /// Converts the rect to a <see cref="System.Drawing.RectangleF" />
        /// </summary>
        public static System.Drawing.RectangleF ToGdiPlus(this Rect rect)
        {
            // An empty Rect has infinite coordinates and negative infinite size, and these carry
            // into the float values unchanged.
            return new System.Drawing.RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);
        }
    }
}
