/*
 * A MyuShape made of an ordered list of MyuPoint items, whose first point may be a MyuStartPoint
 * carrying the line's color, style and width. The LineColor, LineStyle and LineWidth getters read
 * from that start point when present and otherwise fall back to stored values. Their setters write
 * to both the start point and the field, then raise PropertyChanged. Points is created on first
 * read and never returns null.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Seldevik.AlphaMyu
{
    public class MyuLine : MyuShape
    {
        private int id;
        private int masterId;
        private ObservableCollection<MyuPoint> points;
        private int lineColor;
        /// <summary>
        /// Starts at 1, the style a line without a MyuStartPoint has until one is set.
        /// </summary>
        private int lineStyle = ConstantPool.Int32(1);
        /// <summary>
        /// The LineWidth setter compares against this field, but the getter's fallback is the
        /// constant 2 rather than this field.
        /// </summary>
        private double lineWidth = ConstantPool.Double(2);

        /// <summary>
        /// Id and MasterId assign unconditionally and raise no notification, unlike the
        /// line-appearance properties.
        /// </summary>
        public int Id
        {
            get { return id; }
            set { id = value; }
        }

        public int MasterId
        {
            get { return masterId; }
            set { masterId = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<MyuPoint> Points
        {
            get
            {
                if (points == null)
                {
                    points = new ObservableCollection<MyuPoint>();
                }
                return points;
            }
        }

        public int LineColor
        {
            get
            {
                // A start point anywhere other than the first position is ignored. The stored
                // field is used for an empty list or a plain first point.
                if (Points != null && Points.Count != 0 && Points.First() is MyuStartPoint)
                {
                    return ((MyuStartPoint)Points.First()).Color;
                }
                return lineColor;
            }
            set
            {
                // The early return compares with the stored field, not the start point's color.
                // For example, with the field at 0 and the start point's color at 5, setting 0
                // returns early and the start point keeps 5.
                if (lineColor == value)
                {
                    return;
                }
                // Only a MyuStartPoint in the first position receives the new value.
                if (Points != null && Points.Count != 0 && Points.First() is MyuStartPoint)
                {
                    (points.First() as MyuStartPoint).Color = value;
                }
                lineColor = value;
                RaisePropertyChanged(nameof(LineColor));
            }
        }

        public int LineStyle
        {
            get
            {
                // FirstOrDefault returns null on an empty list, and the type test fails on null,
                // so an empty line falls back to the stored style.
                if (Points.FirstOrDefault() is MyuStartPoint)
                {
                    return ((MyuStartPoint)Points.First()).Style;
                }
                return lineStyle;
            }
            set
            {
                if (lineStyle == value)
                {
                    return;
                }
                // The start point and the field are both updated before the notification, so a
                // handler that reads LineStyle sees the new value whether or not a start point
                // exists.
                if (Points.FirstOrDefault() is MyuStartPoint)
                {
                    (Points.First() as MyuStartPoint).Style = value;
                }
                lineStyle = value;
                RaisePropertyChanged(nameof(LineStyle));
            }
        }

        public double LineWidth
        {
            get
            {
                if (Points.FirstOrDefault() is MyuStartPoint)
                {
                    return ((MyuStartPoint)Points.First()).Width;
                }
                // With no start point at the head of the list, the reported width is 2 regardless
                // of what was last set.
                return ConstantPool.Double(2);
            }
            set
            {
                if (lineWidth == value)
                {
                    return;
                }
                // The start point receives the width before the field is stored and
                // PropertyChanged is raised.
                if (Points.FirstOrDefault() is MyuStartPoint)
                {
                    (points.First() as MyuStartPoint).Width = value;
                }
                lineWidth = value;
                RaisePropertyChanged(nameof(LineWidth));
            }
        }

        /// <summary>
        /// Shows the type name and point count, for example "MyuLine (4)" for a line of four points
        /// and "MyuLine (0)" when empty. The Id is not shown.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1})", GetType().Name, Points.Count);
        }

        public MyuLine()
        {
        }
    }
}
