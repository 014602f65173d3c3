/*
 * Describes one piece laid out on the plotting sheet: its position, its rotation and the flags
 * used while arranging and plotting it. Changing Piece, Location or Angle drops the cached Bounds
 * through UpdateBounds. The next read of Bounds then recomputes the rotated and moved rectangle
 * from the piece's own bounds. Setting IsPlotOut also pushes the value into every path of the
 * current piece.
 */
using System.Windows;
using Seldevik.ComponentModel;
using System.Windows.Media;

namespace Seldevik.Plotting
{
	public class PlottingPlacement : ObservableObject
	{
		private bool _IsPlotOut, _IsSelected, _IsMoving, _IsOutOfPage;
		private PlottingPiece _Piece;
		private Point _Location;
		private double _Angle;
		private Rect? _Bounds;
		private bool _IsOverlapping;
		private bool _IsPageIndex = false;

		#region constructors
		/// <summary>
		/// Starts in the moving state. Bounds stays uncached until it is first read, so none of
		/// these setters raises a Bounds change.
		/// </summary>
		public PlottingPlacement()
		{
			IsMoving = true;
			Piece = new PlottingPiece();
			IsOverlapping = false;
			Location = new Point();
			IsOutOfPage = false;
			Angle = 0;

		}
		/// <summary>
		/// Takes over only the piece, location, angle and page flag. The selection, moving,
		/// overlap, plot-out and page-index flags keep their defaults.
		/// </summary>
		public PlottingPlacement(PlottingPlacement placement)
		{
			Piece = placement._Piece;
			Location = placement.Location;
			Angle = placement._Angle;
			IsOutOfPage = placement.IsOutOfPage;
		}
		#endregion

		#region properties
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

					// Uses the piece assigned at the time of the change, so the paths of a piece
					// assigned later keep their own values.
					foreach (PlottingPath path in Piece.Pathes)
						path.IsPlotOut = value;

					this.RaisePropertyChanged(() => this.IsPlotOut);
				}
			}

		}

		public bool IsSelected
		{
			get
			{
				return _IsSelected;
			}
			set
			{
				if (_IsSelected != value)
				{
					_IsSelected = value;
					this.RaisePropertyChanged(() => this.IsSelected);
				}
			}

		}
		public bool IsMoving
		{
			get
			{
				return _IsMoving;
			}
			set
			{
				if (_IsMoving != value)
				{
					_IsMoving = value;
					this.RaisePropertyChanged(() => this.IsMoving);
				}
			}

		}
		public bool IsOutOfPage
		{
			get
			{
				return _IsOutOfPage;
			}
			set
			{
				if (_IsOutOfPage != value)
				{
					_IsOutOfPage = value;
					this.RaisePropertyChanged(() => this.IsOutOfPage);
				}
			}

		}

		public PlottingPiece Piece
		{
			get
			{
				return _Piece;
			}
			set
			{
				if (_Piece != value)
				{
					_Piece = value;
					this.RaisePropertyChanged(() => this.Piece);
					UpdateBounds();
				}
			}
		}
		public Point Location
		{
			get { return _Location; }
			set
			{
				if (_Location != value)
				{
					_Location = value;
					this.RaisePropertyChanged(() => this.Location);
					UpdateBounds();
				}
			}
		}
		public double Angle
		{
			get { return _Angle; }
			set
			{
				if (_Angle != value)
				{
					_Angle = value;
					this.RaisePropertyChanged(() => this.Angle);
					UpdateBounds();
				}
			}
		}
		public Rect Bounds
		{
			get
			{
				// Rotation is applied before translation, so the piece turns about its own origin
				// and is then moved to Location, as HPGLBuilder plots it.
				if (!_Bounds.HasValue)
				{
					// Worked example: piece bounds (0,0,10,2) with Angle 90 rotate to (-2,0,2,10),
					// and Location (5,5) then moves them to (3,5,2,10). The result stays cached in
					// _Bounds until UpdateBounds clears it.
					var transform = Piece.Bounds;
					TransformGroup tg = new TransformGroup();
					tg.Children.Add(new RotateTransform(Angle));
					tg.Children.Add(new TranslateTransform(this.Location.X, this.Location.Y));

					_Bounds = tg.TransformBounds(transform);
				}
				return _Bounds.Value;
			}
		}

		void UpdateBounds()
		{
			// Raises a Bounds change only when a cached value is dropped, because an uncached
			// Bounds is recomputed on its next read anyway.
			if (_Bounds != null)
			{
				_Bounds = null;
				RaisePropertyChanged(() => Bounds);
			}
		}
		public bool IsOverlapping
		{
			get
			{
				return _IsOverlapping;
			}
			set
			{
				if (_IsOverlapping != value)
				{
					_IsOverlapping = value;
					this.RaisePropertyChanged(() => this.IsOverlapping);
				}
			}

		}

		public bool IsPageIndex
		{
			get
			{
				return _IsPageIndex;
			}
			set
			{
				// Unlike the other setters, this one raises no change notification.
				_IsPageIndex = value;
			}
		}
		#endregion
	}
}
