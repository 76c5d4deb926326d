/*
 * Holds the general management cost section as a node tree plus a stacked amount, built either
 * fresh or from saved XML, and writes it back as a 一般管理費 element. The fresh tree is one 一般管理費計
 * assortment whose first child is a 工事原価 note item. 工事原価 and 工種比率 both read through Child[0], so
 * that layout must also hold after loading. 積上分 is saved alongside org積上分, which CreateOrg fills
 * with a snapshot of it.
 */
using System;
using System.Xml;

namespace Zalvozo.Data
{
	/// <summary>
	/// 一般管理費
	/// </summary>
	public class GeneralUpkeep : EsconNode
	{
		public double 積上分;
		public double org積上分;
		public GeneralUpkeep( ZalvozoData ed )
			: base( EsconCalssType.Assortment )
		{
			Assortment asm = new Assortment( ed, "一般管理費計" );
			this.AppendChild( asm );
			EsconNode en = asm.AppendChild( new Others( "工事原価" ) );
			en.規格 = "この項目は金額に直接含まれません。";
		}
		public EsconNode 工事原価
		{
			get
			{
				return this.Child[ 0 ].Child[ 0 ];
			}
		}

		public GeneralUpkeep( XmlNode xmlNode, string version )
			: base( EsconCalssType.Assortment )
		{
			this.積上分 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "積上分" );
			this.org積上分 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "org積上分" );
			foreach ( XmlNode node in xmlNode.ChildNodes )
			{
				if ( node.Name == "分類" )
				{
					this.AppendChild( new Assortment( node, version ) );
				}
				else if ( node.Name == "明細" )
				{
					// The first attribute picks the detail type; 明細 elements with any other value,
					// and elements with any other name, are skipped.
					if ( node.Attributes[ 0 ].Value == "基本単価" )
					{
						this.AppendChild( new PriceBase( node, version ) );
					}
					else if ( node.Attributes[ 0 ].Value == "施工単価" )
					{
						this.AppendChild( new PriceExecution( node, version ) );
					}
					else if ( node.Attributes[ 0 ].Value == "重機" )
					{
						this.AppendChild( new PriceHeavy( node, version ) );
					}
				}
			}
		}
		public override XmlNode CreateXMLNode( ZalvozoData ed )
		{
			XmlElement xmlNode = ed.CreateElement( "一般管理費" );
			xmlNode.AppendChild( ed.CreateElement( "積上分", Convert.ToString( this.積上分 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "org積上分", Convert.ToString( this.org積上分 ) ) );
			foreach ( EsconNode child in this.Child )
			{
				xmlNode.AppendChild( child.CreateXMLNode( ed ) );
			}
			return xmlNode;
		}

		public void CreateOrg()
		{
			base.CreateOrg();
			this.org積上分 = this.積上分;
		}

		public override EsconNode Clone()
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		/// <summary>
		/// 工種比率(工種是/工種計)ﾌﾚｰﾑ利用用
		/// </summary>
		public double 工種比率
		{
			get
			{
				double 合意単価計 = 0;
				double 原本単価計 = 0;
				// Only assortment children of the first child count; with 施工 prices totalling 900
				// and 労務 prices totalling 1000 the ratio is 0.9.
				foreach ( EsconNode en in this.Child[ 0 ].Child )
				{
					if ( en.ClassType == EsconCalssType.Assortment )
					{
						合意単価計 += en.PriceData[ (int)e価格.施工 ].単価;
						原本単価計 += en.PriceData[ (int)e価格.労務 ].単価;
					}
				}
				// With no original-price total the ratio is reported as 0 instead of dividing by zero.
				if ( 原本単価計 == 0 )
				{
					return 0;
				}
				return ( 合意単価計 / 原本単価計 );
			}
		}

	}
}
