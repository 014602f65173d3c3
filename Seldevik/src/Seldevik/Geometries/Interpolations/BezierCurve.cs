/*
 * Computes Bezier control handles (Nobs) for a chain of nodes so that cubic segments between
 * consecutive node locations join smoothly. ComputeNobs is the entry point. With fewer than three
 * nodes it does nothing. Otherwise it fills each node's handle pair, using wraparound neighbours
 * for a closed curve, or one-sided handles at the two ends for an open one. In the general case
 * both handles of a node lie on one tangent line through it. The open path then rescales the
 * handles next to each end with CheckBezierDeviation and recomputes the end handles from them.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace Seldevik.Geometries.Interpolations {
  public class BezierCurve {
    /// <summary>
    /// _Rates[0] is the end-handle rate T of the open path and _Rates[1] is the handle rate Rt of
    /// CalNobPoint2; the static constructor fills both once.
    /// </summary>
    private static readonly double[] _Rates;
    private bool _IsClosed;
    private const double _Error = 1E-4;
    private const double _BigValue = 99999.9;
    public bool IsClosed {
      get {
        return _IsClosed;
      }
      set {
        _IsClosed = value;
      }
    }
    public readonly List<BezierNode> Nodes = new List<BezierNode>();
    /// <summary>
    /// Below three nodes it returns without touching any Nobs, so they keep their default (0,0)
    /// points.
    /// </summary>
    public void ComputeNobs() {
      int _NodesCount = Nodes.Count;
      int _MinimumNodesCount = 3;
      if (_NodesCount < _MinimumNodesCount) {
        return;
      }
      if (IsClosed) {
        ComputeNobs_Close();
      } else {
        ComputeNobs_UnClose();
      }
    }
    private void ComputeNobs_UnClose() {
      if (Nodes.Count < 3) {
        return;
      }
      // _Q at (0,0) is passed as the neighbour beyond each end; CalNobPoint2 takes its one-sided
      // branch for any neighbour whose X is exactly 0.
      Point _Q = new Point(0, 0);
      double _T = _Rates[0];
      // A rate outside the range from ca.aee(67) to ca.aee(68) is replaced by ca.aee(69); the same
      // check guards _Rates[1] in CalNobPoint2.
      if (_T < ca.aee(67) || _T > ca.aee(68)) {
        _T = ca.aee(69);
      }
      double _1_1_T = 1 - _T;
      // Each node is visited once in order: the two end nodes get handles from CalNobPoint2 and
      // interior nodes from CalNobPoint.
      for (int i = 0; i < Nodes.Count; i += 1) {
        if (i == 0) {
          BezierNode _Now_Node = Nodes[i];
          BezierNode _N_Node = Nodes[i + 1];
          CalNobPoint2(_Q, _Now_Node.Location, _N_Node.Location, _Now_Node.Nobs);
          continue;
        }
        if (i == Nodes.Count - 1) {
          BezierNode _Pr_Node = Nodes[i - 1];
          BezierNode _Now_Node = Nodes[i];
          CalNobPoint2(_Pr_Node.Location, _Now_Node.Location, _Q, _Now_Node.Nobs);
        } else {
          BezierNode _Pr_Node = Nodes[i - 1];
          BezierNode _Now_Node = Nodes[i];
          BezierNode _N_Node = Nodes[i + 1];
          CalNobPoint(_Pr_Node.Location, _Now_Node.Location, _N_Node.Location, _Now_Node.Nobs);
        }
      }
      // The second node's incoming handle is rescaled to T times the first chord, then the first
      // node's outgoing handle is placed T of the way from its location toward that handle; for a
      // T of 0.25 on a chord of length 8, the rescaled handle sits 2 units from the second node.
      BezierNode _Second = Nodes[1];
      BezierNode _First = Nodes[0];
      CheckBezierDeviation(0, _Second, _First, _T);
      _First.Nobs[1] = CalNob(_First.Location, _Second.Nobs[0], _T, _1_1_T);
      // The last segment is handled the same way from the other side, using the before-last node's
      // outgoing handle.
      BezierNode _BeforeLast = Nodes[Nodes.Count - 2];
      BezierNode _Last = Nodes[Nodes.Count - 1];
      CheckBezierDeviation(1, _BeforeLast, _Last, _T);
      _Last.Nobs[0] = CalNob(_Last.Location, _BeforeLast.Nobs[1], _T, _1_1_T);
    }
    private void ComputeNobs_Close() {
      if (Nodes.Count < 3) {
        return;
      }
      // Indices wrap, so node 0 takes the last node as its predecessor and the last node takes
      // node 0 as its successor; no end rescaling follows.
      int i = 0;
      while (i < Nodes.Count) {
        int _Pre = (i - 1 + Nodes.Count) % Nodes.Count;
        int _Next = (i + 1) % Nodes.Count;
        BezierNode _Pr_Node = Nodes[_Pre];
        BezierNode _Now_Node = Nodes[i];
        BezierNode _N_Node = Nodes[_Next];
        CalNobPoint(_Pr_Node.Location, _Now_Node.Location, _N_Node.Location, _Now_Node.Nobs);
        i += 1;
      }
    }
    /// <summary>
    /// Keeps the direction from ToBe_New_B's location to its handle Nobs[aspect], but sets the
    /// handle's distance from the location to T times the distance between the two nodes. If the
    /// handle lies within 1E-4 of the location, GetNormalLine returns false, _Line keeps its zero
    /// entries, and OffsetPoint returns the location itself.
    /// </summary>
    private static void CheckBezierDeviation(int aspect, BezierNode ToBe_New_B, BezierNode Current_B, double T) {
      Vector vv = ToBe_New_B.Location - Current_B.Location;
      double d = vv.Length;
      d *= T;
      double[] _Line = new double[3];
      Line.GetNormalLine(ToBe_New_B.Location, ToBe_New_B.Nobs[aspect], _Line);
      ToBe_New_B.Nobs[aspect] = Line.OffsetPoint(ToBe_New_B.Location, _Line, d);
    }
    /// <summary>
    /// Places pm's handles on one tangent, the normalised mean of the unit vectors pr→pm and pm→pn,
    /// with lengths a third of each adjacent chord. For pr (1,0), pm (4,0), pn (4,3) both thirds
    /// have length 1 and the direction is (0.707,0.707), giving Nob[0] (3.29,-0.71) and Nob[1]
    /// (4.71,0.71).
    /// </summary>
    private static void CalNobPoint(Point pr, Point pm, Point pn, Point[] _Nob) {
      Vector m_Vt, m_Vt_R, m_Vn_R, m_V, m_Vt_SV, m_Vn_SV;
      double m_Vt_N, m_Vn_N;
      double dd = 1.0;
      double lf = 2.0;
      // A neighbour with X exactly 0 gives a one-sided result: the handle on that side equals pm
      // and the other lies a third of the way toward the real neighbour.
      if (pr.X == 0) {
        _Nob[0] = pm;
        _Nob[1] = CalNob(pm, pn, dd, lf);
        return;
      }
      if (pn.X == 0) {
        _Nob[0] = CalNob(pr, pm, lf, dd);
        _Nob[1] = pm;
        return;
      }
      // These weights give m_V = (pm - pr)/3 and m_Vn_SV = (pn - pm)/3.
      Point m_Pr_Pm_P3 = CalNob(pr, pm, lf, dd);
      Point m_Pm_Pn_P3 = CalNob(pm, pn, dd, lf);
      m_V = pm - m_Pr_Pm_P3;
      m_Vn_SV = m_Pm_Pn_P3 - pm;
      // Coincident points make these vectors near zero, so they are replaced before normalising;
      // the replaced vectors also set the handle lengths below.
      if (Math.Abs(m_V.X) < 0.0001 && Math.Abs(m_V.Y) < 0.0001) {
        m_V.X = ca.aee(67);
        m_V.Y = ca.aee(67);
      }
      if (Math.Abs(m_Vn_SV.X) < 0.0001 && Math.Abs(m_Vn_SV.Y) < 0.0001) {
        m_Vn_SV.X = ca.aee(67);
        m_Vn_SV.Y = ca.aee(67);
      }
      m_Vt_R = new Vector(m_V.X, m_V.Y);
      m_Vt_R.Normalize();
      m_Vn_R = new Vector(m_Vn_SV.X, m_Vn_SV.Y);
      m_Vn_R.Normalize();
      m_Vt_SV = (m_Vt_R + m_Vn_R) / 2.0;
      // The mean of the two unit vectors vanishes when the path turns straight back at pm, which
      // is guarded the same way.
      if (Math.Abs(m_Vt_SV.X) < 0.0001 && Math.Abs(m_Vt_SV.Y) < 0.0001) {
        m_Vt_SV.X = ca.aee(67);
        m_Vt_SV.Y = ca.aee(67);
      }
      m_Vt_N = m_V.Length;
      m_Vn_N = m_Vn_SV.Length;
      m_Vt = new Vector(m_Vt_SV.X, m_Vt_SV.Y);
      m_Vt.Normalize();
      m_V = new Vector(m_Vt.X * m_Vt_N, m_Vt.Y * m_Vt_N);
      m_Vn_SV = new Vector(m_Vt.X * m_Vn_N, m_Vt.Y * m_Vn_N);
      _Nob[0] = new Point(pm.X - m_V.X, pm.Y - m_V.Y);
      _Nob[1] = new Point(pm.X + m_Vn_SV.X, pm.Y + m_Vn_SV.Y);
    }
    /// <summary>
    /// Scales by Rt instead of thirds: m_V = Rt·(pm - pr) and m_Vn = Rt·(pn - pm). The shared
    /// direction is their sum, so the longer chord pulls the tangent further. Lengths are taken
    /// before the near-zero replacement, so a coincident neighbour still yields a zero-length
    /// handle.
    /// </summary>
    private static void CalNobPoint2(Point pr, Point pm, Point pn, Point[] _Nob) {
      double _Rt = _Rates[1];
      if (_Rt < ca.aee(67) || _Rt > ca.aee(68)) {
        _Rt = ca.aee(69);
      }
      double _1_1_Rt = 1 - _Rt;
      // For the first open node, Nob[1] is pm moved Rt of the way toward pn; for the last, Nob[0]
      // is pm moved Rt of the way toward pr.
      if (pr.X == 0) {
        _Nob[0] = pm;
        _Nob[1] = CalNob(pm, pn, _Rt, _1_1_Rt);
        return;
      }
      if (pn.X == 0) {
        _Nob[0] = CalNob(pr, pm, _1_1_Rt, _Rt);
        _Nob[1] = pm;
        return;
      }
      Point Pm_Pr_P3 = CalNob(pr, pm, _1_1_Rt, _Rt);
      Point Pm_Pn_P3 = CalNob(pm, pn, _Rt, _1_1_Rt);
      Vector m_V = pm - Pm_Pr_P3;
      Vector m_Vn = Pm_Pn_P3 - pm;
      double m_V_N = m_V.Length;
      double m_Vn_N = m_Vn.Length;
      if (Math.Abs(m_V.X) < 0.0001 && Math.Abs(m_V.Y) < 0.0001) {
        m_V.X = ca.aee(67);
        m_V.Y = ca.aee(67);
      }
      if (Math.Abs(m_Vn.X) < 0.0001 && Math.Abs(m_Vn.Y) < 0.0001) {
        m_Vn.X = ca.aee(67);
        m_Vn.Y = ca.aee(67);
      }
      Vector m_Vt_R = m_V + m_Vn;
      m_Vt_R.Normalize();
      if (Math.Abs(m_Vt_R.X) < 0.0001 && Math.Abs(m_Vt_R.Y) < 0.0001) {
        m_Vt_R.X = ca.aee(67);
        m_Vt_R.Y = ca.aee(67);
      }
      m_V = m_V_N * m_Vt_R;
      m_Vn = m_Vn_N * m_Vt_R;
      _Nob[0] = pm - m_V;
      _Nob[1] = pm + m_Vn;
    }
    /// <summary>
    /// Returns the weighted mean (P1·_1_1_Rt + P2·Rt) / (Rt + _1_1_Rt); when the weights sum to 1,
    /// this is the point Rt of the way from P1 to P2. A near-zero weight sum returns P1.
    /// </summary>
    private static Point CalNob(Point P1, Point P2, double Rt, double _1_1_Rt) {
      double down = Rt + _1_1_Rt;
      if (Math.Abs(down) < 0.0001) {
        return P1;
      }
      return new Point((P1.X * (_1_1_Rt) + P2.X * Rt) / down, (P1.Y * (_1_1_Rt) + P2.Y * Rt) / down);
    }
    static BezierCurve() {
      double[] a = new double[2];
      a[0] = ca.aee(70);
      a[1] = ca.aee(55);
      _Rates = a;
    }
    /// <summary>
    /// A line is stored as its unit normal plus a normalised constant term in a three-element
    /// array.
    /// </summary>
    private static class Line {
      /// <summary>
      /// Fills the array with the unit normal (y1 - y2, x2 - x1)/length and the constant (x2·y1 -
      /// y2·x1)/length; points closer than _MinLength return false and leave the array untouched.
      /// </summary>
      public static bool GetNormalLine(double x1, double y1, double x2, double y2, double[] _Nx_Ny_D) {
        double m_Dy = y1 - y2;
        double m_Dx = x2 - x1;
        double m_Dis = Math.Sqrt(m_Dy * m_Dy + m_Dx * m_Dx);
        if (!(m_Dis >= _MinLength)) {
          return false;
        }
        double m_C = x2 * y1 - y2 * x1;
        _Nx_Ny_D[0] = m_Dy / m_Dis;
        _Nx_Ny_D[1] = m_Dx / m_Dis;
        _Nx_Ny_D[2] = m_C / m_Dis;
        return true;
      }
      public static bool GetNormalLine(Point P1, Point P2, double[] _Nx_Ny_D) {
        return GetNormalLine(P1.X, P1.Y, P2.X, P2.Y, _Nx_Ny_D);
      }
      /// <summary>
      /// A quarter turn of the stored normal gives the unit direction from the first point to the
      /// second, so P moves D along that line.
      /// </summary>
      public static Point OffsetPoint(Point P, double[] _Nx_Ny_D, double D) {
        double set_2 = _Nx_Ny_D[1];
        double set_3 = -_Nx_Ny_D[0];
        return new Point(P.X + D * set_2, P.Y + D * set_3);
      }
      private static double _MinLength = 0.0001;
    }
  }
}
