/*
 * Models a notch on a pattern as a start point, a length and an optional angle in degrees, and
 * draws it as a straight line. The Location, Length and Angle setters clear the cached
 * PathGeometry and raise a Geometry change notice. The next read of Geometry then rebuilds it
 * through UpdateGeometry and GetNotchPath. EndLocation works out the end point by trigonometry and
 * does not use the cache.
 */
using Seldevik.ComponentModel;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xaml;

namespace Seldevik.PGM.Models
{
    public class PatternNotch : ObservableObject
    {
        public bool isSeamNotch = false;
        PatternPath path;
        private Point location;
        private double? angle;
        private string toolTip;

        private PathGeometry geometry;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PatternPath Path
        {
            get { return path; }
            internal set
            {
                if (path == value) return;
                path = value;
                RaisePropertyChanged("Geometry");
            }
        }

        public Point Location
        {
            get { return location; }
            set
            {
                if (location == value) return;
                location = value;
                geometry = null;
                RaisePropertyChanged("Geometry");
            }
        }

        public double Length
        {
            get { return length; }
            set
            {
                if (length == value) return;
                // Only the magnitude is stored, so setting -5 keeps a length of 5.
                length = Math.Abs(value);
                geometry = null;
                RaisePropertyChanged("Geometry");
            }
        }

        public double? Angle
        {
            get { return angle; }
            set
            {
                if (angle == value) return;
                angle = value;
                geometry = null;
                RaisePropertyChanged("Geometry");
            }
        }

        /// <summary>
        /// Angle 90 and Length 10 from (0,0) give an end of about (0,10) through cos and sin. A
        /// null Angle counts as 0, which gives (10,0).
        /// </summary>
        public Point EndLocation
        {
            get
            {
                double length = Length == 0 ? 0 : Length;
                Point p;
                double angle = 0;

                if (Angle == null)
                {
                    p = Location;
                }
                else
                {
                    angle = ((double) Angle) * Math.PI / 180.0;
                    p = Location;
                }

                return new Point(p.X + length * Math.Cos(angle), p.Y + length * Math.Sin(angle));
            }
        }

        public string ToolTip
        {
            get
            {
                // A null Angle formats as empty text, so a length of 12 with no angle reads "12,
                // ".
                toolTip = string.Format("{0}, {1}", Length, Angle);
                return toolTip;
            }
        }

        /// <summary>
        /// The copy gets the same Location, Length, Angle and seam flag but no Path. Its geometry
        /// is built afresh on first read.
        /// </summary>
        public PatternNotch Copy()
        {
            var copiedNotch = new PatternNotch();
            copiedNotch.Location = Location;
            copiedNotch.Length = Length;
            copiedNotch.Angle = Angle;
            copiedNotch.isSeamNotch = isSeamNotch;
            return copiedNotch;
        }

        public PathGeometry Geometry
        {
            get
            {
                // The geometry is built on first read and cached; the Location, Length and Angle
                // setters clear the cache so the next read rebuilds it.
                if (geometry == null) UpdateGeometry();
                return geometry;
            }
            private set
            {
                if (geometry == value) return;
                geometry = value;
                RaisePropertyChanged("Geometry");
            }
        }

         /// <summary>
         /// Does nothing while a cached geometry exists. Otherwise it stores a new one through the
         /// private setter, which raises the Geometry notice.
         /// </summary>
         public void UpdateGeometry()
        {
            if (geometry == null) Geometry = GetNotchPath();
        }

        /// <summary>
        /// RotateTransform turns the point (Length, 0) by Angle degrees about the origin, and the
        /// result is offset by Location, so Angle 90 and Length 10 at (0,0) end at (0,10). A null
        /// Angle gives an empty geometry.
        /// </summary>
        private PathGeometry GetNotchPath()
        {
            if (Length == 0) Length = 0;

            PathGeometry notch = new PathGeometry();
            Point end = new Point();

            if(Angle != null)
            {
                var rotation = new RotateTransform(((double)Angle));
                end = rotation.Transform(new Point(Length,0));
                notch.AddGeometry(new LineGeometry(Location, new Point(Location.X + end.X, Location.Y + end.Y)));
            }

            return notch;
        }

        private double length = 0;
    }
}
