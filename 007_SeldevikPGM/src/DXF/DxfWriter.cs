using System;
using System.IO;
using Seldevik.PGM.Models;
using WW.Cad.Drawing;

namespace Seldevik.PGM.DXF
{
    public class DxfWriterSettings
    {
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
                // Setting the same value again is a no-op.
                if (unit == value)
                    return;
                unit = value;
            }
        }
    }
    public abstract class DxfWriter
    {
        protected StreamWriter writer;

        public abstract void Write(string fileName, PatternDesign design, DxfWriterSettings settings);

        /// <summary>
        /// Maps the chosen format to its writer. Any format other than these three yields null, so
        /// callers must check the result.
        /// </summary>
        public static DxfWriter Create(DxfWriterSettings settings)
        {
            if (settings == null)
                throw new ArgumentNullException();

            if (settings.DxfFormat == DxfFileFormat.Pds2006)
                return new PatternTiipWriter();
            if (settings.DxfFormat == DxfFileFormat.Aama)
                return new PatternAamaWriter();
            else if (settings.DxfFormat == DxfFileFormat.DefaultAutoCad)
                return new PatternAutoCadWriter();

            return null;
        }

        /// <summary>
        /// Writes one DXF group: the integer code on its own line, then the value on the next line.
        /// The writer field must be open before calling, or this throws.
        /// </summary>
        protected void WriteLine(int groupCode, string value)
        {
            writer.WriteLine(groupCode);
            writer.WriteLine(value);
        }
    }
}
