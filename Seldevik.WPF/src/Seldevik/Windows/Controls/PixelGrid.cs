/*
 * Draws a tiled grid over the element's whole area that follows a view transform, so the marks
 * line up with scaled content. One cached DrawingBrush holds a small path, and the property
 * callbacks change its pen, tile size and offset in place. OnRender fills the render area with
 * that brush, but only when the transform's horizontal scale exceeds MinGridSize.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Seldevik.Windows.Controls {
    public class PixelGrid : FrameworkElement {
        public static readonly DependencyProperty ViewTransformProperty = DependencyProperty.Register(nameof(ViewTransform), typeof(Transform), typeof(PixelGrid), new FrameworkPropertyMetadata(Transform.Identity, FrameworkPropertyMetadataOptions.AffectsRender, (d, e) => (d as PixelGrid).OnViewTransformChanged(e.NewValue as Transform)));
        public static readonly DependencyProperty LineBrushProperty   = DependencyProperty.Register(nameof(LineBrush),   typeof(Brush),     typeof(PixelGrid), new FrameworkPropertyMetadata(Brushes.Gray,                                                  FrameworkPropertyMetadataOptions.AffectsRender, (d, e) => (d as PixelGrid).OnLineBrushChanged  (e.NewValue as Brush)));
        public static readonly DependencyProperty LineThicknessProperty = DependencyProperty.Register(nameof(LineThickness), typeof(double),    typeof(PixelGrid), new FrameworkPropertyMetadata(2.0,                                                           FrameworkPropertyMetadataOptions.AffectsRender, (d, e) => (d as PixelGrid).OnLineThicknessChanged((double) e.NewValue)));
        public static readonly DependencyProperty MinGridSizeProperty   = DependencyProperty.Register(nameof(MinGridSize),   typeof(double),    typeof(PixelGrid), new FrameworkPropertyMetadata(6.0,                                                                                                           (d, e) => (d as PixelGrid).OnMinGridSizeChanged  ((double)e.OldValue, (double) e.NewValue)));

        private DrawingBrush __RenderBrush;

        static PixelGrid() {
            // Turning off hit testing lets mouse input pass through the grid to the elements below
            // it.
            IsHitTestVisibleProperty.OverrideMetadata(typeof(PixelGrid), new FrameworkPropertyMetadata(false));

            ClipToBoundsProperty.OverrideMetadata(typeof(PixelGrid), new FrameworkPropertyMetadata(false));
        }
        
        /// <summary>
        /// Sizes each tile to the transform's horizontal scale and shifts the tiles so that one
        /// tile corner sits on the transformed origin. For a scale of 8 with a translation of
        /// (3,5), tiles are 8 units wide and start at (3,5). Viewbox and viewport share one size,
        /// so the drawing is not scaled inside a tile.
        /// </summary>
        private void OnViewTransformChanged(Transform value) {
            DrawingBrush renderBrush = RenderBrush();

            double pixelSize = value.Value.M11;

            Rect viewBox = new Rect(0, 0, pixelSize, pixelSize);

            renderBrush.Viewbox = viewBox;
            renderBrush.Viewport = viewBox;

            Point offset = value.Transform(new Point(0, 0));

            // The cast relies on RenderBrush having created the brush with a TranslateTransform.
            TranslateTransform renderBrushOffset = renderBrush.Transform as TranslateTransform;

            renderBrushOffset.X = offset.X;
            renderBrushOffset.Y = offset.Y;
        }
        public Transform ViewTransform {
            get { return  (Transform) GetValue(ViewTransformProperty); }
            set { SetValue(ViewTransformProperty, value); }
        }

        private void OnLineBrushChanged(Brush value) {
            (RenderBrush().Drawing as GeometryDrawing).Pen.Brush = value;
        }
        public Brush LineBrush {
            get { return  (Brush) GetValue(LineBrushProperty); }
            set { SetValue(LineBrushProperty, value); }
        }

        private void OnLineThicknessChanged(double value) {
            (RenderBrush().Drawing as GeometryDrawing).Pen.Thickness = value;
        }
        public double LineThickness {
            get { return  (double) GetValue(LineThicknessProperty); }
            set { SetValue(LineThicknessProperty, value); }
        }

        /// <summary>
        /// MinGridSize is not marked as affecting render, so a redraw is requested only when the
        /// new value changes whether the current scale is below the limit. With a scale of 8,
        /// changing 6 to 10 redraws, but changing 6 to 7 does not.
        /// </summary>
        private void OnMinGridSizeChanged(double oldValue, double newValue) {
            double pixelSize = ViewTransform.Value.M11;

            if(pixelSize < oldValue != pixelSize < newValue)
                InvalidateVisual();
        }
        public double MinGridSize {
            get { return  (double) GetValue(MinGridSizeProperty); }
            set { SetValue(MinGridSizeProperty, value); }
        }

        /// <summary>
        /// Builds the brush on first use and caches it, so the callbacks can change its pen and
        /// mapping in place instead of replacing it. The pen starts from the current LineBrush and
        /// LineThickness.
        /// </summary>
        private DrawingBrush RenderBrush() {
            DrawingBrush result;

            if(__RenderBrush == null) {
                // The path is an L shape within a unit square, rounded at its final end.
                GeometryDrawing drawing = new GeometryDrawing {
                    Geometry = Geometry.Parse("M 0,0 0,1 1,1"),
                    Pen      = new Pen {
                        Brush        = LineBrush,
                        Thickness    = LineThickness,
                        EndLineCap   = PenLineCap.Round
                    }
                };

                result = new DrawingBrush(drawing) {
                    TileMode          = TileMode.Tile,
                    ViewboxUnits      = BrushMappingMode.Absolute,
                    ViewportUnits     = BrushMappingMode.Absolute,
                    Transform         = new TranslateTransform()
                };

                __RenderBrush = result;
            }
            else result = __RenderBrush;

            return result;
        }
        protected override void OnRender(DrawingContext dc) {
            if(DesignerProperties.GetIsInDesignMode(this))
                return;
            
            Matrix viewTransform = ViewTransform.Value;

            // The grid is skipped when cells would be too small, for example a scale of 4 with
            // MinGridSize 6, and when the element has no area.
            if(
                   viewTransform.M11 > MinGridSize
                && RenderSize.Width  > 0
                && RenderSize.Height > 0) {

                DrawingBrush renderBrush = RenderBrush();

                // One rectangle covers the whole render size, and the brush's tiling repeats the
                // mark across it.
                dc.DrawRectangle(renderBrush, null, new Rect(0, 0, RenderSize.Width, RenderSize.Height));
            }

            base.OnRender(dc);
        }
    }
}
