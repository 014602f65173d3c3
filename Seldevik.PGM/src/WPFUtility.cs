using System.Drawing.Imaging;
using System.IO;
using Seldevik.Windows.Media;

namespace Seldevik.PGM
{
	public static class WPFUtility
	{
		/// <summary>
		/// Renders a WPF drawing into a GDI+ metafile (through WmfWriter and a temporary file).
		/// </summary>
		public static Metafile Drawing2Metafile(System.Windows.Media.Drawing drawing)
		{
			string fileName = Path.GetTempFileName();
			try
			{
				new WmfWriter().DrawWmf(fileName, drawing);
				// The metafile reads from the stream for its whole life, so the stream stays open.
				return new Metafile(new MemoryStream(File.ReadAllBytes(fileName)));
			}
			finally
			{
				File.Delete(fileName);
			}
		}
	}
}
