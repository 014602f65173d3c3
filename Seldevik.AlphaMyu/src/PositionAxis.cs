/*
 * Holds three points as six public coordinates plus matching WPF Points. The constructor fills
 * both forms; afterwards they are independent fields, so changing x0 later leaves point0
 * unchanged.
 */
using System.Windows;

namespace Seldevik.AlphaMyu
{
    public class PositionAxis
    {
        #region Field
        public double x0;
        public double y0;
        public double x1;
        public double y1;
        public double x2;
        public double y2;
        public Point point0;
        public Point point1;
        public Point point2;

        #endregion // Field

        #region Constructor

        public PositionAxis(double p0x, double p0y, double p1x, double p1y, double p2x, double p2y)
        {
            
            this.x0 = p0x;
            this.y0 = p0y;
            // Built from the just-assigned fields, so each coordinate pair must be set before its
            // Point.
            this.point0 = new Point(x0, y0);
            this.x1 = p1x;
            this.y1 = p1y;
            this.point1 = new Point(x1, y1);
            this.x2 = p2x;
            this.y2 = p2y;
            this.point2 = new Point(x2, y2);
        }

        /// <summary>
        /// Leaves every coordinate at 0 and every Point at (0,0).
        /// </summary>
        public PositionAxis()
        {
        }

        #endregion // Constructor
    }
}
