/*
 * Overrides the wireframe callbacks of BaseWireframeGraphicsFactory to collect geometry instead of
 * drawing it. CreatePath and CreatePathAsOne append every vertex of each polyline, cast to a 3D
 * point, to the public points list in call order, so the list grows across calls and entities.
 * CreatePath also writes each vertex to the console. Dots and lines are only written to the
 * console and never reach the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WW.Cad.Drawing;

internal class WireframeGraphicsFactory : BaseWireframeGraphicsFactory
{
	public override void CreateDot(WW.Cad.Model.Entities.DxfEntity hostEntity, Wireframe wireframe, WW.Drawing.ArgbColor color, bool isConstructionLayerEntity, WW.Math.Vector4D point)
	{
		Console.WriteLine("Create Dot {0}", ((WW.Math.Point3D)point).ToString());
	}

	public override void CreateLine(WW.Cad.Model.Entities.DxfEntity hostEntity, Wireframe wireframe, WW.Drawing.ArgbColor color, bool isConstructionLayerEntity, WW.Math.Vector4D start, WW.Math.Vector4D end)
	{
		WW.Math.Point3D endPoint = (WW.Math.Point3D)end;
		WW.Math.Point3D startPoint = (WW.Math.Point3D)start;
		Console.WriteLine("Create line from: {0} till: {1}", start.ToString(), end.ToString());
	}

	public override void CreatePath(WW.Cad.Model.Entities.DxfEntity hostEntity, Wireframe wireframe, WW.Drawing.ArgbColor color, bool isConstructionLayerEntity, IList<WW.Math.Geometry.Polyline4D> points, bool isClosed)
	{
		foreach (var item in points)
		{
			WW.Math.Point3D firstPoint = new WW.Math.Point3D();
			foreach (var point in item)
			{
				// Each Vector4D is cast to Point3D before it is stored, and nothing here clears
				// the list, so vertices of earlier paths stay in it.
				firstPoint = (WW.Math.Point3D)(point);
				this.points.Add(firstPoint);

				Console.WriteLine(" First point! {0}", firstPoint.ToString());
				continue;
			}
			Console.WriteLine("End loop! ");

		}
	}

	/// <summary>
	/// Every vertex of every path passed here is added to the points list in order.
	/// </summary>
	public override void CreatePathAsOne(WW.Cad.Model.Entities.DxfEntity hostEntity, Wireframe wireframe, WW.Drawing.ArgbColor color, bool isConstructionLayerEntity, IList<WW.Math.Geometry.Polyline4D> paths, bool isClosed)
	{
		SetPoints(paths);


	}

	private void SetPoints(IList<WW.Math.Geometry.Polyline4D> paths)
	{
		foreach (var item in paths)
		{
			foreach (var point in item)
			{
				WW.Math.Point3D firstPoint = (WW.Math.Point3D)point;
				this.points.Add(firstPoint);
			}
		}
	}

	/// <summary>
	/// Filled in this class only by CreatePath and CreatePathAsOne, and never emptied here.
	/// </summary>
	public List<WW.Math.Point3D> points = new List<WW.Math.Point3D>();
}
