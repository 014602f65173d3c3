/*
 * Creates a rule with its name and an empty delta list.
 */
using System.Collections.Generic;
namespace Seldevik.PGM.RUL
{
  public partial class RULRule
  {
    #region ctor

    public RULRule(string name)
    {
      Name = name;
      Deltas = new List<RULDelta>();
    }

    #endregion
  }
}
