using System.Windows;
using System.Windows.Markup;

namespace Seldevik.PGM.Models
{
	/// <summary>
	/// Child content of this element in XAML goes to the Children property.
	/// </summary>
	[ContentProperty("Children")]
    public class PatternPlace : PatternEntity
    {
        private PatternPart _part;
        private Point _location;

        #region Properties
        public PatternPart Part
        {
            get { return _part; }
            set { _part = value; }
        }

        public Point Location
        {
            get { return _location; }
            set { _location = value; }
        }

        /// <summary>
        /// Point is a struct, so writing through the field updates the stored location in place.
        /// </summary>
        public double XPosition
        {
            get { return _location.X; }
            set { _location.X = value; }
        }

        public double YPosition
        {
            get { return _location.Y; }
            set { _location.Y = value; }
        }
        #endregion
    }
}
