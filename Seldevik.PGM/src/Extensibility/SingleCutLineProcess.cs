/*
 * Merges every cut line of each pattern piece into one cut-line path. It is exported through MEF
 * as a post-process for all manufacturers, and its Order of 2 is lower than the outline merger's
 * 3. For a piece with at least two cut lines, it removes them from the entity list and appends one
 * new path holding copies of their nodes and notches.
 */
namespace Seldevik.PGM.Extensibility
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using Seldevik.PGM.DXF;
    using Seldevik.PGM.Models;

    [Export(typeof(IPostProcess))]
    public class SingleCutLineProcess : IPostProcess
    {
        public CadManufacturer Manufacturer
        {
            get
            {
                return CadManufacturer.All;
            }
        }

        public int Order
        {
            get { return 2; }
        }
        
        public void Process(PatternDesign design)
        {
            foreach (var piece in design.Pieces)
            {
                var oldCutLines = new List<PatternPath>();

                // 1. 找到所有切割線
                var cutLines = piece.Pathes.Where(path => path.LineType == LineType.CutLine).ToList();  
                // Pieces with zero or one cut line are left untouched, so the merge only
                // happens from two cut lines upward.
                if (cutLines.Count <= 1) continue;
                
                // 2. 刪除布料片(款片)上所有切割線, 然後將所有CutLine放到一個新的 CutLine內
                for (var i = 0; i < piece.Entities.Count; i++)
                {
                    // Entities can hold items that are not paths, and those stay in place; after
                    // each removal, i-- keeps the index on the element that slid into the freed
                    // slot.
                    if (!(piece.Entities[i] is PatternPath)) continue;
                    
                    var path = piece.Entities[i] as PatternPath;
                    if (path.LineType == LineType.CutLine)
                    {
                        oldCutLines.Add(path);
                        piece.Entities.Remove(path);
                        i--;
                    }
                }
                
                // Only LineType is set here, so unlike the merged outline this path is not marked
                // closed.
                var newPath = new PatternPath
                {
                    LineType = LineType.CutLine
                };

                // Nodes are joined in entity order, with no reordering and no check that the ends
                // meet; for example, cut lines A with 2 nodes and B with 3 nodes give one path of
                // 5 nodes, A's first.
                foreach (var cl in oldCutLines) {
                    foreach (var node in cl.Nodes)
                    {
                        newPath.Nodes.Add(node.Copy());
                    }

                    foreach (var notch in cl.Notches)
                    {
                        newPath.Notches.Add(notch.Copy());
                    }
                }

                // The merged path is added at the end of Entities, after any entities that were
                // not cut lines.
                piece.Entities.Add(newPath);
            }
        }
    }   
}
