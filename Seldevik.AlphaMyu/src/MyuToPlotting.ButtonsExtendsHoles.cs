/*
 * Turns hanging holes, extends and buttons into plotting paths, yielded lazily as the caller
 * enumerates. Lines and ellipses go through ToPlottingPath. Hole and extend lines are tagged Line,
 * and every button part is tagged Back. An extend's arrows come after all its lines, built by
 * makePath.
 */
using Seldevik.Plotting;
using System.Collections.Generic;

namespace Seldevik.AlphaMyu
{
	public static partial class MyuToPlotting
	{
		public static IEnumerable<PlottingPath> GetPlottingPaths(MyuHangingHole a)
		{
			foreach (MyuLine line in a.Lines)
			{
				PlottingPath plottingPath = ToPlottingPath(line);
				if (plottingPath != null)
				{
					plottingPath.PlottingPathType = PathType.Line;
					yield return plottingPath;
				}
			}
		}

		public static IEnumerable<PlottingPath> GetPlottingPaths(MyuExtend a)
		{
			// Arrows take the color of the last line path yielded. If no line converts, they get
			// 0.
			int color = 0;
			foreach (MyuLine myuLine in a.Lines)
			{
				PlottingPath plottingPath = ToPlottingPath(myuLine);
				// As in the hanging-hole and button loops, a null from ToPlottingPath is skipped.
				if (plottingPath == null)
				{
					continue;
				}
				plottingPath.PlottingPathType = PathType.Line;
				yield return plottingPath;
				// This runs only when the caller asks for the next item, so a caller that stops
				// early never updates the color.
				color = plottingPath.Color;
			}
			foreach (MyuArrow arrow in a.Arrows)
			{
				yield return makePath(arrow, color);
			}
		}

		public static IEnumerable<PlottingPath> GetPlottingPaths(MyuButton a)
		{
			foreach (MyuUniButton uniButton in a.UniButtons)
			{
				foreach (MyuLine line in uniButton.Lines)
				{
					PlottingPath plottingPath = ToPlottingPath(line);
					if (plottingPath != null)
					{
						plottingPath.PlottingPathType = PathType.Back;
						yield return plottingPath;
					}
				}
				// Ellipses follow the lines of the same UniButton, so the output is grouped per
				// UniButton.
				foreach (MyuEllipse ellipse in uniButton.Ellipses)
				{
					PlottingPath plottingPath = ToPlottingPath(ellipse);
					plottingPath.PlottingPathType = PathType.Back;
					yield return plottingPath;
				}
			}
		}
	}
}
