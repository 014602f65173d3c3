/*
 * Converts GDI+ bitmaps and icons into WPF BitmapSource objects through their native handles. It
 * also switches a Graphics object to antialiased drawing with high-quality interpolation.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace System.Drawing
{

    public static class BitmapExtensions
    {
        public static BitmapSource ToBitmapSource(this Bitmap source)
        {
            // Int32Rect.Empty converts the whole bitmap, and the empty size options keep its
            // original pixel size.
            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(source.GetHbitmap(), IntPtr.Zero, System.Windows.Int32Rect.Empty,BitmapSizeOptions.FromEmptyOptions());
        }
    }

    public static class GraphicsExtensions
    {
        public static void MakeHighQuality(this Graphics g)
        {

            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.High;
        }

    }

    public static class IconExtensions
    {

        static BitmapSource ToBitmapSource(this Icon icon)
        {
            // A null icon gives null instead of throwing when its handle is read.
            if (icon == null)
                return null;
            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }



}
