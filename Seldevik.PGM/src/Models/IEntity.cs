/*
 * A pattern model entity that gives the owner holding it.
 */
namespace Seldevik.PGM.Models
{
	public interface IEntity
	{
		IEntityOwner Owner { get; }
	}
}
