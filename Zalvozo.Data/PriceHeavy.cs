/*
 * Holds the settings of one heavy-equipment price line and moves them to and from an XML 明細
 * element. The XML constructor reads each field from a named child element, and CreateXMLNode
 * writes the same fields back under the same names, so a node written and read again keeps its
 * values. Clone builds a default instance and then overwrites its fields through Copy.
 */
using System;
using System.Xml;
using Sogo.Tools;
namespace Zalvozo.Data
{
	public class PriceHeavy : EsconNode
	{
		public int 地区割増;
		public int 地区;
		public int 特大品割増;
		public double 距離1;
		public double 距離2;
		public double 距離3;
		public double 悪路区分率;
		public double 積載トン数;
		public double 冬期区分率;
		public double 運搬台数;
		public double 深夜早朝率;
		public double 運搬費;
	
		public PriceHeavy() : base( EsconCalssType.PriceHeavy )
		{
			単位 = "式";
			地区割増 = 2;
			地区 = 1;
			特大品割増 = 1;
			距離1 = 0;
			距離2 = 0;
			距離3 = 0;
			悪路区分率 = 0;
			積載トン数 = 0;
			冬期区分率 = 0;
			運搬台数 = 1;
			深夜早朝率 = 0;
			運搬費 = 0;
		}

        public PriceHeavy(XmlNode xmlNode, string version)
            : base(xmlNode, version, EsconCalssType.PriceHeavy)
		{
			// Each value comes from the child element of the same name; what a missing element
			// yields is up to Xml.GetValueInt and Xml.GetValueDouble.
			地区割増 = Xml.GetValueInt( xmlNode, "地区割増" );
			地区 = Xml.GetValueInt( xmlNode, "地区" );
			特大品割増 = Xml.GetValueInt( xmlNode, "特大品割増" );
			// The first distance is stored under the element name 距離, not 距離1; CreateXMLNode
			// writes that same name, so both sides must change together.
			距離1 = Xml.GetValueDouble( xmlNode, "距離" );
			距離2 = Xml.GetValueDouble( xmlNode, "距離2" );
			距離3 = Xml.GetValueDouble( xmlNode, "距離3" );
			悪路区分率 = Xml.GetValueDouble( xmlNode, "悪路区分率" );
			積載トン数 = Xml.GetValueDouble( xmlNode, "積載トン数" );
			冬期区分率 = Xml.GetValueDouble( xmlNode, "冬期区分率" );
			運搬台数 = Xml.GetValueDouble( xmlNode, "運搬台数" );
			深夜早朝率 = Xml.GetValueDouble( xmlNode, "深夜早朝率" );
			運搬費 = Xml.GetValueDouble( xmlNode, "運搬費" );
		}

		public override XmlNode CreateXMLNode( ZalvozoData ed )
		{
			XmlElement 明細 = ed.CreateElement( "明細" );
			明細.Attributes.Append( ed.CreateAttribute( "TYPE", "重機" ) );
			// SetXMLNode runs before the type-specific children are appended, so whatever it
			// writes comes first inside 明細.
			SetXMLNode( ed, 明細 );
			
			
			明細.AppendChild( ed.CreateElement( "地区割増", Convert.ToString(this.地区割増) ) );
			明細.AppendChild( ed.CreateElement( "地区", Convert.ToString(this.地区) ) );
			明細.AppendChild( ed.CreateElement( "特大品割増", Convert.ToString(this.特大品割増) ) );
			明細.AppendChild( ed.CreateElement( "距離", Convert.ToString(this.距離1) ) );
			明細.AppendChild( ed.CreateElement( "距離2", Convert.ToString(this.距離2) ) );
			明細.AppendChild( ed.CreateElement( "距離3", Convert.ToString(this.距離3) ) );
			明細.AppendChild( ed.CreateElement( "悪路区分率", Convert.ToString(this.悪路区分率) ) );
			明細.AppendChild( ed.CreateElement( "積載トン数", Convert.ToString(this.積載トン数) ) );
			明細.AppendChild( ed.CreateElement( "冬期区分率", Convert.ToString(this.冬期区分率) ) );
			明細.AppendChild( ed.CreateElement( "運搬台数", Convert.ToString(this.運搬台数) ) );
			明細.AppendChild( ed.CreateElement( "深夜早朝率", Convert.ToString(this.深夜早朝率) ) );
			明細.AppendChild( ed.CreateElement( "運搬費", Convert.ToString(this.運搬費) ) );
			return 明細;
		}

		public override EsconNode Clone()
		{
			PriceHeavy pc = new PriceHeavy();
			// Copy replaces every field this class declares, so the defaults set by the
			// parameterless constructor do not survive into the clone.
			pc.Copy( this );
			return pc;
		}

		public void Copy( PriceHeavy src)
		{
			base.Copy( src );
			this.地区割増 = src.地区割増;
			this.地区 = src.地区;
			this.特大品割増 = src.特大品割増;
			this.距離1 = src.距離1;
			this.距離2 = src.距離2;
			this.距離3 = src.距離3;
			this.悪路区分率 = src.悪路区分率;
			this.積載トン数 = src.積載トン数;
			this.冬期区分率 = src.冬期区分率;
			this.運搬台数 = src.運搬台数;
			this.深夜早朝率 = src.深夜早朝率;
			this.運搬費 = src.運搬費;
		}
	}
}
