using System;

namespace Seldevik.Undo
{
	/// <summary>
	/// One undoable step: Execute applies it and returns its inverse.
	/// </summary>
	public interface IMemento
	{
		IMemento Execute();
		bool Merge(IMemento memento);
		Guid Token { get; set; }
	}
}
