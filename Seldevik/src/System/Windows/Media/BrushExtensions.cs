/*
 * Converts a WPF brush to a GDI+ brush through Seldevik.LegacyGdiPlusConverter. The Rect overload
 * builds a path holding just that rectangle and passes it on, so radial gradients are bounded by
 * the rectangle.
 */
using System.Drawing.Drawing2D;

namespace System.Windows.Media
{
    public static class BrushExtensions
    {
        /// <summary>
        /// The path bounds the gradient of a radial brush.
        /// </summary>
        public static System.Drawing.Brush ToGdiPlus(this Brush brush, GraphicsPath path)
        {
            return Seldevik.LegacyGdiPlusConverter.ToGdiPlusBrush(brush, path);
        }

        public static System.Drawing.Brush ToGdiPlus(this Brush brush, Rect bounds)
        {
            var path = new GraphicsPath();
            path.AddRectangle(bounds.ToGdiPlus());
            return brush.ToGdiPlus(path);
        }
    }
}
