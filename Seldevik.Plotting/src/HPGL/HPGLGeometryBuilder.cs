namespace Seldevik.Plotting.HPGL
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;

	public class HPGLGeometryBuilder
	{
		/// <summary>
		/// Horizontal offset applied to drawn points.
		/// </summary>
		private double sum = 0;

		/// <summary>
		/// Horizontal offset waiting to be added to <see cref="sum"/>.
		/// </summary>
		private double difff = 0;

		/// <summary>
		/// True if <see cref="difff"/> is waiting to be added to <see cref="sum"/>.
		/// </summary>
		private bool sign = false;

		/// <summary>
		/// Holds plotter status such as pen up or pen down and the pen position.
		/// </summary>
		private PlotterStatus plotter;

		/// <summary>
		/// Holds the current HPGL path. fill and geometry are both stored in it.
		/// </summary>
		private HPGLPath currenthpglpath;

		/// <summary>
		/// Current Pathgeometry.
		/// </summary>
		private PathGeometry currentPathGeometry;

		/// <summary>
		/// Current PathFigure.
		/// </summary>
		private PathFigure currentPathFigure;

		/// <summary>
		/// Holds paths.
		/// </summary>
		private ObservableCollection<HPGLPath> pathes;

		/// <summary>
		/// Initializes a new instance of the <see cref="HPGLGeometryBuilder"/> class.
		/// </summary>
		public HPGLGeometryBuilder()
		{
			this.plotter = new PlotterStatus();
			this.pathes = new ObservableCollection<HPGLPath>();
			this.IN();
		}

		#region Properties

		/// <summary>
		/// Gets or sets pathes to build.
		/// </summary>
		public ObservableCollection<HPGLPath> Pathes
		{
			get { return this.pathes; }
			private set { this.pathes = value; }
		}

		#endregion Properties

		#region Build Methods

		/// <summary>
		/// Build geometry.
		/// </summary>
		/// <param name="commands">comands to build.</param>
		public void Build(IEnumerable<HPGLCommand> commands)
		{
			foreach (var c in commands)
			{
				this.Build(c);
			}
		}

		/// <summary>
		/// Build geometry.
		/// </summary>
		/// <param name="cmd">comand to build.</param>
		public void Build(HPGLCommand cmd)
		{
			string command = cmd.Command;
			string[] parameters = cmd.Arguments;

			// Commands listed here are accepted and ignored, so they change neither pen state nor
			// geometry. Command names not listed anywhere fall through the switch and are ignored
			// the same way.
			switch (command)
			{
				case "LT":
				case "AP":
				case "WG":
				case "WT":
				case "EW":
				case "AT":
				case "NP":
				case "PM":
				case "FP":
				case "EP":
				case "CP":
				case "CT":
				case "ER":
				case "ET":
				case "FT":
				case "BP":
				case "GC":
				case "LA":
				case "RA":
				case "RT":
				case "XT":
				case "YT":
				case "ZZ":
					break;

				case "IN":
					this.IN();
					break;
				case "IP":
					this.IP(parameters);
					break;
				case "AC":
					this.AC(parameters);
					break;
				case "SP":
					this.SP(parameters);
					break;
				case "PD":
					this.PD(parameters);
					break;
				case "PU":
					this.PU(parameters);
					break;
				case "PA":
					this.PA(parameters);
					break;
				case "PR":
					this.PR(parameters);
					break;
				case "BZ":
					this.BZ(parameters);
					break;
				case "BR":
					this.BR(parameters);
					break;
				case "AR":
					this.AR(parameters);
					break;
				case "AA":
					this.AA(parameters);
					break;
				case "EA":
					this.EA(parameters);
					break;
				case "CI":
					this.CI(parameters);
					break;
				case "PT":
					this.PT(parameters);
					break;
				case "OW":
					this.OW(parameters);
					break;
				case "SL":
					this.SL(parameters);
					break;
				case "DF":
					this.DF(parameters);
					break;
			}
		}

		/// <summary>
		/// Initializes plotter, geometry and the default pen.
		/// </summary>
		private void IN()
		{
			this.plotter.Initialize();
			this.currentPathGeometry = new PathGeometry();
			this.currentPathFigure = null;
			// Every IN, including the one run by the constructor, adds a new path for pen 1 to
			// Pathes. A fresh builder therefore already holds one path before any command is
			// built.
			this.SP(1);
		}

		/// <summary>
		/// Not interpreted.
		/// </summary>
		/// <param name="a">parameters</param>
		private void IP(string[] a)
		{
		}

		/// <summary>
		/// Not interpreted.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void AC(string[] a)
		{
		}

		/// <summary>
		/// Not interpreted.
		/// </summary>
		/// <param name="a">parameters</param>
		private void PT(string[] a)
		{
		}

		/// <summary>
		/// Not interpreted.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void OW(string[] a)
		{
		}

		/// <summary>
		/// Select pen.
		/// </summary>
		/// <param name="a">parameters</param>
		private void SP(string[] a)
		{
			if (a == null || a.Length == 0)
			{
				return;
			}

			// Each pen selection starts a new path with its own geometry and appends it to Pathes.
			// Selecting the same pen twice gives two separate paths, not one merged path.
			this.currentPathGeometry = new PathGeometry();
			this.currentPathFigure = null;
			this.currenthpglpath = new HPGLPath();
			// Only the first argument is read. Text that is not an integer makes Convert throw.
			this.currenthpglpath.Pen = System.Convert.ToInt32(a[0]);
			this.pathes.Add(this.currenthpglpath);
			this.currenthpglpath.Geometry = this.currentPathGeometry;
		}

		/// <summary>
		/// Select pen by number.
		/// </summary>
		/// <param name="pen">pen number.</param>
		private void SP(int pen)
		{
			string[] parameters = new string[1];
			parameters[0] = pen.ToString();
			this.SP(parameters);
		}

		/// <summary>
		/// Pen down and move to the given points.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void PD(string[] a)
		{
			this.PenDown();

			// Arguments are read as x,y pairs. An odd count throws on the last missing y, after
			// the earlier pairs have already been drawn.
			for (int i = 0; i < a.Length; i += 2)
			{
				double x = System.Convert.ToDouble(a[i]);
				double y = System.Convert.ToDouble(a[i + 1]);
				this.Move(x, y, false);
			}
		}

		/// <summary>
		/// Pen up and move to the given points.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void PU(string[] a)
		{
			this.PenUp();

			for (int i = 0; i < a.Length; i += 2)
			{
				double x = System.Convert.ToDouble(a[i]);
				double y = System.Convert.ToDouble(a[i + 1]);
				this.Move(x, y, false);
			}
		}

		/// <summary>
		/// Move to absolute points.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void PA(string[] a)
		{
			for (int i = 0; i < a.Length; i += 2)
			{
				double x = System.Convert.ToDouble(a[i]);
				double y = System.Convert.ToDouble(a[i + 1]);
				this.Move(x, y, false);
			}
		}

		/// <summary>
		/// Move to relative points.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void PR(string[] a)
		{
			for (int i = 0; i < a.Length; i += 2)
			{
				double x = System.Convert.ToDouble(a[i]);
				double y = System.Convert.ToDouble(a[i + 1]);
				this.Move(x, y, true);
			}
		}

		/// <summary>
		/// Bezier curves with absolute points.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void BZ(string[] a)
		{
			int i = 0;
			// Each curve takes six values: two control points and then the end point. A count that
			// is not a multiple of six throws partway through the list.
			while (i < a.Length)
			{
				double x1 = System.Convert.ToDouble(a[i++]);
				double y1 = System.Convert.ToDouble(a[i++]);
				double x2 = System.Convert.ToDouble(a[i++]);
				double y2 = System.Convert.ToDouble(a[i++]);
				double x3 = System.Convert.ToDouble(a[i++]);
				double y3 = System.Convert.ToDouble(a[i++]);
				this.DrawBezierMove(x1, y1, x2, y2, x3, y3, false);
			}
		}

		/// <summary>
		/// Bezier curves with relative points.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void BR(string[] a)
		{
			int i = 0;
			while (i < a.Length)
			{
				double x1 = System.Convert.ToDouble(a[i++]);
				double y1 = System.Convert.ToDouble(a[i++]);
				double x2 = System.Convert.ToDouble(a[i++]);
				double y2 = System.Convert.ToDouble(a[i++]);
				double x3 = System.Convert.ToDouble(a[i++]);
				double y3 = System.Convert.ToDouble(a[i++]);
				this.DrawBezierMove(x1, y1, x2, y2, x3, y3, true);
			}
		}

		/// <summary>
		/// Arc around a centre relative to the pen position.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void AR(string[] a)
		{
			double dx = System.Convert.ToDouble(a[0]);
			double dy = System.Convert.ToDouble(a[1]);
			double angle = System.Convert.ToDouble(a[2]);

			// The centre is the pen position plus (dx,dy), and the radius is the distance from the
			// pen to that centre. For example, pen (0,0), dx 10, dy 0 and angle 180 give centre
			// (10,0), radius 10 and end (20,0).
			Point centre = new Point(this.plotter.PenPosition.X + dx, this.plotter.PenPosition.Y + dy);
			Vector range = centre - this.plotter.PenPosition;
			// The end point is the pen position turned by the given angle in degrees about the
			// centre.
			Point end = new RotateTransform(angle, centre.X, centre.Y).Transform(this.plotter.PenPosition);

			this.DrawArc(end.X, end.Y, angle, range.Length);
		}

		/// <summary>
		/// Arc around an absolute centre.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void AA(string[] a)
		{
			double x = System.Convert.ToDouble(a[0]);
			double y = System.Convert.ToDouble(a[1]);
			double angle = System.Convert.ToDouble(a[2]);

			Point end = new RotateTransform(angle, x, y).Transform(this.plotter.PenPosition);
			Vector range = new Point(x, y) - this.plotter.PenPosition;

			this.DrawArc(end.X, end.Y, angle, range.Length);
		}

		/// <summary>
		/// Reads a point without drawing.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void EA(string[] a)
		{
			// The values are parsed only so that malformed input throws. Nothing is drawn and the
			// pen does not move.
			System.Convert.ToDouble(a[0]);
			System.Convert.ToDouble(a[1]);
		}

		/// <summary>
		/// Circle around the pen position.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void CI(string[] a)
		{
			double radius = System.Convert.ToDouble(a[0]);
			this.DrawCircle(radius);
		}

		/// <summary>
		/// Sets a pending horizontal offset.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void SL(string[] a)
		{
			if (a.Length == 0)
			{
				return;
			}

			// A later SL before DF overwrites the pending value instead of adding to it.
			this.difff = System.Convert.ToDouble(a[0]);
			this.sign = true;
		}

		/// <summary>
		/// Applies the pending horizontal offset.
		/// </summary>
		/// <param name="a">parameters.</param>
		private void DF(string[] a)
		{
			// DF without a pending SL does nothing. For example, SL 50 followed by DF adds 50 to
			// sum, and a second DF adds nothing.
			if (!this.sign)
			{
				return;
			}

			this.sum += this.difff;
			this.sign = false;
		}

		#endregion Build Methods

		#region Drawing Methods

		/// <summary>
		/// pen up.
		/// </summary>
		public virtual void PenUp()
		{
			// Clearing the figure makes the next drawn segment open a new figure at the pen
			// position, so pen-up travel is never drawn.
			this.currentPathFigure = null;

			this.plotter.PenUp();
		}

		/// <summary>
		/// pen down.
		/// </summary>
		public void PenDown()
		{
			this.plotter.PenDown();
		}

		/// <summary>
		/// Moves the pen and draws a line if the pen is down.
		/// </summary>
		/// <param name="x">x value.</param>
		/// <param name="y">y value.</param>
		/// <param name="relative">relative move.</param>
		internal void Move(double x, double y, bool relative)
		{
			// The line is drawn before the plotter moves. InitializeGeometry takes the start point
			// from the pen position, so it must still hold the old position at that point.
			if (this.plotter.IsPenDown)
			{
				if (relative)
				{
					this.DrawLine(this.plotter.PenPosition.X + x, this.plotter.PenPosition.Y + y);
				}
				else
				{
					this.DrawLine(x, y);
				}
			}

			this.plotter.Move(x, y, relative);
		}

		/// <summary>
		/// Draws a curve.
		/// </summary>
		/// <param name="x">x-Parameter.</param>
		/// <param name="y">y-Parameter.</param>
		/// <param name="xa">xa-Parameter.</param>
		/// <param name="ya">ya-Parameter.</param>
		/// <param name="xb">xb-Parameter.</param>
		/// <param name="yb">yb-Parameter.</param>
		/// <param name="relative">Relative-Parameter.</param>
		internal void DrawBezierMove(double x, double y, double xa, double ya, double xb, double yb, bool relative)
		{
			if (relative)
			{
				// All three points are offset from the same starting pen position, not chained one
				// after another.
				x += this.plotter.PenPosition.X;
				y += this.plotter.PenPosition.Y;
				xa += this.plotter.PenPosition.X;
				ya += this.plotter.PenPosition.Y;
				xb += this.plotter.PenPosition.X;
				yb += this.plotter.PenPosition.Y;
			}

			if (this.plotter.IsPenDown == true)
			{
				this.DrawBezier(x, y, xa, ya, xb, yb);
			}

			// The pen ends on the curve's end point whether or not anything was drawn.
			this.plotter.PenPosition = new Point(xb, yb);
		}

		/// <summary>
		/// Draws an arc.
		/// </summary>
		/// <param name="x">end x coord.</param>
		/// <param name="y">end y coord.</param>
		/// <param name="angle">sweep angle in degrees.</param>
		/// <param name="radius">radius.</param>
		private void DrawArc(double x, double y, double angle, double radius)
		{
			if (this.plotter.IsPenDown)
			{
				this.InitializeGeometry();

				// The arc is always clockwise. It is marked as a large arc only when the sweep is more
				// than 180 degrees.
				this.currentPathFigure.Segments.Add(new ArcSegment(
					new Point(x, y),
					new Size(radius, radius),
					0,
					angle > 180,
					SweepDirection.Clockwise,
					true));
			}

			// The pen ends on the arc's end point whether or not anything was drawn.
			this.plotter.PenPosition = new Point(x, y);
		}

		/// <summary>
		/// Draws a line from the current position to the given point.
		/// </summary>
		/// <param name="x">x parameter.</param>
		/// <param name="y">y parameter.</param>
		protected void DrawLine(double x, double y)
		{
			Point newPosition = new Point(x, y);
			this.InitializeGeometry();

			// Only line ends and figure start points are shifted by sum. For example, with sum 100
			// the point (20,5) becomes (120,5).
			newPosition = new TranslateTransform(this.sum, 0).Transform(newPosition);

			this.currentPathFigure.Segments.Add(new LineSegment(newPosition, true));
		}

		/// <summary>
		/// Draws a bezier curve.
		/// </summary>
		/// <param name="x1">As X1.</param>
		/// <param name="y1">As Y1.</param>
		/// <param name="x2">As X2.</param>
		/// <param name="y2">As Y2.</param>
		/// <param name="x3">As X3.</param>
		/// <param name="y3">As Y3.</param>
		protected void DrawBezier(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			this.InitializeGeometry();

			this.currentPathFigure.Segments.Add(new BezierSegment(
				new Point(x1, y1),
				new Point(x2, y2),
				new Point(x3, y3),
				true));
		}

		/// <summary>
		/// Draws a circle.
		/// </summary>
		/// <param name="radius">radius parameter.</param>
		protected void DrawCircle(double radius)
		{
			var circle = new EllipseGeometry(this.plotter.PenPosition, radius, radius);
			// The circle is added to the path geometry directly, not to the current figure. It
			// does not open or end a figure and is centred on the unshifted pen position.
			this.currentPathGeometry.AddGeometry(circle);
		}

		private void InitializeGeometry()
		{
			// Start Point not yet set -> First Call of DrawLine
			if (this.currentPathFigure == null)
			{
				// The figure is created lazily on the first segment after a pen up, IN or
				// construction. Its start point is the pen position shifted by sum.
				this.currentPathFigure = new PathFigure();
				var translate = new TranslateTransform(this.sum, 0);
				this.currentPathFigure.StartPoint = translate.Transform(this.plotter.PenPosition);
				this.currentPathGeometry.Figures.Add(this.currentPathFigure);
			}
		}

		#endregion Drawing Methods
	}
}
