using System.Windows;

namespace System.Drawing
{

    public static class PointExtensions
    {
        public static PointF ToPointF(this System.Windows.Point point)
        {
            // Doubles narrow to float and may lose precision.
            return new PointF((float)point.X, (float)point.Y);
        }

        public static ExtendDirection GetDirection(this Point start, Point end)
        {
            // Angle from start to end as a fraction of a full turn scaled to 21 steps, rounded, then wrapped with
            // modulo 21.
            return (ExtendDirection)(((int)Math.Round(Math.Atan2(end.Y - start.Y, end.X - start.X) / (Math.PI * 2.0) * 21) + 21) % 21);
        }


    }

    public static class PointFExtensions
    {

        public static Point ToPoint(this PointF point)
        {
            // Casting truncates toward zero: 2.7 gives 2 and -2.7 gives -2.
            return new Point((int)point.X, (int)point.Y);
        }
    }
}
