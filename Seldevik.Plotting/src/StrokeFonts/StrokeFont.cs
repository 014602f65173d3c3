/*
 * Lays out text as vector geometry built from stroke-font glyphs, and maintains the SQLite table
 * those glyphs are stored in. A constructor or BuildGeometry hands the text to
 * FontCache.MakeStrokeTextsFromDB. GetGeometry then walks the text, looks each character up in
 * FontCache.StrokeTexts through GetPathGeometry, and places scaled and skewed copies line by line.
 * It records the overall bounds on the shared PlottingText, which FreezeTexts reads to shift each
 * line for alignment, so the bounds must be stored first. Create, DeleteAll, ReadAll,
 * UpdateGeometryData and Insert each open their own connection to the file named by FileName.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Community.CsharpSqlite.SQLiteClient;

namespace Seldevik.Plotting.StrokeFonts
{
	/// <summary>
	/// Every distance in GetGeometry is a multiple of Height, so Pitch and PitchRow act as factors
	/// of the character size rather than absolute lengths.
	/// </summary>
	public class StrokeFont
	{
		//フォント名リスト
		public ObservableCollection<string> FontList =>
			_FontList ?? (_FontList = new ObservableCollection<string>());

		//文字修飾クラス
		private PlottingText _plottingText = new PlottingText();

		/// <summary>
		/// Backing store for FontList, created on the first read of the property; the constructors
		/// append font names to it, and a copy of its contents goes to FontCache whenever glyphs
		/// are loaded.
		/// </summary>
		private ObservableCollection<string> _FontList;

		//名称
		private string _fileName;

		//文字列情報
		private string _text;

		//文字サイズ情報
		private double _height = 1.0;

		//ピッチ情報
		private double _pitch = 1.0;

		//行ピッチ情報
		private double _pitchRow = 1.0;

		//座標情報
		private Point _location;

		//斜体角度
		private double _slantAngle;

		//文字表示方向情報
		private bool _isVertical;

		//左右の文字揃え
		private double _hOrigin = 1.0;

		//上下の文字揃え
		private double _vOrigin = 1.0;

		/// <summary>
		/// 線描文字クラスのコンストラクタ
		/// </summary>
		/// <param name="fileName"></param>
		public StrokeFont(string fileName)
		{
			FileName = fileName;
			// The font names are read from the database file itself; this constructor loads no
			// text into the glyph cache.
			FontList.AddRange(PlotFont.GetFontNames(fileName));
		}

		public void Update()
		{
		}

		/// <summary>
		/// 線描文字クラスのコンストラクタ
		/// </summary>
		/// <param name="text"></param>
		/// <param name="location"></param>
		/// <param name="pitch"></param>
		public StrokeFont(string fileName, string text, double height, double pitch, double pitchLow, Point location, double slantAngle,
			bool isVertical, int hOrigin, int vOrigin, List<string> fontList)
		{
			// Stores the layout settings and then fills the glyph cache for the text at once, so
			// GetGeometry can run without BuildGeometry; pitchLow becomes the row pitch and the
			// int origins widen to double.
			FileName = fileName;
			Text = text;
			Location = location;
			Height = height;
			Pitch = pitch;
			PitchRow = pitchLow;
			SlantAngle = slantAngle;
			IsVertical = isVertical;
			HOgigin = hOrigin;
			VOrigin = vOrigin;
			FontList.AddRange(fontList);

			//テキスト情報から、文字情報を取得し
			FontCache.MakeStrokeTextsFromDB(FileName, text, IsVertical, FontList.ToList());
		}

		/// <summary>
		/// 線描文字クラスのコンストラクタ
		/// </summary> 
		/// <param name="fileName"></param>
		/// <param name="plottingText"></param>
		/// <param name="fontList"></param>
		public StrokeFont(string fileName, PlottingText plottingText, List<string> fontList)
		{
			// Copies the layout values from plottingText and keeps the object itself, so the
			// GeometryBounds that GetGeometry stores later are visible to the caller through that
			// same instance.
			FileName = fileName;
			Text = plottingText.Text;
			Location = plottingText.Location;
			Height = plottingText.Height;
			Pitch = plottingText.Pitch;
			PitchRow = plottingText.PitchLow;
			SlantAngle = plottingText.SlantAngle;
			IsVertical = plottingText.IsVertical;
			HOgigin = plottingText.HOrigin;
			VOrigin = plottingText.VOrigin;
			_plottingText = plottingText;
			FontList.AddRange(fontList);

			//テキスト情報から、文字情報を取得し
			FontCache.MakeStrokeTextsFromDB(FileName, _text, IsVertical, FontList.ToList());
		}

		//データベースファイル名
		public string FileName
		{
			get => _fileName;
			// Set only by the constructors.
			private set => _fileName = value;
		}

		//文字列情報
		public string Text
		{
			get => _text;
			// Changed only by the constructors and BuildGeometry.
			private set => _text = value;
		}

		//文字サイズ情報
		public double Height
		{
			get => _height;
			// GetGeometry replaces zero or negative values with 1.0 and writes that back here.
			set => _height = value;
		}

		//ピッチ情報
		public double Pitch
		{
			get => _pitch;
			// Pen advance per character as a factor of Height: each glyph or blank moves by
			// Height*Pitch, rightward when horizontal and down in y when vertical; in vertical
			// text it is also the column spacing.
			set => _pitch = value;
		}

		//行ピッチ情報
		public double PitchRow
		{
			get => _pitchRow;
			// Line spacing factor for horizontal text only: each line break lowers y by
			// Height*PitchRow, while vertical columns use Pitch instead.
			set => _pitchRow = value;
		}

		//座標情報
		public Point Location
		{
			get => _location;
			set => _location = value;
		}

		//斜体角度
		public double SlantAngle
		{
			get => _slantAngle;
			// In degrees, applied as an X skew to each glyph, and left out wherever its cosine is
			// within 0.001 of zero.
			set => _slantAngle = value;
		}

		//文字表示方向情報
		public bool IsVertical
		{
			get => _isVertical;
			// Also filters the cache lookups, since glyphs are matched by orientation as well as
			// by character code.
			set => _isVertical = value;
		}

		//左右の文字揃え
		public double HOgigin
		{
			get => _hOrigin;
			// Read by FreezeTexts for horizontal text only: 2 centres each line, 3 right-aligns
			// it, and any other value leaves lines where they were laid out.
			set => _hOrigin = value;
		}

		//上下の文字揃え
		public double VOrigin
		{
			get => _vOrigin;
			// Read by FreezeTexts for vertical text only: 2 centres each column, 1 aligns it to
			// the bottom, and other values leave it in place.
			set => _vOrigin = value;
		}

		/// <summary>
		/// 出力するジオメトリ情報を戻す
		/// </summary>
		/// <returns></returns>
		public Geometry BuildGeometry(string text)
		{
			//文字情報を設定
			Text = text;
			//テキスト情報から、文字情報を取得し
			FontCache.MakeStrokeTextsFromDB(FileName, text, IsVertical, FontList.ToList());

			// The cache has to be filled for the new text first, because GetPathGeometry only
			// reads what is already cached.
			var g = GetGeometry();

			return g;
		}

		/// <summary>
		/// 出力するジオメトリ情報を戻す
		/// </summary>
		/// <returns></returns>
		public Geometry GetGeometry()
		{
			// x,y is the pen position; p2 tracks the far corner of the whole text (largest x and
			// smallest y when horizontal, smallest x and y when vertical), and start and p1 bound
			// the current line.
			List<PlottingTextLine> lines;

			double x, y;
			//左下
			var p2 = new Point(Location.X, Location.Y);
			PathGeometry text;

			//文字サイズ情報が０以下の場合は既定値を使用する
			if (Height <= 0.0)
			{
				// Written back to the property, so the default also holds for later calls.
				Height = 1.0;
			}

			//1行分の文字情報
			var text_line = new PlottingTextLine();

			lines = new List<PlottingTextLine>();
			//文字列切り出し
			x = Location.X;
			y = Location.Y;
			//行の開始位置
			var start = new Point(x, y + Height*Pitch);
			//行の終点位置
			var p1 = new Point(p2.X, p2.Y);

			// Worked example, horizontal: with Height 2, Pitch 1.5, Location (0,0) and text "AB",
			// each step is 3, leaving x at 6 and p2 at (6,0); the overall bounds then run from
			// (0,3) to (6,0), width 6 and height 3.
			for (int i = 0; i < Text.Length; i++)
			{
				char ch = Text[i];
				//ライン区切り文字
				if (ch.Equals('\r'))
				{
					//ラインの文字範囲
					p1 = new Point(x, y);
					if (IsVertical)
					{
						p1 = new Point(x + Height*Pitch, y + Height*Pitch);
					}

					//1行の領域を格納
					text_line.Bounds = new Rect(start, p1);
					// '\r' closes the current line, whose rect runs from start to the pen
					// position, offset by Height*Pitch on both axes in vertical text.
					lines.Add(text_line);
					//1行を初期化
					text_line = new PlottingTextLine();

					//ラインの開始座標
					if (IsVertical)
					{
						// A new column starts one step to the left and back at the top, and p2.X
						// follows the leftmost column.
						x = x - Height*Pitch;
						y = Location.Y;

						if (p2.X > x)
						{
							p2.X = x;
						}
					}
					else
					{
						// Example: Height 2 and PitchRow 2 move the next row from y 0 to y -4, and
						// p2.Y drops to -4.
						y = y - Height*PitchRow;
						x = Location.X;

						if (p2.Y > y)
						{
							p2.Y = y;
						}
					}

					//次の行の開始位置
					start = new Point(x, y + Height*Pitch);
					//次の行の終点位置（先取り）
					p1 = new Point(x + Height*Pitch, y);
					continue;
				}

				//空白文字とタブ文字の処理
				if (ch.Equals(' ') || ch.Equals('\t') || ch.Equals('\u3000'))
				{
					//文字列の座標出力
					if (IsVertical)
					{
						// Blanks advance the pen like a glyph but add no geometry, so trailing
						// blanks still widen the overall bounds.
						y = y - Height*Pitch;

						if (p2.Y > y)
						{
							p2.Y = y;
						}
					}
					else
					{
						x = x + Height*Pitch;

						if (p2.X < x)
						{
							p2.X = x;
						}
					}
					continue;
				}

				//改行文字は出力しない
				if (ch.Equals('\n'))
				{
					// '\n' is dropped, so "\r\n" counts as one break and a lone '\n' breaks
					// nothing.
					continue;
				}

				// A cached glyph whose bounds are empty is skipped without advancing the pen;
				// characters missing from the cache come back as a fallback stroke that is drawn
				// and advances it.
				var glyph = GetPathGeometry(ch);
				if (!glyph.Bounds.IsEmpty)
				{
					var f = new Point(x, y);
					var m = new TransformGroup();
					// The transforms apply in order: scale by Height*10, then skew, then move to
					// the pen position, so the skew is about the glyph's own origin and the offset
					// is not scaled.
					m.Children.Add(new ScaleTransform(Height*10, Height*10));
					// Near 90 or 270 degrees the cosine is about zero and the skew's tangent grows
					// without bound, so no skew is added there.
					if (Math.Abs(Math.Cos(SlantAngle*(Math.PI/180))) > 0.001)
					{
						m.Children.Add(new SkewTransform(SlantAngle, 0));
					}
					m.Children.Add(new TranslateTransform(f.X, f.Y));
					// The cached glyph is cloned before its Transform is set, leaving the entry in
					// FontCache untouched for later lookups.
					if (glyph.IsFrozen)
					{
						var clone = glyph.Clone();
						clone.Transform = m;
						text_line.TextGeometry.Children.Add(clone);
					}
					else
					{
						var copy = glyph.Clone();
						copy.Transform = m;
						text_line.TextGeometry.Children.Add(copy);
					}
					//文字列の座標出力
					if (IsVertical)
					{
						y = y - Height*Pitch;

						if (p2.Y > y)
						{
							p2.Y = y;
						}
					}
					else
					{
						x = x + Height*Pitch;

						if (p2.X < x)
						{
							p2.X = x;
						}
					}
				}
			}

			//文字列全体の範囲
			var origin = new Point(Location.X, Location.Y + Height*Pitch);

			// For vertical text the overall rect is shifted right by Height and, when p2.X lands
			// on that same x, one step further left; the last column gets the same widened rect as
			// at a break.
			if (IsVertical)
			{
				origin.X += Height;

				if (p2.X == origin.X)
				{
					p2.X -= Height*Pitch;
				}

				p1 = new Point(x + Height*Pitch, y + Height*Pitch);
			}
			else
			{
				p1 = new Point(x, y);
			}

			//最終値を格納
			_plottingText.GeometryBounds = new Rect(origin, p2);
			//最終行を格納
			text_line.Bounds = new Rect(start, p1);
			lines.Add(text_line);

			FreezeTexts(lines);
			//出力用のジオメトリを生成
			text = new PathGeometry();

			// Each line's geometry, with any alignment transform, is merged into one PathGeometry;
			// an empty text yields a single empty line.
			foreach (PlottingTextLine pTextLine in lines)
			{
				//文字ジオメトリを出力用ジオメトリに加える
				text.AddGeometry(pTextLine.TextGeometry);
			}

			return text;
		}

		/// <summary>
		/// Each shift wraps the line's current Transform in a TransformGroup followed by a
		/// TranslateTransform, so the existing placement stays and the move is applied on top.
		/// </summary>
		private void FreezeTexts(List<PlottingTextLine> lines)
		{
			if (!IsVertical)
			{
				//中央揃えの処理
				if (HOgigin == 2)
				{
					double mm = _plottingText.GeometryBounds.Width/2;
					foreach (PlottingTextLine l in lines)
					{
						var moveFunc =
							new TransformGroup();
						moveFunc.Children.Add(l.TextGeometry.Transform);
						moveFunc.Children.Add(
							new TranslateTransform(mm - l.Bounds.Width/2, 0));
						l.TextGeometry.Transform = moveFunc;
					}
				}
					//右揃えの処理
				else if (HOgigin == 3)
				{
					double mm = _plottingText.GeometryBounds.Width;
					foreach (PlottingTextLine l in lines)
					{
						var moveFunc =
							new TransformGroup();
						moveFunc.Children.Add(l.TextGeometry.Transform);
						moveFunc.Children.Add(
							new TranslateTransform(mm - l.Bounds.Width, 0));
						l.TextGeometry.Transform = moveFunc;
					}
				}

				// Horizontal text stops here; VOrigin and the column shift below apply only to
				// vertical text.
				return;
			}

			//上下中央揃えの処理
			if (VOrigin == 2)
			{
				// The offsets are negative, moving each column up by half the gap between the
				// overall height and its own height, or by the whole gap for value 1.
				double mm = _plottingText.GeometryBounds.Height/2;
				foreach (PlottingTextLine l in lines)
				{
					var moveFunc =
						new TransformGroup();
					moveFunc.Children.Add(l.TextGeometry.Transform);
					moveFunc.Children.Add(
						new TranslateTransform(0, -mm + l.Bounds.Height/2));
					l.TextGeometry.Transform = moveFunc;
				}
			}
				//下揃えの処理
			else if (VOrigin == 1)
			{
				double mm = _plottingText.GeometryBounds.Height;
				foreach (PlottingTextLine l in lines)
				{
					var moveFunc =
						new TransformGroup();
					moveFunc.Children.Add(l.TextGeometry.Transform);
					moveFunc.Children.Add(
						new TranslateTransform(0, -mm + l.Bounds.Height));
					l.TextGeometry.Transform = moveFunc;
				}
			}

			//縦書きの行位置の調整
			foreach (PlottingTextLine l in lines)
			{
				// Runs for every vertical layout whatever VOrigin is, moving all columns right by
				// the overall width less one step.
				var moveFunc =
					new TransformGroup();
				moveFunc.Children.Add(l.TextGeometry.Transform);
				moveFunc.Children.Add(
					new TranslateTransform(
						_plottingText.GeometryBounds.Width - Height*Pitch, 0));
				l.TextGeometry.Transform = moveFunc;
			}
		}

		/// <summary>
		/// 指定した文字のジオメトリ情報を戻す
		/// </summary>
		private Geometry GetPathGeometry(char ch)
		{
			// A single char is taken as its own UTF-16 value, so a surrogate half is looked up
			// under the same value FontCache stored for it.
			int utf32 = ch;
			//Fontのキャッシングデータから該当する文字を探すクエリー
			var result =
				from strokeChar in FontCache.StrokeTexts
				where
				strokeChar.IsVertical == IsVertical &&
				strokeChar.Utf32 == utf32
				select strokeChar.Geo;

			//クエリーの結果でジオメトリ情報が該当しない場合
			if (result.Count() == 0)
			{
				// With no entry for the character and orientation, a short stroke from the origin
				// is returned so the gap stays visible; when several entries match, the first in
				// cache order is used.
				const string blank = "M 0,0 L -5,5";
				return Geometry.Parse(blank);
			}
			//作成されたクエリーの返り値を返す
			return result.First();
		}

		/// <summary>
		///  ストロークフォントデータベースファイルを作成　
		/// </summary>
		public void Create()
		{
			// Any existing file is deleted first, so its glyph data is lost.
			if (File.Exists(FileName))
			{
				File.Delete(FileName);
			}

			using (var conn = new SqliteConnection())
			{
				string connString =
					string.Format("Version=3,URI=file:{0}", FileName);

				conn.ConnectionString = connString;
				conn.Open();

				using (IDbCommand cmd = conn.CreateCommand())
				{
					cmd.CommandText =
						"CREATE TABLE stroke_font(utf32 INTEGER, text TEXT, geo TEXT, memo TEXT, fontName TEXT)";

					cmd.ExecuteNonQuery();
					// The unique index on (fontName, text) lets the INSERT OR REPLACE in Insert
					// overwrite a character of the same font instead of adding a duplicate row.
					cmd.CommandText =
						"CREATE UNIQUE INDEX stroke_font_idx ON stroke_font(fontName, text)";

					cmd.ExecuteNonQuery();
				}

				conn.Close();
			}
		}

		/// <summary>
		/// ストロークフォントの全データを削除
		/// </summary>
		public void DeleteAll()
		{
			using (var conn = new SqliteConnection())
			{
				string connString =
					string.Format("Version=3,URI=file:{0}", FileName);

				conn.ConnectionString = connString;
				conn.Open();

				using (IDbCommand cmd = conn.CreateCommand())
				{
					// Empties the rows but keeps the table and index.
					cmd.CommandText = "DELETE FROM stroke_font";
					cmd.ExecuteNonQuery();
				}

				conn.Close();
			}
		}

		/// <summary>
		/// ストロークフォントの全データを取得する列挙子を戻す
		/// </summary>
		public IEnumerable<StrokeChar> ReadAll()
		{
			// As an iterator, this opens the connection only when enumeration begins and closes it
			// when enumeration ends or the enumerator is disposed.
			using (var conn = new SqliteConnection())
			{
				string connString =
					string.Format("Version=3,URI=file:{0}", FileName);

				conn.ConnectionString = connString;
				conn.Open();

				using (DbCommand cmd = conn.CreateCommand())
				{
					cmd.CommandText =
						"SELECT utf32, text, geo, memo, fontName from stroke_font";

					using (DbDataReader reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							// Columns are read by position, in the order of the SELECT list.
							yield return new StrokeChar
							{
								Utf32 = reader.GetInt32(0),
								Text = reader.GetString(1),
								Geometry = reader.GetString(2),
								Memo = reader.GetString(3),
								FontName = reader.GetString(4)
							};
						}

						reader.Close();
					}
				}

				conn.Close();
			}
		}

		/// <summary>
		///  線描文字データの更新
		/// </summary>
		public void UpdateGeometryData(StrokeChar ch)
		{
			using (var conn = new SqliteConnection())
			{
				string connString =
					string.Format("Version=3,URI=file:{0}", FileName);

				conn.ConnectionString = connString;
				conn.Open();
				using (SqliteTransaction transaction = (SqliteTransaction) conn.BeginTransaction())
				{
					// Only geo changes, on every row with the given code and font name, and
					// nothing is inserted when no row matches; SQLite compares column names
					// without regard to case, so FontName refers to fontName.
					using (var command = new SqliteCommand(
						"UPDATE stroke_font SET geo = @geo WHERE utf32 = @utf32 AND FontName = @FontName",
						conn, transaction))
					{
						var value1 = new SqliteParameter();
						var value2 = new SqliteParameter();
						var value3 = new SqliteParameter();
						command.Parameters.Add(value1);
						command.Parameters.Add(value2);
						command.Parameters.Add(value3);
						// The parameters carry no names and are filled in the order the
						// placeholders appear.
						value1.Value = ch.Geometry;
						value2.Value = ch.Utf32;
						value3.Value = ch.FontName;

						command.ExecuteNonQuery();
					}

					transaction.Commit();
				}

				conn.Close();
			}
		}

		/// <summary>
		/// ストロークフォントにレコードを一括挿入する
		/// </summary>
		/// <param name="chars">挿入するレコードの列挙子</param>
		public void Insert(IEnumerable<StrokeChar> chars)
		{
			using (var conn = new SqliteConnection())
			{
				string connString =
					string.Format("Version=3,URI=file:{0}", FileName);

				conn.ConnectionString = connString;
				conn.Open();
				// All rows go in under one transaction, and Commit is reached only after the whole
				// sequence has been written.
				using (SqliteTransaction transaction = (SqliteTransaction) conn.BeginTransaction())
				{
					using (var command = new SqliteCommand(
						"INSERT OR REPLACE INTO stroke_font(utf32, text, geo, memo, fontName) VALUES (@utf32, @text, @geo, @memo, @fontName)",
						conn, transaction))
					{
						var value1 = new SqliteParameter();
						var value2 = new SqliteParameter();
						var value3 = new SqliteParameter();
						var value4 = new SqliteParameter();
						var value5 = new SqliteParameter();
						command.Parameters.Add(value1);
						command.Parameters.Add(value2);
						command.Parameters.Add(value3);
						command.Parameters.Add(value4);
						command.Parameters.Add(value5);

						foreach (StrokeChar ch in chars)
						{
							// Records whose text starts with a control character are skipped.
							if (char.IsControl(ch.Text, 0))
							{
								continue;
							}

							// The same five parameters are reused for every row and reassigned in
							// placeholder order.
							value1.Value = ch.Utf32;
							value2.Value = ch.Text;
							value3.Value = ch.Geometry;
							value4.Value = ch.Memo;
							value5.Value = ch.FontName;

							command.ExecuteNonQuery();
						}
					}

					transaction.Commit();
				}


				conn.Close();
			}
		}
	}
}
