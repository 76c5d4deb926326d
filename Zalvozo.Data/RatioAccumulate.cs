/*
 * Holds the estimate's rate-based overhead figures and their item rows, and round-trips them
 * through XML. RatioAccumulateItem is a plain row (category, item, unit, quantity, unit price,
 * amount); RatioAccumulate stores rates, amounts, base amounts and totals, plus three item lists
 * for common temporary works, site administration and general administration. The XML constructor
 * reads each value under the same element name that CreateXMLNode writes, then builds the three
 * lists through CreateRatioAccumulateItemList. For each overhead, 共通仮設計, 現場管理計 and 一般管理計 choose
 * their formula from the matching 率入力 field. In list mode they read the item lists, so those lists
 * must be non-null first.
 */
using System; 
using System.Collections.Generic; 
using Sogo.Tools; 
using System.Xml;


namespace Zalvozo.Data
{
    /// <summary>
    /// 積算液内の率計上タブ内の項目
    /// </summary>
    public class RatioAccumulateItem
    {
        /// <summary>
        /// Like the other string fields, this is read with GetValueString and written back under
        /// the same element name.
        /// </summary>
        public string 分類;

        /// <summary>
        /// Item rows are plain data; nothing in this class recalculates 金額 from 数量 and 単価.
        /// </summary>
        public string 項目;

        public string 単位;

        public double 数量 = 0.0;

        public double 単価 = 0.0;

        /// <summary>
        /// 金額 is the only row field the list-mode branch of the 計 methods adds up. 数量 and 単価 enter
        /// no total here.
        /// </summary>
        public double 金額 = 0.0;

        /// <summary>
        /// Strings stay null and numbers stay 0, and CreateXMLNode passes those nulls straight to
        /// CreateElement.
        /// </summary>
        public RatioAccumulateItem()
        {
        }

        /// <summary>
        /// The version argument is not used. Each field is looked up by the element name that
        /// CreateXMLNode writes.
        /// </summary>
        public RatioAccumulateItem( XmlNode Node, string version )
        {
            分類 = Node.GetValueString( "分類" );
            項目 = Node.GetValueString( "項目" );
            単位 = Node.GetValueString( "単位" );
            数量 = Node.GetValueDouble( "数量" );
            単価 = Node.GetValueDouble( "単価" );
            金額 = Node.GetValueDouble( "金額" );
        }
        /// <summary>
        /// Values are written with the current culture's ToString, so reading depends on the same
        /// number format.
        /// </summary>
        public XmlNode CreateXMLNode( ZalvozoData dom )
        {
            // CreateRatioAccumulateItemList selects "率項目", so renaming this element stops rows
            // from loading.
            XmlElement element = dom.CreateElement( "率項目" );
            element.AppendChild( dom.CreateElement( "分類", 分類 ) );
            element.AppendChild( dom.CreateElement( "項目", 項目 ) );
            element.AppendChild( dom.CreateElement( "単位", 単位 ) );
            element.AppendChild( dom.CreateElement( "数量", 数量.ToString() ) );
            element.AppendChild( dom.CreateElement( "単価", 単価.ToString() ) );
            element.AppendChild( dom.CreateElement( "金額", 金額.ToString() ) );
            return element;
        }
    }

    /// <summary>
    /// 積算液の共通仮設費、現場管理費、一般管理費、工場原価、工事価格、消費、請負金額などに反映される
    /// </summary>
    public class RatioAccumulate : EsconNode
    {
        #region 変数定義
        //単価表の「直接工事費」からとってくる値　→　積算液に反映される
        public double 直接工事費		    = 0.0;
        //単価表の「共通仮設費率」からとってくる値　→　積算液に反映される
        public double 共通仮設費率           = 0.0;
        //単価表の「共通仮設費計」からとってくる値　→　積算液に反映される。※結界は「共通仮設」が使用している
        public double 共通仮設費金額          = 0.0;
        /// <summary>
        /// Each overhead keeps four related values: rate, amount, build-up total (積上) and the input
        /// mode with its entered rate and amount.
        /// </summary>
        public double 共通仮設費積上          = 0.0;
        /// <summary>
        /// These site-administration and general-administration groups mirror the common temporary
        /// works group: a rate, an amount and a build-up total each.
        /// </summary>
        public double 現場管理費率           = 0.0;
        public double 現場管理費金額          = 0.0;
        public double 現場管理費積上          = 0.0;
        public double 一般管理費率           = 0.0;
        public double 一般管理費金額          = 0.0;
        public double 一般管理費積上          = 0.0;
        /// <summary>
        /// The 計 methods read these base amounts only in BaseRatio mode. In the other modes they
        /// are only stored and saved.
        /// </summary>
        public double 共通仮設費率対象金額	= 0.0;
        public double 現場管理費率対象金額	= 0.0;
        public double 一般管理費率対象金額	= 0.0;
        /// <summary>
        /// From here to 請負金額 the values are only stored, loaded and saved. No method in this class
        /// computes them.
        /// </summary>
        public double 工場製作			    = 0.0;
        public double 労務管理費			= 0.0;
        public double 労務管理費率			= 0.0;
        public double 労務管理費対象金額		= 0.0;
        public double 工場管理費			= 0.0;
        public double 工場管理費率			= 0.0;
        public double 工場管理費対象金額		= 0.0;
        public double 工場原価				= 0.0;
        public double 工事価格				= 0.0;
        public double 消費税				= 0.0;
        public double 請負金額				= 0.0;

        /// <summary>
        /// Selects which branch 共通仮設計 uses; an unrecognised value falls through to summing the item
        /// list.
        /// </summary>
        public RatioAccumulateCalcType 共通仮設費率入力;
        /// <summary>
        /// The rate input is a percentage, divided by 100 in the Ratio and BaseRatio branches. The
        /// amount input is used only in DirectPlice mode.
        /// </summary>
        public double 共通仮設費率入力値		= 0.0;
        public double 共通仮設費金額入力値		= 0.0;
        public RatioAccumulateCalcType 現場管理費率入力;
        public double 現場管理費率入力値		= 0.0;
        public double 現場管理費金額入力値		= 0.0;
        public RatioAccumulateCalcType 一般管理費率入力;
        public double 一般管理費率入力値		= 0.0;
        public double 一般管理費金額入力値		= 0.0;

        /// <summary>
        /// In any mode other than Ratio, BaseRatio or DirectPlice, the matching 計 method sums these
        /// lists. They are also written on save, so they must not be null then.
        /// </summary>
        public List<RatioAccumulateItem> 共通仮設;
        public List<RatioAccumulateItem> 現場管理;
        public List<RatioAccumulateItem> 一般管理;


        //補正の有無（「決定」ボタンで「積算設定」が常に「変更した」状態になる問題に対応するための判定用フラグ）
        public bool Revise = false;


        #endregion

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public RatioAccumulate()
            : base( EsconCalssType.RatioAccumulate )
        {
            //項目一覧は空で始める(積上の計と保存が一覧を読む)
            共通仮設 = new List<RatioAccumulateItem>();
            現場管理 = new List<RatioAccumulateItem>();
            一般管理 = new List<RatioAccumulateItem>();
        }

        /// <summary>
        /// The base constructor runs first with the same node. The scalar fields below are then
        /// filled in, and version is passed on only to the item rows.
        /// </summary>
        public RatioAccumulate( XmlNode xmlNode, string version ) :
            base( xmlNode, version, EsconCalssType.RatioAccumulate )
        {
            // A null node leaves every value at its default and all three item lists null, so the
            // 計 methods would throw in list mode.
            if ( xmlNode == null ) {
                return;
            }
            // Each value is matched by element name, not by position, so the order of elements in
            // the file does not matter.
            直接工事費                            = xmlNode.GetValueDouble( "直接工事費" );
            共通仮設費率                          = xmlNode.GetValueDouble( "共通仮設費率" );
            共通仮設費金額                          = xmlNode.GetValueDouble( "共通仮設費金額" );
            共通仮設費積上                          = xmlNode.GetValueDouble( "共通仮設費積上" );
            // A missing element reads as Accumulate.
            共通仮設費率入力                         = ( RatioAccumulateCalcType )xmlNode.GetValueInt( "共通仮設費率入力", (int)RatioAccumulateCalcType.Accumulate );
            共通仮設費率入力値                        = xmlNode.GetValueDouble( "共通仮設費率入力値" );
            共通仮設費金額入力値                       = xmlNode.GetValueDouble( "共通仮設費金額入力値" );
            現場管理費率                          = xmlNode.GetValueDouble( "現場管理費率" );
            現場管理費金額                          = xmlNode.GetValueDouble( "現場管理費金額" );
            現場管理費積上                          = xmlNode.GetValueDouble( "現場管理費積上" );
            現場管理費率入力                         = ( RatioAccumulateCalcType )xmlNode.GetValueInt( "現場管理費率入力", (int)RatioAccumulateCalcType.Accumulate );
            現場管理費率入力値                        = xmlNode.GetValueDouble( "現場管理費率入力値" );
            現場管理費金額入力値                       = xmlNode.GetValueDouble( "現場管理費金額入力値" );
            一般管理費率                          = xmlNode.GetValueDouble( "一般管理費率" );
            一般管理費金額                          = xmlNode.GetValueDouble( "一般管理費金額" );
            一般管理費積上                          = xmlNode.GetValueDouble( "一般管理費積上" );
            一般管理費率入力                         = ( RatioAccumulateCalcType )xmlNode.GetValueInt( "一般管理費率入力", (int)RatioAccumulateCalcType.Accumulate );
            一般管理費率入力値                        = xmlNode.GetValueDouble( "一般管理費率入力値" );
            一般管理費金額入力値                       = xmlNode.GetValueDouble( "一般管理費金額入力値" );
            共通仮設費率対象金額               = xmlNode.GetValueDouble( "共通仮設費率対象金額" );
            現場管理費率対象金額               = xmlNode.GetValueDouble( "現場管理費率対象金額" );
            一般管理費率対象金額               = xmlNode.GetValueDouble( "一般管理費率対象金額" );
            工場製作                       = xmlNode.GetValueDouble( "工場製作" );
            労務管理費                         = xmlNode.GetValueDouble( "労務管理費" );
            労務管理費率                        = xmlNode.GetValueDouble( "労務管理費率" );
            労務管理費対象金額                   = xmlNode.GetValueDouble( "労務管理費対象金額" );
            工場管理費                        = xmlNode.GetValueDouble( "工場管理費" );
            工場管理費率                        = xmlNode.GetValueDouble( "工場管理費率" );
            工場管理費対象金額                   = xmlNode.GetValueDouble( "工場管理費対象金額" );
            工場原価                        = xmlNode.GetValueDouble( "工場原価" );
            工事価格                        = xmlNode.GetValueDouble( "工事価格" );
            消費税                         = xmlNode.GetValueDouble( "消費税" );
            請負金額                        = xmlNode.GetValueDouble( "請負金額" );
            Revise = xmlNode.GetValueBool( "補正の有無" );
            // All three containers must be present. CreateXMLNode always writes them, but XML
            // without one of them throws here.
            共通仮設 = CreateRatioAccumulateItemList( xmlNode, "共通仮設項目", version );
            現場管理 = CreateRatioAccumulateItemList( xmlNode, "現場管理項目", version );
            一般管理 = CreateRatioAccumulateItemList( xmlNode, "一般管理項目", version );
        }

        /// <summary>
        /// Throws if the named element is absent, because SelectSingleNode returns null then.
        /// </summary>
        public List<RatioAccumulateItem> CreateRatioAccumulateItemList( XmlNode node, string name, string version )
        {
            // A fresh list is built on each call. A container with no 率項目 children gives an empty
            // list, not null.
            List<RatioAccumulateItem> items = new List<RatioAccumulateItem>();
            // SelectNodes("率項目") takes only the direct row children of the container, in document
            // order.
            XmlNodeList itemNodes = node.SelectSingleNode( name ).SelectNodes( "率項目" );
            for ( int i = 0; i < itemNodes.Count; i++ ) {
                items.Add( new RatioAccumulateItem( itemNodes[ i ], version ) );
            }
            return items;
        }

        /// <summary>
        /// Everything is written under "率計上": the scalar values first, then the three item
        /// containers.
        /// </summary>
        public override XmlNode CreateXMLNode( ZalvozoData dom )
        {
            XmlElement element = dom.CreateElement( "率計上" );
            // Doubles are written with ToString in the current culture, and the constructor reads
            // them back with GetValueDouble.
            element.AppendChild( dom.CreateElement( "直接工事費", 直接工事費.ToString() ) );
            element.AppendChild( dom.CreateElement( "共通仮設費率", 共通仮設費率.ToString() ) );
            element.AppendChild( dom.CreateElement( "共通仮設費金額", 共通仮設費金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "共通仮設費積上", 共通仮設費積上.ToString() ) );
            // The mode enum is saved as its integer value, which the constructor casts back.
            // Renumbering RatioAccumulateCalcType members would change the meaning of saved files.
            element.AppendChild( dom.CreateElement( "共通仮設費率入力", Convert.ToInt32( 共通仮設費率入力 ).ToString() ) );
            element.AppendChild( dom.CreateElement( "共通仮設費率入力値", 共通仮設費率入力値.ToString() ) );
            element.AppendChild( dom.CreateElement( "共通仮設費金額入力値", 共通仮設費金額入力値.ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費率", 現場管理費率.ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費金額", 現場管理費金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費積上", 現場管理費積上.ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費率入力", Convert.ToInt32( 現場管理費率入力 ).ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費率入力値", 現場管理費率入力値.ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費金額入力値", 現場管理費金額入力値.ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費率", 一般管理費率.ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費金額", 一般管理費金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費積上", 一般管理費積上.ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費率入力", Convert.ToInt32( 一般管理費率入力 ).ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費率入力値", 一般管理費率入力値.ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費金額入力値", 一般管理費金額入力値.ToString() ) );
            element.AppendChild( dom.CreateElement( "共通仮設費率対象金額", 共通仮設費率対象金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "現場管理費率対象金額", 現場管理費率対象金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "一般管理費率対象金額", 一般管理費率対象金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "工場製作", 工場製作.ToString() ) );
            element.AppendChild( dom.CreateElement( "労務管理費", 労務管理費.ToString() ) );
            element.AppendChild( dom.CreateElement( "労務管理費率", 労務管理費率.ToString() ) );
            element.AppendChild( dom.CreateElement( "労務管理費対象金額", 労務管理費対象金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "工場管理費", 工場管理費.ToString() ) );
            element.AppendChild( dom.CreateElement( "工場管理費率", 工場管理費率.ToString() ) );
            element.AppendChild( dom.CreateElement( "工場管理費対象金額", 工場管理費対象金額.ToString() ) );
            element.AppendChild( dom.CreateElement( "工場原価", 工場原価.ToString() ) );
            element.AppendChild( dom.CreateElement( "工事価格", 工事価格.ToString() ) );
            element.AppendChild( dom.CreateElement( "消費税", 消費税.ToString() ) );
            element.AppendChild( dom.CreateElement( "請負金額", 請負金額.ToString() ) );
            // The element name here must match the one read back in the constructor, or the flag
            // is lost on load.
            element.AppendChild( dom.CreateElement( "補正の有無", Revise.ToString() ) );
            // The three lists are written through the overload below, which reads list.Count, so a
            // null list would throw here.
            element.AppendChild( CreateXMLNode( dom, 共通仮設, "共通仮設項目" ) );
            element.AppendChild( CreateXMLNode( dom, 現場管理, "現場管理項目" ) );
            element.AppendChild( CreateXMLNode( dom, 一般管理, "一般管理項目" ) );
            return element;
        }

        /// <summary>
        /// This overload writes one named container with one 率項目 child per row, in list order, so
        /// the row order survives a save and load.
        /// </summary>
        public XmlElement CreateXMLNode( ZalvozoData dom, List<RatioAccumulateItem> list, string name )
        {
            // The container is written even for an empty list, so the loader always finds it.
            XmlElement element = dom.CreateElement( name, "" );
            for ( int i = 0; i < list.Count; i++ ) {
                element.AppendChild( list[ i ].CreateXMLNode( dom ) );
            }
            return element;
        }

        /// <summary>
        /// Calling Clone on this node always throws.
        /// </summary>
        public override EsconNode Clone()
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        /// <summary>
        /// Ratio applies the rate as a percentage to the given base, truncating to whole units: a
        /// base of 1,234,567 at 3.5 gives 43,209. BaseRatio ignores the argument and uses the
        /// stored target amount instead. DirectPlice returns the entered amount unchanged.
        /// </summary>
        public double 共通仮設計( double 対象金額 )
        {
            // The mode checks run in order, and the first match returns. In Ratio mode, a base of
            // 1,000,000 at an input of 10 gives 100,000.
            if ( 共通仮設費率入力 == RatioAccumulateCalcType.Ratio ) {
                return SMath.ToRoundDown( 対象金額 * 共通仮設費率入力値 / 100.0, 0 );
            }
            if ( 共通仮設費率入力 == RatioAccumulateCalcType.BaseRatio ) {
                // Example: a stored base of 2,000,001 at 1.5 gives 30,000.015, which is cut down
                // to 30,000. The 対象金額 argument plays no part.
                return SMath.ToRoundDown( 共通仮設費率対象金額 * ( 共通仮設費率入力値 / 100.0 ), 0 );
            }
            if ( 共通仮設費率入力 == RatioAccumulateCalcType.DirectPlice ) {
                // Returned exactly as entered, with no rounding and no use of the argument.
                return 共通仮設費金額入力値;
            }
            // Any other mode sums the 共通仮設 item amounts without rounding; an empty list gives 0.
            double num = 0.0;
            for ( int i = 0; i < 共通仮設.Count; i++ ) {
                num += 共通仮設[ i ].金額;
            }
            return num;
        }

        /// <summary>
        /// Same modes and rounding as 共通仮設計, applied to site administration.
        /// </summary>
        public double 現場管理計( double 対象金額 )
        {
            // Example: Ratio mode with a base of 999 at 2.5 gives 24.975, which is truncated to
            // 24.
            if ( 現場管理費率入力 == RatioAccumulateCalcType.Ratio ) {
                return SMath.ToRoundDown( 対象金額 * 現場管理費率入力値 / 100.0, 0 );
            }
            if ( 現場管理費率入力 == RatioAccumulateCalcType.BaseRatio ) {
                // Uses the stored 現場管理費率対象金額 instead of the argument, as BaseRatio does for 共通仮設計.
                return SMath.ToRoundDown( 現場管理費率対象金額 * ( 現場管理費率入力値 / 100.0 ), 0 );
            }
            if ( 現場管理費率入力 == RatioAccumulateCalcType.DirectPlice ) {
                return 現場管理費金額入力値;
            }
            // List mode: rows of 120,000 and 35,500.5 sum to 155,500.5, with no truncation in this
            // branch.
            double num = 0.0;
            for ( int i = 0; i < 現場管理.Count; i++ ) {
                num += 現場管理[ i ].金額;
            }
            return num;
        }

        /// <summary>
        /// Same modes and rounding as 共通仮設計, applied to general administration.
        /// </summary>
        public double 一般管理計( double 対象金額 )
        {
            // Ratio mode: a base of 50,000,000 at 8.2 gives 4,100,000.
            if ( 一般管理費率入力 == RatioAccumulateCalcType.Ratio ) {
                return SMath.ToRoundDown( 対象金額 * 一般管理費率入力値 / 100.0, 0 );
            }
            if ( 一般管理費率入力 == RatioAccumulateCalcType.BaseRatio ) {
                // BaseRatio reads 一般管理費率対象金額, which only loading or outside code sets.
                return SMath.ToRoundDown( 一般管理費率対象金額 * ( 一般管理費率入力値 / 100.0 ), 0 );
            }
            if ( 一般管理費率入力 == RatioAccumulateCalcType.DirectPlice ) {
                return 一般管理費金額入力値;
            }
            // Rows are summed as stored. A negative 金額 lowers the total, and an empty 一般管理 list
            // gives 0.
            double num = 0.0;
            for ( int i = 0; i < 一般管理.Count; i++ ) {
                num += 一般管理[ i ].金額;
            }
            return num;
        }
    }

}
