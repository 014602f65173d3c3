/*
 * Reads a pattern design from a DXF text file, made of code and value pairs, and scales its
 * geometry. ReadDesign opens the file, stores a new tokenizer and a fresh PatternDesign in fields,
 * and hands control to ParseDesign. The private readers share that tokenizer through MoveNext and
 * CurrentPair. Each reader steps through pairs, picks fields by their code, and parses numbers
 * with the invariant culture. It stops when the stream ends or a code 0 pair starts the next
 * entity, and it leaves that pair current for the caller. ScaleEntities then multiplies every
 * stored coordinate and size by one factor, walking into pieces recursively.
 */
using Seldevik.PGM.Models;
using Seldevik.PGM.RUL;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;

namespace Seldevik.PGM.DXF
{
    /// <summary>
    /// Pattern Tiip reader class
    /// </summary>
    public partial class PatternTiipReader : PatternDxfTextReader
    {
        /// <summary>
        /// The design being built; ReadDesign replaces it before each parse and ParseHeader writes
        /// header values into it.
        /// </summary>
        private PatternDesign design;
        private RULModel model;

        /// <summary>
        /// Read DXF design
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="ruleFilieName"></param>
        /// <returns></returns>
        protected override PatternDesign ReadDesign(string fileName, string ruleFilieName)
        {
            PatternDesign result;

            // The reader is disposed when ParseDesign returns, so all tokenizing must finish
            // inside that call.
            using (StreamReader reader = new StreamReader(fileName, Encoding.Default))
            {
                // Both fields must be set before ParseDesign runs, because every parsing method
                // reads pairs through the tokenizer and ParseHeader fills design.
                tokenizer = new DxfTokenizer(reader, fileName);
                design = new PatternDesign();
                result = ParseDesign();
            }

            return result;
        }

        /// <summary>
        /// Parse comment to extract some design properties
        /// </summary>
        private void ParseHeader()
        {
            // Only code 1 pairs are examined and other codes are skipped, until the first code 0
            // pair ends the header. The tests run in order and the first match wins. The Name test
            // requires a prefix, while the others only require that the text appears somewhere.
            // The stored value is the remainder after dropping as many leading characters as the
            // length of the paired lookup string, trimmed. A value shorter than that length makes
            // Substring throw ArgumentOutOfRangeException.
            while (MoveNext())
            {
                if (CurrentPair.Code == 1)
                {
                    if (CurrentPair.Value.StartsWith(StringTable.LookupString(24873)))
                        design.Name = CurrentPair.Value.Substring(StringTable.LookupString(24873).Length).Trim();
                    else if (CurrentPair.Value.Contains(StringTable.LookupString(24848)))
                        design.CreateDate = CurrentPair.Value.Substring(StringTable.LookupString(24857).Length).Trim();
                    else if (CurrentPair.Value.Contains(StringTable.LookupString(24863)))
                        design.Author = CurrentPair.Value.Substring(StringTable.LookupString(24838).Length).Trim();
                    else if (CurrentPair.Value.Contains(StringTable.LookupString(24846)))
                        design.MasterSize = CurrentPair.Value.Substring(StringTable.LookupString(24956).Length).Trim();
                    else if (CurrentPair.Value.Contains(StringTable.LookupString(24939)))
                        design.Units = CurrentPair.Value.Substring(StringTable.LookupString(24915).Length).Trim();
                    else if (CurrentPair.Value.Contains(StringTable.LookupString(24920)))
                        design.AppVersion = CurrentPair.Value.Substring(StringTable.LookupString(24898).Length).Trim();
                }
                else if (CurrentPair.Code == 0)
                    return;
            }
        }

        /// <summary>
        /// Read placement coordinates
        /// </summary>
        private void ReadPlacement()
        {
            double x = ConstantTable.sx(2);
            double y = ConstantTable.sx(2);
            double angle = ConstantTable.sx(2);

            while (MoveNext())
            {
                if (CurrentPair.Code == ConstantTable.su(4))
                    continue;
                if (CurrentPair.Code == ConstantTable.su(44))
                    x = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(45))
                    y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(59))
                    angle = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == 0)
                    return;
            }
        }

        /// <summary>
        /// Read text
        /// </summary>
        /// <returns></returns>
        private PatternText ReadText()
        {
            PatternText text = new PatternText();
            // Point is a struct, so the coordinates are gathered in a local and assigned once at
            // the end. Setting text.Location.X on the property would not compile. A missing
            // coordinate stays 0.
            Point p = new Point();

            // A repeated code overwrites the earlier value, so the last occurrence before the code
            // 0 pair wins.
            while (MoveNext())
            {
                if (CurrentPair.Code == ConstantTable.su(44))
                    p.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(45))
                    p.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(46))
                    text.Size = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(59))
                    text.Rotate = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == 1)
                    text.Value = CurrentPair.Value;
                else if (CurrentPair.Code == 0)
                    break;
            }
            text.Location = p;
            return text;
        }

        /// <summary>
        /// Read polyline
        /// </summary>
        /// <returns></returns>
        private PatternPath ReadPolyline()
        {
            // The entity becomes a straight two-node path: one code pair fills p1 and another
            // fills p2. For example, values 1, 2, 5, 2 give a segment from (1, 2) to (5, 2).
            PatternNode startNode = new PatternNode();
            PatternNode endNode = new PatternNode();
            Point p1 = new Point();
            Point p2 = new Point();
            // The line type stays Continuous unless a code su(32) value matches one of the feature
            // strings. An unmatched feature keeps the last type set.
            LineType lineType = LineType.Continuous;
            while (MoveNext())
            {
                if (CurrentPair.Code == ConstantTable.su(44))
                    p1.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(45))
                    p1.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(62))
                    p2.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(63))
                    p2.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(32))
                {
                    // The value is split on the character su(17), with empty pieces dropped, and
                    // only the first piece is compared. A value made only of separators leaves the
                    // array empty, and pars[0] then throws IndexOutOfRangeException.
                    string[] pars = CurrentPair.Value.Split(new char[] { (char)ConstantTable.su(17) }, StringSplitOptions.RemoveEmptyEntries);
                    // parse FEATURE
                    string fea = pars[0].Trim();

                    if (fea == StringTable.LookupString(25301))
                    {
                        lineType = LineType.ThreeS;
                    }
                    else if (fea == StringTable.LookupString(25303))
                    {
                        lineType = LineType.ThreeM;
                    }
                    else if (fea == StringTable.LookupString(25305))
                    {
                        lineType = LineType.Continuous;
                    }
                    else if (fea == StringTable.LookupString(25307))
                    {
                        lineType = LineType.Drill;
                    }
                }
                else if (CurrentPair.Code == 0)
                    break;
            }

            startNode.Location = p1;
            endNode.Location = p2;
            PatternPath path = new PatternPath();
            path.Nodes.Add(startNode);
            path.Nodes.Add(endNode);
            path.LineType = lineType;
            return path;
        }

        /// <summary>
        /// Read polyline on HRS
        /// </summary>
        /// <returns></returns>
        private PatternPath ReadPolylineOnHRS()
        {
            PatternPath path = new PatternPath();
            LineType lineType = LineType.Continuous;
            // Unlike the other readers, this one advances by hand, so every branch must either
            // call MoveNext or leave the advancing to ReadVertices.
            MoveNext();
            while (true)
            {
                // The loop exits only on the pair whose value equals this marker. It then steps
                // past the marker, so the caller sees the pair after it.
                if (CurrentPair.Value == StringTable.LookupString(25311))
                {
                    MoveNext();
                    break;
                }
                if (CurrentPair.Value == StringTable.LookupString(25284))
                {
                    // No MoveNext follows this call, so the pair current after it is whatever
                    // ReadVertices leaves.
                    ReadVertices(path);
                }
                else if (CurrentPair.Code == ConstantTable.su(32))
                {
                    string[] pars = CurrentPair.Value.Split(new char[] { (char)ConstantTable.su(17) }, StringSplitOptions.RemoveEmptyEntries);
                    // parse layer
                    string layer = pars[0].Trim();
                    // Only the first separator-delimited piece is matched; an unmatched layer
                    // keeps the previous line type.
                    if (layer == StringTable.LookupString(25293))
                    {
                        lineType = LineType.Drill;
                    }
                    else if (layer == StringTable.LookupString(25295))
                    {
                        lineType = LineType.ThreeS;
                    }
                    else if (layer == StringTable.LookupString(25137))
                    {
                        lineType = LineType.Continuous;
                    }
                    MoveNext();
                }
                else if (CurrentPair.Code == ConstantTable.su(47))
                {
                    // The path is closed only when the value equals the same lookup string that
                    // selects the Drill layer above; any other value sets IsClosed to false.
                    path.IsClosed = CurrentPair.Value == StringTable.LookupString(25293);
                    MoveNext();
                }
                else
                {
                    MoveNext();
                }
            }

            path.LineType = lineType;

            ProcessPolylineSplitting(path);
            return path;
        }

        private void ProcessPolylineSplitting(PatternPath path)
        {
        }

        /// <summary>
        /// Read drill hole coordinates
        /// </summary>
        /// <returns></returns>
        private PatternEntity ReadDrillHole()
        {
            string layer = StringTable.LookupString(25143);
            Point p = new Point();

            // The hole position comes from the same two coordinate codes as text, and a missing
            // code leaves 0. Substring(0, 1) throws on an empty code su(32) value.
            while (MoveNext())
            {
                if (CurrentPair.Code == ConstantTable.su(32))
                    layer = CurrentPair.Value.Substring(0, 1);
                else if (CurrentPair.Code == ConstantTable.su(44))
                    p.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == ConstantTable.su(45))
                    p.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
                else if (CurrentPair.Code == 0)
                    break;
            }

            PatternDrillHole dh = new PatternDrillHole();
            dh.Location = p;
            return dh;
        }

        /// <summary>
        /// Scale coordinates and sizes of entities
        /// </summary>
        private void ScaleEntities(ObservableCollection<PatternEntity> entities, double scale)
        {
            // Positions, Bezier control vectors, notch positions and notch lengths are multiplied
            // in place, and pieces are scaled recursively through their child collections.
            // Entities of any other type are left unchanged. For example, with scale 10, a text at
            // (1.5, 2) with size 0.3 becomes (15, 20) with size 3.
            foreach (PatternEntity entity in entities)
            {
                if (entity is PatternPiece)
                {
                    PatternPiece piece = entity as PatternPiece;
                    ScaleEntities(piece.Entities, scale);
                }
                else if (entity is PatternText)
                {
                    PatternText text = entity as PatternText;
                    text.Location = new Point(text.Location.X * scale, text.Location.Y * scale);
                    text.Size = text.Size * scale;
                }
                else if (entity is PatternPath)
                {
                    PatternPath path = entity as PatternPath;
                    foreach (PatternNode node in path.Nodes)
                    {
                        // New Point and Vector values are built because these struct properties
                        // can't be changed member by member.
                        node.Location = new Point(node.Location.X * scale, node.Location.Y * scale);
                        node.PrevControl = new Vector(node.PrevControl.X * scale, node.PrevControl.Y * scale);
                        node.NextControl = new Vector(node.NextControl.X * scale, node.NextControl.Y * scale);
                    }
                    foreach (PatternNotch notch in path.Notches)
                    {
                        notch.Length *= scale;
                        notch.Location = new Point(notch.Location.X * scale, notch.Location.Y * scale);
                    }
                }
                else if (entity is PatternDrillHole)
                {
                    PatternDrillHole dh = entity as PatternDrillHole;
                    dh.Location = new Point(dh.Location.X * scale, dh.Location.Y * scale);
                }
            }
        }
    }
}
