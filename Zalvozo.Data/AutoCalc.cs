/*
 * Reads the MST_単価 rows whose joined four-part code lies between two bounds and builds an
 * EsconNodeList with one price node per row, each fetched through DBData.GetPriceData. The string
 * overload opens an OleDbConnection and closes it after calling the worker overload. The worker
 * first runs a COUNT query and reports the total through ItemCountGet. It then runs the ordered
 * select and raises NextCalcStep once per row. Both queries bind the same two bounds through
 * AddCodeParameters.
 */
using System.Data.OleDb;
namespace Zalvozo.Data
{
 public class AutoCalc
 {
  [System.ComponentModel.Browsable(true)]
  public event AutoCalcEventHandler ItemCountGet;
  public event AutoCalcEventHandler NextCalcStep;
  public delegate void AutoCalcEventHandler(object sender, AutoCalcEventArgs e);
  /// <summary>
  /// One instance is reused for both events, so a count set for ItemCountGet is still present in
  /// every later NextCalcStep call.
  /// </summary>
  public class AutoCalcEventArgs : System.EventArgs
  {
   public int ItemCount;
   public int CalcItem;
  }
  public bool Calc(OleDbConnection cn, string large1, string middle1, string little1, string consecutive1
    , string large2, string middle2, string little2, string consecutive2, int 単価番号, int 労務, out EsconNodeList ret, int numDigit)
  {
   OleDbCommand cmd = new OleDbCommand(CreateCountSQL(large1, middle1, little1, consecutive1
       , large2, middle2, little2, consecutive2), cn);
   AddCodeParameters(cmd, large1, middle1, little1, consecutive1
       , large2, middle2, little2, consecutive2);
   OleDbDataReader reader = cmd.ExecuteReader();
   // COUNT(*) always yields one row, and its value is converted only when ItemCountGet has a
   // handler.
   reader.Read();
   AutoCalcEventArgs ag = new AutoCalcEventArgs();
   if (this.ItemCountGet != null)
   {
    ag.ItemCount = System.Convert.ToInt32(reader[0].ToString());
    this.ItemCountGet(this, ag);
   }
   reader.Close();

   cmd = new OleDbCommand(CreateSQL(large1, middle1, little1, consecutive1
       , large2, middle2, little2, consecutive2), cn);
   AddCodeParameters(cmd, large1, middle1, little1, consecutive1
       , large2, middle2, little2, consecutive2);
   ret = new EsconNodeList();
   string L, M, S, C;
   int intCount = 0;
   reader = cmd.ExecuteReader();
   // Rows arrive sorted by 大分類, 中分類, 小分類 and 連番, so ret holds the nodes in code order. CalcItem is
   // the zero-based row index: 0 for the first node and ItemCount - 1 for the last.
   while (reader.Read())
   {
    L = reader["大分類"].ToString();
    M = reader["中分類"].ToString();
    S = reader["小分類"].ToString();
    C = reader["連番"].ToString();
    ret.Add(DBData.GetPriceData(cn, L, M, S, C, 単価番号, 労務, 0, Zalvozo.Data.e設計区分.通常, false, numDigit));
    if (this.NextCalcStep != null)
    {
     ag.CalcItem = intCount;
     this.NextCalcStep(this, ag);
    }
    intCount++;
   }
   reader.Close();
   return true;
  }
  public bool Calc(string connectionString, string large1, string middle1, string little1, string consecutive1
    , string large2, string middle2, string little2, string consecutive2, int 単価番号, int 労務, out EsconNodeList ret, int numDigit)
  {
   OleDbConnection cn = new OleDbConnection(connectionString);
   // The connection is opened and closed here, also when Calc throws.
   cn.Open();
   try
   {
    this.Calc(cn, large1, middle1, little1, consecutive1
     , large2, middle2, little2, consecutive2, 単価番号, 労務, out ret, numDigit);
   }
   finally
   {
    cn.Close();
   }
   return true;
  }
  private string CreateSQL(string large1, string middle1, string little1, string consecutive1
    , string large2, string middle2, string little2, string consecutive2)
  {
   // BETWEEN includes both bounds and compares the joined codes as strings.
   string str = "SELECT * FROM " + this.Q_コード("MST_単価") + " WHERE (コード BETWEEN ? AND ?)";
   str += " ORDER BY 大分類,中分類,小分類,連番";
   return str;
  }
  private string CreateCountSQL(string large1, string middle1, string little1, string consecutive1
    , string large2, string middle2, string little2, string consecutive2)
  {
   return "SELECT COUNT(*) FROM " + this.Q_コード("MST_単価") + " WHERE (コード BETWEEN ? AND ?)";
  }
  private void AddCodeParameters(OleDbCommand cmd, string large1, string middle1, string little1, string consecutive1
    , string large2, string middle2, string little2, string consecutive2)
  {
   // The parts are joined without separators, so "01", "02", "03" and "0001" give "0102030001".
   // Q_コード builds the コード column the same way, so the two values match.
   string code1 = large1 + middle1 + little1 + consecutive1;
   string code2 = large2 + middle2 + little2 + consecutive2;
   // OleDb binds the ? placeholders by position, not by name, so code1 must be added before code2
   // to become the lower bound.
   cmd.Parameters.AddWithValue("@code1", code1);
   cmd.Parameters.AddWithValue("@code2", code2);
  }
  private string Q_コード(string テーブル名)
  {
   // Wraps the table in a derived table that adds the joined column コード, so the outer WHERE can
   // filter on it.
   return "(SELECT 大分類+中分類+小分類+連番 AS コード, * FROM " + テーブル名 + ")";
  }
 }
}
