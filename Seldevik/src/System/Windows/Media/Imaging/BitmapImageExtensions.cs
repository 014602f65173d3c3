/*
 * Loads a BitmapImage from a URI or a stream and returns the same instance. Both methods set the
 * source and cache option between BeginInit and EndInit, because source properties can only be set
 * inside that bracket.
 */
using System;
using System.Windows.Media.Imaging;
using Seldevik;

namespace System.Windows.Media.Imaging
{
	public static class BitmapImageExtensions
	{
		public static BitmapImage Load(this BitmapImage bitmapImage, Uri uri)
		{
			bitmapImage.BeginInit();
			bitmapImage.UriSource = uri;
			// OnLoad decodes the whole image at EndInit, so the image does not depend on the
			// source after loading.
			bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
			bitmapImage.EndInit();
			return bitmapImage;
		}

		public static BitmapImage Load(this BitmapImage bitmapImage, IO.Stream stream, BitmapCacheOption cacheOption = BitmapCacheOption.None)
		{
			bitmapImage.BeginInit();
			bitmapImage.StreamSource = stream;
			// With the default None, the caller should keep the stream open while the image is in
			// use.
			bitmapImage.CacheOption = cacheOption;
			bitmapImage.EndInit();
			return bitmapImage;
		}
	}
}
