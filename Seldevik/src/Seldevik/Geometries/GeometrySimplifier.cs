/*
 * Turns sampled points into one path figure of line and cubic Bezier segments. Points are scaled
 * by the zoom factor, split into slices between consecutive indices in fc.Cusps, and each slice is
 * reduced with pr.Simplify; two-point results become lines, longer ones are reduced again with the
 * caller's distance and fitted with Bezier curves. Every coordinate written to the figure is
 * divided by the zoom factor again.
 */
using Seldevik.Geometries;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.Geometries {
    public class GeometrySimplifier {
        public static PathFigure Simplify(IList<Point> samplePoints, double distance,
            double zoomFactor) {
            var pr = new PointReduction();
            var figure = new PathFigure();
            IList<Point> simplifiedPoints;
            FindCuspsEx fc;
            bool ftStart = false;

            fc = new FindCuspsEx();

            simplifiedPoints = ScalePoints(samplePoints, zoomFactor);

            fc.Find(simplifiedPoints, 2);

            for (int segment = 1; segment < fc.Cusps.Count; segment++) {
                List<Point> slice = new List<Point>();
                // Both end indices are included, so neighbouring slices share their boundary
                // point: cusps 0, 5, 9 give slices 0..5 and 5..9.
                for (int i = fc.Cusps[segment - 1]; i < fc.Cusps[segment] + 1; i++) {
                    slice.Add(simplifiedPoints[i]);
                }
                var sliced = pr.Simplify(slice.ToArray(), 10);
                if (sliced.Count == 1) continue;
                if (sliced.Count == 2) {
                    // The start point comes only from the first slice that adds segments; later
                    // slices continue from the previous end.
                    if (ftStart == false) {
                        figure.StartPoint = new Point(sliced[0].X / zoomFactor, sliced[0].Y / zoomFactor);
                        ftStart = true;
                    }

                    figure.Segments.Add(new LineSegment(new Point(sliced[1].X / zoomFactor,
                        sliced[1].Y / zoomFactor), true));

                    continue;
                }
                if (sliced.Count > 2) {
                    if (ftStart == false) {
                        figure.StartPoint = new Point(sliced[0].X / zoomFactor, sliced[0].Y / zoomFactor);
                        ftStart = true;
                    }

                    // The second reduction starts again from the full slice with the caller's
                    // distance; the fixed 10 above only chooses between line and curves.
                    var slicedSimplifies = pr.Simplify(slice.ToArray(), distance);
                    UnscalePoints(slicedSimplifies, zoomFactor);
                    Bezier[] btzr = PointsToBezier.BezierApproximation(slicedSimplifies.ToArray(), 2, 1);

                    // Only the first curve of each slice is not a smooth join, so joins at slice
                    // boundaries may have corners.
                    bool bzStart = false;
                    foreach (var bz in btzr) {
                        figure.Segments.Add(new BezierSegment {
                            Point2 = bz.P2,
                            Point3 = bz.P3,
                            Point1 = bz.P1,
                            IsSmoothJoin = bzStart,
                            IsStroked = true
                        });
                        bzStart = true;
                    }
                }
            }

            // With fewer than two cusps or no contributing slice, the figure has no segments and a
            // default start point.
            return figure;
        }

        private static void UnscalePoints(List<Point> slicedSimplifies, double zoom) {
            for (int i = 0; i < slicedSimplifies.Count; i++) {
                slicedSimplifies[i] = new Point(slicedSimplifies[i].X / zoom, slicedSimplifies[i].Y / zoom);
            }
        }

        private static IList<Point> ScalePoints(IList<Point> points, double factor) {
            var scaled = new List<Point>();
            for (int i = 0; i < points.Count; i++) {
                // Point is a struct, so this edits a copy and leaves the caller's list unchanged.
                Point backup = points[i];
                backup.X = backup.X * factor;
                backup.Y = backup.Y * factor;
                scaled.Add(backup);
            }
            return scaled;
        }
    }
}
