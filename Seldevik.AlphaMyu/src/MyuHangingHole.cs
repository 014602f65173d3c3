/*
 * Describes an item placed at X/Y with a length Len, an integer Type, an Id and a list of lines
 * created on first read. Setters assign only when the value changes and raise no notification, so
 * the ObservableObject base adds nothing for these properties.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuHangingHole : ObservableObject
    {
        private int id;
        private double x;
        private double y;
        private double len;
        private int type;
        private ObservableCollection<MyuLine> lines;

        public int Id
        {
            get { return id; }
            set
            {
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
        /// Len is stored as given; a zero or negative length is not rejected.
        /// </summary>
        public double Len
        {
            get { return len; }
            set
            {
                if (len != value)
                {
                    len = value;
                }
            }
        }

        /// <summary>
        /// Type is a plain integer code, and nothing here checks which values are meaningful.
        /// </summary>
        public int Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                }
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Lazy creation means Lines is never null, even on a freshly constructed object,
                // and the same instance is returned afterwards.
                if (lines == null)
                {
                    lines = new ObservableCollection<MyuLine>();
                }
                return lines;
            }
        }

        public MyuHangingHole()
        {
        }
    }
}
