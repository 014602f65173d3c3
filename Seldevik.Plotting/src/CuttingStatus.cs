/*
 * Holds the state carried between cuts of a dashed path: a leftover length, a draw flag and a dot
 * count. The constructor and Reset give these the same starting values.
 */
namespace Seldevik.Plotting
{
    /// <summary>
    /// 描述Dash切割状态
    /// 每切完一段虚线后对CuttingStatus进行复位
    /// </summary>
    public class CuttingStatus
    {
        // 前一段剩余长度
        private double m_restLineLength;
        // 切割后是否应该发射点
        private bool m_isDraw;
        // Dot点个数
        private int m_DotCount;

        public double restLineLength { get => m_restLineLength; set => m_restLineLength = value; }
        public bool isDraw { get => m_isDraw; set => m_isDraw = value; }
        public int DotCount { get => m_DotCount; set => m_DotCount = value; }

        public CuttingStatus()
        {
            restLineLength = 0;
            isDraw = false;
            DotCount = 1;
        }

        /// <summary>
        /// 复位
        /// </summary>
        internal void Reset()
        {
            // These values must match the constructor's, and DotCount starts at 1, not 0.
            restLineLength = 0;
            isDraw = false;
            DotCount = 1;
        }
    }
}
