/*
 * Holds a text item of a pattern: its string, size, rotation, center, top-left location, width and
 * height. Each value sits in a field behind a property whose setter raises a change notification
 * only when the new value differs from the stored one. GetBounds combines Location, Width and
 * Height into an axis-aligned rectangle and leaves Rotate and Center out of it.
 */
using System.Windows;

namespace Seldevik.PGM.Models
{
    public class PatternText : PatternEntity
    {
        private string _value;
        private double _size;
        private double _rotate;
        private Point _center;
        private Point _location;
        private double _width;
        private double _height;
        public string Value
        {
            get => _value;
            set
            {
                if (_value == value)
                    return;
                this._value = value;
                this.RaisePropertyChanged(nameof (Value));
            }
        }

        public double Size
        {
            get => _size;
            set
            {
                // An equal value returns without notifying, so a no-op assignment fires no event;
                // NaN never equals itself, so assigning NaN to a double property notifies every
                // time.
                if (_size == value)
                    return;
                this._size = value;
                this.RaisePropertyChanged(nameof (Size));
            }
        }

        public double Rotate
        {
            get => _rotate;
            set
            {
                if (_rotate == value)
                    return;
                this._rotate = value;
                this.RaisePropertyChanged(nameof (Rotate));
            }
        }

        public Point Center
        {
            get => _center;
            set
            {
                if (_center == value)
                    return;
                this._center = value;
                this.RaisePropertyChanged(nameof (Center));
            }
        }

        public Point Location
        {
            get => _location;
            set
            {
                if (_location == value)
                    return;
                this._location = value;
                this.RaisePropertyChanged(nameof (Location));
            }
        }

        public double Width
        {
            get => _width;
            set
            {
                if (_width == value)
                    return;
                this._width = value;
                this.RaisePropertyChanged(nameof (Width));
            }
        }

        public double Height
        {
            get => _height;
            set
            {
                if (_height == value)
                    return;
                this._height = value;
                this.RaisePropertyChanged(nameof (Height));
            }
        }

        /// <summary>
        /// The rectangle starts at Location and spans Width by Height, e.g. Location (10,20), Width
        /// 50 and Height 30 give a rect from (10,20) to (60,50); a negative Width or Height makes
        /// the Size constructor throw.
        /// </summary>
        public Rect GetBounds()
        {
            return new Rect(this.Location, new Size(this.Width, this.Height));
        }
    }
}
