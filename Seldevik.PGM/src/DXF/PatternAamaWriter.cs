/*
 * Writes a PatternDesign to a text file as DXF group-code and value pairs, laid out in AAMA-style
 * sections. Write stores the design and settings in fields, opens the base-class writer, and then
 * writes a properties table with no content, the piece section and the design-information section,
 * followed by EOF. The custom-section method writes nothing. Each piece becomes a PIECE block of
 * points, lines, polylines and texts, and the design section refers back to every piece by the
 * same SP/PC name. Coordinates are taken as millimetres and are converted only when IsInches
 * holds.
 */
using System;
using System.Globalization;
using System.IO;
using Seldevik.PGM.Extensibility;
using Seldevik.PGM.Models;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;

namespace Seldevik.PGM.DXF
{
    public class PatternAamaWriter : DxfWriter
    {
        #region Fields

        /// <summary>
        /// Read by every section method and set by Write before any of them runs, so those methods
        /// depend on Write having been called first.
        /// </summary>
        private PatternDesign currentDesign;

        /// <summary>
        /// Set by Write and read through IsInches by every method that writes a coordinate, height
        /// or length.
        /// </summary>
        private DxfWriterSettings currentSettings;

        #endregion

        #region Methods

        public override void Write(string fileName, PatternDesign design, DxfWriterSettings settings)
        {
            // Settings and design must be assigned before the first section call, because each
            // section reads them; writer is a field of the base class.
            currentSettings = settings;
            // Passing false for append overwrites any existing file at this path.
            writer = new StreamWriter(fileName, false, System.Text.Encoding.Default);
            currentDesign = design;
            s_InventoryInfoSC();
            s_CustomSectionSC();
            s_PieceSectionSC();
            s_DesignInformationSC();
            s_EndOfFileSC();
            // Close flushes the buffered output to the file.
            writer.Close();
            writer = null;
        }

        /// <summary>
        /// "INCHES", or the inch codes Babel's export options set (UNIT_INCH, UNIT_INCH_FORMAT).
        /// </summary>
        private bool IsInches
        {
            // These are exact, case-sensitive comparisons, so a value such as "inches" falls
            // through to millimetres.
            get { return currentSettings.Unit == "INCHES" || currentSettings.Unit == "UNIT_INCH" || currentSettings.Unit == "UNIT_INCH_FORMAT"; }
        }

        private void s_CustomSectionSC()
        {
        }

        private void s_DesignInformationSC()
        {
            // Each line that follows is a TEXT at the origin with height 0.25 and rotation 0.1435.
            // The date and the time read the clock separately, and the time uses a 12-hour clock
            // with the current culture's AM/PM designator.
            WriteLine(0, "SECTION");
            WriteLine(2, "DESIGN_INFORMATION");
            s_TextSC(default(Point), 0.2500, 0.1435, "NAME: " + currentDesign.Name);
            s_TextSC(default(Point), 0.2500, 0.1435, "CREATION DATE: " + DateTime.Now.ToShortDateString());
            s_TextSC(default(Point), 0.2500, 0.1435, "CREATION TIME: " + DateTime.Now.ToString("hh:mm:ss tt"));
            s_TextSC(default(Point), 0.2500, 0.1435, "GRADE RULE TABLE");
            s_TextSC(default(Point), 0.2500, 0.1435, "MASTER SIZE: " + currentDesign.MasterSize);
            s_TextSC(default(Point), 0.2500, 0.1435, "VERSION: " + Assembly.GetEntryAssembly().GetName().Version.ToString());
            s_TextSC(default(Point), 0.2500, 0.1435, "NOTES");
            s_TextSC(default(Point), 0.2500, 0.1435, "COMPATIBILITY");
            s_TextSC(default(Point), 0.2500, 0.1435, "UNITS: " + currentSettings.Unit);

            // Writes one INSERT per piece, walking parts and pieces in the same order as
            // s_PieceSectionSC so the names match the PIECE blocks. The piece counter restarts for
            // each part, so the second piece of the first part is named SP1PC2.
            int partnb = 0;
            while (partnb < currentDesign.Parts.Count)
            {
                int piecenb = 0;
                foreach (PatternPiece piece in currentDesign.Parts[partnb].Pieces)
                {
                    WriteLine(0, "INSERT");
                    WriteLine(8, "1");
                    WriteLine(2, string.Concat("SP", partnb + 1, "PC", piecenb + 1));
                    WriteLine(10, "0");
                    WriteLine(20, "0");
                    piecenb++;
                }
                partnb++;
            }
            WriteLine(0, "ENDSEC");
        }

        private void s_PointSC(Point location, int layer)
        {
            WriteLine(0, "POINT");
            WriteLine(8, layer.ToString());
            // Coordinates are held in millimetres and converted only for an inch unit. Any other
            // value writes millimetres.
            if (IsInches)
            {
                WriteLine(10, FormatValue(UnitConvert.MMToInch(location.X)));
                WriteLine(20, FormatValue(UnitConvert.MMToInch(location.Y)));
                return;
            }
            WriteLine(10, FormatValue(location.X));
            WriteLine(20, FormatValue(location.Y));
        }

        private void s_EndOfFileSC()
        {
            WriteLine(0, "EOF");
        }

        /// <summary>
        /// Entities of any other type are skipped without output. A path writes its edge geometry
        /// first and then its points.
        /// </summary>
        private void s_Entity(PatternEntity entity)
        {
            switch (entity)
            {
                case PatternText t:
                    {
                        s_TextSC(t.Location, t.Size, t.Rotate, t.Value);
                        break;
                    }
                case PatternPath p:
                    {
                        s_EntityPathEdgeLineSC(p);
                        s_EntityPathPointsSC(p);
                        break;
                    }
                case PatternDrillHole d:
                    {
                        s_PointSC(d.Location, 13);
                        break;
                    }
            }
        }

        private void s_EntityPathLineSC(PatternPath path)
        {
            // text3 and text hold the start X and Y, and text4 and text2 hold the end X and Y.
            // Only the first and last nodes are read, and the only caller passes paths with
            // exactly two nodes.
            string text = "";
            string text2 = "";
            string text3 = "";
            string text4 = "";
            if (IsInches)
            {
                text3 = FormatValue(UnitConvert.MMToInch(path.Nodes.First().Location.X));
                text = FormatValue(UnitConvert.MMToInch(path.Nodes.First().Location.Y));
                text4 = FormatValue(UnitConvert.MMToInch(path.Nodes.Last().Location.X));
                text2 = FormatValue(UnitConvert.MMToInch(path.Nodes.Last().Location.Y));
            }
            else
            {
                text3 = FormatValue(path.Nodes.First().Location.X);
                text = FormatValue(path.Nodes.First().Location.Y);
                text4 = FormatValue(path.Nodes.Last().Location.X);
                text2 = FormatValue(path.Nodes.Last().Location.Y);
            }
            // Groups 11 and 21 carry the end point of the LINE, and the layer is given by name
            // instead of a number.
            WriteLine(0, "LINE");
            WriteLine(8, "EDGELINE");
            WriteLine(10, text3);
            WriteLine(20, text);
            WriteLine(11, text4);
            WriteLine(21, text2);
        }

        private void s_EntityPathEdgeLineSC(PatternPath path)
        {
            // A straight two-node Line is written as a single LINE. Every other path, including a
            // two-node circle, becomes a polyline.
            if (path.LineType == LineType.Line && path.Nodes.Count == 2)
            {
                s_EntityPathLineSC(path);
                return;
            }
            WriteLine(0, "POLYLINE");
            // This mapping mirrors the one in s_EntityPathEdgeLineNodeSC, so the two must change
            // together. For a line type not listed, the polyline keeps layer 1 while its vertices
            // fall to layer 8.
            int layer = 1;
            switch (path.LineType)
            {
                case LineType.Boundary:
                    layer = 1;
                    break;
                case LineType.GradeReference:
                    layer = 5;
                    break;
                case LineType.Mirror:
                    layer = 6;
                    break;
                case LineType.Line:
                    layer = 7;
                    break;
                case LineType.Internal:
                    layer = 8;
                    break;
                case LineType.Cutout:
                    layer = 11;
                    break;
                case LineType.Sew:
                    layer = 14;
                    break;
            }
            WriteLine(8, layer.ToString());
            WriteLine(10, "0");
            WriteLine(20, "0");
            // Group 66 set to 1 is the DXF entities-follow flag, so VERTEX entities follow until
            // SEQEND. Bit 1 in group 70 marks the polyline as closed.
            WriteLine(66, "1");
            WriteLine(70, path.IsClosed ? "1" : "0");
            // A circle is stored as a centre node and a rim node, so its vertices are generated
            // instead. Each temporary node gets Path set because the vertex writer reads the line
            // type through it.
            if (path.IsCircle && path.Nodes.Count == 2)
            {
                foreach (Point p in GenerateArc(path))
                {
                    PatternNode node = new PatternNode
                    {
                        IsSmooth = true,
                        Location = p,
                        Path = path
                    };
                    s_EntityPathEdgeLineNodeSC(node);
                }
            }
            else
            {
                foreach (PatternNode node in path.Nodes)
                {
                    s_EntityPathEdgeLineNodeSC(node);
                }
            }
            WriteLine(0, "SEQEND");
        }

        private void s_EntityPathEdgeLineNodeSC(PatternNode node)
        {
            WriteLine(0, "VERTEX");
            // The layer comes from the owning path, so node.Path must be set for every node passed
            // in.
            switch (node.Path.LineType)
            {
                case LineType.Boundary:
                    WriteLine(8, "1");
                    break;
                case LineType.GradeReference:
                    WriteLine(8, "5");
                    break;
                case LineType.Mirror:
                    WriteLine(8, "6");
                    break;
                case LineType.Line:
                    WriteLine(8, "7");
                    break;
                case LineType.Internal:
                    WriteLine(8, "8");
                    break;
                case LineType.Cutout:
                    WriteLine(8, "11");
                    break;
                case LineType.Sew:
                    WriteLine(8, "14");
                    break;
                default:
                    WriteLine(8, "8");
                    break;
            }
            if (IsInches)
            {
                WriteLine(10, FormatValue(UnitConvert.MMToInch(node.Location.X)));
                WriteLine(20, FormatValue(UnitConvert.MMToInch(node.Location.Y)));
                return;
            }
            WriteLine(10, FormatValue(node.Location.X));
            WriteLine(20, FormatValue(node.Location.Y));
        }

        private void s_InventoryInfoSC()
        {
            // This section is written with no content.
            WriteLine(0, "SECTION");
            WriteLine(2, "PROPERTIES_TABLE");
            WriteLine(0, "ENDSEC");
        }

        private void s_PieceSectionSC()
        {
            WriteLine(0, "SECTION");
            WriteLine(2, "PIECE_SECTION");
            // Parts are indexed and their pieces enumerated, and both counters are shifted by one
            // so the names start at SP1PC1.
            int partnb = 0;
            while (partnb < currentDesign.Parts.Count)
            {
                int piecenb = 0;
                foreach (PatternPiece piece in currentDesign.Parts[partnb].Pieces)
                {
                    WriteLine(0, "PIECE");
                    WriteLine(8, "0");
                    WriteLine(2, string.Concat("SP", partnb + 1, "PC", piecenb + 1));
                    WriteLine(70, "1");
                    WriteLine(10, "0");
                    WriteLine(20, "0");

                    // Drill holes from DrillHoles are written first. A PatternDrillHole that also
                    // sits in Entities is written again by s_Entity, on the same layer 13.
                    foreach (PatternDrillHole drillHole in piece.DrillHoles)
                    {
                        s_PointSC(drillHole.Location, 13);
                    }

                    foreach (PatternEntity entity in piece.Entities)
                    {
                        s_Entity(entity);
                    }

                    // In WPF, Rect.Empty has infinite X and Y, so its TopLeft would not be a
                    // usable coordinate. In that case the labels fall back to the origin, and all
                    // five labels share one location.
                    Point location = default(Point);
                    Rect d = piece.Bounds;
                    if (d.IsEmpty != true)
                    {
                        d = piece.Bounds;
                        location = d.TopLeft;
                    }
                    // This label carries the 1-based part number.
                    s_TextSC(location, 0.2500, 0.1435, $"PIECE {partnb + 1}");
                    s_TextSC(location, 0.2500, 0.1435, "CATEGORY " + piece.Category);
                    s_TextSC(location, 0.2500, 0.1435, "SIZE " + piece.Size);
                    s_TextSC(location, 0.2500, 0.1435, "QUANTITY " + piece.Quantity);
                    s_TextSC(location, 0.2500, 0.1435, "MATERIAL " + piece.Material);

                    // Closes the PIECE entity opened at the start of this loop iteration.
                    WriteLine(0, "ENDBLK");
                    piecenb++;
                }
                partnb++;
            }
            WriteLine(0, "ENDSEC");
        }

        /// <summary>
        /// Throws when given null. "F6" with the invariant culture writes no group separators and
        /// always uses a point as the decimal mark.
        /// </summary>
        private string FormatValue(double? a)
        {
            double value = a.Value;
            // For example, 12.5 becomes "12.500000" and -3 becomes "-3.000000".
            string text = value.ToString("F6", CultureInfo.InvariantCulture);
            return text;
        }

        private void s_TextSC(Point location, double height, double rotation, string text)
        {
            WriteLine(0, "TEXT");
            WriteLine(8, "POINTLAYER");
            // Location and height are taken as millimetres and converted only for an inch unit.
            // Every caller passes 0.25 as the height, so the text size also depends on the unit.
            if (IsInches)
            {
                WriteLine(10, FormatValue(UnitConvert.MMToInch(location.X)));
                WriteLine(20, FormatValue(UnitConvert.MMToInch(location.Y)));
                WriteLine(40, FormatValue(UnitConvert.MMToInch(height)));
            }
            else
            {
                WriteLine(10, FormatValue(location.X));
                WriteLine(20, FormatValue(location.Y));
                WriteLine(40, FormatValue(height));
            }
            // Rotation is written with an invariant ToString rather than FormatValue and is never
            // unit-converted.
            WriteLine(50, rotation.ToString(CultureInfo.InvariantCulture));
            WriteLine(1, text);
        }

        private List<Point> GenerateArc(PatternPath a)
        {
            List<Point> list = new List<Point>();

            // Nodes[0] is the centre and Nodes[1] lies on the rim, so their difference gives the
            // radius.
            Point location = a.Nodes[0].Location;
            Point location2 = a.Nodes[1].Location;
            Vector radius = location - location2;
            // The segment count is the converted product of 6, the radius and 3.14, divided by 6
            // and rounded up. If the converted value is 75, num is ceil(12.5) = 13 and the step is
            // about 27.69 degrees. The floor of 6 keeps at least a hexagon.
            int num = (int)Math.Ceiling(UnitConvert.DIPToMM(6.00 * radius.Length * 3.14) / 6.00);
            int num2 = 6;
            if (num < num2)
            {
                num = num2;
            }
            RotateTransform rotateTransform = new RotateTransform();
            rotateTransform.CenterX = location.X;
            rotateTransform.CenterY = location.Y;
            // At i = 0 the angle is zero, so the first point is the rim node itself. The angle
            // never reaches 360 degrees, so the start point is not repeated inside the loop.
            for (int i = 0; i < num; i++)
            {
                rotateTransform.Angle = i * (360.00 / num);
                list.Add(rotateTransform.Transform(a.Nodes[1].Location));
            }
            // The gap between the first and last points is the chord of one step. Only when that
            // gap is under 0.2 is the first point appended to close the ring. For a radius of 10
            // with 6 steps, the chord is 2 × 10 × sin 30° = 10, so no point is added.
            Vector vector = list.First() - list.Last();
            if (vector.Length < 0.2)
            {
                list.Add(new Point(list.First().X, list.First().Y));
            }
            return list;
        }

        private void s_EntityPathPointsSC(PatternPath a)
        {
            // This uses the same circle test as the edge writer, so the written points coincide
            // with the polyline's vertices.
            if (a.IsCircle && a.Nodes.Count == 2)
            {
                foreach (Point p in GenerateArc(a))
                {
                    s_PointSC(p, 3);
                }
            }
            else
            {
                foreach (PatternNode node in a.Nodes)
                {
                    // Sharp nodes go to layer 2 and smooth nodes to layer 3. Generated arc points
                    // are all written to layer 3.
                    int layer = 2;
                    if (node.IsSmooth)
                    {
                        layer = 3;
                    }
                    s_PointSC(node.Location, layer);
                }
            }
            foreach (PatternNotch patternNotch in a.Notches)
            {
                // The notch groups are written after the POINT's coordinates, so they belong to
                // that POINT entity. The length is converted like a coordinate. The angle is
                // written only when present, because FormatValue throws on null, and it is never
                // unit-converted.
                s_PointSC(patternNotch.Location, 4);
                bool flag = IsInches;
                if (flag)
                {
                    WriteLine(57, FormatValue(UnitConvert.MMToInch(patternNotch.Length)));
                }
                else
                {
                    WriteLine(57, FormatValue(patternNotch.Length));
                }
                double? angle = patternNotch.Angle;
                bool flag2 = angle.HasValue;
                if (flag2)
                {
                    WriteLine(50, FormatValue(patternNotch.Angle));
                }
            }
        }

        #endregion
    }
}
