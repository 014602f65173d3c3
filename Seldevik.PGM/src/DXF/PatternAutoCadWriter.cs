using System;
using System.Xaml;
using System.Linq;
using System.Windows;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using Seldevik.PGM.Models;
using Seldevik.PGM.Extensibility;
using WW.Math;
using WW.Cad.Model.Tables;

namespace Seldevik.PGM.DXF
{
    /// <summary>
    /// provides generation of DXF content for any given <see cref="PatternDesign"/>.
    /// </summary>
    public class PatternAutoCadWriter : DxfWriter
    {
        public static void Save(PatternDesign design, string fileName)
        {
        }

        /// <summary>
        /// generates content for a given <see cref="PatternDesign"/>.
        /// </summary>
        /// <param name="fileName">destination where the result will be stored</param>
        /// <param name="design"><see cref="PatternDesign"/> to generate the content</param>
        /// <param name="settings">settings used for the export</param>
        public override void Write(string fileName, PatternDesign design, DxfWriterSettings settings)
        {
            // A fresh writer builds the model, and the library writer then saves it to the file.
            PatternAutoCadWriter writer = new PatternAutoCadWriter();
            DxfModel model = writer.ExportDesign(design, settings);

            WW.Cad.IO.DxfWriter.Write(fileName, model);
        }

        private WW.Cad.Model.DxfModel ExportDesign(PatternDesign design, DxfWriterSettings settings)
        {
            // instantize some vars
            DxfModel model = new DxfModel(DxfVersion.AutoCad2007) ;

            // Matching ignores case, and any unit other than "mm" or an inch unit ("in", or Babel's
            // UNIT_INCH and UNIT_INCH_FORMAT) falls back to millimeters; a null Unit throws here.
            switch (settings.Unit.ToLower())
            {
                case "mm":
                    model.Header.InsUnits = DrawingUnits.Millimeters ;
                    break ;
                case "in":
                case "unit_inch":
                case "unit_inch_format":
                    model.Header.InsUnits = DrawingUnits.Inches ;
                    break ;
                default:
                    model.Header.InsUnits = DrawingUnits.Millimeters;
                    break;
            }

            // go through all entities
            foreach (PatternEntity entity in design.Entities)
            {
                // Unsupported entities come back as null and are left out of the model.
                DxfEntity dxfEntity = this.ExportEntity(entity, model);
                if (dxfEntity != null)
                    model.Entities.Add(dxfEntity);
            }

            return model;
        }

        /// <summary>
        /// Returns null for anything that is not a path, text or place; callers skip nulls, so such
        /// entities are dropped from the drawing.
        /// </summary>
        private DxfEntity ExportEntity(PatternEntity entity, DxfModel dxfModel)
        {
            DxfEntity dxfEntity;

            // check for path
            if (entity is PatternPath)
                dxfEntity = this.ExportPath(entity as PatternPath);
            // check for text
            else if (entity is PatternText)
                dxfEntity = this.ExportText(entity as PatternText);
            // check for place
            else if (entity is PatternPlace)
                dxfEntity = this.ExportPlace(entity as PatternPlace, dxfModel);
            // unsupported type
            else
            {
                string message = string.Format("Cannot export '{0}'", entity);
                dxfEntity = null;
            }

            return dxfEntity;
        }
        /// <summary>
        /// Each place uses a block named after its piece and returns an insert at the place
        /// location; places of one piece share a single block.
        /// </summary>
        private DxfEntity ExportPlace(PatternPlace place, DxfModel dxfModel)
        {
            // make target block
            DxfBlock dxfBlock = new DxfBlock(place.Part.Piece.Name);

            // step through each entity in the piece, get the exported version of the block
            foreach (PatternEntity entity in place.Part.Piece.Entities)
            {
                // Piece entities go through the same dispatch as top-level ones, so a place inside
                // a piece becomes a nested block.
                DxfEntity dxfEntity = this.ExportEntity(entity, dxfModel);
                if (dxfEntity != null)
                    dxfBlock.Entities.Add(dxfEntity);
            } // end of loop

            DxfBlock existingBlock = dxfModel.Blocks.FirstOrDefault(b => string.Equals(b.Name, dxfBlock.Name, StringComparison.OrdinalIgnoreCase));
            if (existingBlock != null)
                dxfBlock = existingBlock;
            else
                dxfModel.Blocks.Add(dxfBlock);
            DxfInsert dxfInsert = new DxfInsert(
                    dxfBlock,
                    new Point3D(place.Location.X, place.Location.Y, 0)
                );

            return dxfInsert;
        }
        /// <summary>
        /// Builds a block from a piece's entities without adding it to the model; the caller must
        /// add it.
        /// </summary>
        private WW.Cad.Model.Tables.DxfBlock ExportPiece(PatternPiece piece, WW.Cad.Model.DxfModel dxfModel)
        {
            // make target block
            DxfBlock dxfBlock = new DxfBlock(piece.Name);

            // step through each entity in the piece, get the exported version of the block
            foreach (PatternEntity entity in piece.Entities)
            {
                DxfEntity dxfEntity = this.ExportEntity(entity, dxfModel);
                if (dxfEntity != null)
                    dxfBlock.Entities.Add(dxfEntity);
            }

            return dxfBlock;
        }
        private DxfEntity ExportText(PatternText source)
        {
            DxfEntity dxfEntity;
            DxfText dxfText = new DxfText();
            
            // set values
            dxfText.Text = source.Value;
            // The text is positioned by its first alignment point, taken from the label location
            // at z = 0.
            dxfText.AlignmentPoint1 = new Point3D(
                source.Location.X, 
                source.Location.Y,
                0
                );
            dxfText.Height = source.Size;
            dxfText.Rotation = source.Rotate;

            // return the item
            dxfEntity = dxfText;

            return dxfEntity;
        }
        private DxfEntity ExportPath(PatternPath path)
        {
            bool hasSmoothNode = false;
            foreach (PatternNode node in path.Nodes)
            {
                bool isSmooth = node.IsSmooth;

                // A single smooth node is enough to export the whole path as a spline; only fully
                // sharp paths become polylines.
                hasSmoothNode |= isSmooth;
            }

            DxfEntity dxfEntity;
            if (hasSmoothNode)
            {
                DxfSpline dxfSpline = new DxfSpline();
                // Each node emits its incoming handle, then its location, then its outgoing
                // handle; the first has no incoming and the last no outgoing handle, so three
                // nodes yield 7 control points (3n - 2).
                for (int i = 0; i<path.Nodes.Count; i++)
                {
                    if (i > 0)
                    {
                        // get the prev control and add it to the list
                        Point vertex = path.Nodes[i].PrevControl + path.Nodes[i].Location;
                        dxfSpline.ControlPoints.Add(new Point3D(vertex.X, vertex.Y, 0));
                    }

                    dxfSpline.ControlPoints.Add(new Point3D(path.Nodes[i].Location.X, path.Nodes[i].Location.Y, 0));

                    bool isLast = i == path.Nodes.Count - 1;
                    if (!isLast)
                    {
                        Point v = path.Nodes[i].NextControl + path.Nodes[i].Location;
                        dxfSpline.ControlPoints.Add(new Point3D(v.X, v.Y, 0));
                    }
                }

                dxfSpline.Degree = 3;
                // Each node after the first has its parameter value added three times; with three
                // nodes the knots are 0,0,0,0,1,1,1,2,2,2,2.
                dxfSpline.Knots.Add(0);
                dxfSpline.Knots.Add(0);
                dxfSpline.Knots.Add(0);
                dxfSpline.Knots.Add(0);
                // generate the knots
                for (int i = 1; i < path.Nodes.Count; i++)
                {
                    dxfSpline.Knots.Add(i);
                    dxfSpline.Knots.Add(i);
                    dxfSpline.Knots.Add(i);
                }
                // last knot
                dxfSpline.Knots.Add(dxfSpline.Knots.Last());
                
                // is closed
                dxfSpline.Closed = path.IsClosed;

                dxfEntity = dxfSpline;
            }
            else
            {
                // Only sharp nodes reach this branch, so each node becomes a plain 2D vertex at
                // its location.
                DxfPolyline2D dxfPolyline = new DxfPolyline2D();
                DxfVertex2D vertex;

                foreach (PatternNode node in path.Nodes)
                {
                    vertex = new DxfVertex2D(node.Location.X, node.Location.Y);
                    vertex.IsSplineControlPoint = node.IsSmooth;
                    dxfPolyline.Vertices.Add(vertex);
                }
                // determine isClosed
                dxfPolyline.Closed = path.IsClosed;

                dxfEntity = dxfPolyline;
            }

            return dxfEntity;
        }

        public PatternAutoCadWriter()
        {
        }
    }
}
