/*
 * Keeps a 2D camera's state (zoom, the world point looked at, a view anchor and a fit-to-view
 * flag) and turns it into a WPF TransformGroup that maps world coordinates into a view rectangle.
 * ZoomIn, ZoomOut and Pan leave fit mode, update the state and raise Changed, while Meet turns fit
 * mode on. In fit mode GetTransform overwrites ZoomScale and LookAt with the fitted values, so a
 * later zoom step continues from the fitted scale and centre.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Rendering
{
    /// <summary>
    /// 相机
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// 构造函数，初始化相机
        /// </summary>
        public Camera()
        {
            // With fit mode off and both points at (0,0), the first transform draws the world at
            // 1:1 with world (0,0) at the view's top-left corner.
            ZoomScale = 1;
            ViewOrign = new Point();
            LookAt = new Point();
            LeftBottomOrign = false;
        }
        /// <summary>
        /// 相机视口中的原点
        /// </summary>
        public Point ViewOrign { get; set; }
        /// <summary>
        /// 是否以左下角为原点
        /// </summary>
        public bool LeftBottomOrign { get; set; }
        /// <summary>
        /// 相机的缩放比例
        /// </summary>
        public double ZoomScale { get; private set; }
        /// <summary>
        /// 相机的最下缩放比例
        /// </summary>
        public double? MinZoomScale { get; set; }
        /// <summary>
        /// 相机的最大缩放比例
        /// </summary>
        public double? MaxZoomScale { get; set; }
        /// <summary>
        /// A null bound leaves that side open. The minimum is applied before the maximum, so if min
        /// exceeds max the result is max. Example: zoom 5, min 0.5, max 4 gives 4.
        /// </summary>
        private static double LimitZoom(double zoom, double? minZoom, double? maxZoom)
        {
            if (minZoom.HasValue)
                zoom = Math.Max(zoom, minZoom.Value);
            if (maxZoom.HasValue)
                zoom = Math.Min(zoom, maxZoom.Value);
            return zoom;
        }
        /// <summary>
        /// 相机对应的世界中点
        /// </summary>
        public Point LookAt { get; private set; }
        /// <summary>
        /// 是否处于对齐状态
        /// </summary>
        public bool IsMeet { get; private set; }
        /// <summary>
        /// 状态改变的事件
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// 触发场景发生了改变的事件
        /// </summary>
        public void RaiseChanged()
        {
            // Handlers run synchronously on the calling thread. With no subscribers nothing
            // happens.
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        /// <summary>
        /// 按照参数自动生成一个变换对象
        /// </summary>
        /// <param name="viewSize">相机的视口大小</param>
        /// <param name="worldRect">相机对应的世界范围</param>
        /// <returns></returns>
        public Transform GetTransform(Size viewSize, Rect worldRect)
        {
            return GetTransform(new Rect(new Point(), viewSize), worldRect);
        }
        /// <summary>
        /// 按照参数自动生成一个变换对象
        /// </summary>
        /// <param name="viewRect">相机的视口范围</param>
        /// <param name="worldRect">相机对应的世界范围</param>
        /// <returns></returns>
        public Transform GetTransform(Rect viewRect, Rect worldRect)
        {
            // The world is centred in the view and scaled by the smaller axis ratio so it fits
            // whole. Example: a view of 800x600 and a world of 400x100 give scaleX 2 and scaleY 6,
            // so the scale is 2.
            if (IsMeet)
            {
                var point = viewRect.Center();
                var worldCenter = worldRect.Center();
                double scaleX = viewRect.Width / worldRect.Width;
                double scaleY = viewRect.Height / worldRect.Height;
                double scale = Math.Min(scaleX, scaleY);
                ZoomScale = scale;
                LookAt = worldCenter;
                // The order matters. The first step moves LookAt to the origin, the scale then
                // acts about that point, and the last step places it at the view centre. Scaling
                // first would also scale the offsets.
                var meetTransform = new TransformGroup();
                meetTransform.Children.Add(new TranslateTransform(-LookAt.X, -LookAt.Y));
                meetTransform.Children.Add(new ScaleTransform(ZoomScale, ZoomScale));
                meetTransform.Children.Add(new TranslateTransform(point.X, point.Y));
                // Flipping about the anchor point keeps the looked-at point fixed while making y
                // grow upward.
                if (LeftBottomOrign)
                    meetTransform.Children.Add(new ScaleTransform(1, -1, point.X, point.Y));
                return meetTransform;
            }
            else
            {
                // ViewOrign is read as a fraction of the view size. For example, (0.5, 0.5) on an
                // 800x600 view puts LookAt at (400, 300).
                var viewPoint = new Point(viewRect.Width * ViewOrign.X, viewRect.Height * ViewOrign.Y);
                var transform = new TransformGroup();
                transform.Children.Add(new TranslateTransform(-LookAt.X, -LookAt.Y));
                transform.Children.Add(new ScaleTransform(ZoomScale, ZoomScale));
                transform.Children.Add(new TranslateTransform(viewPoint.X, viewPoint.Y));
                if (LeftBottomOrign)
                    transform.Children.Add(new ScaleTransform(1, -1, viewPoint.X, viewPoint.Y));
                return transform;
            }
        }
        /// <summary>
        /// 设置对应方式
        /// </summary>
        public void Meet()
        {
            // Changed is raised only when the flag actually switches, so repeated calls stay
            // silent.
            if (!IsMeet)
            {
                IsMeet = true;
                RaiseChanged();
            }
        }
        /// <summary>
        /// 相机放大视图
        /// </summary>
        public void ZoomIn()
        {
            // Each step multiplies the zoom by 1.2 before clamping. For example, 1 becomes 1.2,
            // and ZoomOut then divides 1.2 back to 1.
            IsMeet = false;
            ZoomScale = LimitZoom(ZoomScale * 1.2, MinZoomScale, MaxZoomScale);
            RaiseChanged();
        }
        /// <summary>
        /// 相机放大视图
        /// </summary>
        /// <param name="view">视点</param>
        /// <param name="world">世界点</param>
        public void ZoomIn(Point view, Point world)
        {
            // The given world point is pinned to the given view anchor. The zoom then changes
            // around it, so that point stays fixed on screen.
            IsMeet = false;
            ViewOrign = view;
            LookAt = world;
            ZoomScale = LimitZoom(ZoomScale * 1.2, MinZoomScale, MaxZoomScale);
            RaiseChanged();
        }
        /// <summary>
        /// 相机缩小视图
        /// </summary>
        public void ZoomOut()
        {
            IsMeet = false;
            double scale = ZoomScale = LimitZoom(ZoomScale / 1.2, MinZoomScale, MaxZoomScale);
            ZoomScale = scale;
            RaiseChanged();
        }
        /// <summary>
        /// 相机缩小视图
        /// </summary>
        /// <param name="view">视点</param>
        /// <param name="world">世界点</param>
        public void ZoomOut(Point view, Point world)
        {
            IsMeet = false;
            LookAt = world;
            ZoomScale = LimitZoom(ZoomScale / 1.2, MinZoomScale, MaxZoomScale);
            ViewOrign = view;
            RaiseChanged();
        }
        /// <summary>
        /// 相机移动视图
        /// </summary>
        /// <param name="view">视点</param>
        /// <param name="world">世界点</param>
        public void Pan(Point view, Point world)
        {
            // Pan changes only the anchor pair and keeps ZoomScale.
            IsMeet = false;
            ViewOrign = view;
            LookAt = world;
            RaiseChanged();
        }
    }
}
