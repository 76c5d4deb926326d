/*
 * Holds a trial cost calculation sheet: a chain of totals from direct construction cost through
 * general management cost to the contract amount, three lists of named rate items, a Revise set of
 * percentages and its own cover. All values are stored numbers, and nothing here computes one
 * total from another. The XML constructor reads each field back from the element that
 * CreateXMLNode writes. GetRateItem and the static CreateXMLNode handle the repeated rate-item
 * elements in matching shapes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Zalvozo.Data
{
	/// <summary>
	/// 制度改正　試し計算シート
	/// </summary>
	public class Trial : EsconNode
	{
		/// <summary>
		/// One named amount in a rate-item list, saved as 名称 and 金額 children of an element named
		/// after the list.
		/// </summary>
		public class RateItem
		{
			public string Name;
			public double Price;
		}

		/// <summary>
		/// Stored and saved as an integer; this class does not interpret its values.
		/// </summary>
		public int タイプ;
		/// <summary>
		/// The sheet's own cover, replaced on load by one read from the 設計書鏡 child.
		/// </summary>
		public Cover 鏡;

		public double 直接工事費;	//工事内訳書明細欄の合計
		public double 処分費;

		public double 共通仮設費率対象外;
		public double 現場管理費率対象外;
		public double 一般管理費率対象外;		//この金額は一般管理費に一切影響を与えない

		public double 共通仮設費;
		/// <summary>
		/// Left null by the parameterless constructor; GetRateItem assigns it on load, and a null
		/// list is skipped when saving.
		/// </summary>
		public List<RateItem> 共通仮設項目;
		public double 共通仮設処分費;
		public double 共通仮設現場管理費率対象外;
		public double 共通仮設一般管理費率対象外;		//この金額は一般管理費に一切影響を与えない

		public double 純工事費;		//直接工事費+共通仮設費-共通仮設率対象外

		public double 現場管理費;
		public List<RateItem> 現場管理項目;
		public double 現場管理一般管理費率対象外;		//この金額は一般管理費に一切影響を与えない

		public double 工事原価;		//純工事費+現場管理費

		public double 工場製作費;	//設計書鏡で算出した値

		public double 間接労務費;
		public double 工場管理費;
		public double 工場原価;		//工場製作費-間接労務費

		public double 一般管理費;
		public List<RateItem> 一般管理項目;	//対象外金額+共通仮設+現場管理

		public double 工事価格;
		public double 消費税;
		public double 請負工事費;

		/// <summary>
		/// Holds five factors that default to 100, plus an input type and a price that default to
		/// 0; the XML loader passes the same defaults for missing elements.
		/// </summary>
		public class Revise
		{
			public int InputType;
			public double 直接工事;
			public double 共通仮設;
			public double 純工事;
			public double 現場管理;
			public double 一般管理;
			public double 制度適用価格;

			public Revise()
			{
				this.InputType = 0;
				this.直接工事 = 100;
				this.共通仮設 = 100;
				this.純工事 = 100;
				this.現場管理 = 100;
				this.一般管理 = 100;
				this.制度適用価格 = 0;
			}
		}
		public Revise 制度適用価格;

		/// <summary>
		/// Uses node type Non and zeroes each total; the three rate lists stay null until loaded.
		/// </summary>
		public Trial() : base( EsconCalssType.Non )
		{
			タイプ = 0;
			鏡 = new Cover();
			直接工事費 = 0;
			処分費 = 0;
			共通仮設費率対象外 = 0;
			現場管理費率対象外 = 0;
			一般管理費率対象外 = 0;
			共通仮設費 = 0;
			共通仮設処分費 = 0;
			共通仮設現場管理費率対象外 = 0;
			共通仮設一般管理費率対象外 = 0;
			純工事費 = 0;
			現場管理費 = 0;
			現場管理一般管理費率対象外 = 0;
			工事原価 = 0;
			工場製作費 = 0;
			間接労務費 = 0;
			工場管理費 = 0;
			工場原価 = 0;
			一般管理費 = 0;
			工事価格 = 0;
			消費税 = 0;
			請負工事費 = 0;
			制度適用価格 = new Revise();

		}
		public Trial( XmlNode xmlNode, string version ) : this()
		{
			// タイプ is read straight from the element text, so the element must exist and hold an
			// integer, or construction throws.
			this.タイプ = Convert.ToInt32( xmlNode.SelectSingleNode( "タイプ" ).InnerText );
			this.直接工事費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "直接工事費" );
			this.処分費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "処分費" );
			this.共通仮設費率対象外 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "共通仮設費率対象外" );
			this.現場管理費率対象外 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "現場管理費率対象外" );
			this.一般管理費率対象外 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "一般管理費率対象外" );
			this.共通仮設費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "共通仮設費" );
			this.共通仮設処分費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "共通仮設処分費" );
			this.共通仮設現場管理費率対象外 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "共通仮設現場管理費率対象外" );
			this.共通仮設一般管理費率対象外 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "共通仮設一般管理費率対象外" );
			this.純工事費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "純工事費" );
			this.現場管理費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "現場管理費" );
			this.現場管理一般管理費率対象外 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "現場管理一般管理費率対象外" );
			this.工事原価 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "工事原価" );
			this.工場製作費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "工場製作費" );
			this.間接労務費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "間接労務費" );
			this.工場管理費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "工場管理費" );
			this.工場原価 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "工場原価" );
			this.一般管理費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "一般管理費" );
			this.工事価格 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "工事価格" );
			this.消費税 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "消費税" );
			this.請負工事費 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "請負工事費" );

			// ref lets GetRateItem replace the field with a freshly built list.
			GetRateItem( xmlNode, "共通仮設項目", ref this.共通仮設項目 );
			GetRateItem( xmlNode, "現場管理項目", ref this.現場管理項目 );
			GetRateItem( xmlNode, "一般管理項目", ref this.一般管理項目 );
			// The defaults match Revise's constructor, so a file without these elements loads the
			// same values a new sheet starts with.
			制度適用価格.InputType = Sogo.Tools.Xml.GetValueInt( xmlNode, "制度適用価格InputType", 0 );
			制度適用価格.直接工事 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "制度適用価格直接工事", 100 );
			制度適用価格.共通仮設 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "制度適用価格共通仮設", 100 );
			制度適用価格.純工事 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "制度適用価格純工事", 100 );
			制度適用価格.現場管理 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "制度適用価格現場管理", 100 );
			制度適用価格.一般管理 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "制度適用価格一般管理", 100 );
			制度適用価格.制度適用価格 = Sogo.Tools.Xml.GetValueDouble( xmlNode, "制度適用価格", 0 );

			// Read last, replacing the cover made by this(); the saved cover must sit in a 設計書鏡
			// child for this lookup to find it.
			this.鏡 = new Cover( xmlNode.SelectSingleNode( "設計書鏡" ), version );
		}

		public override EsconNode Clone()
		{
			throw new Exception( "The method or operation is not implemented." );
		}

		public override XmlNode CreateXMLNode( ZalvozoData ed )
		{
			XmlElement xmlNode = ed.CreateElement( "試し計算" );
			xmlNode.AppendChild( ed.CreateElement( "タイプ", Convert.ToString( this.タイプ ) ) );

			xmlNode.AppendChild( ed.CreateElement( "直接工事費", Convert.ToString( this.直接工事費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "処分費", Convert.ToString( this.処分費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "共通仮設費率対象外", Convert.ToString( this.共通仮設費率対象外 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "現場管理費率対象外", Convert.ToString( this.現場管理費率対象外 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "一般管理費率対象外", Convert.ToString( this.一般管理費率対象外 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "共通仮設費", Convert.ToString( this.共通仮設費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "共通仮設処分費", Convert.ToString( this.共通仮設処分費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "共通仮設現場管理費率対象外", Convert.ToString( this.共通仮設現場管理費率対象外 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "共通仮設一般管理費率対象外", Convert.ToString( this.共通仮設一般管理費率対象外 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "純工事費", Convert.ToString( this.純工事費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "現場管理費", Convert.ToString( this.現場管理費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "現場管理一般管理費率対象外", Convert.ToString( this.現場管理一般管理費率対象外 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "工事原価", Convert.ToString( this.工事原価 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "工場製作費", Convert.ToString( this.工場製作費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "間接労務費", Convert.ToString( this.間接労務費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "工場管理費", Convert.ToString( this.工場管理費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "工場原価", Convert.ToString( this.工場原価 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "一般管理費", Convert.ToString( this.一般管理費 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "工事価格", Convert.ToString( this.工事価格 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "消費税", Convert.ToString( this.消費税 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "請負工事費", Convert.ToString( this.請負工事費 ) ) );

			// Rate items are appended after the totals as repeated elements, one per item, in list
			// order.
			CreateXMLNode( ed, "共通仮設項目", ref xmlNode, this.共通仮設項目 );
			CreateXMLNode( ed, "現場管理項目", ref xmlNode, this.現場管理項目 );
			CreateXMLNode( ed, "一般管理項目", ref xmlNode, this.一般管理項目 );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格InputType", Convert.ToString( this.制度適用価格.InputType ) ) );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格直接工事", Convert.ToString( this.制度適用価格.直接工事 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格共通仮設", Convert.ToString( this.制度適用価格.共通仮設 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格純工事", Convert.ToString( this.制度適用価格.純工事 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格現場管理", Convert.ToString( this.制度適用価格.現場管理 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格一般管理", Convert.ToString( this.制度適用価格.一般管理 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "制度適用価格", Convert.ToString( this.制度適用価格.制度適用価格 ) ) );
			// The cover element goes last; loading finds it by the 設計書鏡 name rather than by its
			// position.
			xmlNode.AppendChild( this.鏡.CreateXMLNode( ed ) );

			return xmlNode;
		}

		#region 諸率項目関連 XML
		public static void GetRateItem( XmlNode xmlNode, string xpath, ref List<RateItem> lri )
		{
			// Every direct child named xpath becomes one RateItem, in document order.
			XmlNodeList nodes = xmlNode.SelectNodes( xpath );
			if ( nodes != null )
			{
				// A new list always replaces the caller's, so existing items are dropped rather
				// than merged, and with no matching elements the result is an empty list.
				lri = new List<RateItem>();
				RateItem ri;
				foreach ( XmlNode node in nodes )
				{
					ri = new RateItem();
					ri.Name = Sogo.Tools.Xml.GetValueString( node, "名称" );
					ri.Price = Sogo.Tools.Xml.GetValueDouble( node, "金額" );
					lri.Add( ri );
				}
			}
		}

		public static void CreateXMLNode( ZalvozoData ed, string xpath, ref XmlElement element, List<RateItem> lri )
		{
			if ( lri != null )
			{
				XmlNode node;
				foreach ( RateItem ri in lri )
				{
					// Each item gets its own element named xpath directly under element, which is
					// the shape GetRateItem reads back.
					node = element.AppendChild( ed.CreateElement( xpath, "" ) );
					node.AppendChild( ed.CreateElement( "名称", ri.Name ) );
					node.AppendChild( ed.CreateElement( "金額", ri.Price.ToString() ) );
				}
			}
		}
		#endregion
	}
}
