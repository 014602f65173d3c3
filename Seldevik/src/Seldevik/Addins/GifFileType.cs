/*
 * Describes the GIF format with one content type and extension.
 */
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
	[Export(typeof(FileType))]
	public class GifFileType : FileType
	{
		public GifFileType()
		{
			this.Description = "GIF image";
			this.ContentTypes = new[]{ "image/gif" };
			this.Extensions = new[]{ ".gif" };
		}
	}
}
