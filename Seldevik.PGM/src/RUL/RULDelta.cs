/*
 * Holds one grade-rule offset: the X and Y deltas a rule gives for one named size, which
 * RULModel.UpdateSizes matches by its size string.
 */
namespace Seldevik.PGM.RUL
{
  public class RULDelta
  {
    #region ctor

    public RULDelta()
    {
    }

    public RULDelta(double dx, double dy, string size)
    {
      DX = dx;
      DY = dy;
      this.size = size;
    }

    #endregion

    #region Properties

    public double DX
    {
      get;
      set;
    }

    public double DY
    {
      get;
      set;
    }

    public string size
    {
      get;
      set;
    }

    #endregion
  }
}
