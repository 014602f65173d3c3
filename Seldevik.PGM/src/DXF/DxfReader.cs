using System;
using System.IO;
using Seldevik.PGM.Models;
using Seldevik.PGM.RUL;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Reads a pattern design from a DXF file; the rule file named with it (Babel passes the companion
	/// file it finds beside the drawing) grades the design.
	/// </summary>
	public abstract class DxfReader
	{
		private DxfReaderSettings settings;

		/// <summary>
		/// Maps the classified format to its reader: AutoCAD drawings to the model reader, TIIP (Pds2006,
		/// Amx) to the TIIP reader, and AAMA/ASTM to the AAMA reader, whose designs are post-processed.
		/// </summary>
		public static DxfReader Create(DxfReaderSettings settings)
		{
			if (settings == null)
				throw new ArgumentNullException();

			DxfReader reader;
			switch (settings.DxfFormat)
			{
				case DxfFileFormat.DefaultAutoCad:
				case DxfFileFormat.Dxf2000:
				case DxfFileFormat.Dxf13:
					reader = new PatternDxfModelReader();
					break;
				case DxfFileFormat.Pds2006:
				case DxfFileFormat.Amx:
					reader = new PatternTiipReader();
					break;
				default:
					reader = new PatternDesignReaderDecorator(new PatternAamaReader());
					break;
			}
			reader.settings = settings;
			return reader;
		}

		public PatternDesign Read(string fileName, string ruleFileName)
		{
			PatternDesign design = ReadDesign(fileName, ruleFileName);

			if (design != null && settings != null)
				design.Format = settings.DxfFormat.ToString();

			if (!string.IsNullOrEmpty(ruleFileName))
			{
				using (RULReader rulReader = new RULReader(File.OpenRead(ruleFileName)))
				{
					RULModel model = rulReader.ReadModelCR();
					Grade(design, model, rulReader);
				}
			}
			return design;
		}

		protected abstract PatternDesign ReadDesign(string fileName, string ruleFileName);

		internal PatternDesign ReadDesignOf(string fileName, string ruleFileName)
		{
			return ReadDesign(fileName, ruleFileName);
		}

		/// <summary>
		/// Applies the rule table: by default every master-size piece is copied into each size.
		/// </summary>
		protected internal virtual void Grade(PatternDesign design, RULModel model, RULReader rulReader)
		{
			rulReader.Read(design, model);
		}
	}
}
