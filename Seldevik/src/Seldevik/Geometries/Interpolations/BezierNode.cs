/*
 * Holds one curve node: its location, with Nobs[0] the handle before it and Nobs[1] the handle
 * after it.
 */
using System.Windows;

namespace Seldevik.Geometries.Interpolations {
  public class BezierNode {
    public Point Location;
    public Point[] Nobs = new Point[2];
  }
}
