using System.Windows.Media.Imaging;

namespace Seldevik.Drawing
{
	/// <summary>
	/// Reads single frames of a multi-frame bitmap file.
	/// </summary>
	public interface IBitmapFrameReader
	{
		string[] Extensions { get; }
		int GetFrameCount(string file);
		BitmapSource LoadFrame(string file, int index);
	}
}
