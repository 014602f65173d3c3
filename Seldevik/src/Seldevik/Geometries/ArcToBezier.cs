/*
 * Approximates a circular arc by a chain of cubic Bezier segments. SplitArc cuts the sweep into
 * equal pieces and returns their boundary points. Convert turns each consecutive pair of points
 * into one cubic segment whose control points lie on the end tangents.
 */
using System;
using System.Windows;
namespace Seldevik.Geometries
{
public class ArcToBezier
{
private double radius;
private Point center;
private Point startPoint;
private Point endPoint;
private double startAngle;
private double endAngle;
public ArcToBezier()
{
}
public ArcToBezier(double radius, Point center, Point startPoint, Point endPoint, double startAngle, double endAngle)
{
this.radius = radius;
this.center = center;
this.startPoint = startPoint;
this.endPoint = endPoint;
this.startAngle = startAngle;
this.endAngle = endAngle;
}
public ArcToBezier(double radius, Point center, double startAngle, double endAngle)
{
this.radius = radius;
this.center = center;
this.startAngle = startAngle;
this.endPoint = new Point(center.X + (radius * Math.Cos(endAngle)),
center.Y + (radius * Math.Sin(endAngle)));
this.endAngle = endAngle;
this.startPoint = new Point(center.X + (radius * Math.Cos(startAngle)),
center.Y + (radius * Math.Sin(startAngle)));
}
public Point[] SplitArc()
{
return SplitArc(Math.PI / 3);
}
/// <summary>
/// Rewrites both angle fields in place, so the sweep always runs toward increasing angle. Example:
/// 0 to 5π/6 with a limit of π/3 gives ceil(2.5)=3 pieces and 4 points.
/// </summary>
public Point[] SplitArc(double maxAngle)
{
while (startAngle < 0) startAngle += (Math.PI * 2);
while (endAngle < startAngle) endAngle += (Math.PI * 2);
if (startAngle == endAngle) throw new ArgumentException("startAngle == endAngle");
double arc = endAngle - startAngle;
int howManySplits = (int)Math.Ceiling(arc / maxAngle);
Point[] result = new Point[howManySplits + 1];//number of points = n = (pts per arc * how many arcs) + 1 for last point
double newArc = arc / howManySplits;
double curTheta = startAngle;
int i = 0;
result[i++] = startPoint;
for (; i < result.Length - 1; i++)
{
curTheta += newArc;
result[i] = new Point(center.X + (radius * Math.Cos(curTheta)),
center.Y + (radius * Math.Sin(curTheta)));
}
result[result.Length - 1] = endPoint;
return result;
}
public Point[] Convert()
{
Point[] NodesArray;
Point[] NodesArray2 = SplitArc();
if (null == NodesArray2 || NodesArray2.Length < 2)
return null;
// Each segment adds two control points and its end point, so n points yield 3n−2 entries: 4 points
// give 10.
NodesArray = new Point[NodesArray2.Length * 3 - 2];
int q, n;
NodesArray[0] = NodesArray2[0];
for (q = 1, n = 1; q < NodesArray2.Length; q++)
{
Point[] tempPoints = getCubicBezierCurveCubeControlpoints(center, NodesArray2[q - 1], NodesArray2[q]);
NodesArray[n++] = tempPoints[1];
NodesArray[n++] = tempPoints[2];
NodesArray[n++] = tempPoints[3];
}
return NodesArray;
}
private static readonly double ARC_OCTANT = (Math.Sqrt(2) - 1) * 4 / 3;
private Point[] getCubicBezierCurveCubeControlpoints(Point arcCenter, Point p1, Point p2)
{
var t1 = p1 - arcCenter;
var t2 = p2 - arcCenter;
// AngleBetween works in degrees; the default π/3 pieces stay under this limit.
if (Vector.AngleBetween(t1, t2) > 90.0)
throw new InvalidOperationException();
// Tangent rays at both ends, each pointing into the span; they cross at the corner toward which
// both handles point.
var c1 = Intersection.IntersectRayXRay(p1, p1 + new Vector(-t1.Y, t1.X),
p2, p2 - new Vector(-t2.Y, t2.X));
if (!c1.HasValue) return null;
// This is half the sweep in radians. The handle scales the tangent length r·tan(half) down to the
// standard 4/3·r·tan(sweep/4).
double halfSpan = Math.Abs(Vector.AngleBetween(t1, t2)) * Math.PI / 360;
double handle = 4.0 / 3 * Math.Tan(halfSpan / 2) / Math.Tan(halfSpan);
var v1 = (c1.Value - p1) * handle;
var v2 = (c1.Value - p2) * handle;
return new[] { p1, p1 + v1, p2 + v2, p2 };
}
}
}
