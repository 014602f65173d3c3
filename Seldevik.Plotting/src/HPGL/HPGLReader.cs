/*
 * Reads HPGL files into an HPGLDrawing with one page per file. LoadPage parses a file into
 * commands and hands them to HPGLGeometryBuilder for paths. It then fills an HPGLPage with names,
 * commands, paths, bounds and an offset. Parse reads the file line by line and cuts each line with
 * Sanitize, which slides a two-character window over the text. Sanitize splits before each listed
 * mnemonic, or for three mnemonics copies an argument up to a terminator character.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.IO;

namespace Seldevik.Plotting.HPGL
{
	public class HPGLReader
	{
		/// <summary>
		/// Pages follow array order, and an empty array gives a drawing with no pages. No exception
		/// is caught, so one file that fails to open or parse ends the whole load.
		/// </summary>
		public static HPGLDrawing Load(string[] fileNames)
		{
			HPGLDrawing drawing = new HPGLDrawing();
			int i = 0;
			while (i < fileNames.Length)
			{
				drawing.Pages.Add(HPGLReader.LoadPage(fileNames[i]));
				i += 1;
			}
			return drawing;
		}

		public static HPGLDrawing Load(string fileName)
		{
			// The collection initializer calls Add on the Pages collection the new drawing already
			// holds, so the page is appended and no collection is assigned.
			return new HPGLDrawing
			{
				Pages = 
				{
					HPGLReader.LoadPage(fileName)
				}
			};
		}

		public static HPGLPage LoadPage(string fileName)
		{
			List<HPGLCommand> commands = HPGLReader.Parse(fileName);

			HPGLGeometryBuilder builder = new HPGLGeometryBuilder();
			builder.Build(commands);
			HPGLPage page = new HPGLPage();
			// Keeps only the text after the last backslash, and a path without one is kept whole.
			page.FileName = fileName.Split(new char[]
			{
				'\\'
			})[fileName.Split(new char[]
			{
				'\\'
			}).Length - 1].ToString();
			page.FullFileName = fileName;
			page.Commands = commands;
			Rect rect = Rect.Empty;
			foreach (HPGLPath path in builder.Pathes)
			{
				// Rect is a struct and its instance Union changes it in place, so rect grows to
				// cover every built path.
				rect.Union(path.Geometry.Bounds);
				page.Pathes.Add(path);
			}
			page.UpdateBounds();
			// Moves the combined bounds' top-left corner to the origin: bounds starting at (10,
			// 20) give Offset (-10, -20). With no paths, rect stays Rect.Empty, whose X and Y are
			// positive infinity.
			page.Offset = new Point(-rect.X, -rect.Y);
			return page;
		}

		/// <summary>
		/// A command never spans lines, because each line is split on its own. Every trimmed piece
		/// of two or more characters becomes one HPGLCommand, kept in file order.
		/// </summary>
		private static List<HPGLCommand> Parse(string filePath)
		{
			HPGLCommand command = default(HPGLCommand);
			List<HPGLCommand> list = new List<HPGLCommand>();
			using (StreamReader sr = new StreamReader(filePath))
			{
				while (!sr.EndOfStream)
				{
					string line = sr.ReadLine();
					string[] array = HPGLReader.Sanitize(line);
					for (int i = 0; i < array.Length; i += 1)
					{
						string text = array[i].Trim();
						if (text.Length == 0)
						{
							continue;
						}
						// Pieces shorter than two characters can't hold a mnemonic and are
						// dropped, including the empty and one-character pieces Sanitize can emit.
						if (text.Length < 2)
						{
							continue;
						}
						command = HPGLCommand.Parse(text);
						list.Add(command);
					}
				}
			}
			return list;
		}

		private static string[] Sanitize(string text)
		{
			string[] array = new string[]
			{
				FormattingConstants.GetCOMMA_2(),
				FormattingConstants.Get8(),
				FormattingConstants.Get12(),
				"0",
				FormattingConstants.Get14(),
				FormattingConstants.Get21(),
				FormattingConstants.Get1(),
				FormattingConstants.Get26(),
				FormattingConstants.Get5(),
				FormattingConstants.Get27(),
				FormattingConstants.GetCL(),
				FormattingConstants.DEFAULT_TEXT_SEPARATOR,
				FormattingConstants.GetFront_slash(),
				FormattingConstants.DefaultMaterialOffAndOfflineTogglePictureCenter,
				FormattingConstants.Get19(),
				FormattingConstants.GetLBRACKET(),
				FormattingConstants.Get17(),
				FormattingConstants.GetBack_slash(),
				FormattingConstants.GetVERT(),
				FormattingConstants.Get15(),
				FormattingConstants.Get7(),
				FormattingConstants.GetCaret(),
				FormattingConstants.LabelsTakenColor,
				FormattingConstants.GetRBRACE(),
				FormattingConstants.Get3(),
				FormattingConstants.NumbersTakenColorAlt,
				FormattingConstants.GetHASH(),
				FormattingConstants.Get10(),
				FormattingConstants.NumbersPlanningColorAlt,
				FormattingConstants.Get22(),
				FormattingConstants.Get18(),
				FormattingConstants.GetAMPERSAND(),
				FormattingConstants.Get25(),
				FormattingConstants.Get23(),
				FormattingConstants.GetTILDE(),
				FormattingConstants.Get13(),
				FormattingConstants.Get9(),
				FormattingConstants.Get24(),
				FormattingConstants.GetDollar(),
				FormattingConstants.UsedMultipleUnitCostAlt,
				FormattingConstants.Get20(),
				FormattingConstants.NumbersPlanningColorAlt2,
				FormattingConstants.Get4(),
				FormattingConstants.GetDefault_text_escape(),
				FormattingConstants.Get16(),
				FormattingConstants.Get2(),
				FormattingConstants.Get11(),
				FormattingConstants.GetLABEL(),
				FormattingConstants.GetK(),
				FormattingConstants.Get155(),
				FormattingConstants.GetBellStyleNameAlt2(),
				FormattingConstants.GetEnd(),
				FormattingConstants.GetPrecision(),
				FormattingConstants.GetRelativeArc3points_fill(),
				FormattingConstants.GetFraction(),
				FormattingConstants.GetRelativeCircle(),
				FormattingConstants.GetRigidColor(),
				FormattingConstants.GetRelativeArc_circle(),
				FormattingConstants.GetFill_rectangle_absolute(),
				FormattingConstants.GetEdge_wedge(),
				FormattingConstants.GetFill_arc_circle_absolute(),
				FormattingConstants.GetLABEL_origin(),
				FormattingConstants.GetPcl_space_command(),
				FormattingConstants.EmptySpace,
				FormattingConstants.GetAnchor_corner(),
				FormattingConstants.GetInverse_fill_circle(),
				FormattingConstants.GetArc3points(),
				FormattingConstants.GetFill_type(),
				FormattingConstants.GetIw(),
				FormattingConstants.LabelsTakenColor,
				FormattingConstants.GetArc_3points_absolute(),
				FormattingConstants.GetArc_quadratic(),
				FormattingConstants.GetLine_type(),
				FormattingConstants.GetPolygon_absolute(),
				FormattingConstants.GetFrame(),
				FormattingConstants.GetCircle(),
				FormattingConstants.GetVector_vertex_off(),
				FormattingConstants.GetScale(),
				FormattingConstants.GetPolygon(),
				FormattingConstants.GetRectangles(),
				FormattingConstants.GetLabelAlt(),
				FormattingConstants.GetBellStyleName(),
				FormattingConstants.GetPolygon_relative(),
				FormattingConstants.GetPcl_mode_command(),
				FormattingConstants.GetWedge_absolute(),
				FormattingConstants.GetArc_3points(),
				FormattingConstants.GetFill_circle(),
				FormattingConstants.GetAbs_to_rel(),
				FormattingConstants.GetCommentAlt(),
				FormattingConstants.GetFormat_FileName(),
				FormattingConstants.GetRel_to_abs(),
				FormattingConstants.GetDefault_text_set(),
				FormattingConstants.GetEdge_rectangle_absolute(),
				FormattingConstants.GetPcl_mode_command_11h(),
				FormattingConstants.GetCommentAlt2(),
				FormattingConstants.GetAlloffset4(),
				FormattingConstants.LabelLines,
				FormattingConstants.GetInverse_fill_rectangle(),
				FormattingConstants.GetReplot(),
				FormattingConstants.GetDL(),
				FormattingConstants.GetEdge_wedge_absolute(),
				FormattingConstants.GetPolygon_absulute(),
				FormattingConstants.GetWedge(),
				FormattingConstants.GetArc_angle(),
				FormattingConstants.GetCircle_relative(),
				FormattingConstants.GetIV(),
				FormattingConstants.GetLabel_UCL15(),
				FormattingConstants.GetFill_arc_circle()
			};
			// Lookups use the upper-cased window, so lower-case input matches the upper-case
			// entries of this list.
			List<string> list = new List<string>(array);
			List<string> list2 = new List<string>();
			// The queue holds the last two characters read. num marks where the current piece
			// starts, num2 is the index just read, and flag is set while an argument is copied up
			// to the terminator.
			Queue<char> queue = new Queue<char>(2);
			int num = 0;
			int num2 = 0;
			bool flag = false;
			// Starts at 3 and keeps the last code read from a terminator command.
			int terminator = 3;
			int num3 = 0;
			while (num3 < text.Length)
			{
				num2 = num3;
				// The window is tested only once it was already full, so the first test covers
				// characters 1 and 2. The pair at 0 and 1 never needs to split, because a piece
				// starts there anyway.
				bool flag2 = queue.Count == 2;
				if (flag2)
				{
					queue.Dequeue();
					queue.Enqueue(text[num3]);
					string text2 = new string(queue.ToArray());
					if (flag)
					{
						// Text mode ignores mnemonics, so the argument may hold any letters. The
						// piece runs from its mnemonic up to, but not including, the terminator,
						// and the next piece starts after it.
						bool flag3 = text[num3] == terminator;
						if (flag3)
						{
							// Every occurrence of the quote constant is removed from a piece, text
							// arguments included.
							string text3 = text.Substring(num, num2 - num).Replace(FormattingConstants.GetQUOTE().ToString(), "");
							list2.Add(text3);
							num = num2 + 1;
							flag = false;
						}
					}
					else
					{
						bool flag4 = list.Contains(text2.ToUpper());
						if (flag4)
						{
							// A match found at index i means the mnemonic starts at i - 1, so the
							// current piece ends just before it. For example, with num 0 and a
							// match at 5, text[0..3] is emitted and the next piece starts at 4.
							string text3 = text.Substring(num, num2 - 1 - num).Replace(FormattingConstants.GetQUOTE().ToString(), "");
							// A piece that starts with the LBRACKET mnemonic carries a number, and
							// that number becomes the terminator code for the rest of this line.
							// The terminator starts at 3 again on each call, and a non-numeric
							// value makes Convert.ToInt32 throw FormatException.
							bool flag5 = text3.Length > 2 && text3.Substring(0, 2).ToUpper() == FormattingConstants.GetLBRACKET();
							if (flag5)
							{
								terminator = Convert.ToInt32(text3.Substring(2, text3.Length - 2));
							}
							list2.Add(text3);
							num = num2 - 1;
							// After these three mnemonics, their argument runs up to the
							// terminator rather than up to the next mnemonic.
							bool flag6 = text2.ToUpper() == FormattingConstants.GetRBRACE() || text2.ToUpper() == FormattingConstants.GetReplot() || text2.ToUpper() == FormattingConstants.GetScale();
							if (flag6)
							{
								flag = true;
							}
						}
					}
				}
				else
				{
					queue.Enqueue(text[num3]);
				}
				num3 += 1;
			}
			// Emits whatever follows the last cut, including an argument with no terminator. If
			// the line ends on the terminator, num passes num2 and nothing is added, and a line of
			// zero or one character yields no piece.
			bool flag7 = num < num2;
			if (flag7)
			{
				string text3 = text.Substring(num, text.Length - num).Replace(FormattingConstants.GetQUOTE().ToString(), "");
				list2.Add(text3);
			}
			return list2.ToArray();
		}
	}
}
