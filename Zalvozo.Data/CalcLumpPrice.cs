/*
 * Scales base unit prices across four top-level cost trees of an estimate by percentage entries.
 * CalcNode recurses through non-base nodes, FindList picks the entry whose 対象 matches the base
 * price's category, and Check vetoes an entry that the exclusion list names under a matching
 * execution-price parent. Changes are made in place, so a second Calc applies every percentage
 * again.
 */
using System.Collections.Generic;

namespace Zalvozo.Data
{
	public static class CalcLumpPrice
	{
		public static void Calc( ZalvozoData ed, List<LumpPriceData> lumpPriceList, List<LumpPriceData> lumpPriceListOut )
		{
			CalcNode( ed.直接工事, lumpPriceList, lumpPriceListOut );
			CalcNode( ed.共通仮設, lumpPriceList, lumpPriceListOut );
			CalcNode( ed.現場管理, lumpPriceList, lumpPriceListOut );
			CalcNode( ed.一般管理, lumpPriceList, lumpPriceListOut );
		}

		/// <summary>
		/// Only the direct children of en are tested; a base-price node's own children are never
		/// visited.
		/// </summary>
		private static void CalcNode( EsconNode en, List<LumpPriceData> lumpPriceList, List<LumpPriceData> lumpPriceListOut )
		{
			foreach ( EsconNode child in en.Child )
			{
				//基本単価以外は下位を再帰的に処理する
				if ( child.ClassType != EsconCalssType.PriceBase )
				{
					CalcNode( child, lumpPriceList, lumpPriceListOut );
					continue;
				}

				PriceBase priceBase = (PriceBase)child;
				LumpPriceData lumpPriceData = FindList( priceBase.単価区分, lumpPriceList );
				if ( lumpPriceData != null )
				{
					if ( Check( en, lumpPriceData, lumpPriceListOut ) )
					{
						// An entry 単価 of 95 turns a price of 2000 into 1900; the entry 数量 scales
						// quantity the same way, and 100 leaves values as they are.
						priceBase.単価 *= lumpPriceData.単価 / 100;
						//計算は労務区分ごとの金額から単価を出し直すので、そちらも変換する
						for ( int i = 0; i < priceBase.労務金額.Length; i++ )
						{
							priceBase.労務単価[ i ] *= lumpPriceData.単価 / 100;
							priceBase.労務金額[ i ] *= lumpPriceData.単価 / 100;
						}
						priceBase.数量 *= lumpPriceData.数量 / 100;
					}
				}
			}
		}

		/// <summary>
		/// 単価変換から除く項目かをﾁｪｯｸする
		/// </summary>
		/// <param name="en"></param>
		/// <param name="lpd"></param>
		/// <returns></returns>
		private static bool Check( EsconNode en, LumpPriceData lpd, List<LumpPriceData> lumpPriceListOut )
		{
			foreach ( LumpPriceData lpd2 in lumpPriceListOut )
			{
				// The ClassType test comes before the cast, so en is cast to PriceBase only when
				// it is an execution-price node.
				if ( ( lpd2.対象 == lpd.対象 )
					&& ( en.ClassType == EsconCalssType.PriceExecution )
					&& ( ((PriceBase)en).大分類 == lpd2.大分類 ) )
				{
					return false;
				}
			}
			return true;
		}

		private static LumpPriceData FindList( e単価区分 単価区分, List<LumpPriceData> lumpPriceList )
		{
			string target = "";
			switch ( 単価区分 )
			{
				case e単価区分.資材:
					target = "材料";
					break;
				case e単価区分.市場単価:
					target = "市場単価";
					break;
				case e単価区分.労務:
					target = "労務";
					break;
				case e単価区分.機械損料:
					target = "損料";
					break;
				case e単価区分.油脂類:
					//油脂類は一括経費
					break;
			}
			foreach ( LumpPriceData lpd in lumpPriceList )
			{
				if ( lpd.対象 == target )
				{
					return lpd;
				}
			}
			return null;
		}

		public class LumpPriceData
		{
			public string 対象;
			public string 大分類;
			public double 数量;
			public double 単価;
		}
	}
}
