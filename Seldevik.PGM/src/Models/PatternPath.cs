/*
 * Models a pattern outline as an ordered list of nodes with optional Bezier handles, plus a list
 * of notches, and turns it into a WPF PathGeometry for drawing. Both collections are created on
 * first access and hook change handlers that point each added item back at this path. Node changes
 * also drop the cached geometry, which the Geometry getter rebuilds lazily through GetGeometry.
 * GetGeometry draws a circle or a three-point arc when IsCircle is set and there are two to four
 * nodes; otherwise it streams lines and cubic Beziers from node to node via Draw. Curves splits
 * the nodes into corner-to-corner runs, which Reshape and SetNodeControlPoint use to recompute
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

using Seldevik.Geometries.Interpolations;

namespace Seldevik.PGM.Models
{
  /// <summary>
  /// Lets XAML place PatternNode elements directly inside a path; they reach Nodes through
  /// IAddChild.AddChild.
  /// </summary>
  [ContentProperty("Nodes")]
  public class PatternPath : PatternEntity, System.Windows.Markup.IAddChild
  {
    #region Public methods

    public PatternPath()
    { }

    public PatternPath(PatternPath path)
    {
      // Nodes are copied with this path as their owner. Notches are copied too, so the source path
      // keeps its own notch objects.
      foreach (PatternNode node in path.Nodes)
        this.Nodes.Add(new PatternNode(node, this));

      foreach (PatternNotch notch in path.Notches)
        this.Notches.Add(notch.Copy());

      this.IsCircle = path.IsCircle;
      this.IsClosed = path.IsClosed;
      this.LineType = path.LineType;
    }

    #endregion

    #region Properties

    private ObservableCollection<PatternNode> nodes;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public ObservableCollection<PatternNode> Nodes
    {
      get
      {
        // Created on first access, so the change handler is attached exactly once, whatever code
        // touches Nodes first.
        if (this.nodes == null)
        {
          this.nodes = new ObservableCollection<PatternNode>();
          this.nodes.CollectionChanged += this.OnNodesCollectionChanged;
        }
        return this.nodes;
      }
    }

    private ObservableCollection<PatternNotch> notches;

    public ObservableCollection<PatternNotch> Notches
    {
      get
      {
        if (this.notches == null)
        {
          this.notches = new ObservableCollection<PatternNotch>();
          this.notches.CollectionChanged += this.OnNotchesCollectionChanged;
        }
        return this.notches;
      }
    }

    void System.Windows.Markup.IAddChild.AddChild(object value)
    {
      // Only PatternNode values are taken; anything else, and any text content, is ignored.
      if (value is PatternNode)
        this.Nodes.Add((PatternNode)value);
    }
    void System.Windows.Markup.IAddChild.AddText(string text)
    { }

    /// <summary>
    /// Two nodes is the same minimum GetGeometry needs; with fewer it returns null.
    /// </summary>
    public bool IsValid
    { get { return this.Nodes.Count > 1; } }

    private bool isClosed;

    /// <summary>
    /// Setting the same value returns early, so the geometry is only dropped, and PropertyChanged
    /// only raised, on a real change.
    /// </summary>
    [DefaultValue(false)]
    public bool IsClosed { get { return this.isClosed; } set { if (this.isClosed == value) return; this.isClosed = value; InvalidateGeometry(); RaisePropertyChanged("IsClosed"); } }
    private bool isCircle;

    /// <summary>
    /// Changing this invalidates the geometry, so the shape is rebuilt in its new form on next use.
    /// </summary>
    public bool IsCircle { get { return this.isCircle; } set { if (this.isCircle == value) return; this.isCircle = value; InvalidateGeometry(); RaisePropertyChanged("IsCircle"); } }
    private PathGeometry geometry;

    public PathGeometry Geometry
    {
      get
      {
        // With fewer than two nodes GetGeometry returns null, so this getter returns null and
        // tries again on every read.
        if (this.geometry == null)
          this.UpdateGeometry();
        return this.geometry;
      }
      private set { if (this.geometry == value) return; this.geometry = value; RaisePropertyChanged("Geometry"); }
    }

    /// <summary>
    /// Invalidates the geometry in order so it can be regenerated with the next <see cref="UpdateGeometry"/> call.
    /// </summary>
    protected internal void InvalidateGeometry()
    {
      // Clears the backing field directly rather than through the setter, so no Geometry
      // notification is raised here. Listeners hear of the new shape only when the getter or
      // UpdateGeometry rebuilds it through the setter.
      if (this.geometry != null)
        this.geometry = null;
    }
    public bool IsGeometryValid { get { return this.geometry != null; } }
    /// <summary>
    /// Updates the geometry from the curve control points.
    /// </summary>
    public void UpdateGeometry()
    {
      if (this.geometry == null)
        this.Geometry = this.GetGeometry();
    }

    private PathGeometry GetGeometry()
    {
      if (this.Nodes.Count < 2)
        return null;

      if (this.IsCircle)
      {
        // Two nodes: the first is the centre and the second a point on the rim, so the radius is
        // their distance.
        if (this.Nodes.Count == 2)
        {
          PathGeometry result = new PathGeometry();
          Point center = this.Nodes[0].Location;
          Vector dir = this.Nodes[1].Location - this.Nodes[0].Location;
          double radius = dir.Length;
          result.AddGeometry(new EllipseGeometry(center, radius, radius));
          return result;
        }
        else if (this.Nodes.Count == 3)
        {
          // With an arc first node the shape is an arc through all three nodes. Otherwise nodes 0
          // and 1 are the ends of a diameter and node 2 is not used; for example, (0,0) and (4,0)
          // give centre (2,0) and radius 2.
          if (this.Nodes.First().IsArc)
          {
            Point startLocation = this.Nodes[0].Location;
            Point middleLocation = this.Nodes[1].Location;
            Point endLocation = this.Nodes[2].Location;
            PathGeometry result = FromPoints(startLocation, middleLocation, endLocation);

            return result;
          }
          else
          {
            PathGeometry result = new PathGeometry();
            Vector dir = this.Nodes[1].Location - this.Nodes[0].Location;
            double radius = dir.Length / 2;
            Point center = new Point((this.Nodes[1].Location.X + this.Nodes[0].Location.X) / 2, (this.Nodes[1].Location.Y + this.Nodes[0].Location.Y) / 2);
            result.AddGeometry(new EllipseGeometry(center, radius, radius));
            return result;
          }
        }
        else if (this.Nodes.Count == 4)
        {
          PathGeometry result = new PathGeometry();
          // Four nodes: nodes 0 and 2 are taken as opposite ends of a diameter, and nodes 1 and 3
          // are not used.
          Vector dir = this.Nodes[0].Location - this.Nodes[2].Location;
          double radius = dir.Length / 2;
          Point center = new Point((this.Nodes[0].Location.X + this.Nodes[2].Location.X) / 2, (this.Nodes[0].Location.Y + this.Nodes[2].Location.Y) / 2);
          result.AddGeometry(new EllipseGeometry(center, radius, radius));
          return result;
        }
      }

      // Every other case, including circles with five or more nodes, becomes one figure of lines
      // and Beziers.
      StreamGeometry geometry = new StreamGeometry();
      using (StreamGeometryContext ctx = geometry.Open())
      {
        PatternNode prev = this.Nodes[0];
        ctx.BeginFigure(prev.Location, true, this.IsClosed);

        for (int index = 1; index < this.Nodes.Count; index++)
        {
          PatternNode i = this.Nodes[index];
          Draw(ctx, prev, i);
          prev = i;
        }

        // Draws the wrapping segment from the last node back to the first, so the handles of those
        // nodes shape the closing edge.
        if (this.IsClosed)
        {
          PatternNode first = this.Nodes[0];
          Draw(ctx, prev, first);
        }
        ctx.Close();
      }
      PathGeometry result2 = new PathGeometry();
      result2.AddGeometry(geometry);
      return result2;
    }

    /// <summary>
    /// Builds one arc from start through mid to end. It finds the circle centre, takes the radius
    /// from the start point, and picks the large-arc and sweep flags from the angle at the middle
    /// point and the side that point lies on.
    /// </summary>
    static PathGeometry FromPoints(Point startPoint, Point midPoint, Point endPoint)
    {
      Point p1 = new Point(startPoint.X, startPoint.Y);
      Point p2 = new Point(midPoint.X, midPoint.Y);
      Point p3 = new Point(endPoint.X, endPoint.Y);
      Point center = new Point();

      // FindCenter cannot take a chord with zero or undefined slope, so the six point orders are
      // tried until one passes. If none passes, the centre stays at (0,0).
      if (!IsPerpendicular(p1, p2, p3))
        center = FindCenter(p1, p2, p3);
      else if (!IsPerpendicular(p1, p3, p2))
        center = FindCenter(p1, p3, p2);
      else if (!IsPerpendicular(p2, p1, p3))
        center = FindCenter(p2, p1, p3);
      else if (!IsPerpendicular(p2, p3, p1))
        center = FindCenter(p2, p3, p1);
      else if (!IsPerpendicular(p3, p2, p1))
        center = FindCenter(p3, p2, p1);
      else if (!IsPerpendicular(p3, p1, p2))
        center = FindCenter(p3, p1, p2);

      Vector dirStart = startPoint - center;
      double radius = dirStart.Length;

      Vector dirFromStart = midPoint - startPoint;
      Vector dirFromEnd = midPoint - endPoint;
      // The angle at the middle point, between its chords to start and end, is at most 90 degrees
      // when the arc through the middle is at least a half circle. For example, start (0,0), mid
      // (1,1) and end (2,0) give exactly 90, so the arc is large.
      double angle = Vector.AngleBetween(dirFromStart, dirFromEnd);

      bool isLarge = false;
      if (Math.Abs(angle) <= 90.0)
        isLarge = true;

      // The sign says which side of the start-end line the middle point lies on. For the points
      // above it is 1*0 - 1*(0-2) = 2, so the sweep is counterclockwise.
      double cross = (midPoint.X - startPoint.X) * (startPoint.Y - endPoint.Y) - (midPoint.Y - startPoint.Y) * (startPoint.X - endPoint.X);

      PathFigure figure = new PathFigure();
      figure.StartPoint = startPoint;
      if (cross >= 0)
        figure.Segments.Add(new ArcSegment(endPoint, new Size(radius, radius), 0.0, isLarge, SweepDirection.Counterclockwise, true));
      else
        figure.Segments.Add(new ArcSegment(endPoint, new Size(radius, radius), 0.0, isLarge, SweepDirection.Clockwise, true));

      PathGeometry geometry = new PathGeometry();
      geometry.Figures.Add(figure);

      return geometry;
    }

    /// <summary>
    /// Returns true when chord p1-p2 or chord p2-p3 is horizontal or vertical within a tolerance,
    /// since FindCenter would divide by a zero or undefined slope. The exception, a vertical first
    /// chord with a horizontal second chord, returns false because FindCenter handles that case
    /// directly.
    /// </summary>
    private static bool IsPerpendicular(Point p1, Point p2, Point p3)
    {
      double yDeltaA = p2.Y - p1.Y;
      double xDeltaA = p2.X - p1.X;
      double yDeltaB = p3.Y - p2.Y;
      double xDeltaB = p3.X - p2.X;

      if (Math.Abs(xDeltaA) <= 0.000000001 && Math.Abs(yDeltaB) <= 0.000000001) return false;
      if (Math.Abs(yDeltaA) <= 0.0000001) return true;
      if (Math.Abs(yDeltaB) <= 0.0000001) return true;
      if (Math.Abs(xDeltaA) <= 0.000000001) return true;
      if (Math.Abs(xDeltaB) <= 0.000000001) return true;

      return false;
    }

    /// <summary>
    /// Intersects the perpendicular bisectors of chords p1-p2 and p2-p3 using their slopes a and b.
    /// Example: (0,0), (1,1), (2,0) give a = 1 and b = -1, then X = (0 - 1 - 3) / -4 = 1 and Y =
    /// -(1 - 0.5) / 1 + 0.5 = 0, so the centre is (1,0).
    /// </summary>
    private static Point FindCenter(Point p1, Point p2, Point p3)
    {
      double yDeltaA = p2.Y - p1.Y;
      double xDeltaA = p2.X - p1.X;
      double yDeltaB = p3.Y - p2.Y;
      double xDeltaB = p3.X - p2.X;

      Point center = new Point();

      // A vertical chord followed by a horizontal one has horizontal and vertical bisectors, so
      // the centre is read straight off the two chord midpoints.
      if (Math.Abs(xDeltaA) <= 0.000000001 && Math.Abs(yDeltaB) <= 0.000000001)
      {
        center.X = 0.5 * (p2.X + p3.X);
        center.Y = 0.5 * (p1.Y + p2.Y);
        return center;
      }

      double a = yDeltaA / xDeltaA;
      double b = yDeltaB / xDeltaB;

      // Equal slopes mean the three points are collinear, so no circle passes through them; the
      // origin is returned.
      if (Math.Abs(a - b) <= 0.000000001) return new Point(0, 0);

      center.X = (a * b * (p1.Y - p3.Y) + b * (p1.X + p2.X) - a * (p2.X + p3.X)) / (2 * (b - a));
      center.Y = -1 * (center.X - (p1.X + p2.X) / 2) / a + (p1.Y + p2.Y) / 2;

      return center;
    }

    private void Draw(StreamGeometryContext ctx, PatternNode prev, PatternNode next)
    {
      // Handles are stored as offsets from their node: prev.NextControl leaves the previous node
      // and next.PrevControl enters the next one. With both zero a straight line is drawn, with a
      // smooth join if the target node is smooth; otherwise a cubic Bezier uses both handles
      // turned into absolute points.
      Vector next_in = prev.NextControl, prev_out = next.PrevControl;

      if (next_in.Y == 0.0 && next_in.X == 0.0 && prev_out.Y == 0.0 && prev_out.X == 0.0)
      {
        ctx.LineTo(next.Location, true, next.IsSmooth);
        return;
      }

      ctx.BezierTo(prev.Location + prev.NextControl, next.Location + next.PrevControl, next.Location, true, false);
    }
    /// <summary>
    /// Lazily yields one CurveSegment for each run of nodes between corners, given by the indices
    /// of its first and last node. With five nodes where only nodes 1 and 2 are smooth, the runs
    /// are (0,3) and (3,4). A path with fewer than two nodes yields nothing.
    /// </summary>
    public IEnumerable<CurveSegment> Curves
    {
      get
      {
        int prev = 0;
        while (prev != -1)
        {
          int next = this.FindNextCorner(prev);
          // next is either -1 or past prev, so this test only keeps the -1 end marker from
          // becoming a segment.
          if (next > 0)
            yield return new CurveSegment(this, prev, next);
          prev = next;
        }
      }
    }
    /// <summary>
    /// Walks forward over smooth nodes but never past the last node, so the last node always ends a
    /// run even when it is smooth. Returns -1 once start is the last node.
    /// </summary>
    private int FindNextCorner(int start)
    {
      int result = start + 1;
      if (result >= this.Nodes.Count)
        return -1;
      while (this.Nodes[result].IsSmooth && result < this.Nodes.Count - 1)
        result++;
      return result;
    }

    [DefaultValue(LineType.Internal)]
    public LineType LineType { get { return this.layout; } set { if (this.layout == value) return; this.layout = value; RaisePropertyChanged("LineType"); } }

    private LineType layout;

    public System.Windows.Rect GetFastBounds()
    {
      // Takes the union of node locations only, starting from Rect.Empty, so a path without nodes
      // returns an empty rect. Bezier handles and circle radii are left out, so the drawn shape
      // can extend beyond this rect.
      System.Windows.Rect result = System.Windows.Rect.Empty;
      foreach (PatternNode node in this.Nodes)
        result = System.Windows.Rect.Union(result, node.Location);

      return result;
    }

    public void Reshape()
    {
      foreach (CurveSegment curve in this.Curves)
      {
        // Only runs with more than two nodes are passed to CurveSegment.Reshape; two-node runs
        // keep their handles.
        bool useBeziers = curve.PointCount > 2;

        if (useBeziers)
        {
          curve.Reshape();
        }
      }
    }

    public bool MayHaveCurves()
    {
      // Returns true as soon as one node reports a handle on either side, and false for a path
      // with no nodes.
      foreach (PatternNode node in Nodes)
        if (node.HasNextControl || node.HasPrevControl)
          return true;

      return false;
    }

    /// <summary>
    /// Fits a spline through the run's node locations and reads the result as three entries per
    /// node. The node's point is at 3i, its outgoing handle at 3i+1 and its incoming handle at
    /// 3i-1. The run's first node gets no incoming handle and its last node no outgoing one, so the
    /// corners at either end keep their handles on the far side.
    /// </summary>
    private void UpdateBezierPoints(List<PatternNode> nodes)
    {
      Point[] curvePoints = new Point[nodes.Count];
      for (int index = 0; index < nodes.Count; index++)
        curvePoints[index] = nodes[index].Location;

      Point[] bezierPoints = TheiaSpline.GetBezierPoints(curvePoints, false);

      for (int index = 0; index < nodes.Count; index++)
      {
        PatternNode node = nodes[index];
        bool start = index > 0;

        if (start)
          node.PrevControl = bezierPoints[index * 3 - 1] - node.Location;

        if (index != nodes.Count - 1)
          node.NextControl = bezierPoints[index * 3 + 1] - node.Location;
      }
    }

    /// <summary>
    /// Location of the first node.
    /// </summary>
    public Point Start { get { return this.Nodes.First().Location; } }

    /// <summary>
    /// Location of the last node.
    /// </summary>
    public Point End { get { return this.Nodes.Last().Location; } }

    /// <summary>
    /// Sets the handles of every run of smooth nodes (more than two points from corner to corner) from
    /// a spline through the run's nodes.
    /// </summary>
    public void SetNodeControlPoint()
    {
      // The segments are collected into a list first, so the run boundaries are fixed before any
      // node handles are rewritten.
      foreach (CurveSegment curve in this.Curves.ToList())
      {
        if (curve.PointCount > 2)
          UpdateBezierPoints(curve.Nodes.ToList());
      }
    }

    /// <summary>
    /// Unlike the copy constructor, this copies nodes with PatternNode.Copy; the Nodes change
    /// handler then makes the new path their owner as they are added.
    /// </summary>
    public PatternPath Copy()
    {
      PatternPath copy = new PatternPath();
      foreach (PatternNode node in this.Nodes)
      {
        PatternNode pn = node.Copy();
        copy.Nodes.Add(pn);
      }

      foreach (PatternNotch notch in this.Notches)
      {
        PatternNotch pn = notch.Copy();
        copy.Notches.Add(pn);
      }

      copy.IsCircle = this.IsCircle;
      copy.IsClosed = this.IsClosed;
      copy.LineType = this.LineType;

      // Assigned last, because adding nodes and setting the flags above can clear the copy's
      // cached geometry. The copy then refers to the same PathGeometry object as this path, or to
      // null when this path has fewer than two nodes.
      copy.Geometry = this.Geometry;

      return copy;
    }

    #endregion Properties

    #region Private methods

    /// <summary>
    /// On every change, this points each node's Path at the path that now holds it and drops the
    /// cached geometry, so the next Geometry read redraws.
    /// </summary>
    private void OnNodesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      if (e.OldItems != null)
        foreach (PatternNode node in e.OldItems)
          node.Path = null;

      if (e.NewItems != null)
        foreach (PatternNode node in e.NewItems)
          node.Path = this;

      this.InvalidateGeometry();
    }

    /// <summary>
    /// Does the same ownership bookkeeping for notches, but leaves the geometry in place, since
    /// GetGeometry does not read notches.
    /// </summary>
    private void OnNotchesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      if (e.OldItems != null)
        foreach (PatternNotch notch in e.OldItems)
          notch.Path = null;

      if (e.NewItems == null)
        return;

      foreach (PatternNotch notch in e.NewItems)
        notch.Path = this;
    }

    #endregion Private methods
  }
}
