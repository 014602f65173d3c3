using Seldevik.PGM.Models;
using Seldevik.PGM.RUL;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Hands reading on to another reader, so a subclass can work on the design it reads.
	/// </summary>
	public class DxfReaderDecorator : DxfReader
	{
		private readonly DxfReader decorated;

		public DxfReaderDecorator(DxfReader decorated)
		{
			this.decorated = decorated;
		}

		protected override PatternDesign ReadDesign(string fileName, string ruleFileName)
		{
			return decorated.ReadDesignOf(fileName, ruleFileName);
		}

		protected internal override void Grade(PatternDesign design, RULModel model, RULReader rulReader)
		{
			decorated.Grade(design, model, rulReader);
		}
	}
}
