/*
 * Builds a pattern design from a DXF-style stream of code/value pairs, then grades it into one
 * piece per size from a RUL model. ReadDesign opens the file and creates the tokenizer; the entity
 * readers depend on it through MoveNext and CurrentPair. Each reader consumes pairs until the next
 * code-0 pair, so it returns with the following entity's opening pair current. Point entities flag
 * nodes, notches and drill holes on paths already read, and texts fill piece properties or rule
 * labels. UpdateRulData rebuilds the design's pieces per size, shifting rule points by per-size
 * deltas and stretching the nodes between them to follow.
 */
using Seldevik.PGM.Models;
using Seldevik.PGM.RUL;
using System;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Linq;
using System.Text;

namespace Seldevik.PGM.DXF
{
  public partial class PatternAamaReader : PatternDxfTextReader
  {
    /// <summary>
    /// Scale factor that ScalePieces multiplies into every coordinate, length and text size; at 1.0
    /// values keep their read magnitude.
    /// </summary>
    double ns = 1.0;

    /// <summary>
    /// Design produced by the last read; ScalePieces walks its pieces, so it must be set before
    /// scaling.
    /// </summary>
    PatternDesign tmpDesign;
    /// <summary>
    /// Opens the file with the system default encoding and delegates to the parameterless
    /// ReadDesign, which reads through the tokenizer set here.
    /// </summary>
    protected override PatternDesign ReadDesign(string fileName, string ruleFileName)
    {
      PatternDesign pattern = null;

      using (StreamReader streamReader = new StreamReader(fileName, System.Text.Encoding.Default))
      {
        // The tokenizer must exist before ReadDesign() runs, because every MoveNext and
        // CurrentPair call reads from it.
        tokenizer = new DxfTokenizer(streamReader, fileName);
        tmpDesign = ReadDesign();
        pattern = tmpDesign;
      }
      return pattern;
    }

    #region Reading Parts

    /// <summary>
    /// Reads a circle entity: code 8 gives the layer number used as line type, 10/20 the centre and
    /// 40 the radius; missing codes stay 0.
    /// </summary>
    private PatternPath ReadSplineA()
    {
      var x = 0.0;
      var y = 0.0;
      var radius = 0.0;
      int lineType = 0;

      do
      {
        // Advancing first skips the entity's own code-0 pair; the loop stops at the next code-0
        // pair, which is left current for the caller.
        MoveNext();
        if (CurrentPair.Code == 8)
          lineType = Convert.ToInt16(CurrentPair.Value);
        else if (CurrentPair.Code == 10)
          x = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 20)
          y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 40)
          radius = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
      } while (CurrentPair.Code != 0);

      // The circle is flagged so later code can tell it apart from paths built from vertices.
      PatternPath path = PatternBuilder.CreateCircle(new Point(x, y), radius);
      path.IsCircle = true;
      path.LineType = GetLineType(lineType);

      return path;
    }

    /// <summary>
    /// Unlike the other readers, this one examines the current pair before advancing, so the
    /// caller's current pair is the first one considered.
    /// </summary>
    private Point ReadPoint(PatternPiece piece)
    {
      Point location = new Point();

      do
      {
        // Pairs whose value equals this looked-up string are skipped rather than parsed as
        // coordinates.
        if (CurrentPair.Value != StringTable.LookupString(25942))
        {
          if (CurrentPair.Code == 10)
            location.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
          else if (CurrentPair.Code == 20)
            location.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        }
        MoveNext();
      } while (CurrentPair.Code != 0);

      return location;
    }

    /// <summary>
    /// Consumes a block header up to the next code-0 pair, which stays current; the name and
    /// location are collected in locals only.
    /// </summary>
    private void ReadBlockHeader()
    {
      Point location = new Point();
      string name = "";

      while (MoveNext())
      {
        if (CurrentPair.Code == 0)
        {
          return;
        }

        if (CurrentPair.Code == 2)
          name = CurrentPair.Value;
        else if (CurrentPair.Code == 10)
          location.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 20)
          location.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// Reads a point entity and acts on it according to its layer code; the point is matched
    /// against nodes of the piece's paths by exact coordinate equality.
    /// </summary>
    private void ReadPointEntity(PatternPiece piece)
    {
      Point location = new Point();
      int layer = 0;
      double length = 0.0;
      double? angle = null;
      // Works on a snapshot of the piece's paths taken at entry.
      List<PatternPath> pathes = piece.Pathes.ToList();

      CodeValuePair pair;
      do
      {
        MoveNext();
        pair = CurrentPair;
        if (pair.Code == 10)
          location.X = Convert.ToDouble(pair.Value, CultureInfo.InvariantCulture);
        else if (pair.Code == 20)
          location.Y = Convert.ToDouble(pair.Value, CultureInfo.InvariantCulture);
        else if (pair.Code == ConstantTable.su(57))
          length = Convert.ToDouble(pair.Value, CultureInfo.InvariantCulture);
        else if (pair.Code == 50)
          angle = string.IsNullOrWhiteSpace(pair.Value) ? 0.0 : Convert.ToDouble(pair.Value, CultureInfo.InvariantCulture);
        else if (pair.Code == 8)
          layer = Convert.ToInt16(pair.Value);
      } while (pair.Code != 0);

      // Layers 0 and 1 and any layer not listed produce nothing.
      switch (layer)
      {
        case 0:
        case 1:
          return;
        // Layer 2 marks every node at this location, on every path, as a sharp turn.
        case 2:
          SetTurnPoint(pathes, location);
          return;
        // Layer 3 marks nodes at this location as smooth, at most one per path.
        case 3:
          SetCurvePoints(pathes, location);
          return;
        // Layer 4 becomes a notch attached to the first qualifying path that has a node at the
        // location.
        case 4:
          {
            PatternNotch notch = new PatternNotch();
            notch.Location = location;
            notch.Length = length;
            notch.Angle = angle;
            AddNotch(pathes, notch);
            return;
          }
        // Layer 13 becomes a drill hole with a fixed radius from the constant table.
        case 13:
          {
            PatternDrillHole drill = new PatternDrillHole();
            drill.Location = location;
            drill.Radius = ConstantTable.sx(18);
            piece.DrillHoles.Add(drill);
            return;
          }
      }
    }

    /// <summary>
    /// Every matching node on every path loses its smooth flag, so one point can sharpen shared
    /// corners of several paths.
    /// </summary>
    private void SetTurnPoint(List<PatternPath> pathes, Point location)
    {
      foreach (PatternPath path in pathes)
      {
        foreach (PatternNode node in path.Nodes)
        {
          if (node.Location == location)
          {
            node.IsSmooth = false;
          }
        }
      }
    }

    /// <summary>
    /// Attaches the notch to at most one path and flags the matching node as a notch.
    /// </summary>
    private void AddNotch(List<PatternPath> pathes, PatternNotch notch)
    {
      foreach (PatternPath path in pathes)
      {
        // Only contour, labelled-contour and transparent paths can carry notches.
        if (path.LineType == LineType.Contour || path.LineType == LineType.Contour_LabelPoint || path.LineType == LineType.TransparentLine)
        {
          // A notch already present at this location on a qualifying path ends the search for all
          // paths, so a repeated notch point is added once.
          if (path.Notches.Any(x => x.Location == notch.Location))
          {
            return;
          }

          foreach (PatternNode node in path.Nodes)
          {
            if (node.Location == notch.Location)
            {
              node.IsNotch = true;
              path.Notches.Add(notch);
              return;
            }
          }
        }
      }
    }

    private void SetCurvePoints(List<PatternPath> pathes, Point location)
    {
      foreach (PatternPath path in pathes)
      {
        SetCurvePoint(path, location);
      }
    }

    /// <summary>
    /// Stops at the first matching node, so duplicated coordinates within one path only have their
    /// first node smoothed.
    /// </summary>
    private void SetCurvePoint(PatternPath path, Point location)
    {
      foreach (PatternNode node in path.Nodes)
      {
        if (node.Location == location)
        {
          node.IsSmooth = true;
          break;
        }
      }
    }

    /// <summary>
    /// Advances at least once, then stops on the next code-0 pair, leaving it current.
    /// </summary>
    private void SkipEntity()
    {
      do
      {
        MoveNext();
      } while (CurrentPair.Code != 0);
    }

    /// <summary>
    /// Reads a text entity, then routes it by a prefix of its upper-cased value: some prefixes set
    /// piece properties, one defers the text to the caller's list and unmatched text becomes a
    /// plain piece entity.
    /// </summary>
    private void ReadText(PatternPiece piece, List<PatternText> texts)
    {
      Point location = new Point();
      PatternText text = new PatternText();

      do
      {
        MoveNext();
        if (CurrentPair.Code == 10)
          location.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 20)
          location.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 40)
        {
          // A negative size is replaced by one constant, and an unparsable size by another.
          try
          {
            text.Size = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
            if (Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture) < 0.0)
              text.Size = ConstantTable.sx(3);
          }
          catch
          {
            text.Size = ConstantTable.sx(19);
          }
        }
        else if (CurrentPair.Code == 50)
          text.Rotate = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 1)
          text.Value = CurrentPair.Value;
      } while (CurrentPair.Code != 0);

      text.Location = location;
      // The key is the upper-cased value with a looked-up substring removed; only the key is
      // matched, while properties are taken from the unmodified value.
      string key = text.Value.ToUpper().Replace(StringTable.LookupString(26129), string.Empty);
      // A single separator character whose code comes from the constant table splits a label from
      // its value.
      char[] separator = new char[] { (char)ConstantTable.su(3) };

      // Prefixes are tested in order and the first match wins, so a key starting with two prefixes
      // takes the earlier branch.
      if (key.StartsWith(StringTable.LookupString(26131)))
      {
        // These property branches expect the separator to be present and keep the trimmed text
        // after its first occurrence.
        piece.Name = text.Value.Split(separator, 2)[1].Trim();
        return;
      }
      if (key.StartsWith(StringTable.LookupString(26140)))
      {
        piece.Quantity = text.Value.Split(separator, 2)[1].Trim();
        return;
      }
      if (key.StartsWith(StringTable.LookupString(26118)))
      {
        piece.Size = text.Value.Split(separator, 2)[1].Trim();
        return;
      }
      if (key.StartsWith(StringTable.LookupString(26124)))
      {
        piece.Category = text.Value.Split(separator, 2)[1].Trim();
        return;
      }
      // This branch keeps the untrimmed text after the separator as a visible entity, and drops
      // the text if no separator is present.
      if (key.StartsWith(StringTable.LookupString(26230)))
      {
        string[] parts = text.Value.Split(separator, 2);
        if (parts.Length == 2)
        {
          text.Value = parts[1];
          piece.Entities.Add(text);
        }
        return;
      }
      if (key.StartsWith(StringTable.LookupString(26210)))
      {
        piece.Material = text.Value.Split(separator, 2)[1].Trim();
        return;
      }
      // Texts with this prefix go to the caller's list, where they serve as rule labels for
      // SetRulePoint.
      if (key.StartsWith(StringTable.LookupString(26220)))
      {
        texts.Add(text);
        return;
      }
      // Texts with this prefix are discarded.
      if (key.StartsWith(StringTable.LookupString(26222)))
      {
        return;
      }

      piece.Entities.Add(text);
    }

    /// <summary>
    /// Gives the text's value as grading rule to every node and drill hole at exactly the text's
    /// location that has no rule yet, so the first label at a location wins.
    /// </summary>
    private void SetRulePoint(PatternPiece piece, PatternText text)
    {
      foreach (PatternPath path in piece.Pathes)
      {
        foreach (PatternNode node in path.Nodes)
        {
          if (node.Location == text.Location && string.IsNullOrWhiteSpace(node.GRule))
          {
            node.GRule = text.Value;
            node.IsRulePoint = true;
          }
        }
      }

      foreach (PatternDrillHole drill in piece.DrillHoles)
      {
        if (drill.Location == text.Location && string.IsNullOrWhiteSpace(drill.GRule))
        {
          drill.GRule = text.Value;
          drill.IsRulePoint = true;
        }
      }
    }

    /// <summary>
    /// Reads an arc with centre, radius and start/end angles from codes 10, 20, 40, 50 and 51; the
    /// layer code sets its line type.
    /// </summary>
    private PatternPath ReadArc()
    {
      double x, y, radius, startAngle, endAngle;
      x = y = radius = startAngle = endAngle = 0;
      int lineType = 0;

      do
      {
        MoveNext();
        if (CurrentPair.Code == 8)
          lineType = Convert.ToInt16(CurrentPair.Value);
        else if (CurrentPair.Code == 10)
          x = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 20)
          y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 40)
          radius = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 50)
          startAngle = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 51)
          endAngle = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
      } while (CurrentPair.Code != 0);

      PatternPath path = PatternBuilder.CreateArc(new Point(x, y), radius, startAngle, endAngle);
      path.LineType = GetLineType(lineType);

      return path;
    }

    /// <summary>
    /// Builds an open two-node path from codes 10/20 (start) and 11/21 (end); without a code 8 the
    /// path keeps its default line type.
    /// </summary>
    private PatternPath ReadLine()
    {
      PatternPath path = new PatternPath();
      double startX = 0.0, startY = 0.0, endX = 0.0, endY = 0.0;

      do
      {
        MoveNext();
        if (CurrentPair.Code == 10)
          startX = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 20)
          startY = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 11)
          endX = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 21)
          endY = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        else if (CurrentPair.Code == 8)
        {
          // When the layer value starts with this looked-up prefix, its first five characters are
          // dropped before the rest is parsed as a line-type number; the current pair is rewritten
          // in place.
          if (CurrentPair.Value.ToUpper().StartsWith(StringTable.LookupString(26195)))
            CurrentPair.Value = CurrentPair.Value.Remove(0, 5);
          int lineType = Convert.ToInt16(CurrentPair.Value);
          path.LineType = GetLineType(lineType);
        }
      } while (CurrentPair.Code != 0);

      path.Nodes.Add(new PatternNode(new Point(startX, startY)));
      path.Nodes.Add(new PatternNode(new Point(endX, endY)));
      path.IsClosed = false;

      return path;
    }

    /// <summary>
    /// Reads a header followed by a run of vertex entities, ending at a closing marker entity.
    /// </summary>
    private PatternPath ReadSplineD()
    {
      PatternPath path = new PatternPath();

      // Consumes the header pairs and leaves the first code-0 pair after them current.
      PostfixReadVertex(path);

      do
      {
        // Entities are told apart by the value of their code-0 pair: one marker starts a vertex,
        // another closes the sequence.
        if (CurrentPair.Value == StringTable.LookupString(26201))
          ReadVertex(path);
        else if (CurrentPair.Value == StringTable.LookupString(26206))
        {
          // After the closing marker, one pair is consumed and a following code-8 pair is skipped
          // too, so the caller resumes at the next pair.
          MoveNext();
          if (CurrentPair.Code == 8)
            MoveNext();
          break;
        }
      } while (CurrentPair.Code == 0);

      return path;
    }

    /// <summary>
    /// Reads header pairs up to the next code-0 pair: code 8 sets the line type, and the
    /// constant-table code sets the closed flag by comparing its value with a looked-up string.
    /// </summary>
    private void PostfixReadVertex(PatternPath path)
    {
      int lineType = 0;

      do
      {
        // Pairs whose value equals this looked-up string are not interpreted.
        if (CurrentPair.Value != StringTable.LookupString(26183))
        {
          if (CurrentPair.Code == 8)
          {
            lineType = Convert.ToInt16(CurrentPair.Value);
            path.LineType = GetLineType(lineType);
          }
          else if (CurrentPair.Code == ConstantTable.su(47))
          {
            path.IsClosed = CurrentPair.Value == StringTable.LookupString(26190);
          }
        }
        MoveNext();
      } while (CurrentPair.Code != 0);
    }

    /// <summary>
    /// Reads one vertex's 10/20 coordinates into a new node appended to the path, leaving the next
    /// code-0 pair current so the caller's loop can continue.
    /// </summary>
    public void ReadVertex(PatternPath path)
    {
      PatternNode node = new PatternNode();
      Point v = new Point();

      do
      {
        if (CurrentPair.Value != StringTable.LookupString(26544))
        {
          if (CurrentPair.Code == 10)
            v.X = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
          else if (CurrentPair.Code == 20)
            v.Y = Convert.ToDouble(CurrentPair.Value, CultureInfo.InvariantCulture);
        }
        MoveNext();
      } while (CurrentPair.Code != 0);

      node.Location = v;
      path.Nodes.Add(node);

      // A path on the labelled-contour layer is forced closed whatever its header said.
      if (path.LineType == LineType.Contour_LabelPoint)
      {
        path.IsClosed = true;
      }
    }

    /// <summary>
    /// Same sequence logic as ReadSplineD, with a different pair of looked-up marker strings.
    /// </summary>
    private PatternPath ReadSplineE()
    {
      PatternPath path = new PatternPath();

      PostfixReadVertex(path);

      do
      {
        if (CurrentPair.Value == StringTable.LookupString(26553))
          ReadVertex(path);
        else if (CurrentPair.Value == StringTable.LookupString(26558))
        {
          MoveNext();
          if (CurrentPair.Code == 8)
            MoveNext();
          break;
        }
      } while (CurrentPair.Code == 0);

      return path;
    }

    /// <summary>
    /// For each source path, copies node smooth flags index by index into every target path with
    /// the same node count; when several source paths match one target, the last one wins.
    /// </summary>
    private void CopySmoothFlags(PatternPiece source, PatternPiece target)
    {
      foreach (PatternEntity entity in source.Entities)
      {
        if (entity is PatternPath)
        {
          foreach (PatternEntity targetEntity in target.Entities)
          {
            if (targetEntity is PatternPath)
            {
              PatternPath path = entity as PatternPath;
              PatternPath check = targetEntity as PatternPath;
              if (path.Nodes.Count == check.Nodes.Count)
              {
                for (int i = 0; i < path.Nodes.Count; i++)
                {
                  check.Nodes[i].IsSmooth = path.Nodes[i].IsSmooth;
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Returns true as soon as a contour or labelled-contour node is not smooth, and false when no
    /// such node exists.
    /// </summary>
    private bool CheckCotSmoothNext(PatternPiece pattern)
    {
      foreach (PatternEntity entity in pattern.Entities)
      {
        if (entity is PatternPath)
        {
          PatternPath path = entity as PatternPath;
          if (path.LineType == LineType.Contour || path.LineType == LineType.Contour_LabelPoint)
          {
            foreach (PatternNode node in path.Nodes)
            {
              if (!(node.IsSmooth == true))
              {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Returns true when any path, of any line type, has at least one smooth node.
    /// </summary>
    private bool HasSmoothNode(PatternPiece pattern)
    {
      foreach (PatternEntity entity in pattern.Entities)
      {
        if (entity is PatternPath)
        {
          PatternPath path = entity as PatternPath;
          foreach (PatternNode node in path.Nodes)
          {
            if (node.IsSmooth)
            {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Scales each piece of the read design by ns, covering both its entity tree and its separate
    /// drill-hole list.
    /// </summary>
    private void ScalePieces()
    {
      foreach (PatternPiece piece in tmpDesign.Pieces)
      {
        CheckNodes(piece.Entities);
        CheckDrills(piece.DrillHoles);
      }
    }

    /// <summary>
    /// Recurses into nested pieces; any entity other than a piece, text, path or drill hole raises
    /// NotSupportedException.
    /// </summary>
    private void CheckNodes(ObservableCollection<PatternEntity> parents)
    {
      foreach (var parent in parents)
      {
        // Example with ns = 2: a node at (3, 4) moves to (6, 8) and a notch of length 5 becomes
        // 10.
        if (parent is PatternPiece)
        {
          PatternPiece p = parent as PatternPiece;

          CheckNodes(p.Entities);
        }
        else if (parent is PatternText)
        {
          PatternText text = parent as PatternText;
          text.Location = new Point(text.Location.X * ns, text.Location.Y * ns);
          text.Size *= ns;
        }
        else if (parent is PatternPath)
        {
          PatternPath path = parent as PatternPath;

          foreach (PatternNode node in path.Nodes)
          {
            node.Location = new Point(node.Location.X * ns, node.Location.Y * ns);
            if (node.PrevControl != null)
              node.PrevControl = new Vector(node.PrevControl.X * ns, node.PrevControl.Y * ns);
            if (node.NextControl != null)
              node.NextControl = new Vector(node.NextControl.X * ns, node.NextControl.Y * ns);
          }

          foreach (PatternNotch node in path.Notches)
          {
            node.Location = new Point(node.Location.X * ns, node.Location.Y * ns);
            node.Length *= ns;
          }
        }
        else if (parent is PatternDrillHole)
        {
          PatternDrillHole circle = parent as PatternDrillHole;
          circle.Radius *= ns;
          circle.Location = new Point(circle.Location.X * ns, circle.Location.Y * ns);
        }
        else
          throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Multiplies each drill hole's centre coordinates by ns.
    /// </summary>
    private void CheckDrills(ObservableCollection<PatternDrillHole> drillHoles)
    {

      foreach (PatternDrillHole circle in drillHoles)
      {
        circle.Location = new Point(circle.Location.X * ns, circle.Location.Y * ns);
      }
    }

    /// <summary>
    /// Maps a layer number to a line type; 8 and every unlisted number give TransparentLine.
    /// </summary>
    private LineType GetLineType(int t)
    {
      switch (t)
      {
        case 1:
          return LineType.Contour;
        case 5:
          return LineType.GreenDrill;
        case 6:
          return LineType.AnnotationLine;
        case 7:
          return LineType.AccessoryLine;
        case 8:
          return LineType.TransparentLine;
        case 11:
          return LineType.YellowDrill;
        case 22:
          return LineType.Contour_LabelPoint;
        default:
          return LineType.TransparentLine;
      }
    }

    #endregion

    #region UpdateRul

    /// <summary>
    /// Replaces the design's sizes with the RUL size list and regenerates every graded piece from
    /// the design's parts; errors are rethrown to the caller.
    /// </summary>
    public void UpdateRulData(PatternDesign design, RULModel rulModel)
    {
      try
      {
        // Sizes are separated by commas or spaces, and empty entries such as a trailing comma are ignored.
        string[] sizes = rulModel.SizeList.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);

        // Example: a size list of "S, M,L," yields S, M and L, since commas and spaces both split
        // and empty entries are dropped.
        design.Sizes.Clear();
        foreach (string size in sizes)
        {
          design.Sizes.Add(size);
        }

        // Pieces are rebuilt from scratch, so any earlier graded pieces are discarded before
        // GenPart adds new ones.
        design.Pieces.Clear();
        foreach (PatternPart part in design.Parts)
        {
          GenPart(design, part.Piece, rulModel);
          // Runs after GenPart, once all size copies of this part exist.
          part.Piece.UpdateGeometry();
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Adds one copy of the piece per RUL size; the master-size copy keeps its geometry, and every
    /// other copy has its rule points moved by that size's deltas, with the nodes between rule
    /// points stretched to follow.
    /// </summary>
    private static void GenPart(PatternDesign design, PatternPiece pattern, RULModel rulModel)
    {
      List<PatternNode> tmpNodeList = new List<PatternNode>();
      RULDelta deltaA = new RULDelta();
      RULDelta deltaB = new RULDelta();
      PatternPiece tmpPart;

      bool firstRulePoint = true;
      bool singleRulePoint = false;

      try
      {
        foreach (RulSize size in rulModel.Sizes)
        {
          // Each size starts from a fresh copy of the ungraded piece, so grading never accumulates
          // across sizes.
          tmpPart = pattern.Copy(design, pattern);
          tmpPart.Size = size.Name;

          bool isMaster = (size.Name == design.MasterSize);

          design.Pieces.Add(tmpPart);

          // The master copy is still added to the design but left ungraded.
          if (isMaster)
            continue;

          tmpNodeList.Clear();
          firstRulePoint = true;
          singleRulePoint = false;

          // Counts rule points across all paths of the copy; exactly one switches to single-point
          // mode, where the closing node is not appended.
          int pathCount = tmpPart.Pathes.Sum(x => x.Nodes.Count(y => y.IsRulePoint));

          if (pathCount == 1)
            singleRulePoint = true;

          foreach (PatternPath path in tmpPart.Pathes)
          {
            if (path.LineType != LineType.AccessoryLine)
            {
              if (!path.Nodes.Any(x => x.IsRulePoint))
                continue;

              // Each path starts its own chain of segments.
              tmpNodeList.Clear();
              firstRulePoint = true;

              // Appending a copy of the first node closes the loop, so the segment from the last
              // rule point back to the first is also graded; the copy is removed again afterwards.
              if (!singleRulePoint)
              {
                PatternNode node = path.Nodes.First().Copy();
                path.Nodes.Add(node);
              }

              foreach (PatternNode node in path.Nodes)
              {
                tmpNodeList.Add(node);
                if (node.IsRulePoint)
                {
                  // The rule number is the trimmed text after the first character of GRule, e.g.
                  // "#7" gives 7, and it indexes the size's deltas.
                  int nodeID = Convert.ToInt32(node.GRule.Remove(0, 1).Trim());
                  // The first rule point of a path only records its delta; the nodes collected
                  // before it are graded with the path's last segment.
                  if (firstRulePoint)
                  {
                    deltaA = size.Deltas[nodeID];
                    firstRulePoint = false;
                  }
                  else
                  {
                    // Grades the segment from the previous rule point to this one, then re-adds
                    // this node, because CalcNode empties the list, so it starts the next segment.
                    deltaB = size.Deltas[nodeID];
                    CalcNode(tmpNodeList, path.Notches.ToList(), deltaA, deltaB);
                    tmpNodeList.Add(node);
                    deltaA = deltaB;
                    // Reaching the appended closing copy ends the walk; the copy is removed.
                    if (path.Nodes.Last() == node)
                    {
                      path.Nodes.RemoveAt(path.Nodes.Count - 1);
                      break;
                    }
                  }
                }
                else if (path.Nodes.Last() == node)
                {
                  // The path ends on a node without a rule: the remaining collected nodes are
                  // graded with the most recent deltas.
                  CalcNode(tmpNodeList, path.Notches.ToList(), deltaA, deltaB);
                  if (!singleRulePoint)
                  {
                    path.Nodes.RemoveAt(path.Nodes.Count - 1);
                  }
                  break;
                }

              }

            }
          }

          foreach (var node in tmpPart.DrillHoles)
          {
            if (node.IsRulePoint)
            {
              int nodeID = Convert.ToInt32(node.GRule.Remove(0, 1).Trim());
              RULDelta delta = size.Deltas[nodeID];
              TransformDrillHole(node, delta);
            }
          }
        }
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    /// <summary>
    /// Moves every node of a segment except its last so that the first node shifts by deltaA and
    /// the segment's end direction and length match the end shifted by deltaB; the list is cleared
    /// on return.
    /// </summary>
    private static void CalcNode(List<PatternNode> nodes, List<PatternNotch> notches, RULDelta deltaA, RULDelta deltaB)
    {
      Point lastLocation = nodes.First().Location;
      Point locationA = new Point(lastLocation.X + deltaA.DX, lastLocation.Y + deltaA.DY);

      PatternNode last = nodes.Last();
      Point lastLocationB = last.Location;
      Point locationB = new Point(lastLocationB.X + deltaB.DX, lastLocationB.Y + deltaB.DY);

      // Compares the original segment chord with the graded chord between the shifted endpoints.
      Vector oldVector = last.Location - nodes.First().Location;
      Vector newVector = locationB - locationA;

      double zoom = 0,
        angleBetweenNew, angleBetweenOld;

      Point rotateLocation = lastLocation;

      // AngleBetween measures from the chord to the x-axis, so rotating by the old angle lays the
      // old chord along the x-axis, and rotating by the negated new angle turns it onto the new
      // chord.
      angleBetweenNew = Vector.AngleBetween(newVector, new Vector(1, 0));


      angleBetweenOld = Vector.AngleBetween(oldVector, new Vector(1, 0));

      // When either chord has zero length, zoom stays 0.
      if (oldVector.Length != 0 && newVector.Length != 0) zoom = newVector.Length / oldVector.Length;

      // Rotate, stretch along the chord, rotate back to the new direction, then translate by
      // deltaA. Example: chord (0,0)-(10,0), deltaA (0,0), deltaB (2,0) gives zoom 1.2, so a node
      // at (5,1) moves to (6,1).
      TransformGroup group = new TransformGroup();
      group.Children.Add(new RotateTransform(angleBetweenOld, rotateLocation.X, rotateLocation.Y));
      group.Children.Add(new ScaleTransform(zoom, 1, rotateLocation.X, rotateLocation.Y));
      group.Children.Add(new RotateTransform(-angleBetweenNew, rotateLocation.X, rotateLocation.Y));
      group.Children.Add(new TranslateTransform(deltaA.DX, deltaA.DY));

      foreach (PatternNode node in nodes)
      {

        // The last node is skipped here because it begins the next segment and is moved there with
        // its own delta.
        bool condition = node == nodes.Last();

        if (condition != true)
        {
          // Notches are matched against the node's position before the node moves, so each notch
          // moves with its node.
          foreach (PatternNotch notch in notches)
          {
            if (node.Location == notch.Location)
            {
              notch.Location = group.Transform(node.Location);
            }
          }
          node.Location = group.Transform(node.Location);
        }

      }

      // Emptying the list lets the caller reuse it as the next segment.
      nodes.Clear();


    }

    /// <summary>
    /// Shifts a drill hole's centre by the size delta, with no stretching.
    /// </summary>
    private static void TransformDrillHole(PatternDrillHole drill, RULDelta delta)
    {
      drill.Location = new Point(drill.Location.X + delta.DX, drill.Location.Y + delta.DY);
    }

    /// <summary>
    /// Shifts a notch's location by the size delta.
    /// </summary>
    private static void TransformNotch(PatternNotch notch, RULDelta delta)
    {
      notch.Location = new Point(notch.Location.X + delta.DX, notch.Location.Y + delta.DY);
    }

    #endregion
  }
}
