/*
 * Adapts the DXF pattern reader to the host's file-type interfaces. Create classifies the file to
 * choose reader settings, builds a DxfReader from them and returns the PatternDesign it reads.
 * Both Read overloads call Create without a rule file, lay out the pieces, render at a scale and
 * convert the drawing to a Metafile.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.ComponentModel.Composition;
using System.Drawing.Imaging;

using Seldevik.Addins;
using Seldevik.Windows.Media;
using Seldevik.PGM.Models;
using Seldevik.PGM.Controls;

namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Exported through MEF as an IFileType so the host can discover this reader; Extensions
	/// supplies ".dxf", which the host matches and makes a filter of.
	/// </summary>
	[Export(typeof(IFileType))]
	public class PatternDxfFileType : IFileType, ICreatePatternDesign, IReader<Metafile>, IScaleableReader
	{
		public string Name
        { 
            get
            {
                return "DXF file (Pattern)";
			} 
        }
        public bool IsAvailable
        {
            get
            {
                return true;
            }
        }
        public string[] Extensions
        {
            get
            {
                return new string[] { ".dxf" };
            }
        }
        public PatternDesign Create(string fileName, string ruleFileName)
        {
			try
			{
				// The file is inspected before any reader exists, so the reader kind and its
				// settings come from the file's content.
				DxfClassifier classifier = new DxfClassifier();
				DxfReaderSettings settings = classifier.GetDxfReaderSettings(fileName);
				DxfReader reader = DxfReader.Create(settings);
				return reader.Read(fileName, ruleFileName);
			}
			catch (Exception ex)
			{
				throw ex;
			}
        }
		public Metafile Read(string fileName)
		{
			// Null is passed as the rule file, so rendering works from the DXF alone.
			PatternDesign pattern = Create(fileName, null);
			// Layout runs before rendering, so the drawing reflects the laid-out pieces.
			new PieceLayout().Layout(pattern);
			System.Windows.Media.Drawing drawing = PatternRenderer.GetDrawing(pattern, 1f);
			return WPFUtility.Drawing2Metafile(drawing);
		}
		/// <summary>
		/// Same steps as Read(fileName) except the scale goes to the renderer; the other overload
		/// is this one with scale 1.
		/// </summary>
		public Metafile Read(string fileName, float scale)
		{
			PatternDesign pattern = Create(fileName, null);
			new PieceLayout().Layout(pattern);
			System.Windows.Media.Drawing drawing = PatternRenderer.GetDrawing(pattern, scale);
			return WPFUtility.Drawing2Metafile(drawing);
		}
	}
}
