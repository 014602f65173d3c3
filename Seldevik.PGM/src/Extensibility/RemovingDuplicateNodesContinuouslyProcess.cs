/*
 * Removes consecutive duplicate nodes from each path of each piece, as an AAMA post-process with
 * order 1. It builds a filtered list of the kept nodes and then refills the path's node collection
 * in place.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Seldevik.PGM.Models;
using Seldevik.PGM.DXF;

namespace Seldevik.PGM.Extensibility
{
    /// <summary>
    /// 連続した重複パスを削除するエクステンション
    /// </summary>
    [Export(typeof(IPostProcess))]
    public class RemovingDuplicateNodesContinuouslyProcess : IPostProcess
    {

        public CadManufacturer Manufacturer
        {
            get { return CadManufacturer.AAMA; }
        }

        public int Order
        {
            get { return 1; }
        }

        public void Process(PatternDesign design)
        {
            foreach (PatternPiece piece in design.Pieces)
            {
                //線パターン一つごとに回す
                foreach (PatternPath path in piece.Pathes)
                {
                    //連続して重複した節を削除したリストを作る
                    List<PatternNode> edit = new List<PatternNode>();
                    //連続した重複がないか
                    for (int i = 0; i < path.Nodes.Count; i++)
                    {
                        PatternNode cur = path.Nodes[i];
                        // A node is kept if it is last or the next node sits elsewhere, so a run
                        // keeps its last member: A,A,B becomes A,B. First and last nodes are never
                        // compared.
                        if (i == path.Nodes.Count - 1 || cur.Location != path.Nodes[i + 1].Location) edit.Add(cur);
                    }
                    // The path keeps its own node collection; it is refilled with the kept nodes.
                    path.Nodes.Clear();
                    // An empty path yields an empty list and stays empty.
                    foreach (PatternNode node in edit) path.Nodes.Add(node);
                }
            }
        }
    }
}
