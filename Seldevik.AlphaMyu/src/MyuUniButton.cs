/*
 * Describes one button: its id, centre coordinates, diameter, hole width and margin, angle, button
 * and hole type strings, and the lines and ellipses that draw it. X and Y are stored separately
 * and Location combines them into a WPF Point on each read. Most setters compare before storing
 * and none raise PropertyChanged; the two collections, which notify on add and remove, are created
 * on first read and have no setter.
 */
using System.Collections.ObjectModel;
using System.Windows;
using Seldevik.ComponentModel;

namespace Seldevik.AlphaMyu
{
    public class MyuUniButton : ObservableObject
    {
        #region Field

        private int _Id;
        private double _X;
        private double _Y;
        private double _Diameter;
        private double _HoleWidth;
        private double _HoleMargin;
        private double _Angle;
        private string _BtnType;
        private string _HoleType;
        private ObservableCollection<MyuLine> _Lines;
        /// <summary>
        /// Separate from _Lines; ellipse and line parts are kept in their own lists.
        /// </summary>
        private ObservableCollection<MyuEllipse> _Ellipses;

        #endregion // Field

        #region Property

        public int Id
        {
            get
            {
                return _Id;
            }
            set
            {
                if (_Id != value)
                {
                    _Id = value;
                }

            }
        }

        public double X
        {
            get
            {
                return _X;
            }
            set
            {
                _X = value;
            }

        }

        public double Y
        {
            get
            {
                return _Y;
            }
            set
            {
                _Y = value;
            }
        }

        /// <summary>
        /// Read-only and rebuilt on every get; Point is a struct, so a Point obtained earlier keeps
        /// its old coordinates after X or Y changes. Move the button through X and Y.
        /// </summary>
        public Point Location
        {
            get
            {
                return new Point(_X, _Y);
            }
        }

        public double Diameter
        {
            get
            {
                return _Diameter;
            }
            set
            {
                if (_Diameter != value)
                {
                    _Diameter = value;
                }
            }
        }

        /// <summary>
        /// HoleWidth and HoleMargin are stored as given; nothing here checks them against Diameter.
        /// </summary>
        public double HoleWidth
        {
            get
            {
                return _HoleWidth;
            }
            set
            {
                if (_HoleWidth != value)
                {
                    _HoleWidth = value;
                }
            }
        }

        public double HoleMargin
        {
            get
            {
                return _HoleMargin;
            }
            set
            {
                if (_HoleMargin != value)
                {
                    _HoleMargin = value;
                }
            }
        }

        /// <summary>
        /// No normalisation: any double, including a negative one or one above a full turn, is
        /// stored as it is.
        /// </summary>
        public double Angle
        {
            get
            {
                return _Angle;
            }
            set
            {
                if (_Angle != value)
                {
                    _Angle = value;
                }
            }
        }

        /// <summary>
        /// String != compares contents, not references, so assigning an equal string that is a
        /// different instance is skipped.
        /// </summary>
        public string BtnType
        {
            get
            {
                return _BtnType;
            }
            set
            {
                if (_BtnType != value)
                {
                    _BtnType = value;
                }
            }
        }

        public string HoleType
        {
            get
            {
                return _HoleType;
            }
            set
            {
                if (_HoleType != value)
                {
                    _HoleType = value;
                }
            }
        }

        public ObservableCollection<MyuLine> Lines
        {
            get
            {
                if (_Lines == null)
                {
                    _Lines = new ObservableCollection<MyuLine>();
                }

                return _Lines;
            }
        }

        public ObservableCollection<MyuEllipse> Ellipses
        {
            get
            {
                if (_Ellipses == null)
                {
                    _Ellipses = new ObservableCollection<MyuEllipse>();
                }

                return _Ellipses;
            }
        }

        #endregion // Property
       
    }
}
