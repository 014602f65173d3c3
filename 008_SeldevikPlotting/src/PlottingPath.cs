namespace Seldevik.Plotting;
public class PlottingPath : PlottingShape
{
	private bool isView;

	private bool isSewLine;

	private bool isSeamLine;

	public bool IsView
	{
		get
		{
			return isView;
		}
		set
		{
			// Set only on a real change, so assigning the current value raises no notice.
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

	public PlottingPath()
	{
		// The initial visibility comes from IntConstants.Get(4); any nonzero value starts the path
		// shown, and no change notice is raised here.
		isView = IntConstants.Get(4) != 0;
	}
}
