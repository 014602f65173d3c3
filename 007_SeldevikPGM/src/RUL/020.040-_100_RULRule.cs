using System.Collections.Generic;
namespace Seldevik.PGM.RUL
{
  /// <summary>
  /// One named grade rule with its per-size x/y deltas; the name carries the rule number after its
  /// first dot.
  /// </summary>
  public class RULRule
  {
    #region ctor

    /// <summary>
    /// Leaves Deltas null; only the name constructor creates the list.
    /// </summary>
    public RULRule()
    {
    }

    public RULRule(string name)
    {
      Name = name;
      Deltas = new List<RULDelta>();
    }

    #endregion

    #region Properties
  
    public string Name
    {
      get;
      set;
    }

    public List<RULDelta> Deltas
    {
      get;
      set;
    }

    #endregion
  }
}
