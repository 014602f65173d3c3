using System.Windows;
using System.Windows.Media;

namespace Seldevik.AlphaMyu
{
    /// <summary>
    /// Builds the WPF transform that places a piece from its reference points.
    /// </summary>
    public class MyuTransform
    {
        static Vector vx = new Vector(1, 0);
        static Vector vy = new Vector(0, 1);

        /// <summary>
        /// When y0 equals y1 and x1 is not less than x0, only a translation (or identity at the origin)
        /// is returned, with no rotation. x2 and y2 are not read.
        /// </summary>
        public static Transform GetTransform(double x0, double y0, double x1, double y1, double x2, double y2)
        {
            if (y0 == y1 && x1 >= x0)
            {
                if (x0 == 0.0f && y0 == 0.0f)
                {
                    return Transform.Identity;
                }

                return new TranslateTransform(x0, y0);
            }

            // At the origin a translation would be a no-op, so the rotation alone is returned.
            if (x0 == 0.0f && y0 == 0.0f)
            {
                return GetRotation(x0, y0, x1, y1);
            }
            
            // Children apply in order: rotate about (0,0) first, then move to (x0,y0). Swapping
            // them would rotate the already-moved piece around the origin.
            TransformGroup tg = new TransformGroup();
            tg.Children.Add(GetRotation(x0, y0, x1, y1));
            tg.Children.Add(GetTranslation(x0, y0));//회전시키고 위치 이동

            return tg;
        }

        /// <summary>
        /// The angle is in degrees from the +X axis, in (-180, 180], and positive is clockwise in
        /// screen coordinates. Example: (10,5) to (10,15) gives the vector (0,10), which is +90.
        /// </summary>
        private static RotateTransform GetRotation(double x1, double y1, double x2, double y2)
        {
            return new RotateTransform(Vector.AngleBetween(vx, new Vector(x2 - x1, y2 - y1)));//3시를 0도로 보고 상대위치가 시계방향이면 +스칼라값 반대방향이면 -스칼라값 출력
        }

        private static TranslateTransform GetTranslation(double x1, double y1)
        {
            return new TranslateTransform(x1, y1);
        }
    }
}
