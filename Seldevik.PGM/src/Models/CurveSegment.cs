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
            // The array holds the start node, then for each following node the previous node's
            // outgoing handle, this node's incoming handle and the node itself, so the nodes sit at
            // every third index. For 4 points the handles are at 1, 2, 4, 5, 7 and 8.
            System.Windows.Point[] pointArray = TheiaSpline.GetBezierPoints(GetPointList().ToArray(), isClosed: IsClosed);
            this.Path.Nodes[StartIndex].NextControl = pointArray[1] - this.Path.Nodes[StartIndex].Location;
            // index1 walks the inner nodes; index2 starts at 2, the first inner node's incoming
            // handle.
            int index1 = StartIndex + 1; 
            int index2 = 2;
            while (index1 < this.EndIndex) {
                PatternNode node = this.Path.Nodes[index1];
                node.PrevControl = pointArray[index2] - node.Location;
                node.NextControl = pointArray[index2 + 2] - node.Location;
                ++index1;
                index2 += 3;
            }
            // After the loop, index2 points at the end node's incoming handle.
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
