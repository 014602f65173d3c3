/*
 * An AAMA post-process at order 1 that, within each piece, gathers the cut paths and fold paths
 * and takes each cut path's left and right endpoints by X.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Seldevik.PGM.Models;
using Seldevik.PGM.DXF;

namespace Seldevik.PGM.Extensibility
{
    [Export(typeof(IPostProcess))]
    public class DeleteInternalLineLikeOutOfCutLineProcess : IPostProcess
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
                // These Where queries are deferred, so each enumeration rescans piece.Pathes.
                var cutLines = piece.Pathes.Where(a => a.LineType == PatternLineType.Cut);
                var foldLines = piece.Pathes.Where(a => a.LineType == PatternLineType.Fold);

                foreach (var cutLine in cutLines)
                {
                    // With equal X, left is Start and right is End, since only a strictly greater
                    // Start.X swaps them.
                    var left = cutLine.Start.X <= cutLine.End.X ? cutLine.Start : cutLine.End;
                    var right = cutLine.Start.X > cutLine.End.X ? cutLine.Start : cutLine.End;

                    foreach (var foldLine in foldLines)
                    {
                    }
                }
            }
        }

    }
}
