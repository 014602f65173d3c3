/*
 * Turns a geometry into a filled outline around it. GetSurroundingsGeometry widens the shape with
 * a round pen, outlines the result, then hands it to GetOuterGeometry2, which merges the figures
 * into their combined filled area. If any stage throws, the output of the previous stage is
 * returned. The two To helpers gather several geometries into one group or one path, and
 * GetOuterGeometry picks outer figures by comparing the areas of their bounding boxes.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Media;

namespace Seldevik.Plotting
{
    public static class GeometryExtension
    {
        /// <summary>
        /// Adds each geometry as a child, in sequence order; an empty sequence gives an empty
        /// group.
        /// </summary>
        public static GeometryGroup ToGeometryGroup(this IEnumerable<Geometry> geometries)
        {
            var result = new GeometryGroup();

            geometries.ToList().ForEach(g => result.Children.Add(g));

            return result;
        }
        /// <summary>
        /// AddGeometry appends each input's figures to a single path, so they all share that path's
        /// one FillRule.
        /// </summary>
        public static PathGeometry ToPathGeometry(this IEnumerable<Geometry> geometries)
        {
            var result = new PathGeometry();

            geometries.ToList().ForEach(g => result.AddGeometry(g));

            return result;
        }

        public static Geometry GetSurroundingsGeometry(this Geometry path, double width)
        {
            // Round caps and joins make the widened shape a band of half the width on each side,
            // with no sharp corners.
            var pen = new Pen(Brushes.Black, width) { LineJoin = PenLineJoin.Round, EndLineCap = PenLineCap.Round, StartLineCap = PenLineCap.Round };

            PathGeometry pg1 = new PathGeometry();
            PathGeometry pg2 = new PathGeometry();
            Geometry pg3 = new PathGeometry();

            // Each stage is tried in turn, and an exception returns the last result that
            // succeeded, so the caller still gets a geometry.
            try
            {
                pg1 = path.GetWidenedPathGeometry(pen);
            }
            catch
            {
                return path;
            }
            try
            {
                // Outlining turns the widened pen path, whose strokes overlap, into contours that
                // do not intersect.
                pg2 = pg1.GetOutlinedPathGeometry();
            }
            catch
            {
                return pg1;
            }

            try
            {
                pg3 = GetOuterGeometry2(pg2);
            }
            catch
            {
                return pg2;
            }

            return pg3;
        }


        public static Geometry GetOuterGeometry2(PathGeometry path)
        {
            Rect bounds = path.Bounds;

            // The mask starts as the bounding rectangle, and each figure's fill is cut out of it
            // one at a time.
            PathGeometry maskForPath = new PathGeometry();
            maskForPath.AddGeometry(new RectangleGeometry(path.Bounds));
            foreach (PathFigure figure in path.Figures)
            {
                // Taken alone, a figure's fill ignores the other figures, so a hole formed by an
                // inner contour is filled rather than cut out.
                PathGeometry figureGeometry = new PathGeometry(new PathFigure[] { figure });
                maskForPath = Geometry.Combine(maskForPath, figureGeometry, GeometryCombineMode.Exclude, null);
            }

            var res = new PathGeometry();
            res.AddGeometry(new RectangleGeometry(bounds));
            // Taking the mask away from the bounds leaves the union of each figure's own fill,
            // which is the outer shape with its inner holes closed.
            res = Geometry.Combine(res, maskForPath, GeometryCombineMode.Exclude, null);
            // If nothing is left, the input is returned instead of an empty shape.
            if (res.Bounds.IsNullOrDBNull())
                return path;

            if (res.Bounds.IsEmpty)
                return path;

            return res;
        }


        public static Geometry GetOuterGeometry(PathGeometry path)
        {
            var res = new PathGeometry();

            Rect bounds = path.Bounds;
            bool firstband = true;
            // This first pass keeps the figure with the largest bounding-box area; for boxes of 10
            // by 10 and then 20 by 5, the area 200 beats 100 and replaces the kept figure.
            foreach (PathFigure figure in path.Figures)
            {
                PathGeometry bnd = new PathGeometry(new PathFigure[] { figure });

                if (bnd.Bounds == bounds)
                {
                    return bnd;
                }
                else
                {
                    if (firstband)
                    {
                        res = new PathGeometry();


                    }
                    else
                    {
                        var bndBand = bnd.Bounds;
                        if (bndBand.Width * bndBand.Height > res.Bounds.Width * res.Bounds.Height)
                        {
                            res = new PathGeometry();
                        }
                        else
                        {
                            continue;
                        }
                    }


                    res.AddGeometry(bnd);
                    firstband = false;


                }
            }

            res.FillRule = FillRule.Nonzero;

            Rect r2 = res.Bounds;

            // This second pass adds each figure that the kept fill does not touch; figures lying
            // even partly inside it are skipped.
            foreach (PathFigure figure in path.Figures)
            {
                PathGeometry bnd = new PathGeometry(new PathFigure[] { figure });

                if (bnd.Bounds == bounds)
                {
                    return bnd;
                }
                else
                {
                    if (res.FillContainsWithDetail(bnd) == IntersectionDetail.Empty ||
                    res.FillContainsWithDetail(bnd) == IntersectionDetail.NotCalculated)
                    {
                        res.AddGeometry(bnd);
                    }
                }
            }

            if (res.Bounds.IsNullOrDBNull())
            {
                return path;
            }

            if (res.Bounds.IsEmpty)
            {
                return path;
            }

            return res;
        }

    }
}
