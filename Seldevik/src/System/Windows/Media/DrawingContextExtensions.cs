/*
 * Draws elliptical arcs and text onto a WPF DrawingContext. DrawArc passes its rectangle and
 * angles to CreateArc, which builds a single open figure along the ellipse inscribed in the
 * rectangle, and then draws that geometry with the given brush and pen. DrawText lays out the
 * string in black Verdana at em size 32, using the current thread's UI culture.
 */
using System.Threading;

namespace System.Windows.Media
{
    /// <summary>
    /// Provides extension methods for drawing context.
    /// </summary>
    public static class DrawingContextExtensions
    {
        /// <summary>
        /// Draws an arc.
        /// </summary>
        public static void DrawArc(this DrawingContext dc, Pen pen, Brush brush, Rect rect, double startDegrees,
            double sweepDegrees)
        {
            var geometry = CreateArc(rect, startDegrees, sweepDegrees);
            dc.DrawGeometry(brush, pen, geometry.Geometry);
        }

        /// <summary>
        /// Angles are measured from the positive x axis, and y grows downward. For rect
        /// (0,0,100,50), start 0 and sweep 90, rX is 50 and rY is 25. The figure begins at endPoint
        /// (100,25) and arcs to startPoint (50,50).
        /// </summary>
        static GeometryDrawing CreateArc(Rect arcRect, double startDegrees, double sweepDegrees)
        {
            var startDegreesInRadians = startDegrees * Math.PI / 180.0;
            var sweepDegreesInRadians = sweepDegrees * Math.PI / 180.0;

            var rX = arcRect.Width / 2.0;
            var rY = arcRect.Height / 2.0;

            var startPointX = arcRect.X + rX + Math.Cos(startDegreesInRadians + sweepDegreesInRadians) * rX;
            var startPointY = arcRect.Y + rY + Math.Sin(startDegreesInRadians + sweepDegreesInRadians) * rY;

            var endPointX = arcRect.X + rX + Math.Cos(startDegreesInRadians) * rX;
            var endPointY = arcRect.Y + rY + Math.Sin(startDegreesInRadians) * rY;

            var geometry = new StreamGeometry();

            using (var gc = geometry.Open())
            {
                // Two arcs join the same pair of points, so a sweep over 180 degrees selects the
                // longer one.
                bool biggerThan180 = (Math.Abs(sweepDegrees) > 180.0);
                // A negative sweep runs counterclockwise and a positive one clockwise.
                var sweep = sweepDegrees < 0.0 ? SweepDirection.Counterclockwise : SweepDirection.Clockwise;

                gc.BeginFigure(new Point(endPointX, endPointY), false, false);
                // Rotation 0 keeps the ellipse axes aligned with the rectangle, and the segment is
                // stroked.
                gc.ArcTo(new Point(startPointX, startPointY), new Size(rX, rY), 0, biggerThan180, sweep, true, false);
            }

            return new GeometryDrawing
            {
                Geometry = geometry
            };
        }

        /// <summary>
        /// The origin is the top-left corner of the text layout.
        /// </summary>
        public static void DrawText(this DrawingContext dc, string text, Point orign)
        {
            var formattedText = new FormattedText(
                text,
                Thread.CurrentThread.CurrentUICulture,
                FlowDirection.LeftToRight,
                new Typeface("Verdana"),
                32,
                Brushes.Black);
            dc.DrawText(formattedText, orign);
        }
    }
}
