/*
 * A MyuElement carrying a single X/Y coordinate pair. Its setters assign unconditionally and raise
 * no notification.
 */
namespace Seldevik.AlphaMyu
{
    public class MyuGrBasepnt : MyuElement
    {
        private double x;
        private double y;

        public double X
        {
            get { return x; }
            set { x = value; }
        }

        public double Y
        {
            get { return y; }
            set { y = value; }
        }

        public MyuGrBasepnt()
        {
        }
    }
}
