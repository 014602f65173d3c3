/*
 * Stores the state of one notch: an id, a position, integer type codes, angle and reference
 * values, several integer ids that start at -1, an error flag, a span length, and three lazily
 * created collections of points and MyuShape objects. Each scalar setter compares the new value
 * with the stored one and assigns only on a change. It then calls RaisePropertyChanged with the
 * lowercase backing-field name as the string. Location is computed from X and Y on each read and
 * has no setter or notification of its own. The collections have only getters, so callers change
 * their contents rather than replace them.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuNotch : ObservableObject
    {
        int id = 0;
        double x = 0;
        double y = 0;
        int notchType = 0;
        double notchLock = 0;
        int angType = 0;
        double angle = 0;
        /// <summary>
        /// refId, extendRefId, halfAngleOtherRefId and refNotchId start at -1 while id starts at 0,
        /// so a new notch holds -1 in these four ids until they are set.
        /// </summary>
        int refId = -1;
        int extendRefId = -1;
        int halfAngleOtherRefId = -1;
        double refDir = 0;
        double fixValue = 0;
        int refNotchId = -1;
        double lengthFromStart = 0;
        bool isError = false;
        /// <summary>
        /// spanLen also starts at -1 rather than 0, unlike the other doubles here.
        /// </summary>
        double spanLen = -1;
        /// <summary>
        /// These three collections stay null until their getters are first read.
        /// </summary>
        ObservableCollection<Point> endpnts = null;
        ObservableCollection<Point> preEndpnts = null;
        ObservableCollection<MyuShape> shapes = null;
        
        
        public int Id
        {
            set
            {
                // Only a differing value is stored and announced, so setting the same Id twice in
                // a row raises one notification, not two.
                if (id != value)
                {
                    id = value;
                    // The string passed is "id", the field's spelling, not "Id"; code that reacts
                    // to this change by name has to match the lowercase string, and the same
                    // pattern holds for every setter below.
                    this.RaisePropertyChanged("id");
                }
            }
            get
            {
                return id;
            }
        }

        public double X
        {
            set
            {
                // Because NaN != NaN is true, assigning double.NaN to X when it already holds NaN
                // still stores it and raises "x" again; the same holds for every double setter in
                // this class.
                if (x != value)
                {
                    x = value;
                    this.RaisePropertyChanged("x");
                }
            }
            get
            {
                return x;
            }
        }

        public double Y
        {
            set
            {
                if (y != value)
                {
                    y = value;
                    this.RaisePropertyChanged("y");
                }
            }
            get
            {
                return y;
            }
        }

        public Point Location
        {
            get
            {
                // A new Point is built from X and Y on each read; Point is a value type, so
                // changing the returned value leaves the notch unchanged, and setting X or Y
                // raises no notification under the name Location.
                return new Point(X, Y);
            }
        }

        public int NotchType
        {
            set
            {
                if (notchType != value) 
                {
                    notchType = value;
                    this.RaisePropertyChanged("notchType");
                }
            }
            get
            {
                return notchType;
            }
        }

        public double NotchLock
        {
            set
            {
                if (notchLock != value)
                {
                    notchLock = value;
                    this.RaisePropertyChanged("notchLock");
                }
            }
            get
            {
                return notchLock;
            }
        }

        public int AngType
        {
            set
            {
                if (angType != value)
                {
                    angType = value;
                    this.RaisePropertyChanged("angType");
                }
            }
            get
            {
                return angType;
            }
        }

        public double Angle
        {
            set
            {
                if (angle != value)
                {
                    angle = value;
                    this.RaisePropertyChanged("angle");
                }
            }
            get
            {
                return angle;
            }
        }

        public int RefId
        {
            set
            {
                if (refId != value)
                {
                    refId = value;
                    this.RaisePropertyChanged("refId");
                }
            }
            get
            {
                return refId;
            }
        }

        public int ExtendRefId
        {
            set
            {
                if (extendRefId != value)
                {
                    extendRefId = value;
                    this.RaisePropertyChanged("extendRefId");
                }
            }
            get
            {
                return extendRefId;
            }
        }

        public int HalfAngleOtherRefId
        {
            set
            {
                if(halfAngleOtherRefId != value)
                {
                    halfAngleOtherRefId = value;
                    this.RaisePropertyChanged("halfAngleOtherRefId");
                }
            }
            get
            {
                return halfAngleOtherRefId;
            }
        }

        public double RefDir
        {
            set
            {
                if (refDir != value)
                {
                    refDir = value;
                    this.RaisePropertyChanged("refDir");
                }
            }
            get
            {
                return refDir;
            }
        }

        public double FixValue
        {
            set
            {
                if (fixValue != value)
                {
                    fixValue = value;
                    this.RaisePropertyChanged("fixValue");
                }
            }
            get
            {
                return fixValue;
            }
        }

        public int RefNotchId
        {
            set
            {
                if (refNotchId != value)
                {
                    refNotchId = value;
                    this.RaisePropertyChanged("refNotchId");
                }
            }
            get
            {
                return refNotchId;
            }
        }

        public double LengthFromStart
        {
            set
            {
                if (lengthFromStart != value)
                {
                    lengthFromStart = value;
                    this.RaisePropertyChanged("lengthFromStart");
                }
            }
            get
            {
                return lengthFromStart;
            }
        }

        public bool IsError
        {
            set
            {
                // With a bool the guard means a write of false then true raises two notifications,
                // while repeated writes of the same value raise none.
                if (isError != value)
                {
                    isError = value;
                    this.RaisePropertyChanged("isError");
                }
            }
            get
            {
                return isError;
            }
        }

        public double SpanLen
        {
            set
            {
                if (spanLen != value)
                {
                    spanLen = value;
                    this.RaisePropertyChanged("spanLen");
                }
            }
            get
            {
                return spanLen;
            }
        }
        
        public ObservableCollection<Point> Endpnts
        {
            get
            {
                // Created on first read and kept; later reads return the same instance, so
                // handlers attached to its CollectionChanged remain attached.
                if (endpnts == null) endpnts = new ObservableCollection<Point>();
                return endpnts;
            }
        }

        public ObservableCollection<Point> PreEndpnts
        {
            get
            {
                // PreEndpnts is a separate collection from Endpnts, and nothing in this class
                // copies points between them.
                if (preEndpnts == null) preEndpnts = new ObservableCollection<Point>();
                return preEndpnts;
            }
        }

        public ObservableCollection<MyuShape> Shapes
        {
            get
            {
                // Same lazy creation: the first read allocates the collection, and with no setter
                // it can only be changed through its contents.
                if (shapes == null) shapes = new ObservableCollection<MyuShape>();
                return shapes;
            }
        }
    }
}
