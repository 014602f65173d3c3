/*
 * Pairs an integer pen number with a WPF Geometry; both setters are plain, so bindings get no
 * change notification.
 */
using System.Windows;
using System.Windows.Media;
using Seldevik.ComponentModel;

namespace Seldevik.Plotting.HPGL
{
	public class HPGLPath : ObservableObject
	{
		public int Pen
		{
            get => this.pen;
            set => this.pen = value;
        }

		public Geometry Geometry
		{
            get => this.geometry;
            set => this.geometry = value;
        }

		private int pen;
		private Geometry geometry;
	}
}
