/*
 * Builds and persists a node whose first child is an Assortment, 工場製作, holding two Ratio children
 * named 間接労務費 and 工場管理費, with the fields pointing at those same objects. The first constructor,
 * and the second when given a null XmlNode, build that structure empty. Otherwise the second
 * appends children in document order from the XML and then re-binds the fields from Child[0].
 * CreateXMLNode writes the children back in Child order, so the Assortment written first becomes
 * Child[0] again on reload. CreateOrg snapshots totals through 積上計 and the two Ratio amounts.
 */
using System;
using Sogo.Tools;
using System.Xml;

namespace Zalvozo.Data
{
    /// <summary>
    /// 工場製作クラスです。
    /// </summary>
    public class Factory :EsconNode
    {
        #region 変数定義
        public Assortment 工場製作;			//工場制作（本単価表では分類項目として認識されています）
        public Ratio 間接労務費;			//単価表上での間接労務費
        public Ratio 工場管理費;			//単価表上での工場管理費
        public double 間接労務費対象額;     //間接労務費率の対象額
        public double 工場管理費対象額;     //工場管理費の対象額
        #endregion

        #region 原本作成
        // 読み込んだ状態を記憶しておく
        public double org積上計;       // 工場製作項目原本列積上計
        /// <summary>
        /// Filled only by CreateOrg, from each Ratio's Original.金額.
        /// </summary>
        public double org間接労務費;   // 調整後 間接労務費
        public double org工場管理費;   // 調整後 工場管理費
        #endregion

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="ed"></param>
        public Factory( ZalvozoData ed ) : base( EsconCalssType.Factory )
        {
            //工場製作を作る
            工場製作 = new Assortment( ed, "工場製作" );

            //間接労務費作る
            間接労務費 = new Ratio( "間接労務費" );
            //工場管理費作る
			工場管理費 = new Ratio( "工場管理費" );

			//間接労務費と工場管理費を工場製作項目の子として登録する
			工場製作.AppendChild( 間接労務費 );
            // Both ratios are children of 工場製作, so 積上計 has to skip them when it sums that item's
            // children.
            工場製作.AppendChild( 工場管理費 );

            //工場製作をlistの子として登録する
            AppendChild( 工場製作 );
        }

        /// <summary>
        /// version is passed unchanged to each child's constructor.
        /// </summary>
        public Factory( ZalvozoData ed, XmlNode xmlNode, string version ) : base( EsconCalssType.Factory )
        {
            if ( xmlNode == null ) {
                //工場製作を作る
                工場製作 = new Assortment( ed, "工場製作" );

                //間接労務費を作る
                間接労務費 = new Ratio( "間接労務費" );
                //工場管理費を作る
                工場管理費 = new Ratio( "工場管理費" );

                //間接労務費と工場管理費を工場製作項目の子として登録する
                工場製作.AppendChild( 間接労務費 );
                工場製作.AppendChild( 工場管理費 );

                //工場製作をlistの子として登録する
                AppendChild( 工場製作 );
                // Returns early so the re-binding below, which reads children loaded from XML, is
                // not run.
                return;
            }

            // Elements with other names are ignored. At least one child must be read and Child[0]
            // must be an Assortment, or the cast after the loop fails.
            foreach( XmlNode N in xmlNode.ChildNodes ) {
                switch ( N.Name ) {
                    case "分類":
                        AppendChild( new Assortment( N, version ) );
                        break;

                    // A 明細 element is dispatched on the value of its first attribute; values other
                    // than 基本単価, 施工単価 and 重機 add nothing.
                    case "明細":
						//明細がfactoryの子になっている場合
						switch ( N.Attributes[ 0 ].Value ) {
                            case "基本単価":
                                AppendChild( new PriceBase( N, version ) );
                                break;

                            case "施工単価":
                                AppendChild( new PriceExecution( N, version ) );
                                break;
							case "重機":
								AppendChild(new PriceHeavy(N, version));
								break;
						}
						break;
					case "その他":
						AppendChild( new Others( N, version ) );
                        break;
                }
            }

            //※最重要 ※ここは特殊なので読み込み直し
            工場製作 = ( Assortment )Child[ 0 ];
            //あとは間接労務費と工場管理費を読み込み直す
            for ( int i = 0; i < Child[ 0 ].Child.Count; i++ ) {
                // Ratios are found by ClassType and 名称 rather than by position; if none matches,
                // the field stays null, and if several match, the last one wins.
                if ( Child[ 0 ].Child[ i ].ClassType == EsconCalssType.Ratio && Child[ 0 ].Child[ i ].名称 == "間接労務費" ) {
                    間接労務費 = ( Ratio )Child[ 0 ].Child[ i ];
                }
                if ( Child[ 0 ].Child[ i ].ClassType == EsconCalssType.Ratio && Child[ 0 ].Child[ i ].名称 == "工場管理費" ) {
                    工場管理費 = ( Ratio )Child[ 0 ].Child[ i ];
                }
            }
        }
        
        public override EsconNode Clone()
        {
            throw new Exception( "The method or operation is not implemented." );
        }

        /// <summary>
        /// XMLNodeを作成する
        /// </summary>
        /// <param name="ed">参照ZalvozoData</param>
        /// <returns>作成したXmlNode</returns>
        public override XmlNode CreateXMLNode( ZalvozoData ed )
        {
            // Only the children are written, not the fields; the XML constructor rebuilds the
            // fields from those children.
            XmlElement element = ed.CreateElement( "工場製作" );

            foreach ( EsconNode node in Child ) {
                element.AppendChild( node.CreateXMLNode( ed ) );
            }

            return element;
        }
        
        /// <summary>
        /// 読み込んだ状態でのデータを記憶する
        /// </summary>
        public new void CreateOrg() {
            // Because this hides rather than overrides the base method, a call through an
            // EsconNode reference runs only base.CreateOrg and leaves the org fields unchanged.
            base.CreateOrg();
            // Index 0 selects the first PriceData entry of each child.
            org積上計     = 積上計( 0 ); // 工場製作項目原本列積上計
            org間接労務費 = 間接労務費.Original.金額;            // オリジナル間接労務費
            org工場管理費 = 工場管理費.Original.金額;            // オリジナル工場管理費
        }
        /// <summary>
        /// 子（工場製作の子）の積み上げ総数量を計算する（本単価表同様工場製作自体のPrice.数量、つまりこの値では縦の数式計算は行われない）
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double 積上計( int index ) {
            // Sums 合計 at the given PriceData index over the non-Ratio children of Child[0]; for
            // example, children with 合計 100 and 250 plus the two ratios give 350.
            double num = 0;
            for ( int i = 0; i < Child[ 0 ].Child.Count; i++ ) {
                if ( Child[ 0 ].Child[ i ].ClassType != EsconCalssType.Ratio ) {
                    num += Child[ 0 ].Child[ i ].PriceData[ index ].合計;
                }
            }
            return num;
        }


    }
}
