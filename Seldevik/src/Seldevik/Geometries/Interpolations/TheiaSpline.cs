/*
 * Builds an open or closed BezierCurve from the sample points and flattens it into a cubic Bezier
 * point list. The list holds the first location, then, for each segment, the previous node's
 * outgoing handle, the next node's incoming handle and the next location.
 */
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries.Interpolations {
  public static class TheiaSpline {
    public static Point[] GetBezierPoints(Point[] samplePoints, bool isClosed = false) {
      var _BezierLine = new BezierCurve();
      _BezierLine.IsClosed = isClosed;
      for (int i = 0; i < samplePoints.Length; i += 1) {
        Point sp = samplePoints[i];
        var _ZeroNode = new BezierNode();
        _ZeroNode.Location = sp;
        _BezierLine.Nodes.Add(_ZeroNode);
      }
      // With one or two points ComputeNobs leaves every handle at (0,0); an empty array throws at
      // Nodes[0].
      _BezierLine.ComputeNobs();
      var _NewPoints = new List<Point>();
      _NewPoints.Add(_BezierLine.Nodes[0].Location);
      for (int _FirstNode = 1; _FirstNode < _BezierLine.Nodes.Count; _FirstNode += 1) {
        _NewPoints.Add(_BezierLine.Nodes[_FirstNode - 1].Nobs[1]);
        _NewPoints.Add(_BezierLine.Nodes[_FirstNode].Nobs[0]);
        _NewPoints.Add(_BezierLine.Nodes[_FirstNode].Location);
      }
      // A closed curve adds the segment from the last node back to node 0, so n points give 3n + 1
      // output points instead of 3(n - 1) + 1; four open points give 10.
      if (_BezierLine.IsClosed) {
        _NewPoints.Add(_BezierLine.Nodes[_BezierLine.Nodes.Count - 1].Nobs[1]);
        _NewPoints.Add(_BezierLine.Nodes[0].Nobs[0]);
        _NewPoints.Add(_BezierLine.Nodes[0].Location);
      }
      return _NewPoints.ToArray();
    }
  }
}
