/*
 * Holds the DXF dialect that a reader is set to handle.
 */
namespace Seldevik.PGM.DXF
{
	public class DxfReaderSettings
	{
		public DxfFileFormat DxfFormat { get; set; }
	}
}
