using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.AlphaMyu
{
    public class CircleConverter
    {
        /// <summary>
        /// Center and radius are fixed when the converter is built; later changes to the input
        /// points have no effect.
        /// </summary>
        private Point c;
        private double radius;
        private Point pt3;
        public int Tolerance = 1;
        /// <summary>
        /// The center is the midpoint of pt1 and pt2; for (0,0) and (4,0) it is (2,0), and pt3 at
        /// (2,3) gives radius 3.
        /// </summary>
        public CircleConverter(Point pt1, Point pt2, Point pt3)
        {
            // 두점을 연결하는 선분의 중점
            c = new Point((pt2.X + pt1.X) / 2, (pt2.Y + pt1.Y) / 2);
            // 변환할 점
            this.pt3 = pt3;
            // 중점에서 변환할 점까지의 거리
            radius = (pt3 - c).Length;
        }

        /// <summary>
        /// A circle given by its centre (X, Y) and diameter Width; pt3 is its rightmost point.
        /// </summary>
        public CircleConverter(MyuEllipse ellipse)
            : this(new Point(ellipse.X - ellipse.Width / 2, ellipse.Y), new Point(ellipse.X + ellipse.Width / 2, ellipse.Y), new Point(ellipse.X + ellipse.Width / 2, ellipse.Y))
        {
        }

        /// <summary>
        /// 점 p3를 회전시켜 만들어지는 점들의 집합을 반환 합니다.
        /// </summary>
        public List<Point> CircumferencePoints()
        {
            // A zero radius means pt3 sits on the midpoint, so every rotation would give the same
            // point; null is returned instead of a list.
            if (radius == 0)
            {
                return null;
            }
            // 계산된 점 집합
            List<Point> pts;
            // 배열 선언
            pts = new List<Point>();
            // Tolerance is the step in degrees, 1 by default. A step of 90 gives rotations 0, 90,
            // 180 and 270, four points.
            for (int i = 0; i < 360; i += Tolerance)
            {
                // center를 기준으로 pt3를 회전 시킨다. 
                RotateTransform rt = new RotateTransform(i, c.X, c.Y);
                // Each point is pt3 rotated by i degrees about the midpoint, so the first entry is
                // always pt3 itself.
                pts.Add(rt.Transform(pt3));
            }
            return pts;
        }

    }
}
