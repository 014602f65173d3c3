/*
 * Describes an ellipse, inheriting from MyuShape. It holds an anchor X/Y, Height, Width, a
 * rotation Angle, integer Color and Style codes, and PenWidth. Each setter compares before
 * assigning but raises no change notification, so bindings are not told of updates. Location is
 * derived from X and Y on each read rather than stored.
 */
using System.Windows;

namespace Seldevik.AlphaMyu
{
    public class MyuEllipse : MyuShape
    {
        private double x;
        private double y;
        private double height;
        private double width;
        private double angle;
        private int color;
        private int style;
        private double penWidth;

        public double X
        {
            get { return x; }
            set
            {
                if (x != value)
                {
                    x = value;
                }
            }
        }

        public double Y
        {
            get { return y; }
            set
            {
                if (y != value)
                {
                    y = value;
                }
            }
        }

        /// <summary>
        /// Read-only and recomputed from X and Y. Because Point is a value type the caller receives
        /// a copy, so setting X or Y is the only way to move the ellipse.
        /// </summary>
        public Point Location
        {
            get { return new Point(X, Y); }
        }

        /// <summary>
        /// Height and Width are stored as given; zero or negative sizes are not rejected.
        /// </summary>
        public double Height
        {
            get { return height; }
            set
            {
                if (height != value)
                {
                    height = value;
                }
            }
        }

        public double Width
        {
            get { return width; }
            set
            {
                if (width != value)
                {
                    width = value;
                }
            }
        }

        /// <summary>
        /// Stored as given with no unit conversion or range normalisation, so 370 and 10 are kept
        /// as different values.
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set
            {
                if (angle != value)
                {
                    angle = value;
                }
            }
        }

        /// <summary>
        /// Color and Style are plain integers; nothing here validates them or maps them to
        /// anything.
        /// </summary>
        public int Color
        {
            get { return color; }
            set
            {
                if (color != value)
                {
                    color = value;
                }
            }
        }

        public int Style
        {
            get { return style; }
            set
            {
                if (style != value)
                {
                    style = value;
                }
            }
        }

        public double PenWidth
        {
            get { return penWidth; }
            set
            {
                if (penWidth != value)
                {
                    penWidth = value;
                }
            }
        }

        public MyuEllipse()
        {
        }
    }
}
