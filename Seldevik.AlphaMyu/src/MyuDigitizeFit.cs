/*
 * Holds two coordinate pairs, X1/Y1 and X2/Y2, on top of the ID and change notification inherited
 * from MyuElement. Its own setters store values as given and raise no change notification.
 */
namespace Seldevik.AlphaMyu
{
    public class MyuDigitizeFit : MyuElement
    {
        private double x1;
        private double y1;
        private double x2;
        private double y2;

        public double X1
        {
            get { return x1; }
            set { x1 = value; }
        }

        public double Y1
        {
            get { return y1; }
            set { y1 = value; }
        }

        public double X2
        {
            get { return x2; }
            set { x2 = value; }
        }

        public double Y2
        {
            get { return y2; }
            set { y2 = value; }
        }

        public MyuDigitizeFit()
        {
        }
    }
}
