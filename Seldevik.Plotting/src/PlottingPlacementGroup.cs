/*
 * Holds a set of placements that move and turn together, along with the group's location, angle,
 * centre and the rectangle that encloses its members. GroupBounds does not follow the placements
 * by itself. UpdateBounds must be called after placements are added, removed or moved, and it
 * rebuilds the rectangle from each placement's Bounds. Setting GroupBounds also sets Center from
 * the new rectangle.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Seldevik.ComponentModel;

namespace Seldevik.Plotting
{
	public class PlottingPlacementGroup : ObservableObject
	{
		private bool _IsMoving;
		private Point _Location;
		private Point _Center;
		private double _CadViewAngle;
		private double _Angle;
		private Rect _GroupBounds;
		private ObservableCollection<PlottingPlacement> _Placements;

		#region constructors
		public PlottingPlacementGroup()
		{
			GroupBounds = Rect.Empty;
			IsMoving = false;
			Location = new Point();
			// This runs after GroupBounds is set, so Center starts at the origin whatever the
			// Empty bounds produced.
			Center = new Point();
			Angle = 0;
			CadViewAngle = 0;
		}
		#endregion

		#region properties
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
		public Point Location
		{
			get { return _Location; }
			set
			{
				if (_Location != value)
				{
					_Location = value;
					this.RaisePropertyChanged(() => this.Location);
				}
			}
		}

		public Point Center
		{
			get { return _Center; }
			set
			{
				if (_Center != value)
				{
					_Center = value;
					this.RaisePropertyChanged(() => this.Center);
				}
			}
		}
		public double CadViewAngle
		{
			get { return _CadViewAngle; }
			set
			{
				if (_CadViewAngle != value)
				{
					_CadViewAngle = value;
					this.RaisePropertyChanged(() => this.CadViewAngle);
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
				}
			}
		}

		public Rect GroupBounds
		{
			get
			{
				return _GroupBounds;
			}
			set
			{
				if (_GroupBounds != value)
				{
					// Center takes the centre of the new bounds as (-Y, X), so a centre of (10, 4)
					// gives Center (-4, 10).
					Center = new Point(-value.Center().Y, value.Center().X);
					_GroupBounds = value;
					this.RaisePropertyChanged(() => this.GroupBounds);
				}
			}
		}
		public void UpdateBounds()
		{
			Rect max = Rect.Empty;

			foreach (PlottingPlacement plc in Placements)
			{
				// Bounds are unioned only when the collection holds more than one placement. With
				// zero or one placement, GroupBounds becomes Rect.Empty.
				if (Placements.Count() > 1)
					max = Rect.Union(plc.Bounds, max);
			}

			// Grows each side by 1. For example, the union of (0,0,10,10) and (20,0,5,5) is
			// (0,0,25,10), which becomes (-1,-1,27,12).
			if (!max.IsEmpty)
				max.Inflate(1, 1);

			GroupBounds = max;
		}
		
		public ObservableCollection<PlottingPlacement> Placements
		{
			get
			{
				// The collection is created on first read, so this never returns null.
				return _Placements ?? (_Placements = new ObservableCollection<PlottingPlacement>());
			}
		}
		#endregion
	}
}
