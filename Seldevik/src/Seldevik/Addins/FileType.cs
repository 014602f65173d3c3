/*
 * Base for format descriptions: subclasses fill description, extensions and content types in their
 * constructors, while Name stays publicly settable.
 */
namespace Seldevik.Addins
{
	public abstract class FileType
	{
		private string name;
		private string description;
		private string[] extensions;
		private string[] contentTypes;

		public string Name
		{
			get => this.name;
			// Unlike the other properties, Name can be assigned by any caller.
			set => this.name = value;
		}

		/// <summary>
		/// The getters return the stored arrays themselves, not copies.
		/// </summary>
		public string Description { get => this.description; protected set => this.description = value; }
		public string[] Extensions { get => this.extensions; protected set => this.extensions = value; }
		public string[] ContentTypes { get => this.contentTypes; protected set => this.contentTypes = value; }
	}
}
