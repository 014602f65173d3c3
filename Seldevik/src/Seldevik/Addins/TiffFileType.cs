/*
 * Describes the TIFF format with two content types and two extensions.
 */
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
	[Export(typeof(FileType))]
	public class TiffFileType : FileType
	{
		public TiffFileType()
		{
			this.Description = "TIFF image";
			this.ContentTypes = new[] { "image/tiff", "image/x-tiff" };
			this.Extensions = new[] { ".tif", ".tiff" };
		}
	}
}
