/*
 * Replaces several outline paths on each pattern piece with one closed outline. It is exported
 * through MEF as a post-process for all manufacturers with Order 3. For a piece with more than one
 * outline, it takes the outlines out of Entities. It then reorders them so that a path starting
 * where another ends follows that path. Finally it concatenates copies of their nodes and notches
 * into a new closed path, which it appends to the piece.
 */
namespace Seldevik.PGM.Extensibility
{
    using System.ComponentModel.Composition;
    using System.Linq;

    using Seldevik.PGM.DXF;
    using Seldevik.PGM.Models;

    [Export(typeof(IPostProcess))]
    public class SingleOutLineProcess : IPostProcess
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
            get { return 3; }
        }

        public void Process(PatternDesign design)
        {
            foreach (var piece in design.Pieces)
            {
                // Pieces with zero or one outline are left as they are.
                var outLineCount = piece.Pathes.Count(path => path.LineType == LineType.OutLine);

                if (outLineCount > 1)
                {
                    var outLines = new System.Collections.Generic.List<PatternPath>();

                    for (var i = 0; i < piece.Entities.Count; i++)
                    {
                        // Entities that are not paths are skipped; after each removal, i-- keeps
                        // the index on the element that moved down.
                        if (!(piece.Entities[i] is PatternPath)) continue;
                        var path = piece.Entities[i] as PatternPath;
                        if (path.LineType != LineType.OutLine) continue;
                        outLines.Add(path);
                        piece.Entities.Remove(path);
                        i--;
                    }

                    // Unlike the merged cut line, this path is marked closed.
                    var newPath = new PatternPath()
                    {
                        LineType = LineType.OutLine,
                        IsClosed = true
                    };

                    // When path j starts at the Location where path i ends, a copy of j is moved
                    // to sit directly after i. For example, [A, B, C] with A ending where C starts
                    // becomes [A, C, B], and the next pass tests C against B.
                    for (var i = 0; i < outLines.Count; i++)
                    {
                        for (var j = i + 1; j < outLines.Count; j++)
                        {
                            if (outLines[i].Nodes.Last().Location != outLines[j].Nodes.First().Location)
                            {
                                continue;
                            }

                            var tmp = outLines[j].Copy();
                            outLines.Remove(outLines[j]);
                            outLines.Insert(i + 1, tmp);
                        }
                    }

                    // Every node of every path is copied, so a point shared by one path's end and
                    // the next path's start appears twice in the merged path.
                    foreach (var cl in outLines) {
                        foreach (var node in cl.Nodes)
                        {
                            newPath.Nodes.Add(node.Copy());
                        }

                        foreach (var notch in cl.Notches)
                        {
                            newPath.Notches.Add(notch.Copy());
                        }
                    }

                    piece.Entities.Add(newPath);
                }
            }
        }
    }   
}
