using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Seldevik.Plotting
{
	/// <summary>
	/// PlottingPieceGrouping calculates individual PlottingPieces out of PlottingPaths, coming from multiple pattern files.
	/// </summary>
	public static class PlottingPieceGrouping
	{

		/// <summary>
		/// Compute a group of plotting pieces based on plotting paths from multiple source files.
		/// </summary>
		/// <param name="lines"></param>
		/// <returns></returns>
		public static IList<PlottingPiece> Compute(IEnumerable<PlottingPath> lines)
		{
			// create a collection of individual pieces
			var pieces = new List<PlottingPiece>();
			// Each path starts as a piece of its own; merging only ever reduces the count.
			foreach (var item in lines)
			{
				var child = new PlottingPiece();
				child.Pathes.Add(item);
				pieces.Add(child);
			}
			// group pieces with intersecting area's (enlarge some pieces)
			bool enlarged = true;
			// Merging grows a piece's geometry, which can make it overlap pieces already checked,
			// so passes repeat until a pass makes no merge.
			while (enlarged)
			{
				enlarged = false;
				for (int i = 0; i < pieces.Count; i++)
				{
					// Walking j downward means removing pieces[j] never shifts an index still to
					// be visited in this pass.
					for (int j = pieces.Count - 1; j > i; j--)
					{
						var a = pieces[i];
						var b = pieces[j];
						a.UpdateAllGeometry();
						b.UpdateAllGeometry();
						if (IsIntersecting(a.AllGeometry, b.AllGeometry))
						{
							a.Pathes.AddRange(b.Pathes);
							// The merged geometry is added to a directly; the next
							// UpdateAllGeometry call rebuilds it from the combined paths.
							a.AllGeometry.AddGeometry(b.AllGeometry);
							b.Pathes.Clear();
							b.AllGeometry.Clear();
							pieces.Remove(b);
							enlarged = true;
						}
					}
				}
			}
			return pieces;
		}
		
		
		// Checks if a intersects b
		private static bool IsIntersecting(Geometry a, Geometry b)
		{
			// early exit, as there's some division by zero issues with empty geometry
			if (a.IsEmpty() || b.IsEmpty())
				return false;
			switch (a.FillContainsWithDetail(b))
			{
				case IntersectionDetail.Empty:
					return false;
				case IntersectionDetail.FullyInside:
				case IntersectionDetail.FullyContains:
				case IntersectionDetail.Intersects:
					return true;
				case IntersectionDetail.NotCalculated:
					// NotCalculated is turned into an exception instead of being treated as no
					// overlap.
					throw new InvalidOperationException("IntersectionDetail.NotCalculated");
			}
			return false;
		}		
	}	
}
