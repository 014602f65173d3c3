/*
 * Length units; their names are the strings kept as a design's Units.
 */
namespace Seldevik.PGM.DXF
{
	public enum UnitMethod
	{
		mm,
		cm,
		inch,
		feet,
		yard
	}
}
