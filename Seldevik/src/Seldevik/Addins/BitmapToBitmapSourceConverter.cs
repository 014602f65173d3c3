/*
 * Turns a System.Drawing Bitmap into a WPF BitmapSource as a converter plugin, with the
 * non-generic entry point delegating to the typed one.
 */
using System.ComponentModel.Composition;
using System.Drawing;

namespace Seldevik.Addins
{
	[Export(typeof(IPlugin))]
	[Export(typeof(IObjectConverter))]
	[ObjectConverterMetadata(InputType = typeof(Bitmap), OutputType = typeof(System.Windows.Media.Imaging.BitmapSource))]
	public class BitmapToBitmapSourceConverter : IPlugin, IObjectConverter, IObjectConverter<Bitmap, System.Windows.Media.Imaging.BitmapSource>
	{
		/// <summary>
		/// The cast throws InvalidCastException when the source is not a Bitmap; a null source
		/// passes the cast and reaches ToBitmapSource.
		/// </summary>
		public object ConvertObject(object source) => ((IObjectConverter<Bitmap, System.Windows.Media.Imaging.BitmapSource>)this).ConvertObject((Bitmap)source);
		System.Windows.Media.Imaging.BitmapSource IObjectConverter<Bitmap, System.Windows.Media.Imaging.BitmapSource>.ConvertObject(Bitmap bitmap) => bitmap.ToBitmapSource();
	}
}
