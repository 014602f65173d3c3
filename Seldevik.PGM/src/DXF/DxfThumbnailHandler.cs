/*
 * Makes a thumbnail bitmap of a file read by DxfBitmapSourceReader into a vector drawing image.
 * The image is scaled so that its shorter side spans size pixels and placed in a drawing group.
 * The group is drawn into a visual, which is rendered into a bitmap, and a frame of that bitmap is
 * returned.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Seldevik.Addins;

namespace Seldevik.PGM.DXF
{
	public class DxfThumbnailHandler : IFileThumbnailHandler
	{
		/// <summary>
		/// size is the pixel length that the shorter side of the image is scaled to.
		/// </summary>
		public System.Windows.Media.Imaging.BitmapSource GetThumbnailImage(string fileName, int size)
		{
			IFileReader<System.Windows.Media.DrawingImage> drawingImageReader = default(IFileReader<System.Windows.Media.DrawingImage>);
			System.Windows.Media.DrawingGroup drawGroup = default(System.Windows.Media.DrawingGroup);
			drawGroup = new System.Windows.Media.DrawingGroup();
			int imageHeight = default(int);
			int imageWidth = default(int);
			double scaling = default(double);
			scaling = 0;
			System.Windows.Media.DrawingContext drawContext = default(System.Windows.Media.DrawingContext);
			System.Windows.Media.Imaging.RenderTargetBitmap rtb = default(System.Windows.Media.Imaging.RenderTargetBitmap);
			System.Windows.Media.Imaging.BitmapFrame bitmapFrame = default(System.Windows.Media.Imaging.BitmapFrame);
			bool isWidthBigger = default(bool);
			bool widthIsBigger = default(bool);
			System.Windows.Media.Imaging.BitmapSource bitmapSource = default(System.Windows.Media.Imaging.BitmapSource);
			imageWidth = imageHeight = 28;
			drawingImageReader = new DxfBitmapSourceReader();
			System.Windows.Media.DrawingImage drawingImage = default(System.Windows.Media.DrawingImage);
			drawingImage = drawingImageReader.Read(fileName);
			// For a landscape or square image the height sets the scale, and otherwise the width
			// does, so the shorter side always maps to size pixels.
			isWidthBigger = drawingImage.Width >= drawingImage.Height == true;
			if (!isWidthBigger)
			{
				scaling = drawingImage.Width / size;
				imageHeight = Convert.ToInt32(Math.Truncate(drawingImage.Width / scaling));
			}
			else
			{
				scaling = drawingImage.Height / size;
				imageHeight = Convert.ToInt32(Math.Truncate(drawingImage.Height / scaling));
			}
			// Both sides are divided by the same factor, which keeps the aspect ratio. A 200 by
			// 100 image with size 50 gives scaling 2 and a 100 by 50 bitmap, and fractional pixels
			// are truncated.
			imageWidth = Convert.ToInt32(Math.Truncate(drawingImage.Width / scaling));
			imageHeight = Convert.ToInt32(Math.Truncate(drawingImage.Height / scaling));
			widthIsBigger = drawingImage.Width >= drawingImage.Height == true;
			// The drawing is added to the group whatever its orientation.
			drawGroup.Children.Add(new System.Windows.Media.ImageDrawing(drawingImage, new Rect(0.0d, 0.0d, imageWidth, imageHeight)));
			System.Windows.Media.DrawingVisual drawingVisual = default(System.Windows.Media.DrawingVisual);
			drawingVisual = new System.Windows.Media.DrawingVisual();
			// Renders at the WPF default of 96 dpi, so the pixel dimensions equal
			// the computed width and height.
			rtb = new System.Windows.Media.Imaging.RenderTargetBitmap(imageWidth, imageHeight, 96.0d, 96.0d, System.Windows.Media.PixelFormats.Pbgra32);
			bitmapFrame = System.Windows.Media.Imaging.BitmapFrame.Create(rtb);
			// The group is drawn through the visual's drawing context, which must be closed before
			// the visual is rendered into rtb, or its content is not committed.
			drawContext = drawingVisual.RenderOpen();
			drawContext.DrawDrawing(drawGroup);
			drawContext.Close();
			rtb.Render(drawingVisual);
			bitmapSource = bitmapFrame;
			return bitmapSource;
		}
	}
}
