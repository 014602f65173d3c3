/*
 * Holds a grain setting: an Id, a fit-seam flag, an integer GrainType, an Angle and an IsBoth
 * flag. It also holds eight point lists and lists of lines and arrows, all created on first read.
 * Every scalar setter returns early when the value is unchanged and otherwise raises
 * PropertyChanged with its own name, so bindings refresh only on real changes. The point lists
 * come in two groups of four, Edgepnts1 to Edgepnts4 and Edgepnts11 to Edgepnts44, and nothing
 * here links or synchronises them. None of the collections has a setter, so each is created once
 * and then filled in place.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuGrain : ObservableObject
    {
        private int id;
        private bool isFitSeam;
        private int grainType;
        private double angle;
        private bool isBoth;
        private ObservableCollection<Point> edgepnts1;
        private ObservableCollection<Point> edgepnts2;
        private ObservableCollection<Point> edgepnts3;
        private ObservableCollection<Point> edgepnts4;
        private ObservableCollection<Point> edgepnts11;
        private ObservableCollection<Point> edgepnts22;
        private ObservableCollection<Point> edgepnts33;
        private ObservableCollection<Point> edgepnts44;
        private ObservableCollection<MyuLine> lines;
        private ObservableCollection<MyuArrow> arrows;

        public int Id
        {
            get { return id; }
            set
            {
                if (id == value)
                {
                    return;
                }
                id = value;
                RaisePropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Because of the early return, writing the same bool twice raises PropertyChanged only
        /// once.
        /// </summary>
        public bool IsFitSeam
        {
            get { return isFitSeam; }
            set
            {
                if (isFitSeam == value)
                {
                    return;
                }
                isFitSeam = value;
                RaisePropertyChanged(nameof(IsFitSeam));
            }
        }

        /// <summary>
        /// GrainType is a plain integer code; nothing here checks which values are meaningful.
        /// </summary>
        public int GrainType
        {
            get { return grainType; }
            set
            {
                if (grainType == value)
                {
                    return;
                }
                grainType = value;
                RaisePropertyChanged(nameof(GrainType));
            }
        }

        /// <summary>
        /// Compared with exact double equality. Setting 45.0 and then 45.0 again is silent, but
        /// 45.0 then 45.0000001 raises a notification. No unit or range is applied.
        /// </summary>
        public double Angle
        {
            get { return angle; }
            set
            {
                if (angle == value)
                {
                    return;
                }
                angle = value;
                RaisePropertyChanged(nameof(Angle));
            }
        }

        public bool IsBoth
        {
            get { return isBoth; }
            set
            {
                if (isBoth == value)
                {
                    return;
                }
                isBoth = value;
                RaisePropertyChanged(nameof(IsBoth));
            }
        }

        /// <summary>
        /// Point is a value type, so changing a stored point means replacing the element in the
        /// collection, which ObservableCollection reports as a replace change rather than an item
        /// update.
        /// </summary>
        public ObservableCollection<Point> Edgepnts1
        {
            get
            {
                if (edgepnts1 == null)
                {
                    edgepnts1 = new ObservableCollection<Point>();
                }
                return edgepnts1;
            }
        }

        public ObservableCollection<Point> Edgepnts2
        {
            get
            {
                if (edgepnts2 == null)
                {
                    edgepnts2 = new ObservableCollection<Point>();
                }
                return edgepnts2;
            }
        }

        public ObservableCollection<Point> Edgepnts3
        {
            get
            {
                if (edgepnts3 == null)
                {
                    edgepnts3 = new ObservableCollection<Point>();
                }
                return edgepnts3;
            }
        }

        public ObservableCollection<Point> Edgepnts4
        {
            get
            {
                if (edgepnts4 == null)
                {
                    edgepnts4 = new ObservableCollection<Point>();
                }
                return edgepnts4;
            }
        }

        /// <summary>
        /// These are fields separate from Edgepnts1 to Edgepnts4, so filling one group leaves the
        /// other empty.
        /// </summary>
        public ObservableCollection<Point> Edgepnts11
        {
            get
            {
                if (edgepnts11 == null)
                {
                    edgepnts11 = new ObservableCollection<Point>();
                }
                return edgepnts11;
            }
        }

        public ObservableCollection<Point> Edgepnts22
        {
            get
            {
                if (edgepnts22 == null)
                {
                    edgepnts22 = new ObservableCollection<Point>();
                }
                return edgepnts22;
            }
        }

        public ObservableCollection<Point> Edgepnts33
        {
            get
            {
                if (edgepnts33 == null)
                {
                    edgepnts33 = new ObservableCollection<Point>();
                }
                return edgepnts33;
            }
        }

        public ObservableCollection<Point> Edgepnts44
        {
            get
            {
                if (edgepnts44 == null)
                {
                    edgepnts44 = new ObservableCollection<Point>();
                }
                return edgepnts44;
            }
        }

        /// <summary>
        /// Lines and Arrows follow the same create-on-read rule as the point lists, so they are
        /// never null.
        /// </summary>
        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public ObservableCollection<MyuArrow> Arrows
        {
            get
            {
                if (arrows == null)
                {
                    arrows = new ObservableCollection<MyuArrow>();
                }
                return arrows;
            }
        }

        /// <summary>
        /// The constructor sets nothing. Id, GrainType and Angle start at 0, both flags start at
        /// false, and every list is created only when first read.
        /// </summary>
        public MyuGrain()
        {
        }
    }
}
