using System.Drawing.Imaging;
using Seldevik.PGM.Models;

namespace Seldevik.Addins
{
	/// <summary>
	/// A file type that builds a pattern design from a file, with an optional grading rule file.
	/// </summary>
	public interface ICreatePatternDesign
	{
		PatternDesign Create(string fileName, string ruleFileName);
	}

	/// <summary>
	/// A file type that builds a pattern design from a drawing together with its rule file.
	/// </summary>
	public interface ICreateRulPatternDesign
	{
		PatternDesign Create(string fileName, string ruleFileName);
	}

	public interface IReader<T>
	{
		T Read(string fileName);
	}

	public interface IScaleableReader
	{
		Metafile Read(string fileName, float scale);
	}
}
