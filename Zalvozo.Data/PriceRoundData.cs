using System.Collections.Generic;

namespace Zalvozo.Data
{
  public class PriceRoundData
  {
    /// <summary>
    /// Defaults to position 1 with truncation.
    /// </summary>
    public PriceRoundData()
    {
      this.位置 = 1;
      this.種類 = Zalvozo.Data.e丸め.切捨て;
    }

    public PriceRoundData(string 対象名, int 位置, Zalvozo.Data.e丸め 種類)
    {
      this.対象名 = 対象名;
      this.位置 = 位置;
      this.種類 = 種類;
    }

    public int Length
    {
      get
      {
        // For a non-negative position this gives its digit count, e.g. 100 gives 3; a negative
        // position is returned as is.
        if (0 <= this.位置)
          return this.位置.ToString().Length;
        return this.位置;
      }
    }

    public override string ToString()
    {
      return this.対象名 + " " + this.位置 + " " + this.種類;
    }

    /// <summary>対象名</summary>
    public string 対象名;
    /// <summary>位置</summary>
    public int 位置;
    /// <summary>種類</summary>
    public Zalvozo.Data.e丸め 種類;
  }

  public class PriceRoundDataList : List<PriceRoundData>
  {
    /// <summary>
    /// Returns the first entry whose name matches, or null when none does.
    /// </summary>
    public PriceRoundData this[string name]
    {
      get
      {
        for (int index = 0; index < this.Count; ++index)
        {
          if (base[index].対象名 == name)
            return base[index];
        }
        return null;
      }
    }
  }
}
