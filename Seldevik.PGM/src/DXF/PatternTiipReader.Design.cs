using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.DXF
{
    public partial class PatternTiipReader
    {
        /// <summary>
        /// Texts before the first block carry the design's properties; each BLOCK up to ENDBLK is one
        /// piece, and pieces of one name make one part. Entities outside blocks belong to the design.
        /// </summary>
        private PatternDesign ParseDesign()
        {
            PatternPiece piece = null;
            bool inHeader = true;

            bool hasPair = MoveNext();
            while (hasPair)
            {
                if (CurrentPair.Code != 0)
                {
                    hasPair = MoveNext();
                    continue;
                }

                string entity = CurrentPair.Value.Trim().ToUpper();
                PatternEntity read = null;
                // Each entity reader leaves the tokenizer on the next entity's code 0 pair.
                switch (entity)
                {
                    case "EOF":
                        hasPair = false;
                        continue;
                    case "BLOCK":
                        inHeader = false;
                        piece = new PatternPiece();
                        hasPair = MoveNext();
                        continue;
                    case "ENDBLK":
                        if (piece != null)
                        {
                            design.Pieces.Add(piece);
                            if (!design.Parts.Any(p => p.Name == piece.Name))
                                design.Parts.Add(new PatternPart { Name = piece.Name, Piece = piece });
                        }
                        piece = null;
                        hasPair = MoveNext();
                        continue;
                    case "TEXT":
                        if (inHeader)
                        {
                            ParseHeader();
                            continue;
                        }
                        read = ReadText();
                        break;
                    case "POLYLINE":
                        read = ReadPolylineOnHRS();
                        break;
                    case "LINE":
                        read = ReadPolyline();
                        break;
                    case "POINT":
                        read = ReadDrillHole();
                        break;
                    case "INSERT":
                        ReadPlacement();
                        continue;
                    default:
                        hasPair = MoveNext();
                        continue;
                }

                if (piece != null)
                    piece.Entities.Add(read);
                else
                    design.Entities.Add(read);
            }

            return design;
        }

        /// <summary>
        /// Reads consecutive vertex records, from the current one on, into nodes of the path, and stops
        /// on the first code 0 pair that is not a vertex (the end of the polyline).
        /// </summary>
        private void ReadVertices(PatternPath path)
        {
            string vertex = CurrentPair.Value;
            while (CurrentPair.Code == 0 && CurrentPair.Value == vertex)
            {
                Point location = new Point();
                bool hasPair;
                while ((hasPair = MoveNext()) && CurrentPair.Code != 0)
                {
                    if (CurrentPair.Code == 10)
                        location.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                    else if (CurrentPair.Code == 20)
                        location.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                }
                path.Nodes.Add(new PatternNode(location));
                if (!hasPair)
                    return;
            }
        }
    }
}
