/*
 * Reads price items from the unit price master over an open OleDb connection. GetPriceData looks
 * up one row by its four codes, reads that row's price details for a chosen price number, and
 * builds a PriceBase with a rounded quantity and, if asked, its comment. The other methods build a
 * code filter and turn type codes into text.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Sogo.Tools;

namespace Zalvozo.Data
{
	/// <summary>
	/// 単価マスタ(MST_単価)の読み出し
	/// </summary>
	public static class DBData
	{
		/// <summary>
		/// 単価マスタの1行とその価格(MST_単価_明細)から基本単価を作る
		/// </summary>
		/// <param name="cn">開いている単価マスタの接続</param>
		/// <param name="large">大分類</param>
		/// <param name="middle">中分類</param>
		/// <param name="little">小分類</param>
		/// <param name="consecutive">連番</param>
		/// <param name="単価番号">価格を取る単価番号(MST_単価_明細.T_NO1)</param>
		/// <param name="労務">労務区分(1から、MST_単価_明細.T_NO2)</param>
		/// <param name="数量">設定する数量</param>
		/// <param name="設計区分">変更設計なら変更追加になる</param>
		/// <param name="コメント">MST_施工拡張のコメントも読むか</param>
		/// <param name="numDigit">数量を四捨五入する桁</param>
		/// <returns>基本単価。コードが単価マスタにない場合はnull</returns>
		public static PriceBase GetPriceData(OleDbConnection cn, string large, string middle, string little, string consecutive,
			int 単価番号, int 労務, double 数量, e設計区分 設計区分, bool コメント, int numDigit)
		{
			// OleDb binds ? markers by position, so parameters must be added in the WHERE clause's
			// order: the four codes, then T_NO1.
			OleDbCommand priceCommand = new OleDbCommand(
				"SELECT MST_単価.*, MST_単位.単位名 AS 単位名称 FROM MST_単価 LEFT JOIN MST_単位 ON MST_単価.単位コード = MST_単位.単位コード" +
				" WHERE MST_単価.大分類 = ? AND MST_単価.中分類 = ? AND MST_単価.小分類 = ? AND MST_単価.連番 = ?", cn);
			AddCodeParameters(priceCommand, large, middle, little, consecutive);
			OleDbDataReader priceReader = priceCommand.ExecuteReader();
			PriceBase ret = null;
			// Only the first matching row is used; with no match, null is returned.
			if (priceReader.Read())
			{
				OleDbCommand detailsCommand = new OleDbCommand(
					"SELECT * FROM MST_単価_明細 WHERE 大分類 = ? AND 中分類 = ? AND 小分類 = ? AND 連番 = ? AND T_NO1 = ? ORDER BY T_NO2", cn);
				AddCodeParameters(detailsCommand, large, middle, little, consecutive);
				detailsCommand.Parameters.AddWithValue("@T_NO1", 単価番号);
				OleDbDataReader detailsReader = detailsCommand.ExecuteReader();
				ret = new PriceBase(priceReader, detailsReader, priceReader["単価区分"].ToString().Trim(),
					単価番号, 労務, large, middle, little, 設計区分);
				// Closed before GetComment issues its own command on cn, while priceReader stays
				// open until the end.
				detailsReader.Close();
				// Example: a 数量 of 1.23456 with numDigit 3 gives 1.235.
				ret.数量 = SMath.ToHalfAdjust(数量, numDigit);
				if (コメント)
				{
					ret.GetComment(cn);
				}
			}
			priceReader.Close();
			return ret;
		}

		/// <summary>
		/// コードで1行を選ぶWHERE句(値を埋め込む。呼び出し側がパラメータを渡さないため)
		/// </summary>
		public static string CreateWhere(string large, string middle, string little, string consecutive)
		{
			// Example: Quote turns O'K into 'O''K' and null into ''.
			return "大分類 = " + Quote(large) + " AND 中分類 = " + Quote(middle) +
				" AND 小分類 = " + Quote(little) + " AND 連番 = " + Quote(consecutive);
		}

		/// <summary>
		/// 単価区分を文字列で返す
		/// </summary>
		public static string PriceTypeConvertToString(e単価区分 単価区分)
		{
			return 単価区分.ToString();
		}

		/// <summary>
		/// 労務区分を労務名称で返す。労務コードにない区分は空文字
		/// </summary>
		public static string LaborTypeConvertToString(int 労務区分, List<string> 労務名称, List<string> 労務コード)
		{
			// Example: with codes {"1","2"}, a 労務区分 of 2 matches index 1 and gives 労務名称[1], while
			// 3 gives "".
			int index = 労務コード.IndexOf(労務区分.ToString());
			return index < 0 ? "" : 労務名称[index];
		}

		private static void AddCodeParameters(OleDbCommand cmd, string large, string middle, string little, string consecutive)
		{
			cmd.Parameters.AddWithValue("@大分類", large);
			cmd.Parameters.AddWithValue("@中分類", middle);
			cmd.Parameters.AddWithValue("@小分類", little);
			cmd.Parameters.AddWithValue("@連番", consecutive);
		}

		private static string Quote(string value)
		{
			return "'" + (value ?? "").Replace("'", "''") + "'";
		}
	}
}
