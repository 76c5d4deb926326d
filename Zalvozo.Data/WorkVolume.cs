/*
 * Stores 日作業量, 編成数, 作業日数, 補正 and the two 計算方法 codes for one item, keyed by the same four code
 * strings that PriceBase uses. The XML constructor applies the plain constructor's defaults first
 * and then reads each element, and CreateXMLNode writes the same element names back, so a saved
 * node reloads its values. The static tables supply the default 計算方法 values for each
 * EsconCalssType.
 */
using System;
using System.Xml;
using Sogo.Tools;

namespace Zalvozo.Data
{
	public class WorkVolume
	{
		public string 大分類;
		public string 中分類;
		public string 小分類;
		public string 連番;
		public int 計算方法1;
		public int 計算方法2;
		public double T;
		public double 日作業量;
		public double 編成数;
		public double 作業日数;
		public double 補正;
		public double 割戻作業日数;
		public string StartDay;
		public int Result;

		/// <summary>
		/// 編成数 and 補正 start at 1 and Result at -1; the two 計算方法 values come from the non-User
		/// tables.
		/// </summary>
		public WorkVolume (EsconCalssType classType)
		{
			this.編成数 = 1;
			this.計算方法1 = WorkVolume.Get計算方法1 (classType);
			this.計算方法2 = WorkVolume.Get計算方法2 (classType);
			this.補正 = 1;
			this.Result = -1;
		}

		public WorkVolume (XmlNode xmlNode, string version, EsconCalssType classType)
			: this (classType)
		{
			// A null node keeps every constructor default and leaves the code fields and StartDay
			// null.
			if (xmlNode == null) {
				return ;
			}
			this.大分類 = Xml.GetValueString (xmlNode, "大分類");
			this.中分類 = Xml.GetValueString (xmlNode, "中分類");
			this.小分類 = Xml.GetValueString (xmlNode, "小分類");
			this.連番 = Xml.GetValueString (xmlNode, "連番");
			this.計算方法1 = Xml.GetValueInt (xmlNode, "計算方法1", WorkVolume.Get計算方法1 (classType));
			this.計算方法2 = Xml.GetValueInt (xmlNode, "計算方法2", WorkVolume.Get計算方法2 (classType));
			this.T = Xml.GetValueDouble (xmlNode, "T");
			this.日作業量 = Xml.GetValueDouble (xmlNode, "日作業量");
			// Unlike 補正 and Result, 編成数 gets no explicit fallback here, so the constructor's 1 is
			// overwritten even when the element is missing.
			this.編成数 = Xml.GetValueDouble (xmlNode, "編成数");
			this.作業日数 = Xml.GetValueDouble (xmlNode, "作業日数");
			this.補正 = Xml.GetValueDouble (xmlNode, "補正", 1);
			this.割戻作業日数 = Xml.GetValueDouble (xmlNode, "割戻作業日数");
			this.StartDay = Xml.GetValueString (xmlNode, "StartDay");
			this.Result = Xml.GetValueInt (xmlNode, "Result", -1);
		}

		public XmlNode CreateXMLNode (ZalvozoData ed)
		{
			// The outer element and one of its children are both named 日作業量.
			XmlNode aNode = ed.CreateElement ("日作業量");
			aNode.AppendChild (ed.CreateElement ("大分類", this.大分類));
			aNode.AppendChild (ed.CreateElement ("中分類", this.中分類));
			aNode.AppendChild (ed.CreateElement ("小分類", this.小分類));
			aNode.AppendChild (ed.CreateElement ("連番", this.連番));
			aNode.AppendChild (ed.CreateElement ("計算方法1", this.計算方法1.ToString ()));
			aNode.AppendChild (ed.CreateElement ("計算方法2", this.計算方法2.ToString ()));
			aNode.AppendChild (ed.CreateElement ("T", this.T.ToString ()));
			aNode.AppendChild (ed.CreateElement ("日作業量", this.日作業量.ToString ()));
			aNode.AppendChild (ed.CreateElement ("編成数", this.編成数.ToString ()));
			aNode.AppendChild (ed.CreateElement ("作業日数", this.作業日数.ToString ()));
			aNode.AppendChild (ed.CreateElement ("補正", this.補正.ToString ()));
			aNode.AppendChild (ed.CreateElement ("割戻作業日数", this.割戻作業日数.ToString ()));
			aNode.AppendChild (ed.CreateElement ("StartDay", this.StartDay));
			aNode.AppendChild (ed.CreateElement ("Result", this.Result.ToString ()));
			return aNode;
		}

		/// <summary>
		/// Every listed class type yields 3 and an unlisted value yields 0; Get計算方法1User holds the
		/// same table.
		/// </summary>
		public static int Get計算方法1 (EsconCalssType classType)
		{
			switch (classType) {
			case EsconCalssType.Assortment:
				return 3;
			case EsconCalssType.Non:
				return 3;
			case EsconCalssType.Others:
				return 3;
			case EsconCalssType.PriceBase:
				return 3;
			case EsconCalssType.PriceExecution:
				return 3;
			case EsconCalssType.PriceHeavy:
				return 3;
			case EsconCalssType.PrintDummy:
				return 3;
			case EsconCalssType.Ratio:
				return 3;
			case EsconCalssType.RatioAccumulate:
				return 3;
			}
			return 0;
		}

		public static int Get計算方法1User (EsconCalssType classType)
		{
			switch (classType) {
			case EsconCalssType.Assortment:
				return 3;
			case EsconCalssType.Non:
				return 3;
			case EsconCalssType.Others:
				return 3;
			case EsconCalssType.PriceBase:
				return 3;
			case EsconCalssType.PriceExecution:
				return 3;
			case EsconCalssType.PriceHeavy:
				return 3;
			case EsconCalssType.PrintDummy:
				return 3;
			case EsconCalssType.Ratio:
				return 3;
			case EsconCalssType.RatioAccumulate:
				return 3;
			}
			return 0;
		}

		/// <summary>
		/// Only Assortment yields 1; every other listed type, and any unlisted value, yields 0.
		/// </summary>
		public static int Get計算方法2 (EsconCalssType classType)
		{
			switch (classType) {
			case EsconCalssType.Assortment:
				return 1;
			case EsconCalssType.Non:
				return 0;
			case EsconCalssType.Others:
				return 0;
			case EsconCalssType.PriceBase:
				return 0;
			case EsconCalssType.PriceExecution:
				return 0;
			case EsconCalssType.PriceHeavy:
				return 0;
			case EsconCalssType.PrintDummy:
				return 0;
			case EsconCalssType.Ratio:
				return 0;
			case EsconCalssType.RatioAccumulate:
				return 0;
			}
			return 0;
		}

		/// <summary>
		/// This table differs from Get計算方法2 only for PriceExecution, which yields 1 here.
		/// </summary>
		public static int Get計算方法2User (EsconCalssType classType)
		{
			switch (classType) {
			case EsconCalssType.Assortment:
				return 1;
			case EsconCalssType.Non:
				return 0;
			case EsconCalssType.Others:
				return 0;
			case EsconCalssType.PriceBase:
				return 0;
			case EsconCalssType.PriceExecution:
				return 1;
			case EsconCalssType.PriceHeavy:
				return 0;
			case EsconCalssType.PrintDummy:
				return 0;
			case EsconCalssType.Ratio:
				return 0;
			case EsconCalssType.RatioAccumulate:
				return 0;
			}
			return 0;
		}

		/// <summary>
		/// Returns 0 for a zero 日作業量. Otherwise 補正 × 日作業量 is rounded by SMath.ToHalfAdjust with 1,
		/// and a rounded result of 0 is raised to 0.1, so a nonzero 日作業量 never shows as 0.
		/// </summary>
		public double 日作業量_ {
			get {
				if (this.日作業量 == 0) {
					return 0;
				}
				double aValue = SMath.ToHalfAdjust (this.補正 * this.日作業量, 1);
				if (aValue == 0) {
					aValue = 0.1;
				}
				return aValue;
			}
		}

		/// <summary>
		/// Empty when 日作業量 is zero or 補正 is exactly 1. Otherwise both values are formatted to one
		/// decimal, so 12.5 and 0.8 give "12.5×0.8".
		/// </summary>
		public string Str日作業量 {
			get {
				if (this.日作業量 == 0 || this.補正 == 1) {
					return "";
				}
				return this.日作業量.ToString ("0.0") + "×" + this.補正.ToString ("0.0");
			}
		}
	}
}
