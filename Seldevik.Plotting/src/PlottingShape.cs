/*
 * Abstract base for a drawable plotting element, holding its id, colour value, stroke width,
 * geometry, path type, plot-out flag and reference id. Each setter stores the new value and raises
 * a change notification only when the value differs, so assigning the same value again is silent.
 */
using System.Windows;
using Seldevik.ComponentModel;
using System.Windows.Media;

namespace Seldevik.Plotting
{
	public abstract class PlottingShape : ObservableObject
	{
		private int _Id;
		private int _Color;
		/// <summary>
		/// Width starts at 1 and Geometry at Geometry.Empty, so a new shape has a stroke width and
		/// a non-null geometry before anything is assigned.
		/// </summary>
		private double _Width = 1;
		private Geometry _Geometry = Geometry.Empty;
		private PathType _PlottingPathType;
		private bool _IsPlotOut;
		private int _RefID;

		public PlottingShape()
		{
		}
		public int Id
		{
			get
			{
				return _Id;
			}
			set
			{
				if (_Id != value)
				{
					_Id = value;
					this.RaisePropertyChanged(() => this.Id);
				}
			}
		}
		public int Color
		{
			get
			{
				return _Color;
			}
			set
			{
				if (_Color != value)
				{
					_Color = value;
					this.RaisePropertyChanged(() => this.Color);
				}
			}
		}

		public double Width
		{
			get
			{
				return _Width;
			}
			set
			{
				if (_Width != value)
				{
					_Width = value;
					this.RaisePropertyChanged(() => this.Width);
				}
			}
		}

		public Geometry Geometry
		{
			get
			{
				return _Geometry;
			}
			set
			{
				// Only replacing the whole geometry raises a notification here. Edits made inside
				// the current geometry do not.
				if (_Geometry != value)
				{
					_Geometry = value;
					this.RaisePropertyChanged(() => this.Geometry);
				}
			}
		}

		public PathType PlottingPathType
		{
			get
			{
				return _PlottingPathType;
			}
			set
			{
				if (_PlottingPathType != value)
				{
					_PlottingPathType = value;
					this.RaisePropertyChanged(() => this.PlottingPathType);
				}
			}
		}

		public bool IsPlotOut
		{
			get
			{
				return _IsPlotOut;
			}
			set
			{
				if (_IsPlotOut != value)
				{

					_IsPlotOut = value;
					this.RaisePropertyChanged(() => this.IsPlotOut);
				}
			}

		}
		public int RefID
		{
			get
			{
				return _RefID;
			}
			set
			{
				if (_RefID != value)
				{
					_RefID = value;
					this.RaisePropertyChanged(() => this.RefID);
				}
			}
		}
	}
}
