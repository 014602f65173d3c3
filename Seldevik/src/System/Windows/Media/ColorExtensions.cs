/*
 * Converts WPF colors to System.Drawing colors, copying every channel as is or scaling only alpha
 * by an opacity factor.
 */
using System.Windows.Media;

namespace System.Windows.Media
{
    public static class ColorExtensions
    {
        public static System.Drawing.Color ToGdiPlus(this Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static System.Drawing.Color ToGdiPlus(this Color color, double opacity)
        {
            // Opacity multiplies alpha, so 0.5 times 255 gives 127.5, which rounds to 128.
            return System.Drawing.Color.FromArgb((int)Math.Round(opacity * color.A), color.R, color.G, color.B);
        }
    }
}
