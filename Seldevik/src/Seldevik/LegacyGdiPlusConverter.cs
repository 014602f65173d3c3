/*
 * Converts WPF media objects (transforms, brushes, pens, cap, join and dash settings, colours and
 * path figures) into their System.Drawing GDI+ counterparts. Each method is a static mapping from
 * its arguments with no shared state, so they can be called in any order. The pen conversion puts
 * together the brush conversion with the cap, join and dash helpers. The dash helper recognises
 * the standard WPF patterns by comparing dash arrays element by element. The path conversion walks
 * each figure and carries the last point forward, so each new segment starts where the previous
 * one ended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Seldevik
{
	[Obsolete("This class has been deprecated.")]
	internal static class LegacyGdiPlusConverter
	{
		[Obsolete("This method has been deprecated. Use Transform.ToGdiPlus instead.", true)]
		public static System.Drawing.Drawing2D.Matrix ToGdiPlusMatrix(Transform a)
		{
			System.Windows.Media.Matrix value = a.Value;
			return new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.OffsetX, (float)value.OffsetY);
		}

		[Obsolete("This method has been deprecated. Use Graphics.MultiplyTransform(Transform transform) instead.", true)]
		public static void MultiplyTransform(Graphics a, Transform b)
		{
			System.Windows.Media.Matrix value = b.Value;
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix((float)value.M11, (float)value.M12, (float)value.M21, (float)value.M22, (float)value.OffsetX, (float)value.OffsetY);
			try
			{
				// Prepend makes b apply to points before the transform the Graphics already holds.
				// For example, if the Graphics already translates by (10,0) and b scales by 2, the
				// point (1,0) becomes (2,0) and then (12,0).
				a.MultiplyTransform(matrix, MatrixOrder.Prepend);
			}
			finally
			{
				// The finally block disposes the temporary matrix even when MultiplyTransform
				// throws.
				if (matrix != null)
				{
					((IDisposable)matrix).Dispose();
				}
			}
		}

		[Obsolete("This method has been deprecated. Use Brush.ToGdiPlus(GraphicsPath path) instead")]
		public static System.Drawing.Brush ToGdiPlusBrush(System.Windows.Media.Brush a, GraphicsPath b)
		{
			System.Drawing.Brush brush;
			ImageBrush imageBrush = a as ImageBrush;
			if (imageBrush != null)
			{
				ImageBrush imageBrush2 = a as ImageBrush;
				// The direct cast throws InvalidCastException when ImageSource is not a
				// BitmapSource.
				TextureBrush textureBrush = new TextureBrush((Image)((BitmapSource)imageBrush2.ImageSource).ToGdiPlus());
				System.Drawing.Drawing2D.Matrix gdipMatrix = imageBrush2.Transform.Value.ToGdipMatrix();
				try
				{
					textureBrush.Transform = gdipMatrix;
				}
				finally
				{
					if (gdipMatrix != null)
					{
						((IDisposable)gdipMatrix).Dispose();
					}
				}
				// Tile repeats the image across the whole area being filled instead of painting it
				// only once.
				textureBrush.WrapMode = WrapMode.Tile;
				brush = textureBrush;
			}
			else if (a is System.Windows.Media.LinearGradientBrush)
			{
				System.Windows.Media.LinearGradientBrush linearGradientBrush = a as System.Windows.Media.LinearGradientBrush;
				PointF pointF = new PointF((float)linearGradientBrush.StartPoint.X, (float)linearGradientBrush.StartPoint.Y);
				PointF pointF2 = new PointF((float)linearGradientBrush.EndPoint.X, (float)linearGradientBrush.EndPoint.Y);
				// The two White colours are placeholders that InterpolationColors replaces below.
				// Start and end points are copied as they are, with no reference to b.
				System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush2 = new System.Drawing.Drawing2D.LinearGradientBrush(pointF, pointF2, System.Drawing.Color.White, System.Drawing.Color.White);
				// Sorts a copy of the stops by offset. An empty stop list throws at stops[0]
				// below.
				List<GradientStop> stops = linearGradientBrush.GradientStops.OrderBy(s => s.Offset).ToList();
				// GDI+ InterpolationColors needs positions that start at 0 and end at 1, so the
				// end colours are repeated outward. For example, red at 0.2 and blue at 0.8
				// becomes red at 0 and 0.2, then blue at 0.8 and 1.
				if (stops[0].Offset > 0)
				{
					stops.Insert(0, new GradientStop(stops[0].Color, 0));
				}
				if (stops[stops.Count - 1].Offset < 1)
				{
					stops.Add(new GradientStop(stops[stops.Count - 1].Color, 1));
				}
				System.Drawing.Color[] array = new System.Drawing.Color[stops.Count];
				ColorBlend colorBlend = new ColorBlend();
				// Stops are sorted, padded to span 0 to 1 and clamped to that range, so offsets 0,
				// 0.5 and 1 give positions 0, 0.5 and 1 along StartPoint to EndPoint.
				float[] array2 = new float[stops.Count];
                for (int i = 0; i < stops.Count; i++)
				{
					array[i] = stops[i].Color.ToGdiPlus();
					array2[i] = (float)Math.Max(0.0, Math.Min(1.0, stops[i].Offset));
				}
				colorBlend.Colors = array;
				colorBlend.Positions = array2;
				linearGradientBrush2.InterpolationColors = colorBlend;
				// The WPF brush transform is applied on top of the gradient's own start-to-end
				// geometry.
				linearGradientBrush2.MultiplyTransform(linearGradientBrush.Transform.Value.ToGdipMatrix());
                brush = linearGradientBrush2;
			}
			else if (a is SolidColorBrush)
			{
				brush = new SolidBrush((a as SolidColorBrush).Color.ToGdiPlus());
			}
			else
			{
				if (!(a is RadialGradientBrush))
				{
					throw new NotImplementedException();
				}
				// The gradient region is an ellipse fitted to the bounds of b. A null b throws
				// when GetBounds is called.
				GraphicsPath graphicsPath = new GraphicsPath();
				RectangleF bounds = b.GetBounds();
				graphicsPath.AddEllipse(bounds);
                RadialGradientBrush radialGradientBrush = a as RadialGradientBrush;
				PathGradientBrush pathGradientBrush = new PathGradientBrush(graphicsPath);
				System.Drawing.Color[] array3 = new System.Drawing.Color[radialGradientBrush.GradientStops.Count];
				// The stops are used in collection order without sorting. The first stop becomes
				// the centre colour, and every stop, including that first one, goes into the
				// surround colours. An empty stop collection throws at index 0. This branch reads
				// only Center, GradientStops and Transform from the radial brush.
				pathGradientBrush.CenterColor = radialGradientBrush.GradientStops[0].Color.ToGdiPlus();
				for (int i = 0; i < radialGradientBrush.GradientStops.Count; i++)
				{
					array3[i] = radialGradientBrush.GradientStops[i].Color.ToGdiPlus();
				}
				pathGradientBrush.SurroundColors = array3;
				// Center is copied in its own coordinates and is not scaled to the ellipse bounds.
				pathGradientBrush.CenterPoint = new PointF((float)radialGradientBrush.Center.X, (float)radialGradientBrush.Center.Y);
                // A focus scale of 0,0 leaves the centre colour at the centre point with no inner
                // solid area.
                pathGradientBrush.FocusScales = new PointF(0f, 0f);
                pathGradientBrush.MultiplyTransform(radialGradientBrush.Transform.Value.ToGdipMatrix());
                brush = pathGradientBrush;
			}
			return brush;
		}

		[Obsolete("This method has been deprecated. Use Pen.ToGdiPlus() instead.", true)]
		public static System.Drawing.Pen ToGdiPlusPen(System.Windows.Media.Pen a)
		{
			// The brush is converted with no path. Width comes from Thickness, and the cap, join
			// and dash values come from the helpers below.
			return new System.Drawing.Pen(a.Brush.ToGdiPlus((GraphicsPath)null))
			{
				DashCap = ToGdiPlusDashCap(a.DashCap),
				DashStyle = ToGdiPlusDashStyle(a.DashStyle),
				StartCap = ToGdiPlusLineCap(a.StartLineCap),
				EndCap = ToGdiPlusLineCap(a.EndLineCap),
				LineJoin = ToGdiPlusLineJoin(a.LineJoin),
				MiterLimit = (float)a.MiterLimit,
                Width = (float)a.Thickness
            };
		}

		[Obsolete("This method has been deprecated. Use PenLineJoin.ToGdiPlus() instead.", true)]
		public static System.Drawing.Drawing2D.LineJoin ToGdiPlusLineJoin(PenLineJoin a)
		{
			System.Drawing.Drawing2D.LineJoin result;
			// PenLineJoin defines only these three values, so the Bevel default is reached only by
			// an out-of-range cast.
			switch (a)
			{
			case PenLineJoin.Bevel:
				result = System.Drawing.Drawing2D.LineJoin.Bevel;
                break;
			case PenLineJoin.Miter:
				result = System.Drawing.Drawing2D.LineJoin.Miter;
                break;
			case PenLineJoin.Round:
				result = System.Drawing.Drawing2D.LineJoin.Round;
                break;
			default:
				result = System.Drawing.Drawing2D.LineJoin.Bevel;
                break;
			}
            return result;
		}

		[Obsolete("This method has been deprecated. Use PenLineCap.ToGdiPlus() instread.", true)]
		public static System.Drawing.Drawing2D.LineCap ToGdiPlusLineCap(PenLineCap a)
		{
			System.Drawing.Drawing2D.LineCap result;
			// The four WPF caps map by name. An out-of-range value falls back to Flat.
			switch (a)
			{
			case PenLineCap.Flat:
				result = System.Drawing.Drawing2D.LineCap.Flat;
				break;
			case PenLineCap.Round:
				result = System.Drawing.Drawing2D.LineCap.Round;
				break;
			case PenLineCap.Square:
				result = System.Drawing.Drawing2D.LineCap.Square;
				break;
            case PenLineCap.Triangle:
				result = System.Drawing.Drawing2D.LineCap.Triangle;
                break;
            default:
				result = System.Drawing.Drawing2D.LineCap.Flat;
                break;
			}
            return result;
		}

		[Obsolete("This method has been deprecated. Use DashStyle.ToGdiPlus() instead.", true)]
		public static System.Drawing.Drawing2D.DashStyle ToGdiPlusDashStyle(System.Windows.Media.DashStyle a)
		{
            // A null dash style stays Solid. So does any custom pattern that matches none of the
            // four standard dash arrays exactly, and the Offset of a is never read.
            System.Drawing.Drawing2D.DashStyle dashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            if (a != null)
            {
                // All four tests run, and a later match overwrites an earlier one. A custom array
                // of exactly {2, 2}, for example, compares equal to DashStyles.Dash.Dashes and
                // becomes Dash.
                if (DashesEqual(a.Dashes, DashStyles.Dash.Dashes))
                {
                    dashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                }
                if (DashesEqual(a.Dashes, DashStyles.DashDot.Dashes))
                {
                    dashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
                }
                if (DashesEqual(a.Dashes, DashStyles.DashDotDot.Dashes))
                {
                    dashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                }
                if (DashesEqual(a.Dashes, DashStyles.Dot.Dashes))
                {
                    dashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                }
            }
            return dashStyle;
		}

		[Obsolete("This method has been deprecated. Use PenLineCap.ToGdiPlus() instead.", true)]
		public static System.Drawing.Drawing2D.DashCap ToGdiPlusDashCap(PenLineCap a)
		{
			System.Drawing.Drawing2D.DashCap result;
			switch (a)
			{
			case PenLineCap.Flat:
				result = System.Drawing.Drawing2D.DashCap.Flat;
				break;
			case PenLineCap.Round:
				result = System.Drawing.Drawing2D.DashCap.Round;
				break;
			case PenLineCap.Square:
				// GDI+ DashCap has no Square member, so Square dashes end Flat.
				result = System.Drawing.Drawing2D.DashCap.Flat;
				break;
            case PenLineCap.Triangle:
				result = System.Drawing.Drawing2D.DashCap.Triangle;
                break;
            default:
				result = System.Drawing.Drawing2D.DashCap.Flat;
                break;
			}
            return result;
		}

		[Obsolete("This method has been deprecated. Use Color.ToGdiPlus instead", true)]
		private static System.Drawing.Color ToGdiPlusColor(System.Windows.Media.Color a)
		{
			// Copies the four 8-bit channels unchanged. For example, WPF (A 128, R 255, G 0, B 0)
			// becomes half-transparent red.
			return System.Drawing.Color.FromArgb(a.A, a.R, a.G, a.B);
		}

		[Obsolete("This method has been deprecated.", true)]
		private static bool DashesEqual(DoubleCollection a, DoubleCollection b)
		{
			// Different lengths never match. Two empty collections return true. Values are
			// compared with exact double equality, so 2.0 and 2.0000001 differ.
			if (a.Count != b.Count)
			{
				return false;
			}
            for (int i = 0; i < a.Count; i++)
			{
				double num = a[i];
				double num2 = b[i];
				if (num != num2)
				{
					return false;
                }
			}
			return true;
		}

		[Obsolete("This method has been deprecated. Use Geometry.ToGdiPlus() instead.", true)]
		public static GraphicsPath ToGraphicsPath(PathFigureCollection a)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
            // list holds the current pen position: the figure's start point, or the last point of
            // the previous segment. Each segment starts from list[list.Count - 1].
            List<PointF> list = new List<PointF>();
			foreach (PathFigure pathFigure in a)
			{
				list.Add(new PointF((float)pathFigure.StartPoint.X, (float)pathFigure.StartPoint.Y));
				foreach (PathSegment pathSegment in pathFigure.Segments)
				{
					LineSegment lineSegment = pathSegment as LineSegment;
					if (lineSegment != null)
					{
						LineSegment lineSegment2 = pathSegment as LineSegment;
						// After each single line or Bezier, list is reset to hold only the
						// segment's end point.
						graphicsPath.AddLine(list[list.Count - 1], new PointF((float)lineSegment2.Point.X, (float)lineSegment2.Point.Y));
						list.Clear();
						list.Add(new PointF((float)lineSegment2.Point.X, (float)lineSegment2.Point.Y));
						continue;
					}
					BezierSegment bezierSegment = pathSegment as BezierSegment;
					if (bezierSegment != null)
					{
						BezierSegment bezierSegment2 = pathSegment as BezierSegment;
						PointF pointF2 = new PointF((float)bezierSegment2.Point1.X, (float)bezierSegment2.Point1.Y);
						PointF pointF3 = new PointF((float)bezierSegment2.Point2.X, (float)bezierSegment2.Point2.Y);
						PointF pointF = new PointF((float)bezierSegment2.Point3.X, (float)bezierSegment2.Point3.Y);
						graphicsPath.AddBezier(list[list.Count - 1], pointF2, pointF3, pointF);
						list.Clear();
						list.Add(pointF);
						continue;
					}
					PolyLineSegment polyLineSegment = pathSegment as PolyLineSegment;
					if (polyLineSegment != null)
					{
						PolyLineSegment polyLineSegment2 = pathSegment as PolyLineSegment;
						using (PointCollection.Enumerator enumerator3 = polyLineSegment2.Points.GetEnumerator())
						{
							while (enumerator3.MoveNext())
							{
								System.Windows.Point current3 = enumerator3.Current;
								list.Add(new PointF((float)current3.X, (float)current3.Y));
							}
						}
						// The current point is followed by every polyline point, so the run of
						// lines starts where the pen is. For example, a current point of (0,0)
						// with Points (1,0),(1,1) gives AddLines of (0,0),(1,0),(1,1), and (1,1)
						// becomes the current point. An empty Points collection throws when the
						// last point is read.
						graphicsPath.AddLines(list.ToArray());
						list.Clear();
						list.Add(new PointF((float)polyLineSegment2.Points[polyLineSegment2.Points.Count - 1].X, (float)polyLineSegment2.Points[polyLineSegment2.Points.Count - 1].Y));
						continue;
					}
					PolyBezierSegment polyBezierSegment = pathSegment as PolyBezierSegment;
					if (polyBezierSegment == null)
					{
						// Segment types other than line, Bezier, polyline and poly-Bezier, such as
						// arcs and quadratic curves, throw NotImplementedException.
						throw new NotImplementedException();
					}
					PolyBezierSegment polyBezierSegment2 = pathSegment as PolyBezierSegment;
					using (PointCollection.Enumerator enumerator3 = polyBezierSegment2.Points.GetEnumerator())
					{
						while (enumerator3.MoveNext())
						{
							System.Windows.Point current4 = enumerator3.Current;
							list.Add(new PointF((float)current4.X, (float)current4.Y));
						}
					}
					// AddBeziers reads the current point followed by the control points in groups
					// of three, so Points must hold a multiple of three entries.
					graphicsPath.AddBeziers(list.ToArray());
					list.Clear();
					list.Add(new PointF((float)polyBezierSegment2.Points[polyBezierSegment2.Points.Count - 1].X, (float)polyBezierSegment2.Points[polyBezierSegment2.Points.Count - 1].Y));
				}
				// CloseFigure joins the last point back to the start. StartFigure leaves an open
				// figure unconnected, so the next figure does not join onto it.
				if (pathFigure.IsClosed)
				{
					graphicsPath.CloseFigure();
				}
				else
				{
					graphicsPath.StartFigure();
				}
				// Clearing list makes the next figure begin from its own StartPoint.
				list.Clear();
			}
			return graphicsPath;
		}
	}
}
