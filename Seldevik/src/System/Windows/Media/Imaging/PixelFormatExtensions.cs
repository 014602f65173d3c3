/*
 * Rounds a format's bit count up to whole bytes: 24 bits gives 3, and 1 bit gives 1.
 */
using System.Windows.Media;
using Seldevik;

namespace System.Windows.Media.Imaging
{
	public static class PixelFormatExtensions
	{
		public static int GetBytesPerPixel(this PixelFormat format)
		{
			return (format.BitsPerPixel + 7) / 8;
		}
	}
}
