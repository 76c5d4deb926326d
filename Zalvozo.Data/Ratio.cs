using System;
using System.Collections.Generic;
using Sogo.Tools;
using System.Xml;

namespace Zalvozo.Data
{
    /// <summary>
    /// 率分クラスです。（共通仮設費率分、現場管理費率分、一般管理費率分、間接労務費、工場管理費、契約保証など）
    /// </summary>
    public class Ratio : EsconNode
    {
        #region 変数定義
        /// <summary>
        /// 率を決める対象金額(範囲比較用金額)。合意の計算で記憶し、合意変更では単価と比べて変わっていなければ合意額を使う
        /// </summary>
        public double 対象金額;
        /// <summary>
        /// 率計算方法(範囲金額の昇順、対象金額が範囲以下となる最初の行を使う)
        /// </summary>
        public List<RateMethod> RateMethodList = new List<RateMethod>();
        /// <summary>
        /// 率計算の対象項目(名称で兄弟ノードを探し、その金額を対象金額に加える)
        /// </summary>
        public List<RatioTarget> RatioTargetList = new List<RatioTarget>();
        #endregion

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="名称">名称</param>
        public Ratio( string 名称 ) : base( EsconCalssType.Ratio )
        {
            this.名称 = 名称;
            // Like the other items created by name, a rate line is one lump sum.
            単位 = "式";
        }

        /// <summary>
        /// The base constructor reads the shared fields; the targets and rate methods are read
        /// from the 率分対象 and 率分式 elements that CreateXMLNode writes.
        /// </summary>
        public Ratio( XmlNode xmlNode, string version ) : base( xmlNode, version, EsconCalssType.Ratio )
        {
            対象金額 = xmlNode.GetValueDouble( "対象金額" );
            foreach ( XmlNode node in xmlNode.SelectNodes( "率分対象" ) ) {
                RatioTargetList.Add( new RatioTarget( node, version ) );
            }
            foreach ( XmlNode node in xmlNode.SelectNodes( "率分式" ) ) {
                RateMethodList.Add( new RateMethod( node ) );
            }
        }

        public override XmlNode CreateXMLNode( ZalvozoData ed )
        {
            XmlElement element = ed.CreateElement( "率分" );
            SetXMLNode( ed, element );
            element.AppendChild( ed.CreateElement( "対象金額", Convert.ToString( 対象金額 ) ) );
            foreach ( RatioTarget target in RatioTargetList ) {
                element.AppendChild( target.CreateXMLNode( ed ) );
            }
            // Rate methods keep their order, which is the ascending range order the calculation
            // relies on.
            foreach ( RateMethod method in RateMethodList ) {
                element.AppendChild( method.CreateXMLNode( ed ) );
            }
            return element;
        }

        public override EsconNode Clone()
        {
            // The lists get new items, so editing the copy never changes the original's lists.
            Ratio ratio = new Ratio( 名称 );
            ratio.Copy( this );
            ratio.対象金額 = 対象金額;
            foreach ( RatioTarget target in RatioTargetList ) {
                ratio.RatioTargetList.Add( new RatioTarget( target.名称, target.式 ) );
            }
            foreach ( RateMethod method in RateMethodList ) {
                ratio.RateMethodList.Add( new RateMethod( method.率, method.定数A, method.定数B, method.式, method.範囲 ) );
            }
            return ratio;
        }
    }
}
