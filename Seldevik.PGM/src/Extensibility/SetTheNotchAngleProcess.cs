/*
 * Sets an angle on each notch that sits exactly on a path node and has no angle yet, using the
 * directions of that node's two neighbouring edges. For each match, the path's winding comes from
 * its signed area. The outgoing and incoming edge directions are measured against the x axis, and
 * their mean is offset by 180 or 540 degrees depending on the winding. At a path's last node, the
 * outgoing edge may reach into the following path. The step reports Lectra and order 1.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition;
using Seldevik.PGM.DXF;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.Extensibility
{
    [Export(typeof(IPostProcess))]
    public class SetTheNotchAngleProcess : IPostProcess
    {
        public CadManufacturer Manufacturer => CadManufacturer.Lectra;

        public int Order => 1;

        public void Process(PatternDesign design)
        {
            foreach (var piece in design.Pieces)
            {
                // True when more than one path has a LineType that converts to 1; it decides
                // whether a path's last node looks ahead into the next path or wraps to its own
                // first node.
                var hasCurve = piece.Pathes.Count(_ => (int)_.LineType == 1) > 1;

                for (var i = 0; i < piece.Pathes.Count(); i++)
                {
                    var paths = piece.Pathes.ToList();
                    var path = paths[i];

                    var nodes = path.Nodes;
                    var notches = path.Notches;

                    for (var nIndex = 0; nIndex < nodes.Count; nIndex++)
                    {
                        for (var nIndex2 = 0; nIndex2 < notches.Count; nIndex2++)
                        {
                            if (nodes[nIndex].Location != notches[nIndex2].Location) continue;
                            // Notches that already carry an angle are left alone, so running the
                            // step again does not change them.
                            if (notches[nIndex2].Angle.HasValue == true) continue;

                            // 周長方向を計算します。
                            var signedArea = 0d;

                            // Shoelace sum over every edge, including the closing edge from the
                            // last node back to the first; a positive sign means a
                            // counterclockwise path in y-up coordinates.
                            for (var index = 0; index < nodes.Count; index++)
                            {
                                var v1 = index == nodes.Count - 1 ? nodes[index].Location.ToVector() : nodes[index].Location.ToVector();
                                var v2 = index == nodes.Count - 1 ? nodes.First().Location.ToVector() : nodes[index + 1].Location.ToVector();
                                signedArea += Vector.CrossProduct(v1, v2);
                            }

                            var next = default(Vector);

                            if (nIndex == nodes.Count - 1)
                            {
                                if (hasCurve)
                                {
                                    // When this is the last path there is no following path, so
                                    // next stays the zero vector.
                                    if (piece.Pathes.Last() != paths[i])
                                    {
                                        // Uses the first node of the following path that lies at a
                                        // different location, skipping any that coincide with this
                                        // node.
                                        for (int j = 0; j < paths[i + 1].Nodes.Count; j++)
                                        {
                                            if (nodes[nIndex].Location == paths[i + 1].Nodes[j].Location)
                                                continue;

                                            next = nodes[nIndex].Location - paths[i + 1].Nodes[j].Location;
                                            break;
                                        }
                                    }
                                }
                                else next = nodes[nIndex].Location - nodes.First().Location;
                            }
                            else next = nodes[nIndex].Location - nodes[nIndex + 1].Location;

                            var default_v1 = new Vector(1, 0);
                            var angle1 = Vector.AngleBetween(default_v1, next);
                            var inFlag = nIndex == 0;

                            Vector prev;

                            if (inFlag)
                                prev = nodes.Last().Location - nodes[nIndex].Location;
                            else prev = nodes[nIndex - 1].Location - nodes[nIndex].Location;

                            var default_v2 = new Vector(1, 0);
                            var outFlag = (signedArea > 0);
                            var angle2 = Vector.AngleBetween(default_v2, prev);
                            double orientation;

                            if (outFlag)
                                orientation = 180d;
                            else orientation = 540d;

                            // Example: node (0,0) with next node (1,0) and previous node (0,1)
                            // gives next (-1,0) at 180 degrees and prev (0,1) at 90; the mean is
                            // 135, plus 180 for a positive area, giving 315.
                            notches[nIndex2].Angle = (angle1 + angle2) / 2 + orientation;
                        }
                    }
                }
            }
        }
    }
}
