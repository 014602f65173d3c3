#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;

#endregion //Using Directives

namespace Seldevik.Geometries
{
	/// <summary>
	/// A poly line curve that defines a more complex curve.
	/// </summary>
	public class PolyCurve
	{
		#region Fields (1) 

		private List<Curve> list = new List<Curve>();

		#endregion Fields 

        /// <summary>
        /// Initializes a new instance of the <see cref="PolyCurve" /> class.
        /// </summary>
        public PolyCurve()
        {

        }

		#region Properties (1) 

        /// <summary>
        /// Gets the curves.
        /// </summary>
        /// <value>The curves.</value>
        public IList<Curve> Curves
		{
            get { return list; }
		}

		#endregion Properties 

		#region Methods (3) 

		// Public Methods (3) 

		/// <summary>
		/// Adds a line.
		/// </summary>
		/// <param name="p1">The p1.</param>
		/// <param name="p2">The p2.</param>
		public void AddLine(Point p1, Point p2)
		{
			// Each piece keeps its own start point, but only the first piece's start is drawn;
			// later starts are taken as joined to the previous end.
			list.Add(new Curve(p1, p2));
		}

		/// <summary>
		/// Adds the curve.
		/// </summary>
		/// <param name="p1">The p1.</param>
		/// <param name="p2">The p2.</param>
		/// <param name="p3">The p3.</param>
		/// <param name="p4">The p4.</param>
		public void AddCurve(Point p1, Point p2, Point p3, Point p4)
		{
			list.Add(new Curve(p1, p2, p3, p4));
		}

		/// <summary>
		/// Builds a geometry from the curves.
		/// </summary>
		/// <param name="isClosed">Whether the figure is closed.</param>
		/// <returns>The resulting geometry.</returns>
		public Geometry GetGeometry(bool isClosed)
		{
			// With no pieces there is no start point, so the shared empty geometry is returned.
			if(list.Count == 0)
				return Geometry.Empty;
			
            PathFigure pf = new PathFigure();
			pf.StartPoint = list[0].Points[0];
			foreach (Curve c in list)
			{
                // Segments are stroked; pieces with other point counts throw, and the figure is
                // not returned partly built.
                if(c.IsLine)
				    pf.Segments.Add(new LineSegment(c.Points[1], true));
				else if(c.IsCurve)
                    pf.Segments.Add(new BezierSegment(c.Points[1], c.Points[2], c.Points[3], true));
				else
					throw new InvalidOperationException();
			}
			// Closing adds an implicit line from the last end back to the first start.
			pf.IsClosed = isClosed;
			
            return new PathGeometry(new PathFigure[] { pf });
		}

		#endregion Methods 

    }
}
