/*
 * Holds one rate rule made of 率, 定数A, 定数B, 式 and 範囲, built from values or from an XML element
 * whose children carry those names. CreateXMLNode writes it back as a 率分式 element with one child
 * per field, so the XML constructor can read its output again.
 */
using System; 
using Sogo.Tools;
using System.Xml;

namespace Zalvozo.Data
{
    public class RateMethod
    {
        /// <summary>
        /// 単価表率　（かなり特殊で　−ｘｘ％＋ｘｘ％と数字でしか入らない）
        /// </summary>
        public double 率;		//率
        /// <summary>
        /// 下位範囲定数　x=Aで
        /// </summary>
        public double 定数A;	//定数
        /// <summary>
        /// 上位範囲定数　x=Bで
        /// </summary>
        public double 定数B;	//定数
        /// <summary>
        /// 0.08xAで使用される
        /// </summary>
        public string 式;	 //計算式
        /// <summary>
        /// 範囲
        /// </summary>
        public double 範囲;	//均分と傾斜分

        public RateMethod( double 率, double 定数A, double 定数B, string 式, double 範囲 )
        {
            this.率 = 率;
            this.定数A = 定数A;
            this.定数B = 定数B;
            this.式 = 式;
            this.範囲 = 範囲;
        }

        public RateMethod( XmlNode xmlNode )
        {
            // 率 is set only when the text is numeric and otherwise keeps its default of 0;
            // SelectSingleNode returns null for a missing 率 child, so InnerText then throws.
            if ( SMath.IsNumeric( xmlNode.SelectSingleNode( "率" ).InnerText ) ) {
                率 = Convert.ToDouble( xmlNode.SelectSingleNode( "率" ).InnerText );
            }
            定数A = xmlNode.GetValueDouble( "定数A" );
            定数B = xmlNode.GetValueDouble( "定数B" );
            式 = xmlNode.GetValueString( "式" );
            範囲 = xmlNode.GetValueDouble( "範囲" );
        }

        /// <summary>
        /// ノードを生成する
        /// </summary>
        /// <param name="ed"></param>
        /// <returns></returns>
        public XmlNode CreateXMLNode( ZalvozoData ed )
        {
            XmlElement element = ed.CreateElement( "率分式" );
            element.AppendChild( ed.CreateElement( "率", Convert.ToString( 率 ) ) );
            element.AppendChild( ed.CreateElement( "定数A", Convert.ToString( 定数A ) ) );
            element.AppendChild( ed.CreateElement( "定数B", Convert.ToString( 定数B ) ) );
            element.AppendChild( ed.CreateElement( "式", 式 ) );
            element.AppendChild( ed.CreateElement( "範囲", Convert.ToString( 範囲 ) ) );
            return element;
        }
    }
}
