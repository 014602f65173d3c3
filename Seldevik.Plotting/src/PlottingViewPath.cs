/*
 * Adds a path geometry and a stream geometry to PlottingPath, each starting empty; a property
 * change notice is raised only when a different reference is assigned, so reassigning the same
 * object stays silent.
 */
using System.Windows.Media;

namespace Seldevik.Plotting
{
	public class PlottingViewPath : PlottingPath
	{
		private PathGeometry geometry;
		private StreamGeometry geo;
		public PlottingViewPath()
		{
			Geometry = new PathGeometry();
			Geo = new StreamGeometry();
		}
		public PathGeometry Geometry
		{
			get { return geometry; }
			set
			{
				if (geometry != value)
				{
					geometry = value;
					RaisePropertyChanged("Geometry");
				}
			}
		}
		public StreamGeometry Geo
		{
			get { return geo; }
			set
			{
				if (geo != value)
				{
					geo = value;
					RaisePropertyChanged("Geo");
				}
			}
		}
	}
}
