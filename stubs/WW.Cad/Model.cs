// Stand-in for the model part of the outside CAD library (WW.Cad), which no registry serves here.
// Only the members the project calls; written from the project's callers.
using System.Collections.Generic;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;

namespace WW.Cad.Model
{
	public enum DxfVersion
	{
		AutoCad2007
	}

	/// <summary>Values are the DXF $INSUNITS codes.</summary>
	public enum DrawingUnits
	{
		Inches = 1,
		Millimeters = 4
	}

	public class DxfHeader
	{
		public DrawingUnits InsUnits { get; set; }
	}

	public class DxfEntityCollection : List<DxfEntity>
	{
	}

	public class DxfBlockCollection : List<DxfBlock>
	{
	}

	public class DxfModel
	{
		public DxfModel(DxfVersion version)
		{
			Header = new DxfHeader();
			Entities = new DxfEntityCollection();
			Blocks = new DxfBlockCollection();
		}

		public DxfHeader Header { get; private set; }

		public DxfEntityCollection Entities { get; private set; }

		public DxfBlockCollection Blocks { get; private set; }
	}
}

namespace WW.Cad.Model.Tables
{
	public class DxfBlock
	{
		public DxfBlock(string name)
		{
			Name = name;
			Entities = new DxfEntityCollection();
		}

		public string Name { get; private set; }

		public DxfEntityCollection Entities { get; private set; }
	}
}
