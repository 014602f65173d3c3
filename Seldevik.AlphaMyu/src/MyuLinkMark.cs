/*
 * Holds a mark's integer id, a centre given as two doubles, two radius values and a lazily created
 * collection of MyuLine objects. Only the two radius setters call RaisePropertyChanged, passing
 * the property's own name. Bound listeners therefore hear of radius changes but not of changes to
 * the id or the centre.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuLinkMark : ObservableObject
    {
        int id = 0;
        double centerx = 0;
        double centery = 0;
        double radiuses0 = 0;
        double radiuses1 = 0;
        /// <summary>
        /// Stays null until Lines is first read, so a mark whose lines are never read holds no
        /// collection at all.
        /// </summary>
        ObservableCollection<MyuLine> lines = null;
        
        public int Id
        {
            set
            {
                // Assigns with no change notification; the inequality test only skips writing an
                // equal value, and Centerx and Centery behave the same.
                if (id != value) id = value;
            }
            get
            {
                return id;
            }
        }

        public double Centerx
        {
            set
            {
                if (centerx != value) centerx = value;
            }
            get
            {
                return centerx;
            }
        }

        public double Centery
        {
            set
            {
                if (centery != value) centery = value;
            }
            get
            {
                return centery;
            }
        }

        public double Radiuses0
        {
            set
            {
                // Because NaN != NaN is true, setting double.NaN when the field already holds NaN
                // still assigns and notifies again; any other equal value is ignored.
                if (radiuses0 != value)
                {
                    radiuses0 = value;
                    this.RaisePropertyChanged("Radiuses0");
                }
            }
            get
            {
                return radiuses0;
            }
        }

        public double Radiuses1
        {
            set
            {
                if (radiuses1 != value)
                {
                    radiuses1 = value;

                    this.RaisePropertyChanged("Radiuses1");
                }
            }
            get
            {
                return radiuses1;
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Created once on first read and returned as the same instance afterwards, so
                // handlers attached to its CollectionChanged stay attached.
                if (lines == null) lines = new ObservableCollection<MyuLine>();
                return lines;
            }
        }
    }
}
