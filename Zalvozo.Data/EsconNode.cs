/*
 * Holds one node of an estimate tree, with its name, unit and price-code fields, four price
 * snapshots, and flags, and links it to a parent and a child list. A node can be built from XML in
 * either of two layouts chosen by the version string, and SetXMLNode writes it back. The XML
 * constructor and CreateNode pick the concrete subclass from the element name, and for 明細 from its
 * first attribute. Recursive walks over Child copy flags, price types, snapshots and 合意計算 down the
 * tree and count flags back up. Other walks climb Parent to build path names, find the level and
 * read ratios from ancestor Assortment nodes.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Sogo.Tools;
using Zalvozo.Data;

namespace Zalvozo.Data
{
	#region EsconNode 抽象クラス
	/// <summary>
	/// 工事のツリー構造をあらわす抽象クラス
	/// </summary>
	public abstract class EsconNode
	{
		/// <summary>
		/// Matched by FindChild(string) and IsParent(string), and joined with "-" by
		/// GetParentString.
		/// </summary>
		public string 名称;
		public string Comment;

		/// <summary>
		/// Four snapshots set up in the constructor. Slot 0 is the working price that the
		/// pass-through properties below read and write. Slots 1, 2 and 3 are exposed as Original,
		/// Mutual and MutualOrg and written to XML as org, mut and mutorg.
		/// </summary>
		public PriceData[] PriceData;
		
		public double 元単価;
		public double 処分費単価;
		public int 単価番号;
		public int 単価番号_外注;
		public string 外注先;
		public e単価区分 単価区分;
		public int 労務区分;

		public string 単位;
		public string 単位コード;
		
		/// <summary>
		/// Always two entries, saved as 摘要1 and 摘要2 and skipped on save when empty.
		/// </summary>
		public string[] 摘要;

		/// <summary>
		/// Three flags, one for each AssortmentType that IsRatioTarget accepts: CommonTemporary
		/// uses index 0, FieldUpkeep index 1 and GeneralUpkeep index 2.
		/// </summary>
		public bool[] 率対象;

		public bool 特殊製品;
		public bool 直接労務;
		public bool 工場塗装;

		public e合意計算 合意計算;

		/// <summary>
		/// Drives the recursive walks: most of them act on PriceBase leaves and descend only into
		/// Assortment and PriceExecution nodes.
		/// </summary>
		public EsconCalssType ClassType;
		public bool User;

		public WorkVolume WorkVolume;
		/// <summary>
		/// Set by AppendChild and Insert; null marks the root for GetTopNode, GetLevel and the
		/// ancestor searches.
		/// </summary>
		public EsconNode Parent;

		public bool 変更追加;
		public bool 合意存在;

		public EsconNodeList Child;

		public object Tag;

		public string ID;							// 概算書を保存するための文字列
		public EsconPriceType PriceType;			// 価格変動の種類
		public OutsidePrice OutsidePrice;			// 再労務計算の時に使ったか？表示方法の変更をするかのチェックを行う
		public double UserCost;						// ユーザー定義雑費

		#region 抽象メソッド
		/// <summary>
		/// XmlNode　ノードの作成する
		/// </summary>
		/// <param name="dom"></param>
		/// <returns></returns>
		public abstract XmlNode CreateXMLNode(ZalvozoData dom);

		/// <summary>
		/// 複製を作成する
		/// </summary>
		/// <returns></returns>
		public abstract EsconNode Clone();
		#endregion

		/// <summary>
		/// EsconNodeの初期化
		/// </summary>
		/// <param name="classType">ツリー構造情報</param>
		public EsconNode( EsconCalssType classType )
		{
			// Each field is given a default here, so a node built from XML keeps the default for
			// any value its reader leaves untouched.
			this.Child = new EsconNodeList();
			this.摘要 = new string[ 2 ];
			this.ClassType = classType;
            this.外注先 = "";

			this.単価番号 = 1;
			this.単価区分 = e単価区分.資材;
			this.労務区分 = 1;

			// The four slots must exist before 割戻 and 数量 are assigned below, because those
			// properties write through to slot 0.
			this.PriceData = new PriceData[ 4 ];
			for( int i = 0; i < this.PriceData.Length; i++ )
				this.PriceData[ i ] = new PriceData();

			this.単位コード = "";
			this.割戻 = 1;
			this.数量 = 1;

			this.変更追加 = false;
			this.合意存在 = false;

			// The three ratio-target flags start cleared.
			this.率対象 = new bool[ 3 ];
			this.率対象[ 0 ] = false;
			this.率対象[ 1 ] = false;
			this.率対象[ 2 ] = false;

			this.WorkVolume = new WorkVolume( classType );

			// A fresh GUID is made for every node; the XML constructor does not read ID, so a
			// loaded or copied node also gets a new one.
			this.ID = Guid.NewGuid().ToString();
			this.PriceType = EsconPriceType.Nomal;
			this.OutsidePrice = new OutsidePrice();

			this.直接労務 = false;
			this.工場塗装 = false;

			this.合意計算 = e合意計算.新単;
		}

		/// <summary>
		/// EsconNodeの初期化
		/// </summary>
		/// <param name="xmlNode">ノード</param>
		/// <param name="version">製品バージョン(入出力バージョン）</param>
		/// <param name="classType">ツリー構造情報</param>
		public EsconNode( XmlNode xmlNode, string version, EsconCalssType classType ): this( classType )
		{
			// Runs after this(classType) has already set the defaults, so a null xmlNode returns a
			// node with only those defaults.
			this.ClassType = classType;

			if( xmlNode == null )
				return;

			if( String.Compare( version, "1.5.3.0" ) < 0 )
			{
				// act
				this.名称 = Xml.GetValueString( xmlNode, "名称" );
				this.Comment = Xml.GetValueString( xmlNode, "コメント" );
				this.単位　 = Xml.GetValueString( xmlNode, "単位" );
				this.単位コード = Xml.GetValueString( xmlNode, "単位コード" );
				this.単価番号 = Xml.GetValueInt( xmlNode, "単価番号", 1 );
				this.単価区分 = (e単価区分)Xml.GetValueInt( xmlNode, "単価区分", (int)e単価区分.資材 );
				this.労務区分 = Xml.GetValueInt( xmlNode, "労務区分", 1 );
				this.User = Xml.GetValueBool( xmlNode, "ユーザー" );
                
				this.規格 = Xml.GetValueString( xmlNode, "規格" );
				this.割戻 = Xml.GetValueDouble( xmlNode, "数量_単価用" );
				this.数量 = Xml.GetValueDouble( xmlNode, "数量_金額用" );
				this.単価 = Xml.GetValueDouble( xmlNode, "単価" );
				this.合計 = Xml.GetValueDouble( xmlNode, "金額_単価用" );
				this.金額 = Xml.GetValueDouble( xmlNode, "金額_金額用" );

				this.特殊.単価 = Xml.GetValueDouble( xmlNode, "単価_特殊" );
				this.特殊.合計 = Xml.GetValueDouble( xmlNode, "金額_特殊_単価用" );
				this.特殊.金額 = Xml.GetValueDouble( xmlNode, "金額_特殊_金額用" );

				this.労務.単価 = Xml.GetValueDouble( xmlNode, "単価_労務" );
				this.労務.合計 = Xml.GetValueDouble( xmlNode, "金額_労務_単価用" );
				this.労務.金額 = Xml.GetValueDouble( xmlNode, "金額_労務_金額用" );

				this.塗装.単価 = Xml.GetValueDouble( xmlNode, "単価_塗装" );
				this.塗装.合計 = Xml.GetValueDouble( xmlNode, "金額_塗装_単価用" );
				this.塗装.金額 = Xml.GetValueDouble( xmlNode, "金額_塗装_金額用" );

				this.外単 = Xml.GetValueDouble( xmlNode, "単価_外注" );

			}
			else
			{
				// act
				this.名称 = Xml.GetAttributeString( xmlNode, "名称" );
				// Newer layout: the identifying values are attributes, the comment stays an
				// element, and the whole working price comes from the "act" child element.
				this.Comment = Xml.GetValueString( xmlNode, "コメント" );
				this.単位　 = Xml.GetAttributeString( xmlNode, "単位" );
				this.単位コード = Xml.GetAttributeString( xmlNode, "単位コード" );
				this.単価番号 = Xml.GetAttributeInt( xmlNode, "単価番号", 1 );
				this.単価区分 = (e単価区分)Xml.GetAttributeInt( xmlNode, "単価区分", (int)e単価区分.資材 );
				this.労務区分 = Xml.GetAttributeInt( xmlNode, "労務区分", 1 );
				this.User = Xml.GetAttributeBool( xmlNode, "ユーザー" );

				this.PriceData[ 0 ] = new PriceData( xmlNode.SelectSingleNode( "act" ), version );
			}

			// These settings are read the same way in both layouts; 単価番号_外注 falls back to -1 when
			// absent.
			this.単価番号_外注 = Xml.GetValueInt( xmlNode, "単価番号_外注", ( -1 ) );
			this.外注先 = Xml.GetValueString( xmlNode, "外注先", "" );

			this.率対象[ 0 ] = Xml.GetValueBool( xmlNode, "率対象1" );
			this.率対象[ 1 ] = Xml.GetValueBool( xmlNode, "率対象2" );
			this.率対象[ 2 ] = Xml.GetValueBool( xmlNode, "率対象3" );

			this.特殊製品 = Xml.GetValueBool( xmlNode, "特殊製品" );
			this.直接労務 = Xml.GetValueBool( xmlNode, "直接労務" );
			this.工場塗装 = Xml.GetValueBool( xmlNode, "工場塗装" );

			this.摘要[ 0 ] = Xml.GetValueString( xmlNode, "摘要1" );
			this.摘要[ 1 ] = Xml.GetValueString( xmlNode, "摘要2" );

			// Child nodes are rebuilt from elements in document order and linked through
			// AppendChild, so Parent is set on each one. Element names not listed here are
			// skipped.
			foreach( XmlNode xnode in xmlNode.ChildNodes )
			{
				if( xnode.Name == "分類" )
				{
					AppendChild( new Assortment( xnode, version ) );
					continue;
				}
				if( xnode.Name == "明細" )
				{
					// For 明細 the first attribute must carry the kind; a value other than the three
					// listed adds no child.
					switch( xnode.Attributes[ 0 ].Value )
					{
						case "基本単価":
							AppendChild( new PriceBase( xnode, version ) );
							break;
						case "施工単価":
							AppendChild( new PriceExecution( xnode, version ) );
							break;
						case "重機":
							AppendChild( new PriceHeavy( xnode, version ) );
							break;
					}
					continue;
				}
				if( xnode.Name == "率分" )
				{
					AppendChild( new Ratio( xnode, version ) );
					continue;
				}
				if( xnode.Name == "その他" )
				{
					AppendChild( new Others( xnode, version ) );
					continue;
				}
			}
			
			// SelectSingleNodeInnerBool is true only for the exact text "True", which is what
			// Convert.ToString(bool) writes in SetXMLNode.
			this.変更追加 = SelectSingleNodeInnerBool( xmlNode, "変更追加" );
			this.合意存在 = SelectSingleNodeInnerBool( xmlNode, "合意存在" );

			// Older files keep the original values in org-prefixed elements written into slot 1.
			// Newer files hold whole org, mut and mutorg elements for slots 1 to 3.
			if( String.Compare( version, "1.5.3.0" ) < 0 )
			{
				// org
				this.Original.規格 = Xml.GetValueString( xmlNode, "org規格" );
				this.Original.割戻 = Xml.GetValueDouble( xmlNode, "org数量_単価用" );
				this.Original.数量 = Xml.GetValueDouble( xmlNode, "org数量_金額用" );
				this.Original.単価 = Xml.GetValueDouble( xmlNode, "org単価" );
				this.Original.合計 = Xml.GetValueDouble( xmlNode, "org金額_単価用" );
				this.Original.金額 = Xml.GetValueDouble( xmlNode, "org金額_金額用" );

				this.Original.特殊.単価 = Xml.GetValueDouble( xmlNode, "org単価_特殊" );
				this.Original.特殊.合計 = Xml.GetValueDouble( xmlNode, "org金額_特殊_単価用" );
				this.Original.特殊.金額 = Xml.GetValueDouble( xmlNode, "org金額_特殊_金額用" );

				this.Original.労務.単価 = Xml.GetValueDouble( xmlNode, "org単価_労務" );
				this.Original.労務.合計 = Xml.GetValueDouble( xmlNode, "org金額_労務_単価用" );
				this.Original.労務.金額 = Xml.GetValueDouble( xmlNode, "org金額_労務_金額用" );

				this.Original.塗装.単価 = Xml.GetValueDouble( xmlNode, "org単価_塗装" );
				this.Original.塗装.合計 = Xml.GetValueDouble( xmlNode, "org金額_塗装_単価用" );
				this.Original.塗装.金額 = Xml.GetValueDouble( xmlNode, "org金額_塗装_金額用" );

				this.Original.外単 = Xml.GetValueDouble( xmlNode, "org単価_外注" );
			}
			else
			{
				this.PriceData[ 1 ] = new PriceData( xmlNode.SelectSingleNode( "org" ), version );
				this.PriceData[ 2 ] = new PriceData( xmlNode.SelectSingleNode( "mut" ), version );
				this.PriceData[ 3 ] = new PriceData( xmlNode.SelectSingleNode( "mutorg" ), version );
			}

			this.UserCost = Sogo.Tools.Xml.GetValueDouble( xmlNode, "UserCost" );
			this.合意計算 = (e合意計算)Xml.GetValueInt( xmlNode, "合意計算" );

			this.WorkVolume = new WorkVolume( xmlNode.SelectSingleNode( "日作業量" ), version, classType );
			// An absent PriceType falls back to Nomal, which matches the constructor default.
			this.PriceType = (EsconPriceType)Xml.GetValueInt( xmlNode, "PriceType", ( int )EsconPriceType.Nomal );
		}

		/// <summary>
		/// XmlNodeからEsconNodeを作成する
		/// </summary>
		/// <param name="xmlNode">ベースのXmlNode</param>
		public static EsconNode CreateNode( XmlNode xmlNode, string version )
		{
			// Follows the same name-and-first-attribute dispatch as the child loop in the XML
			// constructor. It returns null for an unknown element or an unknown 明細 kind.
			switch( xmlNode.Name )
			{
				case "分類":
					return new Assortment( xmlNode, version );
				case "明細":
					switch( xmlNode.Attributes[ 0 ].Value )
					{
						case "基本単価":
							return new PriceBase( xmlNode, version );
						case "施工単価":
							return new PriceExecution( xmlNode, version );
						case "重機":
							return new PriceHeavy( xmlNode, version );
					}
					break;
				case "率分":
					return new Ratio( xmlNode, version );
				case "その他":
					return new Others( xmlNode, version );
			}
			return null;
		}
		
		/// <summary>
		/// XmlNodeに内容を設定する
		/// </summary>
		/// <param name="ed">システム情報</param>
		/// <param name="xmlNode">ベースのXmlNode</param>
		protected void SetXMLNode( ZalvozoData ed, XmlNode xmlNode )
		{
			// 合算番号エレメントを先頭に挿入しておく
			xmlNode.AppendChild( ed.CreateElement( "合算番号", "" ) );

			// act
			xmlNode.Attributes.Append( ed.CreateAttribute( "名称", this.名称 ) );
			xmlNode.Attributes.Append( ed.CreateAttribute( "単位", this.単位 ) );
			// An empty 単位コード is left out instead of being written as an empty attribute.
			if( this.単位コード != "" )
				 xmlNode.Attributes.Append( ed.CreateAttribute( "単位コード", this.単位コード ) );

			xmlNode.Attributes.Append( ed.CreateAttribute( "単価番号", Convert.ToString( this.単価番号 ) ) );
			xmlNode.Attributes.Append( ed.CreateAttribute( "単価区分", Convert.ToString( (int)this.単価区分 ) ) );
			xmlNode.Attributes.Append( ed.CreateAttribute( "労務区分", Convert.ToString( this.労務区分 ) ) );
			xmlNode.Attributes.Append( ed.CreateAttribute( "ユーザー", Convert.ToString( this.User ) ) );

			if( this.Comment != "" )
				xmlNode.AppendChild( ed.CreateElement( "コメント", this.Comment ) );

			// Slot 0 is always written, as "act".
			xmlNode.AppendChild( this.PriceData[ 0 ].CreateXMLNode( ed, "act" ) );

			if( this.外注先 != "" )
				xmlNode.AppendChild( ed.CreateElement( "外注先", this.外注先 ) );

			xmlNode.AppendChild( ed.CreateElement( "単価番号_外注", Convert.ToString( this.単価番号_外注 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "率対象1", Convert.ToString( this.率対象[ 0 ] ) ) );
			xmlNode.AppendChild( ed.CreateElement( "率対象2", Convert.ToString( this.率対象[ 1 ] ) ) );
			xmlNode.AppendChild( ed.CreateElement( "率対象3", Convert.ToString( this.率対象[ 2 ] ) ) );
			xmlNode.AppendChild( ed.CreateElement( "特殊製品", Convert.ToString( this.特殊製品 ) ) );

			if( this.摘要[ 0 ] != "" )
				xmlNode.AppendChild( ed.CreateElement( "摘要1", this.摘要[ 0 ] ) );

			if( this.摘要[ 1 ] != "" )
				xmlNode.AppendChild( ed.CreateElement( "摘要2", this.摘要[ 1 ] ) );

			if( this.直接労務 )
				xmlNode.AppendChild( ed.CreateElement( "直接労務", Convert.ToString( this.直接労務 ) ) );

			if( this.工場塗装 )
				xmlNode.AppendChild( ed.CreateElement( "工場塗装", Convert.ToString( this.工場塗装 ) ) );


			// The extra snapshots depend on ed.鏡.設計区分. Slot 1 and the two flags are written for
			// 変更, 合意 and 合意変更, and slots 2 and 3 only for 合意変更. Without ed.鏡 none of them are
			// written.
			if( ed.鏡 != null)
			{
				// この条件式でexにおける差分データの拡張明細と単価のみのマージをチェック
				if( ed.鏡.設計区分 == e設計区分.変更 ||  ed.鏡.設計区分 == e設計区分.合意 || ed.鏡.設計区分 == e設計区分.合意変更)
				{
					// org
					xmlNode.AppendChild( ed.CreateElement( "変更追加", Convert.ToString( this.変更追加 ) ) );
					xmlNode.AppendChild( ed.CreateElement( "合意存在", Convert.ToString( this.合意存在 ) ) );

					xmlNode.AppendChild( this.PriceData[ 1 ].CreateXMLNode( ed, "org" ) );

					if( ed.鏡.設計区分 == e設計区分.合意変更 )
					{
						xmlNode.AppendChild( this.PriceData[ 2 ].CreateXMLNode( ed, "mut" ) );
						xmlNode.AppendChild( this.PriceData[ 3 ].CreateXMLNode( ed, "mutorg" ) );
					}
				}
			}

			// UserCost is written only when it is non-zero, and 合意計算 only under 合意変更. On load,
			// missing values come back from the Xml helpers.
			if( ed.鏡 != null && ( ed.鏡.設計区分 == e設計区分.合意 || ed.鏡.設計区分 == e設計区分.合意変更 ) )
			{
				if( this.UserCost != 0 )
					xmlNode.AppendChild( ed.CreateElement( "UserCost", Convert.ToString( this.UserCost ) ) );

				if( ed.鏡.設計区分 == e設計区分.合意変更 )
					xmlNode.AppendChild( ed.CreateElement( "合意計算", Convert.ToString( (int)this.合意計算 ) ) );
			}

			// WorkVolume and PriceType are always written last, whatever the 設計区分.
			xmlNode.AppendChild( this.WorkVolume.CreateXMLNode( ed ) );
			xmlNode.AppendChild( ed.CreateElement( "PriceType", Convert.ToString( (int)this.PriceType ) ) );
		}

		/// <summary>
		/// EsconNodeのコピー
		/// </summary>
		/// <param name="src">コピー元</param>
		public void Copy( EsconNode src )
		{
			// Copies the field values of src into this node but leaves Child, ID, WorkVolume,
			// PriceType, 合意計算, OutsidePrice and slots 2 and 3 as they are. Parent is taken from
			// src, so the copy claims the same parent without being added to its Child list.
			this.名称 = src.名称;
			this.規格 = src.規格;
			this.Comment = src.Comment;

			this.割戻 = src.割戻;
			this.数量 = src.数量;
			this.単価 = src.単価;
			this.外単 = src.外単;
			this.外注先 = src.外注先;
			this.合計 = src.合計;
			this.金額 = src.金額;

			this.直接労務 = src.直接労務;
			this.工場塗装 = src.工場塗装;

			this.特殊.単価 = src.特殊.単価;
			this.特殊.合計 = src.特殊.合計;
			this.特殊.金額 = src.特殊.金額;

			this.労務.単価 = src.労務.単価;
			this.労務.合計 = src.労務.合計;
			this.労務.金額 = src.労務.金額;

			this.塗装.単価 = src.塗装.単価;
			this.塗装.合計 = src.塗装.合計;
			this.塗装.金額 = src.塗装.金額;

			this.単価番号 = src.単価番号;
			this.単価番号_外注 = src.単価番号_外注;
			this.単価区分 = src.単価区分;
			this.労務区分 = src.労務区分;
			this.単位 = src.単位;
			this.単位コード = src.単位コード;

			// The arrays are copied element by element into this node's own arrays, using src's
			// lengths, which are 3 and 2 for constructor-built nodes.
			for( int i = 0; i < src.率対象.Length; i++ )
				this.率対象[i] = src.率対象[i];

			this.特殊製品 = src.特殊製品;

			for( int i = 0; i < src.摘要.Length; i++ )
				this.摘要[i] = src.摘要[i];

			this.ClassType = src.ClassType;
			this.User = src.User;

			this.Parent = src.Parent;

			this.変更追加 = src.変更追加;
			this.合意存在 = src.合意存在;

			// org
			this.PriceData[ 1 ].規格 = src.Original.規格;
			this.Original.割戻 = src.Original.割戻;
			this.Original.数量 = src.Original.数量;
			this.Original.単価 = src.Original.単価;
			this.Original.外単 = src.Original.外単;
			this.Original.合計 = src.Original.合計;
			this.Original.金額 = src.Original.金額;

			this.Original.特殊.単価 = src.Original.特殊.単価;
			this.Original.特殊.合計 = src.Original.特殊.合計;
			this.Original.特殊.金額 = src.Original.特殊.金額;

			this.Original.労務.単価 = src.Original.労務.単価;
			this.Original.労務.合計 = src.Original.労務.合計;
			this.Original.労務.金額 = src.Original.労務.金額;

			this.Original.塗装.単価 = src.Original.塗装.単価;
			this.Original.塗装.合計 = src.Original.塗装.合計;
			this.Original.塗装.金額 = src.Original.塗装.金額;
			this.UserCost = src.UserCost;
		}

		/// <summary>
		/// 作業区分を変更
		/// </summary>
		/// <param name="newWorkType">新しい作業区分</param>
		public virtual void SetWorkType( int newWorkType )
		{
			// PriceBase children take the new work type through their own SetWorkType. Assortment
			// and PriceExecution children recurse, and other kinds are skipped.
			foreach( EsconNode n in this.Child )
			{
				if( n.ClassType == EsconCalssType.PriceBase )
					( (PriceBase)n ).SetWorkType( newWorkType );
				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
					n.SetWorkType( newWorkType );	// 再帰呼び出し
			}
		}

		/// <summary>
		/// 特殊資材　労務　塗装を変更
		/// </summary>
		/// <param name="特殊指定">新しい特殊指定</param>
		public virtual void SetParticular( bool 特殊指定 )
		{
			// 再帰呼び出し
			foreach( EsconNode n in this.Child )
			{
				// PriceBase and PriceExecution nodes take the flag. Assortment nodes are only
				// descended into, so their own 特殊製品 is left unchanged.
				if( n.ClassType == EsconCalssType.PriceBase )
					n.特殊製品 = 特殊指定;

				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
				{
					if( n.ClassType == EsconCalssType.PriceExecution )
						n.特殊製品 = 特殊指定;

					n.SetParticular( 特殊指定 );
				}
			}
		}

		/// <summary>
		/// 直接労務　オン　オフを変更
		/// </summary>
		/// <param name="直接労務">新しい直接労務指定</param>
		public virtual void SetFactoryyLabor( bool 直接労務 )
		{
			// 再帰呼び出し
			foreach( EsconNode n in this.Child )
			{
				// Every child is cleared first. After that only PriceBase leaves whose 単価区分 is 労務
				// take the new value, so Assortment and PriceExecution nodes always end up false.
				n.直接労務 = false;

				if( n.ClassType == EsconCalssType.PriceBase )
				{
					if( n.単価区分 == e単価区分.労務 )
						n.直接労務 = 直接労務;
				}
				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
					n.SetFactoryyLabor( 直接労務 );
			}
		}

		/// <summary>
		/// 工場塗装　オン　オフを変更
		/// </summary>
		/// <param name="塗装指定">新しい工場塗装指定</param>
		public virtual void SetFactoryPaint( bool 塗装指定 )
		{
			// 再帰呼び出し
			foreach( EsconNode n in this.Child )
			{
				// Works like SetFactoryyLabor, but keys on the 資材 category and the 工場塗装 flag.
				n.工場塗装 = false;

				if( n.ClassType == EsconCalssType.PriceBase )
				{
					if( n.単価区分 == e単価区分.資材 )
						n.工場塗装 = 塗装指定;
				}
				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
					n.SetFactoryPaint( 塗装指定 );
			}
		}

		/// <summary>
		/// ノード毎の直接労務　オン　オフ　無のチェックを実施　サブノードを含む
		/// </summary>

		public virtual int GetFactoryLabor( ref int BaseCount, ref int CheckCount )
		{
			// 再帰呼び出し
			foreach( EsconNode n in this.Child )
			{
				// The counts accumulate through ref across the whole subtree, so the caller must
				// start both at 0. Nested calls return values from the running totals, which are
				// discarded; only the outermost return is the answer.
				if( n.ClassType == EsconCalssType.PriceBase )
				{
					if( n.単価区分 == e単価区分.労務 )
						BaseCount++;

					if( n.単価区分 == e単価区分.労務 && n.直接労務 )
						CheckCount++;
				}
				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
					n.GetFactoryLabor( ref BaseCount, ref CheckCount );
			}

			// A return of 0 means no labour items or none checked, 1 means all are checked, and 2
			// means some are. For example, 3 labour items with 2 checked gives BaseCount 3,
			// CheckCount 2 and a result of 2.
			if( BaseCount == 0 || CheckCount == 0 )		return 0;

			if( BaseCount == CheckCount )				return 1;

			return 2;
		}

		/// <summary>
		/// ノード毎の工場塗装　オン　オフ　無のチェックを実施　サブノードを含む
		/// </summary>

		public virtual int GetFactoryPaint( ref int BaseCount, ref int CheckCount )
		{
			// 再帰呼び出し
			foreach( EsconNode n in this.Child )
			{
				// The same counting scheme as GetFactoryLabor, applied to 資材 leaves and their 工場塗装
				// flag.
				if( n.ClassType == EsconCalssType.PriceBase )
				{
					if( n.単価区分 == e単価区分.資材 )
						BaseCount++;

					if( n.単価区分 == e単価区分.資材 && n.工場塗装 )
						CheckCount++;
				}
				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
					n.GetFactoryPaint( ref BaseCount, ref CheckCount );
			}

			if( BaseCount == 0 || CheckCount == 0 )		return 0;

			if( BaseCount == CheckCount )				return 1;

			return 2;
		}

		/// <summary>
		/// ノード毎の価格変動を変更
		/// </summary>
		/// <param name="ept">価格変動</param>
		public virtual void SetPriceType( EsconPriceType ept )
		{
			// 再帰呼び出し
			foreach( EsconNode n in this.Child )
			{
				// PriceBase, PriceHeavy and PriceExecution nodes take the new type. Assortment
				// nodes are descended into without changing their own PriceType.
				if( n.ClassType == EsconCalssType.PriceBase || n.ClassType == EsconCalssType.PriceHeavy )
					n.PriceType = ept;

				else if( n.ClassType == EsconCalssType.Assortment || n.ClassType == EsconCalssType.PriceExecution )
				{
					if( n.ClassType == EsconCalssType.PriceExecution )
						n.PriceType = ept;

					n.SetPriceType( ept );
				}
			}
		}

		/// <summary>
		/// originalを作る
		/// </summary>
		public void CreateOrg()
		{
			// Copies the current working price into the original slot for this node and its whole
			// subtree, and clears 変更追加 on each one.
			this.変更追加 = false;

			// Clone is used so that later edits to slot 0 do not change the snapshot.
			this.PriceData[ 1 ] = this.PriceData[ 0 ].Clone();

			foreach( EsconNode item in this.Child )
				item.CreateOrg();
		}

		/// <summary>
		/// With 変更回数 equal to 1, slot 0 is copied into slot 2 and 合意存在 is set. Any other count
		/// copies it into slot 3. The snapshot and the 合意計算 choice run for this node and then
		/// recurse over every descendant.
		/// </summary>
		public void CreateMutualOrg( e分類計算 分類計算, int 変更回数 )
		{
			this.変更追加 = false;

			if( 変更回数 == 1 )
			{
				this.合意存在 = true;
				this.PriceData[ 2 ] = this.PriceData[ 0 ].Clone();
			}
			else
				this.PriceData[ 3 ] = this.PriceData[ 0 ].Clone();

			// 鏡データ 分類毎の合算　新単　合意
			if( 変更回数 == 1 )
			{
				// This runs only on the first change. An Assortment that has Assortment children
				// gets 新単. A leaf Assortment gets 合意 under 代価扱い2, and otherwise 新単 when its 単位 is
				// "式". Every non-Assortment node gets 合意.
				if( this.ClassType == EsconCalssType.Assortment )
				{
					// 代価扱い＿小分類なしモード２の場合
					if( 分類計算 == e分類計算.代価扱い2 )
					{
						if( this.IsChiledAssortment() )
							this.合意計算 = e合意計算.新単;
						else
							this.合意計算 = e合意計算.合意;
					}
					else
					{
						if( this.IsChiledAssortment() || this.単位 == "式" )
							this.合意計算 = e合意計算.新単;
						else
							this.合意計算 = e合意計算.合意;
					}
				}
				else
                    this.合意計算 = e合意計算.合意;
			}

			foreach( EsconNode item in this.Child )
				item.CreateMutualOrg( 分類計算, 変更回数 );
		}

		/// <summary>
		/// 要素の追加
		/// </summary>
		/// <param name="Node">追加する要素</param>
		public EsconNode AppendChild( EsconNode Node )
		{
			// 要素を追加
			this.Child.Add( Node );
			// AppendChild and Insert are the places that set Parent, so children added straight to
			// Child keep a stale or null Parent.
			Node.Parent = this;

			return Node;
		}

		/// <summary>
		/// 要素の挿入
		/// </summary>
		/// <param name="index">挿入場所</param>
		/// <param name="Node">追加する要素</param>
		public EsconNode Insert( int index, EsconNode Node )
		{
			// 要素を追加
			this.Child.Insert( index, Node );
			Node.Parent = this;

			return Node;
		}

		/// <summary>
		/// 要素の削除
		/// </summary>
		/// <param name="Node">削除する要素</param>
		public bool RemoveChild( EsconNode Node )
		{
			// Only the list entry is removed; the removed node's Parent field is left as it was.
			return this.Child.Remove( Node );
		}

		/// <summary>
		/// 要素の削除
		/// </summary>
		/// <param name="Index">削除する要素のインデックス</param>
		public void RemoveChild( int Index )
		{
			this.Child.RemoveAt( Index );
		}

		/// <summary>
		/// 2つの要素を入れ替える
		/// </summary>
		/// <param name="item1">要素1</param>
		/// <param name="item2">要素2</param>
		public bool Swap( EsconNode item1, EsconNode item2 )
		{
			// 要素が１つだったら、処理しない
			if( this.Child.Count <= 1 )
				return false;

			int index1 = 0;
			for( index1 = 0; index1 < this.Child.Count; index1++ )
			{
				// 比較
				if( this.Child[ index1 ] == item1 )
					break;
			}
			int index2 = 0;
			for( index2 = 0; index2 < this.Child.Count; index2++ )
			{
				// 比較
				if( this.Child[ index2 ] == item2 )
					break;
			}

			// Equal indexes cover both the same item twice and both items missing. For example,
			// with 3 children and neither item present, both indexes are 3 and the swap is
			// refused.
			if( index1 == index2 )		return false;
			if( this.Child.Count <= index1 || this.Child.Count <= index2 )		return false;

			// The two entries trade places in the list; Parent does not change because both are
			// already children of this node.
			this.Child[ index1 ] = item2;
			this.Child[ index2 ] = item1;

			return true;
		}

		/// <summary>
		/// ツリー内から同一参照のノードを探す
		/// </summary>
		/// <param name="findNode">探すノード</param>
		/// <returns>発見したノード</returns>
		public EsconNode FindChild( EsconNode findNode )
		{
			// リストから比較する
			foreach( EsconNode node in this.Child )
			{
				// 参照一致
				if( node == findNode )
					return node;

				// The search is depth-first: each child is tested first, then its whole subtree,
				// before the next sibling.
				EsconNode node2 = node.FindChild( findNode );
				if( node2 != null )
					return node2;
			}

			return null;
		}

		/// <summary>
		/// ツリー内から同名のノードを探す
		/// </summary>
		/// <param name="name">探すノード名</param>
		/// <returns>発見したノード</returns>
		public EsconNode FindChild( string name )
		{
			// Only direct children are checked, unlike the reference search above. The first match
			// by 名称 wins.
			foreach( EsconNode node in this.Child )
			{
				if( node.名称 == name )
					return node;
			}

			return null;
		}

		/// <summary>
		/// 要素のインデックスを返す
		/// </summary>
		/// <param name="findNode">要素を指定する</param>
		/// <returns></returns>
		public int FindIndex( EsconNode findNode )
		{
			int index = 0;
			for( index = 0; index < this.Child.Count; index++ )
			{
				// 比較
				if( this.Child[ index ] == findNode )
					return index;
			}

			// -1 means findNode is not a direct child; deeper descendants are not searched.
			return ( -1 );

		}

		/// <summary>
		/// 2つのEsconNodeが等しいかを判断(既定では常にfalse)
		/// </summary>
		/// <param name="en"></param>
		/// <returns></returns>
		public virtual bool Equals( EsconNode en )
		{
			// This overloads rather than overrides object.Equals, so it runs only when the
			// argument has the static type EsconNode.
			return false;
		}

		/// <summary>
		/// xmlNodeからpath選択したノード内のテキストを返す
		/// </summary>
		/// <param name="xmlNode"></param>
		/// <param name="xpath"></param>
		/// <returns></returns>
		protected string SelectSingleNodeInnerText( XmlNode xmlNode, string xpath )
		{
			XmlNode xn = xmlNode.SelectSingleNode( xpath );
			if( xn == null )	return "";

			// A missing node yields "" instead of null.
			return xn.InnerText;
		}

		/// <summary>
		/// xmlNodeからpath選択したノードがTrue falseの場合のその値を返す
		/// </summary>
		/// <param name="xmlNode"></param>
		/// <param name="xpath"></param>
		/// <returns></returns>
		protected bool SelectSingleNodeInnerBool( XmlNode xmlNode, string xpath )
		{
			XmlNode xn = xmlNode.SelectSingleNode( xpath );
			if( xn == null )	return false;

			if( xn.InnerText == "True" )		return true;

			return false;
		}

		/// <summary>
		/// 現在選択したノードの親ノードの名称を返す
		/// </summary>
		/// <returns></returns>
		public string GetParentString()
		{
			// Needs at least one ancestor: with no Parent, sno stays "" and Substring is asked for
			// length -1, which throws.
			EsconNode en = this.Parent;
			string sno = "";
			while( true )
			{
				if( en == null )	break;
				// Each ancestor's name goes in front, so the root ends up first. For example,
				// parents X under 直接工事費計 under R build "R-直接工事費計-X-".
				sno = en.名称 + "-" + sno;
				en = en.Parent;
			}
			// Drops the trailing "-". The replacements then turn "R-直接工事費計-X" into "R直工-X",
			// because the pattern swallows the hyphens on both sides.
			sno = sno.Substring( 0, sno.Length - 1 );
			sno = sno.Replace( "-直接工事費計-", "直工-" );
            sno = sno.Replace( "-共通仮設費計-", "共通仮設-" );

			return sno;
		}

		/// <summary>
		/// 現在選択しているノードの親ノードがなくなるまで上にたどる
		/// </summary>
		/// <returns></returns>
		public EsconNode GetTopNode()
		{
			// A node without a parent is its own root.
			EsconNode en = this;
			while( true )
			{
				if( en.Parent == null )
					return en;

				en = en.Parent;
			}
		}

		/// <summary>
		/// 現在のノードのレベルを算出する
		/// </summary>
		public int GetLevel()
		{
			// Counts ancestors only, so a root is at level 0 and its direct children are at level
			// 1.
			EsconNode onode = this.Parent;
			int nLevel = 0;
			while( true )
			{
				if( onode == null ) break;

				onode = onode.Parent;
				nLevel++;
			}
			return nLevel;
		}

		/// <summary>
		/// 親ノードに合成があればTrue
		/// </summary>
		/// <param name="name">合成</param>
		/// <returns></returns>
		public bool IsParent( string name )
		{
			// Only ancestors are checked, not this node, and the first one whose 名称 matches
			// returns true.
			EsconNode en = this.Parent;
			while( true )
			{
				if( en == null )	break;
				if( en.名称 == name )	return true;
				en = en.Parent;
			}
			return false;
		}

		/// <summary>
		/// 現在の親ノードにEsconNodeと等しいものがあるかをを判断
		/// </summary>
		/// <param name="en">EsconNode</param>
		/// <returns></returns>
		public bool IsParent( EsconNode en )
		{
			// Matches ancestors by reference, excluding this node.
			EsconNode eTrg = this.Parent;
			while( true )
			{
				if( eTrg == null )	break;
				if( eTrg == en )	return true;
				eTrg = eTrg.Parent;
			}
			return false;
		}

		/// <summary>
		/// 親ノードにユーザー定義雑費があるかを判断
		/// </summary>
		/// <returns></returns>
		public bool IsParentUserCost()
		{
			EsconNode en = this.Parent;
			while( true )
			{
				if( en == null )	break;
                // Any ancestor with a non-zero UserCost counts; this node's own value is not
                // checked.
                if( en.UserCost != 0 )		return true;
				en = en.Parent;
			}
			return false;
		}

		/// <summary>
		/// 子ノードにユーザー定義雑費があるかを判断
		/// </summary>
		/// <returns></returns>
		public bool IsChiledUserCost()
		{
			for( int i = 0; i < this.Child.Count; i++ )
			{
				EsconNode en = this.Child[ i ];
                // Every child's UserCost is checked, but only Assortment and PriceExecution
                // children are searched further down.
                if( en.UserCost != 0 )		return true;

				if( en.ClassType == EsconCalssType.Assortment || en.ClassType == EsconCalssType.PriceExecution )
				{
					if( en.IsChiledUserCost() )			return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 子要素に小分類があるか
		/// </summary>
		/// <returns></returns>
		public bool IsChiledAssortment()
		{
			for( int i = 0; i < this.Child.Count; i++ )
			{
				EsconNode en = this.Child[ i ];
				// Only direct children are checked, so a deeper Assortment under a PriceExecution
				// is not found.
				if( en.ClassType == EsconCalssType.Assortment )			return true;
			}
			return false;
		}

		/// <summary>
		/// 子の小分類の日作業量の計算方法を分類計算に合わせて変更する
		/// </summary>
		/// <param name="分類計算">分類計算</param>
		public void ChageWorkVolume( e分類計算 分類計算 )
		{
			// Only Assortment children are changed. Those with Assortment children get method pair
			// (3, 1) and are handled recursively. Leaf Assortments get (5, 0) under 代価扱い1 or 代価扱い2
			// unless their 単位 is "式", and get (3, 1) in every other case.
			foreach( EsconNode item in Child )
			{
				if( item.ClassType == EsconCalssType.Assortment )
				{
					if( item.IsChiledAssortment() == false )
					{
						if( 分類計算 == e分類計算.代価扱い1 || 分類計算 == e分類計算.代価扱い2 )
						{
							if( item.単位 == "式" )
							{
								item.WorkVolume.計算方法1 = 3;
								item.WorkVolume.計算方法2 = 1;
							}
							else
							{
								item.WorkVolume.計算方法1 = 5;
								item.WorkVolume.計算方法2 = 0;
							}
						}
						else
						{
							item.WorkVolume.計算方法1 = 3;
							item.WorkVolume.計算方法2 = 1;
						}
					}
					else
					{
						item.WorkVolume.計算方法1 = 3;
						item.WorkVolume.計算方法2 = 1;
						item.ChageWorkVolume( 分類計算 );
					}
				}
			}
		}

		/// <summary>
		/// Sets this node and every descendant below it to the given value.
		/// </summary>
		private void ChangeChild合意計算( e合意計算 合意計算 )
		{
			this.合意計算 = 合意計算;
			for( int i = 0; i < this.Child.Count; i++ )
				this.Child[ i ].ChangeChild合意計算( 合意計算 );
		}

		/// <summary>
		/// Walks up from the parent to the root, setting every ancestor; this node itself is not
		/// touched.
		/// </summary>
		private void ChangeParent合意計算( e合意計算 合意計算 )
		{
			EsconNode en = this.Parent;
			while( true )
			{
				if( en == null )	break;
				en.合意計算 = 合意計算;
				en = en.Parent;
			}
		}

		/// <summary>
		/// When this node uses a ratio mode (細別比率 or 種別比率), all descendants and ancestors are reset
		/// to 新単, while this node keeps its ratio mode.
		/// </summary>
		public void Change合意計算()
		{
			if( this.合意計算 == e合意計算.細別比率 || this.合意計算 == e合意計算.種別比率 )
			{
				for( int i = 0; i < this.Child.Count; i++ )
					this.Child[ i ].ChangeChild合意計算( e合意計算.新単 );

				this.ChangeParent合意計算( e合意計算.新単 );
			}
		}

		/// <summary>
		/// Both refs work as accumulators. 0 means nothing seen yet, the first value found is
		/// taken, and -1 marks disagreement. For example, leaves with 単価番号 2, 2 and 5 end with -1.
		/// A PriceBase node reports its own values and returns.
		/// </summary>
		public void GetPriceNo( ref int 単価番号, ref int 労務区分 )
		{
			if( this.ClassType == EsconCalssType.PriceBase )
			{
				単価番号 = this.単価番号;
				労務区分 = this.労務区分;
				return;
			}

			foreach( EsconNode item in this.Child )
			{
				// Only PriceBase and PriceExecution children are looked at, and only
				// PriceExecution is descended into; Assortment children are skipped.
				if( item.ClassType == EsconCalssType.PriceBase || item.ClassType == EsconCalssType.PriceExecution )
				{
					if( item.ClassType == EsconCalssType.PriceBase )
					{
						// Items whose 単価番号 is one of the two HEAVY_SNOW constants are left out of
						// the 単価番号 comparison but can still take part in the 労務区分 check.
						if( item.単価番号 != Constant.HEAVY_SNOW_1 && item.単価番号 != Constant.HEAVY_SNOW_2 )
						{
							if( 単価番号 == 0 )
								単価番号 = item.単価番号;
							else if( 単価番号 != item.単価番号 )
								単価番号 = ( -1 );
						}

						if( item.単価区分 == e単価区分.労務 )
						{
							if( 労務区分 == 0 )
								労務区分 = item.労務区分;
							else if( 労務区分 != item.労務区分 )
								労務区分 = ( -1 );
						}
					}

					if( item.ClassType != EsconCalssType.PriceBase )
						item.GetPriceNo( ref 単価番号, ref 労務区分 );
				}
			}
		}

		public bool IsRatioTarget( AssortmentType constructionAssortmentType )
		{
			if( constructionAssortmentType == AssortmentType.CommonTemporary )
				return this.率対象[ 0 ];

			if( constructionAssortmentType == AssortmentType.FieldUpkeep )
				return this.率対象[ 1 ];

			if( constructionAssortmentType == AssortmentType.GeneralUpkeep )
				return this.率対象[ 2 ];

			// Any other AssortmentType is never a ratio target.
			return false;
		}

		/// <summary>
		/// OutsidePrice構造体の初期化
		/// </summary>
		public void ClearOutsidePrice()
		{
			// Resets every OutsidePrice total and unit value to 0 in place.
			this.OutsidePrice.労務 = 0;
			this.OutsidePrice.材料 = 0;
			this.OutsidePrice.外注 = 0;
			this.OutsidePrice.損料 = 0;
			this.OutsidePrice.処分 = 0;
			this.OutsidePrice.リース = 0;
			this.OutsidePrice.市場 = 0;
			this.OutsidePrice.経費 = 0;
			this.OutsidePrice.単価労務 = 0;
			this.OutsidePrice.単価材料 = 0;
			this.OutsidePrice.単価外注 = 0;
			this.OutsidePrice.単価損料 = 0;
			this.OutsidePrice.単価処分 = 0;
			this.OutsidePrice.単価リース = 0;
			this.OutsidePrice.単価市場 = 0;
			this.OutsidePrice.単価経費 = 0;
		}

		/// <summary>
		/// 文字列で返す
		/// </summary>
		/// <returns></returns>
		public string p単価区分()
		{
			return DBData.PriceTypeConvertToString( this.単価区分 );
		}
		
		/// <summary>
		/// 文字列で返す
		/// </summary>
		/// <returns></returns>
		public string p労務区分(List<string> 労務名称, List<string> 労務コード)
		{
			return DBData.LaborTypeConvertToString( this.労務区分, 労務名称, 労務コード );
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p割戻( int index )
		{
			// For these accessors, index picks the snapshot slot, 0 to 3, matching the PriceData
			// layout; values outside that range throw.
			return this.PriceData[ index ].割戻;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p数量( int index )
		{
			return this.PriceData[ index ].数量;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p単価( int index )
		{
			return this.PriceData[ index ].単価;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p合計( int index )
		{
			return this.PriceData[ index ].合計;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p金額( int index )
		{
			return this.PriceData[ index ].金額;
		}


		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p単価_特殊( int index )
		{
			return this.PriceData[ index ].特殊.単価;
		}


		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p金額_特殊_単価用( int index )
		{
			return this.PriceData[ index ].特殊.合計;
		}

		/// <summary>
		/// 値を返す
		/// </summary>
		/// <returns></returns>
		public double p金額_特殊_金額用( int index )
		{
			return this.PriceData[ index ].特殊.金額;
		}

		// クローンに作る
		public static EsconNode CreateCopyNode(ZalvozoData esconData, EsconNode esconNode, string productVersion)
		{
			// Makes a copy by writing the node to XML and parsing it back, so children come along
			// as fresh nodes with new IDs and no Parent.
			XmlNode cXmlNode = esconNode.CreateXMLNode( esconData );

			EsconNode cEsconNode = null;
			switch(esconNode.ClassType)
			{
				case EsconCalssType.Assortment:
					// productVersion decides which layout the constructor reads from the freshly
					// written XML.
					cEsconNode = new Assortment(cXmlNode, productVersion);
					break;

				case EsconCalssType.Ratio:
					cEsconNode = new Ratio(cXmlNode, productVersion);
					break;

				case EsconCalssType.PriceBase:
					cEsconNode = new PriceBase(cXmlNode, productVersion);
					break;

				case EsconCalssType.PriceExecution:
					cEsconNode = new PriceExecution(cXmlNode, productVersion);
					break;

				case EsconCalssType.PriceHeavy:
					cEsconNode = new PriceHeavy(cXmlNode, productVersion);
					break;

				case EsconCalssType.RatioAccumulate:
					cEsconNode = new RatioAccumulate(cXmlNode, productVersion);
					break;

				case EsconCalssType.Others:
					cEsconNode = new Others(cXmlNode, productVersion);
					break;
			}
			return cEsconNode;
		}

		//==========================================================================================
		// 関　数　名  ： Get単価区分Code
		// 
		// 関 数 概 要 ： 単価区分の文字列を数字に変換
		// 
		// 引　　　数  ： 値1   …   単価区分
		//                          
		// 戻　り　値  ： (int)返却値　 … … … 単価区分の文字列に対応する数字
		//                              該当しない場合は-1
		//==========================================================================================
		public static int Get単価区分Code(string 単価区分)
		{
			// The labels map to the e単価区分 values of the same name, except "雑費計算(端数補正)", which maps
			// to 端数補正. Any other text returns -1.
			switch(単価区分)
			{
				case "資材":				return (int)e単価区分.資材;
				case "労務":				return (int)e単価区分.労務;
				case "油脂類":				return (int)e単価区分.油脂類;
				case "機械損料":			return (int)e単価区分.機械損料;
				case "機械運転":			return (int)e単価区分.機械運転;
				case "特殊製品":			return (int)e単価区分.特殊製品;
				case "共通率対象外":		return (int)e単価区分.共通率対象外;
				case "産業廃棄物":			return (int)e単価区分.産業廃棄物;
				case "市場単価":			return (int)e単価区分.市場単価;
				case "雑費手入力":			return (int)e単価区分.雑費手入力;
				case "共通率対象外資材":	return (int)e単価区分.共通率対象外資材;
				case "共通率対象外労務":	return (int)e単価区分.共通率対象外労務;
				case "共通率対象外損料":	return (int)e単価区分.共通率対象外損料;
				case "共通率対象外運転":	return (int)e単価区分.共通率対象外運転;
				case "施工単価":			return (int)e単価区分.施工単価;
				case "雑費計算":			return (int)e単価区分.雑費計算;
				case "雑費計算(端数補正)":	return (int)e単価区分.端数補正;
				case "丸め計算":			return (int)e単価区分.丸め計算;
				default:					return -1;
			}
		}

		public double 比率1
		{
			// The working unit price divided by the original, or 0 when the original is 0. For
			// example, a working price of 120 against an original of 100 gives 1.2.
			get{ return PriceData[ 1 ].単価 == 0 ? 0 : ( PriceData[ 0 ].単価 / PriceData[ 1 ].単価 ); }
		}

		public double 比率2
		{
			// The Mutual unit price divided by the Original, with the same guard against 0.
			get{ return PriceData[ 1 ].単価 == 0 ? 0 : ( PriceData[ 2 ].単価 / PriceData[ 1 ].単価 ); }
		}

		/// <summary>
		/// This and the properties below pass straight through to slot 0, so they always read and
		/// write the working snapshot.
		/// </summary>
		public double 割戻
		{
			get { return this.PriceData[ 0 ].割戻; }
			set { this.PriceData[ 0 ].割戻 = value; }
		}

		public double 数量
		{
			get { return this.PriceData[ 0 ].数量; }
			set { this.PriceData[ 0 ].数量 = value; }
		}

		public double 単価
		{
			get { return this.PriceData[ 0 ].単価; }
			set { this.PriceData[ 0 ].単価 = value; }
		}

		public double 合計
		{
			get { return this.PriceData[ 0 ].合計; }
			set { this.PriceData[ 0 ].合計 = value; }
		}

		public double 金額
		{
			get { return this.PriceData[ 0 ].金額; }
			set { this.PriceData[ 0 ].金額 = value; }
		}

		/// <summary>
		/// Copy assigns fields through these getters, so what they return must be the slot-0 object
		/// itself; such writes land in the working snapshot.
		/// </summary>
		public PriceDataBase 特殊
		{
			get { return this.PriceData[ 0 ].特殊; }
			set { this.PriceData[ 0 ].特殊 = value; }
		}

		public PriceDataBase 塗装
		{
			get { return this.PriceData[ 0 ].塗装; }
			set { this.PriceData[ 0 ].塗装 = value; }
		}

		public PriceDataBase 労務
		{
			get { return this.PriceData[ 0 ].労務; }
			set { this.PriceData[ 0 ].労務 = value; }
		}

		public double 雑費対象金額
		{
			get { return this.PriceData[ 0 ].雑費対象金額; }
			set { this.PriceData[ 0 ].雑費対象金額 = value; }
		}

		public double 処分費
		{
			get { return this.PriceData[ 0 ].処分費; }
			set { this.PriceData[ 0 ].処分費 = value; }
		}

		public double 外単
		{
			get { return this.PriceData[ 0 ].外単; }
			set { this.PriceData[ 0 ].外単 = value; }
		}

		public string 規格
		{
			get { return this.PriceData[ 0 ].規格; }
			set { this.PriceData[ 0 ].規格 = value; }
		}

		/// <summary>
		/// Read-only views of slots 1 to 3. CreateOrg and CreateMutualOrg replace these slots with
		/// clones, so a reference taken earlier may go stale.
		/// </summary>
		public PriceData Original
		{
			get { return this.PriceData[ 1 ]; }
		}

		public PriceData Mutual
		{
			get { return this.PriceData[ 2 ]; }
		}

		public PriceData MutualOrg
		{
			get { return this.PriceData[ 3 ]; }
		}

		/// <summary>
		/// 【親の小分類より】鏡データのときの前回合意比率、減額変更書の増減
		/// </summary>

		public double 細別比率
		{
			get
			{
				// Uses the nearest Assortment ancestor's Mutual-to-Original unit price ratio. It
				// returns 0 when there is no such ancestor or its original price is 0.
				EsconNode node = this.Parent;
				while( node != null )
				{
					if( node.ClassType == EsconCalssType.Assortment )
					{
						return node.PriceData[ 1 ].単価 == 0 ? 0 : ( node.PriceData[ 2 ].単価 / node.PriceData[ 1 ].単価 );
					}

					node = node.Parent;
				}

				return 0;
			}
		}

		/// <summary>
		/// 【親の小分類の次の小分類】鏡データのときの前回合意比率、減額変更書の増減
		/// </summary>

		public double 種別比率
		{
			get
			{
				// Skips the nearest Assortment ancestor and uses the second one. For example, in
				// the chain Assortment A over Assortment B over this node, the value comes from A.
				EsconNode node = this.Parent;
				int count = 0;

				while( node != null )
				{
					if( node.ClassType == EsconCalssType.Assortment )
					{
						if( count == 1 )
						{
							return node.PriceData[ 1 ].単価 == 0 ? 0 : ( node.PriceData[ 2 ].単価 / node.PriceData[ 1 ].単価 );
						}

						count++;
					}

					node = node.Parent;
				}

				return 0;
			}
		}

		/// <summary>
		/// 【親の小分類の次の次の小分類】鏡データのときの前回合意比率、減額変更書の増減
		/// </summary>

		public double 工種比率
		{
			get
			{
				// Uses the third Assortment ancestor, counting upward; with fewer than three it
				// returns 0.
				EsconNode node = this.Parent;
				int count = 0;

				while( node != null )
				{
					if( node.ClassType == EsconCalssType.Assortment )
					{
						if( count == 2 )
						{
							return node.PriceData[ 1 ].単価 == 0 ? 0 : ( node.PriceData[ 2 ].単価 / node.PriceData[ 1 ].単価 );
						}

						count++;
					}

					node = node.Parent;
				}

				return 0;
			}
		}
	}
	#endregion
}
