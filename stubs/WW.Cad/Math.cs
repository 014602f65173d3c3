// Stand-in for the WW.Math part of the outside CAD library (WW.Cad), which no registry serves here.
// Only the members the project calls; written from the project's callers.
using System.Collections.Generic;
using System.Globalization;

namespace WW.Math
{
	public struct Point2D
	{
		public double X;
		public double Y;

		public Point2D(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public struct Point3D
	{
		public double X;
		public double Y;
		public double Z;

		public Point3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}", X, Y, Z);
		}
	}

	/// <summary>A homogeneous point; converting to Point3D divides by W when W is not zero.</summary>
	public struct Vector4D
	{
		public double X;
		public double Y;
		public double Z;
		public double W;

		public Vector4D(double x, double y, double z, double w)
		{
			X = x;
			Y = y;
			Z = z;
			W = w;
		}

		public static explicit operator Point3D(Vector4D v)
		{
			if (v.W == 0 || v.W == 1)
				return new Point3D(v.X, v.Y, v.Z);
			return new Point3D(v.X / v.W, v.Y / v.W, v.Z / v.W);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}", X, Y, Z, W);
		}
	}
}

namespace WW.Math.Geometry
{
	public class Polyline4D : List<WW.Math.Vector4D>
	{
	}
}

namespace WW.Drawing
{
	public struct ArgbColor
	{
		public int Argb;

		public ArgbColor(int argb)
		{
			Argb = argb;
		}
	}
}
