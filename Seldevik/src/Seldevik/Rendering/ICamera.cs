using System;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Rendering
{
	/// <summary>
	/// Maps the world onto the view.
	/// </summary>
	public interface ICamera
	{
		Transform GetTransform(Size viewSize, Rect worldRect);
		event EventHandler Changed;
		bool CanPan();
		void Pan(Point view, Point world);
		void ZoomIn();
		void ZoomOut();
		void Meet();
	}
}
