/*
 * Base for token-driven DXF readers: a subclass sets tokenizer, then steps with MoveNext and reads
 * CurrentPair.
 */
namespace Seldevik.PGM.DXF
{
	public abstract class PatternDxfTextReader : DxfReader
	{
		protected DxfTokenizer tokenizer;
		protected bool MoveNext()
		{
			if (tokenizer.MoveNext())
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		internal CodeValuePair CurrentPair
		{
			get
			{
				return tokenizer.Current;
			}
		}
	}
}
