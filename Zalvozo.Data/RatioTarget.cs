/*
 * Pairs a 名称 with a 式 text, read from 名称 and 式 child elements and written back by CreateXMLNode as
 * a 率分対象 element with the same two children.
 */
using System.Xml;
using Sogo.Tools;

namespace Zalvozo.Data
{
    /// <summary>
    /// 率分対象クラスです。
    /// </summary>
    public class RatioTarget
    {
        #region 変数定義
        public string 名称;					    //設定する名称の名称
        public string 式;                       //式内容
        #endregion

        /// <summary>
        /// Leaves both fields null until they are assigned.
        /// </summary>
        public RatioTarget()
        { }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="名称">設定する名称の名称</param>
        /// <param name="式">式内容</param>
        public RatioTarget( string 名称, string 式 )
        {
            this.名称 = 名称;
            this.式 = 式;
        }

        public RatioTarget( XmlNode Node, string version )
        {
            名称 = Node.GetValueString( "名称" );
            式 = Node.GetValueString( "式" );
        }
        
       /// <summary>
       /// Xmlを生成する
       /// </summary>
       /// <param name="dom">参照ZalvozoData</param>
       /// <returns>生成したXmlNode</returns>
        public XmlNode CreateXMLNode( ZalvozoData dom )
        {
            // The child names match those read by the XmlNode constructor, so the output can be
            // loaded again.
            XmlElement element = dom.CreateElement( "率分対象" );
            element.AppendChild( dom.CreateElement( "名称", 名称 ) );
            element.AppendChild( dom.CreateElement( "式", 式 ) );
            return element;
        }
    }
}
