/*
 * Stores money, unit-price and quantity figures as four PriceDataBase parts plus a few extra
 * amounts, and moves them to and from XML and into deep copies. PriceDataBase handles one set of
 * five values. PriceData names its parts 通常, 特殊, 塗装 and 労務, and its top-level 割戻, 数量, 単価, 合計 and
 * 金額 read and write 通常 only. The factory-production parts are written only when the cover's 工場製作
 * is not 無し, and loading a file without them gives zero-valued parts.
 */
using System;
using System.Xml;
using Sogo.Tools;

namespace Zalvozo.Data
{
	/// <summary>
	///  金額･単価･数量系+相当するﾌﾟﾛﾊﾟﾃｨを格納するｸﾗｽ
	///  金額＝
	///  合計＊期間補正＊地区補正＊山岳補正＋
	///  (特殊単価＊期間補正＊地区補正＊山岳補正＊工場製作割合)＋
	///  (塗装＊工場製作割合)＋
	///  (労務＊工場製作割合＊工場間接労務補正)＋
	///  (雑費＊雑費率)＋
	///  (処分費)
	///使用箇所
	///①明細書　数量割 単価 合計 金額 表示 
	///②数量調書　任意明細の数量入力　全展開表示
	///④全明細　明細の数量順入力　全展開表示
	///⑤編集No3の複合単価入力
	///⑥工場価格参照「共通仮設」「現場管理」「一般管理」
	///⑦内訳書表示
	///⑨工場製作
	///⑩歩掛部分(PC_Connector)
	/// </summary>
	public class PriceDataBase
	{
		public double 割戻;
		public double 数量;
		public double 単価;
		public double 合計;
		public double 金額;

		public PriceDataBase() { }
		public PriceDataBase( XmlNode xmlNode, string version )
		{
			// A null node, as SelectSingleNode returns for a missing part, leaves all five values
			// at zero.
			if ( xmlNode == null ) return;

			this.割戻 = Xml.GetValueDouble( xmlNode, "割戻" );
			this.数量 = Xml.GetValueDouble( xmlNode, "数量" );
			this.単価 = Xml.GetValueDouble( xmlNode, "単価" );
			this.合計 = Xml.GetValueDouble( xmlNode, "合計" );
			this.金額 = Xml.GetValueDouble( xmlNode, "金額" );
		}

		public XmlNode CreateXMLNode( ZalvozoData ed, string tagName )
		{
			XmlElement xmlNode = ed.CreateElement( tagName );
			xmlNode.AppendChild( ed.CreateElement( "割戻", Convert.ToString( this.割戻 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "数量", Convert.ToString( this.数量 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "単価", Convert.ToString( this.単価 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "合計", Convert.ToString( this.合計 ) ) );
			xmlNode.AppendChild( ed.CreateElement( "金額", Convert.ToString( this.金額 ) ) );
			return xmlNode;
		}

		/// <summary>
		/// Copies the five values into a new instance, so edits to the copy do not touch the
		/// source.
		/// </summary>
		public PriceDataBase Clone()
		{
			PriceDataBase pd = new PriceDataBase();
			pd.割戻 = this.割戻;
			pd.数量 = this.数量;
			pd.単価 = this.単価;
			pd.合計 = this.合計;
			pd.金額 = this.金額;

			return pd;
		}
	}

	/// <summary>
	///  金額･単価･数量系+相当するﾌﾟﾛﾊﾟﾃｨを格納するｸﾗｽ
	///  金額＝
	///  合計＊期間補正＊地区補正＊山岳補正＋
	///  (特殊単価＊期間補正＊地区補正＊山岳補正＊工場製作割合)＋
	///  (塗装＊工場製作割合)＋
	///  (労務＊工場製作割合＊工場間接労務補正)＋
	///  (雑費＊雑費率)＋
	///  (処分費)
	///使用箇所
	///①明細書　数量割 単価 合計 金額 表示 
	///②数量調書　任意明細の数量入力　全展開表示
	///④全明細　明細の数量順入力　全展開表示
	///⑤編集No3の複合単価入力
	///⑥工場価格参照「共通仮設」「現場管理」「一般管理」
	///⑦内訳書表示
	///⑨工場製作
	///⑩歩掛部分(PC_Connector)
	/// </summary>
	public class PriceData
	{
		public PriceDataBase 通常;	//合計
		public PriceDataBase 特殊;	//期間補正＊地区補正＊山岳補正までを引いた数字
		public PriceDataBase 塗装;	//塗装+工場製作割合
		public PriceDataBase 労務;	//労務+工場製作割合＊工場間接労務補正

		public double 雑費対象金額;
		public double 処分費;
		public double 外単;
		public string 規格;

		//金額計算時は以下の物は無視する
		//外単
		//工場製作割合
		//工場間接労務補正

		public double 割戻
		{
			// Each of these five properties forwards to 通常; the 特殊, 塗装 and 労務 parts are reached
			// only through their fields.
			get { return this.通常.割戻; }
			set { this.通常.割戻 = value; }
		}
		public double 数量
		{
			get { return this.通常.数量; }
			set { this.通常.数量 = value; }
		}
		public double 単価
		{
			get { return this.通常.単価; }
			set { this.通常.単価 = value; }
		}
		public double 合計
		{
			get { return this.通常.合計; }
			set { this.通常.合計 = value; }
		}
		public double 金額
		{
			get { return this.通常.金額; }
			set { this.通常.金額 = value; }
		}

		public PriceData()
		{
			this.通常 = new PriceDataBase();
			this.特殊 = new PriceDataBase();
			this.塗装 = new PriceDataBase();
			this.労務 = new PriceDataBase();
		}
		public PriceData( XmlNode xmlNode, string version )
			: this()
		{
			// this() has already created four empty parts, so a null node still yields a usable
			// object holding zeros.
			if ( xmlNode == null ) return;

			// Each part is rebuilt from its named child, and a missing child yields a zero-valued
			// part.
			this.通常 = new PriceDataBase( xmlNode.SelectSingleNode( "通常" ), version );
			this.特殊 = new PriceDataBase( xmlNode.SelectSingleNode( "特殊" ), version );
			this.塗装 = new PriceDataBase( xmlNode.SelectSingleNode( "塗装" ), version );
			this.労務 = new PriceDataBase( xmlNode.SelectSingleNode( "労務" ), version );

			this.雑費対象金額 = Xml.GetValueDouble( xmlNode, "雑費対象金額" );
			this.処分費 = Xml.GetValueDouble( xmlNode, "処分費" );
			this.規格 = Xml.GetValueString( xmlNode, "規格" );
			this.外単 = Xml.GetValueDouble( xmlNode, "外単" );
		}

		public XmlNode CreateXMLNode( ZalvozoData ed, string tagName )
		{
			XmlElement xmlNode = ed.CreateElement( tagName );
			xmlNode.AppendChild( this.通常.CreateXMLNode( ed, "通常" ) );
			xmlNode.AppendChild( this.特殊.CreateXMLNode( ed, "特殊" ) );
			//工場製作のﾌﾟﾛﾊﾟﾃｨ群は工場製作でない場合保存しない
			if ( ed.鏡.工場製作 != e工場製作.無し )
			{
				xmlNode.AppendChild( this.塗装.CreateXMLNode( ed, "塗装" ) );
				xmlNode.AppendChild( this.労務.CreateXMLNode( ed, "労務" ) );
			}

			// These three are left out when zero or empty, while 外単 is always written.
			if ( this.雑費対象金額 != 0 ) xmlNode.AppendChild( ed.CreateElement( "雑費対象金額", Convert.ToString( this.雑費対象金額 ) ) );
			if ( this.処分費 != 0 ) xmlNode.AppendChild( ed.CreateElement( "処分費", Convert.ToString( this.処分費 ) ) );
			if ( this.規格 != "" ) xmlNode.AppendChild( ed.CreateElement( "規格", this.規格 ) );
			xmlNode.AppendChild( ed.CreateElement( "外単", Convert.ToString( this.外単 ) ) );

			return xmlNode;
		}

		/// <summary>
		/// ﾃﾞｨｰﾌﾟｺﾋﾟｰ
		/// </summary>
		/// <returns></returns>
		public PriceData Clone()
		{
			// The cloned parts replace the empty ones made by the constructor; the doubles copy by
			// value and the 規格 string is immutable, so nothing is shared that can change.
			PriceData pd = new PriceData();
			pd.通常 = this.通常.Clone();
			pd.特殊 = this.特殊.Clone();
			pd.塗装 = this.塗装.Clone();
			pd.労務 = this.労務.Clone();

			pd.雑費対象金額 = this.雑費対象金額;
			pd.処分費 = this.処分費;
			pd.外単 = this.外単;
			pd.規格 = this.規格;

			return pd;
		}
	}
}
