using Seldevik.Plotting;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Plotting
{
	/// <summary>
	/// Text for Plotting
	/// </summary>
	public class PlottingText : PlottingShape
	{
		bool isMirrored;
		string text;
		string font;
		bool isVertical;
		bool isPartInfo;
		Point location;
		double x1;
		double y1;
		double x2;
		double y2;
		double baseAngle;
		double slantAngle;
		double height;
		double pitch;
		double pitchLow;
		/// <summary>
		/// HOrigin selects horizontal alignment: 0 or any other value is left, 1 is center, 2 is
		/// right.
		/// </summary>
		int hOrigin;
		/// <summary>
		/// VOrigin selects vertical alignment: 0 or any other value is top, 1 is middle, 2 is
		/// bottom.
		/// </summary>
		int vOrigin;
		bool isSaved;

		public Rect GeometryBounds;

        /// <summary>
        /// Plotting Text
        /// </summary>
        public PlottingText()
		{
			Font = "LinesFontA";
		}

		/// <summary>
		/// Check Mirror;..
		/// </summary>
		public bool IsMirrored
		{
			get { return isMirrored; }
			set { isMirrored = value; }
		}

		/// <summary>
		/// Text
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				if (text != value)
				{
					if (value is null)
					{
						text = "";
					}
					else
						text = value;
					RaisePropertyChanged("Text");
				}
			}
		}
		/// <summary>
		/// Font Name
		/// </summary>
		public string Font
		{
			get { return font; }
			set
			{
				if (font != value)
				{
					font = value;
				}
			}
		}
		/// <summary>
		/// Check vartical
		/// </summary>
		public bool IsVertical
		{
			get { return isVertical; }
			set { isVertical = value; }
		}
		/// <summary>
		/// Check partInfo
		/// </summary>
		public bool IsPartInfo
		{
			get { return isPartInfo; }
			set
			{
				isPartInfo = value;
			}
		}
		/// <summary>
		/// Plot Placement poing
		/// </summary>
		public Point Location
		{
			get
			{
				return location;
			}
			set
			{
				if (location != value)
				{
					location = value;
					RaisePropertyChanged("Location");
				}
			}
		}
		/// <summary>
		/// data X1 Value
		/// </summary>
		public double X1
		{
			get { return x1; }
			set
			{
				if (x1 != value)
					x1 = value;
			}
		}
		/// <summary>
		/// data Y1 Value
		/// </summary>
		public double Y1
		{
			get { return y1; }
			set
			{
				if (y1 != value)
					y1 = value;
			}
		}
		/// <summary>
		/// data X2 Value;
		/// </summary>
		public double X2
		{
			get { return x2; }
			set
			{
				if (x2 != value)
					x2 = value;
			}
		}
		/// <summary>
		/// data Y2 Value;
		/// </summary>
		public double Y2
		{
			get { return y2; }
			set
			{
				if (y2 != value)
					y2 = value;
			}
		}
		/// <summary>
		/// Left angle for (0,0)
		/// </summary>
		public double BaseAngle
		{
			get { return baseAngle; }
			set
			{
				if (baseAngle != value)
					baseAngle = value;
			}
		}
		/// <summary>
		/// slant angle
		/// </summary>
		public double SlantAngle
		{
			get { return slantAngle; }
			set
			{
				if (slantAngle != value)
					slantAngle = value;
			}
		}
		/// <summary>
		/// Arial Height
		/// </summary>
		public double Height
		{
			get { return height; }
			set
			{
				if (height != value)
					height = value;
			}
		}
		/// <summary>
		/// text pitch given
		/// </summary>
		public double Pitch
		{
			get { return pitch; }
			set
			{
				if (pitch != value)
					pitch = value;
			}
		}
		/// <summary>
		/// Lowercase Letter pitch
		/// </summary>
		public double PitchLow
		{
			get { return pitchLow; }
			set
			{
				if (pitchLow != value)
					pitchLow = value;
			}
		}
		/// <summary>
		/// H Placement
		/// </summary>
		public int HOrigin
		{
			get { return hOrigin; }
			set
			{
				if (hOrigin != value)
					hOrigin = value;
			}
		}
		/// <summary>
		/// V placement
		/// </summary>
		public int VOrigin
		{
			get { return vOrigin; }
			set
			{
				if (vOrigin != value)
					vOrigin = value;
			}
		}

		[DefaultValueAttribute(false)]
		/// <summary>
		/// Check Data Save
		/// </summary>
		public bool IsSaved
		{
			get { return isSaved; }
			set
			{
				if (isSaved == value)
					return;
				isSaved = value;
				this.RaisePropertyChanged("IsSaved");
			}
		}

		/// <summary>
		/// Rebuilds the text geometry
		/// </summary>
		/// <param name="fontType"></param>
		public void UpdateGeometry(int fontType, List<string> fontList)
		{
			// Font type 0 builds outline text from the font name and metrics; every other type
			// builds stroke text from the font list.
			PathGeometry geo = new PathGeometry();
			PathGeometry path;
			if (fontType == 0)//Alphabet
			{
				geo.AddGeometry(GeometryHelper.GetTextGeometry(Text, Font,
				Height, Pitch, PitchLow,
				Location, SlantAngle, IsVertical, HOrigin, VOrigin));
			}
			else
			{
				geo.AddGeometry(GeometryHelper.GetStrokeTextGeometry(this, fontList));
			}

			GeometryGroup geoGrp = new GeometryGroup();
			geoGrp.Children.Add(geo);

			TransformGroup transForm = new TransformGroup();

			// Part info text is fitted into the rectangle spanned by (X1,Y1) and (X2,Y2); other
			// text is aligned on GeometryBounds around Location.
			if (IsPartInfo)
			{
				RotateTransform current = new RotateTransform(BaseAngle, location.X, location.Y);

				var c1 = new Point(X1, Y1);
				var c2 = new Point(X2, Y2);
				Point p1, p2;
				// The corners are rotated back by BaseAngle so the rectangle is aligned with the
				// unrotated text; the bottom corner is lowered by 1.1 times Height first.
				if (BaseAngle != 0)
				{
					p1 = current.Inverse.Transform(c1); // give tl
					c2.Y += ((this.Height) * (1.1));
					p2 = current.Inverse.Transform(c2); // give br
				}
				else
				{
					p1 = c1;
					p2 = c2;
				}
				Rect rc = new Rect(p1, p2);
				// Order matters: the text is placed inside the unrotated rectangle first, then
				// rotated about Location, so placement offsets turn with the text.
				transForm.Children.Add(GetTransformFormTextPos(rc, geo.Bounds));
				transForm.Children.Add(current);

				if (IsMirrored)
				{
					var translatePoint = new TranslateTransform();
					// Mirrored text is shifted by the offset from Location to the first corner,
					// e.g. Location (10,10) and corner (4,6) shift it by (-6,-4).
					var v = c1 - location;
					translatePoint = new TranslateTransform(v.X, v.Y);
					transForm.Children.Add(translatePoint);
				}
			}
			else
			{
				transForm.Children.Add(GetTransformFormPartInfo(GeometryBounds, fontType));
				if (BaseAngle != 0)
					transForm.Children.Add(new RotateTransform(BaseAngle, location.X, location.Y));
			}

			// The transform is set on the inner geometry, so the group and the final path keep
			// identity transforms.
			geo.Transform = transForm;
			path = new PathGeometry();
			path.AddGeometry(geoGrp);
			this.Geometry = path;
		}
		/// <summary>
		/// Move to Plot
		/// </summary>
		private Transform GetTransformFormTextPos(System.Windows.Rect bounds, Rect geoBounds)
		{
			//bounds는 회전전 TL BR이 있는 Boudning
			double x = 0;
			double y = 0;
			var horz = HOrigin;

			// Only the horizontal origin is read here; every branch puts the text baseline one
			// Height above the rectangle bottom, with center also lifted by half the height
			// difference.
			if (horz == 2) //Right
			{
				x = bounds.Width - geoBounds.Width;
				y = bounds.Height - Height;
			}
			else if (horz == 1) //Center
			{
				// Centering example: rectangle width 100 and text width 40 give x = 30.
				x = bounds.Width / 2 - geoBounds.Width / 2;
				y = bounds.Height - Height -
					((bounds.Height / 2 - geoBounds.Height / 2));
			}
			else //Left
			{
				y = bounds.Height - Height;
			}

			return new TranslateTransform(x, y);
		}
		/// <summary>
		/// Move to Plot
		/// </summary>
		private Transform GetTransformFormPartInfo(System.Windows.Rect rect, int fontType)
		{
			double x = 0;
			double y = 0;
			// The rect argument is always replaced by GeometryBounds, so the passed value has no
			// effect.
			rect = GeometryBounds; //to (0,0)
			switch (VOrigin) //sort align Top Middle Bottom
			{
				case 1: //Middle VOrigin
					// Offsets are negative so the chosen anchor point of the bounds lands on the
					// origin, e.g. height 20 with middle alignment gives y = -10.
					y = -rect.Height / 2;
					break;

				case 2: //Bottom VOrigin
					y = -rect.Height;
					break;
			}
			switch (HOrigin) //sort alignLeft Center Right
			{
				case 1: //Center Horizontal
					x = -rect.Width / 2;
					break;

				case 2: //Right Horizontal
					x = -rect.Width;
					break;
			}
			// Font type 2 replaces the vertical offset with one measured from the text Height,
			// e.g. bounds 20 high, Height 8, bottom gives y = 12.
			if (fontType == 2)
			{
				switch (VOrigin)
				{
					case 1: //Middle VOrigin
						y = rect.Height / 2 - Height;
						break;

					case 2: //Bottom VOrigin
						y = rect.Height - Height;
						break;

					default: //Top VOrigin
						y = -height;
						break;
				}
			}
			return new TranslateTransform(x, y);
		}
	}
}
