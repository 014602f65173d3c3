/*
 * Closes pattern paths whose last node repeats the first. As an AAMA post-process with order 0, it
 * runs before the order-1 extensions and, in every path of every piece, drops the repeated end
 * node and marks the path closed.
 */
using System.ComponentModel.Composition;
using System.Linq;
using Seldevik.PGM.Models;
using Seldevik.PGM.DXF;

namespace Seldevik.PGM.Extensibility
{
    /// <summary>
    /// 型紙の形を綺麗にするエクステンション
    /// </summary>
    [Export(typeof(IPostProcess))]
    public class ClosedShapeProcess : IPostProcess
    {
        public CadManufacturer Manufacturer
        {
            get { return CadManufacturer.AAMA; }
        }

        public int Order
        {
            get { return 0; }
        }

        public void Process(PatternDesign design)
        {
            //生地分パターンを回す
            foreach (PatternPiece piece in design.Pieces)
            {
                //線パターン一つごとに回す
                foreach (PatternPath path in piece.Pathes)
                {
                    //始点と終点が同一かどうか
                    if (path.Nodes.First().Location == path.Nodes.Last().Location &&
                        (path.Nodes.Count > 2))
                    {
                        // Only paths of three or more nodes qualify: A,B,C,A becomes closed A,B,C,
                        // while A,A stays open.
                        path.Nodes.RemoveAt(path.Nodes.Count - 1);
                        path.IsClosed = true;
                    }
                }
            }
        }
    }
}
