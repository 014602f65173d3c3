using System;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Rendering
{
    /// <summary>
    /// 表示始终将世界对齐到视图中的相机。
    /// </summary>
    public class MeetCamera : ICamera
    {
        /// <summary>
        /// 获取或者设置是否水平翻转。
        /// </summary>
        public bool FlipX { get; set; }
        /// <summary>
        /// 获取或者设置是否垂直翻转。
        /// </summary>
        public bool FlipY { get; set; }
        /// <summary>
        /// 获取或者设置画面的外边距。
        /// </summary>
        public double Padding { get; set; }
        /// <summary>
        /// 获取由相机描述的矩阵变换对象。
        /// </summary>
        /// <param name="viewSize">视图大小。</param>
        /// <param name="worldRect">世界大小。</param>
        /// <returns></returns>
        public Transform GetTransform(Size viewSize, Rect worldRect)
        {
            // The world center is moved to the origin, scaled uniformly, then moved to the view
            // center. For example, a world of (0,0,200,100) in a 400x400 view gives a scale of 2,
            // and its center (100,50) lands at (200,200).
            var point = viewSize.Center();
            var worldCenter = worldRect.Center();
            double scaleX = viewSize.Width / worldRect.Width;
            double scaleY = viewSize.Height / worldRect.Height;
            // The smaller ratio keeps the whole world inside the view and preserves its aspect
            // ratio.
            double scale = Math.Min(scaleX, scaleY);
            return new TransformGroup
            {
                Children =
                {
                    new TranslateTransform{ X = -worldCenter.X, Y = -worldCenter.Y },
                    new ScaleTransform{ ScaleX = scale, ScaleY = scale },
                    new TranslateTransform{ X = point.X, Y = point.Y }
                }
            };
        }
        /// <summary>
        /// 状态改变的事件
        /// </summary>
        public event EventHandler Changed;
        /// <summary>
        /// 触发场景发生了改变的事件
        /// </summary>
        protected void RaiseChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }
        /// <summary>
        /// 判断相机是否可以漫游
        /// </summary>
        /// <returns>为真则表示可以漫游，否则表示固定位置。</returns>
        public bool CanPan()
        {
            return true;
        }
        /// <summary>
        /// 按照指定视点和指定世界点，漫游相机到指定位置。
        /// </summary>
        /// <param name="view">指定视点。</param>
        /// <param name="world">指定世界点。</param>
        public void Pan(Point view, Point world) { }
        /// <summary>
        /// 放大视点。
        /// </summary>
        public void ZoomIn() { }
        /// <summary>
        /// 缩小视点。
        /// </summary>
        public void ZoomOut() { }
        /// <summary>
        /// 将视图调整在最佳位置。
        /// </summary>
        public void Meet() { }
    }
}
