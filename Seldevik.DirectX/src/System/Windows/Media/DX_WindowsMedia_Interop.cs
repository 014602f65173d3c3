/*
 * Converts WPF media values (colors, transforms, point lists and path segments) into their
 * SharpDX/Direct2D counterparts through extension methods. Single points and sizes go through
 * DX_Windows_Interop, and the per-segment converters build Direct2D segment structs. ToD2D on a
 * PathGeometry drives the segment converters by replaying each WPF figure into a Direct2D geometry
 * sink. The poly-segment converters split the WPF point list into groups of three or two points,
 * one group per Direct2D segment.
 */
using System.Collections.Generic;
using System.Linq;

using System.Windows.Media;
using SharpDX.Direct2D1;
using Seldevik.Rendering;

namespace System.Windows.Media
{
	public static class DX_WindowsMedia_Interop
	{
		public static SharpDX.Color4 ToColor4(this Color color)
		{
			// Each byte from 0 to 255 is scaled to a float from 0 to 1; for example, R=255 gives
			// 1.0 and R=128 gives about 0.502.
			return new SharpDX.Color4(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
		}

		public static SharpDX.Matrix3x2 ToMatrix3x2(this Matrix v)
		{
			// Both types are affine matrices with the same element order, so each double is
			// narrowed to float and passed through in place.
			return new SharpDX.Matrix3x2((float)v.M11, (float)v.M12, (float)v.M21, (float)v.M22, (float)v.OffsetX, (float)v.OffsetY);
		}

		public static IEnumerable<SharpDX.Vector2> ToVector2(this PointCollection points)
		{
			// The enumeration is deferred, so each point is converted only when the caller
			// iterates.
			foreach (Point point in points)
				yield return DX_Windows_Interop.ToVector2(point);
		}

		public static SharpDX.Direct2D1.BezierSegment ToD2D(this System.Windows.Media.BezierSegment segment)
		{
			SharpDX.Direct2D1.BezierSegment d = new SharpDX.Direct2D1.BezierSegment();

			d.Point1 = DX_Windows_Interop.ToVector2(segment.Point1);
			d.Point2 = DX_Windows_Interop.ToVector2(segment.Point2);
			d.Point3 = DX_Windows_Interop.ToVector2(segment.Point3);

			return d;
		}

		public static SharpDX.Direct2D1.QuadraticBezierSegment ToD2D(this System.Windows.Media.QuadraticBezierSegment segment)
		{
			SharpDX.Direct2D1.QuadraticBezierSegment d = new SharpDX.Direct2D1.QuadraticBezierSegment();

			d.Point1 = DX_Windows_Interop.ToVector2(segment.Point1);
			d.Point2 = DX_Windows_Interop.ToVector2(segment.Point2);

			return d;
		}

		/// <summary>
		/// The index names the first of three consecutive points (two control points, then the end
		/// point), so Points must hold at least index+3 entries.
		/// </summary>
		public static SharpDX.Direct2D1.BezierSegment ToD2D(this System.Windows.Media.PolyBezierSegment segments, int index)
		{
			SharpDX.Direct2D1.BezierSegment d = new SharpDX.Direct2D1.BezierSegment();

			d.Point1 = DX_Windows_Interop.ToVector2(segments.Points[index]);
			d.Point2 = DX_Windows_Interop.ToVector2(segments.Points[index + 1]);
			d.Point3 = DX_Windows_Interop.ToVector2(segments.Points[index + 2]);

			return d;
		}

		/// <summary>
		/// The index names the control point, and index+1 names the end point.
		/// </summary>
		public static SharpDX.Direct2D1.QuadraticBezierSegment ToD2D(this System.Windows.Media.PolyQuadraticBezierSegment segments, int index)
		{
			SharpDX.Direct2D1.QuadraticBezierSegment d = new SharpDX.Direct2D1.QuadraticBezierSegment();
			d.Point1 = DX_Windows_Interop.ToVector2(segments.Points[index]);
			d.Point2 = DX_Windows_Interop.ToVector2(segments.Points[index + 1]);

			return d;
		}

		public static IEnumerable<SharpDX.Direct2D1.BezierSegment> ToD2D(this System.Windows.Media.PolyBezierSegment segments)
		{
			// The loop steps by three, so six points yield segments built from points 0–2 and 3–5.
			for(int i = 0; i < segments.Points.Count; i+= 3)
			{			
				var d = segments.ToD2D(i);
				yield return d;
			}
		}

		public static IEnumerable<SharpDX.Direct2D1.QuadraticBezierSegment> ToD2D(this System.Windows.Media.PolyQuadraticBezierSegment segments)
		{
			// The loop steps by two, so four points yield segments built from points 0–1 and 2–3.
			for (int i = 0; i < segments.Points.Count; i += 2)
			{
				var d = segments.ToD2D(i);
				yield return d;
			}
		}

		public static SharpDX.Direct2D1.ArcSegment ToD2D(this System.Windows.Media.ArcSegment segment)
		{
			var d = new SharpDX.Direct2D1.ArcSegment();
			d.Point = DX_Windows_Interop.ToVector2(segment.Point);
			d.Size = DX_Windows_Interop.ToSize2F(segment.Size);
			d.RotationAngle = (float)segment.RotationAngle;
			// The cast works because both enums number CounterClockwise as 0 and Clockwise as 1.
			d.SweepDirection = (SharpDX.Direct2D1.SweepDirection)segment.SweepDirection;
			// IsLargeArc picks which of the two possible arcs through the endpoints is drawn.
			d.ArcSize = segment.IsLargeArc ? ArcSize.Large : ArcSize.Small;
			return d;
		}

		public static SharpDX.Direct2D1.PathGeometry ToD2D(this System.Windows.Media.PathGeometry src, Factory factory)
		{

			var result = new SharpDX.Direct2D1.PathGeometry(factory);
			// The sink records figures into the new geometry until Close is called.
			var geometrySink = result.Open();
			foreach (var figure in src.Figures)
			{
				// The start point becomes the current point that the figure's first segment
				// continues from.
				geometrySink.BeginFigure(DX_Windows_Interop.ToVector2(figure.StartPoint), figure.IsFilled ? FigureBegin.Filled : FigureBegin.Hollow);
				foreach (var segment in figure.Segments)
				{
					// Segment types not matched by any case are skipped, so they add nothing to
					// the figure.
					switch (segment)
					{
						case System.Windows.Media.LineSegment line:
							geometrySink.AddLine(DX_Windows_Interop.ToVector2(line.Point));
							break;
						case System.Windows.Media.PolyLineSegment polyline:
							// The points become Vector2 values, and each is then cast to
							// RawVector2, the element type AddLines takes.
							geometrySink.AddLines(polyline.Points.ToVector2().ToArray().Select(v => (SharpDX.Mathematics.Interop.RawVector2)v).ToArray());
							break;
						case System.Windows.Media.BezierSegment bezier:
							geometrySink.AddBezier(bezier.ToD2D());
							break;
						case System.Windows.Media.PolyBezierSegment polyBezier:
							geometrySink.AddBeziers(polyBezier.ToD2D().ToArray());
							break;
						case System.Windows.Media.QuadraticBezierSegment quadraticBezierSegment:
							geometrySink.AddQuadraticBezier(quadraticBezierSegment.ToD2D());
							break;
						case System.Windows.Media.PolyQuadraticBezierSegment polyQuadBezier:
							geometrySink.AddQuadraticBeziers(polyQuadBezier.ToD2D().ToArray());
							break;
						case System.Windows.Media.ArcSegment arcSegment:
							geometrySink.AddArc(arcSegment.ToD2D());
							break;
					}
				}
				// Closed joins the last point back to the figure's start point.
				geometrySink.EndFigure(figure.IsClosed ? FigureEnd.Closed : FigureEnd.Open);
			}
			// Close finalizes the geometry, and the sink accepts no further figures after it.
			geometrySink.Close();

			return result;
		}
	}
}
