/*
 * Holds one plotted path: four flags, a text form of its coordinates and a list of its straight
 * lines. Each settable property stores a new value and raises a change notification named after
 * itself, but does nothing when the value is unchanged.
 */
using System.Collections.Generic;

namespace Seldevik.Plotting;
public class PlottingPath : PlottingShape
{
	private bool isView;

	private bool isSewLine;

	private bool isSeamLine;

	private bool isVertical;

	private string pathData;

	private bool localClosed;

	/// <summary>
	/// The list instance never changes; callers edit its contents through Points, and such edits
	/// raise no notification.
	/// </summary>
	private readonly List<Line> points = new List<Line>();

	public bool IsView
	{
		get
		{
			return isView;
		}
		set
		{
			// Comparing first means assigning the current value again raises no event.
			if (isView != value)
			{
				isView = value;
				RaisePropertyChanged("IsView");
			}
		}
	}

	public bool IsSewLine
	{
		get
		{
			return isSewLine;
		}
		set
		{
			if (isSewLine != value)
			{
				isSewLine = value;
				RaisePropertyChanged("IsSewLine");
			}
		}
	}

	public bool IsSeamLine
	{
		get
		{
			return isSeamLine;
		}
		set
		{
			if (isSeamLine != value)
			{
				isSeamLine = value;
				RaisePropertyChanged("IsSeamLine");
			}
		}
	}

	public bool IsVertical
	{
		get
		{
			return isVertical;
		}
		set
		{
			if (isVertical != value)
			{
				isVertical = value;
				RaisePropertyChanged("IsVertical");
			}
		}
	}

	/// <summary>
	/// Coordinates of the path as text, appended to by its builders.
	/// </summary>
	public string PathData
	{
		get
		{
			return pathData;
		}
		set
		{
			if (pathData != value)
			{
				pathData = value;
				RaisePropertyChanged("PathData");
			}
		}
	}

	public bool LocalClosed
	{
		get
		{
			return localClosed;
		}
		set
		{
			if (localClosed != value)
			{
				localClosed = value;
				RaisePropertyChanged("LocalClosed");
			}
		}
	}

	/// <summary>
	/// Straight lines of the path, given by their end points.
	/// </summary>
	public List<Line> Points => points;

	public PlottingPath()
	{
		// Any nonzero result of IntConstants.Get(4) starts the path visible, and zero starts it
		// hidden. Setting the field directly skips the setter, so no notification is raised here.
		isView = IntConstants.Get(4) != 0;
	}
}
