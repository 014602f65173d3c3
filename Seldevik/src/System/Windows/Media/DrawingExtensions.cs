/*
 * Draws WPF Drawing trees onto a GDI+ Graphics. The public entry sets high-quality rendering and
 * starts at full opacity. The opacity overload switches on the concrete drawing type and hands off
 * to a private overload for that type. Group drawings save the Graphics state in a container,
 * apply their transform and clip, and recurse into their children with their own opacity
 * multiplied in, so opacity flows down the tree instead of being composited per group. Leaf
 * drawings clone brushes or pens before scaling their opacity, convert geometry, brushes and
 * images through the ToGdiPlus helpers, and then fill or stroke paths.
 */
using System.Drawing;
using Seldevik;

namespace System.Windows.Media {
    public static class DrawingExtensions {
        public static void RenderTo(this Drawing drawing,
                                    System.Drawing.Graphics g) {
            g.MakeHighQuality();
            // Starting at opacity 1 leaves every brush as it is until a DrawingGroup below
            // multiplies in its own Opacity.
            drawing.RenderTo(g, 1.0);
        }

        public static void RenderTo(this Drawing drawing,
                                    System.Drawing.Graphics graphics,
                                    double opacity) {
            // Dispatches on the runtime type; any Drawing subtype not listed reaches the default
            // arm and throws with its type name as the message.
            switch (drawing) {
                case GeometryDrawing gd:
                    gd.RenderTo(graphics, opacity);
                    break;
                case GlyphRunDrawing grd:
                    grd.RenderTo(graphics, opacity);
                    break;
                case ImageDrawing id:
                    id.RenderTo(graphics, opacity);
                    break;
                case DrawingGroup dg:
                    dg.RenderTo(graphics, opacity);
                    break;
                case VideoDrawing vd:
                    vd.RenderTo(graphics, opacity);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(drawing),
                                                          drawing.GetType().ToString());
            }
        }

        private static void RenderTo(this DrawingGroup me, System.Drawing.Graphics graphics, double opacity) {
            // The container saves the current transform and clip, so EndContainer undoes the
            // group's changes below and they do not carry over to sibling drawings.
            var container = graphics.BeginContainer();
            graphics.MakeHighQuality();
            var transform = me.Transform;
            if (transform != null
                && !me.Transform.Value.IsIdentity) {
                // Prepend makes the group transform act on child coordinates before the transform
                // already in effect, so a nested group's transform sits inside its parent's.
                graphics.MultiplyTransform(me.Transform.Value.ToGdiPlus(),
                                           System.Drawing.Drawing2D.MatrixOrder.Prepend);
            }
            if (me.ClipGeometry is not null) {
                // The clip is set after the transform, so the clip geometry is read in the group's
                // transformed coordinate space.
                graphics.Clip = new System.Drawing.Region(me.ClipGeometry.ToGdiPlus());
            }
            // GDI+ has no group-level opacity layer, so a partly transparent group is drawn by
            // passing its opacity to each child. That only looks different from WPF where children
            // overlap: two overlapping shapes in a group at 0.5 each blend with the other. This
            // block detects that case by intersecting child bounds and logs a warning.
            if (!(me.Opacity - 1.0).IsZero() && me.Children.Count > 1) {
                var overlap = false;
                var childCount = me.Children.Count;
                var bounds = new Rect[childCount];
                for (var index = 0; index < childCount; index++) {
                    bounds[index] = me.Children[index].Bounds;
                }
                // Checks each ordered pair of distinct children and stops at the first pair whose
                // bounds intersect.
                for (var a = 0; a < childCount; a++) {
                    for (var b = 0; b < childCount; b++) {
                        if (a != b
                            && System.Windows.Rect.Intersect(bounds[a], bounds[b]) != System.Windows.Rect.Empty) {
                            overlap = true;
                            break;
                        }
                    }
                    if (overlap) {
                        break;
                    }
                }
                if (overlap) {
                    Utility.WriteLine("DrawingGroup.RenderTo() has overlapping children." + System.Environment.NewLine + "GDI+ will render seeing though these gaps since it doesn't support the use of opacities with child drawings." + System.Environment.NewLine + "Apply opacity to each GeometryDrawing instead.");
                }
            }
            foreach (var child in me.Children) {
                // Opacities compound down the tree: a group at 0.5 inside a caller passing 0.8
                // gives its children 0.4.
                child.RenderTo(graphics, opacity * me.Opacity);
            }
            // The container is ended before the feature warnings below, which only log and do not
            // change what was drawn.
            graphics.EndContainer(container);
            if (me.OpacityMask is not null) {
                Utility.WriteLine("DrawingGroup.OpacityMask isn't supported in RenderTo().");
            }
            if (me.BitmapEffect is not null) {
                Utility.WriteLine("DrawingGroup.BitmapEffect isn't supported in RenderTo().");
            }
            if (me.GuidelineSet is not null) {
                Utility.WriteLine("DrawingGroup.GuidelineSet isn't supported in RenderTo().");
            }
        }
        private static void RenderTo(this GeometryDrawing me,
                                     System.Drawing.Graphics graphics,
                                     double opacity) {
            // A missing or empty geometry draws nothing, neither fill nor stroke.
            if (me.Geometry is null || me.Geometry.IsEmpty())
                return;
            var graphicsPath = me.Geometry.ToGdiPlus();
            var gdrawingbrush = me.Brush;
            if (gdrawingbrush != null) {
                if (!(opacity - 1.0).IsZero()) {
                    // Clone gives a modifiable copy, so scaling its opacity leaves the drawing's
                    // own brush untouched even when that brush is frozen or shared.
                    gdrawingbrush = gdrawingbrush.Clone();
                    gdrawingbrush.Opacity *= opacity;
                }
                // The geometry bounds let non-solid brushes such as gradients be mapped over the
                // shape's extent; a null result skips the fill.
                var gdiBrush = gdrawingbrush.ToGdiPlus(me.Geometry.Bounds);
                if (gdiBrush != null)
                    graphics.FillPath(gdiBrush, graphicsPath);
            }
            // A pen without a brush draws no stroke.
            if (me.Pen != null && me.Pen.Brush != null) {
                var gdrawingpen = me.Pen;
                if (!(opacity - 1.0).IsZero()) {
                    // Cloning the pen also copies its brush, so the opacity change on the next
                    // line affects only this copy.
                    gdrawingpen = gdrawingpen.Clone();
                    gdrawingpen.Brush.Opacity *= opacity;
                }
                // Render bounds include the stroke thickness, so a brush mapped to them covers the
                // whole stroke and not only the geometry's outline.
                var gdiPen = gdrawingpen.ToGdiPlus(me.Geometry.GetRenderBounds(gdrawingpen));
                graphics.DrawPath(gdiPen, graphicsPath);
            }
        }
        private static void RenderTo(this GlyphRunDrawing me,
                                     System.Drawing.Graphics graphics,
                                     double opacity) {
            // The glyphs are drawn as a filled outline geometry, not as GDI+ text; a null geometry
            // or a null foreground brush draws nothing.
            var geometry = me.GlyphRun.BuildGeometry();
            Brush foregroundbrush = me.ForegroundBrush;
            if (geometry == null || foregroundbrush == null)
                return;
            if (!(opacity - 1.0).IsZero()) {
                foregroundbrush = foregroundbrush.Clone();
                foregroundbrush.Opacity *= opacity;
            }
            var gdiBrush = foregroundbrush.ToGdiPlus(geometry.Bounds);
            if (gdiBrush != null)
                graphics.FillPath(gdiBrush, geometry.ToGdiPlus());
        }

        private static void RenderTo(this ImageDrawing me,
                                     System.Drawing.Graphics graphics,
                                     double opacity) {
            // When the source cannot be converted the result is null and nothing is drawn.
            var image = me.ImageSource.ToGdiPlus();
            if (image != null) {
                var attributes = new System.Drawing.Imaging.ImageAttributes();
                // A new ColorMatrix starts as identity, so setting only Matrix33 scales each
                // pixel's alpha by the opacity and leaves colour unchanged.
                attributes.SetColorMatrix(new System.Drawing.Imaging.ColorMatrix {
                    Matrix33 = (float)opacity
                });
                var rect = me.Rect;
                // The three points are the destination's upper-left, upper-right and lower-left
                // corners, so the whole image, taken from its full pixel rectangle, is stretched
                // to fill Rect.
                graphics.DrawImage(image,
                                   new[]
                                   {
                                       rect.TopLeft.ToGdiPlus(),
                                       rect.TopRight.ToGdiPlus(),
                                       rect.BottomLeft.ToGdiPlus()
                                   },
                                   new System.Drawing.RectangleF {
                                       X = 0,
                                       Y = 0,
                                       Width = image.Width,
                                       Height = image.Height
                                   },
                                   System.Drawing.GraphicsUnit.Pixel,
                                   attributes);
            }
        }
        private static void RenderTo(this VideoDrawing me,
                                     System.Drawing.Graphics graphics,
                                     double opacity) {
            Utility.WriteLine("Seldevik Core: VideoDrawing: {0} isn't implemented yet.",
                                me.Bounds);
        }
    }
}
