using System;
using Sogo.Tools;
using System.Xml;

namespace Zalvozo.Data
{
    /// <summary>
    /// その他クラスです。
    /// </summary>
    public class Others : EsconNode
    {
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public Others() : base( EsconCalssType.Others ) {
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="名称">名称</param>
        public Others( string 名称 ) : base(EsconCalssType.Others )
        {
            this.名称 = 名称;
            // Items created by name default to the lump-sum unit.
            単位 = "式";
        }


        /// <summary>
        /// The base constructor reads the shared fields and the child nodes from the node.
        /// </summary>
        public Others( XmlNode xmlNode, string version ) : base( xmlNode, version, EsconCalssType.Others )
        {
            // Sets the type again after the base constructor has run.
            ClassType = EsconCalssType.Others;
        }
        
        public override XmlNode CreateXMLNode( ZalvozoData ed )
        {
            XmlElement element = ed.CreateElement( "その他" );
            // The shared fields are written before the children, matching the layout the base
            // constructor reads.
            SetXMLNode( ed, element );
            foreach ( EsconNode node in Child ) {
                element.AppendChild( node.CreateXMLNode( ed ) );
            }
            return element;
        }

        public override EsconNode Clone()
        {
            // Calling Clone on this node always throws.
            throw new Exception( "The method or operation is not implemented." );
        }

    }
}
