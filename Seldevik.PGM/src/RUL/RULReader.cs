/*
 * Parses grade-rule text through a StreamReader subclass. ReadModelCR reads "key: value" lines up
 * to a HEADER: line. It stores the header fields on an RULModel and turns each RULE line into an
 * RULRule whose DX/DY pairs are matched to the listed sizes. Read then resets a PatternDesign's
 * sizes from that model and rebuilds its pieces as one copy of each master-size piece per size.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Media.Media3D;
using Seldevik.PGM.Extensibility;
using Seldevik.PGM.Models;

namespace Seldevik.PGM.RUL
{
	/// <summary>
	/// Reads an RUL file.
	/// </summary>
	public class RULReader : StreamReader
	{
		public RULReader(Stream stream, Encoding encoding) : base(stream, encoding)
		{
		}
		public RULReader(Stream stream) : base(stream)
		{
		}



		/// <summary>
		/// Stops at the first HEADER: line or at end of stream. Blank lines are skipped, and any
		/// other line without a colon throws FileFormatException.
		/// </summary>
		public RULModel ReadModelCR()
		{
			double sign = 1;

            RULModel model = new RULModel();
			while (!EndOfStream)
			{
				string line = ReadLine().Trim();
				if (string.IsNullOrWhiteSpace(line))
				{
					continue;
				}

				if (line == "HEADER:")
				{
					break;
				}

				var parts = line.Split(new[] { ':' }, 2);
				if (parts.Length != 2)
				{
					throw new System.IO.FileFormatException();
				}
				string title = parts[0];
				string data = parts[1].Trim();

				// Keys are matched with spaces removed and upper-cased, so "Size List" and
				// "SIZELIST" match; unknown keys are ignored.
				switch (title.Replace(" ", "").ToUpper())
				{
					case "AAMAVERSION":
						model.AAMAVersion = data;
						break;
					case "AUTHOR":
						model.Author = data;
						break;
					case "PRODUCT":
						model.Product = data;
						break;
					case "VERSION":
						model.Version = data;
						break;
					case "CREATIONDATE":
						model.CreationDate = data;
						break;
					case "CREATIONTIME":
						model.CreationTime = data;
						break;
					case "UNITS":
						model.Units = data;
						if (data.ToUpper() == "IN") sign = 1;
						break;
					case "GRADERULETABLE":
						model.GradeRuleTable = data;
						break;
					case "NUMBEROFSIZES":
						model.NumberOfSizes = data;
						break;
					case "SIZELIST":
						model.SizeList = data;
						break;
					case "SAMPLESIZE":
						model.SampleSize = data;
						break;
					case "RULE":
						{
							// Example: data "A B 1 2 3 4" gives name "A:B" and detail ":1:2:3:4",
							// which yields deltas (1,2) and (3,4) for the first two listed sizes.
							var nameType = SplitNameType(data);

							RULRule rule = new RULRule();
							rule.Name = nameType[0];
							// Sizes come from the SIZE LIST value already stored, so that line
							// must precede RULE lines; pairs take sizes in list order.
							var sizes = model.SizeList.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
							int sizeIndex = 0;

							if (!string.IsNullOrWhiteSpace(nameType[1]))
							{
								var details = nameType[1].Split(new[] { ':', ' ' }, StringSplitOptions.RemoveEmptyEntries);
								for (var i = 0; i < details.Length; i += 2) // every 2 pieces is a new size
								{
									RULDelta delta = new RULDelta()
									{
										DX = Convert.ToDouble(details[i], CultureInfo.InvariantCulture) * sign,
										DY = Convert.ToDouble(details[i + 1], CultureInfo.InvariantCulture) * sign,
										size = sizes[sizeIndex]
									};

									rule.Deltas.Add(delta);
									sizeIndex++;
								}
							}

							model.Rules.Add(rule);
							break;
						}
					default:
						break;
				}

			}//end while

			model.UpdateSizes();
            return model;
		}

        /// <summary>
        /// Splits the rule line into a Name (F11) and Type (GRAINLINE) pair. 
        /// 
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
		private string[] SplitNameType(string text)
		{
			// Joins the first two words with a colon as the name and prefixes each later word with
			// a colon as the type; with exactly two words type stays null, and fewer than two
			// throws.
			string[] names = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

			string name = names[0] + ":" + names[1];

			string type = null;
			for (int i = 2; i < names.Count(); i++)
			{
				type = type + ":" + names[i];
			}

			var retVal = new string[] { name, type };

			return retVal;
		}


        /// <summary>
        /// This method reads lines until it finds one with the specified text,
        ///  and returns null if it hasn't found one before the EOF. 
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
		private string ReadUntilText(string text)
		{
			// Scans to the first line starting with text and throws FileFormatException if the
			// stream ends first. It returns the trimmed part after the colon, or throws unless the
			// line splits into exactly two parts.
			string line;
			bool contains;
			do
			{
				line = ReadLine();
				contains = line.StartsWith(text);
			}
			while (!this.EndOfStream && !contains);

			if(!contains)
			{
				throw new System.IO.FileFormatException("Reached end of file without finding line.");
			}

			var parts = line.Split(new char[] { ':' });

			if(parts.Length != 2)
			{
				throw new System.IO.FileFormatException("Not a valid format for this line, should contain a single ':'.");
			}

			return parts[1].Trim();
		}

		public PatternDesign Read(PatternDesign design, RULModel rulModel)
		{
			design.Sizes.Clear();

			var sizes = rulModel.SizeList.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < sizes.Length; i++)
			{
				design.Sizes.Add(sizes[i]);
			}

			// ToList captures the master-size pieces before Pieces is cleared; a deferred query
			// would find nothing afterwards. Example: two master pieces and three sizes give six
			// pieces, grouped by master piece.
			List<PatternPiece> masterPieces = design.Pieces.Where(p => p.Size == design.MasterSize).ToList();
			design.Pieces.Clear();

			foreach (var masterPiece in masterPieces)
			{
				for (int i = 0; i < design.Sizes.Count; i++)
				{
					PatternPiece piece = new PatternPiece();
					piece = masterPiece.Copy(design, masterPiece);
					piece.Size = design.Sizes[i];
					design.Pieces.Add(piece);
				}
			}

			return design;
		}

    }

}
