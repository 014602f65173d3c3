/*
 * Loads an image file from disk into a WPF BitmapSource and exposes it as a file-reader plugin
 * through both the generic and non-generic reader interfaces.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Media.Imaging;

namespace Seldevik.Addins
{
	[Export(typeof(IPlugin))]
	[Export(typeof(IFileReader))]
	[FileReaderMetadata(OutputType = typeof(BitmapSource), InputDescription = "Bitmap", InputExtensions = new[] { ".png", ".jpg", ".jpeg", ".jif", ".jpe", ".bmp", ".gif" })]
	public class BitmapSourceReader : IPlugin, IFileReader, IFileReader<BitmapSource>
	{
		// Both explicit interface members forward to the public Read, so every entry point decodes
		// the file the same way.
		BitmapSource IFileReader<BitmapSource>.Read(string fileName) => this.Read(fileName);
		object IFileReader.Read(string fileName) => this.Read(fileName);

		public BitmapSource Read(string fileName)
		{
			var bmpImg = new BitmapImage();
			bmpImg.BeginInit();
			// OnLoad makes the whole image load during EndInit, so the returned bitmap no longer
			// needs the file afterward.
			bmpImg.CacheOption = BitmapCacheOption.OnLoad;
			// The Uri constructor needs an absolute path here; a relative name like "a.png" throws
			// UriFormatException.
			bmpImg.UriSource = new Uri(fileName);
			bmpImg.EndInit();
			return bmpImg;
		}
	}
}
