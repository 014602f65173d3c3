/*
 * Exposes the place's location as separate X and Y coordinates.
 */
using System.Windows;
using System.Windows.Markup;

namespace Seldevik.PGM.Models
{
	[ContentProperty("Children")]
    public partial class PatternPlace : PatternEntity
    {
        #region Properties
        public double XPosition
        {
            get { return location.X; }
            // Each setter changes one coordinate of location in place, leaving the other.
            set { location.X = value; }
        }

        public double YPosition
        {
            get { return location.Y; }
            set { location.Y = value; }
        }
        #endregion
    }
}
