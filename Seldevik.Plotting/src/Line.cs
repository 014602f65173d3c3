namespace Seldevik.Plotting
{
	/// <summary>
	/// A straight line from (X1, Y1) to (X2, Y2).
	/// </summary>
	public class Line
	{
		public Line(double x1, double y1, double x2, double y2)
		{
			X1 = x1;
			Y1 = y1;
			X2 = x2;
			Y2 = y2;
		}

		public double X1 { get; }

		public double Y1 { get; }

		public double X2 { get; }

		public double Y2 { get; }
	}
}
