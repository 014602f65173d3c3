using System;
using System.IO;
using Seldevik.PGM.Models;
using Seldevik.PGM.RUL;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// The DXF dialects a reader or writer handles. Babel's save names (Dxf2000, Dxf13, Amx, Astm/ASTM)
	/// and the writers' names (DefaultAutoCad, Pds2006, Aama) both map in DxfWriter.Create.
	/// </summary>
	public enum DxfFileFormat
	{
		DefaultAutoCad,
		Dxf2000,
		Dxf13,
		Aama,
		Astm,
		ASTM,
		Pds2006,
		Amx
	}

	/// <summary>
	/// Babel's batch export modes: Dxf writes DXF files, Amx writes Yuka PAX files.
	/// </summary>
	public enum DxfExportType
	{
		Dxf,
		Amx,
		ExportPLT
	}

	public enum UnitMethod
	{
		mm,
		cm,
		inch,
		feet,
		yard
	}

	public class DxfReaderSettings
	{
		public DxfFileFormat DxfFormat { get; set; }
	}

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
