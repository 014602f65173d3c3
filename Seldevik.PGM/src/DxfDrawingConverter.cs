/*
 * Turns a DXF model's entities into a tree of WPF drawings. ConvertModel collects the model's
 * top-level entities into one DrawingGroup. Each entity passes through ConvertEntity, which picks
 * a converter by type or returns null, and ConvertEntities drops the nulls. Block inserts recurse
 * into their block's entities and become shifted sub-groups. Circles, lines and polylines all get
 * the same black pen from CreateGeometryDrawing, and only X and Y coordinates are read, so Z
 * values are ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;

internal class DxfDrawingConverter
{
    public Drawing ConvertModel(DxfModel model)
    {
        return BuildModelDrawing(model);
    }

    /// <summary>
    /// Child order follows the entity collection's order, so entities later in the model are drawn
    /// over earlier ones.
    /// </summary>
    private Drawing BuildModelDrawing(DxfModel model)
    {
        DrawingGroup group = new DrawingGroup();
        DxfEntityCollection entities = model.Entities;
        foreach (Drawing drawing in ConvertEntities(entities))
        {
            group.Children.Add(drawing);
        }
        return group;
    }

    /// <summary>
    /// This is a lazy iterator, so conversion happens only as the caller's foreach consumes it; any
    /// null result is skipped rather than added as a child.
    /// </summary>
    private IEnumerable<Drawing> ConvertEntities(IEnumerable entities)
    {
        foreach (DxfEntity entity in entities)
        {
            Drawing drawing = ConvertEntity(entity);
            if (drawing != null)
            {
                yield return drawing;
            }
        }
    }

    /// <summary>
    /// Listed types that return null, and any type not listed, produce nothing in the output,
    /// because the caller filters nulls.
    /// </summary>
    private Drawing ConvertEntity(DxfEntity entity)
    {
        if (entity is Dxf3DFace)
            return null;
        if (entity is DxfCircle)
            return ConvertCircle(entity as DxfCircle);
        if (entity is DxfDimension)
            return null;
        if (entity is DxfEllipse)
            return null;
        if (entity is DxfHatch)
            return null;
        if (entity is DxfInsert)
            return ConvertInsert(entity as DxfInsert);
        if (entity is DxfLeader)
            return null;
        if (entity is DxfLine)
            return ConvertLine(entity as DxfLine);
        if (entity is DxfLwPolyline)
            return ConvertLwPolyline(entity as DxfLwPolyline);
        if (entity is DxfMeshFace)
            return null;
        if (entity is DxfMLine)
            return null;
        if (entity is DxfMText)
            return ConvertMText(entity as DxfMText);
        if (entity is DxfPoint)
            return null;
        if (entity is DxfPolyline2D)
            return ConvertPolyline2D(entity as DxfPolyline2D);
        if (entity is DxfPolyline2DSpline)
            return ConvertPolyline2DSpline(entity as DxfPolyline2DSpline);
        if (entity is DxfRasterImage)
            return null;
        if (entity is DxfRay)
            return null;
        if (entity is DxfSequenceEnd)
            return null;
        if (entity is DxfSolid)
            return null;
        if (entity is DxfTable)
            return null;
        if (entity is DxfText)
            return ConvertText(entity as DxfText);
        if (entity is DxfTolerance)
            return null;
        if (entity is DxfVertex)
            return null;
        if (entity is DxfViewport)
            return null;
        if (entity is DxfXLine)
            return null;
        return null;
    }

    /// <summary>
    /// The block's group is shifted by the insertion point's X and Y only; for example, a block
    /// line from (0,0) to (1,0) with insertion point (10,5) draws from (10,5) to (11,5).
    /// </summary>
    private Drawing ConvertInsert(DxfInsert insert)
    {
        DrawingGroup group = ConvertBlock(insert.Block);
        group.Transform = new TranslateTransform(insert.InsertionPoint.X, insert.InsertionPoint.Y);
        return group;
    }

    /// <summary>
    /// A fresh group is built for each call, so a block inserted twice is converted twice. Nested
    /// inserts recurse through ConvertEntities, so each level's translation stacks on its parent's.
    /// </summary>
    private DrawingGroup ConvertBlock(DxfBlock block)
    {
        DrawingGroup group = new DrawingGroup();
        DxfEntityCollection entities = block.Entities;
        foreach (Drawing drawing in ConvertEntities(entities))
        {
            group.Children.Add(drawing);
        }
        return group;
    }

    private Drawing ConvertText(DxfText text)
    {
        GlyphRunDrawing drawing = new GlyphRunDrawing();
        return drawing;
    }

    private Drawing CreateFigureDrawing(PathFigure figure)
    {
        PathGeometry geometry = new PathGeometry();
        geometry.Figures.Add(figure);
        return CreateGeometryDrawing(geometry);
    }

    /// <summary>
    /// Every geometry drawing gets a black pen whose width comes from ConstantTable.sx(0), and no
    /// fill brush is set.
    /// </summary>
    private Drawing CreateGeometryDrawing(Geometry geometry)
    {
        GeometryDrawing drawing = new GeometryDrawing();
        drawing.Geometry = geometry;
        drawing.Pen = new Pen(Brushes.Black, ConstantTable.sx(0));
        return drawing;
    }

    private Drawing ConvertCircle(DxfCircle circle)
    {
        // Equal X and Y radii make a circle; for example, centre (3,4) with radius 2 spans x from
        // 1 to 5 and y from 2 to 6.
        EllipseGeometry geometry = new EllipseGeometry(new Point(circle.Center.X, circle.Center.Y), circle.Radius, circle.Radius);
        return CreateGeometryDrawing(geometry);
    }

    private Drawing ConvertLine(DxfLine line)
    {
        LineGeometry geometry = new LineGeometry(new Point(line.Start.X, line.Start.Y), new Point(line.End.X, line.End.Y));
        return CreateGeometryDrawing(geometry);
    }

    private Drawing ConvertMText(DxfMText text)
    {
        GlyphRunDrawing drawing = new GlyphRunDrawing();
        return drawing;
    }

    /// <summary>
    /// Needs at least one vertex, because index 0 is read before the loop.
    /// </summary>
    private Drawing ConvertLwPolyline(DxfLwPolyline polyline)
    {
        PathFigure figure = new PathFigure();
        PolyLineSegment segment = new PolyLineSegment();
        DxfLwPolyline.Vertex vertex = polyline.Vertices[0];
        figure.StartPoint = new Point(vertex.Position.X, vertex.Position.Y);
        // Vertex 0 is the start point, so the loop begins at index 1; for vertices A, B and C the
        // segment holds B and C, and Closed adds the edge from C back to A.
        for (int index = 1; index < polyline.Vertices.Count; index++)
        {
            vertex = polyline.Vertices[index];
            segment.Points.Add(new Point(vertex.Position.X, vertex.Position.Y));
        }
        figure.IsClosed = polyline.Closed;
        figure.Segments.Add(segment);
        return CreateFigureDrawing(figure);
    }

    /// <summary>
    /// Uses the same start-point and segment layout as ConvertLwPolyline, with DxfVertex2D
    /// positions instead.
    /// </summary>
    private Drawing ConvertPolyline2D(DxfPolyline2D polyline)
    {
        PathFigure figure = new PathFigure();
        PolyLineSegment segment = new PolyLineSegment();
        DxfVertex2D vertex = polyline.Vertices[0];
        figure.StartPoint = new Point(vertex.Position.X, vertex.Position.Y);
        for (int index = 1; index < polyline.Vertices.Count; index++)
        {
            vertex = polyline.Vertices[index];
            segment.Points.Add(new Point(vertex.Position.X, vertex.Position.Y));
        }
        figure.IsClosed = polyline.Closed;
        figure.Segments.Add(segment);
        return CreateFigureDrawing(figure);
    }

    /// <summary>
    /// The null return means ConvertEntities leaves these entities out of the output.
    /// </summary>
    private Drawing ConvertPolyline2DSpline(DxfPolyline2DSpline spline)
    {
        return null;
    }
}
