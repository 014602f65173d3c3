/*
 * Evaluates a 2D rational B-spline (NURBS) curve and samples it into a list of points. The Cox–de
 * Boor recursion in Nik computes each control point's basis value at a parameter, using N and N1
 * as the left and right blending coefficients. GetFitPoints walks the parameter from the first
 * knot to the last knot. At each step it weights the basis values, normalises them by their sum,
 * and blends the control points. Knots must hold at least ControlPoints.Count + Degree + 1 values.
 * Weights, if not empty, needs one entry per control point.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Seldevik.Geometries
{
    public class Nurbs
    {
        public int Degree { get; set; }
        public ObservableCollection<Point> ControlPoints { get; } = new ObservableCollection<Point>();
        public ObservableCollection<float> Knots { get; } = new ObservableCollection<float>();
        public ObservableCollection<float> Weights { get; } = new ObservableCollection<float>();


        /// <summary>
        /// Left Cox–de Boor coefficient (u - t[i]) / (t[i+k] - t[i]); a zero-length knot span
        /// returns 0 instead of dividing by zero.
        /// </summary>
        private float N(int i, int k, float u)
        {
            float n1 = Knots[i + k] - Knots[i];
            float n = n1;
            switch (n)
            {
                case default(float):           return 0;
            }
            return (u - Knots[i]) / n;
        }
        /// <summary>
        /// Right coefficient (t[i+k+1] - u) / (t[i+k+1] - t[i+1]), with the same zero-span rule as
        /// N.
        /// </summary>
        private float N1(int i, int k, float u)
        {
            float n1 = Knots[i + k + 1] - Knots[i + 1];
            float n = n1;
            switch (n)
            {
                case default(float):           return 0;
            }
            return (Knots[i + k + 1] - u) / n;
        }
        private float Nik(int i, int k, float u)
        {
            switch (k)
            {
                case 0:
                    // Degree 0 is the indicator of the knot span, inclusive at both ends.
                    return u >= Knots[i] && u <= Knots[i + 1] ? 1 : 0;
                default:
                    float n1 = Nik(i, k - 1, u);
                    float n = Nik(i + 1, k - 1, u);
                    // A coefficient is only evaluated when its lower-degree basis is nonzero, so
                    // zero terms cost no division.
                    return (n1 != 0 ? N(i, k, u) * n1 : 0) + (n != 0 ? N1(i, k, u) * n : 0);

            }
        }
        public List<Point> GetFitPoints(int num_segments = 20)
        {
            
                // For knots 0..1 and 20 segments the step is 0.05, giving parameters 0, 0.05, 0.10
                // and so on.
                float step = (Knots.Last() - Knots.First()) / num_segments; // param goes first .. last for full range

                float g = Knots.First();
                List<Point> pointList = new List<Point>();
                while (g <= Knots.Last())
                {
                    Point next_point = default;
                    var temps = new List<float>();
                    for (int i = 0; i < ControlPoints.Count(); i++)
                    {

                        float temp = Nik(i, Degree, g);

                        // With no weights every control point weighs 1, so the curve is a plain
                        // B-spline.
                        if (Weights == null || Weights.Count == 0)
                        {
                            temps.Add(1.0f * temp);
                        }
                        else
                        {
                            temps.Add(Weights[i] * temp);
                        }
                    }
                    float denom = temps.Sum();

                    for (int i = 0; i < ControlPoints.Count(); i++)
                    {
                        // If every weighted basis value is zero, denom is zero and the point stays
                        // at (0,0).
                        if (temps[i] != default && denom != default)
                        {
                            float temp = temps[i] / denom;

                            if (temp != default)
                            {
                                next_point = new Point(next_point.X + (ControlPoints[i].X * temp), next_point.Y + (ControlPoints[i].Y * temp));
                            }
                        }
                    }
                    pointList.Add(next_point);
                    g += step;
                }
                return pointList;
        }
    }
}
