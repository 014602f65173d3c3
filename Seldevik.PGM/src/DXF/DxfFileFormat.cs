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
}
