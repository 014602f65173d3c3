/*
 * Holds a grade-rule file's header fields as raw strings, its rules with their per-size deltas,
 * and a per-size view built from them. SizeList and Rules must be filled before UpdateSizes runs.
 * UpdateSizes then splits SizeList and, for each size, gathers every rule's delta for that size,
 * keyed by the rule's number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace Seldevik.PGM.RUL
{
  public class RULModel
  {
    #region ctor

    /// <summary>
    /// Both lists start empty and their setters are private, so callers fill them in place and they
    /// are not null after construction.
    /// </summary>
    public RULModel()
    {
      Sizes = new List<RulSize>();
      Rules = new List<RULRule>();
    }

    #endregion
    #region Properties

    [DescriptionAttribute("ANSI/AAMA VERSION")]
    [Category("Header")]
    public string AAMAVersion
    {
      get;
      set;
    }

    [DescriptionAttribute("AUTHOR")]
    [Category("Header")]
    public string Author
    {
      get;
      set;
    }

    [DescriptionAttribute("PRODUCT")]
    [Category("Header")]
    public string Product
    {
      get;
      set;
    }

    [DescriptionAttribute("VERSION")]
    [Category("Header")]
    public string Version
    {
      get;
      set;
    }

    [DescriptionAttribute("CREATION DATE")]
    [Category("Header")]
    public string CreationDate
    {
      get;
      set;
    }

    [DescriptionAttribute("CREATION TIME")]
    [Category("Header")]
    public string CreationTime
    {
      get;
      set;
    }

    [DescriptionAttribute("UNITS")]
    [Category("Header")]
    public string Units
    {
      get;
      set;
    }

    [DescriptionAttribute("GRADE RULE TABLE")]
    [Category("Header")]
    public string GradeRuleTable
    {
      get;
      set;
    }

    [DescriptionAttribute("NUMBER OF SIZES")]
    [Category("Header")]
    public string NumberOfSizes
    {
      get;
      set;
    }

    [DescriptionAttribute("SIZE LIST")]
    [Category("Header")]
    public string SizeList
    {
      get;
      set;
    }

    [DescriptionAttribute("SAMPLE SIZE")]
    [Category("Header")]
    public string SampleSize
    {
      get;
      set;
    }

    [DescriptionAttribute("RULES")]
    [Category("Header")]
    public List<RULRule> Rules
    {
      get;
      private set;
    }

    public List<RulSize> Sizes
    {
      get;
      private set;
    }
    #endregion
    #region public section

    /// <summary>
    /// Appends one RulSize per SizeList entry without clearing Sizes first, so a second call adds
    /// the sizes again; a null SizeList throws.
    /// </summary>
    public void UpdateSizes()
    {
      // Sizes are separated by commas or spaces, as RULReader splits them; empty entries are dropped.
      var sizes = this.SizeList.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
      for (var i = 0; i < sizes.Length; i++)
      {
        var size = sizes[i];
        RulSize rulSize = new RulSize();
        rulSize.Name = size;
        string ruleNumber;
        foreach (var rule in this.Rules)
        {
          foreach (var rulD in rule.Deltas)
          {
            // Only the size name is trimmed; the delta's size string must already match it
            // exactly, case included.
            if (rulD.size == rulSize.Name.Trim())
            {
              // The rule number follows the name's first dot and ends at the ':' before the rule's
              // type, so "R.5:GRAINLINE" yields 5.
              ruleNumber = rule.Name.Substring(rule.Name.IndexOf('.') + 1).Split(':')[0].Trim();
              // A name with no dot gives IndexOf -1, so Substring(0) keeps the whole name;
              // "GRAINLINE" then reaches Convert.ToInt32 and throws FormatException.
              rulSize.Deltas.Add(Convert.ToInt32(ruleNumber), rulD);
            }
          }
        }
        this.Sizes.Add(rulSize);
      }
    }

    public void Dump()
    {
    }
    #endregion
  }
}
