using System;

namespace Seldevik.Windows
{
	/// <summary>
	/// A zoom ratio and its steps: zooming in or out moves to the next ratio of a fixed series
	/// (1/100 up to 100) instead of multiplying by a constant.
	/// </summary>
	public struct ScaleFactor
	{
		private static readonly double[] Series =
		{
			0.01, 0.02, 0.03, 0.05, 0.1, 0.125, 0.25, 0.333, 0.5, 0.667, 0.75, 1.0, 1.25, 1.5, 2.0, 3.0, 4.0, 5.0, 6.0,
			8.0, 10.0, 12.0, 16.0, 20.0, 24.0, 32.0, 40.0, 50.0, 64.0, 80.0, 100.0
		};

		private ScaleFactor(double ratio)
		{
			Ratio = ratio;
		}

		public double Ratio { get; }

		public static ScaleFactor FromDouble(double ratio)
		{
			return new ScaleFactor(ratio);
		}

		/// <summary>
		/// The smallest ratio of the series above this one; the largest stays as it is.
		/// </summary>
		public ScaleFactor GetNextLarger()
		{
			foreach (double step in Series)
			{
				if (step > Ratio)
					return new ScaleFactor(step);
			}
			return new ScaleFactor(Math.Max(Ratio, Series[Series.Length - 1]));
		}

		/// <summary>
		/// The largest ratio of the series below this one; the smallest stays as it is.
		/// </summary>
		public ScaleFactor GetNextSmaller()
		{
			for (int i = Series.Length - 1; i >= 0; i--)
			{
				if (Series[i] < Ratio)
					return new ScaleFactor(Series[i]);
			}
			return new ScaleFactor(Math.Min(Ratio, Series[0]));
		}
	}
}
