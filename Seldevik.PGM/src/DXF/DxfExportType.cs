namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Babel's batch export modes: Dxf writes DXF files, Amx writes Yuka PAX files.
	/// </summary>
	public enum DxfExportType
	{
		Dxf,
		Amx,
		ExportPLT
	}
}
