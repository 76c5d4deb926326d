/*
 * Represents the direct construction part of an estimate: its amounts before truncation and a
 * child tree, saved as the 直接工事 XML element. Loading rebuilds the children through
 * EsconNode.CreateNode. Saving writes the two values and then every child. Clone round-trips that
 * XML under a 合意変更 cover.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace Zalvozo.Data
{
	/// <summary>
	/// 直接工事
	/// </summary>
	public class Classification : EsconNode
	{
		/// <summary>
		/// 切り捨て前の直接工事費
		/// </summary>
		public double 丸め前;
		/// <summary>
		/// 合意時の切り捨て前の直接工事費
		/// </summary>
		public double Mutual丸め前;

		/// <summary>
		/// 直接工事は「直接工事費計」の分類を１つだけ持ち、工種はその子に並ぶ
		/// </summary>
		public Classification( ZalvozoData ed )
			: base( EsconCalssType.Assortment )
		{
			// 直接工事費計は常に先頭の子(Child[0])でなければならない
			this.AppendChild( new Assortment( ed, "直接工事費計" ) );
		}

		public Classification( XmlNode xmlNode, string version )
			: base( EsconCalssType.Assortment )
		{
			this.丸め前 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "丸め前" );
			this.Mutual丸め前 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "Mutual丸め前" );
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
			XmlElement xmlNode = ed.CreateElement( "直接工事" );
			xmlNode.AppendChild( ed.CreateElement( "丸め前", Convert.ToString( this.丸め前 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "Mutual丸め前", Convert.ToString( this.Mutual丸め前 ) ) );
			// Children are written in list order, so 直接工事費計 stays first when the file is loaded
			// again.
			foreach ( EsconNode child in this.Child )
			{
				xmlNode.AppendChild( child.CreateXMLNode( ed ) );
			}
			return xmlNode;
		}

		/// <summary>
		/// 合意データを作る。初回の変更では合意単価と一緒に切り捨て前の直接工事費も記憶する
		/// </summary>
		public new void CreateMutualOrg( e分類計算 分類計算, int 変更回数 )
		{
			// Declared with new, so this runs only through a Classification reference. Through an
			// EsconNode reference the base version runs and Mutual丸め前 stays unchanged.
			base.CreateMutualOrg( 分類計算, 変更回数 );
			// 合意単価(PriceData[2])を取るのと同じ初回だけ記憶する
			if ( 変更回数 == 1 )
				this.Mutual丸め前 = this.丸め前;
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
			// Reading back rebuilds every child, so the copy shares no node with the original.
			return new Classification( this.CreateXMLNode( ed ), Application.ProductVersion );
		}
	}
}
