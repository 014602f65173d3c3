/*
 * Works with WPF BitmapSource images. It computes a row stride padded to 4 bytes and the buffer
 * size from it, copies pixels into a GDI+ 32-bit ARGB Bitmap, and encodes an image to a file
 * chosen by extension or to a PNG byte array. The stride relies on
 * PixelFormatExtensions.GetBytesPerPixel. Each encoder wraps the source in a single BitmapFrame.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Seldevik;

namespace System.Windows.Media.Imaging
{
	public static class BitmapSourceExtensions
	{
		public static int GetPixelStride(this BitmapSource bitmap)
		{
			// Rows are padded up to a multiple of 4 bytes: 10 pixels at 3 bytes is 30, and (30 +
			// 3) / 4 * 4 = 32.
			return (bitmap.PixelWidth * bitmap.Format.GetBytesPerPixel() + 3) / 4 * 4;
		}

		public static long GetPixelMemorySize(this BitmapSource bitmap)
		{
			// Stride times height, for example 32 bytes × 20 rows = 640 bytes.
			return (long)(bitmap.GetPixelStride() * bitmap.PixelHeight);
		}

		public static Bitmap ToGdiPlus(this BitmapSource bitmapSource)
		{
			Bitmap bitmap = new Bitmap(bitmapSource.PixelWidth, bitmapSource.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			bitmap.SetResolution((float)bitmapSource.DpiX, (float)bitmapSource.DpiY);
			// Locking in the same 32bpp ARGB format exposes a writable buffer at Scan0, laid out
			// with GDI+'s own stride.
			BitmapData rectangleData = bitmap.LockBits(new Rectangle(System.Drawing.Point.Empty, bitmap.Size), ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
			// Int32Rect.Empty copies the whole source into a buffer of height × stride bytes. The
			// bytes are copied as-is, so the source should already be 32 bits per pixel for the
			// layout to match.
			bitmapSource.CopyPixels(Int32Rect.Empty, rectangleData.Scan0, rectangleData.Height * rectangleData.Stride, rectangleData.Stride);
			// Unlocking commits the written pixels. The caller owns the returned Bitmap and must
			// dispose it.
			bitmap.UnlockBits(rectangleData);
			return bitmap;
		}

		public static void Save(this BitmapSource bitmap, string fileName)
		{
			// Lowering the extension makes the match case-insensitive, so ".PNG" and ".png" behave
			// the same.
			string lower = IO.Path.GetExtension(fileName).ToLower();
			if (lower == ".jpg" || lower == ".jpeg")
			{
				// File.Create overwrites any existing file, and the finally block closes the
				// stream even if encoding throws. The same pattern repeats for each format below.
				FileStream fileStream = IO.File.Create(fileName);
				try
				{
					new JpegBitmapEncoder
					{
						Frames = 
						{
							BitmapFrame.Create(bitmap)
						}
					}.Save(fileStream);
				}
				finally
				{
					if (fileStream != null)
					{
						fileStream.Dispose();
					}
				}
				return;
			}
			if (lower == ".png")
			{
				FileStream fileStream2 = IO.File.Create(fileName);
				try
				{
					new PngBitmapEncoder
					{
						Frames = 
						{
							BitmapFrame.Create(bitmap)
						}
					}.Save(fileStream2);
				}
				finally
				{
					if (fileStream2 != null)
					{
						fileStream2.Dispose();
					}
				}
				return;
			}
			if (lower == ".bmp")
			{
				FileStream fileStream3 = IO.File.Create(fileName);
				try
				{
					new BmpBitmapEncoder
					{
						Frames = 
						{
							BitmapFrame.Create(bitmap)
						}
					}.Save(fileStream3);
				}
				finally
				{
					if (fileStream3 != null)
					{
						fileStream3.Dispose();
					}
				}
				return;
			}
			if (lower == ".tif" || lower == ".tiff")
			{
				FileStream fileStream4 = IO.File.Create(fileName);
				try
				{
					new TiffBitmapEncoder
					{
						Frames = 
						{
							BitmapFrame.Create(bitmap)
						}
					}.Save(fileStream4);
				}
				finally
				{
					if (fileStream4 != null)
					{
						fileStream4.Dispose();
					}
				}
				return;
			}
			// Any other extension, including none, throws with a localized message, and no file is
			// created.
			throw new ApplicationException(LocalizationProvider.GetLocalizedValue<string>("ApplicationTexts", "UnknownImageFormat"));
		}

		public static Byte[] ToByteArray(this BitmapSource bitmapSource)
		{
			// ToByteArray always encodes as PNG, whatever format the source came from.
			PngBitmapEncoder pngBitmapEncoder = new PngBitmapEncoder();
			pngBitmapEncoder.Frames.Add(BitmapFrame.Create(bitmapSource));
			MemoryStream memoryStream = new MemoryStream();
			Byte[] result;
			try
			{
				pngBitmapEncoder.Save(memoryStream);
				// ToArray copies the encoded bytes out before the stream is disposed.
				result = memoryStream.ToArray();
			}
			finally
			{
                if (memoryStream != null)
                {
                    memoryStream.Dispose();
                }
			}
			return result;
		}
	}
}
