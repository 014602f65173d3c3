/*
 * Holds an arrow's two point pairs, length, angle and type as observable properties. Each of those
 * setters raises a change notification under its own property name, and only when the new value
 * differs, so bound views refresh without redundant events. FabricIdx and ArrowIdx are plain
 * stored indexes that raise no notification.
 */
using System;
using Seldevik.ComponentModel;
using System.Windows;

namespace Seldevik.AlphaMyu
{
    public class MyuArrow : ObservableObject
    {
        private Point startPoint;
        public Point StartPoint
        {
            get { return startPoint; }
            set {
                // Point equality compares X and Y exactly, so assigning the same coordinates again
                // raises nothing.
                if(startPoint != value)
                {
                    startPoint = value;
                    // The string must match the property name exactly, or listeners bound to
                    // StartPoint won't refresh.
                    base.RaisePropertyChanged("StartPoint");
                }
            }
        }
        private Point endPoint;
        public Point EndPoint
        {
            get { return endPoint; }
            set
            {
                if (endPoint != value)
                {
                    endPoint = value;
                    base.RaisePropertyChanged("EndPoint");
                }
            }
        }
        private Point startPoint1;
        public Point StartPoint1
        {
            get { return startPoint1; }
            set
            {
                if (startPoint1 != value)
                {
                    startPoint1 = value;
                    base.RaisePropertyChanged("StartPoint1");
                }
            }
        }
        private Point endPoint1;
        public Point EndPoint1
        {
            get { return endPoint1; }
            set
            {
                if (endPoint1 != value)
                {
                    endPoint1 = value;
                    base.RaisePropertyChanged("EndPoint1");
                }
            }
        }
        private double length;
        public double Length
        {
            get { return length; }
            set
            {
                // Doubles are compared exactly. NaN never equals itself, so assigning NaN raises a
                // notification on every assignment.
                if (length != value)
                {
                    length = value;
                    base.RaisePropertyChanged("Length");
                }
            }
        }
        private double angle;
        public double Angle
        {
            get { return angle; }
            set
            {
                if (angle != value)
                {
                    angle = value;
                    base.RaisePropertyChanged("Angle");
                }
            }
        }
        private int type;
        public int Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    base.RaisePropertyChanged("Type");
                }
            }
        }

        private int fabricIdx;
        /// <summary>
        /// These setters have no change check and no notification, so bindings won't see updates to
        /// FabricIdx or ArrowIdx.
        /// </summary>
        public int FabricIdx { get { return fabricIdx; } set {fabricIdx = value; } }
        private int arrowIdx;
        public int ArrowIdx { get { return arrowIdx; } set { arrowIdx = value; } }
    }
}
