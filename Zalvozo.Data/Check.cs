/*
 * Walks an EsconNode tree from a start node's children and appends findings to a list the caller
 * supplies, which is never cleared, so repeated calls accumulate results. Each public method only
 * forwards to its recursive helper. Type1 gathers zero-単価 PriceBase nodes, Type2 gathers
 * PriceExecution nodes with a zero-数量 child, and Type3 gathers Assortment nodes with a zero-数量
 * non-Ratio child. Type1 and Type2 descend through both PriceExecution and Assortment nodes, Type3
 * only through Assortment nodes.
 */
using System.Collections.Generic;

namespace Zalvozo.Data
{
    public static class Check
    {
        /// <summary>
        /// 基本単価0円チェック
        /// </summary>
        public static void ZeroCheckType1( EsconNode node, EsconNodeList ret )
        {
            ZeroCheckMainType1( ret, node.Child );
        }
        /// <summary>
        /// 重機基本経費0円チェック
        /// </summary>
        public static void ZeroCheckType2( EsconNode node, List<PriceExecution> ret )
        {
            ZeroCheckMainType2( ret, node.Child );
        }
        /// <summary>
        /// 数量0チェック
        /// </summary>
        public static void ZeroCheckType3( EsconNode node, List<Assortment> ret )
        {
            ZeroCheckMainType3( ret, node.Child );
        }
        /// <summary>
        /// 基本単価0円チェック
        /// </summary>
        private static void ZeroCheckMainType1( EsconNodeList ret, List<EsconNode> nodeList )
        {
            foreach ( EsconNode node in nodeList ) {
                if ( node.ClassType == EsconCalssType.PriceBase ) {

                    // Nodes whose 単価区分 is 雑費計算, 端数補正 or 丸め計算 are not reported even at 単価 0, and a
                    // PriceBase node is never descended into.
                    if ( node.単価区分 != e単価区分.雑費計算 && node.単価区分 != e単価区分.端数補正 && node.単価区分 != e単価区分.丸め計算 && node.単価 == 0 ) {

                        // Duplicates are dropped: an entry already in ret with a matching
                        // EqualCode and the same 単価番号 counts as a match.
                        bool exist = false;
                        foreach ( PriceBase pb in ret ) {
                            if ( pb.EqualCode( ( PriceBase )node ) && pb.単価番号 == node.単価番号 ) {
                                // A match on a 労務 entry also needs the same 労務区分, so two labour
                                // prices differing only in 労務区分 are both kept; the test reads the
                                // stored entry's 単価区分.
                                if ( pb.単価区分 != e単価区分.労務 || pb.労務区分 == node.労務区分 ) {
                                    exist = true;
                                    break;
                                }
                            }
                        }
                        if ( exist == false ) {
                            ret.Add( node );
                        }
                    }
                } else if ( node.ClassType == EsconCalssType.PriceExecution || node.ClassType == EsconCalssType.Assortment ) {
                    ZeroCheckMainType1( ret, node.Child );
                }
            }
        }
        /// <summary>
        /// 重機基本経費0円チェック
        /// </summary>
        private static void ZeroCheckMainType2( List<PriceExecution> ret, List<EsconNode> nodeList )
        {
            foreach ( EsconNode node in nodeList ) {
                if ( node.ClassType == EsconCalssType.PriceExecution ) {
                    PriceExecution pe = null;

                    // Unlike Type3, every child is tested here, Ratio children included, and one
                    // zero 数量 is enough to report the node.
                    for ( int a = 0; a < node.Child.Count; a++ ) {
                        if ( node.Child[ a ].数量 == 0 ) {
                            pe = ( PriceExecution )node;
                            break;
                        }
                    }

                    if ( pe != null ) {

                        bool exist = false;
                        foreach ( PriceExecution t in ret ) {
                            if ( t.EqualCode( pe ) ) {
                                exist = true;
                                break;
                            }
                        }
                        // The continue also skips the descent below, so the children of a
                        // PriceExecution whose code is already listed are not searched.
                        if ( exist ) {
                            continue;
                        }
                        ret.Add( pe );

                    }
                }

                if ( node.ClassType == EsconCalssType.PriceExecution || node.ClassType == EsconCalssType.Assortment ) {
                    ZeroCheckMainType2( ret, node.Child );
                }
            }
        }
        /// <summary>
        /// 数量0チェック
        /// </summary>
        private static void ZeroCheckMainType3( List<Assortment> ret, List<EsconNode> nodeList )
        {
            foreach ( EsconNode node in nodeList ) {
                if ( node.ClassType == EsconCalssType.Assortment ) {
                    Assortment at = null;
                    for ( int a = 0; a < node.Child.Count; a++ ) {
                        // Ratio children are left out of the test, so an Assortment whose only
                        // zero-数量 child is a Ratio is not reported.
                        if ( node.Child[ a ].ClassType != EsconCalssType.Ratio ) {
                            if ( node.Child[ a ].数量 == 0 ) {
                                at = ( Assortment )node;
                                break;
                            }
                        }
                    }
                    // No duplicate test here, so Assortments with equal codes are each added.
                    if ( at != null ) {
                        ret.Add( at );
                    }

                    // Descends into every Assortment whether or not it was added; children of
                    // other node types, such as PriceExecution, are not searched in Type3.
                    ZeroCheckMainType3( ret, node.Child );
                }
            }
        }



    }
}
