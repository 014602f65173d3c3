/*
 * Places every part of a design in rows, tallest pieces first, adding one PatternPlace per part to
 * the design's entities.
 */
using System;
using System.Linq;
using System.Windows;
using Seldevik.PGM.Models;
using Seldevik.PGM.Extensibility;

namespace Seldevik.PGM.Models
{
    public class PieceLayout
    {
        private double _xMargin = 600, _yMargin = 600;

        /// <summary>
        /// Layout all pieces in the PatternDesign
        /// </summary>
        public void Layout(PatternDesign design)
        {
            // Bounds are read below, so geometry must be current first.
            design.UpdateGeometry();
            double x = 0, y = 0, maxY = 0;
            foreach (PatternPart part in design.Parts.OrderByDescending(a => a.Piece.Bounds.Height))
            {
                Rect rect = part.Piece.Bounds;
                // A part wider than the remaining row width starts a new row below the tallest
                // part so far.
                bool flag = x + rect.Width > _xMargin;
                if (flag)
                {
                    x = 0;
                    y = y + maxY + _yMargin;
                    maxY = 0;
                }
                // Subtracting the bounds origin puts the piece's top-left at (x, y), e.g. bounds X
                // = -50 at x = 0 gives 50.
                PatternPlace place = CreatePlace(part, new Point(x - rect.X, y - rect.Y));
                maxY = Math.Max(maxY, rect.Height);
                design.Entities.Add(place);
                x = x + rect.Width + _yMargin;
            }
        }

        private PatternPlace CreatePlace(PatternPart part, Point location)
        {
            PatternPlace place = new PatternPlace();
            place.Part = part;
            place.Location = location;
            return place;
        }
    }
}
