/*
 * Serializes a PatternDesign into a text file of DXF-style group-code/value line pairs, all
 * emitted through the inherited WriteLine. Write opens the stream, hands the design to
 * WriteDocument and closes the stream again; every other method assumes the writer field is
 * already open. Entity output is organized as one block per piece plus an optional design-level
 * block, each holding info-text records followed by text, path and drill-hole records. Paths with
 * curves have their nodes temporarily replaced by a flattened polyline and restored afterward.
 * Two-node circles are expanded into rotated points, and nodes that coincide with a notch are
 * written as notch records. Every length passes through FormatLength, which divides it by a fixed
 * unit scale.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Globalization;

using Seldevik.PGM.Models;

namespace Seldevik.PGM.DXF
{
    public partial class PatternTiipWriter : DxfWriter
    {
        public PatternTiipWriter()
        {

        }


        /// <summary>
        /// Read by WriteText to decide whether to prefix text values; it is set either by Write or
        /// by the private constructor.
        /// </summary>
        DxfWriterSettings writerSettings;

        /// <summary>
        /// Evaluated once per instance, then used by FormatLength as the divisor for every
        /// coordinate, size and notch length written.
        /// </summary>
        readonly double unitScale = ConstantTable.sx(0);


        /// <summary>
        /// Takes an already open writer and settings; it neither opens nor closes the stream, so
        /// the caller owns its lifetime.
        /// </summary>
        private PatternTiipWriter(DxfWriterSettings settings, StreamWriter streamWriter)
        { writer = streamWriter; writerSettings = settings; }


        /// <summary>
        /// Settings and the stream are stored in fields before WriteDocument runs, because the
        /// nested writers read them directly rather than taking them as parameters.
        /// </summary>
        public override void Write(string fileName, PatternDesign design, DxfWriterSettings settings)
        {
            writerSettings = settings;
            // Passing false for append means any existing file at fileName is overwritten, not
            // extended.
            writer = new StreamWriter(fileName, false, Encoding.Default);

            WriteDocument(design);

            writer.Close();
            // Clearing the field after closing means a later call cannot write through a closed
            // stream; it needs a fresh Write.
            writer = null;
        }


        /// <summary>
        /// Emits one standalone text entity at a fixed position whose text combines key and value
        /// through a lookup format string; it is used for design, piece and block metadata.
        /// </summary>
        void WriteInfoText(string key, string value)
        {
            WriteLine(0, StringTable.LookupString(25097));
            WriteLine(8, StringTable.LookupString(25109));
            WriteLine(10, StringTable.LookupString(25107));
            WriteLine(20, StringTable.LookupString(25107));
            WriteLine(40, StringTable.LookupString(25100));
            WriteLine(50, StringTable.LookupString(25107));

            string text = string.Format(StringTable.LookupString(25118), key, value);
            WriteLine(1, text);
            WriteLine(ConstantTable.su(34), StringTable.LookupString(25111));
        }


        void WriteEndOfFile()
        {
            WriteLine(0, StringTable.LookupString(25102));
        }


        void WriteTables(PatternDesign design)
        {

        }


        void WriteBlocks(PatternDesign design)
        {

        }
        /// <summary>
        /// Pieces come first, one block each, and a design-level block follows only when the design
        /// has loose entities that are not pieces.
        /// </summary>
        void WriteEntities(PatternDesign design)
        {
            WriteLine(0, StringTable.LookupString(25202));
            WriteLine(2, StringTable.LookupString(25210));

            foreach (var piece in design.Pieces)
            {
                // Null slots in Pieces are skipped, but they still occupy positions, so the
                // IndexOf numbering of later pieces is unchanged.
                if (piece != null) { WritePieceBlock(design, piece); }
            }

            // Any entity that is not a PatternPiece triggers the design block, even a type that
            // WriteDesignBlock later ignores.
            if (design.Entities.Any(x => x is PatternPiece == false))
            {
                WriteDesignBlock(design);
            }

            WriteLine(0, StringTable.LookupString(25187));
        }


        /// <summary>
        /// Writes design-wide metadata as info texts, then one short record per piece carrying its
        /// list index and a constant origin.
        /// </summary>
        void WriteInfoSection(PatternDesign design)
        {
            WriteLine(0, StringTable.LookupString(25172));
            WriteLine(2, StringTable.LookupString(25180));

            WriteInfoText(StringTable.LookupString(25504), design.Name);
            // The date is the local current date, formatted with the current culture's short
            // pattern, so output varies by machine locale.
            WriteInfoText(StringTable.LookupString(25502), DateTime.Now.ToShortDateString());
            WriteInfoText(StringTable.LookupString(25159), StringTable.LookupString(25164));
            WriteInfoText(StringTable.LookupString(25192), design.MasterSize);
            WriteInfoText(StringTable.LookupString(25513), design.Units);
            WriteInfoText(StringTable.LookupString(25519), StringTable.LookupString(25495));

            foreach (var piece in design.Pieces)
            {
                // IndexOf returns the first matching position, so a piece referenced twice in the
                // list gets the same index both times.
                var index = design.Pieces.IndexOf(piece);
                WriteLine(0, StringTable.LookupString(25481));
                WriteLine(8, StringTable.LookupString(25477));
                WriteLine(2, index.ToString());
                WriteLine(50, StringTable.LookupString(25479));
                // Both coordinates use the same constant, passed through FormatLength like any
                // other length.
                WriteLine(10, FormatLength(ConstantTable.sx(2)));
                WriteLine(20, FormatLength(ConstantTable.sx(2)));
            }

            WriteLine(0, StringTable.LookupString(25486));
        }

        /// <summary>
        /// Holds design-level entities outside any piece, introduced by a fixed set of info texts,
        /// two of which carry empty values.
        /// </summary>
        void WriteDesignBlock(PatternDesign design)
        {
            WriteLine(0, StringTable.LookupString(25591));
            WriteLine(8, StringTable.LookupString(25549));
            WriteLine(2, StringTable.LookupString(25570));
            WriteLine(70, StringTable.LookupString(25578));
            WriteLine(10, FormatLength(ConstantTable.sx(2)));
            WriteLine(20, FormatLength(ConstantTable.sx(2)));

            WriteInfoText(StringTable.LookupString(25560), StringTable.LookupString(25566));
            WriteInfoText(StringTable.LookupString(25542), "");
            WriteInfoText(StringTable.LookupString(25597), "");
            WriteInfoText(StringTable.LookupString(25583), StringTable.LookupString(25558));

            // Only text, path and drill-hole entities are written; pieces and any other entity
            // types in the list are silently skipped.
            foreach (var entity in design.Entities)
            {
                if (entity is PatternText)
                {
                    WriteText(entity as PatternText);
                }
                else if (entity is PatternPath)
                {
                    WritePath(entity as PatternPath);
                }
                else if (entity is PatternDrillHole)
                { 
                    WriteDrillHole(entity as PatternDrillHole); 
                }
            }

            WriteLine(0, StringTable.LookupString(25551));
        }

        /// <summary>
        /// The block name is the piece's position in design.Pieces, which matches the index written
        /// for it in WriteInfoSection.
        /// </summary>
        void WritePieceBlock(PatternDesign design, PatternPiece piece)
        {
            WriteLine(0, StringTable.LookupString(25387));
            WriteLine(8, StringTable.LookupString(25361));

            var index = design.Pieces.IndexOf(piece);
            WriteLine(2, index.ToString());
            WriteLine(70, StringTable.LookupString(25382));
            WriteLine(10, FormatLength(ConstantTable.sx(2)));
            WriteLine(20, FormatLength(ConstantTable.sx(2)));

            WriteInfoText(StringTable.LookupString(25403), piece.Name);
            WriteInfoText(StringTable.LookupString(25396), piece.Size);
            WriteInfoText(StringTable.LookupString(25377), piece.Category);
            WriteInfoText(StringTable.LookupString(25363), piece.Quantity);

            foreach (var entity in piece.Entities)
            {
                if (entity is PatternText)                              
                    WriteText(entity as PatternText);
                   
                else if (entity is PatternPath)              
                    WritePath(entity as PatternPath);                
                else if (entity is PatternDrillHole)              
                    WriteDrillHole(entity as PatternDrillHole);
            }

            // Drill holes from piece.DrillHoles are written after the entity list, so a hole
            // present in both collections appears twice.
            foreach (var hole in piece.DrillHoles) WriteDrillHole(hole);

            WriteLine(0, StringTable.LookupString(25370));
        }


        /// <summary>
        /// Writes a polyline header, then one vertex or notch record per node, then an end record.
        /// Group 70 reflects IsClosed.
        /// </summary>
        void WritePath(PatternPath path)
        {
            WriteLine(0, StringTable.LookupString(25351));
            WriteLine(ConstantTable.su(32), GetLineTypeCode(path));
            WriteLine(8, StringTable.LookupString(25349));
            WriteLine(6, StringTable.LookupString(25347));
            WriteLine(66, StringTable.LookupString(25349));
            WriteLine(70, ((path.IsClosed == true) ? StringTable.LookupString(25349) : StringTable.LookupString(25347)));

            // The node list is copied before flattening because FlattenCurves replaces path.Nodes
            // in place, and this copy is used to restore it.
            var originalNodes = path.Nodes.ToList();
            bool flattened = path.MayHaveCurves() == true;
            if (flattened) { FlattenCurves(path); }

            // The circle check runs after flattening, so when MayHaveCurves is true the two-node
            // test sees the flattened node list.
            if (path.IsCircle == true)
            {
                // A two-node circle is read as center plus a point on the rim and expanded into
                // rotated points; other circles are written node by node.
                if (path.Nodes.Count == 2)
                {
                    var points = GetCirclePoints(path);
                    foreach (var point in points)
                    {
                        // Generated nodes are smooth and carry the path so GetVertexCode can look
                        // up the path's line type.
                        var circleNode = new PatternNode() { IsSmooth = true, Location = point, Path = path };
                        WriteVertex(circleNode);
                    }
                }
                else
                {
                    foreach (var node in path.Nodes) WriteVertex(node);
                }
            }
            else
            {
                foreach (var node in path.Nodes)
                {
                    // A node whose location matches a notch is written as a notch record instead
                    // of a plain vertex, never as both.
                    PatternNotch notch = FindNotch(node, path);

                    if (notch != null)
                    {
                        WriteNotch(notch, node);
                    }
                    else
                    {
                        WriteVertex(node);
                    }
                }
            }

            WriteLine(0, StringTable.LookupString(25358));

            // The original node objects are put back in order, so the model is unchanged once
            // writing completes normally.
            if (flattened)
            {
                path.Nodes.Clear();
                foreach (var node in originalNodes) path.Nodes.Add(node);
            }
        }
        /// <summary>
        /// Rotates the rim point around the center in equal angular steps, with the step count
        /// derived from the radius and a minimum of eight.
        /// </summary>
        List<Point> GetCirclePoints(PatternPath path)
        {
            List<Point> points = new List<Point>();

            Point center = path.Nodes[0].Location;
            Point start = path.Nodes[1].Location;

            Vector radius = center - start;

            int minimumSteps = 8;
            // The count grows with radius.Length; Math.Ceiling rounds any fractional result up
            // before the int cast.
            int steps = (int)(Math.Ceiling(UnitConvert.DIPToMM(ConstantTable.sx(6) * radius.Length * ConstantTable.sx(20)) / ConstantTable.sx(6)));

            // For example, a computed value of 5 is raised to 8, giving points at 0, 45, 90 and
            // onward up to 315 degrees.
            if (steps < minimumSteps) steps = minimumSteps;

            // One RotateTransform centered on the circle center is reused, with only its Angle
            // changed on each iteration.
            RotateTransform rotation = new RotateTransform() { CenterX = center.X, CenterY = center.Y };

            for (int step = 0; step < steps; step++)
            {
                // Angles stay below 360, so the start point itself is produced only at step 0.
                rotation.Angle = step * (360.0 / steps);

                points.Add(rotation.Transform(path.Nodes[1].Location));
            }

            // The first point is appended again to close the ring only when the first and last
            // points lie within the sx(22) threshold of each other.
            Vector gap = points.First() - points.Last();
            if (gap.Length < ConstantTable.sx(22))
            {
                points.Add(new Point(points.First().X, points.First().Y));
            }

            return points;
        }


        /// <summary>
        /// Returns the first notch in path.Notches at the node's location, or null when none
        /// matches.
        /// </summary>
        PatternNotch FindNotch(PatternNode node, PatternPath path)
        {
            foreach (var notch in path.Notches)
            {
                if (AreSamePoint(node.Location, notch.Location))
                {
                    return notch;
                }
            }

            return null;
        }

        bool AreSamePoint(Point a, Point b)
        {
            // Casting to float before comparing makes coordinates that differ only beyond float
            // precision count as the same point.
            return ((float)a.X == (float)b.X && (float)a.Y == (float)b.Y);
        }


        /// <summary>
        /// Group codes 10 and 20 carry the scaled X and Y, and the code line identifies the line
        /// type and whether the node is smooth.
        /// </summary>
        void WriteVertex(PatternNode node)
        {
            WriteLine(0, StringTable.LookupString(25465));
            WriteLine(ConstantTable.su(32), GetVertexCode(node));
            WriteLine(8, StringTable.LookupString(25463));
            WriteLine(10, FormatLength(node.Location.X));
            WriteLine(20, FormatLength(node.Location.Y));
        }

        void WriteNotch(PatternNotch notch, PatternNode node)
        {
            WriteLine(0, StringTable.LookupString(25445));
            // The notch code is the node's vertex code with a fixed suffix appended, so it keeps
            // the line-type and smoothness parts.
            WriteLine(ConstantTable.su(32), GetVertexCode(node) + StringTable.LookupString(25470));
            WriteLine(8, StringTable.LookupString(25443));

            Point location = notch.Location;

            WriteLine(10, FormatLength(location.X));
            WriteLine(20, FormatLength(location.Y));

            // The length is scaled like a coordinate; the angle below is not scaled.
            WriteLine(ConstantTable.su(57), FormatLength(notch.Length));

            double? angle = notch.Angle;
            // A null angle is written as an empty value; otherwise it is formatted with the
            // invariant culture.
            WriteLine(50, angle?.ToString(CultureInfo.InvariantCulture) ?? "");
        }


        /// <summary>
        /// Size and position are scaled through FormatLength, while rotation is written as-is in
        /// invariant format.
        /// </summary>
        void WriteText(PatternText text)
        {
            string value = text.Value;

            // When the setting is on, a fixed lookup prefix is prepended to the written text;
            // text.Value itself is not modified.
            if (writerSettings.AppendCommentPrefix == true)
            {
                value = StringTable.LookupString(25450) + text.Value;
            }

            WriteLine(0, StringTable.LookupString(25428));
            WriteLine(8, StringTable.LookupString(25410));
            WriteLine(10, FormatLength(text.Location.X));
            WriteLine(20, FormatLength(text.Location.Y));
            WriteLine(40, FormatLength(text.Size));

            double rotated = text.Rotate;
            WriteLine(50, rotated.ToString(CultureInfo.InvariantCulture));

            WriteLine(1, value);
            WriteLine(ConstantTable.su(34), StringTable.LookupString(25435));
        }
        /// <summary>
        /// A drill hole is written as a layer, a code line and a scaled position only, with no
        /// size.
        /// </summary>
        void WriteDrillHole(PatternDrillHole hole)
        {
            WriteLine(0, StringTable.LookupString(25414));
            WriteLine(8, StringTable.LookupString(25412));
            WriteLine(ConstantTable.su(32), StringTable.LookupString(25420));
            WriteLine(10, FormatLength(hole.Location.X));
            WriteLine(20, FormatLength(hole.Location.Y));
        }
        string FormatLength(double value)
        {
            // Lengths are divided by the fixed unit scale and formatted with the invariant
            // culture's number format.
            double scaled = value / unitScale;
            string text = scaled.ToString(CultureInfo.InvariantCulture);

            return text;
        }
        /// <summary>
        /// Broken, Wavy and Free each map to their own code; every other LineType value falls
        /// through to the last code.
        /// </summary>
        string GetLineTypeCode(PatternPath path)
        {
            var lineType = path.LineType;

            if (lineType == LineType.Broken)
                return StringTable.LookupString(31920);

            if (lineType == LineType.Wavy)
                return StringTable.LookupString(31922);

            if (lineType == LineType.Free)
                return StringTable.LookupString(31924);

            return StringTable.LookupString(31926);
        }

        /// <summary>
        /// Combines the path's line-type code with a smooth or non-smooth marker through a lookup
        /// format string.
        /// </summary>
        string GetVertexCode(PatternNode node)
        {
            return string.Format(StringTable.LookupString(31928), GetLineTypeCode(node.Path), ((node.IsSmooth == true) ? StringTable.LookupString(31906) : StringTable.LookupString(31904)));
        }
        /// <summary>
        /// Builds segments, flattens each through WPF geometry, then concatenates the results back
        /// into path.Nodes.
        /// </summary>
        void FlattenCurves(PatternPath path)
        {
            List<PatternPath> segments = new List<PatternPath>();
            int start = 0;

            // Splits the node list into segments that each end at a non-smooth node; consecutive
            // segments share that corner node. Trailing smooth nodes after the last corner form a
            // final segment ending at the last node.
            for (int end = 1; end < path.Nodes.Count; end++)
            {
                // Example: for nodes A corner, B smooth, C corner, D smooth, E, the segments are
                // A–C and C–E. A path with fewer than two nodes yields no segments, so its node
                // list ends up empty.
                if (path.Nodes[end].IsSmooth == false || end == path.Nodes.Count - 1)
                {
                    PatternPath segment = new PatternPath();

                    // Copies are made so that flattening never touches the path's own node
                    // objects, which WritePath later restores.
                    for (int i = start; i < end + 1; i++)
                    {
                        PatternNode patternNode = new PatternNode(path.Nodes[i].Location);
                        patternNode.PrevControl = path.Nodes[i].PrevControl;
                        patternNode.NextControl = path.Nodes[i].NextControl;
                        patternNode.IsSmooth = path.Nodes[i].IsSmooth;
                        segment.Nodes.Add(patternNode);
                    }

                    segments.Add(segment);
                    start = end;
                }
            }

            List<ObservableCollection<PatternNode>> flattened = new List<ObservableCollection<PatternNode>>();

            foreach (var segment in segments)
            {
                flattened.Add(FlattenSegment(segment));
            }

            // Replaces the path's own nodes in place; WritePath restores the original nodes after
            // writing; shared corner nodes appear twice, once as a segment end and once as the
            // next segment start.
            path.Nodes.Clear();

            foreach (var nodes in flattened)
            {
                foreach (var node in nodes)
                {
                    path.Nodes.Add(node);
                }
            }
        }
        /// <summary>
        /// Treats the segment as a chain of cubic Beziers whose control points are node locations
        /// plus their control vectors.
        /// </summary>
        ObservableCollection<PatternNode> FlattenSegment(PatternPath path)
        {
            PointCollection points = new PointCollection();

            // Only the first node's outgoing control is used, since the figure's StartPoint
            // supplies its anchor.
            Point firstControl = path.Nodes[0].Location + path.Nodes[0].NextControl;
            points.Add(firstControl);

            // Each interior node adds its incoming control, its anchor and its outgoing control,
            // so the point count stays a multiple of three, as a PolyBezierSegment needs.
            for (int x = 1; x < path.Nodes.Count - 1; x++)
            {
                Point previous = path.Nodes[x].Location + path.Nodes[x].PrevControl;
                Point next = path.Nodes[x].Location + path.Nodes[x].NextControl;

                points.Add(previous);
                points.Add(path.Nodes[x].Location);
                points.Add(next);
            }

            // For n nodes this gives 1 + 3(n−2) + 2 = 3(n−1) points; for n = 3 that is six points,
            // forming two cubic curves.
            PatternNode last = path.Nodes[path.Nodes.Count - 1];
            Point lastControl = last.Location + last.PrevControl;

            points.Add(lastControl);
            points.Add(last.Location);

            PathFigure figure = new PathFigure();
            figure.StartPoint = path.Nodes[0].Location;

            PolyBezierSegment bezier = new PolyBezierSegment();
            bezier.Points = points;
            figure.Segments.Add(bezier);

            // Flattening uses an absolute tolerance of 0.5 in the figure's own coordinate units,
            // before any unit scaling.
            PathFigure flat = figure.GetFlattenedPathFigure(0.5, ToleranceType.Absolute);

            ObservableCollection<PatternNode> nodes = new ObservableCollection<PatternNode>();
            // The start node's IsSmooth is not set, so it keeps the PatternNode constructor's
            // default.
            nodes.Add(new PatternNode(flat.StartPoint));

            foreach (var c in flat.Segments)
            {
                switch (c)
                {
                    case LineSegment _:
                        var c1 = (LineSegment)c;
                        var mm = new PatternNode(c1.Point);
                        mm.IsSmooth = true;
                        nodes.Add(mm);
                        break;


                    case PolyLineSegment _:
                        var c2 = (PolyLineSegment)c;
                        // Every polyline point except the last is marked smooth; the last keeps
                        // the default, so segment ends stay distinct from interior points.
                        for (int xmark = 0; xmark < c2.Points.Count - 1; xmark++)
                        {
                            var m = new PatternNode(c2.Points[xmark]);
                            m.IsSmooth = true;
                            nodes.Add(m);
                        }
                        var m1 = new PatternNode(c2.Points[c2.Points.Count - 1]);
                        nodes.Add(m1);
                        break;

                    default:
                        // Flattened figures are expected to contain only line and polyline
                        // segments; any other segment type throws NotSupportedException.
                        throw new NotSupportedException();
                }
            }

            return nodes;
        }
    }
}
