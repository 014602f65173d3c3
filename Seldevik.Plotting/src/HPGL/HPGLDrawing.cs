using System.Collections.ObjectModel;

namespace Seldevik.Plotting.HPGL
{
	/// <summary>
	/// The pages read from one or more plotter files, in the order the files were given.
	/// </summary>
	public class HPGLDrawing
	{
		public ObservableCollection<HPGLPage> Pages { get; } = new ObservableCollection<HPGLPage>();
	}
}
