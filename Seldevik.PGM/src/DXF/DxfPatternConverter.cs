using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Seldevik.PGM.Models;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Converts a loaded CAD model into a pattern design, as DxfDrawingConverter does into a drawing:
	/// each inserted block becomes a piece (one part per block), and the other model-space entities
	/// belong to the design. Entity kinds that give no path or text are left out. Coordinates are read
	/// into millimetres, as the writers take them; an inch drawing keeps "inch" as its unit.
	/// </summary>
	public class DxfPatternConverter
	{
		private double scale = 1.0;

		public PatternDesign ConvertModel(DxfModel model)
		{
			PatternDesign design = new PatternDesign();
			bool inches = model.Header.InsUnits == DrawingUnits.Inches;
			scale = inches ? UnitConvert.InchToMM(1.0) : 1.0;
			// Babel reads the design's units by the UnitMethod names.
			design.Units = inches ? UnitMethod.inch.ToString() : UnitMethod.mm.ToString();
			Dictionary<DxfBlock, PatternPiece> pieces = new Dictionary<DxfBlock, PatternPiece>();

			foreach (DxfEntity entity in model.Entities)
			{
				DxfInsert insert = entity as DxfInsert;
				if (insert != null)
				{
					if (insert.Block == null || pieces.ContainsKey(insert.Block))
						continue;
					PatternPiece piece = ConvertBlock(insert.Block);
					pieces.Add(insert.Block, piece);
					design.Pieces.Add(piece);
					design.Parts.Add(new PatternPart { Name = piece.Name, Piece = piece });
					continue;
				}

				PatternEntity converted = ConvertEntity(entity);
				if (converted != null)
					design.Entities.Add(converted);
			}
			return design;
		}

		private PatternPiece ConvertBlock(DxfBlock block)
		{
			PatternPiece piece = new PatternPiece();
			piece.Name = block.Name;
			foreach (DxfEntity entity in block.Entities)
			{
				PatternEntity converted = ConvertEntity(entity);
				if (converted != null)
					piece.Entities.Add(converted);
			}
			return piece;
		}

		private PatternEntity ConvertEntity(DxfEntity entity)
		{
			if (entity is DxfLine line)
			{
				PatternPath path = new PatternPath();
				path.Nodes.Add(new PatternNode(ToPoint(line.Start.X, line.Start.Y)));
				path.Nodes.Add(new PatternNode(ToPoint(line.End.X, line.End.Y)));
				return path;
			}
			if (entity is DxfCircle circle)
			{
				PatternPath path = PatternBuilder.CreateCircle(ToPoint(circle.Center.X, circle.Center.Y), circle.Radius * scale);
				path.IsCircle = true;
				return path;
			}
			if (entity is DxfLwPolyline lwPolyline)
			{
				PatternPath path = new PatternPath();
				foreach (DxfLwPolyline.Vertex vertex in lwPolyline.Vertices)
					path.Nodes.Add(new PatternNode(ToPoint(vertex.Position.X, vertex.Position.Y)));
				path.IsClosed = lwPolyline.Closed;
				return path;
			}
			if (entity is DxfPolyline2D polyline)
			{
				PatternPath path = new PatternPath();
				foreach (DxfVertex2D vertex in polyline.Vertices)
					path.Nodes.Add(new PatternNode(ToPoint(vertex.Position.X, vertex.Position.Y), vertex.IsSplineControlPoint));
				path.IsClosed = polyline.Closed;
				return path;
			}
			if (entity is DxfSpline spline)
				return ConvertSpline(spline);
			if (entity is DxfText text)
				return new PatternText { Value = text.Text, Location = ToPoint(text.AlignmentPoint1.X, text.AlignmentPoint1.Y), Size = text.Height * scale, Rotate = text.Rotation };
			if (entity is DxfMText mText)
				return new PatternText { Value = mText.Text, Location = ToPoint(mText.InsertionPoint.X, mText.InsertionPoint.Y), Size = mText.Height * scale };
			return null;
		}

		/// <summary>
		/// Control points laid out as node, handle, handle, node ... (3n + 1 points) become a Bezier
		/// path; any other count becomes a polyline through the control points.
		/// </summary>
		private PatternPath ConvertSpline(DxfSpline spline)
		{
			Point[] points = spline.ControlPoints.Select(p => ToPoint(p.X, p.Y)).ToArray();
			PatternPath path;
			if (points.Length >= 4 && points.Length % 3 == 1)
				path = PatternBuilder.CreateFromOpenPolyBezier(points);
			else
			{
				path = new PatternPath();
				foreach (Point point in points)
					path.Nodes.Add(new PatternNode(point));
			}
			path.IsClosed = spline.Closed;
			return path;
		}

		private Point ToPoint(double x, double y)
		{
			return new Point(x * scale, y * scale);
		}
	}
}
