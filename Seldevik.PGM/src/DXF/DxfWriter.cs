/*
 * Chooses and supports the writer that exports a pattern design as DXF: Create reads the format in
 * the settings and returns a writer subclass, or null for formats it does not match. Subclasses
 * implement Write and emit output through the shared stream field and the WriteLine helper.
 */
using System;
using System.IO;
using Seldevik.PGM.Models;
using WW.Cad.Drawing;

namespace Seldevik.PGM.DXF
{
    public class DxfWriterSettings
    {
        /// <summary>
        /// Create's choice of writer depends only on this value.
        /// </summary>
        public DxfFileFormat DxfFormat { get; set; }

        [System.ComponentModel.DefaultValue(false)]
        public bool AppendCommentPrefix { get; set; }

        private string unit;

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                if (unit == value)
                    return;
                unit = value;
            }
        }
    }
    public abstract class DxfWriter
    {
        /// <summary>
        /// Stays null until a subclass assigns it, so WriteLine fails if called before then.
        /// </summary>
        protected StreamWriter writer;

        public abstract void Write(string fileName, PatternDesign design, DxfWriterSettings settings);

        /// <summary>
        /// Maps the chosen format to its writer: TIIP for Pds2006 and Babel's AMX DXF (the writer that
        /// takes the comment prefix), AAMA for Aama and ASTM, AutoCAD for DXF 2000 and R13.
        /// </summary>
        public static DxfWriter Create(DxfWriterSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException();

            if (settings.DxfFormat == DxfFileFormat.Pds2006 || settings.DxfFormat == DxfFileFormat.Amx)
                return new PatternTiipWriter();
            // Both the Astm and ASTM members lead to the same writer.
            if (settings.DxfFormat == DxfFileFormat.Aama || settings.DxfFormat == DxfFileFormat.Astm || settings.DxfFormat == DxfFileFormat.ASTM)
                return new PatternAamaWriter();
            else if (settings.DxfFormat == DxfFileFormat.DefaultAutoCad || settings.DxfFormat == DxfFileFormat.Dxf2000 || settings.DxfFormat == DxfFileFormat.Dxf13)
                return new PatternAutoCadWriter();

            // Any other format gets no writer, so callers must check for null.
            return null;
        }

        protected void WriteLine(int groupCode, string value)
        {
            // Writes a DXF pair as two lines, the group code first and then its value;
            // WriteLine(0, "SECTION") writes "0" and then "SECTION".
            writer.WriteLine(groupCode);
            writer.WriteLine(value);
        }
    }
}
