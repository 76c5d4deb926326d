/*
 * Holds the settings that correct overhead amounts and rates after calculation: the correction
 * type, an on/off flag, per-item overrides for the three rate groups and two amounts. It reads and
 * writes them as the 計算結果 XML element. Clone copies by writing that element and reading it back,
 * so the copy shares no list with the original.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace Zalvozo.Data
{
	/// <summary>
	/// 計算結果補正（計算後に諸経費の金額・率を補正する）
	/// </summary>
	public class CalcRes : EsconNode
	{
		/// <summary>
		/// 補正タイプ
		/// </summary>
		public enum eReviseType
		{
			/// <summary>
			/// Saved as its integer (Price 0, PriceFixed 1, Ratio 2), so reordering these members
			/// changes how existing files are read.
			/// </summary>
			Price,			// 金額補正（入力金額から率を求めて計算し直す）
			PriceFixed,		// 金額補正（入力金額をそのまま金額とする）
			Ratio			// 比率補正（入力値を率とする）
		}

		public eReviseType ReviseType;
		/// <summary>
		/// 補正の有無。falseのときは補正項目を使わず通常の率計算を行う
		/// </summary>
		public bool Revise;

		/// <summary>
		/// 補正項目。名称が一致する率分に、Priceを金額(金額補正)または率(比率補正)として使う
		/// </summary>
		public List<Trial.RateItem> 共通仮設項目;
		public List<Trial.RateItem> 現場管理項目;
		public List<Trial.RateItem> 一般管理項目;

		/// <summary>
		/// 金額補正では金額、比率補正では率(%)
		/// </summary>
		public double 間接労務費;
		public double 工場管理費;

		public CalcRes() : base( EsconCalssType.Non )
		{
			this.ReviseType = eReviseType.Price;
			this.Revise = false;
			this.共通仮設項目 = new List<Trial.RateItem>();
			this.現場管理項目 = new List<Trial.RateItem>();
			this.一般管理項目 = new List<Trial.RateItem>();
			this.間接労務費 = 0;
			this.工場管理費 = 0;
		}

		/// <summary>
		/// Chains to this() first, so the three lists exist before GetRateItem fills them by ref
		/// and the defaults stay for missing elements.
		/// </summary>
		public CalcRes( XmlNode xmlNode, string version ) : this()
		{
			// Passes Price as the fallback when 補正タイプ is absent.
			this.ReviseType = (eReviseType)Sogo.Tools.Xml.GetValueInt( xmlNode, "補正タイプ", (int)eReviseType.Price );
			this.Revise = Sogo.Tools.Xml.GetValueBool( xmlNode, "補正の有無" );
			this.間接労務費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "間接労務費" );
			this.工場管理費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "工場管理費" );

			Trial.GetRateItem( xmlNode, "共通仮設項目", ref this.共通仮設項目 );
			Trial.GetRateItem( xmlNode, "現場管理項目", ref this.現場管理項目 );
			Trial.GetRateItem( xmlNode, "一般管理項目", ref this.一般管理項目 );
		}

		public override XmlNode CreateXMLNode( ZalvozoData ed )
		{
			XmlElement xmlNode = ed.CreateElement( "計算結果" );
			xmlNode.AppendChild( ed.CreateElement( "補正タイプ", Convert.ToString( (int)this.ReviseType ) ) );
			xmlNode.AppendChild( ed.CreateElement( "補正の有無", Convert.ToString( this.Revise ) ) );
			xmlNode.AppendChild( ed.CreateElement( "間接労務費", Convert.ToString( this.間接労務費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "工場管理費", Convert.ToString( this.工場管理費 ) ) );

			Trial.CreateXMLNode( ed, "共通仮設項目", ref xmlNode, this.共通仮設項目 );
			Trial.CreateXMLNode( ed, "現場管理項目", ref xmlNode, this.現場管理項目 );
			Trial.CreateXMLNode( ed, "一般管理項目", ref xmlNode, this.一般管理項目 );

			return xmlNode;
		}

		/// <summary>
		/// 複製を返す
		/// </summary>
		/// <returns>複製</returns>
		public override EsconNode Clone()
		{
			// The copy is read back with the running ProductVersion as its version.
			return new CalcRes( this.CreateXMLNode( new ZalvozoData() ), Application.ProductVersion );
		}
	}
}
