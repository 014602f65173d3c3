namespace Seldevik.PGM.Models
{
	/// <summary>
	/// Keys of Seldevik.PGM.Properties.Resources used by the localized attributes.
	/// </summary>
	public enum Uid
	{
		FileAttribute,
		Description_Owner,
		Owner
	}
}
