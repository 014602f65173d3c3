/*
 * Declares the contracts for reading a file into an object. Plain readers return the whole file,
 * typed or untyped, and paged readers give a page count and read one page by index, alongside the
 * MEF metadata a reader is exported with.
 */
namespace Seldevik
{
	public interface IFileReader
	{
		object Read(string fileName);
	}

	public interface IFileReader<T>
	{
		T Read(string fileName);
	}

	public interface IPagedFileReader
	{
		int GetPageCount(string fileName);
		object Read(string fileName, int pageIndex);
	}

	public interface IPagedFileReader<T>
	{
		int GetPageCount(string fileName);
		T Read(string fileName, int pageIndex);
	}

	/// <summary>
	/// MEF metadata view of <see cref="FileReaderMetadata"/>.
	/// </summary>
	public interface IFileReaderMetadata
	{
		string InputDescription { get; }
		string[] InputExtensions { get; }
		System.Type OutputType { get; }
		bool MayHasPages { get; }
		bool HasPagedObjectConverter { get; }
	}
}
