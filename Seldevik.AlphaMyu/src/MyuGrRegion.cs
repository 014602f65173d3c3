/*
 * A MyuElement that describes a region by integer column and row values (MasterCol, MaxCol,
 * MasterRow, MinRow, MaxRow) and two coordinate pairs, X1/Y1 and X2/Y2. It also holds lists of
 * MyuGrBasepnt and MyuGrCutline children, created on first read. Its scalar setters assign
 * unconditionally with no range checks or notifications, so nothing here enforces MinRow <= MaxRow
 * or any order between the two coordinate pairs.
 */
using System.Collections.ObjectModel;

namespace Seldevik.AlphaMyu
{
    public class MyuGrRegion : MyuElement
    {
        private int masterCol;
        private int maxCol;
        private int masterRow;
        private int minRow;
        private int maxRow;
        private double x1;
        private double y1;
        private double x2;
        private double y2;
        private ObservableCollection<MyuGrBasepnt> grBasePoints;
        private ObservableCollection<MyuGrCutline> grCutLine;

        public int MasterCol
        {
            get { return masterCol; }
            set { masterCol = value; }
        }

        public int MaxCol
        {
            get { return maxCol; }
            set { maxCol = value; }
        }

        public int MasterRow
        {
            get { return masterRow; }
            set { masterRow = value; }
        }

        /// <summary>
        /// MinRow and MaxRow are independent; for example, MinRow 5 with MaxRow 2 is stored without
        /// complaint.
        /// </summary>
        public int MinRow
        {
            get { return minRow; }
            set { minRow = value; }
        }

        public int MaxRow
        {
            get { return maxRow; }
            set { maxRow = value; }
        }

        public double X1
        {
            get { return x1; }
            set { x1 = value; }
        }

        public double Y1
        {
            get { return y1; }
            set { y1 = value; }
        }

        public double X2
        {
            get { return x2; }
            set { x2 = value; }
        }

        public double Y2
        {
            get { return y2; }
            set { y2 = value; }
        }

        /// <summary>
        /// Neither collection has a setter, so children are added to the instance returned here,
        /// which stays the same for the region's life.
        /// </summary>
        public ObservableCollection<MyuGrBasepnt> GrBasePoints
        {
            get
            {
                if (grBasePoints == null)
                {
                    grBasePoints = new ObservableCollection<MyuGrBasepnt>();
                }
                return grBasePoints;
            }
        }

        /// <summary>
        /// Holds any number of MyuGrCutline items, each of which carries its own rules and lines.
        /// </summary>
        public ObservableCollection<MyuGrCutline> GrCutLine
        {
            get
            {
                if (grCutLine == null)
                {
                    grCutLine = new ObservableCollection<MyuGrCutline>();
                }
                return grCutLine;
            }
        }

        public MyuGrRegion()
        {
        }
    }
}
