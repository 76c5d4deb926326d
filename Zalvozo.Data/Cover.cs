/*
 * Holds the header settings of one design document (Cover) and the category nodes under it
 * (Assortment), and converts both to and from XML elements. A Cover is built either with defaults
 * or from an XML node; in the second case the parameterless constructor runs first and the XML
 * constructor then overwrites fields element by element. Some elements are optional, and others
 * are required. CreateXMLNode writes the values back under the same element names that the XML
 * constructor looks up. CoreCopy carries calculation settings over from another Cover. Assortment
 * writes its own element and then appends its children's subtrees in order.
 */
using System;

using Sogo.Tools;

namespace Zalvozo.Data
{
    /// <summary>
    /// 設計書の各データに関連する情報
    /// </summary>
    public class Cover : EsconNode
    {
        #region 変数定義

        /// <summary>
        /// Starts as 通常. Only when it is 合意 or 合意変更 does the XML constructor read 合意方式 and 合意金額,
        /// and only then does CreateXMLNode write them; otherwise they keep the constructor values
        /// 個別 and 0 on load. Assortment's constructor also reads this field through ed.鏡 to set
        /// 変更追加.
        /// </summary>
        public e設計区分 設計区分;			//通常・変更・合意
        public int 変更回数;				//設計書の変更回数
        public string 設計書番号;			//管理用

        public string 工事番号;			//管理用

        /// <summary>
        /// Fixed at two entries: the XML constructor fills index 0 and 1 from 工事名称1 and 工事名称2, and
        /// CreateXMLNode writes both back, so entries beyond index 1 are neither read nor written.
        /// </summary>
        public string[] 工事名称 = new string[2];			//管理用（2行分）
        /// <summary>
        /// Stored in XML as 現場名称1 and 現場名称2, not under this field's name.
        /// </summary>
        public string[] 工事場所 = new string[2];			//管理用（2行分）
        public string 発注者;				//管理用

        public string 落札会社;
        /// <summary>
        /// Four entries, mapped one-to-one to the elements メモ1 to メモ4.
        /// </summary>
        public string[] メモ = new string[4];				//管理用（ 10文字 4行分）
        /// <summary>
        /// Stored in XML as 作成年月日, and 設計書変更日 below goes to 変更年月日.
        /// </summary>
        public string 設計書作成日;		//管理用
        public string 設計書変更日;

        /// <summary>
        /// Stored in XML under the element 工事価格.
        /// </summary>
        public double 請負工事費;			//鏡表表示					
        public double 落札価格;			//入札情報用

        /// <summary>
        /// CreateXMLNode always writes both 予定価格1 and 予定価格2, while a file carrying only 予定価格 loads
        /// that single value into both fields.
        /// </summary>
        public double 予定価格1;			//入札情報用
        public double 予定価格2;			//入札情報用
        public string 工期開始;
        public string 工期終了;

        public string 工事期間;
        public string 地区名;

        public e体系 分類体系;			//平成11年度、平成14年度（デフォルト）、技術士。
        /// <summary>
        /// Stored as 基準区分 and read only when that element exists, so when it is absent the value
        /// stays 0.
        /// </summary>
        public int 積算基準;				//土木積算基準等		
        public string 積算基準名;			//土木積算基準等名
        /// <summary>
        /// Stored as 基準工種コード, with 工種名 stored as 基準工種名; both elements are required when loading.
        /// </summary>
        public string 工種;				//選択基準工種
        public e合意方式 合意方式;		//合意の場合、契約に使用するか
        public double 合意金額;			//合意の金額
        public string 工種名;				//選択基準名称

        public e地域補正 地域補正;		//市街地、建込地、その他
        public string 地域補正名称;		//市街地は建設局名（国交省）市町村名
        public double 共通率地域補正;
        public double 共通率大都市補正;

        public double 現場率地域補正;
        public double 現場率時期補正その他;
        public double 現場率時期補正冬期;
        public double 現場率時期補正;

        public double 現場率大都市補正;
        public double 前払金;			//(注1%人力600万以内1％、機械５０００以内１%　2500万以内２％　)
        public e契約保証 契約保証;		//(A B C D )
        public string 契約保証名称;		//契約保証名称

        /// <summary>
        /// Has no constructor default, so it is 0 until it is loaded from 契約保証補正 or copied by
        /// CoreCopy.
        /// </summary>
        public double 契約保証補正;		//契約保証補正 0.6 - 1.4
        public bool 契約保証表示;			//契約保証表示

        public string 単価番号名称;
        public string 労務区分名称;

        public eイメージアップ イメージアップ計上;	//２以内～最大１２以内（歩切率）
        public string イメージアップ計上名称;		//名称
        public double 消費税率;			//自動選択にしない予定

        public int 豪雪補正;				//０、標準、１、大雪地帯
        public bool 冬期有無;				//冬期条項　有無

        public bool 民間;
        public double 経費率;
        public double 値引額;
        public double 民間調整額;

        public bool 環境対策費計上;

        public e分類計算 分類計算方法;

        public double 変更前_経費率;
        public double 変更前_値引額;
        public double 変更前_民間調整額;
        #endregion

        #region 珍しい機械用

        public e工場製作 工場製作;
        public double 間接労務費率;
        public double 工場管理費率;

        #endregion

        #region 土木表のデータ

        /// <summary>
        /// Every value in this group is a required element in the XML constructor, and CoreCopy
        /// copies all of them together.
        /// </summary>
        public int 適用地域;
        public int 積雪寒冷地域;
        public double 寒冷地補正値;
        public string 冬期開始工期;
        public string 冬期終了工期;
        public int 冬季工事期間;
        public int 全工事期間;
        public double 計算用冬期率;

        #endregion

        #region 調整用

        /// <summary>
        /// Left null by the parameterless constructor. Only the XML constructor creates the list,
        /// and CreateXMLNode enumerates it, so it must be assigned before saving.
        /// </summary>
        public PriceRoundDataList 丸め;
        public bool 工事価格調整;			// デフォルトはtrue
        public int 内訳書_数量;			//デフォルトは3（3位四捨五入）
        public int 内訳書_単価;			//デフォルトは2（2位四捨五入）
        public int 施工単価_数量;			//デフォルトは3（3位四捨五入）
        public int 施工単価_単価;			//デフォルトは2（2位四捨五入）

        public int 基本単価_数量;			//デフォルトは3（3位四捨五入）
        public int 基本単価_単価;			//デフォルトは2（2位四捨五入）

        public int ScheduleLevel;			//デフォルトは2
        public double Schedule不稼働率;	//デフォルトは1
        public string ScheduleStartDate;
        public string ScheduleLastDate;

        #endregion

        #region 変更用管理
        public string 合算番号;
        public string 変更区分名;		//変更している場合、その内容を記載
        public string 合算設計書番号;		//本社編集用
        #endregion

        /// <summary>
        /// Coverクラスのコンストラクタ
        /// </summary>
        public Cover()
            : base(EsconCalssType.Non)
        {
            // These defaults stand until the XML constructor or CoreCopy overwrites them. Several
            // XML reads pass these same values as fallbacks, so an element missing from a file
            // leaves the default in place.
            設計区分 = e設計区分.通常;
            変更回数 = 0;
            合意方式 = e合意方式.個別;
            合意金額 = 0;

            地域補正 = e地域補正.市街地;
            共通率地域補正 = 2.0;
            共通率大都市補正 = 1.0;
            現場率地域補正 = 1.5;
            現場率大都市補正 = 1.0;

            前払金 = 1.0;
            イメージアップ計上 = eイメージアップ.非計上;

            契約保証 = e契約保証.無し;
            契約保証表示 = false;
            // Kept only when the XML lacks a 消費税率 element, because that element is read only if
            // present.
            消費税率 = 5.0;
            分類計算方法 = e分類計算.通常;

            分類体系 = e体系.平成14;
            // Stays 1.8 only for a Cover not loaded from XML, since the XML constructor reads
            // 寒冷地補正値 unconditionally.
            寒冷地補正値 = 1.8;

            内訳書_数量 = 3;
            内訳書_単価 = 2;
            施工単価_数量 = 3;
            施工単価_単価 = 2;

            基本単価_数量 = 3;
            基本単価_単価 = 2;

            ScheduleLevel = 2;
            Schedule不稼働率 = 1.0;

            環境対策費計上 = true;

            工場製作 = e工場製作.無し;
            // The XML constructor passes these current values as fallbacks for 間接労務費率 and 工場管理費率,
            // so files without those elements load 32.2 and 28.8.
            間接労務費率 = 32.2;
            工場管理費率 = 28.8;
            工事価格調整 = true;
        }
        public Cover(System.Xml.XmlNode xmlNode, string version)
            : this()
        {
            // 合算番号
            this.合算番号 = xmlNode.SelectSingleNode("合算番号").InnerText;

            // 変更区分
            設計区分 = (e設計区分)Convert.ToInt32(xmlNode.SelectSingleNode("変更区分").InnerText);

            // 変更回数
            変更回数 = Sogo.Tools.Xml.GetValueInt(xmlNode, "変更回数");

            // 変更区分名
            this.変更区分名 = xmlNode.SelectSingleNode("変更区分名").InnerText;

            // 設計書番号
            設計書番号 = xmlNode.SelectSingleNode("設計書番号").InnerText;

            // 合算設計書番号
            this.合算設計書番号 = xmlNode.SelectSingleNode("合算設計書番号").InnerText;

            // 工事番号
            工事番号 = xmlNode.SelectSingleNode("工事番号").InnerText;

            // 鏡情報
            if (設計区分 == e設計区分.合意 || 設計区分 == e設計区分.合意変更)
            {
                // A cast from int to an enum does not check the value, so an unknown integer in
                // the file is stored as-is. The same holds for every other enum read below.
                合意方式 = (e合意方式)Convert.ToInt32(xmlNode.SelectSingleNode("合意方式").InnerText);
                合意金額 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "合意金額");
            }

            // Optional element: when absent, 分類体系 keeps the constructor's 平成14.
            if (xmlNode.SelectSingleNode("分類体系") != null)
            {
                分類体系 = (e体系)Convert.ToInt32(xmlNode.SelectSingleNode("分類体系").InnerText);
            }

            if (xmlNode.SelectSingleNode("基準区分") != null)
            {
                積算基準 = Convert.ToInt32(xmlNode.SelectSingleNode("基準区分").InnerText);
            }

            if (xmlNode.SelectSingleNode("基準区分名称") != null)
            {
                積算基準名 = xmlNode.SelectSingleNode("基準区分名称").InnerText;
            }

            工種 = xmlNode.SelectSingleNode("基準工種コード").InnerText;
            工種名 = xmlNode.SelectSingleNode("基準工種名").InnerText;

            // 単価番号
            単価番号 = Sogo.Tools.Xml.GetValueInt(xmlNode, "単価番号", 1);
            単価番号名称 = Sogo.Tools.Xml.GetValueString(xmlNode, "単価番号名称");

            // 労務区分
            if (xmlNode.SelectSingleNode("労務区分") != null
                && Sogo.Tools.SMath.IsNumeric(xmlNode.SelectSingleNode("労務区分").InnerText))
            //労務区分内に数値以外の文字列が含まれる新歩切りリストがあり、例外が投げられるのでチェック
            {
                労務区分 = Convert.ToInt32(xmlNode.SelectSingleNode("労務区分").InnerText);
            }

            // 労務区分名称 is required even when the numeric check above skips 労務区分. In that case the
            // name is loaded while the number keeps its previous value.
            労務区分名称 = xmlNode.SelectSingleNode("労務区分名称").InnerText;

            工事名称[0] = xmlNode.SelectSingleNode("工事名称1").InnerText;
            工事名称[1] = xmlNode.SelectSingleNode("工事名称2").InnerText;

            工事場所[0] = xmlNode.SelectSingleNode("現場名称1").InnerText;
            工事場所[1] = xmlNode.SelectSingleNode("現場名称2").InnerText;

            地区名 = xmlNode.SelectSingleNode("地区名").InnerText;
            発注者 = xmlNode.SelectSingleNode("発注者").InnerText;
            落札会社 = xmlNode.SelectSingleNode("落札会社").InnerText;

            請負工事費 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "工事価格");
            落札価格 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "落札価格");

            //予定価格１、２
            //予定価格は単数だったが、予定価格 1 or 2　に変更した。
            //これ以前のバックアップファイルを開くと予定価格１２とも同じ値となる。
            if (xmlNode.SelectSingleNode("予定価格1") == null)
            {
                // CreateXMLNode always writes 予定価格1, so a file saved through this class takes the
                // else branch. This branch only serves files that lack that element.
                予定価格1 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "予定価格");
                予定価格2 = 予定価格1;
            }
            else
            {
                予定価格1 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "予定価格1");
                予定価格2 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "予定価格2");
            }

            地域補正 = (e地域補正)Convert.ToInt32(xmlNode.SelectSingleNode("地域補正").InnerText);
            地域補正名称 = xmlNode.SelectSingleNode("地域補正名称").InnerText;

            共通率地域補正 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "共通率地域補正");
            現場率地域補正 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "現場率地域補正");
            現場率時期補正 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "現場率時期補正");
            現場率時期補正その他 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "現場率時期補正その他");
            現場率時期補正冬期 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "現場率時期補正冬期");
            前払金 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "前払金");

            イメージアップ計上 = (eイメージアップ)Convert.ToInt32(xmlNode.SelectSingleNode("イメージアップ計上").InnerText);
            イメージアップ計上名称 = xmlNode.SelectSingleNode("イメージアップ計上名称").InnerText;

            if (xmlNode.SelectSingleNode("消費税率") != null)
            {
                消費税率 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "消費税率");
            }

            冬期有無 = Sogo.Tools.Xml.GetValueBool(xmlNode, "冬期有無", false);
            // A required integer element, unlike the optional 消費税率 just above.
            豪雪補正 = Convert.ToInt32(xmlNode.SelectSingleNode("豪雪補正").InnerText);

            設計書作成日 = xmlNode.SelectSingleNode("作成年月日").InnerText;
            設計書変更日 = xmlNode.SelectSingleNode("変更年月日").InnerText;
            メモ[0] = xmlNode.SelectSingleNode("メモ1").InnerText;
            メモ[1] = xmlNode.SelectSingleNode("メモ2").InnerText;
            メモ[2] = xmlNode.SelectSingleNode("メモ3").InnerText;
            メモ[3] = xmlNode.SelectSingleNode("メモ4").InnerText;

            契約保証 = (e契約保証)Convert.ToInt32(xmlNode.SelectSingleNode("契約保証").InnerText);
            契約保証名称 = xmlNode.SelectSingleNode("契約保証名称").InnerText;
            契約保証補正 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "契約保証補正");
            契約保証表示 = Sogo.Tools.Xml.GetValueBool(xmlNode, "契約保証表示");

            // 地域別単価情報
            適用地域 = Convert.ToInt32(xmlNode.SelectSingleNode("適用地域").InnerText);
            // Two XML element names here differ from the field names: 積雪寒冷地域 is stored as 積算寒冷地域,
            // and 冬季工事期間 is stored as 冬期工事期間. CreateXMLNode uses the same element names, so the
            // pairs match on reload.
            積雪寒冷地域 = Convert.ToInt32(xmlNode.SelectSingleNode("積算寒冷地域").InnerText);
            寒冷地補正値 = Convert.ToDouble(xmlNode.SelectSingleNode("寒冷地補正値").InnerText);
            冬期開始工期 = xmlNode.SelectSingleNode("冬期開始工期").InnerText;
            冬期終了工期 = xmlNode.SelectSingleNode("冬期終了工期").InnerText;
            冬季工事期間 = Convert.ToInt32(xmlNode.SelectSingleNode("冬期工事期間").InnerText);
            全工事期間 = Convert.ToInt32(xmlNode.SelectSingleNode("全工事期間").InnerText);
            計算用冬期率 = Convert.ToDouble(xmlNode.SelectSingleNode("計算用冬期率").InnerText);

            //民間工事追加
            民間 = Sogo.Tools.Xml.GetValueBool(xmlNode, "民間");
            経費率 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "経費率");
            値引額 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "値引額");

            // The fallback 1.0 matches the constructor default, as does the true passed for
            // 環境対策費計上 two lines below.
            共通率大都市補正 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "共通率大都市補正", 1.0);
            現場率大都市補正 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "現場率大都市補正", 1.0);
            環境対策費計上 = Sogo.Tools.Xml.GetValueBool(xmlNode, "環境対策費計上", true);

            #region 経費計算

            変更前_経費率 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "変更前_経費率");
            変更前_値引額 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "変更前_値引額");
            変更前_民間調整額 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "変更前_民間調整額");

            // Stored as an integer. When absent, the integer value of 通常 is used, which is also
            // the constructor default.
            分類計算方法 = (Zalvozo.Data.e分類計算)Sogo.Tools.Xml.GetValueInt(xmlNode, "分類計算方法", (int)e分類計算.通常);

            #endregion

            #region 珍しい機械対応

            // Each fallback is the field's current value, already set by this(), so files without
            // these elements keep 無し, 32.2 and 28.8.
            工場製作 = (Zalvozo.Data.e工場製作)Sogo.Tools.Xml.GetValueInt(xmlNode, "工場製作", Convert.ToInt32(工場製作));
            間接労務費率 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "間接労務費率", 間接労務費率);
            工場管理費率 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "工場管理費率", 工場管理費率);

            #endregion

            #region 調整用
            // The list is rebuilt from scratch. 丸め1 is required, and its children are read in
            // document order regardless of their element names; each child must have 対象名, 位置 and
            // 種類.
            丸め = new PriceRoundDataList();
            System.Xml.XmlNode xn;
            System.Xml.XmlNode xn2;
            PriceRoundData prd;
            xn = xmlNode.SelectSingleNode("丸め1");
            foreach (System.Xml.XmlNode item in xn.ChildNodes)
            {
                prd = new PriceRoundData();
                prd.対象名 = item.SelectSingleNode("対象名").InnerText;
                prd.位置 = Convert.ToInt32(item.SelectSingleNode("位置").InnerText);
                prd.種類 = (e丸め)Convert.ToInt32(item.SelectSingleNode("種類").InnerText);
                丸め.Add(prd);
            }
            //丸め項目追加（旧データ対策）
            Calc.AppendRownd(丸め);


            // Falls back to the current value, which the constructor set to true.
            工事価格調整 = Sogo.Tools.Xml.GetValueBool(xmlNode, "工事価格調整", 工事価格調整);

            // 丸め2 is required, and so are its first four children; the children read after them
            // have fallbacks.
            xn2 = xmlNode.SelectSingleNode("丸め2");
            this.内訳書_数量 = Convert.ToInt32(xn2.SelectSingleNode("内訳書_数量").InnerText);
            this.内訳書_単価 = Convert.ToInt32(xn2.SelectSingleNode("内訳書_単価").InnerText);
            this.施工単価_数量 = Convert.ToInt32(xn2.SelectSingleNode("施工単価_数量").InnerText);
            this.施工単価_単価 = Convert.ToInt32(xn2.SelectSingleNode("施工単価_単価").InnerText);
            // The fallbacks 3 and 2 are the same as the constructor defaults.
            this.基本単価_数量 = Sogo.Tools.Xml.GetValueInt(xn2, "基本単価_数量", 3);
            this.基本単価_単価 = Sogo.Tools.Xml.GetValueInt(xn2, "基本単価_単価", 2);

            // The fallbacks 2 and 1.0 again equal the constructor defaults.
            this.ScheduleLevel = Sogo.Tools.Xml.GetValueInt(xn2, "ScheduleLevel", 2);
            this.Schedule不稼働率 = Sogo.Tools.Xml.GetValueDouble(xn2, "Schedule不稼働率", 1.0);

            ScheduleStartDate = Sogo.Tools.Xml.GetValueString(xn2, "ScheduleStartDate");
            ScheduleLastDate = Sogo.Tools.Xml.GetValueString(xn2, "ScheduleLastDate");

            #endregion
        }

        /// <summary>
        /// XML書込み用メソッド
        /// </summary>
        /// <param name="ed">エスコンデータ</param>
        /// <returns>構築済みのXmlNode</returns>
        public override System.Xml.XmlNode CreateXMLNode(ZalvozoData ed)
        {
            // Builds the 設計書鏡 element with one child per saved field. The reader looks elements up
            // by name, so the order written here does not matter for loading, but each name must
            // match the one the XML constructor looks up. Numbers are written as text, and enums
            // are written as their integer value.
            System.Xml.XmlElement node = ed.CreateElement("設計書鏡");

            // 合算番号
            node.AppendChild(ed.CreateElement("合算番号", this.合算番号));
            // 変更区分
            node.AppendChild(ed.CreateElement("変更区分", Convert.ToString((int)設計区分)));
            // 変更回数
            node.AppendChild(ed.CreateElement("変更回数", Convert.ToString(this.変更回数)));
            // 変更区分名
            node.AppendChild(ed.CreateElement("変更区分名", this.変更区分名));

            // 設計書番号
            node.AppendChild(ed.CreateElement("設計書番号", this.設計書番号));
            // 合算設計書番号
            node.AppendChild(ed.CreateElement("合算設計書番号", this.合算設計書番号));
            // 工事番号
            node.AppendChild(ed.CreateElement("工事番号", this.工事番号));

            // Uses the same condition as the XML constructor, so the 合意 elements appear only for
            // 合意 and 合意変更 documents.
            if (設計区分 == e設計区分.合意 || 設計区分 == e設計区分.合意変更)
            {
                // 合意方式
                node.AppendChild(ed.CreateElement("合意方式", Convert.ToString(Convert.ToInt32(this.合意方式))));
                // 合意金額
                node.AppendChild(ed.CreateElement("合意金額", Convert.ToString(this.合意金額)));
            }

            // 分類体系
            node.AppendChild(ed.CreateElement("分類体系", Convert.ToString(Convert.ToInt32(this.分類体系))));

            // 基準区分
            node.AppendChild(ed.CreateElement("基準区分", Convert.ToString(this.積算基準)));
            // 基準区分名称
            node.AppendChild(ed.CreateElement("基準区分名称", this.積算基準名));
            // 基準工種コード
            node.AppendChild(ed.CreateElement("基準工種コード", this.工種));
            // 基準工種名
            node.AppendChild(ed.CreateElement("基準工種名", this.工種名));

            // 単価番号
            node.AppendChild(ed.CreateElement("単価番号", this.単価番号.ToString()));
            node.AppendChild(ed.CreateElement("単価番号名称", this.単価番号名称));

            // 労務区分（昔の古いファイルでは、自動的に労務区分として入っているものがある。
            // 登録件数が少ない場合に現れる。　基準地域ではなく単価地域にしなくてはならない。
            node.AppendChild(ed.CreateElement("労務区分", Convert.ToString(this.労務区分)));
            // The line above writes 労務区分 as the integer it holds. Text that failed the numeric
            // check on load is therefore replaced by that integer on the next save.
            node.AppendChild(ed.CreateElement("労務区分名称", this.労務区分名称));

            // 区分名称
            node.AppendChild(ed.CreateElement("工事名称1", 工事名称[0]));
            node.AppendChild(ed.CreateElement("工事名称2", 工事名称[1]));
            // 現場名称
            node.AppendChild(ed.CreateElement("現場名称1", 工事場所[0]));
            node.AppendChild(ed.CreateElement("現場名称2", 工事場所[1]));
            // 防災工事名
            node.AppendChild(ed.CreateElement("地区名", 地区名));
            // 発注者
            node.AppendChild(ed.CreateElement("発注者", 発注者));
            // 落札会社
            node.AppendChild(ed.CreateElement("落札会社", 落札会社));
            // 工事価格
            node.AppendChild(ed.CreateElement("工事価格", Convert.ToString(請負工事費)));
            // 落札価格
            node.AppendChild(ed.CreateElement("落札価格", Convert.ToString(落札価格)));
            // 予定価格１
            node.AppendChild(ed.CreateElement("予定価格1", Convert.ToString(予定価格1)));
            // 予定価格２
            node.AppendChild(ed.CreateElement("予定価格2", Convert.ToString(予定価格2)));

            // 地域補正
            node.AppendChild(ed.CreateElement("地域補正", Convert.ToString(Convert.ToInt32(地域補正))));
            // 地域補正名称
            node.AppendChild(ed.CreateElement("地域補正名称", 地域補正名称));
            // 共通率地域補正
            node.AppendChild(ed.CreateElement("共通率地域補正", Convert.ToString(共通率地域補正)));
            // 現場率地域補正
            node.AppendChild(ed.CreateElement("現場率地域補正", Convert.ToString(現場率地域補正)));

            // 現場率時期補正
            node.AppendChild(ed.CreateElement("現場率時期補正", Convert.ToString(現場率時期補正)));
            //　現場率時期補正その他
            node.AppendChild(ed.CreateElement("現場率時期補正その他", Convert.ToString(現場率時期補正その他)));
            //　現場率時期補正冬期
            node.AppendChild(ed.CreateElement("現場率時期補正冬期", Convert.ToString(現場率時期補正冬期)));

            // 前払金
            node.AppendChild(ed.CreateElement("前払金", Convert.ToString(前払金)));
            // イメージアップ計上
            node.AppendChild(ed.CreateElement("イメージアップ計上", Convert.ToString(Convert.ToInt32(イメージアップ計上))));
            // イメージアップ計上名称
            node.AppendChild(ed.CreateElement("イメージアップ計上名称", イメージアップ計上名称));
            // 消費税率
            node.AppendChild(ed.CreateElement("消費税率", Convert.ToString(this.消費税率)));
            // 豪雪補正
            node.AppendChild(ed.CreateElement("豪雪補正", Convert.ToString(this.豪雪補正)));
            // 作成年月日
            node.AppendChild(ed.CreateElement("作成年月日", this.設計書作成日));
            // 変更年月日
            node.AppendChild(ed.CreateElement("変更年月日", this.設計書変更日));
            // メモ
            node.AppendChild(ed.CreateElement("メモ1", this.メモ[0]));
            node.AppendChild(ed.CreateElement("メモ2", this.メモ[1]));
            node.AppendChild(ed.CreateElement("メモ3", this.メモ[2]));
            node.AppendChild(ed.CreateElement("メモ4", this.メモ[3]));

            // 契約保証
            node.AppendChild(ed.CreateElement("契約保証", Convert.ToString(Convert.ToInt32(契約保証))));
            // 契約保証名称;
            node.AppendChild(ed.CreateElement("契約保証名称", this.契約保証名称));
            // 契約保証補正
            node.AppendChild(ed.CreateElement("契約保証補正", Convert.ToString(this.契約保証補正)));
            // 契約保証表示
            node.AppendChild(ed.CreateElement("契約保証表示", Convert.ToString(this.契約保証表示)));

            // 冬期有り無し
            node.AppendChild(ed.CreateElement("冬期有無", this.冬期有無.ToString()));

            // 地域別単価情報
            node.AppendChild(ed.CreateElement("適用地域", this.適用地域.ToString()));
            node.AppendChild(ed.CreateElement("積算寒冷地域", this.積雪寒冷地域.ToString()));
            node.AppendChild(ed.CreateElement("寒冷地補正値", this.寒冷地補正値.ToString()));
            node.AppendChild(ed.CreateElement("冬期開始工期", this.冬期開始工期));
            node.AppendChild(ed.CreateElement("冬期終了工期", this.冬期終了工期));
            node.AppendChild(ed.CreateElement("冬期工事期間", this.冬季工事期間.ToString()));
            node.AppendChild(ed.CreateElement("全工事期間", this.全工事期間.ToString()));
            node.AppendChild(ed.CreateElement("計算用冬期率", this.計算用冬期率.ToString()));

            //民間
            node.AppendChild(ed.CreateElement("民間", this.民間.ToString()));
            node.AppendChild(ed.CreateElement("経費率", this.経費率.ToString()));
            node.AppendChild(ed.CreateElement("値引額", this.値引額.ToString()));

            #region 経費計算

            // Written as the enum's integer, which the reader converts back with GetValueInt.
            node.AppendChild(ed.CreateElement("分類計算方法", Convert.ToInt32(this.分類計算方法).ToString()));

            node.AppendChild(ed.CreateElement("変更前_経費率", this.変更前_経費率.ToString()));
            node.AppendChild(ed.CreateElement("変更前_値引額", this.変更前_値引額.ToString()));
            node.AppendChild(ed.CreateElement("変更前_民間調整額", this.変更前_民間調整額.ToString()));

            #endregion

            #region 大都市、環境対策

            node.AppendChild(ed.CreateElement("共通率大都市補正", this.共通率大都市補正.ToString()));
            node.AppendChild(ed.CreateElement("現場率大都市補正", this.現場率大都市補正.ToString()));

            node.AppendChild(ed.CreateElement("環境対策費計上", this.環境対策費計上.ToString()));

            #endregion

            #region 珍しい機械

            node.AppendChild(ed.CreateElement("工場製作", Convert.ToInt32(this.工場製作).ToString()));
            node.AppendChild(ed.CreateElement("間接労務費率", this.間接労務費率.ToString()));
            node.AppendChild(ed.CreateElement("工場管理費率", this.工場管理費率.ToString()));

            #endregion

            // xn1 is reused: first for 丸め1 and then for 丸め2.
            System.Xml.XmlNode xn1;
            System.Xml.XmlNode xn2;
            int i = 0;
            // Numbering starts at 1 because i is incremented before it is used. With three entries
            // the children are 項目1, 項目2 and 項目3. An empty 丸め writes an empty 丸め1, which reads back
            // holding only the entries that Calc.AppendRownd adds.
            xn1 = node.AppendChild(ed.CreateElement("丸め1", ""));
            foreach (PriceRoundData prd in 丸め)
            {
                i++;
                // The reader ignores these 項目N names and takes the children in document order, so
                // on reload only the order of 丸め matters.
                xn2 = xn1.AppendChild(ed.CreateElement("項目" + i.ToString(), ""));
                xn2.AppendChild(ed.CreateElement("対象名", prd.対象名));
                xn2.AppendChild(ed.CreateElement("位置", prd.位置.ToString()));
                xn2.AppendChild(ed.CreateElement("種類", ((int)prd.種類).ToString()));
            }

            //調整用
            node.AppendChild(ed.CreateElement("工事価格調整", 工事価格調整.ToString()));
            // Writes all ten 丸め2 children, including the ones the reader treats as optional.
            xn1 = node.AppendChild(ed.CreateElement("丸め2", ""));
            xn1.AppendChild(ed.CreateElement("内訳書_数量", Convert.ToString(this.内訳書_数量)));
            xn1.AppendChild(ed.CreateElement("内訳書_単価", Convert.ToString(this.内訳書_単価)));
            xn1.AppendChild(ed.CreateElement("施工単価_数量", Convert.ToString(this.施工単価_数量)));
            xn1.AppendChild(ed.CreateElement("施工単価_単価", Convert.ToString(this.施工単価_単価)));
            xn1.AppendChild(ed.CreateElement("基本単価_数量", Convert.ToString(this.基本単価_数量)));
            xn1.AppendChild(ed.CreateElement("基本単価_単価", Convert.ToString(this.基本単価_単価)));
            xn1.AppendChild(ed.CreateElement("ScheduleLevel", Convert.ToString(this.ScheduleLevel)));
            xn1.AppendChild(ed.CreateElement("Schedule不稼働率", Convert.ToString(this.Schedule不稼働率)));
            xn1.AppendChild(ed.CreateElement("ScheduleStartDate", this.ScheduleStartDate));
            xn1.AppendChild(ed.CreateElement("ScheduleLastDate", this.ScheduleLastDate));

            return node;
        }

        public override EsconNode Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 複製するメソッド
        /// </summary>
        /// <param name="src"></param>
        public void Copy(Cover src)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// 情報を引き継ぐメソッド
        /// </summary>
        /// <param name="src"></param>
        public void CoreCopy(Cover src)
        {
            //成績係数
            地域補正 = src.地域補正;
            // CoreCopy carries over calculation settings only. Identity and display fields stay as
            // they were on this instance, including 設計書番号, 工事名称, メモ, the prices, 設計区分 and the 丸め
            // list.
            地域補正名称 = src.地域補正名称;
            共通率地域補正 = src.共通率地域補正;
            現場率地域補正 = src.現場率地域補正;
            現場率時期補正その他 = src.現場率時期補正その他;
            現場率時期補正冬期 = src.現場率時期補正冬期;
            現場率時期補正 = src.現場率時期補正;
            前払金 = src.前払金;

            //契約保証
            契約保証 = src.契約保証;
            //合意
            合意方式 = src.合意方式;
            // 合意方式 and 合意金額 are copied even though 設計区分 is not, and 設計区分 decides whether they are
            // saved.
            合意金額 = src.合意金額;

            契約保証名称 = src.契約保証名称;
            契約保証補正 = src.契約保証補正;
            契約保証表示 = src.契約保証表示;
            //低入札
            イメージアップ計上 = src.イメージアップ計上;
            消費税率 = src.消費税率;
            冬期有無 = src.冬期有無;

            //地域補正単価情報
            適用地域 = src.適用地域;
            積雪寒冷地域 = src.積雪寒冷地域;
            寒冷地補正値 = src.寒冷地補正値;
            冬期開始工期 = src.冬期開始工期;
            冬期終了工期 = src.冬期終了工期;
            冬季工事期間 = src.冬季工事期間;
            全工事期間 = src.全工事期間;
            計算用冬期率 = src.計算用冬期率;
            地域補正 = src.地域補正;

            地域補正 = src.地域補正;
            分類計算方法 = src.分類計算方法;

            単価番号 = src.単価番号;
            単価番号名称 = src.単価番号名称;
            労務区分 = src.労務区分;
            労務区分名称 = src.労務区分名称;

            // Only these two schedule values are copied. ScheduleStartDate, ScheduleLastDate and
            // the rounding digits keep this instance's values.
            ScheduleLevel = src.ScheduleLevel;
            Schedule不稼働率 = src.Schedule不稼働率;

            共通率大都市補正 = src.共通率大都市補正;
            現場率大都市補正 = src.現場率大都市補正;

            環境対策費計上 = src.環境対策費計上;

            // The factory settings are copied as a group, matching how the XML constructor reads
            // them together with shared fallbacks.
            工場製作 = src.工場製作;
            間接労務費率 = src.間接労務費率;
            工場管理費率 = src.工場管理費率;
        }
    }

    /// <summary>
    /// 分類部分に関する情報
    /// </summary>
    public class Assortment : EsconNode
    {
        /// <summary>
        /// Assortmentクラスのコンストラクタ
        /// </summary>
        public Assortment()
            : base(EsconCalssType.Assortment)
        {
            // A category created this way has unit 式 and is not marked as added by a change.
            単位 = "式";
            変更追加 = false;
        }

        /// <summary>
        /// Assortmentクラスのコンストラクタ
        /// </summary>
        /// <param name="ed">Data.ZalvozoDataのインスタンス</param>
        /// <param name="名称">細工名称</param>
        public Assortment(ZalvozoData ed, string 名称)
            : base(EsconCalssType.Assortment)
        {
            // The unit is always 式 here, and this constructor sets no other base fields besides
            // 名称.
            this.名称 = 名称;
            this.単位 = "式";
            // When ed is null, neither branch runs and 変更追加 is not assigned by this constructor.
            if (ed != null)
            {
                // In 変更 and 合意変更 documents a new category is marked as added by a change. 通常 and
                // 合意 documents set the flag to false.
                if (ed.鏡.設計区分 == e設計区分.変更 || ed.鏡.設計区分 == e設計区分.合意変更)
                {
                    変更追加 = true;
                }
                else
                {
                    変更追加 = false;
                }
            }
        }

        /// <summary>
        /// Assortmentのコンストラクタ
        /// </summary>
        /// <param name="xmlNode">System.Xml.XmlNodeのインスタンス</param>
        /// <param name="version">バージョン</param>
        public Assortment(System.Xml.XmlNode xmlNode, string version)
            : base(xmlNode, version, EsconCalssType.Assortment)
        {
        }

        /// <summary>
        /// XML書込み用メソッド
        /// </summary>
        /// <param name="ed">ZalvozoDataのインスタンス</param>
        /// <returns>構築済のXmlNode</returns>
        public override System.Xml.XmlNode CreateXMLNode(ZalvozoData ed)
        {
            // Writes the base data into the 分類 element through SetXMLNode, then appends each
            // child's own XML in Child order. A child Assortment repeats the same steps, so one
            // call writes the whole subtree.
            System.Xml.XmlElement node = ed.CreateElement("分類");
            SetXMLNode(ed, node);
            foreach (EsconNode child in this.Child)
            {
                node.AppendChild(child.CreateXMLNode(ed));
            }

            return node;
        }

        public override EsconNode Clone()
        {
            return null;
        }

        /// <summary>
        /// 複製するメソッド
        /// </summary>
        /// <param name="src"></param>
        public void Copy(Assortment src)
        {
        }

        /// <summary>
        /// string型にキャストするメソッド
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For example, 名称 "土工" with 数量 5 and the default unit gives "土工 5 式".
            return 名称 + " " + this.数量 + " " + this.単位;
        }
    }
}
