using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Seldevik.Geometries
{
	/// <summary>
	/// Computes things related to beziers.
	/// </summary>
	[Serializable]
	public class Bezier
	{
		/// <summary>
		/// Integration Points.
		/// </summary>
		private static readonly double[] Jx3 = new double[]{-0.7745966692,0,0.7745966692};
		/// <summary>
		/// Weights.
		/// </summary>
		private static readonly double[] Wx3 = new double[]{0.5555555556,0.8888888889,0.5555555556};

        /// <summary>
        /// Start cubic C# Bezier equation.
        /// </summary>
        public static Func<double, double, double, double, double, double> bezierSpline = (a, b, c, d, e) =>
            (-a + 3 * b - 3 * c + d) * Math.Pow(e, 3) +
            (3 * a - 6 * b + 3 * c) * Math.Pow(e, 2) +
            (-3 * a + 3 * b) * e + a;

        /// <summary>
        /// Coefficient of the squared term of the derivative.
        /// </summary>
        public static Func<double, double, double, double, double> A =
            (a, b, c, d) => 3 * d - 9 * c + 9 * b - 3 * a;

        /// <summary>
        /// B Step.
        /// </summary>
        public static Func<double, double, double, double> B =
            (a, b, c) => 6 * c - 12 * b + 6 * a;

        /// <summary>
        /// C Step.
        /// </summary>
        public static Func<double, double, double> C =
            (a, b) => 3 * b - 3 * a;

        /// <summary>
        /// Determinant of a quadratic equation.
        /// </summary>
        public static Func<double, double, double, double> Determinant =
            (a, b, c) => Math.Pow(b, 2) - 4 * a * c;

        /// <summary>
        /// Solving a quadratic equation.
        /// </summary>
        public static Func<double, double, double, double[]> Solve = (a, b, c) =>
        {
            // Solve the quadratic equation and return the roots, if any.
            // This method uses the formula (x = (-b +/- Sqrt[Det[a,b,c]])/2*a)
            // to calculate the roots of the quadratic equation. If the determinant (D) of the equation is less than 0,
            // it means that there are no real solutions to the equation. In this case, the function returns an empty array.
            // If a equals 0, the equation is linear and the single root -c/b is returned.
            // If D equals 0, it means that there is one real solution to the equation.
            // The function returns an array with one element, which is the solution to the equation found using the formula (x = -b/2*a).
            // If D is greater than 0, it means that there are two real solutions to the equation.
            // The function returns an array with two elements, which are the solutions to the equation found using the formula (x = -b +/- Sqrt[Det[a,b,c]])/2*a).
            // Calculate Det[a,b,c] -> D = Math.Pow(b, 2) - 4 * a * c
            double D = Determinant(a, b, c);
            // A negative discriminant means the derivative never reaches zero, so the caller adds
            // no interior extreme points.
            if (D < 0)
            {
                double[] A = new double[0];
                return A;
            }
            // This check runs after the discriminant test, so a linear derivative is only handled
            // when b squared is not negative, which always holds; if b is also zero the root is
            // NaN or infinite and the caller's range filter drops it.
            if (a == 0)
            {
                double[] B = new double[] { -c / b };
                return B;
            }
            if (D == 0)
            {
                // With D equal to zero the square root term vanishes, so this yields the double
                // root -b/(2a); for a=1, b=-2, c=1 it gives 1.
                double[] C = new double[] { (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a) };
                return C;
            }
            // Both roots are returned unordered and may fall outside 0..1; callers filter them.
            double[] D1 = new double[] { (-b + Math.Sqrt(b * b - 4 * a * c)) / (2 * a), (-b - Math.Sqrt(b * b - 4 * a * c)) / (2 * a) };
            return D1;
        };

        /// <summary>
        /// Computes the bounds of a bezier.
        /// </summary>
        public static Func<Point, Point, Point, Point, Rect> GetBounds = (p0, p1, p2, p3) =>
        {
            // Compute where the x and y coordinates of the curve are
            double x0 = p0.X;
            // The derivative of the x coordinate is aX*u^2 + bX*u + cX, and its roots are where x
            // turns.
            double x1 = p1.X;
            double x2 = p2.X;
            double x3 = p3.X;
            double aX = A(x0, x1, x2, x3);
            double bX = B(x0, x1, x2);
            double cX = C(x0, x1);

            // Compute where the x and y coordinates of the curve are
            double y0 = p0.Y;
            double y1 = p1.Y;
            double y2 = p2.Y;
            double y3 = p3.Y;
            double aY = A(y0, y1, y2, y3);
            double bY = B(y0, y1, y2);
            double cY = C(y0, y1);

            // Solve the quadratic equations of the derivative
            double[] solX = Solve(aX, bX, cX);
            double[] solY = Solve(aY, bY, cY);
            // Narrow the domain of the x and y axes to the domain covered by the curve
            var filteredSolX = solX.Where(item => item >= 0 && item <= 1);
            var filteredSolY = solY.Where(item => item >= 0 && item <= 1);
            // Add each extreme point as a point to the list
            var extremePoints = new List<Point>();
            // The end points are always included, since a curve with no interior turning point is
            // bounded by them alone.
            extremePoints.Add(p0);
            extremePoints.Add(p3);
            // Union drops a parameter that is an extreme in both axes, so it is evaluated once.
            foreach (var u in filteredSolX.Union(filteredSolY))
            {
                // Compute the extreme point of the curve
                double X = bezierSpline(x0, x1, x2, x3, u);
                double Y = bezierSpline(y0, y1, y2, y3, u);
                // Casting to float rounds interior extremes to single precision while the end
                // points keep double precision.
                Point extreme = new Point((float)X, (float)Y);
                extremePoints.Add(extreme);
            }

            // Compute the minimum and maximum x and y coordinates of the curve
            var minX = double.MaxValue;
            var minY = double.MaxValue;
            var maxX = double.MinValue;
            var maxY = double.MinValue;

            foreach (var point in extremePoints)
            {
                minX = Math.Min(point.X, minX);
                maxX = Math.Max(point.X, maxX);
                minY = Math.Min(point.Y, minY);
                maxY = Math.Max(point.Y, maxY);
            }

            // Return the bounds of the curve
            return new Rect(minX, minY, maxX - minX, maxY - minY);
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="Bezier" /> class.
        /// </summary>
        public Bezier()
        {
        }

        /// <summary>
        /// Gets or sets the start point.
        /// </summary>
        /// <value>The start point.</value>
        public Point P0
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the first control point.
        /// </summary>
        /// <value>The first control point.</value>
        public Point P1
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the second control point.
        /// </summary>
        /// <value>The second control point.</value>
        public Point P2
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the end point.
        /// </summary>
        /// <value>The end point.</value>
        public Point P3
        {
            get; set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is line.
        /// </summary>
        /// <value><c>true</c> if this instance is line; otherwise, <c>false</c>.</value>
        public bool IsLine
        {
            get
            {
                // True when both control points sit on their end points, which draws a straight
                // segment even though it holds four points.
                return this.P0 == this.P1 &&
                    this.P2 == this.P3;
            }
        }

        /// <summary>
        /// Performs De Casteljau's algorithm to evaluate a curve.
        /// </summary>
        /// <param name="p">Array containing the control points where p0=p[0], p1=p[1]...pn=p[n].</param>
        /// <param name="u">Rate of evaluation.</param>
        /// <returns>Point at the evaluated position.</returns>
        public static Point Evaluate(Point[] p, double u)
        {
            // The control points are copied into vectors so the input array is left unchanged
            // while it is blended in place.
            Vector[] q = new Vector[p.Length];
            for (int i = 0; i < p.Length; i++)
            {
                q[i] = (Vector)p[i];
            }
            int k = 1;
            // Each pass blends neighbours and shrinks the live part by one, so after Length-1
            // passes q[0] holds the point; an empty array throws on the return.
            while (k < p.Length)
            {
                for (int n = 0; n < p.Length - k; n++)
                {
                    q[n] = (1 - u) * q[n] + u * q[n + 1];
                }
                k += 1;
            }
            return (Point)q[0];
        }

        /// <summary>
        /// Performs De Casteljau's algorithm to evaluate a cubic bezier.
        /// http://en.wikipedia.org/wiki/De_Casteljau%27s_algorithm.
        /// </summary>
        /// <param name="p0">First control point.</param>
        /// <param name="p1">Second control point.</param>
        /// <param name="p2">Third control point.</param>
        /// <param name="p3">Fourth control point.</param>
        /// <param name="u">Rate of evaluation.</param>
        /// <returns>Point at the evaluated position.</returns>
        public static Point Evaluate(Point p0, Point p1, Point p2, Point p3, double u)
        {
            // Precompute expressions.
            double m = 1 - u;
            // Bernstein form: weights (1-u)^3, 3(1-u)^2u, 3(1-u)u^2 and u^3 sum to 1, so at u=0
            // the result is p0 and at u=1 it is p3.
            double m3 = m * m * m;
            double p1xt = p1.X * m * m * u;
            double p1yt = p1.Y * m * m * u;
            double p2xt = p2.X * m * u * u;
            double p2yt = p2.Y * m * u * u;
            double tuu = u * u * u;
            Point p = new Point(
                p0.X * m3 + p1xt * 3 + p2xt * 3 + p3.X * tuu,
                p0.Y * m3 + p1yt * 3 + p2yt * 3 + p3.Y * tuu);
            return p;
        }

        /// <summary>
        /// Evaluates the approximate lenght.
        /// </summary>
        /// <param name="p0">The first control point.</param>
        /// <param name="p1">The second control point.</param>
        /// <param name="p2">The third control point.</param>
        /// <param name="p3">Fourth control point.</param>
        /// <param name="u1">The first intercept.</param>
        /// <param name="u2">The second intercept.</param>
        /// <returns>The sum of a summand.</returns>
        public static double GetLength(Point p0, Point p1, Point p2, Point p3, double u1, double u2)
        {
            // Spans narrower than 1e-6, or reversed spans with u2 below u1, count as zero length.
            if (u2 - u1 < 1e-6)
            {
                return 0.0;
            }
            // s is the half width mapping the nodes from -1..1 onto u1..u2; for 0..1, s=0.5 and
            // the nodes land near 0.113, 0.5 and 0.887.
            double s = (u2 - u1) / 2.0;
            double ut;
            // Gauss quadrature to get the approximate length.
            // http://en.wikipedia.org/wiki/Gaussian_quadrature
            double z = 0.0;
            for (int i = 0; i < 3; i++)
            {
                ut = (u2 + u1) / 2.0 + s * Jx3[i];
                // The speed at each node is the length of the derivative vector; its weighted sum
                // times s approximates the arc length integral.
                Point p = Bezier.EvaluateD1(p0, p1, p2, p3, ut);
                Vector v = new Vector(p.X, p.Y);
                double o = v.Length;
                z += Wx3[i] * o;
            }
            return z * s;
        }

        /// <summary>
        /// Evaluates the approximate lenght.
        /// </summary>
        /// <param name="p0">The first control point.</param>
        /// <param name="p1">The second control point.</param>
        /// <param name="p2">The third control point.</param>
        /// <param name="p3">Fourth control point.</param>
        /// <returns>The sum of a summand.</returns>
        public static double GetLength(Point p0, Point p1, Point p2, Point p3)
        {
            return Bezier.GetLength(p0, p1, p2, p3, 0.0, 1.0);
        }

        /// <summary>
        /// Reparameterizes a segment of a curve.
        /// </summary>
        /// <param name="p0">The staring point.</param>
        /// <param name="p1">The first control point.</param>
        /// <param name="p2">The second control point.</param>
        /// <param name="p3">The last control point.</param>
        /// <param name="u1">The intercept of the start parameter.</param>
        /// <param name="u2">The intercept of the end parameter.</param>
        /// <returns>A new reparameterized set of points.</returns>
        public static Point[] Reparam2(Point p0, Point p1, Point p2, Point p3, double u1, double u2)
        {
            // The full range returns the input points unchanged, avoiding rounding in the general
            // formulas.
            if (u1 == 0.0 && u2 == 1.0)
            {
                return new Point[] { p0, p1, p2, p3 };
            }

            // e and g are (1-u1)^2 and (1-u2)^2, written expanded.
            double a = u1 * u1;
            double b = u2 * u2;
            double c = 1.0 - u1;
            double d = 1.0 - u2;
            double e = 1.0 - u1 - u1 + a;
            double g = 1.0 - u2 - u2 + b;

            Point P1;

            // At u1 of zero the sub curve starts exactly at p0, so it is copied rather than
            // computed.
            if (u1 == 0.0)
            {
                P1 = p0;
            }
            else
            {
                P1 = new Point(
                    p0.X * e * c + p1.X * (3 * e * u1) + p2.X * (3 * a * c) + p3.X * (a * u1),
                    p0.Y * e * c + p1.Y * (3 * e * u1) + p2.Y * (3 * a * c) + p3.Y * (a * u1));
            }

            double h = u1 * d;
            double m = u2 * c;
            
            // The inner control points mix both parameters; each set of four weights sums to 1, so
            // a curve with all points equal stays fixed.
            Point P2 = new Point(
                p0.X * (e * d) + p1.X * c * (m + h + h) + p2.X * u1 * (h + m + m) + p3.X * (a * u2),
                p0.Y * (e * d) + p1.Y * c * (m + h + h) + p2.Y * u1 * (h + m + m) + p3.Y * (a * u2));

            Point P3 = new Point(
                p0.X * (g * c) + p1.X * d * (h + m + m) + p2.X * u2 * (m + h + h) + p3.X * (b * u1),
                p0.Y * (g * c) + p1.Y * d * (h + m + m) + p2.Y * u2 * (m + h + h) + p3.Y * (b * u1));

            Point P4;
            // At u2 of one the sub curve ends exactly at p3.
            if (u2 == 1.0)
            {
                P4 = p3;
            }
            else
            {
                P4 = new Point(
                  p0.X * (g * d) + p1.X * (3 * g * u2) + p2.X * (3 * b * d) + p3.X * (b * u2),
                  p0.Y * (g * d) + p1.Y * (3 * g * u2) + p2.Y * (3 * b * d) + p3.Y * (b * u2));
            }
            return new Point[] { P1, P2, P3, P4 };
        }

        /// <summary>
        /// Splits a cubic bezier creating two new bezier curves.
        /// </summary>
        /// <param name="p0">Start point.</param>
        /// <param name="p1">The first point.</param>
        /// <param name="p2">The second point.</param>
        /// <param name="p3">The penultimate point.</param>
        /// <param name="u">Spot at which to split the spline.</param>
        /// <returns>Collection of points reparamterized at the split point.</returns>
        public static Point[] Split(Point p0, Point p1, Point p2, Point p3, double u)
        {
            Point[] left = Bezier.Reparam2(p0, p1, p2, p3, 0.0, u);
            Point[] right = Bezier.Reparam2(p0, p1, p2, p3, u, 1.0);
            // The left piece ends and the right piece starts at the same split point, so right[0]
            // is dropped and the seven points share it as the middle one.
            return new Point[] { left[0], left[1], left[2], left[3], right[1], right[2], right[3] };
        }

        /// <summary>
        /// Evaluates the derivative of a cubic bezier.
        /// </summary>
        /// <param name="p0">First control point.</param>
        /// <param name="p1">Second control point.</param>
        /// <param name="p2">Third control point.</param>
        /// <param name="p3">Fourth control point.</param>
        /// <param name="u">Rate of evaluation.</param>
        /// <returns>Point derivative at the evaluated position.</returns>
        public static Point EvaluateD1(Point p0, Point p1, Point p2, Point p3, double u)
        {
            double m = 1 - u;
            double m2 = m * m;
            double mu = u * m;
            double uu = u * u;
            // These are the Bernstein derivative weights; they sum to zero, so a curve with all
            // points equal has zero derivative everywhere.
            double w0 = 3 * -m2;
            double w1 = 3 * (m2 - mu - mu);
            double w2 = 3 * (mu + mu - uu);
            double w3 = 3 * uu;

            // The derivative is returned as a Point although it is a direction; callers convert it
            // to a vector.
            return new Point(
                p0.X * w0 + p1.X * w1 + p2.X * w2 + p3.X * w3,
                p0.Y * w0 + p1.Y * w1 + p2.Y * w2 + p3.Y * w3);
        }
    }
}
