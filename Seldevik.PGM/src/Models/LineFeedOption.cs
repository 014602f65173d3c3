namespace Seldevik.PGM.Models
{
	/// <summary>
	/// Which points a reader takes when it builds a model.
	/// </summary>
	public enum LineFeedOption
	{
		ALL
	}
}
