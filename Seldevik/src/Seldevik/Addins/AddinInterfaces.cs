using System.IO;
using System.Windows.Media.Imaging;

namespace Seldevik.Addins
{
	/// <summary>
	/// Marker for every add-in exported through MEF.
	/// </summary>
	public interface IPlugin
	{
	}

	/// <summary>
	/// A file type the host offers in its open dialog.
	/// </summary>
	public interface IFileType
	{
		string Name { get; }
		bool IsAvailable { get; }
		string[] Extensions { get; }
	}

	public interface IObjectConverter
	{
		object ConvertObject(object source);
	}

	public interface IObjectConverter<TIn, TOut>
	{
		TOut ConvertObject(TIn source);
	}

	public interface IPagedObjectConverter
	{
		int GetPageCount(object source);
		object ConvertPagedObject(object source, int pageIndex);
	}

	public interface IFileConverter
	{
		void Convert(string sourceFileName, string destinationFileName);
	}

	public interface IPageSource
	{
		int PageCount { get; }
		object GetPage(int pageIndex);
	}

	/// <summary>
	/// MEF metadata view of <see cref="ObjectConverterMetadata"/>.
	/// </summary>
	public interface IObjectConverterMetadata
	{
		System.Type InputType { get; }
		System.Type OutputType { get; }
		bool MayHasPages { get; }
	}

	/// <summary>
	/// MEF metadata view of <see cref="FileConverterMetadata"/>.
	/// </summary>
	public interface IFileConverterMetadata
	{
		string InputDescription { get; }
		string[] InputExtensions { get; }
		string OutputDescription { get; }
		string[] OutputExtensions { get; }
	}

	public interface IThumbnailHandler
	{
		BitmapSource GetThumbnailImage(Stream stream, int size);
	}

	public interface IFileThumbnailHandler
	{
		BitmapSource GetThumbnailImage(string fileName, int size);
	}
}
