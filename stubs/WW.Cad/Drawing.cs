// Stand-in for the wireframe drawing part of the outside CAD library (WW.Cad), which no registry serves
// here. Plain stand-in: nothing here renders a model; a factory receives only what its caller hands it.
using System.Collections.Generic;
using WW.Cad.Model.Entities;
using WW.Drawing;
using WW.Math;
using WW.Math.Geometry;

namespace WW.Cad.Drawing
{
	public class Wireframe
	{
	}

	public abstract class BaseWireframeGraphicsFactory
	{
		public virtual void CreateDot(DxfEntity hostEntity, Wireframe wireframe, ArgbColor color, bool isConstructionLayerEntity, Vector4D point)
		{
		}

		public virtual void CreateLine(DxfEntity hostEntity, Wireframe wireframe, ArgbColor color, bool isConstructionLayerEntity, Vector4D start, Vector4D end)
		{
		}

		public virtual void CreatePath(DxfEntity hostEntity, Wireframe wireframe, ArgbColor color, bool isConstructionLayerEntity, IList<Polyline4D> points, bool isClosed)
		{
		}

		public virtual void CreatePathAsOne(DxfEntity hostEntity, Wireframe wireframe, ArgbColor color, bool isConstructionLayerEntity, IList<Polyline4D> paths, bool isClosed)
		{
		}
	}
}
