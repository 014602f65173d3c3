/*
 * Describes the PNG format with one content type and extension.
 */
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
	[Export(typeof(FileType))]
	public class PngFileType : FileType
	{
		public PngFileType()
		{
			this.Description = "PNG image";
			this.ContentTypes = new[] { "image/png" };
			this.Extensions = new[] { ".png" };
		}
	}
}
