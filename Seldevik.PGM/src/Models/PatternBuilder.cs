/*
 * Builds PatternPath objects (ordered PatternNode lists, each node holding a location plus
 * previous and next control handles stored relative to it) from arcs, circles, flat cubic Bezier
 * point arrays and WPF PathFigures. CreateArc works out the arc's end points, gets a Bezier point
 * array from ArcToBezier and hands it to CreateFromOpenPolyBezier. CreateFromPathFigure turns each
 * segment into nodes and then calls EnsureSingleNodeLocations to merge nodes that sit at the same
 * location.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Seldevik.Geometries;
using Seldevik.Diagnostics;
namespace Seldevik.PGM.Models
{
	public static partial class PatternBuilder
	{
		/// <summary>
		/// Angles go straight into Math.Cos and Math.Sin, so they are in radians. The point array
		/// from ArcToBezier must hold 3n+1 points, or CreateFromOpenPolyBezier throws.
		/// </summary>
		public static PatternPath CreateArc(Point center, double radius, double startAngle, double endAngle)
		{
			Vector vector = new Vector(radius * Math.Cos(startAngle), radius * Math.Sin(startAngle));
			Vector vector2 = new Vector(radius * Math.Cos(endAngle), radius * Math.Sin(endAngle));
			Point bezierPoint = center + vector;
			Point bezierPoint2 = center + vector2;
			Point[] array = new ArcToBezier(radius, center, bezierPoint, bezierPoint2, startAngle, endAngle).Convert();
			return CreateFromOpenPolyBezier(array);
		}
		/// <summary>
		/// Places four nodes at the top (smaller Y), right, bottom and left of the circle, in that
		/// order, on a closed path. No control handles are set here.
		/// </summary>
		public static PatternPath CreateCircle(Point center, double radius)
		{
			return new PatternPath
			{
				Nodes = 
				{ 
					new PatternNode(center.X, center.Y - radius, true),
					new PatternNode(center.X + radius, center.Y, true),
					new PatternNode(center.X, center.Y + radius, true),
					new PatternNode(center.X - radius, center.Y, true)
				},
				IsClosed = true
			};
		}
		public static PatternPath CreateFromOpenPolyBezier(Point[] points)
		{
			if (points == null)
			{
				return null;
			}
			// The expected layout is anchor, control, control, anchor, repeated, so there is one
			// more point than a multiple of three. For example, 4 points make one curve and 7 make
			// two.
			if (points.Length < 4)
			{
				throw new ArgumentException("Not a valid arrangement of points");
			}
			if (points.Length % 3 != 1)
			{
				throw new ArgumentException("Not a valid arrangement of points");
			}
			PatternPath patternPath = new PatternPath();
			PatternNode patternNode = new PatternNode(points[0]);
			patternNode.NextControl = points[1] - points[0];
			patternPath.Nodes.Add(patternNode);
			// Each pass reads an incoming control, an anchor and an outgoing control. With 7
			// points, only i=2 runs and makes the node at points[3]. With 4 points, the loop body
			// never runs.
			for (int i = 2; i < points.Length - 3; i += 3)
			{
				Point point = points[i];
				Point point2 = points[i + 1];
				Point point3 = points[i + 2];
				patternNode = new PatternNode(point2);
				patternNode.PrevControl = point - point2;
				patternNode.NextControl = point3 - point2;
				patternPath.Nodes.Add(patternNode);
			}
			patternNode = new PatternNode(points[points.Length - 1]);
			patternNode.PrevControl = points[points.Length - 2] - points[points.Length - 1];
			patternPath.Nodes.Add(patternNode);
			// An interior node with a nonzero outgoing handle is marked smooth when its reversed
			// outgoing handle points the same way as its incoming handle. Both are compared as
			// unit vectors rounded to 3 decimals. For example, next (2,0) and prev (-5,0) both
			// become (-1,0), so the node is smooth.
			for (int j = 1; j < patternPath.Nodes.Count - 1; j++)
			{
				Vector nextControl = patternPath.Nodes[j].NextControl;
				if (nextControl.X == 0.0 && nextControl.Y == 0.0)
				{
					continue;
				}
				bool flag = false;
				nextControl.Negate();
				nextControl.Normalize();
				Vector prevControl = patternPath.Nodes[j].PrevControl;
				prevControl.Normalize();
				nextControl.X = Math.Round(nextControl.X, 3);
				nextControl.Y = Math.Round(nextControl.Y, 3);
				prevControl.X = Math.Round(prevControl.X, 3);
				prevControl.Y = Math.Round(prevControl.Y, 3);
				if (nextControl == prevControl)
				{
					flag = true;
				}
				if (flag)
				{
					patternPath.Nodes[j].IsSmooth = true;
				}
			}
			if (patternPath.Nodes.Count > 0)
			{
				patternPath.Nodes.Last().IsSmooth = false;
			}
			return patternPath;
		}
		public static PatternPath CreateFromPathFigure(PathFigure figure)
		{
			if (figure == null)
			{
				return null;
			}
			PatternPath patternPath = new PatternPath();
			PatternNode patternNode = new PatternNode(figure.StartPoint);
			patternPath.IsClosed = figure.IsClosed;
			patternPath.Nodes.Add(patternNode);
			// Quadratic and arc segments only log a warning, so their end points never become
			// nodes.
			foreach (PathSegment segment in figure.Segments)
			{
				if (segment is LineSegment)
				{
					LineSegment lineSegment = segment as LineSegment;
					PatternNode item = new PatternNode(lineSegment.Point);
					patternPath.Nodes.Add(item);
				}
				else if (segment is PolyLineSegment)
				{
					PointCollection points2 = (segment as PolyLineSegment).Points;
					foreach (Point item2 in points2)
					{
						PatternNode item3 = new PatternNode(item2);
						patternPath.Nodes.Add(item3);
					}
				}
				else if (segment is BezierSegment)
				{
					BezierSegment bezierSegment = segment as BezierSegment;
					// The segment's first control becomes the outgoing handle of the node the
					// segment starts from.
					PatternNode patternNode2 = patternPath.Nodes.Last();
					patternNode2.NextControl = bezierSegment.Point1 - patternNode2.Location;
					PatternNode patternNode3 = new PatternNode(bezierSegment.Point3);
					patternNode3.PrevControl = bezierSegment.Point2 - patternNode3.Location;
					patternPath.Nodes.Add(patternNode3);
				}
				else if (segment is PolyBezierSegment)
				{
					PointCollection points = (segment as PolyBezierSegment).Points;
					bool flag = false;
					PatternNode patternNode4 = null;
					for (int i = 0; i < points.Count; i += 3)
					{
						PatternNode patternNode5 = patternPath.Nodes.Last();
						patternNode5.NextControl = points[i] - patternNode5.Location;
						patternNode4 = new PatternNode(points[i + 2]);
						patternNode4.PrevControl = points[i + 1] - patternNode4.Location;
						patternPath.Nodes.Add(patternNode4);
						// Every triple after the first starts at a node created by this same
						// segment. That joint is marked smooth without checking its handle
						// directions.
						flag = i > 0;
						if (flag)
						{
							patternNode5.IsSmooth = true;
						}
					}
				}
				else if (segment is QuadraticBezierSegment)
				{
					Logger.Warn("Encountered QuadraticBezierSegment. If there are any at all it means the loaded pattern is semi-corrupted. Please report this to the project page.");
				}
				else if (segment is PolyQuadraticBezierSegment)
				{
					Logger.Warn("Encountered PolyQuadraticSegment. If there are any at all it means the loaded pattern is semi-corrupted. Please report this to the project page.");
				}
				else if (segment is ArcSegment)
				{
					Logger.Warn("Encountered ArcSegment. That means the loaded pattern is at least partially corrupted. Please report this to the project page.");
				}
			}
			// This merges, for example, a closing segment that ends back on the start point.
			EnsureSingleNodeLocations(patternPath);
			return patternPath;
		}
		/// <summary>
		/// Merges consecutive nodes at one location into the first of them, which takes the outgoing
		/// handle of the last; on a closed path a last node at the first node's location merges into
		/// the first, which takes its incoming handle.
		/// </summary>
		public static void EnsureSingleNodeLocations(PatternPath path)
		{
			// Walks backward so that RemoveAt only shifts nodes that have already been visited.
			// The kept node keeps its own incoming handle.
			for (int i = path.Nodes.Count - 1; i > 0; i--)
			{
				if (path.Nodes[i].Location == path.Nodes[i - 1].Location)
				{
					path.Nodes[i - 1].NextControl = path.Nodes[i].NextControl;
					path.Nodes.RemoveAt(i);
				}
			}
			if (path.IsClosed && path.Nodes.Count > 2 && path.Nodes.Last().Location == path.Nodes[0].Location)
			{
				path.Nodes[0].PrevControl = path.Nodes.Last().PrevControl;
				path.Nodes.RemoveAt(path.Nodes.Count - 1);
			}
		}
	}
}
