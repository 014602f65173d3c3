/*
 * Holds padding settings: an id, an interval, base and end side lengths, a guide-line length, two
 * origin points stored as separate X and Y doubles, and a lazily created collection of MyuLine
 * objects. None of its setters call RaisePropertyChanged, so changing these values raises no
 * notification from this class. The equality guard in each setter only skips writing a value that
 * is already stored.
 */
using System.Collections.ObjectModel;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuPadding : ObservableObject
    {
        int id = 0;
        double interval = 0;
        double baseSideLength = 0;
        double endSideLength = 0;
        double guideLineLength = 0;
        double baseOriginPntX = 0;
        double baseOriginPntY = 0;
        double endOriginPntX = 0;
        double endOriginPntY = 0;
        /// <summary>
        /// Stays null until Lines is first read, so a padding whose lines are never read holds no
        /// collection.
        /// </summary>
        ObservableCollection<MyuLine> lines = null;

        public int Id
        {
            set
            {
                // Assigns with no notification; a listener on this object's PropertyChanged hears
                // nothing from this or any other setter here, and for a stored NaN the guard still
                // lets the write through.
                if (id != value) id = value;
            }
            get
            {
                return id;
            }
        }

        public double Interval
        {
            set
            {
                if (interval != value) interval = value;
            }
            get
            {
                return interval;
            }
        }

        public double BaseSideLength
        {
            set
            {
                if (baseSideLength != value) baseSideLength = value;
            }
            get
            {
                return baseSideLength;
            }
        }

        public double EndSideLength
        {
            set
            {
                if (endSideLength != value) endSideLength = value;
            }
            get
            {
                return endSideLength;
            }
        }

        public double GuideLineLength
        {
            set
            {
                if (guideLineLength != value) guideLineLength = value;
            }
            get
            {
                return guideLineLength;
            }
        }

        /// <summary>
        /// The base and end origins are kept as separate X and Y doubles rather than as Point
        /// values, so each coordinate is set on its own and a caller moving an origin sets both.
        /// </summary>
        public double BaseOriginPntX
        {
            set
            {
                if (baseOriginPntX != value) baseOriginPntX = value;
            }
            get
            {
                return baseOriginPntX;
            }
        }

        public double BaseOriginPntY
        {
            set
            {
                if (baseOriginPntY != value) baseOriginPntY = value;
            }
            get
            {
                return baseOriginPntY;
            }
        }

        public double EndOriginPntX
        {
            set
            {
                if (endOriginPntX != value) endOriginPntX = value;
            }
            get
            {
                return endOriginPntX;
            }
        }

        public double EndOriginPntY
        {
            set
            {
                if (endOriginPntY != value) endOriginPntY = value;
            }
            get
            {
                return endOriginPntY;
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                // Created once on first read; the same instance is returned afterwards, and with
                // no setter the collection can only be changed through its contents.
                if (lines == null) lines = new ObservableCollection<MyuLine>();
                return lines;
            }
        }
    }
}
