/*
 * Turns sample points into cubic Bezier points by having a GDI+ GraphicsPath build a cardinal
 * spline through them and reading back its path points; coordinates pass through float, so
 * precision narrows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows;

namespace Seldevik.Geometries.Interpolations {
  public static class CardinalSpline {
    public static global::System.Windows.Point[] GetBezierPoints(global::System.Windows.Point[] samplePoints) {
      // A null array or fewer than three points throws ArgumentException; the overload repeats
      // this check, and this method calls it as an open curve.
      if (samplePoints == null || samplePoints.Length < 3) {
        throw new ArgumentException(bv.adx(26275));
      }
      return GetBezierPoints(samplePoints, false);
    }
    public static global::System.Windows.Point[] GetBezierPoints(global::System.Windows.Point[] samplePoints, bool isClosed) {
      if (samplePoints == null || samplePoints.Length < 3) {
        throw new ArgumentException(bv.adx(26292));
      }
      IEnumerable<PointF> path = from sp in samplePoints select new PointF((float)sp.X, (float)sp.Y);
      using (var gp = new GraphicsPath()) {
        gp.StartFigure();
        if (isClosed) {
          gp.AddClosedCurve(path.ToArray());
        } else {
          gp.AddCurve(path.ToArray());
        }
        // The points are copied out with ToArray before the using block disposes the path.
        return (from p in gp.PathPoints select new global::System.Windows.Point(p.X, p.Y)).ToArray();
      }
    }
  }
}
