/*
 * Builds WPF path geometries and reads vertex lists back out of path figures. It handles only
 * straight-line segments.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Geometries
{
    public static class PathGeometryHelper
    {
        public static PathGeometry CreateLine(Point s, Point e)
        {
            PathFigure pathFigure = new PathFigure();


            // The figure is attached before its start point is set; because the geometry holds the
            // same PathFigure object, the later assignments still show up in the result.
            PathGeometry pathGeometry = new PathGeometry { Figures = { pathFigure } };
            pathFigure.StartPoint = s;
            pathFigure.Segments.Add(new LineSegment(e, true));
            return pathGeometry;
        }
        /// <summary>
        /// Enumeration is lazy, so an unsupported segment type throws only when enumeration reaches
        /// it, after the earlier points have already been yielded.
        /// </summary>
        public static IEnumerable<Point> EnumeratePoints(this PathFigure figure)
        {
            yield return figure.StartPoint;
            foreach (PathSegment segment in figure.Segments)
            {
                if (segment is LineSegment lineSegment)
                {
                    yield return lineSegment.Point;
                }
                else if (segment is PolyLineSegment polyLineSegment)
                {
                    foreach (Point point in polyLineSegment.Points)
                    {
                        yield return point;
                    }
                }
                else
                {
                    throw new System.NotSupportedException("TODO: handle all PathSegment types");
                }
            }
        }

        /// <summary>
        /// Wraps a single figure in a new geometry so callers can render or hit-test it.
        /// </summary>
        public static PathGeometry ToPathGeometry(this PathFigure figure)
        {
            return new PathGeometry { Figures = { figure } };
        }
    }
}
