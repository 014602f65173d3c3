/*
 * Writes a WPF Drawing to a metafile file by replaying it through GDI+, and turns WPF drawing
 * parts (geometries, glyph runs and bitmaps) into GDI+ paths and images. DrawWmf sizes an EMF+
 * frame from the drawing's bounds plus a margin, then shifts the drawing into that frame before
 * rendering. A private walk over the visual tree picks a drawing routine by each drawing's type. A
 * shared matrix field carries a TextBlock's render transform to the geometry and glyph routines,
 * but only while that one visual is drawn.
 */
namespace Seldevik.Windows.Media
{
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	public class WmfWriter
	{
		/// <summary>
		/// Extra transform applied to converted paths. WriteTextStalkerMatrix sets it for each
		/// visual and ResetTextStalkerMatrix returns it to identity, so only the current
		/// TextBlock's own drawing is affected.
		/// </summary>
		private Matrix stalkerMatrix = Matrix.Identity;

		public void DrawWmf(string fileName, Drawing drawing)
		{
			var drawingImage = new DrawingImage(drawing);

			// Added once to the width and once to the height; the translation below puts half of
			// it on each side.
			var margin = 5f;

			var bounds = drawing.Bounds;
			// Empty bounds give a frame of just the margin, 5 by 5.
			var offsetX = bounds.IsEmpty ? 0f : (float) bounds.Width;
			var offsetY = bounds.IsEmpty ? 0f : (float) bounds.Height;
			// A Graphics for window handle zero supplies the reference device context that the
			// Metafile constructor needs.
			using (var dummyGraphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				var renderTarget = dummyGraphics.GetHdc();

				using (var stream = File.Open(fileName, FileMode.Create))
				{
					var metafile = new Metafile(stream, renderTarget,
						new RectangleF(0F, 0F, offsetX + margin, offsetY + margin), MetafileFrameUnit.Pixel,
						EmfType.EmfPlusOnly);
					using (var graphics = Graphics.FromImage(metafile))
					{
						graphics.Clear(System.Drawing.Color.White);
						graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
						graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

						// This fallback comes after the frame size is fixed, so it only changes
						// the translation: an origin of (-6, -6) shifts the drawing by 8.5 on each
						// axis.
						if (bounds.IsEmpty)
						{
							bounds = new Rect(-6, -6, 16, 16);
						}

						// Example: bounds at (10, 20) with size 100x50 give a 105x55 frame and a
						// translation of (-7.5, -17.5), so the drawing's top-left corner lands at
						// (2.5, 2.5).
						using (var transform = new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, -(float) bounds.X + (margin / 2), -(float) bounds.Y + (margin / 2)))
						{
							graphics.MultiplyTransform(transform);
						}

						graphics.MakeHighQuality();
						drawing.RenderTo(graphics);
					}

					// The metafile is disposed only after its Graphics, so recording has finished
					// before the stream closes.
					metafile.Dispose();
				}
			}
		}

		/// <summary>
		/// Draws the <see cref="Drawing"/> of the visual and of all its descendants to the gdi+ graphics object
		/// </summary>
		/// <param name="graphics"> gdi+ graphics object to write to </param>
		/// <param name="visualRoot"> supplied visual root </param>
		/// <param name="visual"> visual that we are traversing </param>
		private void DrawToGraphicsContext(Graphics graphics, Visual visualRoot, Visual visual)
		{
			WriteTextStalkerMatrix(visual);

			WriteTextBlockText(graphics, visualRoot, visual);

			// Reset before recursing, so child visuals draw without this TextBlock's transform.
			ResetTextStalkerMatrix(visual);

			var childVisualCount = VisualTreeHelper.GetChildrenCount(visual);

			for (var i = 0; i < childVisualCount; i++)
			{
				if (VisualTreeHelper.GetChild(visual, i) is Visual childVisual)
				{
					DrawToGraphicsContext(graphics, visualRoot, childVisual);
				}
			}
		}

		private void WriteTextBlockText(Graphics graphics, Visual visualRoot, Visual visual)
		{
			var drawing = VisualTreeHelper.GetDrawing(visual);

			if (drawing != null)
			{
				DrawDrawing(graphics, visualRoot, visual, drawing);
			}
		}

		private void DrawDrawing(Graphics graphics, Visual visualRoot, Visual visual, Drawing drawing)
		{
			if (drawing is ImageDrawing imageDrawing)
			{
				var frameworkElement = visual as FrameworkElement;
				// Images take their transform from the visual's RenderTransform, which needs the
				// visual to be a FrameworkElement.
				DrawImage(graphics, imageDrawing, frameworkElement.RenderTransform);
				return;
			}

			if (drawing is GeometryDrawing geometryDrawing)
			{
				DrawGeometryDrawing(graphics, geometryDrawing);
				return;
			}

			if (drawing is GlyphRunDrawing glyphRunDrawing)
			{
				DrawGlyphRunDrawing(graphics, glyphRunDrawing);
				return;
			}

			// Child drawings recurse with the same visual. Any other Drawing type draws nothing.
			if (drawing is DrawingGroup drawingGroup)
			{
				foreach (var childDrawing in drawingGroup.Children)
				{
					DrawDrawing(graphics, visualRoot, visual, childDrawing);
				}
			}
		}

		private void WriteTextStalkerMatrix(Visual dependencyObject)
		{
			if (dependencyObject is TextBlock textBlock)
			{
				this.stalkerMatrix = textBlock.RenderTransform.Value;
			}
			else
			{
				this.stalkerMatrix = Matrix.Identity;
			}
		}

		private void ResetTextStalkerMatrix(Visual dependencyObject)
		{
			if (dependencyObject is TextBlock)
			{
				this.stalkerMatrix = Matrix.Identity;
			}
		}

		private void DrawGlyphRunDrawing(Graphics graphics, GlyphRunDrawing glyphRunDrawing)
		{
			if (glyphRunDrawing.GlyphRun.BuildGeometry() is GeometryGroup geoGroup)
			{
				var bounds = glyphRunDrawing.Bounds;
				foreach (var c in geoGroup.Children)
				{
					var pathGeometry = c as PathGeometry;

					var path = pathGeometry.ToGdiPlus();

					var transform = new TransformGroup();
					if (pathGeometry.Transform != null)
					{
						transform.Children.Add(pathGeometry.Transform);
					}

					// A TransformGroup applies its children in order, so the glyph geometry's own
					// transform comes first and the TextBlock matrix second.
					if (!this.stalkerMatrix.IsIdentity)
					{
						transform.Children.Add(new MatrixTransform(this.stalkerMatrix));
					}

					path.Transform(transform.Value.ToGdipMatrix());

					if (glyphRunDrawing.ForegroundBrush != null)
					{
						// Without a foreground brush, the glyphs are converted but not drawn.
						graphics.FillPath(glyphRunDrawing.ForegroundBrush.ToGdiPlus(path), path);
					}
				}
			}
		}

		private void DrawGeometryDrawing(Graphics graphics, GeometryDrawing geometryDrawing)
		{
			PathGeometry pathGeometry;
			// Everything is first turned into a PathGeometry. Geometry types not listed here, such
			// as ellipses or lines, become null and are skipped.
			if (geometryDrawing.Geometry is PathGeometry geometry)
			{
				pathGeometry = geometry;
			}
			else if (geometryDrawing.Geometry is StreamGeometry streamGeometry)
			{
				pathGeometry = streamGeometry.GetOutlinedPathGeometry();
			}
			else if (geometryDrawing.Geometry is RectangleGeometry)
			{
				pathGeometry = PathGeometry.CreateFromGeometry(geometryDrawing.Geometry);
			}
			else if (geometryDrawing.Geometry is CombinedGeometry combinedGeometry)
			{
				pathGeometry = combinedGeometry.GetOutlinedPathGeometry();
			}
			else if (geometryDrawing.Geometry is GeometryGroup geoGroup)
			{
				foreach (var childGeometry in geoGroup.Children)
				{
					// Each child gets a clone of the drawing, so it keeps the group's pen and
					// brush.
					var groupArrangedDrawing = geometryDrawing.Clone();
					groupArrangedDrawing.Geometry = childGeometry;
					DrawGeometryDrawing(graphics, groupArrangedDrawing);
				}

				return;
			}
			else
			{
				pathGeometry = null;
			}

			if (pathGeometry == null)
			{
				return;
			}

			var path = pathGeometry.ToGdiPlus();

			// EvenOdd maps to GDI+ Alternate, and Nonzero maps to Winding.
			path.FillMode = pathGeometry.FillRule == FillRule.EvenOdd
				? System.Drawing.Drawing2D.FillMode.Alternate
				: System.Drawing.Drawing2D.FillMode.Winding;

			var transform = new TransformGroup();
			// Here the TextBlock matrix comes before the geometry's own transform, the reverse of
			// the order used for glyph runs.
			if (!this.stalkerMatrix.IsIdentity)
			{
				transform.Children.Add(new MatrixTransform(this.stalkerMatrix));
			}

			if (pathGeometry.Transform != null)
			{
				transform.Children.Add(pathGeometry.Transform);
			}

			if (!transform.Value.IsIdentity)
			{
				path.Transform(transform.Value.ToGdipMatrix());
			}

			// The stroke is drawn only when the pen has a brush. Because it is drawn before the
			// fill, the fill covers the inner half of a wide stroke.
			if (geometryDrawing.Pen != null)
			{
				if (geometryDrawing.Pen.Brush != null)
				{
					graphics.DrawPath(geometryDrawing.Pen.ToGdiPlus(), path);
				}
			}

			if (geometryDrawing.Brush != null)
			{
				graphics.FillPath(geometryDrawing.Brush.ToGdiPlus(path), path);
			}
		}

		private void DrawImage(Graphics graphics, ImageDrawing imageDrawing, Transform transform)
		{
			// TransformBounds returns an axis-aligned box, so a rotated or skewed image is
			// stretched into that box instead.
			var transformedBounds = transform.TransformBounds(imageDrawing.Bounds);
			using (var image = ((BitmapSource) imageDrawing.ImageSource).ToGdiPlus())
			{
				graphics.DrawImage(image, (float) transformedBounds.Location.X, (float) transformedBounds.Location.Y,
					(float) transformedBounds.Width, (float) transformedBounds.Height);
			}
		}
	}
}
