// Stand-in for the file part of the outside CAD library (WW.Cad), which no registry serves here.
// DxfWriter writes a model's header, blocks and the entities Babel's AutoCAD writer makes (texts,
// inserts, 2D polylines, splines) as ASCII DXF text; DxfReader reads such text back into a model
// (the entity kinds of Entities.cs; others are skipped). DWG is binary and is not read here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Cad.Model.Tables;
using WW.Math;

namespace WW.Cad.IO
{
	public static class DxfWriter
	{
		public static void Write(string fileName, DxfModel model)
		{
			using (StreamWriter writer = new StreamWriter(fileName, false))
			{
				Write(writer, model);
			}
		}

		private static void Write(TextWriter writer, DxfModel model)
		{
			// Only the HEADER, BLOCKS and ENTITIES sections are written. The library's writer also
			// writes a TABLES and an OBJECTS section and gives entities handles.
			Pair(writer, 0, "SECTION");
			Pair(writer, 2, "HEADER");
			Pair(writer, 9, "$ACADVER");
			Pair(writer, 1, "AC1021");
			Pair(writer, 9, "$INSUNITS");
			Pair(writer, 70, ((int)model.Header.InsUnits).ToString(CultureInfo.InvariantCulture));
			Pair(writer, 0, "ENDSEC");

			Pair(writer, 0, "SECTION");
			Pair(writer, 2, "BLOCKS");
			foreach (DxfBlock block in model.Blocks)
			{
				Pair(writer, 0, "BLOCK");
				Pair(writer, 8, "0");
				Pair(writer, 2, block.Name);
				Pair(writer, 70, "0");
				Point(writer, 10, new Point3D());
				Pair(writer, 3, block.Name);
				foreach (DxfEntity entity in block.Entities)
					WriteEntity(writer, entity);
				Pair(writer, 0, "ENDBLK");
				Pair(writer, 8, "0");
			}
			Pair(writer, 0, "ENDSEC");

			Pair(writer, 0, "SECTION");
			Pair(writer, 2, "ENTITIES");
			foreach (DxfEntity entity in model.Entities)
				WriteEntity(writer, entity);
			Pair(writer, 0, "ENDSEC");
			Pair(writer, 0, "EOF");
		}

		/// <summary>
		/// Any other entity type writes nothing and is dropped without a word. This covers lines,
		/// circles, MTEXT and light polylines.
		/// </summary>
		private static void WriteEntity(TextWriter w, DxfEntity entity)
		{
			if (entity is DxfText text)
			{
				Begin(w, "TEXT");
				Point(w, 10, text.AlignmentPoint1);
				Pair(w, 40, Number(text.Height));
				Pair(w, 1, text.Text ?? "");
				Pair(w, 50, Number(text.Rotation));
			}
			else if (entity is DxfInsert insert)
			{
				Begin(w, "INSERT");
				Pair(w, 2, insert.Block.Name);
				Point(w, 10, insert.InsertionPoint);
			}
			else if (entity is DxfPolyline2D polyline)
			{
				Begin(w, "POLYLINE");
				Pair(w, 66, "1");
				Point(w, 10, new Point3D());
				Pair(w, 70, polyline.Closed ? "1" : "0");
				foreach (DxfVertex2D v in polyline.Vertices)
				{
					Begin(w, "VERTEX");
					Point(w, 10, new Point3D(v.Position.X, v.Position.Y, 0));
					// Flag 16 marks a spline frame control point.
					Pair(w, 70, v.IsSplineControlPoint ? "16" : "0");
				}
				Begin(w, "SEQEND");
			}
			else if (entity is DxfSpline spline)
			{
				Begin(w, "SPLINE");
				// Flag 8 is planar, 1 closed.
				Pair(w, 70, (8 | (spline.Closed ? 1 : 0)).ToString(CultureInfo.InvariantCulture));
				Pair(w, 71, spline.Degree.ToString(CultureInfo.InvariantCulture));
				Pair(w, 72, spline.Knots.Count.ToString(CultureInfo.InvariantCulture));
				Pair(w, 73, spline.ControlPoints.Count.ToString(CultureInfo.InvariantCulture));
				foreach (double knot in spline.Knots)
					Pair(w, 40, Number(knot));
				foreach (Point3D p in spline.ControlPoints)
					Point(w, 10, p);
			}
		}

		private static void Begin(TextWriter w, string type)
		{
			Pair(w, 0, type);
			Pair(w, 8, "0");
		}

		private static void Point(TextWriter w, int code, Point3D p)
		{
			Pair(w, code, Number(p.X));
			Pair(w, code + 10, Number(p.Y));
			Pair(w, code + 20, Number(p.Z));
		}

		private static string Number(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		private static void Pair(TextWriter w, int code, string value)
		{
			w.WriteLine(code.ToString(CultureInfo.InvariantCulture).PadLeft(3));
			w.WriteLine(value);
		}
	}

	public static class DxfReader
	{
		public static DxfModel Read(string fileName)
		{
			using (StreamReader reader = new StreamReader(fileName))
			{
				return Read(reader);
			}
		}

		private static DxfModel Read(TextReader reader)
		{
			List<KeyValuePair<int, string>> pairs = new List<KeyValuePair<int, string>>();
			string codeLine;
			while ((codeLine = reader.ReadLine()) != null)
			{
				string value = reader.ReadLine();
				if (value == null)
					break;
				// Only ASCII DXF is read. A binary DXF file throws FormatException here, when its
				// first line is parsed as a group code.
				pairs.Add(new KeyValuePair<int, string>(int.Parse(codeLine.Trim(), CultureInfo.InvariantCulture), value.Trim()));
			}

			// The version is fixed at AutoCAD 2007 whatever $ACADVER the file names. Only
			// $INSUNITS is taken from the header.
			DxfModel model = new DxfModel(DxfVersion.AutoCad2007);
			List<KeyValuePair<DxfInsert, string>> inserts = new List<KeyValuePair<DxfInsert, string>>();
			string section = null;
			DxfBlock block = null;
			int i = 0;
			while (i < pairs.Count)
			{
				KeyValuePair<int, string> pair = pairs[i];
				if (pair.Key != 0)
				{
					if (section == "HEADER" && pair.Key == 9 && pair.Value == "$INSUNITS" && i + 1 < pairs.Count)
						model.Header.InsUnits = (DrawingUnits)int.Parse(pairs[i + 1].Value, CultureInfo.InvariantCulture);
					i++;
					continue;
				}
				switch (pair.Value)
				{
					case "SECTION":
						section = i + 1 < pairs.Count && pairs[i + 1].Key == 2 ? pairs[i + 1].Value : null;
						i += 2;
						continue;
					case "ENDSEC":
						section = null;
						i++;
						continue;
					case "EOF":
						i = pairs.Count;
						continue;
					case "BLOCK":
						List<KeyValuePair<int, string>> header = Group(pairs, ref i);
						block = new DxfBlock(Value(header, 2, ""));
						model.Blocks.Add(block);
						continue;
					case "ENDBLK":
						block = null;
						Group(pairs, ref i);
						continue;
				}
				if (section != "ENTITIES" && section != "BLOCKS")
				{
					Group(pairs, ref i);
					continue;
				}
				DxfEntity entity = ReadEntity(pairs, ref i, inserts);
				if (entity == null)
					continue;
				if (block != null)
					block.Entities.Add(entity);
				else
					model.Entities.Add(entity);
			}

			foreach (KeyValuePair<DxfInsert, string> insert in inserts)
				insert.Key.Block = model.Blocks.FirstOrDefault(b => b.Name == insert.Value);
			return model;
		}

		/// <summary>Takes the pairs of one entity: its type pair and the pairs up to the next code 0.</summary>
		private static List<KeyValuePair<int, string>> Group(List<KeyValuePair<int, string>> pairs, ref int i)
		{
			List<KeyValuePair<int, string>> group = new List<KeyValuePair<int, string>>();
			group.Add(pairs[i++]);
			while (i < pairs.Count && pairs[i].Key != 0)
				group.Add(pairs[i++]);
			return group;
		}

		private static DxfEntity ReadEntity(List<KeyValuePair<int, string>> pairs, ref int i, List<KeyValuePair<DxfInsert, string>> inserts)
		{
			List<KeyValuePair<int, string>> g = Group(pairs, ref i);
			switch (g[0].Value)
			{
				case "LINE":
					return new DxfLine { Start = Point(g, 10), End = Point(g, 11) };
				case "CIRCLE":
					return new DxfCircle { Center = Point(g, 10), Radius = Number(g, 40) };
				case "TEXT":
					return new DxfText { AlignmentPoint1 = Point(g, 10), Height = Number(g, 40), Rotation = Number(g, 50), Text = Value(g, 1, "") };
				case "MTEXT":
					return new DxfMText { InsertionPoint = Point(g, 10), Height = Number(g, 40), Text = Value(g, 1, "") };
				case "INSERT":
					{
						DxfInsert insert = new DxfInsert { InsertionPoint = Point(g, 10) };
						inserts.Add(new KeyValuePair<DxfInsert, string>(insert, Value(g, 2, "")));
						return insert;
					}
				case "LWPOLYLINE":
					{
						// Bulges (code 42) and widths are not read, so the arc segments of a light
						// polyline come back straight.
						DxfLwPolyline lw = new DxfLwPolyline { Closed = (Flags(g) & 1) != 0 };
						List<double> xs = Numbers(g, 10);
						List<double> ys = Numbers(g, 20);
						for (int v = 0; v < xs.Count && v < ys.Count; v++)
							lw.Vertices.Add(new DxfLwPolyline.Vertex(xs[v], ys[v]));
						return lw;
					}
				case "POLYLINE":
					{
						DxfPolyline2D polyline = new DxfPolyline2D { Closed = (Flags(g) & 1) != 0 };
						while (i < pairs.Count && pairs[i].Value == "VERTEX")
						{
							List<KeyValuePair<int, string>> vg = Group(pairs, ref i);
							Point3D p = Point(vg, 10);
							// Only X and Y of each vertex are kept, so a 3D polyline loses its Z
							// values and its bulges.
							polyline.Vertices.Add(new DxfVertex2D(p.X, p.Y) { IsSplineControlPoint = (Flags(vg) & 16) != 0 });
						}
						if (i < pairs.Count && pairs[i].Value == "SEQEND")
							Group(pairs, ref i);
						return polyline;
					}
				case "SPLINE":
					{
						DxfSpline spline = new DxfSpline { Closed = (Flags(g) & 1) != 0, Degree = (int)Number(g, 71) };
						spline.Knots.AddRange(Numbers(g, 40));
						List<double> xs = Numbers(g, 10);
						List<double> ys = Numbers(g, 20);
						List<double> zs = Numbers(g, 30);
						for (int v = 0; v < xs.Count && v < ys.Count; v++)
							spline.ControlPoints.Add(new Point3D(xs[v], ys[v], v < zs.Count ? zs[v] : 0));
						return spline;
					}
				default:
					return null;
			}
		}

		private static string Value(List<KeyValuePair<int, string>> g, int code, string fallback)
		{
			foreach (KeyValuePair<int, string> pair in g.Skip(1))
				if (pair.Key == code)
					return pair.Value;
			return fallback;
		}

		private static double Number(List<KeyValuePair<int, string>> g, int code)
		{
			string value = Value(g, code, null);
			return value == null ? 0 : double.Parse(value, CultureInfo.InvariantCulture);
		}

		private static List<double> Numbers(List<KeyValuePair<int, string>> g, int code)
		{
			return g.Skip(1).Where(p => p.Key == code).Select(p => double.Parse(p.Value, CultureInfo.InvariantCulture)).ToList();
		}

		private static int Flags(List<KeyValuePair<int, string>> g)
		{
			return (int)Number(g, 70);
		}

		private static Point3D Point(List<KeyValuePair<int, string>> g, int code)
		{
			return new Point3D(Number(g, code), Number(g, code + 10), Number(g, code + 20));
		}
	}

	public static class DwgReader
	{
		/// <summary>Plain stand-in: binary DWG is not read here.</summary>
		public static DxfModel Read(string fileName)
		{
			throw new NotSupportedException("DWG files cannot be read by the WW.Cad stand-in: " + fileName);
		}
	}
}
