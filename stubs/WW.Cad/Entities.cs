// Stand-in for the entity classes of the outside CAD library (WW.Cad), which no registry serves here.
// Only the members the project calls; the entity types the project only tests for are empty.
using System.Collections.Generic;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.Model.Entities
{
	/// <summary>
	/// Empty here. The library's base entity carries layer and colour members, and none of them
	/// exist in this code.
	/// </summary>
	public abstract class DxfEntity
	{
	}

	public class DxfLine : DxfEntity
	{
		public Point3D Start { get; set; }
		public Point3D End { get; set; }
	}

	public class DxfCircle : DxfEntity
	{
		public Point3D Center { get; set; }
		public double Radius { get; set; }
	}

	public class DxfText : DxfEntity
	{
		public string Text { get; set; }
		public Point3D AlignmentPoint1 { get; set; }
		public double Height { get; set; }
		/// <summary>Degrees.</summary>
		public double Rotation { get; set; }
	}

	public class DxfMText : DxfEntity
	{
		public string Text { get; set; }
		public Point3D InsertionPoint { get; set; }
		public double Height { get; set; }
	}

	public class DxfInsert : DxfEntity
	{
		public DxfInsert()
		{
		}

		public DxfInsert(DxfBlock block, Point3D insertionPoint)
		{
			Block = block;
			InsertionPoint = insertionPoint;
		}

		public DxfBlock Block { get; set; }
		public Point3D InsertionPoint { get; set; }
	}

	public class DxfVertex2D : DxfEntity
	{
		public DxfVertex2D(double x, double y)
		{
			Position = new Point2D(x, y);
		}

		public Point2D Position { get; set; }
		public bool IsSplineControlPoint { get; set; }
	}

	public class DxfPolyline2D : DxfEntity
	{
		public DxfPolyline2D()
		{
			Vertices = new List<DxfVertex2D>();
		}

		public List<DxfVertex2D> Vertices { get; private set; }
		public bool Closed { get; set; }
	}

	public class DxfLwPolyline : DxfEntity
	{
		public class Vertex
		{
			public Vertex(double x, double y)
			{
				Position = new Point2D(x, y);
			}

			public Point2D Position { get; set; }
		}

		public DxfLwPolyline()
		{
			Vertices = new List<Vertex>();
		}

		public List<Vertex> Vertices { get; private set; }
		public bool Closed { get; set; }
	}

	public class DxfSpline : DxfEntity
	{
		public DxfSpline()
		{
			ControlPoints = new List<Point3D>();
			Knots = new List<double>();
		}

		public List<Point3D> ControlPoints { get; private set; }
		public List<double> Knots { get; private set; }
		public int Degree { get; set; }
		public bool Closed { get; set; }
	}

	/// <summary>
	/// Empty here: these types hold none of the library's data, so only type tests on them work.
	/// </summary>
	public class DxfPoint : DxfEntity { }
	public class Dxf3DFace : DxfEntity { }
	public class DxfDimension : DxfEntity { }
	public class DxfEllipse : DxfEntity { }
	public class DxfHatch : DxfEntity { }
	public class DxfLeader : DxfEntity { }
	public class DxfMeshFace : DxfEntity { }
	public class DxfMLine : DxfEntity { }
	public class DxfPolyline2DSpline : DxfEntity { }
	public class DxfRasterImage : DxfEntity { }
	public class DxfRay : DxfEntity { }
	public class DxfSequenceEnd : DxfEntity { }
	public class DxfSolid : DxfEntity { }
	public class DxfTable : DxfEntity { }
	public class DxfTolerance : DxfEntity { }
	public class DxfVertex : DxfEntity { }
	public class DxfViewport : DxfEntity { }
	public class DxfXLine : DxfEntity { }
}
