/*
 * Keeps a picture and, each time StrokeThickness is set, walks its drawing tree and writes that
 * thickness into the pens of its geometry drawings.
 */
using System.Windows.Media;

namespace Seldevik.Windows.Media
{
    /// <summary>
    /// A vector picture: its drawing, and one stroke thickness applied to every pen in it.
    /// </summary>
    public class VectorImage
    {
        private double strokeThickness = 1.0;

        public DrawingImage DrawingImage { get; set; }

        public double StrokeThickness
        {
            get => strokeThickness;
            set
            {
                strokeThickness = value;
                // With no DrawingImage the drawing is null and nothing is walked, but the value is
                // still stored.
                SetThickness(DrawingImage?.Drawing, value);
            }
        }

        private static void SetThickness(System.Windows.Media.Drawing drawing, double thickness)
        {
            // Frozen pens cannot be changed and are skipped; groups are descended recursively, and
            // any other drawing kind is left alone.
            if (drawing is GeometryDrawing geometryDrawing && geometryDrawing.Pen != null && !geometryDrawing.Pen.IsFrozen)
                geometryDrawing.Pen.Thickness = thickness;
            else if (drawing is DrawingGroup group)
                foreach (var child in group.Children)
                    SetThickness(child, thickness);
        }
    }
}
