/*
 * Builds WPF transforms that map world coordinates into a view, either fitting a world rectangle
 * inside the view or turning the view's y-down axis into y-up.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Rendering
{
    public static class Xform
    {
        public static Transform MeetTransform(Rect worldRect, Size viewSize, double viewMargin = 10.0)
        {
            var viewCenter = viewSize.Center();
            var worldCenter = worldRect.Center();

            double axw = Math.Max(0, viewSize.Width - viewMargin - viewMargin);
            double ayh = Math.Max(0, viewSize.Height - viewMargin - viewMargin);

            double sx = axw / worldRect.Width;
            double sy = ayh / worldRect.Height;
            // The smaller scale keeps the whole rectangle inside the margins. For example, a
            // 400x100 world in a 220x120 view with margin 10 gives sx 0.5 and sy 1, so s is 0.5.
            double s = Math.Min(sx, sy);

            return ViewTransform(worldCenter, viewCenter, s);
        }
        public static Transform ViewTransform(Point world, Point view, double scale)
        {
            // Children apply in order: the world point moves to the origin, is scaled, then lands
            // on the view point.
            return new TransformGroup()
            {
                Children =
                {
                    new TranslateTransform(-world.X, -world.Y),
                    new ScaleTransform(scale, scale),
                    new TranslateTransform(view.X, view.Y),
                }
            };
        }
        public static Transform LeftBottomOrign(Size viewSize)
        {
            return new TransformGroup
            {
                Children =
                {
                    new ScaleTransform(1.0, -1.0),
                    new TranslateTransform(0.0, viewSize.Height),
                }
            };
        }
    }
}
