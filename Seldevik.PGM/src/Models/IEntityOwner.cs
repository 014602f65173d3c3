/*
 * A marker for model objects that own entities; it declares no members.
 */
namespace Seldevik.PGM.Models
{
	public interface IEntityOwner
	{
	}
}
