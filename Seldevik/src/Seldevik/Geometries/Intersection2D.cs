/*
 * Finds where a cubic Bézier curve crosses a line segment, and where two line segments cross. Each
 * hit is returned as an InterX holding the parameter on each shape and the point itself.
 * CubicBezXLine turns the control coordinates into power-basis coefficients and puts them into the
 * line's implicit equation. It then solves the resulting cubic, and SolveCubic falls back to
 * SolveQuadratic and SolveLinear as leading coefficients become zero. Roots outside [0,1] become
 * NaN or are dropped, and each remaining hit is checked against the segment with
 * Math2D.LinearParameter.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries
{
    public static class Intersection2D
    {
        public static IEnumerable<InterX> CubicBezXLine(double[] Px, double[] Py, double[] Lx, double[] Ly)
        {
            // CubicCoeffs returns the t³ coefficient first and the constant last, which is the
            // order SolveCubic expects.
            double[] A = CubicCoeffs(Px[0],Px[1],Px[2],Px[3]);
            double[] B = CubicCoeffs(Py[0],Py[1],Py[2],Py[3]);
            // a·x + b·y + c = 0 is the infinite line through both Lx/Ly points; for (0,0)-(2,0) it
            // gives a=0, b=2, c=0, so the line is 2y = 0.
            double a = Ly[0] - Ly[1];
            double b = Lx[1] - Lx[0];
            double c = Lx[0] * (Ly[1] - Ly[0]) - Ly[0] * (Lx[1] - Lx[0]);
            // Putting x(t) and y(t) into the line equation gives one cubic in t, and c only adds
            // to the constant term.
            double[] R = new double[] { a*A[0] + b*B[0], a*A[1] + b*B[1], a*A[2] + b*B[2], a*A[3] + b*B[3] + c };
            double[] Roots = SolveCubic(R);

            foreach (var param in Roots)
            {
                if(double.IsNaN(param)) continue;
                if(param > 1 || param < 0) continue;
                // EvaluableCubic takes the constant first, so the coefficients are passed in
                // reverse.
                var nx = Math2D.EvaluableCubic(A[3], A[2], A[1], A[0], param);
                var ny = Math2D.EvaluableCubic(B[3], B[2], B[1], B[0], param);
                var lp = Math2D.LinearParameter(Lx[0],Ly[0],Lx[1],Ly[1],nx,ny);
                // A root only puts the point on the infinite line, so lp checks that it also lies
                // between the segment's ends.
                if(lp < 0) continue;
                if(lp > 1) continue;
                yield return new InterX(param,lp,new Point(nx,ny));
            }
        }

        static double[] CubicCoeffs(double a, double b, double c, double d)
        {
            double[] Sols = new double[4];
            // This is the expansion of (1-t)³a + 3t(1-t)²b + 3t²(1-t)c + t³d; with a=b=c=0 and d=1
            // it yields {1,0,0,0}, meaning t³.
            Sols[0] = -a + 3*b - 3*c + d;
            Sols[1] = 3*a - 6*b + 3*c;
            Sols[2] = -3*a + 3*b;
            Sols[3] = a;

            return Sols;
        }

        static double[] SolveCubic(double[] Coeffs)
        {
            double a = Coeffs[0];
            double b = Coeffs[1];
            double c = Coeffs[2];
            double d = Coeffs[3];
            double A,B,C,Q,R,T,S,U,Im; //use for cubics
            double[] x = new double[3]; //roots

            //Trivial case: not a cubic
            if ( a == 0f ) return SolveQuadratic(b,c,d);

            // Dividing by a makes the cubic monic; Q and R are Cardano's terms and T is its
            // discriminant.
            A = b/a; B = c/a; C = d/a;
            Q = (3*B-Math.Pow(A,2))/9;
            R = (9*A*B-27*C-2*Math.Pow(A,3))/54;
            T = Math.Pow(Q, 3)+ Math.Pow(R,2);

            if (T >= 0)
            {
                // The sign is applied after taking the cube root of the absolute value, because
                // Math.Pow returns NaN for a negative base with a fractional exponent.
                S = Math.Sign(R + Math.Sqrt(T)) * Math.Pow(Math.Abs(R + Math.Sqrt(T)), 1.0 / 3);
                U = Math.Sign(R - Math.Sqrt(T)) * Math.Pow(Math.Abs(R - Math.Sqrt(T)), 1.0 / 3);
                x[0] = -A/3 + (S + U);
                x[1] = -A/3 - (S + U)/2;
                x[2] = x[1];
                // Im is the imaginary part of the other two roots; because the test against zero
                // is exact, x[1] survives only when the roots are exactly repeated.
                Im = Math.Abs(Math.Sqrt(3) * (S - U) / 2);
                //discard complex roots
                if (Im != 0)
                {
                    x[1] = double.NaN;
                    x[2] = double.NaN;
                }
            }
            else
            {
                // T < 0 forces Q < 0, so the square root is real and this branch yields three real
                // roots.
                double th = Math.Acos(R / Math.Sqrt(-Math.Pow(Q, 3)));
                x[0] = 2*Math.Sqrt(-Q)*Math.Cos(th/3) - A/3;
                x[1] = 2*Math.Sqrt(-Q)*Math.Cos((th + 2*Math.PI)/3) - A/3;
                x[2] = 2*Math.Sqrt(-Q)*Math.Cos((th + 4*Math.PI)/3) - A/3;
            }

            int i;
            // Out-of-range roots become NaN rather than being removed, so this path always returns
            // three entries.
            for (i = 0; i < 3; i++)
                if (x[i] < 0f || x[i] > 1f)
                    x[i] = double.NaN;
            return x;
        }

        static double[] SolveQuadratic(double a, double b, double c)
        {
            List<double> s = new List<double>();

            if (a == 0) return SolveLinear(b, c);

            double D = b*b - 4*a*c;

            if (D == 0)
            {
                s.Add(-b/(2*a));
            }
            else if (D > 0)
            {
                double T2 = Math.Sqrt(D);
                s.Add((-b-T2)/(2*a));
                s.Add((-b+T2)/(2*a));
            }
            else
            {
                // A negative discriminant means there are no real roots, so the result is empty.
                return s.ToArray();
            }

            for (int i = 0; i < s.Count; i++)
                if (s[i] < 0f || s[i] > 1f)
                    s[i] = double.NaN;
            return s.ToArray();
        }

        static double[] SolveLinear(double a, double b)
        {
            double root = -b / a;

            if (a == 0)
            {
                return new double[0];
            }
            else
            {
                if (root < 0 || root > 1) return new double[0];
                // One solution
                else return new double[1] { root };
            }
        }
        public static InterX LineXLine(Point ps1, Point pe1, Point ps2, Point pe2)
        {
            double a = (pe1.Y - ps1.Y);
            double b = (ps1.X - pe1.X);
            double c = (pe2.Y - ps2.Y);
            double d = (ps2.X - pe2.X);
            // den is the determinant of the two line equations and is zero when they are parallel;
            // for (0,0)-(2,2) against (0,2)-(2,0) it is -8.
            double den = a * d - c * b;
            if (den == 0f) return null; // Lines are parallel or co linear.

            double x1 = a * ps1.X + b * ps1.Y;
            double x2 = c * ps2.X + d * ps2.Y;

            // By Cramer's rule the example gives x1=0 and x2=-4, so cp=(1,1), and both parameters
            // then come out as 0.5.
            Point cp = new Point((d*x1 - b*x2) /den,(a*x2 - c*x1) /den);

            double ax = Math2D.LinearParameter(ps1.X,ps1.Y,pe1.X,pe1.Y,cp.X,cp.Y);
            if(ax > 1 || ax < 0) return null;
            double cx = Math2D.LinearParameter(ps2.X,ps2.Y,pe2.X,pe2.Y,cp.X,cp.Y);
            if(cx > 1 || cx < 0) return null;
            return new InterX(ax,cx,cp);
        }
    }

    /// <summary>
    /// T is the parameter on the first shape, S the parameter on the line segment, and Location the
    /// shared point.
    /// </summary>
    public class InterX //abstraction of an intersection structure
    {
        double _t;
        double _s;
        Point _l;
        public InterX(double t, double s, Point location)
        {
            T = t;
            S = s;
            Location = location;
        }
        public double T {get => _t; set => _t = value;}
        public double S {get => _s; set => _s = value;}
        public Point Location {get => _l; set => _l = value;}
        
    }

    public static class Math2D
    {
        /// <summary>
        /// Returns d + c·t + b·t² + a·t³, building the powers of t one step at a time.
        /// </summary>
        public static double EvaluableCubic(double d, double c, double b, double a, double t)
        {
            double a1 = d;

            double tp2 = t;
            a1 += c * tp2;

            tp2 *= t;
            a1 += b * tp2;

            tp2 *= t;
            return a1 + a*tp2;
        }

        /// <summary>
        /// Here coeffs[0] is the constant and higher indices are higher powers, the reverse of
        /// CubicCoeffs.
        /// </summary>
        public static double EvaluatePolynomial(double[] coeffs, double t)
        {
            double output = coeffs[0];
            double tpow = 1f;
            for (int x = 1; x < coeffs.Length; x++)
            {
                tpow *= t;
                output += tpow * coeffs[x];
            }
            return output;
        }

        /// <summary>
        /// Divides along the axis with the larger extent, which avoids dividing by a near-zero
        /// span; a zero-length segment divides by zero.
        /// </summary>
        public static double LinearParameter(double sx, double sy, double ex, double ey, double tx, double ty)
        {
            double dx = ex - sx;
            double dy = ey - sy;

            if(Math.Abs(dx) > Math.Abs(dy)) { return (tx - sx)/dx;}
            else
            return (ty - sy)/dy;
        }

        /// <summary>
        /// Gives the same highest-power-first coefficients as CubicCoeffs, built from repeated sums
        /// in place of multiplication.
        /// </summary>
        public static double[] BezierCoeffs(double p0, double p1, double p2,  double p3)
        {
            var a  = p1 + p1 + p1;
            var b = p2 + p2 + p2;
            var c = p0 + p0 + p0;
            return new double[]  {
                p3 -b + a- p0,
                b-a-a+c,
                a-c,
                p0};
        }
    }
}
