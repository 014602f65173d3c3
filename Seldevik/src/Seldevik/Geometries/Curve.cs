#region Using Directives

using System.Windows;

#endregion //Using Directives

namespace Seldevik.Geometries
{
	/// <summary>
	/// A curve defined by a set of points.
	/// </summary>
	public class Curve
	{
		#region Fields (1) 

		/// <summary>
		/// The array is held by reference, so changes made through Points or the array passed in
		/// are seen by this curve.
		/// </summary>
		private Point[] _Points;

		#endregion Fields 

		#region Static Methods (2) 

        /// <summary>
        /// Returns a curve that represents a line.
        /// </summary>
        /// <param name="startPoint">The first point.</param>
        /// <param name="endPoint">The second point.</param>
        /// <returns>The resulting curve.</returns>
		public static Curve CreateLine(Point startPoint, Point endPoint)
		{
			Point[] points = new Point[2];
			points[0] = startPoint;
			points[1] = endPoint;
			return new Curve(points);
		}

        /// <summary>
        /// Creates a cubic bezier curve.
        /// </summary>
        /// <param name="p0">The first point.</param>
        /// <param name="p1">The second point.</param>
        /// <param name="p2">The third point.</param>
        /// <param name="p3">The fourth point.</param>
        /// <returns>The new cubic bezier as a curve.</returns>
		public static Curve CreateBezier(Point p0, Point p1, Point p2, Point p3)
		{
			Point[] points = new Point[4];
			points[0] = p0;
			points[1] = p1;
			points[2] = p2;
			points[3] = p3;
			return new Curve(points);
		}

		#endregion Static Methods

		#region Constructors (3) 

        /// <summary>
        /// Initializes a new instance of the <see cref="Curve" /> class.
        /// </summary>
        /// <param name="points">The points.</param>
		public Curve(Point[] points)
		{
			// The caller's array is stored without copying, and its length decides whether the
			// curve counts as a line or a bezier.
			_Points = points;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Curve" /> class.
        /// </summary>
        /// <param name="startPoint">The start point.</param>
        /// <param name="endPoint">The end point.</param>
		public Curve(Point startPoint, Point endPoint)
		{
			_Points = new Point[] { startPoint, endPoint };
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Curve" /> class.
		/// </summary>
		/// <param name="p1">The p1.</param>
		/// <param name="p2">The p2.</param>
		/// <param name="p3">The p3.</param>
		/// <param name="p4">The p4.</param>
		public Curve(Point p1, Point p2, Point p3, Point p4)
		{
			_Points = new Point[] { p1, p2, p3, p4 };
		}

		#endregion Constructors 

		#region Properties (5) 

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        /// <value>The points.</value>
		public Point[] Points
		{
			get { return _Points; }
			set { _Points = value; }
		}

        /// <summary>
        /// Gets the start point.
        /// </summary>
        /// <value>The start point.</value>
        public Point StartPoint
		{
			// Throws when the array is empty.
			get { return _Points[0]; }
		}

        /// <summary>
        /// Gets the end point.
        /// </summary>
        /// <value>The end point.</value>
        public Point EndPoint
		{
			get { return _Points[_Points.Length - 1]; }
		}

        /// <summary>
        /// Gets a value indicating whether this instance is line.
        /// </summary>
        /// <value><c>true</c> if this instance is line; otherwise, <c>false</c>.</value>
        public bool IsLine
		{
			// Classification is by point count only; any length other than 2 or 4 is neither line
			// nor curve.
			get { return _Points.Length == 2; }
		}

        /// <summary>
        /// Gets a value indicating whether this instance is curve.
        /// </summary>
        /// <value><c>true</c> if this instance is curve; otherwise, <c>false</c>.</value>
        public bool IsCurve
		{
			get { return _Points.Length == 4; }
		}

		#endregion Properties 

    }
}
