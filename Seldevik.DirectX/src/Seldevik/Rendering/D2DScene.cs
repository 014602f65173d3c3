/*
 * Renders a Direct2D scene into a WPF WriteableBitmap one tile at a time. Each tile is drawn onto
 * the shared 512x512 WIC bitmap from DXEngine and then copied into its place in the buffer.
 * Subclasses supply the drawing through DrawContent and may map content to the view through
 * GetViewTransform. Render combines that mapping with an offset for each tile. The Camera property
 * re-raises the camera's change notifications as the scene's own Changed event.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics;
using SharpDX.Mathematics.Interop;
using SharpDX.WIC;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Seldevik.Rendering;

namespace Seldevik.Rendering
{
    public abstract class D2DScene : Scene
    {
        /// <summary>
        /// These hold the same factory instances as DXEngine, assigned once in the static
        /// constructor, so subclasses can create brushes, geometries and text formats from them.
        /// </summary>
        protected static ImagingFactory WICFactory { get; private set; }
        protected static SharpDX.Direct2D1.Factory D2DFactory { get; private set; }
        protected static SharpDX.DirectWrite.Factory DWFactory { get; private set; }

        private Camera camera;

        public Camera Camera
        {
            get => camera;

            set
            {
                // Assigning the same camera does nothing. Otherwise the handler moves from the old
                // camera to the new one, so only the current camera triggers RaiseChanged. Null is
                // accepted on either side.
                if (camera != value)
                {
                    if (camera != null) camera.Changed -= Camera_Changed;
                    camera = value;
                    if (camera != null) camera.Changed += Camera_Changed;
                    RaiseChanged();
                }
            }
        }

        private void Camera_Changed(object sender, EventArgs e)
        {
            RaiseChanged();
        }

        private static Color4 BackColor = Colors.LightYellow.ToColor4();

        static D2DScene()
        {
            WICFactory = DXEngine.WICFactory;
            D2DFactory = DXEngine.D2DFactory;
            DWFactory = DXEngine.DWFactory;
        }

        protected abstract void DrawContent(SharpDX.Direct2D1.RenderTarget target);

        public override void Render(WriteableBitmap buffer, Size viewSize)
        {
            if(buffer == null)
            {
                throw new ArgumentNullException(@"buffer");
            }

            int W = buffer.PixelWidth;
            int H = buffer.PixelHeight;
            Size2 imageSize = new Size2(W, H);
            Size2 tileSize = ((SharpDX.WIC.BitmapSource)DXEngine.GetOrCreateBitmap()).Size;
            RenderTarget target = DXEngine.CreateRenderTarget();

            try
            {
                Matrix3x2 viewTransform = GetViewTransform(viewSize);

                // Example: a 1000x700 buffer with 512x512 tiles gives tiles at x 0 and 512 and y 0
                // and 512. The Math.Min calls cut the last tile to 488x188, so the copy stays
                // inside the buffer.
                for (int x = 0; x < imageSize.Width; x += tileSize.Width)
                for (int y = 0; y < imageSize.Height; y += tileSize.Height)
                {
                    var tileW = Math.Min(tileSize.Width, imageSize.Width - x);
                    var tileH = Math.Min(tileSize.Height, imageSize.Height - y);
                    var tileRect = new System.Windows.Int32Rect(x, y, tileW, tileH);

                    // Moves drawing so the tile's top-left buffer pixel lands at the bitmap
                    // origin. Multiplied after viewTransform, it applies after the view mapping.
                    Matrix3x2 transform = Matrix3x2.Translation(-tileRect.X, -tileRect.Y);

                    target.BeginDraw();
                    // The WIC bitmap is reused for every tile, so clearing keeps the previous
                    // tile's pixels out of this one.
                    target.Clear(Color4.White);
                    target.Transform = Matrix3x2.Multiply(viewTransform, transform);
                    DrawContent(target);
                    target.EndDraw();
                    // Flushing ensures the WIC bitmap holds the finished tile before
                    // CopyBitmapPixels reads it.
                    target.Flush();

                    DXEngine.CopyBitmapPixels(buffer, tileRect);
                }
            }
            finally
            {
                // The render target is created per call and released here, while the WIC bitmap
                // under it stays cached in DXEngine.
                target?.Dispose();
            }

        }

        /// <summary>
        /// The default leaves content coordinates equal to buffer pixels and ignores viewSize.
        /// </summary>
        protected virtual Matrix3x2 GetViewTransform(Size viewSize)
        {
            return Matrix3x2.Identity;
        }
    }
}
