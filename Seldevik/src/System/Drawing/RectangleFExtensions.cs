/*
 * Center averages opposite edges, and Area multiplies width by height. For example, a 4x2
 * rectangle at (0,0) has center (2,1) and area 8.
 */
namespace System.Drawing
{
    public static class RectangleFExtensions
    {

        public static PointF Center(this RectangleF rect)
        {
            return new PointF((rect.Left+rect.Right)/2f, (rect.Top+rect.Bottom)/2f);
        }

        public static float Area(this RectangleF rect)
        {
            return rect.Width*rect.Height;
        }

    }

}
