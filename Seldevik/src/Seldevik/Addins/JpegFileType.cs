/*
 * Describes the JPEG format with one content type and four extensions.
 */
using System.ComponentModel.Composition;

namespace Seldevik.Addins
{
	[Export(typeof(FileType))]
	public class JpegFileType : FileType
	{
		public JpegFileType()
		{
			this.Description = "JPEG image";
			this.ContentTypes = new[] { "image/jpeg" };
			this.Extensions = new[] { ".jpg", ".jpeg", ".jif", ".jpe" };
		}
	}
}
