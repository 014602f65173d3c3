/*
 * Describes the BMP format with its two content types and one extension for composition.
 */
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
	[Export(typeof(FileType))]
	public class BmpFileType : FileType
	{
		public BmpFileType()
		{
			this.Description = "Bitmap image";
			this.ContentTypes = new[]{ "image/bmp", "image/x-ms-bmp" };
			this.Extensions = new[]{ ".bmp" };
		}
	}
}
