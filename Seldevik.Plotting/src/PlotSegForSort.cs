/*
 * Carries one plotted segment's endpoints, pen colour, path type and part number as a record for
 * sorting. Each setter stores a value only when it differs from the current one, and nothing else
 * happens either way.
 */
using System.Windows;

namespace Seldevik.Plotting
{
    /// <summary>
    /// 绘制线段用于排序用的点序
    /// </summary>
    public class PlotSegForSort
    {
        /// <summary>
        /// Point is a WPF value type, so the endpoints are stored by value and the setters compare
        /// them on X and Y.
        /// </summary>
        private System.Windows.Point m_StartPoint;
        private System.Windows.Point m_EndPoint;
        private int m_PenColor;
        private PathType m_LineType;
        private int m_PartNum;

        public Point StartPoint
        {
            get => m_StartPoint;
            set
            {
                if (m_StartPoint != value)
                {
                    m_StartPoint = value;
                }
            }
        }

        public Point EndPoint
        {
            get => m_EndPoint;
            set
            {
                if (m_EndPoint != value)
                {
                    m_EndPoint = value;
                }
            }
        }

        public int PenColor
        {
            get => m_PenColor;
            set
            {
                if (m_PenColor != value)
                {
                    m_PenColor = value;
                }
            }
        }

        public PathType LineType
        {
            get => m_LineType;
            set
            {
                // Enum equality compares the underlying values, so this check is a plain integer
                // comparison.
                if (m_LineType != value)
                {
                    m_LineType = value;
                }
            }
        }

        public int PartNum
        {
            get => m_PartNum;
            set
            {
                if (m_PartNum != value)
                {
                    m_PartNum = value;
                }
            }
        }
    }
}
