using System;
using System.Text;
using ADODB;
using AxWIBUKEYLib;
using nsDbAdoAccess;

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
