/*
 * Holds the process-wide WIC, Direct2D and DirectWrite factories and one cached 512x512
 * premultiplied BGRA WIC bitmap used as the surface for offscreen drawing. CreateRenderTarget
 * wraps that bitmap in a new Direct2D render target. CopyBitmapPixels moves the bitmap's top-left
 * region into a WPF WriteableBitmap, so GetOrCreateBitmap must run before any copy. LoadBitmap
 * decodes an image file into a Direct2D bitmap for a given target.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.DXGI;
using SharpDX.IO;
using SharpDX.Mathematics.Interop;
using SharpDX.WIC;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RenderTarget = SharpDX.Direct2D1.RenderTarget;

namespace Seldevik.Rendering
{
    public static class DXEngine
    {
        public static ImagingFactory WICFactory { get; private set; }
        public static SharpDX.Direct2D1.Factory D2DFactory { get; private set; }
        public static SharpDX.DirectWrite.Factory DWFactory { get; private set; }
        private static SharpDX.WIC.Bitmap bitmap;
        private static RenderTargetProperties props;

        static DXEngine()
        {
            WICFactory = new ImagingFactory();
            DWFactory = new SharpDX.DirectWrite.Factory();
            D2DFactory = new SharpDX.Direct2D1.Factory();
            // Unknown format and alpha mode let Direct2D take both from the WIC bitmap, and zero
            // DPI selects the default.
            props = new RenderTargetProperties(
                type: RenderTargetType.Default,
                pixelFormat: new SharpDX.Direct2D1.PixelFormat(Format.Unknown, SharpDX.Direct2D1.AlphaMode.Unknown),
                dpiX: 0, dpiY: 0,
                usage: RenderTargetUsage.None,
                minLevel: FeatureLevel.Level_DEFAULT );
        }

        internal static SharpDX.WIC.Bitmap GetOrCreateBitmap()
        {
            if (bitmap == null)
            {
                // This size is also the tile size that D2DScene steps by.
                int width = 512;
                int height = 512;

                bitmap = new SharpDX.WIC.Bitmap
                (
                    WICFactory,
                    width,
                    height,
                    SharpDX.WIC.PixelFormat.Format32bppPBGRA,
                    BitmapCreateCacheOption.CacheOnDemand
                );
            }

            return bitmap;
        }

        /// <summary>
        /// Each call makes a new target over the same bitmap, and the caller owns and disposes it.
        /// Every target draws into those same pixels.
        /// </summary>
        internal static RenderTarget CreateRenderTarget()
        {
            return new WicRenderTarget(
                D2DFactory,
                GetOrCreateBitmap(),
                props);
        }

        internal static void CopyBitmapPixels(WriteableBitmap wpfBitmap, System.Windows.Int32Rect rect)
        {
            // The WIC bitmap is premultiplied BGRA, so its bytes can be copied without conversion
            // only into a Pbgra32 bitmap.
            if (wpfBitmap.Format != System.Windows.Media.PixelFormats.Pbgra32)
            {
                throw new InvalidOperationException(@"Only PBGRA32 wpfBitmap are supported.");
            }

            // Uses the cached field without creating it, so GetOrCreateBitmap must have run first.
            SharpDX.WIC.Bitmap wicBitmap = bitmap;

            // The source is always the top-left rect.Width by rect.Height of the WIC bitmap;
            // rect.X and rect.Y only place it in the WPF bitmap.
            System.Windows.Int32Rect bRect = new System.Windows.Int32Rect(0, 0, rect.Width, rect.Height);
            int x = rect.X;
            int y = rect.Y;

            using (var bitmapLock = wicBitmap.Lock(BitmapLockFlags.Read))
            {
                // The buffer size passed is the whole locked bitmap, stride times its 512 rows.
                // The using block releases the lock after the copy.
                wpfBitmap.WritePixels(bRect, bitmapLock.Data.DataPointer, bitmapLock.Stride
                    * bitmapLock.Size.Height, bitmapLock.Stride, x, y);
            }
        }

        public static SharpDX.Direct2D1.Bitmap LoadBitmap(RenderTarget target, string fileName)
        {
            using (NativeFileStream fs = new NativeFileStream(
                fileName,
                NativeFileMode.Open,
                NativeFileAccess.Read,
                NativeFileShare.Read))
            using (SharpDX.WIC.BitmapDecoder decoder = new SharpDX.WIC.BitmapDecoder(
                WICFactory,
                fs,
                DecodeOptions.CacheOnLoad))
            using (BitmapFrameDecode frame = decoder.GetFrame(0))
            using (FormatConverter converter = new FormatConverter(WICFactory))
            {
                // Only the first frame is decoded, and it is converted to 32bpp premultiplied RGBA
                // before Direct2D reads it. The stream, decoder, frame and converter are disposed
                // on return, and the returned bitmap belongs to the caller.
                converter.Initialize(frame, SharpDX.WIC.PixelFormat.Format32bppPRGBA);

                return SharpDX.Direct2D1.Bitmap.FromWicBitmap(target, converter);
            }
        }
    }
}
