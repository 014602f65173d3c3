using System.Collections.Generic;
using System.Linq;
using Seldevik.PGM.Models;
using Seldevik.PGM.RUL;

namespace Seldevik.PGM.DXF
{
  public partial class PatternAamaReader
  {
    /// <summary>
    /// Reads the blocks of an AAMA/ASTM file: each BLOCK (or PIECE, as PatternAamaWriter writes it) up to
    /// ENDBLK is one piece, and pieces of one name make one part. Pairs outside blocks are skipped.
    /// </summary>
    private PatternDesign ReadDesign()
    {
      tmpDesign = new PatternDesign();
      PatternPiece piece = null;
      List<PatternText> texts = new List<PatternText>();

      bool hasPair = MoveNext();
      while (hasPair)
      {
        if (CurrentPair.Code != 0)
        {
          hasPair = MoveNext();
          continue;
        }

        string entity = CurrentPair.Value.Trim().ToUpper();
        if (entity == "EOF")
          break;
        if (entity == "BLOCK" || entity == "PIECE")
        {
          piece = new PatternPiece();
          texts.Clear();
          ReadBlockHeader();
          continue;
        }
        if (entity == "ENDBLK")
        {
          if (piece != null)
            AddPiece(piece, texts);
          piece = null;
          hasPair = MoveNext();
          continue;
        }
        if (piece == null)
        {
          if (entity == "TEXT")
            ReadDesignText();
          else
            hasPair = MoveNext();
          continue;
        }

        // Each entity reader leaves the tokenizer on the next entity's code 0 pair.
        switch (entity)
        {
          case "POINT":
            ReadPointEntity(piece);
            break;
          case "LINE":
            piece.Entities.Add(ReadLine());
            break;
          case "POLYLINE":
            piece.Entities.Add(ReadSplineD());
            break;
          case "ARC":
            piece.Entities.Add(ReadArc());
            break;
          case "CIRCLE":
            piece.Entities.Add(ReadSplineA());
            break;
          case "TEXT":
            ReadText(piece, texts);
            break;
          default:
            SkipEntity();
            break;
        }
      }

      ScalePieces();
      return tmpDesign;
    }

    /// <summary>
    /// Reads a text outside the pieces. "KEY: value" texts, as PatternAamaWriter writes them, give the
    /// design's name, master size, units, creation date, version and rule table.
    /// </summary>
    private void ReadDesignText()
    {
      string value = null;
      while (MoveNext() && CurrentPair.Code != 0)
      {
        if (CurrentPair.Code == 1)
          value = CurrentPair.Value;
      }

      string[] parts = value == null ? new string[0] : value.Split(new[] { ':' }, 2);
      if (parts.Length != 2)
        return;
      string data = parts[1].Trim();
      switch (parts[0].Trim().ToUpper())
      {
        case "NAME":
          tmpDesign.Name = data;
          break;
        case "MASTER SIZE":
          tmpDesign.MasterSize = data;
          break;
        case "UNITS":
          tmpDesign.Units = data;
          // Pieces are scaled into millimetres when the file is in inches: the AAMA name ENGLISH,
          // or the inch units PatternAamaWriter writes.
          string units = data.ToUpper();
          if (units == "ENGLISH" || units == "INCHES" || units == "UNIT_INCH" || units == "UNIT_INCH_FORMAT")
            ns = UnitConvert.InchToMM(1.0);
          break;
        case "CREATION DATE":
          tmpDesign.CreateDate = data;
          break;
        case "VERSION":
          tmpDesign.AppVersion = data;
          break;
        case "GRADE RULE TABLE":
          tmpDesign.GradingRuleTable = data;
          break;
      }
    }

    private void AddPiece(PatternPiece piece, List<PatternText> texts)
    {
      // Grading texts name the rule of the node or drill hole at their location.
      foreach (PatternText text in texts)
        SetRulePoint(piece, text);

      tmpDesign.Pieces.Add(piece);
      if (!string.IsNullOrEmpty(piece.Size) && !tmpDesign.Sizes.Contains(piece.Size))
        tmpDesign.Sizes.Add(piece.Size);
      if (!tmpDesign.Parts.Any(p => p.Name == piece.Name))
        tmpDesign.Parts.Add(new PatternPart { Name = piece.Name, Piece = piece });
    }

    protected internal override void Grade(PatternDesign design, RULModel model, RULReader rulReader)
    {
      UpdateRulData(design, model);
    }
  }
}
