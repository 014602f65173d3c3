/*
 * Extension methods draw a tree of D2Drawing objects onto a Direct2D render target, with groups
 * recursing back into DrawDrawing for each child. Each method puts its own transform ahead of the
 * target's current one, draws, then restores the saved transform, so the target comes back
 * unchanged after every call.
 */
using System;
using SharpDX;
using SharpDX.Direct2D1;

namespace Seldevik.Rendering
{
    public static class RenderTaregetD2DrawingExtenstions
    {
        public static void DrawDrawing(this RenderTarget target, D2Drawing drawing, bool isLeftBottomOrigin)
        {
            // A null drawing, or a type not matched below, draws nothing.
            if (drawing is D2GeometryDrawing)
            {
                target.DrawGeometryDrawing(drawing as D2GeometryDrawing);
            }
            else if (drawing is D2DrawingGroup)
            {
                target.DrawDrawingGroup(drawing as D2DrawingGroup, isLeftBottomOrigin);
            }
            else if (drawing is D2LineDrawing)
            {
                target.DrawLineDrawing(drawing as D2LineDrawing);
            }
            else if (drawing is D2TextDrawing)
            {
                target.DrawTextDrawing(drawing as D2TextDrawing, isLeftBottomOrigin);
            }
        }
        public static void DrawDrawingGroup(this RenderTarget target, D2DrawingGroup group, bool isLeftBottomOrigin)
        {
            var tmp = target.Transform;
            // SharpDX multiplies row vectors, so the group transform is applied first and the
            // parent transform after it, and children stack their own transforms on top.
            target.Transform = Matrix3x2.Multiply(group.Transform, tmp);
            foreach (var drawing in group.Children)
            {
                target.DrawDrawing(drawing, isLeftBottomOrigin);
            }
            // Restoring the transform keeps sibling drawings from inheriting this group's
            // transform.
            target.Transform = tmp;
        }
        public static void DrawGeometryDrawing(this RenderTarget target, D2GeometryDrawing drawing)
        {
            if (drawing.Geometry == null)
                return;

            var currentTransform = target.Transform;
            target.Transform = Matrix3x2.Multiply(drawing.Transform, currentTransform);
            
            if(drawing.Fill != null)
            {
                target.FillGeometry(drawing.Geometry, drawing.Fill);
            }
            if(drawing.Stroke != null)
            {
                // Dividing by M11, the x scale when there is no rotation, cancels the zoom on the
                // pen: a width of 2 under a 4x zoom is passed as 0.5 and still draws about 2
                // pixels wide.
                float strokeWidth = drawing.StrokeWidth / target.Transform.M11;
                target.DrawGeometry(drawing.Geometry, drawing.Stroke, strokeWidth);
            }
            target.Transform = currentTransform;
        }
        public static void DrawLineDrawing(this RenderTarget target, D2LineDrawing drawing)
        {
            var currentTransform = target.Transform;
            float strokeWidth = drawing.StrokeWidth / target.Transform.M11;

            target.Transform = Matrix3x2.Multiply(drawing.Transform, currentTransform);
            target.DrawLine(drawing.Start, drawing.End, drawing.Stroke, strokeWidth);
            target.Transform = currentTransform;
        }
        public static void DrawTextDrawing(this RenderTarget target, D2TextDrawing drawing, bool isLeftBottomOrigin)
        {
            if(!drawing.Text.IsNullOrEmpty())
            {
                var currentTransform = target.Transform;
                var origin = new Vector2(drawing.Layout.X, drawing.Layout.Y);

                var toOrigin = Matrix3x2.Translation(origin.X * -1, origin.Y * -1);
                var drawingTransform = drawing.Transform;
                Matrix3x2 combinedTransform = Matrix3x2.Identity;
                // Moving the text box's top-left corner to the origin makes the flip and the
                // drawing transform act around that corner instead of the world origin.
                combinedTransform = Matrix3x2.Multiply(combinedTransform, toOrigin);
                if (isLeftBottomOrigin)
                {
                    var flipMatrix = Matrix3x2.Scaling(new Vector2(1, -1));
                    // The flip plus a shift by the layout height maps the box onto itself turned
                    // upside down. With Layout at (10,20) and height 30, the top corner (10,20)
                    // ends at (10,50) and the bottom corner at (10,20), so text reads upright
                    // under a y-up parent transform.
                    var translation = Matrix3x2.Translation(0, drawing.Layout.Height);
                    combinedTransform = Matrix3x2.Multiply(combinedTransform, flipMatrix);
                    combinedTransform = Matrix3x2.Multiply(combinedTransform, translation);
                }
                combinedTransform = Matrix3x2.Multiply(combinedTransform, drawingTransform);
                combinedTransform = Matrix3x2.Multiply(combinedTransform, Matrix3x2.Translation(origin.X, origin.Y));
                combinedTransform = Matrix3x2.Multiply(combinedTransform, currentTransform);
                target.Transform = combinedTransform;
                
                target.DrawText(drawing.Text, drawing.Format, drawing.Layout, drawing.Brush, drawing.Options);
                
                target.Transform = currentTransform;
            }
        }
    }
}
