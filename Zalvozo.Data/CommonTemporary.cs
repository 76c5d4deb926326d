/*
 * Represents the common temporary cost part of an estimate, saved as the 共通仮設 XML element with its
 * 積上分 and org純工事費 values and its child tree. A new one is built as 共通仮設費計 with 直接工事費 as its first
 * child, which the 直接工事費 property reads by position. 工種比率 compares the agreed prices of the
 * categories under it with their original prices. Clone round-trips the XML under a 合意変更 cover.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Zalvozo.Data
{
	/// <summary>
	/// 共通仮設費
	/// </summary>
	public class CommonTemporary : EsconNode
	{
		/// <summary>
		/// 積上分
		/// </summary>
		public double 積上分;
		/// <summary>
		/// 設計変更時の純工事費(原本)
		/// </summary>
		public double org純工事費;

		/// <summary>
		/// 新規は「共通仮設費計」の分類を１つ持ち、その最初の子が「直接工事費」。直接工事費プロパティはその位置を使う
		/// </summary>
		public CommonTemporary( ZalvozoData ed )
			: base( EsconCalssType.Assortment )
		{
			Assortment asm = new Assortment( ed, "共通仮設費計" );
			this.AppendChild( asm );
			// 直接工事費は率計算の対象額を持つだけで、金額には直接含まれない
			EsconNode en = asm.AppendChild( new Others( "直接工事費" ) );
			en.規格 = "この項目は金額に直接含まれません。";
		}

		public CommonTemporary( XmlNode xmlNode, string version )
			: base( EsconCalssType.Assortment )
		{
			this.積上分 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "積上分" );
			this.org純工事費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "org純工事費" );
			//子供を探索していく(値の要素はCreateNodeがnullを返す)
			foreach ( XmlNode node in xmlNode.ChildNodes )
			{
				EsconNode child = EsconNode.CreateNode( node, version );
				if ( child != null )
				{
					this.AppendChild( child );
				}
			}
		}

		/// <summary>
		/// XMLノードを構築
		/// </summary>
		public override XmlNode CreateXMLNode( ZalvozoData ed )
		{
			XmlElement xmlNode = ed.CreateElement( "共通仮設" );
			xmlNode.AppendChild( ed.CreateElement( "積上分", Convert.ToString( this.積上分 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "org純工事費", Convert.ToString( this.org純工事費 ) ) );
			// Children go out in list order, which keeps 共通仮設費計 first for the properties after a
			// reload.
			foreach ( EsconNode child in this.Child )
			{
				xmlNode.AppendChild( child.CreateXMLNode( ed ) );
			}
			return xmlNode;
		}

		/// <summary>
		/// 複製を返す
		/// </summary>
		/// <returns>複製</returns>
		public override EsconNode Clone()
		{
			// org・mut・mutorgも書き出されるよう、合意変更の鏡を持つ仮のデータでXMLにして読み直す
			ZalvozoData ed = new ZalvozoData();
			ed.鏡 = new Cover();
			ed.鏡.設計区分 = e設計区分.合意変更;
			return new CommonTemporary( this.CreateXMLNode( ed ), Application.ProductVersion );
		}

		#region プロパティ
		/// <summary>
		/// 直接工事費
		/// </summary>
		/// <remarks>共通仮設費計の最初の子(Others型 直接工事費)を返す。共通仮設費率の対象額を持つ</remarks>
		public EsconNode 直接工事費
		{
			get
			{
				// This depends on 共通仮設費計 being the first child and 直接工事費 being its first child. A
				// loaded tree has that shape only if the file keeps that order.
				return this.Child[ 0 ].Child[ 0 ];
			}
		}
		/// <summary>
		/// 工種比率
		/// </summary>
		/// <remarks>共通仮設費計の下の分類について、合意単価の計を原本単価の計で割った値を返す。</remarks>
		public double 工種比率
		{
			get
			{
				double 単価合計 = 0.0;
				double 基本単価計 = 0.0;
				foreach ( EsconNode en in this.Child[ 0 ].Child )
				{
					// Only Assortment children count, so the 直接工事費 Others item and every other
					// type are skipped.
					if ( en.ClassType == EsconCalssType.Assortment )
					{
						単価合計 += en.PriceData[ 2 ].単価;
						基本単価計 += en.PriceData[ 1 ].単価;
					}
				}
				// 分類がない、または原本の計が0なら0を返す
				if ( 基本単価計 == 0.0 ) return 0.0;
				// Example: agreed totals of 900 and original totals of 1000 give 0.9.
				return 単価合計 / 基本単価計;
			}
		}
		#endregion
	}
}
