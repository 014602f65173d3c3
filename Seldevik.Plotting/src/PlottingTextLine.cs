/*
 * Pairs a rectangle with a geometry group, both starting empty; each setter assigns only when the
 * new value differs from the stored one.
 */
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Plotting
{
	public class PlottingTextLine
	{
		private Rect bounds;
		private GeometryGroup textGeometry;
		public PlottingTextLine()
		{
			bounds = new System.Windows.Rect();
			textGeometry = new GeometryGroup();
		}
		public Rect Bounds
		{
			get { return bounds; }
			set
			{
				if (bounds != value)
					bounds = value;
			}
		}
		public GeometryGroup TextGeometry
		{
			get { return textGeometry; }
			set
			{
				if (textGeometry != value)
					textGeometry = value;
			}
		}
	}
}
