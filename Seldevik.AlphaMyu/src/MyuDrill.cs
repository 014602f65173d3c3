/*
 * Stores an item with an integer Id, X and Y coordinates, an integer Num and a list of lines that
 * is created on first read. It derives from ObservableObject, but none of its setters raise change
 * notifications, so bound views do not refresh when these values change.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuDrill : ObservableObject
    {
        private int id;
        private double x;
        private double y;
        private int num;
        private ObservableCollection<MyuLine> lines;

        public int Id
        {
            get { return id; }
            set
            {
                // The comparison only skips an assignment that would change nothing; with no
                // notification call after it, the setter behaves like a plain assignment.
                if (id != value)
                {
                    id = value;
                }
            }
        }

        public double X
        {
            get { return x; }
            set
            {
                if (x != value)
                {
                    x = value;
                }
            }
        }

        public double Y
        {
            get { return y; }
            set
            {
                if (y != value)
                {
                    y = value;
                }
            }
        }

        /// <summary>
        /// Rebuilt from X and Y on every read and has no setter. Point is a value type, so the
        /// caller gets a copy, and changing it does not move the drill.
        /// </summary>
        public Point Location
        {
            get { return new Point(X, Y); }
        }

        public int Num
        {
            get { return num; }
            set
            {
                if (num != value)
                {
                    num = value;
                }
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Lines has no setter, so this one collection is kept for the object's life and is
                // filled in place.
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public MyuDrill()
        {
        }
    }
}
