/*
 * Turns the string it is given into a WPF DrawingImage. Both reader entry points forward to one
 * private method. That method parses the input into a pattern design with PatternDxfFileType, lays
 * out its pieces, renders the design to a Drawing and wraps it. The class is exported through MEF
 * as a plugin and as a file reader for ".dxf" input.
 */
namespace Seldevik.PGM.DXF
{
    using System.ComponentModel.Composition;
    using System.Windows.Media;

    [Export(typeof(Seldevik.Addins.IPlugin))]
    [Export(typeof(IFileReader))]
    [FileReaderMetadata(
        OutputType = typeof(DrawingImage), 
        InputDescription = "DXF",
        InputExtensions = new string[] { ".dxf" })]
    public class DxfBitmapSourceReader : Seldevik.Addins.IPlugin, IFileReader, IFileReader<DrawingImage>
    {
        DrawingImage IFileReader<DrawingImage>.Read(string stream)
        {
            return ReadDrawingImage(stream);
        }

        // The untyped entry point returns the same DrawingImage as the typed one, only declared as
        // object.
        object IFileReader.Read(string stream)
        {
            return ReadDrawingImage(stream);
        }

        private DrawingImage ReadDrawingImage(string stream)
        {
            PatternDxfFileType dxf = null;
            Seldevik.PGM.Models.PatternDesign design = null;
            Drawing drawing = null;
            DrawingImage dImage = null;

            dxf = new PatternDxfFileType();
            design = dxf.Create(stream, null);
            // The layout result is not kept; Layout works on the design object passed in, and that
            // same object is rendered next.
            new Seldevik.PGM.Models.PieceLayout().Layout(design);
            drawing = Seldevik.PGM.Controls.PatternRenderer.GetDrawing(design, ConstantTable.sw(0));
            dImage = new DrawingImage(drawing);

            return dImage;
        }
    }
}
