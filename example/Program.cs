using System;
using System.Data.OleDb;
using System.IO;
using System.Text;
using ADODB;
using AxWIBUKEYLib;
using nsDbAdoAccess;
using Zalvozo.Data;

namespace Example
{
	/// <summary>
	/// Calls the libraries the way the rest of the program would. Run it from its output folder (db/ and libEswL.so are there).
	/// </summary>
	static class Program
	{
		static void Main()
		{
			Console.OutputEncoding = new UTF8Encoding(false);
			DbAdoAccessとWibukey();
			設計書の作成と保存();
		}

		/// <summary>
		/// nsDbAdoAccess: opens the master database and reads the three recordsets; AxWIBUKEYLib: the control's WkNetResult event.
		/// </summary>
		static void DbAdoAccessとWibukey()
		{
			var db = new DbAdoAccess();
			if (!db.IsConnect())
			{
				return;
			}
			Console.WriteLine("データベース: " + EswL.GetDbName());

			db.MST_TANI("SELECT 単位コード, 単位名 FROM MST_単位 ORDER BY 単位コード");
			Print("MST_単位", db.m_RS_mst_tani, "単位コード", "単位名");
			db.LCC_分類("SELECT 分類コード, 分類名 FROM LCC_分類 ORDER BY 分類コード");
			Print("LCC_分類", db.m_RS_LCC_分類, "分類コード", "分類名");
			db.LCC_系統("SELECT 系統コード, 系統名 FROM LCC_系統 ORDER BY 系統コード");
			Print("LCC_系統", db.m_RS_LCC_系統, "系統コード", "系統名");
			db.ConnectionClose();

			using (var wibukey = new AxWibukey())
			{
				wibukey.OnWkNetResult += (sender, e) => Console.WriteLine("WkNetResult を受け取りました (sender: " + sender.GetType().Name + ")");
				// The control's event sink, as the control would call it.
				new AxWibukeyEventMulticaster(wibukey).WkNetResult();
			}
		}

		/// <summary>
		/// Zalvozo.Data: loads the master data, makes an estimate with a few items, calculates it, saves it and opens it again.
		/// </summary>
		static void 設計書の作成と保存()
		{
			var cn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + Directory.GetCurrentDirectory() + @"\db\" + EswL.GetDbName() + ".mdb;");
			cn.Open();
			Constant.Initialize(cn);
			Console.WriteLine("経費費目: " + Constant.Expense.Count + " 件");

			// 積算基準 0 (the first of Constant.Sisin); the cover's settings are made in the callback.
			var ed = new ZalvozoData(0, 鏡 => 鏡.工事名称[0] = "河川護岸工事");
			var 工種 = new Assortment(ed, "護岸工");
			ed.直接工事.Child[0].AppendChild(工種);
			// Prices of list 1 (単価番号), labour class 1 (昼間); quantities rounded to 3 decimals.
			工種.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 1, 20, ed.鏡.設計区分, true, 3));
			工種.AppendChild(DBData.GetPriceData(cn, "ZA", "01", "01", "0001", 1, 1, 35.5, ed.鏡.設計区分, true, 3));
			工種.AppendChild(DBData.GetPriceData(cn, "KK", "01", "01", "0001", 1, 1, 4, ed.鏡.設計区分, true, 3));
			cn.Close();

			ed.doCalc();
			Console.WriteLine("設計書 (" + ed.鏡.積算基準名 + "):");
			PrintTotals(ed);

			string path = Path.Combine(Path.GetTempPath(), "Example設計書.xml");
			ed.SaveAs(path);
			Console.WriteLine("保存: " + path);

			var opened = new ZalvozoData(path);
			opened.doCalc();
			Console.WriteLine("開いた設計書 (" + opened.鏡.設計書番号 + "):");
			PrintTotals(opened);
			File.Delete(path);
		}

		static void PrintTotals(ZalvozoData ed)
		{
			Console.WriteLine("  直接工事費 " + ed.直接工事費(0).ToString("N0"));
			Console.WriteLine("  共通仮設費 " + ed.共通仮設費(0).ToString("N0"));
			Console.WriteLine("  純工事費   " + ed.純工事費(0).ToString("N0"));
			Console.WriteLine("  現場管理費 " + ed.現場管理費(0).ToString("N0"));
			Console.WriteLine("  工事原価   " + ed.工事原価(0).ToString("N0"));
			Console.WriteLine("  一般管理費 " + ed.一般管理費(0).ToString("N0"));
			Console.WriteLine("  工事価格   " + ed.工事価格(0).ToString("N0"));
			Console.WriteLine("  消費税     " + ed.消費税(0).ToString("N0"));
			Console.WriteLine("  請負工事費 " + ed.請負工事費(0).ToString("N0"));
		}

		static void Print(string title, Recordset rs, string codeField, string nameField)
		{
			Console.WriteLine(title + ":");
			while (!rs.EOF)
			{
				Console.WriteLine("  " + rs.Fields[codeField].Value + " " + rs.Fields[nameField].Value);
				rs.MoveNext();
			}
		}
	}
}
