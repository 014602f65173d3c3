/*
 * Records a pen's state: whether it is lowered and where it sits, with moves given in absolute or
 * relative coordinates. Initialize lifts the pen and puts it back at (0, 0).
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace Seldevik.Plotting
{
    public class PlotterStatus
    {
        private Point penPosition;
        private bool isPenDown;

        public Point PenPosition
		{
			get
			{
				return this.penPosition;
			}
			set
			{
				this.penPosition = value;
			}
		}
		public bool IsPenDown
		{
			get
			{
				return this.isPenDown;
			}
			set
			{
				this.isPenDown = value;
			}
		}
		public void Initialize()
		{
			this.IsPenDown = false;
			this.PenPosition = new Point(0.0, 0.0);
		}
		public void PenUp()
		{
			this.IsPenDown = false;
		}
		public void PenDown()
		{
			this.IsPenDown = true;
		}
		/// <summary>
		/// A relative move adds to the current position, so (2, 3) from (1, 1) gives (3, 4); an
		/// absolute move replaces the position.
		/// </summary>
		public void Move(double x, double y, bool isRelative)
		{
			if (isRelative)
			{
				this.PenPosition = new Point(this.PenPosition.X + x, this.PenPosition.Y + y);
			}
			else
			{
				this.PenPosition = new Point(x, y);
			}
		}
    }
}
