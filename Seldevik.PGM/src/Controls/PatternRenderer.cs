/*
 * Turns pattern designs and single pieces into WPF Drawing objects. Each static GetDrawing opens a
 * DrawingGroup, has a fresh renderer record into its DrawingContext, and closes the context before
 * returning the group, so the drawing is only complete after Close. A design is drawn by moving
 * each placed piece to its location and handing it to Render. Render strokes each path in a colour
 * chosen by its line type and marks its nodes, notches and text. Every PushTransform is matched by
 * a Pop, so no offset or scale carries over to entities drawn later.
 */
using Seldevik.PGM.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Seldevik.PGM.Controls
{
    public class PatternRenderer
    {
        /// <summary>
        /// A scale of 1, the default, is treated as automatic sizing and gives a fixed 0.2 scale,
        /// while any other value is applied as given; so this overload cannot produce a 1:1
        /// drawing.
        /// </summary>
        public static System.Windows.Media.Drawing GetDrawing(PatternDesign design, float scale = 1)
        {
            Rect bounds = design.GetBounds();
            double designWidth = Math.Max(bounds.Width, bounds.Height);
            // The pen width is the larger side of the bounds divided by 96; for bounds of 480 by
            // 240 it is 480 / 96 = 5.
            double scaleFactor = designWidth / 96;

            DrawingGroup group = new DrawingGroup();
            DrawingContext context = group.Open();
            PatternRenderer renderer = new PatternRenderer();
            renderer.outlinePen = new Pen(Brushes.Black, scaleFactor);
            bool autoSize = scale == 1;
            if (autoSize == false)
                context.PushTransform(new ScaleTransform(scale, scale));
            else
                context.PushTransform(new ScaleTransform(0.2f, 0.2f));
            renderer.RenderDesign(context, design);
            // Pop removes the scale pushed above before Close ends the recording.
            context.Pop();
            context.Close();
            return group;
        }
        private Pen outlinePen = new Pen(Brushes.Black, 0.2f);
        /// <summary>
        /// Draws one piece at its own coordinates, with no scale or translation applied.
        /// </summary>
        public static System.Windows.Media.Drawing GetDrawing(PatternPiece piece)
        {
            PatternRenderer renderer = new PatternRenderer();
            DrawingGroup group = new DrawingGroup();
            DrawingContext context = group.Open();
            renderer.Render(context, piece);
            context.Close();
            return group;
        }
        private void RenderDesign(DrawingContext dc, PatternDesign design)
        {
            foreach (PatternEntity entity in design.Entities)
            {
                // Entities other than placements are skipped, so nothing else in the design
                // appears in the drawing.
                bool isPatternPlace = entity is PatternPlace;
                if (isPatternPlace)
                {
                    PatternPlace place = entity as PatternPlace;
                    // The translation moves the piece's local coordinates to the placement's
                    // location, and the Pop after Render keeps that offset away from the next
                    // placement.
                    dc.PushTransform(new TranslateTransform(place.Location.X, place.Location.Y));
                    Render(dc, place.Part.Piece);
                    dc.Pop();
                }
            }
        }
        public void Render(DrawingContext dc, PatternPiece piece)
        {
            System.Windows.Media.SolidColorBrush brush;
            Point point;
            System.Windows.Media.SolidColorBrush brush2;
            Point p1;
            Point p2;
            foreach (PatternEntity entity in piece.Entities)
            {
                bool isPatternPath = entity is PatternPath;
                if (isPatternPath)
                {
                    PatternPath path = entity as PatternPath;
                    // Each line type gets its own stroke colour, all 0.2 wide, and any type not
                    // listed here is drawn in brown.
                    if (path.LineType == PatternLineType.Function)
                    {
                        dc.DrawGeometry(null, new Pen(Brushes.Red, 0.2), path.Geometry);
                    }
                    else if (path.LineType == PatternLineType.Construction)
                    {
                        dc.DrawGeometry(null, new Pen(Brushes.Green, 0.2), path.Geometry);
                    }
                    else if (path.LineType == PatternLineType.Guide)
                    {
                        dc.DrawGeometry(null, new Pen(Brushes.Gray, 0.2), path.Geometry);
                    }
                    else if (path.LineType == PatternLineType.Fold)
                    {
                        dc.DrawGeometry(null, new Pen(Brushes.Blue, 0.2), path.Geometry);
                    }
                    else
                    {
                        dc.DrawGeometry(null, new Pen(Brushes.Brown, 0.2), path.Geometry);
                    }
                    foreach (PatternNode node in path.Nodes)
                    {
                        // Smooth nodes are drawn as grey circles of radius 0.7, and corner nodes
                        // as red squares 1.4 units wide centred on the node, both at 25% opacity.
                        bool isSmooth = node.IsSmooth;
                        if (isSmooth)
                        {
                            brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Gray);
                            brush.Opacity = 0.25;
                            point = new Point(node.Location.X, node.Location.Y);
                            dc.DrawEllipse(brush, null, point, 0.7, 0.7);
                        }
                        else
                        {
                            brush2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                            brush2.Opacity = 0.25;
                            p1 = new Point(node.Location.X - 0.7f, node.Location.Y - 0.7f);
                            p2 = new Point(node.Location.X + 0.7f, node.Location.Y + 0.7f);
                            dc.DrawRectangle(brush2, null, new Rect(p1, p2));
                        }
                    }
                    // Notches are drawn after the nodes, so their orange discs sit on top of them.
                    foreach (PatternNotch notch in path.Notches)
                    {
                        RenderNotch(dc, notch);
                    }
                }
                else
                {
                    // Entities that are neither paths nor text are ignored.
                    bool isPatternText = entity is PatternText;
                    if (isPatternText)
                    {
                        RenderText(dc, entity as PatternText);
                    }
                }
            }
        }
        /// <summary>
        /// Strokes a path with the shared outlinePen instead of a colour chosen by line type.
        /// </summary>
        private void RenderPath(DrawingContext dc, PatternPath path)
        {
            dc.DrawGeometry(null, outlinePen, path.Geometry);
        }
        private void RenderText(DrawingContext dc, PatternText text)
        {
            // Text of size 0.5 or smaller is not drawn at all.
            bool invisible = text.Size <= 0.5;
            if (invisible)
            {
                return;
            }
            FormattedText ft = new FormattedText(text.Value, System.Globalization.CultureInfo.CurrentCulture, System.Windows.FlowDirection.LeftToRight, new Typeface(new System.Windows.Media.FontFamily(), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal), text.Size, Brushes.Black);
            // The text is drawn under a 0.2 scale, so the location is first mapped through the
            // inverse scale and lands at its own value; for example, (100, 50) stays at (100, 50).
            dc.PushTransform(new ScaleTransform(0.2f, 0.2f));
            {
                Point p = new ScaleTransform(0.2f, 0.2f).Inverse.Transform(text.Location);
                dc.DrawText(ft, p);
            }
            dc.Pop();
        }
        private void RenderNotch(DrawingContext dc, PatternNotch notch)
        {
            // A notch is a filled orange disc of radius 2.5 centred on its location, with no
            // outline.
            dc.DrawEllipse(Brushes.Orange, null, notch.Location, 2.5, 2.5);
        }
    }
}
