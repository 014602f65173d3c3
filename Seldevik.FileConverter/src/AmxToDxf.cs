/*
 * Converts a MyuDesign into a PatternDesign. ReadAmxToDxf sets the master size, size names and
 * millimetre units, then asks ReadPart for one PatternPiece per part. It then registers
 * master-size pieces as parts, clears notches on pieces of other sizes and sets path control
 * points. ReadPart builds each piece's entities: geometry comes from the ReadPath overloads,
 * ReadOutLinePath, ReadPolyPath2 and CircleConverter, and text from ReadTextInfo. Notches pass
 * from each part's notch list through GetNotch into PatternNotch objects, and ReadPath and
 * ReadOutLinePath insert notch nodes by walking Bezier segment lengths. All members are static and
 * share no state; ReadTextAlign is the one that writes back into its MyuText input.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

using Seldevik.Geometries;
using Seldevik.PGM.Models;
using Seldevik.AlphaMyu;

namespace Seldevik.FileConverter
{
	/// <summary>
	/// amx 데이터를 PatternDesign으로 포맷변환하는 기능
	/// </summary>
	public partial class AmxToDxf
	{
		/// <summary>
		/// AMX 데이터를 PatternDesign으로 변환
		/// </summary>
		/// <param name="myuDesign">변환하고자 하는 myuDesign</param>
		/// <returns>PGM 패턴 디자인 데이터 반환</returns>
		public static PatternDesign Amx2Dxf(MyuDesign myuDesign)
		{
			// Passes straight through to ReadAmxToDxf, so both entry points give the same result
			// for the same design.
			return ReadAmxToDxf(myuDesign);
		}

		/// <summary>
		/// myuDesign 데이터를 PatternDesign으로 변환
		/// </summary>
		/// <param name="myuDesign">변환하고자 하는 myuDesign</param>
		/// <returns>변환한 PatternDesign</returns>
		public static PatternDesign ReadAmxToDxf(MyuDesign myuDesign)
		{
			// Builds the design in two passes. The first pass turns every part into a piece in
			// Parts order. The second pass walks the pieces by the same index, which only lines up
			// because Pieces[i] was built from Parts[i]. Size names must be filled first, since
			// the second pass compares each piece's Size string to MasterSize.
			PatternDesign patternDesign = new PatternDesign();

			//기준 치수의 index 찾기
			MyuSizeIndex myuSizeIndex = myuDesign.Size.Indexes.
				Where(delegate (MyuSizeIndex list)
				{
					// Picks the size index whose row and column both equal the declared master row
					// and column. FirstOrDefault gives null when none matches and the first one
					// when several do.
					return (list.row == myuDesign.Size.MasterRow && list.col == myuDesign.Size.MasterCol);
				}).FirstOrDefault();

			//기준 치수데이터
			int masterColumn = myuSizeIndex?.col ?? 0;//기준 치수 column의 index

			//기준 치수명 입력
			patternDesign.MasterSize = myuDesign.Size.ColNames[masterColumn].name;

			//치수명 입력
			foreach (var columnName in myuDesign.Size.ColNames)
			{
				// Sizes keeps the column order of ColNames, duplicate names included.
				patternDesign.Sizes.Add(columnName.name);
			}

			// Units is always written as millimetre; the conversion below copies coordinates
			// without any scaling.
			patternDesign.Units = MyptFileType.PGMPattern.Unit.millimeter.ToString();

			//piece 데이터
			for (int partCount = 0; partCount < myuDesign.Parts.Count; partCount += 1)
			{
				// The part's masterId decides how ReadPart orders its lines. partCount is passed
				// so ReadPart reads the same part back by index.
				patternDesign.Pieces.Add(ReadPart(myuDesign, myuDesign.Parts[partCount].masterId, partCount));
			}

			for (int partCount = 0; partCount < patternDesign.Pieces.Count; partCount += 1)
			{
				// Only pieces whose size name equals the master size name become PatternPart
				// entries; pieces of other sizes stay in Pieces only. This is a string compare, so
				// any column that shares the master's name also matches.
				if (patternDesign.Pieces[partCount].Size == patternDesign.MasterSize)
				{
					PatternPart patternPart = new PatternPart();
					// A blank part name falls back to the part's numeric ID, the same rule
					// ReadPart uses when naming master pieces.
					patternPart.Name = string.IsNullOrWhiteSpace(myuDesign.Parts[partCount].name) ? myuDesign.Parts[partCount].ID.ToString() : myuDesign.Parts[partCount].name;
					patternPart.Piece = patternDesign.Pieces[partCount];
					patternDesign.Parts.Add(patternPart);
				}
				patternDesign.Pieces[partCount].GetBounds();

				foreach (var patternPath in patternDesign.Pieces[partCount].Pathes)
				{
					if (patternDesign.Pieces[partCount].Size != patternDesign.MasterSize)
					{
						// Pieces of other sizes lose the notches on every path, so notch data
						// survives only on master-size pieces.
						patternPath.Notches.Clear();
					}
					// Runs for every path of every piece, whatever its size.
					patternPath.SetNodeControlPoint();
				}

			}

			return patternDesign;
		}

		/// <summary>
		/// MyuPart 데이터를 PatternPiece로 변환
		/// </summary>
		/// <param name="myuDesign">변환하고자 하는 myuDesign</param>
		/// <param name="masterId">piece의 masterId(해당 치수의 master piece와 연계하기 위하여 구분함)</param>
		/// <param name="index">piece index</param>
		/// <returns>변환된 PatternPiece</returns>
		public static PatternPiece ReadPart(MyuDesign myuDesign, int masterId, int index)
		{
			// Entities are added in a fixed order: sew outlines, then seams or a fallback outline,
			// drawn lines, grain lines, hanging holes, buttons, extends with their arrows, and
			// finally texts. Each helper returns a new PatternPath, which is given its LineType
			// here before it is added.
			PatternPiece patternPiece = new PatternPiece();

			//extends
			PatternPath patternExtend = null;

			//piece 생성
			List<MyuLine> myuLines = null;

			//master part이면
			if (masterId == 0)
			{
				// Master parts (masterId 0) sort their lines by Id; other parts sort by MasterId.
				// The sorted list only drives the drawn-line loop further down.
				myuLines = myuDesign.Parts[index].Lines.OrderBy(lines => lines.Id).ToList();//id 기준으로 오름차순
			}
			else
			{
				myuLines = myuDesign.Parts[index].Lines.OrderBy(lines => lines.MasterId).ToList();//masterId 기준으로 오름차순
			}

			//파트의 size branch columns 찾기
			int columnIndex = myuDesign.Size.Indexes.
					Where(delegate (MyuSizeIndex info)
					{
						return (info.value == myuDesign.Parts[index].Size);
					}).Select(s => s.col).SingleOrDefault();

			//치수명 찾아 입력
			patternPiece.Size = myuDesign.Size.ColNames[columnIndex].name;

			//piece 네임이 공백이면
			if (string.IsNullOrWhiteSpace(myuDesign.Parts[index].name))
			{
				// For a blank name, a master part is named by its own ID and any other part by the
				// ID of the part its masterId points to.
				if (myuDesign.Parts[index].masterId == 0)
				{
					//master part의 네임이 공백이면 master part ID를 넣음
					patternPiece.Name = myuDesign.Parts[index].ID.ToString();
				}
				else
				{
					//master id를 찾아서 해당 master part ID를 piece 이름으로 지정
					MyuPart myuPart = myuDesign.Parts.Where(delegate (MyuPart list)
					{
						return (list.ID == myuDesign.Parts[index].masterId);
					}).SingleOrDefault();

					// The matched part's ID equals masterId, so the piece is named by that number.
					patternPiece.Name = myuPart.ID.ToString();
				}
			}
			else
			{
				patternPiece.Name = myuDesign.Parts[index].name;
			}

			//MyuSewLines데이터 Line읽기 위함
			for (int sewCount = 0; sewCount < myuDesign.Parts[index].Sews.Count; sewCount += 1)
			{
				// Each sew set yields one closed OUTLINE path. Notches on the lines that sew set
				// references are placed into that path.
				patternExtend = ReadOutLinePath(myuDesign.Parts[index].Sews[sewCount], myuDesign.Parts[index].Lines, myuDesign.Parts[index].Notches);
				patternExtend.LineType = LineType.OUTLINE;
				patternExtend.IsClosed = true;
				patternPiece.Entities.Add(patternExtend);
			}

			// With no seam data, a second closed NORMAL path is built from the first sew set
			// alone. Null is passed for notches, so no notch nodes are inserted. When there are
			// neither seams nor sews, nothing is added here.
			if (myuDesign.Parts[index].Seams.Count == 0)
			{
				if (myuDesign.Parts[index].Sews.Count != 0)
				{
					//Seam 정보가 없어도 outline을 표시하기 위함
					patternExtend = ReadOutLinePath(myuDesign.Parts[index].Sews[0], myuDesign.Parts[index].Lines, null);
					patternExtend.LineType = LineType.NORMAL;
					patternExtend.IsClosed = true;
					patternPiece.Entities.Add(patternExtend);
				}
			}
			else
			{
				// Each seam becomes its own closed NORMAL path.
				for (int seamIndex = 0; seamIndex < myuDesign.Parts[index].Seams.Count; seamIndex += 1)
				{
					patternExtend = ReadPolyPath2(myuDesign.Parts[index].Seams[seamIndex]);
					patternExtend.LineType = LineType.NORMAL;
					patternExtend.IsClosed = true;
					patternPiece.Entities.Add(patternExtend);
				}
			}

			//myuLines 데이터
			for (int lineCount = 0; lineCount < myuLines.Count; lineCount += 1)
			{
				// Collects the notches whose RefId equals this line's Id; ReadPath turns them into
				// notch nodes on the drawn path.
				List<PatternNotch> listPatternNotch = new List<PatternNotch>(); //폐곡선에 구멍이 있을경우 구멍노치 추가

				foreach (var notch in myuDesign.Parts[index].Notches)
				{
					if (myuLines[lineCount].Id == notch.RefId)
					{
						listPatternNotch.Add(GetNotch(myuDesign.Parts[index].Lines[lineCount], notch));
					}
				}

				// With sews, ReadPath returns an empty path for any line that the first sew set
				// uses as a source, so that line is not drawn a second time. Without sews, every
				// line is converted.
				if (myuDesign.Parts[index].Sews.Count == 0)
				{
					patternExtend = ReadPath(myuLines[lineCount], null, listPatternNotch);
				}
				else
				{
					patternExtend = ReadPath(myuLines[lineCount], myuDesign.Parts[index].Sews[0], listPatternNotch);
				}

				// Empty paths come from those sew-source lines or from lines made only of control
				// points; they are not added.
				if (patternExtend.Nodes.Count > 0)//포인트가 없는 커브는 제외함
				{
					patternExtend.LineType = LineType.LINE_DRAW;
					patternPiece.Entities.Add(patternExtend);
				}
			}

			//myuGrains
			for (int grainIndex = 0; grainIndex < myuDesign.Parts[index].Grains.Count; grainIndex += 1)
			{
				for (int grainCount = 0; grainCount < myuDesign.Parts[index].Grains[grainIndex].Lines.Count; grainCount += 1)
				{
					patternExtend = ReadPath(myuDesign.Parts[index].Grains[grainIndex].Lines[grainCount]);
					patternExtend.LineType = LineType.GRAIN;
					// Each grain line overwrites the reference pair with its first two nodes, so
					// the last grain line processed sets ReferOrign and ReferEnd. A grain line
					// therefore needs at least two points.
					patternPiece.ReferOrign = patternExtend.Nodes[0].Location;
					patternPiece.ReferEnd = patternExtend.Nodes[1].Location;
					patternPiece.Entities.Add(patternExtend);
				}
			}

			//myu auxiliaries
			//HangingHoles
			for (int auxIndex = 0; auxIndex < myuDesign.Parts[index].HangingHoles.Count; auxIndex += 1)
			{
				for (int lineCount = 0; lineCount < myuDesign.Parts[index].HangingHoles[auxIndex].Lines.Count; lineCount += 1)
				{
					// CircleConverter reads points 0, 1 and 6, so each hanging-hole line needs at
					// least seven points.
					patternExtend = CircleConverter(myuDesign.Parts[index].HangingHoles[auxIndex].Lines[lineCount]);
					patternExtend.LineType = LineType.AUXILIARY_CIRCLE;
					patternPiece.Entities.Add(patternExtend);
				}
			}

			//Buttons
			for (int auxIndex = 0; auxIndex < myuDesign.Parts[index].Buttons.Count; auxIndex += 1)
			{
				for (int lineCount = 0; lineCount < myuDesign.Parts[index].Buttons[auxIndex].UniButtons.Count; lineCount += 1)
				{
					// Buttons of type "A" also add their ellipses as sampled circle paths. Every
					// other button type adds only its lines.
					if (myuDesign.Parts[index].Buttons[auxIndex].UniButtons[lineCount].BtnType == "A")
					{
						foreach (var line in myuDesign.Parts[index].Buttons[auxIndex].UniButtons[lineCount].Lines)
						{
							patternExtend = ReadPath(line);
							patternExtend.LineType = LineType.LINE_DRAW;
							patternPiece.Entities.Add(patternExtend);
						}

						foreach (var ellipse in myuDesign.Parts[index].Buttons[auxIndex].UniButtons[lineCount].Ellipses)
						{
							patternExtend = ReadPath(ellipse);
							patternExtend.LineType = LineType.LINE_DRAW;
							patternPiece.Entities.Add(patternExtend);
						}
					}
					else
					{
						foreach (var line in myuDesign.Parts[index].Buttons[auxIndex].UniButtons[lineCount].Lines)
						{
							patternExtend = ReadPath(line);
							patternExtend.LineType = LineType.LINE_DRAW;
							patternPiece.Entities.Add(patternExtend);
						}
					}
				}
			}

			//LinearProtactors
			for (int extendIndex = 0; extendIndex < myuDesign.Parts[index].Extends.Count; extendIndex += 1)
			{
				for (int lineCount = 0; lineCount < myuDesign.Parts[index].Extends[extendIndex].Lines.Count; lineCount += 1)
				{
					// ReadPath joins all lines of the extend into one path and skips control
					// points.
					patternExtend = ReadPath(myuDesign.Parts[index].Extends[extendIndex]);
					patternExtend.LineType = LineType.LINE_DRAW;
					patternPiece.Entities.Add(patternExtend);
				}

				for (int arrowCount = 0; arrowCount < myuDesign.Parts[index].Extends[extendIndex].Arrows.Count; arrowCount += 1)
				{
					// Each arrow yields two paths of two nodes each, the head strokes on either
					// side of the shaft.
					foreach (PatternPath extend in ReadPath(myuDesign.Parts[index].Extends[extendIndex].Arrows[arrowCount]))
					{
						patternExtend = extend;
						patternExtend.LineType = LineType.LINE_DRAW;
						patternPiece.Entities.Add(patternExtend);
					}
				}
			}

			foreach (var text in myuDesign.Parts[index].Texts)
			{
				// The text is decoded before the multi-row check, so the check looks at decoded
				// content.
				string textValue = MyuTextDecoder.Decode(text.Text);
				PatternText patternText = new PatternText();
				List<string> rowText = new List<string>();
				double pitchValue = 0;
				bool isAreaText = false;

				// The literal is the two characters backslash and n, not a newline character. Only
				// text containing that pair is split into rows and treated as area text.
				if (textValue.Contains("\\n"))
				{
					rowText = MyuTextDecoder.RowDecode(textValue);
					isAreaText = true;
				}
				else
				{
					rowText.Add(textValue);
				}

				for (int rowNext = 0; rowNext < rowText.Count; rowNext += 1)
				{
					if (rowText.Count > 0)
					{
						// Row offsets step by Height, starting one Height below zero. For Height
						// 5, rows 0, 1 and 2 get -5, 0 and 5. ReadTextAlign subtracts this from Y,
						// so row 0's Y goes up by 5 and each later row's Y drops by another 5.
						pitchValue = rowNext * text.Height - text.Height;
					}
					else
					{
						pitchValue = rowNext * text.Height;
					}

					// Each row becomes its own PatternText with the same anchor, height and
					// rotation; only the row offset differs.
					patternText = ReadTextInfo(text, myuDesign, index, rowText[rowNext], pitchValue, isAreaText);
					patternPiece.Entities.Add(patternText);
				}
			}

			return patternPiece;
		}

		/// <summary>
		/// myuText에 대한 TextInfo를 Text로 변환
		/// </summary>
		/// <param name="myuText">변환하고자 하는 myuText</param>
		/// <param name="myuDesign">변환할 부모 myuDesign</param>
		/// <param name="index">Parts의 index</param>
		/// <param name="textValue">변환할 decode된 문자열</param>
		/// <param name="pitchValue">다행문자일때 y좌표의 간격</param>
		/// <returns>Extend 형식의 text</returns>
		public static PatternText ReadTextInfo(MyuText myuText, MyuDesign myuDesign, int index, string textValue, double pitchValue, bool isAreaText)
		{
			string fixedText = null;

			PatternText patternText = new PatternText();

			// Placeholders are resolved first, so the width estimate uses the substituted text. A
			// null result, such as a part with no name, becomes an empty string and gives width 0.
			fixedText = ReadTextVariable(textValue, myuDesign, index) ?? string.Empty;
			// Rotate must be set before ReadTextAlign, which branches on it and turns the location
			// around the center.
			patternText.Rotate = GetRotate(myuText);
			patternText.Size = myuText.Height;
			// Width is estimated as character count times height, so "ABC" at height 10 gives 30.
			// ReadTextAlign uses this width for horizontal anchoring and for the center.
			patternText.Width = fixedText.Count() * myuText.Height;
			patternText.Height = myuText.Height;
			ReadTextAlign(ref patternText, myuText, pitchValue, isAreaText);
			// The value is decoded again from the resolved text, unless the raw text carries the
			// size name plate marker.
			patternText.Value = ReadTextValue(myuText, fixedText, myuDesign, index);

			return patternText;
		}
		/// <summary>
		/// myuText를 변환하여 패턴텍스트로 Name 정보를 변환
		/// </summary>
		/// <param name="textValue">변환할 MyuText의text값</param>
		/// <param name="myuDesign">메인 myuDesign</param>
		/// <param name="index">Parts의  index</param>
		/// <returns>변환된 text 문자열</returns>
		public static string ReadTextVariable(string textValue, MyuDesign myuDesign, int index)
		{
			// Markers are tried in order, and the first match returns a whole replacement string.
			// Nothing is substituted inside the text, so any characters around the marker are
			// dropped.
			if (textValue.Contains("<AMXBEANS_SIZE_NAME />"))
			{
				// The size-name placeholder is answered with the design's ProductNumber.
				return myuDesign.ProductNumber;//제품번호
			}
			else if (textValue.Contains("<AMXBEANS_PART_NAME />"))
			{
				return myuDesign.Parts[index].name;//piece명
			}
			else if (textValue.Contains("<AMXBEANS_MIXED_VALUE sizeNameRefId=\"0\" />"))
			{
				// Treats the part's Size as a 1-based column number, so Size 3 reads ColNames[2].
				return myuDesign.Size.ColNames[myuDesign.Parts[index].Size - 1].name;
			}
			else if (textValue.Contains("WIDTH REFERENCE"))
			{
				// Text with this marker is returned unchanged, the same as the fallback below.
				return textValue;
			}
			else if (textValue.Contains("<AMXBEANS_MIXED_PART_NAME refId=\"0\" />"))
			{
				return myuDesign.Parts[index].name;
			}

			return textValue;
		}

		/// <summary>
		/// myutext를 변환하여 pgm파일의 patterntext로 Value정보를 변환
		/// </summary>
		/// <param name="myuText">myuText의 정보</param>
		/// <param name="text">decode된 문자열</param>
		/// <param name="myuDesign">메인 myuDesign</param>
		/// <param name="index">Parts의 index</param>
		/// <returns>PatternText의 Value</returns>
		public static string ReadTextValue(MyuText myuText, string text, MyuDesign myuDesign, int index)
		{
			// The marker is looked for in the raw, undecoded MyuText.Text, not in the resolved
			// text. On a match, the part's size column name replaces the value, again reading Size
			// as a 1-based column.
			if (myuText.Text.Contains("SIZE NAME PLATE"))
				return myuDesign.Size.ColNames[myuDesign.Parts[index].Size - 1].name;

			// Otherwise the already resolved text goes through the decoder once more.
			return MyuTextDecoder.Decode(text);
		}

		/// <summary>
		/// MyuText 정보를 PatternText로 HOrgien, VOrigin에 따라 진행
		/// </summary>
		/// <param name="patternText">PatternText 파라미터</param>
		/// <param name="myuText">myuText 파라미터</param>
		/// <param name="pitchValue">줄간격 값</param>
		public static void ReadTextAlign(ref PatternText patternText, MyuText myuText, double pitchValue, bool isAreaText)
		{
			// Area text forces bottom vertical alignment by writing to the caller's MyuText, so
			// that object keeps VOrigin Bottom after this call.
			if(isAreaText)
			{
				myuText.VOrigin = (int)MyuTextInfo.VOriginType.Bottom;
			}

			// Horizontal origin sets Location.X: Right keeps X, Center uses X - Width/2 and Left
			// uses X - Width. Vertical origin sets Location.Y: Bottom uses Y - pitch, Center uses
			// Y - Height/2 - pitch and Top uses Y - Height - pitch. An origin value outside these
			// cases leaves Location and Center unset.
			switch (myuText.HOrigin)//텍스트 속성 줄바꿈 고려	
			{
				case (int)MyuTextInfo.HOriginType.Right:
					switch (myuText.VOrigin)
					{
						case (int)MyuTextInfo.VOriginType.Bottom:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X, myuText.Y - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								// When the text is rotated, Center is worked out from the
								// unrotated Location and is not itself rotated. Only Location is
								// turned by Rotate degrees around Center.
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X, myuText.Y - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						case (int)MyuTextInfo.VOriginType.Center:
							if (patternText.Rotate != 0.0)
							{
								// Taking off half the height centres the text box vertically on
								// the anchor before the row offset is applied.
								patternText.Location = new Point(myuText.X, myuText.Y - ((double)myuText.Height / 2.0) - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X, myuText.Y - ((double)myuText.Height / 2.0) - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						case (int)MyuTextInfo.VOriginType.Top:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X, myuText.Y - (double)myuText.Height - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X, myuText.Y - (double)myuText.Height - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						default:
							break;
					}
					break;
				// Example: X 100, Y 50, Width 30, Height 10, pitch 0 with center/center alignment
				// gives Location (85, 45) and Center (100, 50).
				case (int)MyuTextInfo.HOriginType.Center:
					switch (myuText.VOrigin)
					{
						case (int)MyuTextInfo.VOriginType.Bottom:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X - (patternText.Width / 2.0), myuText.Y - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X - (patternText.Width / 2.0), myuText.Y - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						case (int)MyuTextInfo.VOriginType.Center:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X - (patternText.Width / 2.0), myuText.Y - ((double)myuText.Height / 2.0) - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X - (patternText.Width / 2.0), myuText.Y - ((double)myuText.Height / 2.0) - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						case (int)MyuTextInfo.VOriginType.Top:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X - (patternText.Width / 2.0), myuText.Y - (double)myuText.Height - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X - (patternText.Width / 2.0), myuText.Y - (double)myuText.Height - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						default:
							break;
					}
					break;
				// Left shifts by the full width, so the box ends at the anchor X.
				case (int)MyuTextInfo.HOriginType.Left:
					switch (myuText.VOrigin)
					{
						case (int)MyuTextInfo.VOriginType.Bottom:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X - patternText.Width, myuText.Y - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X - patternText.Width, myuText.Y - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						case (int)MyuTextInfo.VOriginType.Center:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X - patternText.Width, myuText.Y - ((double)myuText.Height / 2.0) - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X - patternText.Width, myuText.Y - ((double)myuText.Height / 2.0) - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						case (int)MyuTextInfo.VOriginType.Top:
							if (patternText.Rotate != 0.0)
							{
								patternText.Location = new Point(myuText.X - patternText.Width, myuText.Y - (double)myuText.Height - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
								RotateTransform myuRotate = new RotateTransform(patternText.Rotate, patternText.Center.X, patternText.Center.Y);
								patternText.Location = myuRotate.Transform(patternText.Location);
							}
							else
							{
								patternText.Location = new Point(myuText.X - patternText.Width, myuText.Y - (double)myuText.Height - pitchValue);
								patternText.Center = new Point(patternText.Location.X + (patternText.Width / 2.0), patternText.Location.Y + (patternText.Height / 2.0));
							}
							break;
						default:
							break;//무시
					}
					break;
			}
		}

		/// <summary>
		/// myuCircle을 Path로 변환
		/// </summary>
		/// <param name="myuLine">필요한 파라미터 myuCircle</param>
		/// <returns>변환한 Path</returns>
		public static PatternPath CircleConverter(MyuLine myuLine)
		{
			// Builds the circle from points 0, 1 and 6 of the line and keeps only the sampled
			// circumference points as nodes.
			PatternPath patternPath = new PatternPath();

			Point pt1 = new Point(myuLine.Points[0].X, myuLine.Points[0].Y);
			Point pt2 = new Point(myuLine.Points[1].X, myuLine.Points[1].Y);
			Point pt3 = new Point(myuLine.Points[6].X, myuLine.Points[6].Y);

			Seldevik.AlphaMyu.CircleConverter myuCircle = new Seldevik.AlphaMyu.CircleConverter(pt1, pt2, pt3);

			foreach (var pt in myuCircle.CircumferencePoints())
			{ 
				patternPath.Nodes.Add(new PatternNode(pt, true));
			}

			patternPath.IsCircle = true;
			patternPath.IsClosed = true;
			return patternPath;
		}

		/// <summary>
		/// mnuLine 중 폴리라인에 대하여 쳐리하는 함수
		/// </summary>
		/// <param name="myuLine">필요한 파라미터 myuLine</param>
		/// <returns>변환한 drillhole</returns>
		public static PatternDrillHole ReadDrillHole(MyuLine myuLine)
		{
			// The hole is placed at the midpoint of the first two points, so (0,0) and (4,2) give
			// (2,1).
			return new PatternDrillHole
			{
				Location = new Point
				{
					X = (myuLine.Points[0].X + myuLine.Points[1].X) / 2.0,
					Y = (myuLine.Points[0].Y + myuLine.Points[1].Y) / 2.0,
				},
			};
		}

		/// <summary>
		/// MyuSeam을 PatternPath로 변환
		/// </summary>
		/// <param name="myuSeam">필요한 파라미터 MyuSeam</param>
		/// <returns>변환한 PatternPath의 Line </returns>
		public static PatternPath ReadPolyPath2(MyuSeam myuSeam)
		{
			// For each seam index, appends the width lines and then the corner shapes at the same
			// index into one node list. SeamCorners therefore needs at least as many entries as
			// SeamWidths. Control points are skipped, smoothed nodes are flagged IsSmooth, and any
			// other point type becomes a plain node.
			PatternPath patternPath = new PatternPath();

			//seamWidths
			for (int seamIndex = 0; seamIndex < myuSeam.SeamWidths.Count; seamIndex += 1)
			{
				for (int lineCount1 = 0; lineCount1 < myuSeam.SeamWidths[seamIndex].Lines.Count; lineCount1 += 1)
				{
					for (int linePointCount = 0; linePointCount < myuSeam.SeamWidths[seamIndex].Lines[lineCount1].Points.Count; linePointCount += 1)
					{
						PatternNode patternNode = new PatternNode();

						if (myuSeam.SeamWidths[seamIndex].Lines[lineCount1].Points[linePointCount].Type == (int)MyuSeam.PointType.SmoothedNode)
							patternNode.IsSmooth = true;
						else if (myuSeam.SeamWidths[seamIndex].Lines[lineCount1].Points[linePointCount].Type == (int)MyuSeam.PointType.ControlPoint)
							continue;

						patternNode.Location = new Point(myuSeam.SeamWidths[seamIndex].Lines[lineCount1].Points[linePointCount].X, myuSeam.SeamWidths[seamIndex].Lines[lineCount1].Points[linePointCount].Y);

						patternPath.Nodes.Add(patternNode);
					}
				}

				for (int lineCount2 = 0; lineCount2 < myuSeam.SeamCorners[seamIndex].Shapes.Count; lineCount2 += 1)//Shapes 중 라인으로 자료형변환
				{
					// Every corner shape is read as a MyuLine.
					var line = myuSeam.SeamCorners[seamIndex].Shapes[lineCount2] as MyuLine;
					for (int linePointCount = 0; linePointCount < line.Points.Count; linePointCount += 1)
					{
						PatternNode patternNode = new PatternNode();
						if (line.Points[linePointCount].Type == (int)MyuSeam.PointType.SmoothedNode)
							patternNode.IsSmooth = true;
						else if (line.Points[linePointCount].Type == (int)MyuSeam.PointType.ControlPoint)
							continue;

						patternNode.Location = new Point(line.Points[linePointCount].X, line.Points[linePointCount].Y);

						patternPath.Nodes.Add(patternNode);
					}
				}
			}
			return patternPath;
		}

		/// <summary>
		/// 점 pt가 두 점 pt1, pt2 사이의 선분 위에 있는지 체크
		/// </summary>
		/// <param name="pt1"></param>
		/// <param name="pt2"></param>
		/// <param name="pt"></param>
		/// <param name="epsilon"></param>
		/// <returns></returns>
		public static bool PointOnLineSegment(Point pt1, Point pt2, Point pt, double epsilon = 0.001)
		{
			// A segment whose ends lie within epsilon of each other counts as no segment, and the
			// method returns false.
			if (Math.Abs(pt2.X - pt1.X) < epsilon && Math.Abs(pt2.Y - pt1.Y) < epsilon)
			{
				return false;
			}
			// These four checks reject points that lie outside the segment's bounding box widened
			// by epsilon.
			if (pt.X - Math.Max(pt1.X, pt2.X) > epsilon)
			{
				return false;
			}
			if (Math.Min(pt1.X, pt2.X) - pt.X > epsilon)
			{
				return false;
			}
			if (pt.Y - Math.Max(pt1.Y, pt2.Y) > epsilon)
			{
				return false;
			}
			if (Math.Min(pt1.Y, pt2.Y) - pt.Y > epsilon)
			{
				return false;
			}
			// For a near-vertical segment, the point passes when its X is within epsilon of either
			// end's X; the box test has already bounded Y.
			if (Math.Abs(pt2.X - pt1.X) < epsilon)
			{
				if (Math.Abs(pt1.X - pt.X) < epsilon)
				{
					return true;
				}
				else
				{
					return Math.Abs(pt2.X - pt.X) < epsilon;
				}
			}
			// A near-horizontal segment is tested the same way on Y.
			if (Math.Abs(pt2.Y - pt1.Y) < epsilon)
			{
				if (Math.Abs(pt1.Y - pt.Y) < epsilon)
				{
					return true;
				}
				else
				{
					return Math.Abs(pt2.Y - pt.Y) < epsilon;
				}
			}
			// In the general case, the segment's X is interpolated at the point's Y and compared;
			// if that fails, Y is interpolated at the point's X. For (0,0)-(10,20) and the point
			// (5,10), X at Y=10 is 5, so the method returns true.
			double t = pt1.X + ((pt.Y - pt1.Y) * (pt2.X - pt1.X)) / (pt2.Y - pt1.Y);
			if (Math.Abs(pt.X - t) < epsilon)
			{
				return true;
			}
			else
			{
				double _t = pt1.Y + (pt.X - pt1.X) * (pt2.Y - pt1.Y) / (pt2.X - pt1.X);
				return Math.Abs(pt.Y - _t) < epsilon;
			}
		}

		/// <summary>
		/// MyuEllipse을 PatternPath로 변환
		/// </summary>
		/// <param name="ellipse">변환할 ellipse</param>
		/// <returns></returns>
		public static PatternPath ReadPath(MyuEllipse ellipse)
		{
			PatternPath patternPath = new PatternPath();
			// Samples the ellipse through CircleConverter and marks the path as a closed circle.
			foreach (var pt in new Seldevik.AlphaMyu.CircleConverter(ellipse).CircumferencePoints())
			{
				patternPath.Nodes.Add(new PatternNode(pt, true));
			}
			patternPath.IsCircle = true;
			patternPath.IsClosed = true;
			return patternPath;
		}

		/// <summary>
		/// MyuLine을 PatternPath로 변환
		/// </summary>
		/// <param name="myuLine">필요한 파라미터 myuLine</param>
		/// <returns>변환한 PatternPath의 Line </returns>
		public static PatternPath ReadPath(MyuLine myuLine)
		{
			// Copies every point in order with default node flags. Unlike the other overloads, it
			// keeps control points and sets no smoothing.
			PatternPath patternPath = new PatternPath();
			for (int linePointCount = 0; linePointCount < myuLine.Points.Count; linePointCount += 1)
			{
				PatternNode patternNode = new PatternNode();
				patternNode.Location = new Point(myuLine.Points[linePointCount].X, myuLine.Points[linePointCount].Y);
				patternPath.Nodes.Add(patternNode);
			}
			return patternPath;
		}

		/// <summary>
		/// MyuArrow를 PatternPath로 변환
		/// </summary>
		/// <param name="myuArrow">변환할 myuArrow/</param>
		/// <returns></returns>
		public static List<PatternPath> ReadPath(MyuArrow myuArrow)
		{
			// Scales the unit direction from StartPoint to EndPoint by Length, then rotates that
			// point by +Angle and -Angle degrees around StartPoint. Start (0,0), end (10,0),
			// Length 2 and Angle 30 give head strokes ending near (1.732, 1) and (1.732, -1).
			List<PatternPath> patternPaths = new List<PatternPath>();

			PatternPath patternPath = new PatternPath();
			PatternPath patternPath2 = new PatternPath();

			PatternNode node1 = new PatternNode(myuArrow.StartPoint.X, myuArrow.StartPoint.Y);
			// A second start node is created so the two paths do not share one node object.
			PatternNode node2 = new PatternNode(myuArrow.StartPoint.X, myuArrow.StartPoint.Y);

			Vector direction1 = myuArrow.EndPoint - myuArrow.StartPoint;
			direction1.Normalize();
			Vector pts1 = direction1 * myuArrow.Length;

			Point myuPoint = new Point(pts1.X + myuArrow.StartPoint.X, pts1.Y + myuArrow.StartPoint.Y);
			Point myuRotPoint = new RotateTransform(myuArrow.Angle, myuArrow.StartPoint.X, myuArrow.StartPoint.Y).Transform(myuPoint);

			PatternNode node4 = new PatternNode(myuRotPoint);

			patternPath.Nodes.Add(node1);
			patternPath.Nodes.Add(node4);
			patternPaths.Add(patternPath);

			Point myuRotPoint1 = new RotateTransform(-myuArrow.Angle, myuArrow.StartPoint.X, myuArrow.StartPoint.Y).Transform(myuPoint);

			PatternNode node5 = new PatternNode(myuRotPoint1);

			patternPath2.Nodes.Add(node2);
			patternPath2.Nodes.Add(node5);
			patternPaths.Add(patternPath2);

			return patternPaths;
		}

		/// <summary>
		/// MyuExtend을 PatternPath로 변환
		/// </summary>
		/// <param name="myuExtend">필요한 파라미터 myuExtend</param>
		/// <returns>변환한 PatternPath의 Line </returns>
		public static PatternPath ReadPath(MyuExtend myuExtend)
		{
			// Joins every line of the extend into one path, skipping control points and flagging
			// smoothed nodes.
			PatternPath patternPath = new PatternPath();

			for (int lineCount = 0; lineCount < myuExtend.Lines.Count; lineCount += 1)
			{
				for (int linePointCount = 0; linePointCount < myuExtend.Lines[lineCount].Points.Count; linePointCount += 1)
				{
					PatternNode patternNode = new PatternNode();

					if (myuExtend.Lines[lineCount].Points[linePointCount].Type == (int)MyuSeam.PointType.SmoothedNode)
						patternNode.IsSmooth = true;
					else if (myuExtend.Lines[lineCount].Points[linePointCount].Type == (int)MyuSeam.PointType.ControlPoint)
						continue;

					patternNode.Location = new Point(myuExtend.Lines[lineCount].Points[linePointCount].X, myuExtend.Lines[lineCount].Points[linePointCount].Y);
					patternPath.Nodes.Add(patternNode);
				}
			}
			return patternPath;
		}

		#region MyuLine 중 SewLines를 기준으로 
		/// <summary>
		/// MyuLine을 PatternPath로 변환, Sew사용하여 기준선 생성
		/// </summary>
		/// <param name="myuLine">변환할 Line</param>
		/// <param name="Sews">기준이 되는 Sew선</param>
		/// <returns></returns>
		public static PatternPath ReadPath(MyuLine myuLine, MyuSewLines Sews, List<PatternNotch> ListPatternNotch)
		{
			// Returns an empty path when this line is the source of any line in the given sew set;
			// ReadPart drops such empty paths.
			PatternPath patternPath = new PatternPath();

			if (Sews != null)
			{
				foreach (var sewLine in Sews.SewLines)
				{
					if (sewLine.SrcId == myuLine.Id)
					{
						return patternPath;
					}
				}
			}

			bool isOutLine = false;

			// Every supplied notch is attached to the path, and a non-empty list turns on
			// notch-node insertion below.
			if (ListPatternNotch != null)
			{
				foreach (var notch in ListPatternNotch)
				{
					patternPath.Notches.Add(notch);
					isOutLine = true;
				}
			}

			// A line of exactly nine points that starts with a LongKeyNode is handled as an arc or
			// circle and replaced by flattened sample points.
			if (myuLine.Points.First().Type == (int)MyuSeam.PointType.LongKeyNode && myuLine.Points.Count == 9)
			{
				PatternPath crossArc = new PatternPath();

				//배열 이어줌
				PathGeometry pathGeometry = new PathGeometry();
				foreach (var point in myuLine.Points)
				{
					PatternNode patternNode = new PatternNode();

					patternNode.Location = new Point(point.X, point.Y);
					patternNode.IsArc = true;
					crossArc.IsCircle = true;

					crossArc.Nodes.Add(patternNode);
				}

				// When points 0 and 6 coincide, the shape is taken as a full circle whose diameter
				// runs from point 0 to point 1. For example, (0,0) and (10,0) give center (5,0)
				// and radius 5.
				if (crossArc.Nodes[0].Location == crossArc.Nodes[6].Location)
				{
					Point ptC = crossArc.Nodes[0].Location;
					Point ptD = crossArc.Nodes[1].Location;

					Point ptCenter = new Point((ptC.X + ptD.X) / 2.0, (ptC.Y + ptD.Y) / 2.0);

					var radian = GetRadiusPoint(ptC, ptCenter);

					pathGeometry = new EllipseGeometry(ptCenter, radian, radian).GetFlattenedPathGeometry(0.0001, ToleranceType.Relative);

				}
				else
				{
					// Otherwise the geometry of the nine arc nodes is flattened directly.
					pathGeometry = crossArc.Geometry.GetFlattenedPathGeometry(0.0001, ToleranceType.Relative);
				}

				// Each figure's start point and the end points of every polyline or line segment
				// become smooth nodes; other segment kinds add nothing.
				foreach (var pathFigure in pathGeometry.Figures)
				{
					PatternNode patternNode = new PatternNode();
					patternNode.IsSmooth = true;

					patternNode.Location = pathFigure.StartPoint;
					patternPath.IsCircle = true;
					patternPath.Nodes.Add(patternNode);

					foreach (var pathSegment in pathFigure.Segments)
					{
						if (pathSegment is PolyLineSegment)
						{
							foreach (Point pt in (pathSegment as PolyLineSegment).Points)
							{
								PatternNode patternNode2 = new PatternNode();

								patternNode2.IsSmooth = true;

								patternNode2.Location = pt;

								patternPath.Nodes.Add(patternNode2);
							}
						}

						if (pathSegment is LineSegment)
						{
							LineSegment lineSegment = pathSegment as LineSegment;

							PatternNode patternNode3 = new PatternNode();

							patternNode3.IsSmooth = true;

							patternNode3.Location = lineSegment.Point;

							patternPath.Nodes.Add(patternNode3);
						}
					}
				}
			}
			else
			{
				// Ordinary lines skip control points and flag smoothed nodes.
				for (int linePointCount = 0; linePointCount < myuLine.Points.Count; linePointCount += 1)
				{
					PatternNode patternNode = new PatternNode();

					if (myuLine.Points[linePointCount].Type == (int)MyuSeam.PointType.SmoothedNode)
						patternNode.IsSmooth = true;
					else if (myuLine.Points[linePointCount].Type == (int)MyuSeam.PointType.ControlPoint)
						continue;

					patternNode.Location = new Point(myuLine.Points[linePointCount].X, myuLine.Points[linePointCount].Y);
					patternPath.Nodes.Add(patternNode);
				}
			}

			// Control points must be set before notch placement, because the length walk below
			// reads NextControl and PrevControl.
			patternPath.SetNodeControlPoint();


			// Only the first point of the source line is used as the anchor, since the outer loop
			// breaks after it. The inner bound recounts the non-notch nodes on every pass.
			if (isOutLine)
			{
				//ListPatternNotch 데이터
				foreach (var myuNotch in myuLine.Points)
				{
					for (int pathCount = 0; pathCount < patternPath.Nodes.Where(delegate (PatternNode patternNode) { return (patternNode.IsNotch == false); }).Count(); pathCount += 1)
					{
						if (myuNotch.Location == patternPath.Nodes[pathCount].Location)
						{
							// For a six-point line, each notch is inserted directly after the
							// matched node. Every insert goes to the same index, so the notches
							// end up in reverse list order.
							if(myuLine.Points.Count == 6)
							{
								foreach (var notch in patternPath.Notches)
								{
									PatternNode node = new PatternNode();

									node.IsNotch = true;
									node.Location = notch.Location;

									patternPath.Nodes.Insert(pathCount + 1, node);
								}
							}
							else
							{
								// For other lines, each notch walks forward from the matched node
								// and is inserted just before the first existing notch node it
								// reaches.
								foreach (var notch in ListPatternNotch)
								{
									double pathLength = 0.0;
									double pointLength = 0.0;

									for (int count = pathCount; count < patternPath.Nodes.Count; count += 1)//point 값을 예제와 같이 비교함.
									{
										if (patternPath.Nodes[count].IsNotch == false)//노치가 없는 상태에서 
										{
											if (pathLength < pointLength)
											{
												for (int count2 = count + 1; count2 < patternPath.Nodes.Count; count2 += 1)
												{
													if (patternPath.Nodes[count2].IsNotch == false)
													{
														// Segment length is measured as a cubic Bezier from
														// one node, through its next control and the
														// following non-notch node's previous control, to
														// that node. The value 10.0 is passed to GeoMath as
														// given.
														var pointCountLength = GeoMath.BezierCurveLength(new Curve(patternPath.Nodes[count].Location, patternPath.Nodes[count].Location + patternPath.Nodes[count].NextControl, patternPath.Nodes[count2].Location + patternPath.Nodes[count2].PrevControl, patternPath.Nodes[count2].Location).Points, 10.0);

														pathLength += pointCountLength;
														break;
													}
												}
											}
										}
										else//노치가 있는 곳에 값을 넣음.
										{
											PatternNode node = new PatternNode();

											node.Location = notch.Location;
											node.IsSmooth = true;
											node.IsNotch = true;

											patternPath.Nodes.Insert(count, node);
											break;
										}
									}
								}
							}
						}
					}
					break;
				}
			}

			return patternPath;
		}

		private static double GetRadiusPoint(Point ptC, Point ptCenter)
		{
			// Euclidean distance between the two points, so (0,0) to (3,4) gives 5.
			return (ptC - ptCenter).Length;
		}

		/// <summary>
		/// 선물 관련 수정(시접선)
		/// </summary>
		/// <param name="myuSewLines">수정하고자 하는 myuSewLines</param>
		/// <param name="myuLines">레퍼런스가 되는  Lines</param>
		/// <returns></returns>
		public static PatternPath ReadOutLinePath(MyuSewLines myuSewLines, ObservableCollection<MyuLine> myuLines, ObservableCollection<MyuNotch> myuNotches)
		{
			// All sew lines of the set are appended into one path in order, so node indices in
			// later notch placement refer to the whole path built so far. For each sew line,
			// notches whose RefId matches its source line go into Notches and removeNotch. They
			// are placed as notch nodes once that sew line's points have been appended.
			PatternPath patternPath = new PatternPath();

			//Notch가 있으면 가져옴.
			for (int sewIndex = 0; sewIndex < myuSewLines.SewLines.Count; sewIndex += 1)
			{
				List<MyuNotch> removeNotch = new List<MyuNotch>();

				bool isLineNoth = false;
				//ListPatternNotch 데이터
				for (int lineIndex = 0; lineIndex < myuLines.Count; lineIndex += 1)
				{
					// Notches are taken only when a notch list is given and a line with the sew
					// line's source Id exists. If several lines share that Id, the notches are
					// added once per matching line.
					if (myuLines[lineIndex].Id == myuSewLines.SewLines[sewIndex].SrcId && myuNotches != null)
					{
						foreach (var notch in myuNotches)
						{
							if (notch.RefId == myuSewLines.SewLines[sewIndex].SrcId)
							{
								patternPath.Notches.Add(GetNotch(myuLines[lineIndex], notch));

								removeNotch.Add(notch);

								isLineNoth = true;
							}
						}
					}
				}
				//노치 데이터

				MyuSewLine mysewline = myuSewLines.SewLines[sewIndex];

				//SewLines 데이터
				for (int sewLineCount = 0; sewLineCount < mysewline.Lines.Count; sewLineCount += 1)
				{
					for (int sewLineCount2 = 0; sewLineCount2 < mysewline.Lines[sewLineCount].Points.Count; sewLineCount2 += 1)
					{
						PatternNode patternNode = new PatternNode();

						if (mysewline.Lines[sewLineCount].Points[sewLineCount2].Type == (int)MyuSeam.PointType.SmoothedNode)
							patternNode.IsSmooth = true;
						else if (mysewline.Lines[sewLineCount].Points[sewLineCount2].Type == (int)MyuSeam.PointType.ControlPoint)
							continue;

						// Control points are skipped; smoothed points are flagged, and other
						// points become plain nodes.
						patternNode.Location = new Point(mysewline.Lines[sewLineCount].Points[sewLineCount2].X, myuSewLines.SewLines[sewIndex].Lines[sewLineCount].Points[sewLineCount2].Y);
						patternPath.Nodes.Add(patternNode);
					}
				}

				// Placement starts from the node that matches the first point of the sew line's
				// first line; the outer loop always stops after that first point.
				if (isLineNoth == true)
				{
					//reverse true ver
					if (mysewline.Reverse == true)
					{
						// Reversed sew lines are searched from the end of the path backward, so
						// the last matching node is used.
						foreach (var linePoint in mysewline.Lines[0].Points)
						{
							for (int nodeCount = patternPath.Nodes.Count() - 1; nodeCount >= 0; nodeCount -= 1)
							{
								if (!(patternPath.Nodes[nodeCount].IsNotch == true) && linePoint.Location == patternPath.Nodes[nodeCount].Location)
								{
									// For a six-point first line, the first collected notch is
									// inserted after the matching node.
									if (mysewline.Lines[0].Points.Count == 6)
									{
										PatternNode patternNode = new PatternNode();
										patternNode.IsNotch = true;
										patternNode.Location = removeNotch.First().Location;

										patternPath.Nodes.Insert(nodeCount + 1, patternNode);
										nodeCount -= 1;
									}
									else
									{
										var insertCount = 1;
										// Notches are placed in increasing LengthFromStart order,
										// walking from the end of the path back toward the matched
										// node.
										foreach (var removeNotches in removeNotch.OrderBy(o => o.LengthFromStart))
										{
											double tempLength = 0.0;

											for (int pcount = patternPath.Nodes.Count() - 1; pcount >= nodeCount; pcount -= 1)
											{
												if (!(patternPath.Nodes[pcount].IsNotch == true))
												{
													var pointCountLength = 0.0;

													// A notch at length zero is appended at the end of
													// the path.
													if (removeNotches.LengthFromStart == 0.0)
													{
														patternPath.Nodes.Add(new PatternNode()
														{
															Location = removeNotches.Location,
															IsSmooth = true,
															IsNotch = true,
														});
														break;
													}
													else if (tempLength < removeNotches.LengthFromStart)
													{
														if (nodeCount == pcount - 1)
														{
															patternPath.Nodes.Insert(pcount, new PatternNode()
															{
																Location = removeNotches.Location,
																IsSmooth = true,
																IsNotch = true,
															});
															break;
														}
														else
														{
															for(int counti = pcount - 1; counti > 0; counti -= 1)
															{
																if(patternPath.Nodes[counti].IsNotch == false)
																{
																	pointCountLength = GeoMath.BezierCurveLength(new Curve(patternPath.Nodes[pcount].Location, patternPath.Nodes[pcount].Location + patternPath.Nodes[pcount].NextControl, patternPath.Nodes[counti].Location + patternPath.Nodes[counti].PrevControl, patternPath.Nodes[counti].Location).Points, 10.0);

																	tempLength += pointCountLength;
																	break;
																}
															}
														}
													}
													else
													{
														// Once the accumulated length reaches
														// LengthFromStart, the notch goes one slot after the
														// current node.
														patternPath.Nodes.Insert(pcount + insertCount, new PatternNode()
														{
															Location = removeNotches.Location,
															IsSmooth = true,
															IsNotch = true,
														});
														break;
													}
												}
											}
										}
										break;//for문 빠져나감
									}
								}
							}
							break;
						}
					}
					else//reverse false ver
					{
						foreach (var linePoint in mysewline.Lines[0].Points)
						{
							// In the forward direction, the first node matching the anchor point
							// is used.
							for (int nodeCount = 0; nodeCount < patternPath.Nodes.Count(); nodeCount += 1)
							{
								if (!(patternPath.Nodes[nodeCount].IsNotch == true) && linePoint.Location == patternPath.Nodes[nodeCount].Location)
								{
									if (mysewline.Lines[0].Points.Count == 6)
									{
										PatternNode patternNode = new PatternNode();
										patternNode.IsNotch = true;
										patternNode.Location = removeNotch.First().Location;

										patternPath.Nodes.Insert(nodeCount + 1, patternNode);
									}
									else
									{
										foreach (var removeNotches in removeNotch.OrderBy(o => o.LengthFromStart))
										{
											double tempLength = 0.0;

											// Notch type 6 is measured from the sew line named by
											// ExtendRefId. If that sew line comes earlier in the
											// set, the notch goes right after the anchor node; if
											// it comes later, the notch is walked forward by
											// SpanLen. If it is this same sew line, or no sew line
											// has that Id, nothing is inserted.
											if (removeNotches.NotchType == 6)//Extend Notch
											{
												for (int i = 0; i < myuSewLines.SewLines.Count; i += 1)
												{
													if (removeNotches.ExtendRefId == myuSewLines.SewLines[i].SrcId)
													{
														if (i < sewIndex)
														{
															patternPath.Nodes.Insert(nodeCount + 1, new PatternNode()
															{
																Location = removeNotches.Location,
																IsSmooth = true,
																IsNotch = true,
															});
															break;
														}
														else if (i > sewIndex)//현재 SewLine의 index가 찾으려는 Sewline이 index보다 크면
														{
															for (int count = nodeCount; count < patternPath.Nodes.Count; count += 1)
															{
																if (patternPath.Nodes[count].IsNotch == false)
																{
																	var pointCountLength = 0.0;

																	if (removeNotches.SpanLen == 0.0)
																	{
																		patternPath.Nodes.Insert(count, new PatternNode()
																		{
																			Location = removeNotches.Location,
																			IsSmooth = true,
																			IsNotch = true,
																		});
																		// Inserting before the anchor moves the anchor one
																		// index on, so nodeCount is advanced to keep
																		// pointing at it.
																		nodeCount += 1;
																		break;
																	}
																	else if (tempLength < removeNotches.SpanLen)
																	{
																		if (count == patternPath.Nodes.Count - 1)
																		{
																			patternPath.Nodes.Insert(count, new PatternNode()
																			{
																				Location = removeNotches.Location,
																				IsSmooth = true,
																				IsNotch = true,
																			});
																			break;
																		}
																		else
																		{
																			for (int count2 = count + 1; count2 < patternPath.Nodes.Count; count2 += 1)
																			{
																				if (patternPath.Nodes[count2].IsNotch == false)
																				{
																					pointCountLength = GeoMath.BezierCurveLength(new Curve(patternPath.Nodes[count].Location, patternPath.Nodes[count].Location + patternPath.Nodes[count].NextControl, patternPath.Nodes[count2].Location + patternPath.Nodes[count2].PrevControl, patternPath.Nodes[count2].Location).Points, 10.0);

																					tempLength += pointCountLength;
																					break;
																				}
																			}
																		}


																	}
																	else
																	{
																		patternPath.Nodes.Insert(count, new PatternNode()
																		{
																			Location = removeNotches.Location,
																			IsSmooth = true,
																			IsNotch = true,
																		});
																		break;
																	}
																}
															}
														}
													}
												}
											}
											else
											{
												// Other notches are walked forward by
												// LengthFromStart and inserted before the first node
												// whose accumulated length reaches that value. With
												// segments of 4 and 6 after the anchor and
												// LengthFromStart 7, the sums are 4 and then 10, so
												// the notch goes before the third node. The location
												// comes from the notch, so only its index is
												// approximate.
												for (int count = nodeCount; count < patternPath.Nodes.Count; count += 1)
												{
													if (patternPath.Nodes[count].IsNotch == false)
													{
														double pointCountLength = 0.0;

														if (removeNotches.LengthFromStart == 0.0)
														{
															patternPath.Nodes.Insert(count, new PatternNode()
															{
																Location = removeNotches.Location,
																IsSmooth = true,
																IsNotch = true,
															});
															nodeCount += 1;
															break;
														}
														else if (tempLength < removeNotches.LengthFromStart)//노치와 비교했을때 현재 patternPath의 노드값이 작으면
														{
															// On the last node, the notch is inserted before
															// that node rather than after it.
															if (count == patternPath.Nodes.Count - 1)
															{
																patternPath.Nodes.Insert(count, new PatternNode()
																{
																	Location = removeNotches.Location,
																	IsSmooth = true,
																	IsNotch = true,
																});
																break;
															}
															else
															{
																for (int count2 = count + 1; count2 < patternPath.Nodes.Count; count2 += 1)
																{
																	if (patternPath.Nodes[count2].IsNotch == false)
																	{
																		pointCountLength = GeoMath.BezierCurveLength(new Curve(patternPath.Nodes[count].Location, patternPath.Nodes[count].Location + patternPath.Nodes[count].NextControl, patternPath.Nodes[count2].Location + patternPath.Nodes[count2].PrevControl, patternPath.Nodes[count2].Location).Points, 10.0);

																		tempLength += pointCountLength;
																		break;
																	}
																}
															}
														}
														else
														{
															patternPath.Nodes.Insert(count, new PatternNode()
															{
																Location = removeNotches.Location,
																IsSmooth = true,
																IsNotch = true,
															});
															break;
														}
													}
												}
											}

										}
										break;//for문 빠져나감
									}
								}
							}
							break;
						}
					}
				}
			}
			return patternPath;
		}

		/// <summary>
		/// 해당 라인 포인트가 노치포인트인지 파악.
		/// </summary>
		/// <param name="myuLintPoint">myuPoint를 가지고 있는 Line의 Point값</param>
		/// <param name="nodePoint">patternPath의 Point 값</param>
		/// <returns></returns>
		public static bool isNotchPoint(Point myuLintPoint, Point nodePoint, double epsilon = 0.0005)
		{
			// Tests each axis separately against epsilon, which gives a square tolerance. At
			// 0.0005, offsets (0.0004, 0.0004) pass and (0.0006, 0) do not.
			var calDistanceX = myuLintPoint.X - nodePoint.X;
			var calDistanceY = myuLintPoint.Y - nodePoint.Y;

			double absX = Math.Abs(calDistanceX);

			if (absX < epsilon)
			{
				if (Math.Abs(calDistanceY) < epsilon)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// 해당 Line에 있는 Notch 가져옴
		/// </summary>
		/// <param name="line"></param>
		/// <param name="notch"></param>
		/// <returns></returns>
		public static PatternNotch GetNotch(MyuLine line, MyuNotch notch)
		{
			// The angle comes from the direction between the notch shape's first point and the
			// first end point. The length is the distance from that shape point to the notch
			// position.
			PatternNotch patternNotch = new PatternNotch();

			Point myuPoint1 = new Point();

			// When several shapes are lines, the last one wins; when none is, the start stays at
			// (0,0).
			foreach (var shape in notch.Shapes)
			{
				if (shape is MyuLine)
				{
					MyuLine myuLine = shape as MyuLine;
					myuPoint1 = new Point(myuLine.Points[0].X, myuLine.Points[0].Y);
				}
			}

			Point myuPoint2 = notch.Endpnts[0];//앤드포인트의 첫 좌표
			myuPoint2 = new Point(myuPoint2.X, notch.Endpnts[0].Y);

			Vector myuV1 = myuPoint2 - myuPoint1;

			double fixLen = GetRadiusPoint(new Point(notch.X, notch.Y), myuPoint1);

			Vector v3 = new Vector(1.0, 0.0);

			// AngleBetween gives signed degrees from the +X axis, and adding 180 reverses the
			// direction, so a shape pointing along +X gives 180.
			var degree = Vector.AngleBetween(v3, myuV1);

			patternNotch.Angle = degree + 180.0;
			patternNotch.Length = fixLen;
			patternNotch.Location = new Point(notch.X, notch.Y);

			return patternNotch;
		}

		/// <summary>
		/// 시접을 위한 LineGetNotch
		/// </summary>
		/// <param name="line"></param>
		/// <param name="fixLen"></param>
		/// <returns></returns>
		public static PatternNotch GetNotch(MyuLine line, double fixLen, bool isSeamNotch)
		{
			// Seam variant: the angle is the direction of the line's first segment with no
			// reversal, the location is the line's first point, and the length is used as given.
			PatternNotch patternNotch = new PatternNotch();

			Point myuPoint1 = new Point(line.Points[0].X, line.Points[0].Y);
			Point myuPoint2 = new Point(line.Points[1].X, line.Points[1].Y);

			Vector v3 = new Vector(1.0, 0.0);

			Vector baseDir = myuPoint2 - myuPoint1;

			double fixLen2 = fixLen;
			double degree = Vector.AngleBetween(v3, baseDir);

			patternNotch.Angle = degree;
			patternNotch.Length = fixLen2;
			patternNotch.Location = new Point(myuPoint1.X, myuPoint1.Y);
			patternNotch.isSeamNotch = isSeamNotch;

			return patternNotch;
		}

		/// <summary>
		/// 텍스트 회전하는 각도 가져옴
		/// </summary>
		/// <param name="myuText"></param>
		/// <returns></returns>
		public static double GetRotate(MyuText myuText)
		{
			// Rotation is the signed angle in degrees from +X to the vector running from (X,Y) to
			// (X1,Y1); for example, (0,0) to (0,10) gives 90.
			var fixX = myuText.X;
			var fixY = myuText.Y;

			Point myuPoint1 = new Point(fixX, fixY);
			Point myuPoint2 = new Point(myuText.X1, myuText.Y1);

			Vector myuV1 = myuPoint2 - myuPoint1;

			Vector v3 = new Vector(1.0, 0.0);

			return Vector.AngleBetween(v3, myuV1);
		}

		#endregion
	}
}
