using Seldevik.PGM.Models;

namespace Seldevik.PGM.DXF
{
    public partial class PatternTiipWriter
    {
        /// <summary>
        /// Writes the design's sections in file order: information, tables, blocks, entities, end of file.
        /// </summary>
        void WriteDocument(PatternDesign design)
        {
            WriteInfoSection(design);
            WriteTables(design);
            WriteBlocks(design);
            WriteEntities(design);
            WriteEndOfFile();
        }
    }
}
