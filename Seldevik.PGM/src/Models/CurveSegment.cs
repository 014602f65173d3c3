using Seldevik.Geometries.Interpolations;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;

namespace Seldevik.PGM.Models {
    public class CurveSegment {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PatternPath path;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int startIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int endIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isClosed;

        public CurveSegment(PatternPath path, int startIndex, int endIndex) {
            Path = path;
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        public PatternPath Path { get => path; set => path = value; }
        public int StartIndex { get => startIndex; set => startIndex = value; }
        public int EndIndex { get => endIndex; set => endIndex = value; }
        /// <summary>
        /// Inclusive count: StartIndex 2 and EndIndex 5 give 4 points.
        /// </summary>
        public int PointCount => EndIndex - StartIndex + 1;
        public bool IsClosed { get => isClosed; set => isClosed = value; }

        public bool IsLine() {
            // Exactly two adjacent nodes, so no inner node lies between them.
            return EndIndex - StartIndex == 1;
        }

        private List<Point> GetPointList() {
            List<Point> pointList = new List<Point>();
            for (int index = StartIndex; index <= EndIndex; index++) pointList.Add(this.Path.Nodes[index].Location);
            return pointList;
        }

        /// <summary>
        /// Handle offsets come from a fit over the inclusive node range StartIndex..EndIndex; nodes
        /// outside the range keep their handles.
        /// </summary>
        public void Reshape() {
            // The array is read as one handle after the start node, a pair per inner node, then
            // one before the end node. For 4 points that reads indices 0 through 5.
            System.Windows.Point[] pointArray = TheiaSpline.GetBezierPoints(GetPointList().ToArray(), isClosed: true);
            this.Path.Nodes[StartIndex].NextControl = pointArray[0] - this.Path.Nodes[StartIndex].Location;
            // index1 walks the inner nodes; index2 starts at 1 because slot 0 went to the start
            // node.
            int index1 = StartIndex + 1; 
            int index2 = 1;
            while (index1 < this.EndIndex) {
                PatternNode node = this.Path.Nodes[index1];
                node.PrevControl = pointArray[index2] - node.Location;
                node.NextControl = pointArray[index2 + 1] - node.Location;
                ++index1;
                index2 += 2;
            }
            // After the loop, index2 points just past the last pair, so it holds the end node's
            // incoming handle.
            PatternNode node1 = this.Path.Nodes[EndIndex];
            node1.PrevControl = pointArray[index2] - node1.Location;
        }

        public IEnumerable<PatternNode> Nodes {
            get {
                for (int index = this.StartIndex; index <= EndIndex; index++) {
                    yield return this.Path.Nodes[index];
                }
            }
        }
    }
}
