/*
 * Converts WPF path segments into GDI+ GraphicsPath geometry. AddToPath dispatches on the
 * segment's concrete type to a private helper. That helper appends the segment starting at the
 * current point and returns its end point, which the caller passes in as the start of the next
 * segment. Quadratic curves become cubic Béziers through AddQuadratic. Arcs are rebuilt by WPF
 * geometry into other segment types, which are fed back through AddToPath.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Seldevik;

namespace System.Windows.Media
{
	public static class SegmentExtensions
	{
		public static PointF AddToPath(this PathSegment segment, PointF startPoint, GraphicsPath path)
		{
			bool isStroked = segment.IsStroked;
			// Unstroked segments are still added to the path; the flag only causes a log entry.
			if (!isStroked)
			{
				string text = LocalizationProvider.GetLocalizedValue<string>("GuiTexts3", "CouldNotGetGguiMachineSettings");
				object[] array = new object[0];
				Utility.Log(text, array);
			}
			ArcSegment arcSegment = segment as ArcSegment;
			if (arcSegment != null)
			{
				startPoint = arcSegment.AddArcToPath(startPoint, path);
				return startPoint;
			}
			BezierSegment bezierSegment = segment as BezierSegment;
			if (bezierSegment != null)
			{
				startPoint = bezierSegment.AddBezierToPath(startPoint, path);
				return startPoint;
			}
			LineSegment lineSegment = segment as LineSegment;
			if (lineSegment != null)
			{
				startPoint = lineSegment.AddLineToPath(startPoint, path);
				return startPoint;
			}
			PolyBezierSegment polyBezierSegment = segment as PolyBezierSegment;
			if (polyBezierSegment != null)
			{
				startPoint = polyBezierSegment.AddPolyBezierToPath(startPoint, path);
				return startPoint;
			}
			PolyLineSegment polyLineSegment = segment as PolyLineSegment;
			if (polyLineSegment != null)
			{
				startPoint = polyLineSegment.AddPolyLineToPath(startPoint, path);
				return startPoint;
			}
			PolyQuadraticBezierSegment polyQuadraticBezierSegment = segment as PolyQuadraticBezierSegment;
			if (polyQuadraticBezierSegment != null)
			{
				startPoint = polyQuadraticBezierSegment.AddPolyQuadraticBezierToPath(startPoint, path);
				return startPoint;
			}
			QuadraticBezierSegment quadraticBezierSegment = segment as QuadraticBezierSegment;
			if (quadraticBezierSegment != null)
			{
				startPoint = quadraticBezierSegment.AddQuadraticBezierToPath(startPoint, path);
				return startPoint;
			}
			// Any other segment type throws, with the type name as the message.
			throw new ArgumentOutOfRangeException("segment", segment.GetType().ToString());
		}

		private static PointF AddLineToPath(this LineSegment ls, PointF startPoint, GraphicsPath path)
		{
			PointF pointF = ls.Point.ToGdiPlus();
			// The line starts at the current point, and its end is returned as the next start.
			path.AddLine(startPoint, pointF);
			return pointF;
		}

		private static PointF AddPolyLineToPath(this PolyLineSegment pls, PointF startPoint, GraphicsPath path)
		{
			int num = 0;
			// One extra slot holds the start point ahead of the segment's own points, so the
			// polyline connects to the current position.
			PointF[] array = new PointF[pls.Points.Count + 1];
			array[num++] = startPoint;
			PointCollection.Enumerator enumerator = pls.Points.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Point current = enumerator.Current;
				array[num++] = current.ToGdiPlus();
			}
			path.AddLines(array);
			// num ends at Count + 1, so num - 1 indexes the last point; for example, 3 points give
			// num = 4 and index 3.
			return array[num - 1];
		}

		private static PointF AddBezierToPath(this BezierSegment bs, PointF startPoint, GraphicsPath path)
		{
			PointF pointF = bs.Point3.ToGdiPlus();
			PointF pointF2 = bs.Point1.ToGdiPlus();
			PointF pointF3 = bs.Point2.ToGdiPlus();
			// WPF keeps the end in Point3, while GDI+ takes the start, two controls and the end in
			// that order.
			path.AddBezier(startPoint, pointF2, pointF3, pointF);
			return pointF;
		}

		private static PointF AddPolyBezierToPath(this PolyBezierSegment pbs, PointF startPoint, GraphicsPath path)
		{
			int num = 0;
			// The start plus the segment's points must form the 3n + 1 list AddBeziers expects, so
			// Points.Count must be a multiple of 3; for example, 6 points give 7.
			PointF[] array = new PointF[pbs.Points.Count + 1];
			array[num++] = startPoint;
			PointCollection.Enumerator enumerator = pbs.Points.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Point current = enumerator.Current;
				array[num++] = current.ToGdiPlus();
			}
			path.AddBeziers(array);
			return array[array.Length - 1];
		}

		private static PointF AddQuadraticBezierToPath(this QuadraticBezierSegment qbs, PointF startPoint, GraphicsPath path)
		{
			PointF[] array = new PointF[3];
			// The start, control and end expand into two cubic controls and the end, stored in
			// array slots 0 to 2.
			AddQuadratic(startPoint, qbs.Point1.ToGdiPlus(), qbs.Point2.ToGdiPlus(), array, 0);
			path.AddBezier(startPoint, array[0], array[1], array[2]);
			return array[2];
		}

		private static PointF AddPolyQuadraticBezierToPath(this PolyQuadraticBezierSegment qbs, PointF startPoint, GraphicsPath path)
		{
			int num = 0;
			// Points are read in (control, end) pairs, so the count must be even. Each pair
			// becomes three cubic points, plus one slot for the start: 4 points give 3 * 4 / 2 + 1
			// = 7.
			PointF[] array = new PointF[3 * qbs.Points.Count / 2 + 1];
			array[num++] = startPoint;
			int index = 0;
			while (index < qbs.Points.Count)
			{
				// Each curve starts at the previous curve's end, already stored in array[num - 1].
				AddQuadratic(array[num - 1], qbs.Points[index].ToGdiPlus(), qbs.Points[index + 1].ToGdiPlus(), array, num);
				num += 3;
				index += 2;
			}
			path.AddBeziers(array);
			return array[array.Length - 1];
		}

		private static void AddQuadratic(PointF s, PointF c, PointF e, PointF[] p, int at)
		{
			// The first cubic control sits 2/3 of the way from s to c; e.g. s.X = 0, c.X = 3 gives
			// 2.
			p[at].X = s.X + 2 * (c.X - s.X) / 3;
			p[at].Y = s.Y + 2 * (c.Y - s.Y) / 3;
			// The second control sits 1/3 of the way from c to e, so with c.X = 3 and e.X = 6 it
			// is 4.
			p[at + 1].X = c.X + (e.X - c.X) / 3;
			p[at + 1].Y = c.Y + (e.Y - c.Y) / 3;
			// The cubic ends exactly where the quadratic does.
			p[at + 2].X = e.X;
			p[at + 2].Y = e.Y;
		}

		private static PointF AddArcToPath(this ArcSegment arcSegment, PointF startPoint, GraphicsPath path)
		{
			// The arc is wrapped in a closed, single-segment figure that starts at the current
			// point, so that WPF can compute its geometry.
			PathGeometry pathGeometry = new PathGeometry();
			PathFigure item = new PathFigure
			{
				IsFilled = true,
				IsClosed = true,
				StartPoint = new Point((double)startPoint.X, (double)startPoint.Y),
				Segments = new PathSegmentCollection
				{
					arcSegment
				}
			};
			pathGeometry.Figures = new PathFigureCollection
			{
				item
			};
			Rect rect = pathGeometry.Bounds;
			// Inflating by zero leaves the bounding box unchanged.
			rect.Inflate(0.0, 0.0);
			// Intersecting the figure with its own bounds yields a new PathGeometry. The checks
			// below require it to have one figure, a leading line and no arcs after that line.
			PathGeometry pathGeometry2 = Geometry.Combine(new RectangleGeometry(rect), pathGeometry, GeometryCombineMode.Intersect, Transform.Identity);
			if (pathGeometry2.Figures.Count != 1)
			{
				throw new InvalidOperationException("ArcSegment does not generate a valid PathGeometry");
			}
			PathFigure pathFigure = pathGeometry2.Figures[0];
			// Segment 0 must be a line and is skipped; replay begins at segment 1 from the current
			// startPoint.
			if (!(pathFigure.Segments[0] is LineSegment))
			{
				throw new InvalidOperationException("ArcSegment does not generate a LineSegment in the inverse PathGeometry");
			}
			for (int num = 1; num < pathFigure.Segments.Count; num++)
			{
				if (pathFigure.Segments[num] is ArcSegment)
				{
					throw new InvalidOperationException("ArcSegment does not generate a ArcSegment in the inverse PathGeometry");
				}
				// Each replayed segment's end becomes the next start. An arc here throws first, so
				// this call never recurses back into this method.
				startPoint = pathFigure.Segments[num].AddToPath(startPoint, path);
			}
			// This is the end of the last replayed segment, or the unchanged start if only the
			// leading line exists.
			return startPoint;
		}
	}
}
