/*
 * Plain data classes that describe a drawing tree for Direct2D. A group holds child drawings under
 * one transform, and the leaf classes hold a geometry, a line or a text run with the brushes,
 * widths and formats needed to draw them. No rendering happens here. The classes only keep
 * references to Direct2D and DirectWrite objects and never dispose them, so whoever created those
 * objects still owns them.
 */
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Rendering
{
    /// <summary>
    /// The base has no members, so a group can hold any mix of the leaf kinds.
    /// </summary>
    public abstract class D2Drawing
    {
    }

    public class D2DrawingGroup : D2Drawing
    {
        private List<D2Drawing> children;
        private Matrix3x2 transform;

        public D2DrawingGroup()
        {
            // A default Matrix3x2 is all zeros and would collapse every point to the origin, so
            // each drawing class starts from identity instead.
            Transform = Matrix3x2.Identity;
            Children = new List<D2Drawing>();
        }

        /// <summary>
        /// The list is created in the constructor and cannot be replaced from outside, so callers
        /// add and remove children in place.
        /// </summary>
        public List<D2Drawing> Children { get => children; private set => children = value; }
        public Matrix3x2 Transform { get => transform; set => transform = value; }
    }

    public class D2GeometryDrawing : D2Drawing
    {
        private Geometry geometry;
        private Brush fill;
        private Brush stroke;
        private float strokeWidth;
        private Matrix3x2 transform;
        /// <summary>
        /// Geometry, Fill and Stroke start null and StrokeWidth starts at zero until a caller sets
        /// them.
        /// </summary>
        public D2GeometryDrawing()
        {
            Transform = Matrix3x2.Identity;
        }

        public Geometry Geometry { get => geometry; set => geometry = value; }
        public Brush Fill { get => fill; set => fill = value; }
        public Brush Stroke { get => stroke; set => stroke = value; }
        public float StrokeWidth { get => strokeWidth; set => strokeWidth = value; }
        public Matrix3x2 Transform { get => transform; set => transform = value; }
    }

    public class D2LineDrawing : D2Drawing
    {
        private Brush stroke;
        private float strokeWidth;
        private Matrix3x2 transform;
        private Vector2 start;
        private Vector2 end;
        public D2LineDrawing()
        {
            Transform = Matrix3x2.Identity;
        }

        public Brush Stroke { get => stroke; set => stroke = value; }
        public float StrokeWidth { get => strokeWidth; set => strokeWidth = value; }
        public Matrix3x2 Transform { get => transform; set => transform = value; }
        public Vector2 Start { get => start; set => start = value; }
        public Vector2 End { get => end; set => end = value; }
    }

    /// <summary>
    /// Both a layout rectangle and a center point are stored, and nothing in this class relates the
    /// two.
    /// </summary>
    public class D2TextDrawing : D2Drawing
    {
        private Brush brush;
        private TextFormat format;
        private RectangleF layout;
        private string text;
        private DrawTextOptions options;
        private Matrix3x2 transform;
        private System.Windows.Point center;
        public D2TextDrawing()
        {
            Transform = Matrix3x2.Identity;
        }

        public Brush Brush { get => brush; set => brush = value; }
        public TextFormat Format { get => format; set => format = value; }
        public RectangleF Layout { get => layout; set => layout = value; }
        public string Text { get => text; set => text = value; }
        public DrawTextOptions Options { get => options; set => options = value; }
        public Matrix3x2 Transform { get => transform; set => transform = value; }
        public System.Windows.Point Center { get => center; set => center = value; }
    }
}
