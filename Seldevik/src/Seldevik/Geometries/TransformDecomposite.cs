/*
 * Decomposes an affine mapping into rotation, X and Y scale, horizontal skew and translation, and
 * rebuilds a WPF TransformGroup from those values. The mapping can be given as a Transform, as
 * three points, or as an origin plus two vectors. Each of these three constructors passes an
 * origin and two basis vectors to init, which derives all six properties.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Geometries
{
    public class TransformDecomposite
    {
        /// <summary>
        /// Identity values, so ToTransform on a default instance returns a group that leaves points
        /// unchanged.
        /// </summary>
        public TransformDecomposite()
        {
            RotateAngle = 0.0;
            ScaleX = 1.0;
            ScaleY = 1.0;
            TranslateX = 0.0;
            TranslateY = 0.0;
            SkewX = 0.0;
        }

        /// <summary>
        /// Maps the origin and both unit points, then subtracts the mapped origin, so v1 and v2
        /// hold only the non-translation part of the mapping.
        /// </summary>
        public TransformDecomposite(Transform transform)
        {
            var zero = new Point(0.0, 0.0);
            var unitX = new Point(1.0, 0.0);
            var unitY = new Point(0.0, 1.0);

            var origin = transform.Transform(zero);
            var outputX = transform.Transform(unitX);
            var outputY = transform.Transform(unitY);

            var v1 = outputX - origin;
            var v2 = outputY - origin;

            init(origin, v1, v2);
        }

        public TransformDecomposite(Point b0, Point b1, Point b2)
        {
            var v1 = b1 - b0;

            var v2 = b2 - b0;

            init(b0, v1, v2);
        }

        public TransformDecomposite(Point b0, Vector v1, Vector v2)
        {
            init(b0, v1, v2);
        }

        private void init(Point p0, Vector v1, Vector v2)
        {
            // AngleBetween returns signed degrees. With v1=(1,0) and v2=(1,1), theta is 45, so
            // SkewX is 45 and ScaleY is √2·cos45° = 1. With v2=(0,-1), theta is -90, so SkewX is
            // 180 and ScaleY is -1, which encodes the mirroring.
            var theta = Vector.AngleBetween(v1, v2);

            RotateAngle = Vector.AngleBetween(new Vector(1.0, 0.0), v1);
            ScaleX = v1.Length;
            SkewX = 90.0 - theta;
            ScaleY = v2.Length * Math.Cos(SkewX * Math.PI / 180.0);
            TranslateX = p0.X;
            TranslateY = p0.Y;
        }

        public Transform ToTransform()
        {
            // TransformGroup applies its children in list order, so scale, skew, rotate and
            // translate must stay in this order to match the decomposition in init.
            TransformGroup transform = new TransformGroup {
                Children = {
                    new ScaleTransform(ScaleX, ScaleY),
                    new SkewTransform(SkewX, 0.0),
                    new RotateTransform(RotateAngle),
                    new TranslateTransform(TranslateX, TranslateY)
                }
            };
            return transform;
        }

        public double RotateAngle { get; set; }

        public double ScaleX { get; set; }

        public double ScaleY { get; set; }

        public double TranslateX { get; set; }

        public double TranslateY { get; set; }

        public double SkewX { get; set; }

        public override string ToString()
        {
            return String.Format(
                @"RotateAngle:{0}, ScaleX:{1}, ScaleY:{2}, TranslateX:{3}, TranslateY:{4}, SkewX:{5}",
                RotateAngle, ScaleX, ScaleY, TranslateX, TranslateY, SkewX);
        }
    }
}
