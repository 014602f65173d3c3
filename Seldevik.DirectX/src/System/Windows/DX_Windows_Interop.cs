using System.Windows;
using System.Windows.Interop;

namespace System.Windows
{
    /// <summary>
    /// Conversions between WPF and SharpDX geometry types.
    /// </summary>
    public static class DX_Windows_Interop
    {
        // Method to convert System.Windows.Point to SharpDX.Vector2
        public static SharpDX.Vector2 ToVector2(this Point point) => new SharpDX.Vector2((float)point.X, (float)point.Y);

        // Method to convert SharpDX.Vector2 to System.Windows.Point
        public static Point ToPoint(this SharpDX.Vector2 vector) => new Point(vector.X, vector.Y);

        // Method to convert System.Windows.Size to SharpDX.Size2F
        public static SharpDX.Size2F ToSize2F(this Size size) => new SharpDX.Size2F((float)size.Width, (float)size.Height);

        // Method to convert SharpDX.Size2F to System.Windows.Size
        public static Size ToSize(this SharpDX.Size2F size) => new Size(size.Width, size.Height);
        /// <summary>
        /// Integer size widens to double without loss.
        /// </summary>
        public static Size ToSize(this SharpDX.Size2 size) => new Size(size.Width, size.Height);

        // Method to convert System.Windows.Int32Rect to SharpDX.Rectangle
        public static SharpDX.Rectangle ToRectangle(this Int32Rect rect) => new SharpDX.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);

        // Method to convert SharpDX.Rectangle to System.Windows.Int32Rect
        public static Int32Rect ToInt32Rect(this SharpDX.Rectangle rect) => new Int32Rect(rect.X, rect.Y, rect.Width, rect.Height);

        // Method to convert System.Windows.Rect to SharpDX.RectangleF
        public static SharpDX.RectangleF ToRectangleF(this Rect rect) => new SharpDX.RectangleF((float)rect.X, (float)rect.Y, (float)rect.Width, (float)rect.Height);

        // Method to convert SharpDX.RectangleF to System.Windows.Rect
        public static System.Windows.Rect ToRectangleF(this SharpDX.RectangleF rect) => new System.Windows.Rect(rect.X, rect.Y, rect.Width, rect.Height);
    }
}
