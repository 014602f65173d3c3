/*
 * Renders a pattern design in Direct2D. For each placement, it fills the master-size piece and
 * draws its paths, texts, notches and drill holes. Other selected sizes are overlaid as gray
 * grading outlines, shifted to the master piece's reference origin. The view transform fits the
 * camera to the design's bounds; DrawContent then calls DrawRuler and, when ShowPoint is set,
 * RenderPoints to mark nodes and drill holes with squares and coordinate labels. Pieces are shown
 * only when the main view model's size list has an item whose Name matches the piece's Size and
 * whose IsSelected is true.
 */
using Seldevik.PGM.Models;
using Seldevik.Geometries;
using Seldevik.Rendering;
using Seldevik.WPF.Windows.Mouse;
using SharpDX;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using WindowsSize = System.Windows.Size;
using Brush = SharpDX.Direct2D1.Brush;
using Color = SharpDX.Color;
using EllipseGeometry = SharpDX.Direct2D1.EllipseGeometry;
using GeometryGroup = System.Windows.Media.GeometryGroup;
using PathGeometry = System.Windows.Media.PathGeometry;
using Point = System.Windows.Point;
using RectangleGeometry = System.Windows.Media.RectangleGeometry;
using SolidColorBrush = SharpDX.Direct2D1.SolidColorBrush;

namespace Seldevik.Babel
{
    /// <summary>
    /// Scene bound to one PatternDesign; the Show flags toggle overlays, and the setters that call
    /// Invalidate ask for a redraw when changed.
    /// </summary>
    public class DXDesignScene : D2DScene
    {
        /// <summary>
        /// GetViewTransform checks this for null before using it.
        /// </summary>
        private PatternDesign design;
        /// <summary>
        /// Set to null by the constructor and cleared again by the ShowPoint setter.
        /// </summary>
        private D2Drawing designDrawing = null;
        private bool showPoint;
        private bool showGradingLines;
        private bool showNotch;
        private bool showGradingRule;

        /// <summary>
        /// Only stores the design; nothing is measured or drawn until the scene renders.
        /// </summary>
        public DXDesignScene(PatternDesign design)
        {
            this.design = design;
            this.designDrawing = null;
        }

        public PatternDesign Design { get { return this.design; } }

        public bool ShowPoint
        {
            get { return showPoint; }
            set
            {
                showPoint = value;
                // The cached drawing field is cleared before Invalidate, so no drawing made under
                // the old flag value remains in the field.
                designDrawing = null;
                Invalidate();
            }
        }

        public bool ShowGradingLines
        {
            get { return showGradingLines; }
            set
            {
                showGradingLines = value;
                Invalidate();
            }
        }

        public bool ShowNotch
        {
            get { return showNotch; }
            set { showNotch = value; }
        }

        public bool ShowGradingRule
        {
            get { return showGradingRule; }
            set
            {
                showGradingRule = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Fits the camera to the design's bounding box for the given view size; without a design
        /// or a camera the base scene's transform is returned unchanged.
        /// </summary>
        protected override Matrix3x2 GetViewTransform(WindowsSize viewSize)
        {
            if (design == null || Camera == null)
            {
                return base.GetViewTransform(viewSize);
            }

            // Bounds are taken from the design on every call, so geometry changes move the framing
            // on the next render.
            var boundary = design.GetBounds();
            return Camera.GetTransform(viewSize, boundary).Value.ToMatrix3x2();
        }

        /// <summary>
        /// Draws the design through DrawRuler first, then the point markers on top when ShowPoint
        /// is set.
        /// </summary>
        protected override void DrawContent(RenderTarget target)
        {
            RenderTarget renderTarget = target;
            // A missing camera yields false; the flag goes to DrawRuler and from there to each
            // DrawDrawing call.
            var leftBottomOrign = this.Camera != null && this.Camera.LeftBottomOrign;
            this.DrawRuler(renderTarget, leftBottomOrign);
            if (ShowPoint)
            {
                // The point pass runs inside a WaitCursor that is disposed as soon as the markers
                // are drawn.
                using (var cursor = new WaitCursor())
                {
                    this.RenderPoints(target);
                }
            }
        }

        /// <summary>
        /// Builds, without drawing, one group: a light-green fill of each placement's cutline
        /// outline, then a translated subgroup per placement with its paths, texts, notches and
        /// drill holes. Unlike DrawRuler it ignores size selection and disposes nothing, so its
        /// brushes and geometries stay alive with the returned drawing.
        /// </summary>
        private D2Drawing DrawDesignGeometry(RenderTarget renderTarget)
        {
            var drawingGroup = new D2DrawingGroup();

            var brush = new SolidColorBrush(renderTarget, SharpDX.Color.LightGreen);
            foreach (var place in design.Places)
            {
                var p = place.Part.Piece;
                var drawing = new D2GeometryDrawing();
                // The placement Location becomes a translation, so the piece geometry itself stays
                // in piece coordinates.
                drawing.Transform = Matrix3x2.Translation(place.Location.ToVector2());
                var g = new PathGeometry();
                // The combined cutline is flattened before conversion to a Direct2D geometry.
                drawing.Geometry = p.GetCutlineCombineGeometry().GetFlattenedPathGeometry().ToD2D(D2DFactory);
                drawing.Fill = brush;
                drawingGroup.Children.Add(drawing);
            }

            foreach (var place in Design.Places)
            {
                var p = place.Part.Piece;
                var drawingPlace = new D2DrawingGroup();
                drawingPlace.Transform = Matrix3x2.Translation(place.Location.ToVector2());
                foreach (var path in p.Pathes)
                {
                    // Paths without geometry are skipped, since DrawPathes converts path.Geometry.
                    if (path.Geometry != null)
                    {
                        var drawing = DrawPathes(renderTarget, path);
                        drawingPlace.Children.Add(drawing);
                    }
                }

                foreach (var text in p.Texts)
                {
                    var drawing = DrawText(renderTarget, text);
                    if (drawing != null)
                    {
                        drawingPlace.Children.Add(drawing);
                    }
                }

                foreach (var notch in p.Notches)
                {
                    var drawing = DrawNotch(renderTarget, notch);
                    if (drawing != null)
                    {
                        drawingPlace.Children.Add(drawing);
                    }
                }

                foreach (var drillHole in p.DrillHoles)
                {
                    var drawing = DrawDrillHole(renderTarget, drillHole);
                    if (drawing != null)
                    {
                        drawingPlace.Children.Add(drawing);
                    }
                }

                drawingGroup.Children.Add(drawingPlace);
            }

            return drawingGroup;
        }

        /// <summary>
        /// Maps a line type to its stroke color: stitch red, Fac green, cutline gray, pocket blue;
        /// any other type, Mirror included, falls through to brown.
        /// </summary>
        private SharpDX.Color LineTypeToColor(LineType lineType)
        {
            if (lineType == LineType.Stitch)
            {
                return SharpDX.Color.Red;
            }
            else if (lineType == LineType.Fac)
            {
                return SharpDX.Color.Green;
            }
            else if (lineType == LineType.Cutline)
            {
                return SharpDX.Color.Gray;
            }
            else if (lineType == LineType.Pocket)
            {
                return SharpDX.Color.Blue;
            }
            else
            {
                return SharpDX.Color.Brown;
            }
        }

        /// <summary>
        /// Converts one path into a 1-unit stroked Direct2D geometry in its line type's color. The
        /// brush and geometry are new on every call; DrawRuler disposes both after drawing.
        /// </summary>
        private D2GeometryDrawing DrawPathes(RenderTarget renderTarget, PatternPath path)
        {
            var color = LineTypeToColor(path.LineType);
            var brush = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, color);
            var geometry = path.Geometry;
            // Fac paths get a short tick at each end: the path geometry is grouped with one line
            // ending at the first node and one ending at the second. Nodes[0] and Nodes[1] must
            // exist and be distinct, as their distance is the divisor below.
            if (path.LineType == LineType.Fac)
            {
                var baseLocation = path.Nodes[0].Location;
                var nodeEnd = path.Nodes[1].Location;
                var diffX = nodeEnd.X - baseLocation.X;
                var diffY = nodeEnd.Y - baseLocation.Y;
                // The direction is normalised to unit length; for nodes (0,0) and (50,0) the
                // length is 50 and the direction (1,0).
                var length = Math.Sqrt(diffX * diffX + diffY * diffY);
                diffX /= length;
                diffY /= length;
                var geom = new GeometryGroup();
                // With direction (1,0), xDiff = 10 and yDiff = -10, so the start tick runs from
                // (bx+10, by+10) to the first node, at 45 degrees to the path.
                var xDiff = 10.0f * (diffX + diffY);
                var yDiff = 10.0f * (-diffX + diffY);
                var lineStart = new LineGeometry(new Point(baseLocation.X - yDiff, baseLocation.Y + xDiff), baseLocation);
                geom.Children.Add(lineStart);

                geom.Children.Add(geometry);

                // For the end tick with direction (1,0), xDiff = -10 and yDiff = 10, so the tick
                // runs from (ex-10, ey-10) to the second node.
                xDiff = 10.0f * (-diffY - diffX);
                yDiff = 10.0f * (diffX - diffY);
                var lineEnd = new LineGeometry(new Point(nodeEnd.X - yDiff, nodeEnd.Y + xDiff), nodeEnd);
                geom.Children.Add(lineEnd);
                // Turning the group into one path geometry lets the single ToD2D conversion below
                // serve both the plain and the ticked case.
                geometry = geom.ToPathGeometry();
            }
            var d2geometry = geometry.ToD2D(D2DFactory);

            var drawing = new D2GeometryDrawing
            {
                Geometry = d2geometry,
                Stroke = brush,
                StrokeWidth = 1.0f,
            };

            return drawing;
        }

        /// <summary>
        /// Builds a black Arial text drawing for a pattern text, or returns null when IsNullOrEmpty
        /// reports the value empty, and callers then skip it.
        /// </summary>
        private D2Drawing DrawText(RenderTarget renderTarget, PatternText ptext)
        {
			var str = ptext.Value;
			if (str.IsNullOrEmpty())
            {
                return null;
            }

			var pos = ptext.Location;
			float x = (float)pos.X, 
				  y = (float)pos.Y, 
				  width = (float)ptext.Width, 
				  height = (float)ptext.Height;

			// A zero width falls back to 10, and the layout below adds 1 to every width: width 0
			// is laid out 11 wide, width 40 is laid out 41 wide.
			if (width == 0)
			{
				width = 10;
			}

			var d = new D2TextDrawing();
			// Only a leading GR_ triggers the strip, but Replace removes every occurrence, so
			// GR_AB_GR_C becomes AB_C.
			if (ptext.Value.StartsWith("GR_"))
			{
				str = ptext.Value.Replace("GR_", "");
			}
			// Rotate goes through GeoMath.ToRadian; Matrix3x2.Rotation without a center point
			// turns about the origin of the drawing's space.
			var trans = Matrix3x2.Rotation((float)GeoMath.ToRadian(ptext.Rotate));
			d.Transform = trans;
            d.Text = str;
            d.Brush = new SolidColorBrush(renderTarget, Color.Black);
            d.Layout = new RectangleF(x, y, width + 1, height);
			d.Center = ptext.Center;
			d.Options = DrawTextOptions.NoSnap;
            // A zero size is written back to the PatternText as 10 before the format is made, so
            // drawing changes the model itself.
            if (ptext.Size == 0)
            {
                ptext.Size = 10;
            }
            d.Format = new TextFormat(DWFactory, "Arial", (float)ptext.Size);
            return d;
        }

        /// <summary>
        /// Draws a notch as a 2-unit line from Location to EndLocation, red for seam notches and
        /// blue otherwise. The brush is new on every call; DrawRuler disposes it after drawing.
        /// </summary>
        private D2Drawing DrawNotch(RenderTarget renderTarget, PatternNotch notch)
        {
            var d = new D2LineDrawing();
            d.Start = notch.Location.ToVector2();
            d.End = notch.EndLocation.ToVector2();
            if (notch.isSeamNotch)
            {
                d.Stroke = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, SharpDX.Color.Red);
            }
            else
            {
                d.Stroke = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, SharpDX.Color.Blue);
            }

            d.StrokeWidth = 2;
            return d;
        }

        /// <summary>
        /// Outlines a drill hole as a gray circle of the hole's Radius around its Location. Both
        /// the ellipse geometry and the brush are new on every call, and DrawRuler disposes both
        /// after drawing.
        /// </summary>
        private D2Drawing DrawDrillHole(RenderTarget renderTarget, PatternDrillHole drillHole)
        {
            var d = new D2GeometryDrawing();
            var ellipse = new EllipseGeometry(D2DFactory, new Ellipse(new Vector2((float)drillHole.Location.X, (float)drillHole.Location.Y), (float)drillHole.Radius,(float)drillHole.Radius ));

            d.Geometry = ellipse;
            d.Stroke = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, SharpDX.Color.Gray);
            d.StrokeWidth = 1;
            return d;
        }

        /// <summary>
        /// Builds point markers as a drawing group instead of drawing them. Each path node gets a
        /// filled square and a 7-point coordinate label, blue for smooth nodes and red for the
        /// rest. The placement's own piece is always included, other pieces only when their size is
        /// selected. The two brushes are shared by all children and are not disposed here.
        /// </summary>
        public D2Drawing RenderPoints2(RenderTarget target)
        {
            var drawingGroup = new D2DrawingGroup();
            var mainvm = App.MainViewModel;
            var redBrush = new SolidColorBrush(target, SharpDX.Color.Red);
            var blueBrush = new SolidColorBrush(target, SharpDX.Color.Blue);
            var textFormat = new TextFormat(new SharpDX.DirectWrite.Factory(), "Arial", 12f);
            foreach (var e in this.design.Entities)
            {
                if (e is PatternPlace)
                {
                    var place = e as PatternPlace;
                    var baseTransform = target.Transform;
                    SharpDX.Matrix3x2.Multiply(Matrix3x2.Translation(place.Location.ToVector2()), baseTransform);
                    foreach (var piece in place.Part.Pieces)
                    {
                        // FirstOrDefault gives null when no size entry has a Name equal to the
                        // piece's Size.
                        var model = mainvm.SizeViewItemSource.FirstOrDefault(m => m.Name == piece.Size);
                        if (piece != place.Part.Piece)
                        {
                            if (model == null || !model.IsSelected)
                            {
                                continue;
                            }
                        }
                        foreach (var path in piece.Pathes)
                        {
                            foreach (var node in path.Nodes)
                            {
                                // The marker's half-side is five times GetStrokeWidth; if that
                                // returns 0.2, rectSize is 1 and the square spans 2 units centered
                                // on the node.
                                var rectSize = target.GetStrokeWidth() * 5;
                                var p = node.Location;
                                var x = (float)p.X - rectSize;
                                var y = (float)p.Y - rectSize;
                                var rect = new RectangleF(x, y, rectSize + rectSize, rectSize + rectSize);

                                var geo = new RectangleGeometry(new Rect(x, y, rectSize + rectSize, rectSize + rectSize)).ToPathGeometry().ToD2D(D2DFactory);
                                if (node.IsSmooth)
                                {
                                    var textRect = new D2TextDrawing();
                                    textRect.Text = string.Format("({0}, {1})", (float)node.Location.X, (float)node.Location.Y);
                                    textRect.Format = new TextFormat(DWFactory, "Arial", 7f);
                                    textRect.Brush = blueBrush;
                                    textRect.Options = DrawTextOptions.NoSnap;
                                    var geom = new D2GeometryDrawing();
                                    geom.Fill = blueBrush;
                                    geom.Geometry = geo;
                                    // The label sits in a 10 by 10 box starting one unit right of
                                    // the square's left edge.
                                    textRect.Layout = new RectangleF(x + 1, y, 10, 10);
                                    drawingGroup.Children.Add(geom);
                                    drawingGroup.Children.Add(textRect);
                                }
                                else
                                {
                                    var textRect = new D2TextDrawing();
                                    textRect.Text = string.Format("({0}, {1})", (float)node.Location.X, (float)node.Location.Y);
                                    textRect.Format = new TextFormat(DWFactory, "Arial", 7f);
                                    textRect.Brush = redBrush;
                                    textRect.Options = DrawTextOptions.NoSnap;
                                    var geom = new D2GeometryDrawing();
                                    geom.Geometry = geo;
                                    geom.Fill = redBrush;
                                    textRect.Layout = new RectangleF(x + 1, y, 10, 10);
                                    drawingGroup.Children.Add(geom);
                                    drawingGroup.Children.Add(textRect);
                                }
                            }
                        }
                    }

                    target.Transform = baseTransform;
                }
            }
            return drawingGroup;
        }

        /// <summary>
        /// Draws point markers straight onto the target. For each placement, every piece of a
        /// selected size gets a filled square per path node (blue when smooth, red otherwise) and a
        /// blue square per drill hole, each with a coordinate label. Unlike RenderPoints2, the base
        /// piece is also skipped when its size is not selected, and the placement offset is added
        /// to coordinates rather than put into the transform. Both brushes and the 2-point text
        /// format are disposed when the loop ends.
        /// </summary>
        public void RenderPoints(RenderTarget target)
        {
            var mainvm = App.MainViewModel;
            using (var redBrush = new SolidColorBrush(target, SharpDX.Color.Red))
            using (var blueBrush = new SolidColorBrush(target, SharpDX.Color.Blue))
            using (var textFormat = new TextFormat(DWFactory, "Arial", 2f))
            {
                foreach (var e in this.design.Entities)
                {

                    if (e is PatternPlace)
                    {
                        var place = e as PatternPlace;
                        var baseTransform = target.Transform;
                        SharpDX.Vector2 offsetVector = place.Location.ToVector2();
                        foreach (var piece in place.Part.Pieces)
                        {
                            var model = mainvm.SizeViewItemSource.FirstOrDefault(m => m.Name == piece.Size);
                            if (model == null || !model.IsSelected)
                            {
                                continue;
                            }
                            foreach (var path in piece.Pathes)
                            {
                                foreach (var node in path.Nodes)
                                {
                                    // With a stroke width of 0.5, a node at (10, 20) in a
                                    // placement at (100, 0) gives rectSize 1.5 and a square from
                                    // (108.5, 18.5) to (111.5, 21.5).
                                    var rectSize = target.GetStrokeWidth() * 3;
                                    var p = node.Location;
                                    var x = (float)p.X + offsetVector.X - rectSize;
                                    var y = (float)p.Y + offsetVector.Y - rectSize;
                                    var rect = new RectangleF(x, y, rectSize + rectSize, rectSize + rectSize);
                                    if (node.IsSmooth)
                                    {
                                        target.FillRectangle(rect, blueBrush);
                                        ShowPointInfo(target, node, x, y, blueBrush, textFormat);
                                    }
                                    else
                                    {
                                        target.FillRectangle(rect, redBrush);
                                        ShowPointInfo(target, node, x, y, redBrush, textFormat);
                                    }
                                }
                            }

                            foreach (var hole in piece.DrillHoles)
                            {
                                var p = hole.Location;
                                // Drill-hole markers use twice the stroke width, so they come out
                                // smaller than node markers.
                                var rt = target.GetStrokeWidth() * 2;
                                var x1 = (float)p.X + offsetVector.X - rt;
                                var y1 = (float)p.Y + offsetVector.Y - rt;
                                var rect = new RectangleF(x1, y1, rt + rt, rt + rt);
                                target.FillRectangle(rect, blueBrush);
                                ShowPointInfo(target, hole, x1, y1, blueBrush, textFormat);
                            }
                        }

                        target.Transform = baseTransform;
                    }
                }
            }
        }

        /// <summary>
        /// Labels a drill hole with its coordinates truncated toward zero to three decimals:
        /// 12.34567 becomes 12.345 and -1.23456 becomes -1.234. The label box starts one unit right
        /// of the marker's left edge.
        /// </summary>
        public void ShowPointInfo(RenderTarget target, PatternDrillHole hole, float x, float y, Brush brush, TextFormat textFormat)
        {
            var p =hole.Location;
            var x1 = Math.Truncate(p.X * 1000) / 1000;
            var y1 = Math.Truncate(p.Y * 1000) / 1000;
            var textRect = new RectangleF(x + 1, y, 10, 6);
            var oldTransform = target.Transform;
            // Mirrors vertically about the label box's top edge: the corner moves to the origin, Y
            // is scaled by -1, the corner moves back, and then the current transform applies.
            // Under a view transform that inverts Y, this keeps the text upright; the old
            // transform is restored right after drawing.
            var flip = Matrix3x2.Translation(-textRect.X, -textRect.Y) * Matrix3x2.Scaling(1, -1) * Matrix3x2.Translation(textRect.X, textRect.Y);
            target.Transform = (RawMatrix3x2)(flip * (Matrix3x2)oldTransform);
            target.DrawText(String.Format("({0}, {1})", (float)x1, (float)y1), textFormat, textRect, brush);
            target.Transform = oldTransform;
        }

        /// <summary>
        /// Labels a node with its raw coordinates, using the same flip as the drill-hole overload;
        /// the box starts 11 units right of the marker's left edge.
        /// </summary>
        public void ShowPointInfo(RenderTarget target, PatternNode node, float x, float y, Brush brush, TextFormat textFormat)
        {
            var p = node.Location;
            var x1 = p.X;
            var y1 = p.Y;
            var textRect = new RectangleF(x + 11, y, 10, 6);
            var oldTransform = target.Transform;
            var flip = Matrix3x2.Translation(-textRect.X, -textRect.Y) * Matrix3x2.Scaling(1, -1) * Matrix3x2.Translation(textRect.X, textRect.Y);
            // For ordinary nodes grule stays null, and concatenation treats null as empty, so only
            // the pair is printed; a rule point with GRule 3 at (10, 20) prints G(3)(10, 20).
            string grule = null;
            if(node.IsRulePoint)
            {
                grule = "G(" + node.GRule + ")";
            }
            target.Transform = (RawMatrix3x2)(flip * (Matrix3x2)oldTransform);
            target.DrawText(String.Format(grule + "({0}, {1})", x1, y1), textFormat, textRect, brush);
            target.Transform = oldTransform;
        }

        /// <summary>
        /// Draws the design in three passes, each skipping pieces whose size is missing or
        /// unselected. First comes a light-green fill of each placement's master-size piece, then
        /// that piece's paths, texts, notches and drill holes. Last come gray grading outlines,
        /// mirror projections, notches and drill holes for every other selected size. Each Direct2D
        /// resource is disposed right after its drawing is drawn, and rulerType is passed unchanged
        /// to each DrawDrawing call.
        /// </summary>
        private void DrawRuler(RenderTarget renderTarget, bool rulerType)
        {
            var mainvm = App.MainViewModel;
            var designDrawingGroup = new D2DrawingGroup();

            var brush = new SolidColorBrush(renderTarget, SharpDX.Color.LightGreen);
            foreach (var place in design.Places)
            {
                var p = place.Part.Piece;
                var model = mainvm.SizeViewItemSource.FirstOrDefault(m => m.Name == p.Size);
                if (model == null || !model.IsSelected)
                {
                    continue;
                }
                
                // Only a placement whose own piece is the master size is drawn in the first two
                // passes; graded sizes come in the third.
                if (!model.IsMasterSize)
                {
                    continue;
                }

                var drawing = new D2GeometryDrawing();
                drawing.Transform = Matrix3x2.Translation(place.Location.ToVector2());
                var g = new PathGeometry();
                drawing.Geometry = p.GetCutlineCombineGeometry().GetFlattenedPathGeometry().ToD2D(D2DFactory);
                drawing.Fill = brush;
                designDrawingGroup.Children.Add(drawing);
                // The fill is drawn at once and its geometry disposed; the shared brush lives
                // until the loop ends.
                renderTarget.DrawDrawing(drawing, rulerType);     
                drawing.Geometry.Dispose();
            }
            brush.Dispose();

            foreach (var place in Design.Places)
            {
                var p = place.Part.Piece;
                var model = mainvm.SizeViewItemSource.FirstOrDefault(m => m.Name == p.Size);
                if (model == null || !model.IsSelected)
                {
                    continue;
                }
                if (!model.IsMasterSize)
                {
                    continue;
                }
                var drawingPlace = new D2DrawingGroup();
                drawingPlace.Transform = Matrix3x2.Translation(place.Location.ToVector2());
                foreach (var path in p.Pathes)
                {
                    if (path.Geometry != null)
                    {
                        var drawing = DrawPathes(renderTarget, path);
                        drawingPlace.Children.Add(drawing);
                    }
                }

                foreach (var text in p.Texts)
                {
                    var drawing = DrawText(renderTarget, text);
                    if (drawing != null)
                    {
                        drawingPlace.Children.Add(drawing);
                    }
                }

                foreach (var notch in p.Notches)
                {
                    var drawing = DrawNotch(renderTarget, notch);
                    if (drawing != null)
                    {
                        drawingPlace.Children.Add(drawing);
                    }
                }

                foreach (var drillHole in p.DrillHoles)
                {
                    var drawing = DrawDrillHole(renderTarget, drillHole);
                    if (drawing != null)
                    {
                        drawingPlace.Children.Add(drawing);
                    }
                }

                designDrawingGroup.Children.Add(drawingPlace);
                renderTarget.DrawDrawing(drawingPlace, rulerType);
                // Once the group is drawn, the resources its children created are released: path
                // and drill-hole geometries and strokes, text brushes and formats, and notch
                // strokes.
                foreach (var drawing in drawingPlace.Children.OfType<D2GeometryDrawing>()) { drawing.Geometry.Dispose(); drawing.Stroke.Dispose(); }
                foreach (var drawing in drawingPlace.Children.OfType<D2TextDrawing>()) { drawing.Brush.Dispose(); drawing.Format.Dispose(); }
                foreach (var drawing in drawingPlace.Children.OfType<D2LineDrawing>()) drawing.Stroke.Dispose();
            }
            

            foreach (var entity in design.Entities)
            {
                if (!(entity is PatternPlace))
                {
                    continue;
                }
                var place = entity as PatternPlace;

                // The placement offset goes into the target transform here, and the caller's
                // transform is restored at the end of each placement.
                var baseTransform = renderTarget.Transform;
                var offsetVector = place.Location.ToVector2();
                renderTarget.Transform = (RawMatrix3x2)(Matrix3x2.Translation(offsetVector) * baseTransform);
                var geometryGroup = new GeometryGroup();
                foreach (var piece in place.Part.Pieces)
                {
                    var model = mainvm.SizeViewItemSource.FirstOrDefault(m => m.Name == piece.Size);
                    if (model == null || !model.IsSelected)
                    {
                        continue;
                    }

                    // The master size was drawn in the earlier passes, so only other selected
                    // sizes are outlined here.
                    if (model.IsMasterSize)
                    {
                        continue;
                    }

                    var geo = piece.GetGradingGeometry();
                    // Shifts the graded outline by the master piece's reference origin minus this
                    // piece's, so all sizes share one origin; master (0,0) and graded (2,-3) give
                    // a shift of (-2, 3).
                    geo.Transform = new TranslateTransform(place.Part.Piece.ReferOrign.X - piece.ReferOrign.X, place.Part.Piece.ReferOrign.Y - piece.ReferOrign.Y);
                    geometryGroup.Children.Add(geo);
                    foreach (var path in piece.Pathes)
                    {
                        // For each Mirror path, another copy of the grading geometry is scaled
                        // about the midpoint of the path's first two nodes, with the factors
                        // chosen by whether the path spans more in X or in Y. This copy gets only
                        // the scale, not the reference-origin shift.
                        if (path.LineType == LineType.Mirror)
                        {
                            // The midpoint of (0,0) and (40,10) is (20,5).
                            var basePoint = path.Nodes[0].Location + (path.Nodes[1].Location - path.Nodes[0].Location) / 2;
                            var geo1 = piece.GetGradingGeometry();
                            var transform = new TransformGroup();
                            var t1 = Math.Abs(path.Nodes[0].Location.X - path.Nodes[1].Location.X);
                            var t2 = Math.Abs(path.Nodes[0].Location.Y - path.Nodes[1].Location.Y);
                            // With those nodes t1 = 40 and t2 = 10, so the first branch scales X
                            // by 0.01 and Y by 100 about (20,5).
                            if (t1 > t2)
                            {
                                
                                transform.Children.Add(new ScaleTransform(0.01, 100, basePoint.X, basePoint.Y));
                            }
                            else
                            {
                                transform.Children.Add(new ScaleTransform(100, 0.01, basePoint.X, basePoint.Y));
                            }
                            geo1.Transform = transform;

                            // Wrapping makes the child a PathGeometry, which together with nested
                            // groups are the only kinds DrawPathGeometryForV2 strokes.
                            var pg = new PathGeometry();
                            pg.AddGeometry(geo1);
                            geometryGroup.Children.Add(pg);

                            // Notch outlines of the graded piece get the same mirror scale, but
                            // only when the master piece has notches.
                            if (place.Part.Piece.Notches.Count() > 0)
                            {
                                foreach (var g in piece.GetNotchGeometry())
                                {
                                    g.Transform = transform;
                                    var pg1 = new PathGeometry();
                                    pg1.AddGeometry(g);
                                    geometryGroup.Children.Add(pg1);
                                }
                            }
                        }
                    }

                    // Notches and drill holes are drawn directly, so the same reference-origin
                    // shift is put into the target transform on top of the placement offset.
                    var referShift = new Vector2((float)(place.Part.Piece.ReferOrign.X - piece.ReferOrign.X), (float)(place.Part.Piece.ReferOrign.Y - piece.ReferOrign.Y));
                    renderTarget.Transform = (RawMatrix3x2)(Matrix3x2.Translation(referShift) * Matrix3x2.Translation(offsetVector) * baseTransform);
                    // Notches are taken from each PatternPath among the piece's entities.
                    foreach (var e in piece.Entities)
                    {
                        if (e is PatternPath)
                        {
                            var path = e as PatternPath;
                            foreach (var notch in path.Notches)
                            {
                                var d = DrawNotch(renderTarget, notch);
                                renderTarget.DrawDrawing(d, rulerType);
                                ((D2LineDrawing)d).Stroke.Dispose();
                            }
                        }
                    }

                    foreach (var drillHole in piece.DrillHoles)
                    {
                        // Null entries in DrillHoles are skipped.
                        if (drillHole != null)
                        {
                            var d = DrawDrillHole(renderTarget, drillHole);
                            renderTarget.DrawDrawing(d, rulerType);
                            ((D2GeometryDrawing)d).Geometry.Dispose();
                            ((D2GeometryDrawing)d).Stroke.Dispose();
                        }
                    }
                    // The shift is removed so the next size starts from the plain placement
                    // transform.
                    renderTarget.Transform = (RawMatrix3x2)(Matrix3x2.Translation(offsetVector) * baseTransform);
                }
                // The collected outlines are stroked in gray under the placement transform, after
                // which the caller's transform is restored.
                DrawPathGeometryForV2(renderTarget, geometryGroup, SharpDX.Color.Gray);
                renderTarget.Transform = baseTransform;
            }
        }

        /// <summary>
        /// Walks a geometry group, recursing into nested groups and stroking each PathGeometry; any
        /// other child type is left undrawn. Every child is stroked gray whatever color is passed
        /// in.
        /// </summary>
        private void DrawPathGeometryForV2(RenderTarget renderTarget, GeometryGroup geom, SharpDX.Color color)
        {
            foreach (var g in geom.Children)
            {
                if (g is GeometryGroup)
                {
                    DrawPathGeometryForV2(renderTarget, g as GeometryGroup, SharpDX.Color.Gray);
                    continue;
                }

                if (g is PathGeometry)
                {
                    DrawPathGeometry(renderTarget, g as PathGeometry, SharpDX.Color.Gray);
                }
            }
        }

        /// <summary>
        /// Strokes one geometry at a width of 1 divided by the larger of the transform's M11 and
        /// M22, about one device unit wide. At scale 4 the width is 0.25; with M11 = 2 and M22 = -2
        /// the larger is 2, so it is 0.5. The brush and converted geometry are disposed as soon as
        /// the stroke is drawn.
        /// </summary>
        private void DrawPathGeometry(RenderTarget renderTarget, PathGeometry geometry, SharpDX.Color c)
        {
            var width = 1 / Math.Max(renderTarget.Transform.M11, renderTarget.Transform.M22);
            using (var brush = new SharpDX.Direct2D1.SolidColorBrush(renderTarget, c))
            {
                using (var d2Geometry = geometry.ToD2D(renderTarget.Factory))
                {
                    renderTarget.DrawGeometry(d2Geometry, brush, width);
                }
            }
        }
    }
}
