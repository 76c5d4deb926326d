/*
 * Holds one design estimate as an XmlDocument and, in parallel, as typed objects: the cover 鏡, the
 * five detail sections 直接工事, 共通仮設, 現場管理, 一般管理 and 工場製作, and the trial, correction and
 * ratio-accumulation data. The constructors do one of three things: build a new design from a
 * template, open a file, or merge a base file and further files into a combined (合算) design whose
 * sections hold one 設計書n group per file. LoadZalvozoData turns the XML into the objects, and
 * SaveData turns the objects back into XML before each write, so between those calls the objects,
 * not the markup, hold the current data. The cost methods build on each other, from 直接工事費 and
 * 共通仮設費 through 純工事費, 工事原価 and 工事価格 up to 消費税 and 請負工事費; each branches on private (民間) and
 * combined designs and rounds through entries in 鏡.丸め. UserPriceList is rebuilt from the section
 * trees after each load and is the source for the next user code and for user price lookups.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.IO;
using Sogo.Tools;

namespace Zalvozo.Data {
    /// <summary>
    /// ESCONファイルデータ
    /// </summary>
    public class ZalvozoData : XmlDocument {

        #region ■■ 公開型フィールド ■■

        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath;
        /// <summary>
        /// 鏡
        /// </summary>
        public Cover 鏡;

        /// <summary>
        /// 直接工事
        /// </summary>
        public Classification 直接工事;

        /// <summary>
        /// 共通仮設費
        /// </summary>
        public CommonTemporary 共通仮設;

        /// <summary>
        /// 現場管理費
        /// </summary>
        public FieldUpkeep 現場管理;

        /// <summary>
        /// 一般管理費
        /// </summary>
        public GeneralUpkeep 一般管理;

        /// <summary>
        /// 計算結果
        /// </summary>
        public CalcRes 計算結果補正;

        /// <summary>
        /// 単価表Verタグ
        /// </summary>
        public string ReadVersion;

        /// <summary>
        /// 工場製作
        /// </summary>
        public Factory 工場製作;

        /// <summary>
        /// 追加単価リスト
        /// </summary>
        public EsconNodeList UserPriceList;

        /// <summary>
        /// 試し計算
        /// </summary>
        public Trial 試し計算;

        /// <summary>
        /// 率計上
        /// </summary>
        public RatioAccumulate 率計上;

        /// <summary>
        /// 率計上_実行予算
        /// </summary>
        public RatioAccumulateBudget 率計上_実行予算;

        #endregion ■■ 公開型フィールド ■■

        #region ■■ 公開型デリゲートとイベント ■■

        #region ユーザ定義用イベント

        #region UserDef

        /// <summary>
        /// ユーザーが設計条件を設定するためのイベントデリゲート
        /// </summary>
        /// <param name="鏡">設計条件を保持した鏡オブジェクト</param>
        public delegate void UserDef(Cover 鏡);

        #endregion UserDef

        #endregion ユーザ定義用イベント

        #endregion ■■ 公開型デリゲートとイベント ■■

        #region ■■ コンストラクタ & デストラクタ ■■

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ZalvozoData() {
            // Clearing the resolver before any Load means DTDs and external entities named in a
            // loaded file are not fetched. Every constructor does this first, so it must stay
            // ahead of the Load calls.
            this.XmlResolver = null;
        }

        /// <summary>
        /// 新規設計書作成用コンストラクタ
        /// </summary>
        /// <param name="sisin">積算基準</param>
        /// <param name="userDef">ユーザー定義のイベントメソッド</param>
        public ZalvozoData(int sisin, UserDef userDef) {
            this.XmlResolver = null;
            //新規設計書のXMLファイルを初期化する
            Load(System.Windows.Forms.Application.StartupPath + @"\res\ESW4.xml");
            // The template is loaded from the res folder beside the executable, and its root's
            // first attribute is overwritten with the running product version. LoadZalvozoData
            // later reads that attribute by the name VERTION, so the template must keep VERTION as
            // the root's first attribute for the two to agree.
            this.SelectSingleNode("ESW4").Attributes[0].InnerText = Application.ProductVersion;
            //鏡の作成
            this.鏡 = new Cover();
            this.鏡.積算基準 = sisin;
            // The sisin argument is used directly as an index into Constant.Sisin, so it must be a
            // valid position there. The ID at the same index later selects the rounding rows and
            // the expense rows.
            this.鏡.積算基準名 = Constant.Sisin[sisin].Name;
            // Standards S and 新システム歩掛 use the 平成9 classification. Standard S also zeroes both
            // regional correction rates.
            if (this.鏡.積算基準 == (int)e積算基準.S) {
                this.鏡.分類体系 = e体系.平成9;
                this.鏡.共通率地域補正 = 0;
                this.鏡.現場率地域補正 = 0;
            }
            if (this.鏡.積算基準 == (int)e積算基準.新システム歩掛) {
                this.鏡.分類体系 = e体系.平成9;
            }

            // This runs after 積算基準 is set because the rounding rows are chosen by that standard's
            // ID. Whatever 鏡.丸め held before is replaced by the new list.
            CreatePlaceRoundData(out this.鏡.丸め, Constant.Sisin[this.鏡.積算基準].ID);

            //試し計算の作成
            this.試し計算 = new Trial();
            //明細部の作成
            this.直接工事 = new Classification(this);
            // Each overhead section gets its catalog rows through CreateRatioNode, which reads
            // this.鏡.積算基準 and appends into Child[0]. So 鏡 must already exist, and the section
            // constructor must have given the section a first child. The codes "20000", "40000"
            // and "60000" are the Construction values matched against Constant.Expense for these
            // three sections.
            this.共通仮設 = new CommonTemporary(this);
            CreateRatioNode("20000", this.共通仮設);
            this.現場管理 = new FieldUpkeep(this);
            CreateRatioNode("40000", this.現場管理);
            this.一般管理 = new GeneralUpkeep(this);
            CreateRatioNode("60000", this.一般管理);
            this.工場製作 = new Factory(this);

            // The list is built from the freshly created sections, before the userDef callback
            // runs.
            this.CreateUserPriceList();

            //ユーザー設計条件を設定
            if (userDef != null) {
                // The callback sees the cover after the standard-specific defaults above, so
                // anything it sets overrides them. It runs before the trial copy below, so 試し計算.鏡
                // includes its changes. 率計上 and 率計上_実行予算 stay null on a new design, and SaveData
                // writes them only when they are set.
                userDef(this.鏡);
            }
            //試し計算にも鏡をコピー
            this.試し計算.鏡 = new Cover(this.鏡.CreateXMLNode(this), Application.ProductVersion);
            //計算結果補正も作成
            this.計算結果補正 = new CalcRes();
        }

        /// <summary>
        /// ファイル開きコンストラクタ
        /// </summary>
        /// <param name="path">論理ファイルパス</param>
        public ZalvozoData(string path) {
            this.XmlResolver = null;
            // FilePath is stored before loading so that Save writes back to the same path. Load
            // parses the file, and LoadZalvozoData then builds the typed objects from it.
            this.FilePath = path;
            Load(path);
            LoadZalvozoData();
        }

        #endregion ■■ コンストラクタ & デストラクタ ■■

        /// <summary>
        /// Esconファイルデータ読み込み
        /// </summary>
        /// <param name="filename">外部ファイルパス</param>
        public void LoadZalvozoData(string filename) {
            // Unlike the path constructor, this leaves FilePath as it was, so a later Save writes
            // to the previous path, not to filename.
            Load(filename);
            LoadZalvozoData();
        }

        /// <summary>
        /// Esconファイルデータ読み込み
        /// </summary>
        /// <param name="doc">読込設計書ドキュメント</param>
        private void LoadZalvozoData(XmlDocument doc) {
            // Copying doc's markup into this document first keeps the XML in step with the objects
            // built next; when doc is this document, the assignment reparses its own markup. The
            // objects are then built from doc's nodes, which for Clone are the source instance's
            // nodes.
            this.InnerXml = doc.InnerXml;
            // The root must carry a VERTION attribute. A missing root node or a missing attribute
            // yields null here, and either makes this line throw NullReferenceException. The
            // version string is handed to every section constructor below.
            string ver = doc.SelectSingleNode("ESW4").Attributes["VERTION"].Value;
            this.鏡 = new Cover(doc.SelectSingleNode("ESW4/設計書/設計書鏡"), ver);
            this.試し計算 = new Trial(doc.SelectSingleNode("ESW4/設計書/試し計算"), ver);
            this.直接工事 = new Classification(doc.SelectSingleNode("ESW4/設計書/明細部/直接工事"), ver);
            this.共通仮設 = new CommonTemporary(doc.SelectSingleNode("ESW4/設計書/明細部/共通仮設"), ver);
            this.現場管理 = new FieldUpkeep(doc.SelectSingleNode("ESW4/設計書/明細部/現場管理費"), ver);
            this.一般管理 = new GeneralUpkeep(doc.SelectSingleNode("ESW4/設計書/明細部/一般管理費"), ver);
            // The factory section alone also receives this document.
            this.工場製作 = new Factory(this, doc.SelectSingleNode("ESW4/設計書/明細部/工場製作"), ver);
            this.計算結果補正 = new CalcRes(doc.SelectSingleNode("ESW4/設計書/計算結果"), ver);
            // Both ratio-accumulation nodes are optional. When a node is absent, the field keeps
            // whatever it held before, which is null on a freshly constructed instance.
            if (doc.SelectSingleNode("ESW4/設計書/率計上") != null) {
                this.率計上 = new RatioAccumulate(doc.SelectSingleNode("ESW4/設計書/率計上"), ver);
            }
            if (doc.SelectSingleNode("ESW4/設計書/率計上_実行予算") != null) {
                this.率計上_実行予算 = new RatioAccumulateBudget(doc.SelectSingleNode("ESW4/設計書/率計上_実行予算"), ver);
            }
            // This is rebuilt last because it walks the sections that were just replaced.
            this.CreateUserPriceList();
        }

        /// <summary>
        /// Esconファイルデータ読み込み
        /// </summary>
        private void LoadZalvozoData() {
            // Reloads from this document itself: the XmlDocument overload reassigns InnerXml from
            // its own markup and rebuilds every object.
            LoadZalvozoData(this);
        }

        /// <summary>
        /// Esconファイルデータ読み込み
        /// </summary>
        /// <param name="newName">設計書番号</param>
        /// <param name="basefile">新規作成する設計書のベースとなる設計書のファイル名</param>
        /// <param name="sumList">更新する設計書のファイル名のリスト</param>
        public ZalvozoData(string newName, string basefile, List<string> sumList) : this(basefile) {
            // By the time this body runs, this(basefile) has fully loaded the base file, so every
            // section already holds the base design's tree. FilePath is then set to the design
            // number rather than a path, so Save and GetFileName work with that value until SaveAs
            // gives a real path.
            ZalvozoData csed;
            EsconNode append;
            this.鏡.設計書番号 = newName;
            this.鏡.設計区分 = e設計区分.合算;
            this.FilePath = newName;

            this.計算結果補正 = new CalcRes();

            //ベース設計書の処理
            //------------------------------------------------
            //直接工事
            append = new Assortment(this, "設計書1");
            // All children of the base's direct-work root move into a new heading 設計書1, and the
            // root is cleared and given only that heading. After the loop over the sum files, the
            // root's children are 設計書1, 設計書2 and so on in file order, which 直接工事費 reads as
            // Child[index] for a combined design.
            foreach (EsconNode o in this.直接工事.Child[0].Child) {
                append.AppendChild(o);
            }
            直接工事.Child[0].Child.Clear();
            直接工事.Child[0].AppendChild(append);

            // The overhead 設計書1 groups take the items of a second load of the base file, so the
            // Others and Ratio items left in the shared lists below are not also the group's.
            csed = new ZalvozoData(basefile);
            //共通仮設
            append = new Assortment(this, "設計書1");
            foreach (EsconNode o in csed.共通仮設.Child[0].Child) {
                append.AppendChild(o);
            }
            //共通仮設は、合計対象工事で共通のものでないと意味がないので
            //”その他の項目（ユーザー作成）”とそれ以外以外の項目は削除する
            for (int index = this.共通仮設.Child[0].Child.Count -1; index >= 0 ; index--) {
                if (this.共通仮設.Child[0].Child[index].ClassType != EsconCalssType.Others && this.共通仮設.Child[0].Child[index].ClassType != EsconCalssType.Ratio) {
                    this.共通仮設.Child[0].RemoveChild(index);
                }
            }
            // Inserting at position 1 puts the group after the first surviving item. For example,
            // survivors [Others A, Ratio R] become [A, 設計書1, R]. The combined accessors read
            // Child[index + 1], so 共通仮設費(0) takes 設計書1's 単価.
            this.共通仮設.Child[0].Insert(1, append);

            //現場管理費
            append = new Assortment(this, "設計書1");
            foreach (EsconNode o in csed.現場管理.Child[0].Child) {
                append.AppendChild(o);
            }
            //現場管理費は、合計対象工事で共通のものでないと意味がないので
            //”その他の項目（ユーザー作成）”とそれ以外以外の項目は削除する
            for (int index = this.現場管理.Child[0].Child.Count -1; index >= 0 ; index--) {
                if (this.現場管理.Child[0].Child[index].ClassType != EsconCalssType.Others && this.現場管理.Child[0].Child[index].ClassType != EsconCalssType.Ratio) {
                    this.現場管理.Child[0].RemoveChild(index);
                }
            }
            // The placement matches 共通仮設: on a combined design, 現場管理費(0) and 純工事費(0) read the
            // group at position 1.
            this.現場管理.Child[0].Insert(1, append);

            //一般管理費
            append = new Assortment(this, "設計書1");
            foreach (EsconNode o in csed.一般管理.Child[0].Child) {
                append.AppendChild(o);
            }
            //一般管理費は、合計対象工事で共通のものでないと意味がないので
            //”その他の項目（ユーザー作成）”とそれ以外以外の項目は削除する
            for (int index = this.一般管理.Child[0].Child.Count -1; index >= 0 ; index--) {
                if (this.一般管理.Child[0].Child[index].ClassType != EsconCalssType.Others && this.一般管理.Child[0].Child[index].ClassType != EsconCalssType.Ratio) {
                    this.一般管理.Child[0].RemoveChild(index);
                }
            }
            this.一般管理.Child[0].Insert(1, append);

            // Sum files are numbered from 2 because the base file took 設計書1. Direct-work groups
            // are appended at the end, while each overhead group is inserted at position Count,
            // right after the previous group. With survivors [A, R], after 設計書1 and 設計書2 the list
            // is [A, 設計書1, 設計書2, R], so the groups stay contiguous from position 1.
            int Count = 2;
            foreach (string s in sumList) {
                // Each file is loaded as a separate instance, and the nodes taken from it are
                // appended into groups that belong to this document.
                csed = new ZalvozoData(s);
                //直接工事
                append = new Assortment(this, "設計書" + Count.ToString());
                foreach (EsconNode o in csed.直接工事.Child[0].Child) {
                    append.AppendChild(o);
                }
                直接工事.Child[0].AppendChild(append);
                //共通仮設
                append = new Assortment(this, "設計書" + Count.ToString());
                foreach (EsconNode o in csed.共通仮設.Child[0].Child) {
                    append.AppendChild(o);
                }
                共通仮設.Child[0].Insert(Count, append);
                //現場管理費
                append = new Assortment(this, "設計書" + Count.ToString());
                foreach (EsconNode o in csed.現場管理.Child[0].Child) {
                    append.AppendChild(o);
                }
                現場管理.Child[0].Insert(Count, append);
                //一般管理費
                append = new Assortment(this, "設計書" + Count.ToString());
                foreach (EsconNode o in csed.一般管理.Child[0].Child) {
                    append.AppendChild(o);
                }
                一般管理.Child[0].Insert(Count, append);

                // Count advances once per file, so group names and insert positions follow the
                // order of sumList. An empty sumList leaves only 設計書1 in each section.
                Count++;
            }
            #region 合算設計書の計算を行うためにどうしても必要な部分
            // For each child of the 共通仮設 root, every heading found among its children has its item
            // names registered in 共通仮設.Child[0] through AppendOthers. The inner loop's start index
            // is fixed when the loop begins, so Others placeholders appended to the end of
            // Child[0] during the scan are not revisited.
            foreach (EsconNode node in 共通仮設.Child) {
                for (int index = node.Child.Count - 1; index >= 0; index--) {
                    EsconNode nd = node.Child[index];
                    if (nd.ClassType == EsconCalssType.Assortment) {
                        this.AppendOthers(this.共通仮設.Child[0], nd.Child);
                    }
                }
            }
            #endregion
        }

        #region AppendOthers

        /// <summary>
        /// どうしても必要な部分.
        /// 設計書が合算設計書のとき、一般管理の計算で呼ばれる
        /// 合算対象になっているの設計書もデータを取得が必要な項目
        /// 欠けているときのみ、追加する
        /// </summary>
        /// <param name="baseNode"></param>
        /// <param name="appendNode"></param>
        private void AppendOthers(EsconNode baseNode, EsconNodeList appendNode) {
            // A new Others node is added only for names that Find does not locate among baseNode's
            // direct children. Each added node becomes a child before the next name is checked, so
            // a name repeated in appendNode is added once. Matching is by 名称 alone, so an existing
            // item of any type with that name blocks the placeholder.
            foreach (EsconNode node in appendNode) {
                if (baseNode.Child.Find(node.名称) == null) {
                    baseNode.AppendChild(new Others(node.名称));
                }
            }
        }
        #endregion


        #region ■■ 公開メソッド ■■

        /// <summary>
        /// 設計変更データ作成
        /// </summary>
        public void CreateChageData() {
            // 変更回数 is raised first. The current rate, discount and private adjustment are then
            // kept as the 変更前 values, which 経費 and 工事価格 use for any index other than 0.
            this.鏡.変更回数++;
            //変更前経費率等の更新
            this.鏡.変更前_経費率 = this.鏡.経費率;
            this.鏡.変更前_値引額 = this.鏡.値引額;
            this.鏡.変更前_民間調整額 = this.鏡.民間調整額;
            //直接工事
            this.直接工事.CreateOrg();
            //共通仮設
            this.共通仮設.CreateOrg();
            // This value is taken after 直接工事 and 共通仮設 have run CreateOrg, through 純工事費(0) with its
            // current private/combined branch and its rounding.
            this.共通仮設.org純工事費 = this.純工事費(0);
            //現場管理費
            this.現場管理.CreateOrg();
            //一般管理費
            this.一般管理.CreateOrg();
            //工場製作
            this.工場製作.CreateOrg();
        }

        /// <summary>
        /// 契約変更データ作成
        /// </summary>
        public void CreateMutualData() {
            //変更前経費率等の更新
            this.鏡.変更前_経費率 = this.鏡.経費率;
            this.鏡.変更前_値引額 = this.鏡.値引額;
            this.鏡.変更前_民間調整額 = this.鏡.民間調整額;
            // Only for the 包括 agreement are the listed overhead entries forced to 切捨て at 位置 1;
            // names are compared exactly, and entries with any other 対象名 keep their settings.
            // Unlike CreateChageData, this method leaves 変更回数 unchanged.
            if (this.鏡.合意方式 == e合意方式.包括) {
                //契約包括の場合切捨てられているので、丸め指定を切捨てに強制変更する
                foreach (PriceRoundData data in this.鏡.丸め) {
                    if (data.対象名 == "共通仮設費率分" ||
                        data.対象名 == "共通仮設費計" ||
                        data.対象名 == "一般管理費率分" ||
                        data.対象名 == "一般管理費計" ||
                        data.対象名 == "現場管理費率分" ||
                        data.対象名 == "現場管理費計" ||
                        data.対象名 == "ｲﾒｰｼﾞｱｯﾌﾟ経費率分" ||
                        data.対象名 == "契約保証" ||
                        data.対象名 == "間接労務費" ||
                        data.対象名 == "工場管理費") {
                        data.種類 = e丸め.切捨て;
                        data.位置 = 1;
                    }
                }
            }
            //直接工事
            this.直接工事.CreateOrg();
            //共通仮設
            this.共通仮設.CreateOrg();
            this.共通仮設.org純工事費 = this.純工事費(0);
            //現場管理費
            this.現場管理.CreateOrg();
            //一般管理費
            this.一般管理.CreateOrg();
            //工場製作
            this.工場製作.CreateOrg();
        }
        /// <summary>
        /// 設計変更データ作成
        /// </summary>
        public void CreateMutualChageData() {
            this.鏡.変更回数++;
            //変更前経費率等の更新
            this.鏡.変更前_経費率 = this.鏡.経費率;
            this.鏡.変更前_値引額 = this.鏡.値引額;
            this.鏡.変更前_民間調整額 = this.鏡.民間調整額;
            // 変更回数 is increased before this test, so the forced truncation of the listed entries
            // runs only on the first call (count 0 to 1), whatever 合意方式 is. Later calls leave 丸め
            // untouched.
            if (this.鏡.変更回数 == 1) {
                //契約包括の場合切捨てられているので、丸め指定を切捨てに強制変更する
                foreach (PriceRoundData data in this.鏡.丸め) {
                    if (data.対象名 == "共通仮設費率分" ||
                        data.対象名 == "共通仮設費計" ||
                        data.対象名 == "一般管理費率分" ||
                        data.対象名 == "一般管理費計" ||
                        data.対象名 == "現場管理費率分" ||
                        data.対象名 == "現場管理費計" ||
                        data.対象名 == "ｲﾒｰｼﾞｱｯﾌﾟ経費率分" ||
                        data.対象名 == "契約保証" ||
                        data.対象名 == "間接労務費" ||
                        data.対象名 == "工場管理費") {
                        data.種類 = e丸め.切捨て;
                        data.位置 = 1;
                    }
                }
            }
            //直接工事
            this.直接工事.CreateMutualOrg(this.鏡.分類計算方法, this.鏡.変更回数);
            //共通仮設
            this.共通仮設.CreateMutualOrg(this.鏡.分類計算方法, this.鏡.変更回数);
            // org純工事費 is taken only on the first change and then kept for later ones.
            if (this.鏡.変更回数 == 1) {
                this.共通仮設.org純工事費 = this.純工事費(0);
            }
            //現場管理費
            this.現場管理.CreateMutualOrg(this.鏡.分類計算方法, this.鏡.変更回数);
            //一般管理費
            this.一般管理.CreateMutualOrg(this.鏡.分類計算方法, this.鏡.変更回数);
            //工場製作
            this.工場製作.CreateMutualOrg(this.鏡.分類計算方法, this.鏡.変更回数);
        }

        /// <summary>
        /// 歩掛単価のヘベの数量を変更する
        /// </summary>
        /// <param name="分類計算"></param>
        public void ChageWorkVolume(e分類計算 分類計算) {
            //直接工事
            this.直接工事.ChageWorkVolume(分類計算);
            //共通仮設
            this.共通仮設.ChageWorkVolume(分類計算);
            //現場管理費
            this.現場管理.ChageWorkVolume(分類計算);
            //一般管理費
            this.一般管理.ChageWorkVolume(分類計算);
            //工場製作
            this.工場製作.ChageWorkVolume(分類計算);
        }

        /// <summary>
        /// 工事区分ごとの比率ノード作成(新規作成用)
        /// </summary>
        /// <param name="construction">喚起処理の工事区分</param>
        /// <param name="node">比率値を変更するノード</param>
        private void CreateRatioNode(string construction, EsconNode node) {
            // Only Constant.Expense rows whose Sisin equals the current standard's ID and whose
            // Construction equals the given code are used, in catalog order. A row with Rate 1
            // becomes a Ratio carrying its targets and rate methods; any other Rate becomes an
            // Assortment heading with the row's name. Null Target or Area lists are skipped.
            string SisinId = Constant.Sisin[this.鏡.積算基準].ID;
            Ratio ratio;
            foreach (ExpenseItem item in Constant.Expense) {
                if (item.Sisin == SisinId) {
                    if (item.Construction == construction) {
                        if (item.Rate == 1) {
                            ratio = new Ratio(item.Name);
                            node.Child[0].AppendChild(ratio);
                            if (item.Target != null) {
                                foreach (ExpenseItemTarget target in item.Target) {
                                    ratio.RatioTargetList.Add(new RatioTarget(target.Name, target.Equation));
                                }
                            }
                            if (item.Area != null) {
                                foreach(Rate m in item.Area){
                                    ratio.RateMethodList.Add(new RateMethod(m.CalcRate, m.ConstA, m.ConstB, m.Equation,m.Aera));
                                }
                            }
                        } else {
                            node.Child[0].AppendChild(new Assortment(this, item.Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 丸め項目を作成する
        /// </summary>
        /// <param name="placeRoundDataList"></param>
        /// <param name="積算基準ID"></param>
        public void CreatePlaceRoundData(out PriceRoundDataList placeRoundDataList, string 積算基準ID) {
            // The out list is always replaced. When no row matches the ID, it is left empty.
            placeRoundDataList = new PriceRoundDataList();
            PriceRoundData placeRoundData;
            foreach (PlaceRoundDataBase item in Constant.PlaceRound) {
                if (item.Sisin == 積算基準ID) {
                    placeRoundData = new PriceRoundData();
                    placeRoundData.対象名 = item.Target;
                    // Place goes through double first, so text such as "1000.0" is accepted.
                    // Convert.ToInt32(double) rounds to the nearest integer with halves going to
                    // the even one, so "2.5" gives 2.
                    placeRoundData.位置 = Convert.ToInt32(Convert.ToDouble(item.Place));
                    // RoundType is cast to e丸め without a range check, so a number outside the
                    // enum's members yields a value that matches none of the branches in 工事価格.
                    placeRoundData.種類 = (e丸め)Convert.ToInt32(item.RoundType);
                    placeRoundDataList.Add(placeRoundData);
                }
            }
        }

        /// <summary>
        /// 積算基準を変更した場合に、比率項目を変更手順を行う
        /// </summary>
        /// <param name="construction">編集処理の工事区分</param>
        /// <param name="node">変更された比率ノード</param>
        public void ChangeSisin(string construction, EsconNode node) {
            // The existing children are snapshotted and removed, then the first old child is put
            // back as the new first child. The section must therefore have at least one child,
            // because indexing an empty snapshot throws ArgumentOutOfRangeException.
            string SisinId = Constant.Sisin[this.鏡.積算基準].ID;
            List<EsconNode> orgNode = new List<EsconNode>();
            foreach (EsconNode nd in node.Child[0].Child) {
                orgNode.Add(nd);
            }
            node.Child[0].Child.Clear();
            node.Child[0].AppendChild(orgNode[0]);
            List<EsconNode> SetRatio = new List<EsconNode>();
            Ratio ratio;
            bool flg;
            foreach (ExpenseItem item in Constant.Expense) {
                // Headings keep catalog order and reuse an old node when one matches by name. Rate
                // rows are gathered in SetRatio and appended after all headings. Old children that
                // match no catalog row, apart from the first, are dropped.
                if (item.Sisin == SisinId && item.Construction == construction) {
                    if (item.Rate == 1) {
                        ratio = new Ratio(item.Name);
                        SetRatio.Add(ratio);
                        if (item.Target != null) {
                            foreach (ExpenseItemTarget target in item.Target) {
                                ratio.RatioTargetList.Add(new RatioTarget(target.Name, target.Equation));
                            }
                        }
                        if (item.Area != null) {
                            foreach (Rate m in item.Area) {
                                ratio.RateMethodList.Add(new RateMethod(m.CalcRate, m.ConstA, m.ConstB, m.Equation, m.Aera));
                            }
                        }
                    } else {
                        flg = false;
                        foreach (EsconNode nd in orgNode) {
                            //新基準書きになって名称が変更されている場合がある
                            if (nd.名称 == item.Name ||
                                (nd.名称 == "無償貸付機械等評価額" && item.Name == "官貸額") ||
                                (nd.名称 == "支給品費" && item.Name == "官給品費")) {
                                // The reused node keeps its old 名称 and all its children. For
                                // example, an old 無償貸付機械等評価額 heading is put back under the catalog
                                // row 官貸額 without being renamed.
                                node.Child[0].AppendChild(nd);
                                flg = true;
                                break;
                            }
                        }
                        if(!flg){
                            // A catalog heading that had no old counterpart starts as an empty
                            // Assortment.
                            node.Child[0].AppendChild(new Assortment(this, item.Name));
                        }
                    }
                }
            }
            foreach (EsconNode n in SetRatio) {
                node.Child[0].AppendChild(n);
            }
            //共通仮設率部分元請区分変更のため
            foreach (EsconNode now in node.Child[0].Child) {
                foreach (EsconNode org in orgNode) {
                    if (now.名称 == org.名称 && now.ClassType == EsconCalssType.Ratio) {
                        // For each new Ratio that has an old child with the same name, PriceData
                        // entries 1 to 3 and 対象金額 are carried over; entry 0 stays as the new Ratio
                        // has it. This runs after SetRatio has been appended, so the new rate rows
                        // are the ones matched.
                        now.PriceData[1] = org.PriceData[1];
                        now.PriceData[2] = org.PriceData[2];
                        now.PriceData[3] = org.PriceData[3];
                        ((Ratio)now).対象金額 = ((Ratio)org).対象金額;
                    }
                }
            }
        }
        /// <summary>
        /// 工事区分を変更した場合に、比率項目を変更する手順を行う
        /// </summary>
        /// <param name="construction">セットされる工事区分</param>
        /// <param name="node">変更される比率ノード</param>
        public void ChangeConstruction(string construction, EsconNode node) {
            string SisinId = Constant.Sisin[this.鏡.積算基準].ID;
            // Walking backwards removes every Ratio child of Child[0] while keeping headings and
            // other items in place. The rate rows for the standard and new construction are then
            // appended at the end; catalog heading rows are not used here. The Ratios created here
            // carry none of the old PriceData values.
            for (int index = node.Child[0].Child.Count - 1; index >= 0; index--) {
                if (node.Child[0].Child[index].ClassType == EsconCalssType.Ratio) {
                    node.Child[0].RemoveChild(index);
                }
            }

            Ratio ratio;
            foreach (ExpenseItem item in Constant.Expense) {
                if (item.Sisin == SisinId && item.Construction == construction) {
                    if (item.Rate == 1) {
                        ratio = new Ratio(item.Name);
                        node.Child[0].AppendChild(ratio);
                        if (item.Target != null) {
                            foreach (ExpenseItemTarget target in item.Target) {
                                ratio.RatioTargetList.Add(new RatioTarget(target.Name, target.Equation));
                            }
                        }
                        if (item.Area != null) {
                            foreach(Rate m in item.Area){
                                ratio.RateMethodList.Add(new RateMethod(m.CalcRate, m.ConstA, m.ConstB, m.Equation,m.Aera));
                            }
                        }
                    }
                }
            }
        }

        #region ユーザー作成の単価値取得

        /// <summary>
        /// 使用者作成の単価取得
        /// </summary>
        public void CreateUserPriceList() {
            // The list is reset and then filled from the five sections in this order, so when the
            // same code appears in several sections, the first one met is kept.
            this.UserPriceList = new EsconNodeList();
            this.CreateUserPriceList(this.直接工事);
            this.CreateUserPriceList(this.共通仮設);
            this.CreateUserPriceList(this.現場管理);
            this.CreateUserPriceList(this.一般管理);
            this.CreateUserPriceList(this.工場製作);
        }

        /// <summary>
        /// 使用者作成の単価取得
        /// </summary>
        /// <param name="node"></param>
        private void CreateUserPriceList(EsconNode node) {
            // Every child is searched except the children of PriceHeavy nodes. A child's subtree
            // is visited before the child itself is tested, so nested user prices are added ahead
            // of their parent. Only PriceBase or PriceExecution nodes flagged User are kept, and a
            // node whose 大分類, 中分類, 小分類 and 連番 all equal an entry already listed is skipped, so the
            // first occurrence wins.
            foreach (EsconNode item in node.Child) {
                if (item.ClassType != EsconCalssType.PriceHeavy) {
                    CreateUserPriceList(item);
                }
                if (item.ClassType == EsconCalssType.PriceBase || item.ClassType == EsconCalssType.PriceExecution) {
                    if (item.User) {
                        PriceBase pb = (PriceBase)item;
                        bool flg = false;
                        foreach (EsconNode upl in this.UserPriceList) {
                            PriceBase pb2 = (PriceBase)upl;
                            if (pb.大分類 == pb2.大分類 &&
                                pb.中分類 == pb2.中分類 &&
                                pb.小分類 == pb2.小分類 &&
                                pb.連番 == pb2.連番) {
                                flg = true;
                            }
                        }
                        if (flg == false) {
                            this.UserPriceList.Add(item);
                        }
                    }
                }
            }
        }

        #endregion

        #region ノードリスト取得

        /// <summary>
        /// ノードリスト取得
        /// </summary>
        /// <returns></returns>
        public EsconNodeList GetPriceList() {
            // This uses the same walk and de-duplication as CreateUserPriceList, but the User flag
            // is not required, and the factory section is included only when 鏡.工場製作 is not 無し.
            // Each call returns a new list.
            EsconNodeList retList = new EsconNodeList();
            this.GetPriceList(this.直接工事,retList);
            this.GetPriceList(this.共通仮設,retList);
            this.GetPriceList(this.現場管理,retList);
            this.GetPriceList(this.一般管理,retList);
            if (this.鏡.工場製作 != e工場製作.無し) {
                this.GetPriceList(this.工場製作,retList);
            }
            return retList;
        }

        /// <summary>
        /// ノードリスト取得
        /// </summary>
        /// <param name="node"></param>
        /// <param name="ret"></param>
        private void GetPriceList(EsconNode node, EsconNodeList ret) {
            foreach (EsconNode item in node.Child) {
                if (item.ClassType != EsconCalssType.PriceHeavy) {
                    this.GetPriceList(item, ret);
                }
                if (item.ClassType == EsconCalssType.PriceBase || item.ClassType == EsconCalssType.PriceExecution) {
                    PriceBase pb = (PriceBase)item;
                    bool flg = false;
                    foreach (EsconNode upl in ret) {
                        PriceBase pb2 = (PriceBase)upl;
                        if (pb.大分類 == pb2.大分類 &&
                            pb.中分類 == pb2.中分類 &&
                            pb.小分類 == pb2.小分類 &&
                            pb.連番 == pb2.連番) {
                            flg = true;
                        }
                    }
                    if (flg == false) {
                        ret.Add(item);
                    }
                }
            }
        }

        #endregion

        #region SaveAs

        /// <summary>
        /// 名前を付けて設計書を保存
        /// </summary>
        /// <param name="fileName">保存先ファイルのファイルパス</param>
        public void SaveAs(string fileName) {
            // The design number follows the file name: a path ending in K001.xml sets 設計書番号 to
            // K001 before Save writes to the new path.
            this.FilePath = fileName;
            this.鏡.設計書番号 = Path.GetFileNameWithoutExtension(this.FilePath);
            this.Save();
        }

        #endregion

        #region Save

        /// <summary>
        /// 設計書を保存する
        /// </summary>
        public void Save() {
            // SaveData first rebuilds the XML from the typed objects; without it, the file would
            // hold the markup as last loaded or saved. Indented formatting with an indentation of
            // 0 puts each element on its own line with no leading spaces, and the finally block
            // closes the writer even when writing throws.
            SaveData();
            XmlTextWriter w = new XmlTextWriter(this.FilePath, Encoding.GetEncoding("Shift_Jis"));
            w.Formatting = Formatting.Indented;
            w.Indentation = 0;
            try {
                this.Save(w); //Write the XML.
            } finally {
                w.Close();
            }
        }

        /// <summary>
        /// 名前を付けて設計書を保存
        /// </summary>
        /// <param name="fileName">保存先ファイルのフルパス</param>
        public void SaveAsFull(string fileName) {
            // This writes the same way as Save but to fileName, leaving FilePath and 設計書番号
            // unchanged, so a later Save still targets the old path.
            SaveData();
            XmlTextWriter w = new XmlTextWriter(fileName, Encoding.GetEncoding("Shift_Jis"));
            w.Formatting = Formatting.Indented;
            w.Indentation = 0;
            try {
                this.Save(w); //Write the XML.
            } finally {
                w.Close();
            }
        }

        /// <summary>
        /// 設計書保存データ作成
        /// </summary>
        private void SaveData() {
            //Verタグ保存
            this.SelectSingleNode("ESW4").Attributes[0].InnerText = Application.ProductVersion;
            //設計書ノードの取得
            XmlNode node = this.SelectSingleNode("ESW4/設計書");
            // Each generated subtree is removed if present and appended again. After a save, 計算結果,
            // 設計書鏡, 試し計算 and the ratio-accumulation nodes therefore sit at the end of 設計書 in this
            // order. LoadZalvozoData selects them by name, so their position does not matter.
            if (node.SelectSingleNode("計算結果") != null) {
                node.RemoveChild(node.SelectSingleNode("計算結果"));
            }
            node.AppendChild(this.計算結果補正.CreateXMLNode(this));
            if (node.SelectSingleNode("設計書鏡") != null) {
                node.RemoveChild(node.SelectSingleNode("設計書鏡"));
            }
            node.AppendChild(this.鏡.CreateXMLNode(this));
            if (node.SelectSingleNode("試し計算") != null) {
                node.RemoveChild(node.SelectSingleNode("試し計算"));
            }
            //試し計算データ保存
            node = this.SelectSingleNode("ESW4/設計書");
            node.AppendChild(this.試し計算.CreateXMLNode(this));
            //率計上データ保存
            if (node.SelectSingleNode("率計上") != null) {
                node.RemoveChild(node.SelectSingleNode("率計上"));
            }
            node = this.SelectSingleNode("ESW4/設計書");
            // When 率計上 is null, the old node is removed and nothing replaces it, so a document
            // loaded without the node is saved without it.
            if (率計上 != null) {
                node.AppendChild(this.率計上.CreateXMLNode(this));
            }
            //率計上_実行予算データ保存
            if (node.SelectSingleNode("率計上_実行予算") != null) {
                node.RemoveChild(node.SelectSingleNode("率計上_実行予算"));
            }
            node = this.SelectSingleNode("ESW4/設計書");
            if (率計上_実行予算 != null) {
                node.AppendChild(this.率計上_実行予算.CreateXMLNode(this));
            }
            //明細部ノードの取得
            node = this.SelectSingleNode("ESW4/設計書/明細部");
            // RemoveAll clears both the children and the attributes of 明細部 before the five
            // sections are written back in a fixed order. LoadZalvozoData reads them back under
            // the paths 直接工事, 共通仮設, 現場管理費, 一般管理費 and 工場製作.
            node.RemoveAll();
            node.AppendChild(this.直接工事.CreateXMLNode(this));
            node.AppendChild(this.共通仮設.CreateXMLNode(this));
            node.AppendChild(this.現場管理.CreateXMLNode(this));
            node.AppendChild(this.一般管理.CreateXMLNode(this));
            node.AppendChild(this.工場製作.CreateXMLNode(this));
        }

        /// <summary>
        /// テンポラリにデータ保存
        /// </summary>
        public void SaveTemp() {
        }

        #endregion

        #endregion ■■ 公開メソッド ■■

        #region ■■ 公開型プロパティ ■■

        /// <summary>
        /// ユーザー単価リスト
        /// </summary>
        public EsconNodeList UserPrice { get { return this.UserPriceList; } }

        #region 直接工事

        /// <summary>
        /// 直接工事費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 直接工事費(int index) {
            // A single design reads the root's PriceData by index. A combined design reads the
            // root's child at that index instead, which the merge constructor set up as 設計書1 at 0,
            // 設計書2 at 1 and so on.
            if (this.鏡.設計区分 != e設計区分.合算) {
                return this.直接工事.Child[0].PriceData[index].単価;
            }

            return this.直接工事.Child[0].Child[index].単価;
        }

        /// <summary>
        /// 工事当初比率
        /// </summary>
        public double 直接工事比率1 {
            get {
                if (this.直接工事.Child[0].PriceData[1].単価 != 0) {
                    // This divides PriceData 0 by PriceData 1 of the root and returns 0 when the
                    // divisor is 0; for example, 800,000 over 1,000,000 gives 0.8. The 比率2
                    // properties use PriceData 2 as the numerator in the same way.
                    return (this.直接工事.Child[0].PriceData[0].単価 / this.直接工事.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        /// <summary>
        /// 工事今回比率
        /// </summary>
        public double 直接工事比率2 {
            get {
                if (this.直接工事.Child[0].PriceData[1].単価 != 0) {
                    return (this.直接工事.Child[0].PriceData[2].単価 / this.直接工事.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        #endregion

        #region 工場製作

        /// <summary>
        /// 工場製作
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double 工場製作積上(int index) {
            // Returns 0 without reading the section when the design has no factory part.
            if (this.鏡.工場製作 == e工場製作.無し) {
                return 0;
            }


            if (this.鏡.設計区分 != e設計区分.合算) {
                return 工場製作.積上計(index);
            } else {
                throw new System.IO.FileNotFoundException("ダミーの例外メッセージ!!");
            }
        }

        #endregion

        #region 共通仮設

        /// <summary>
        /// 共通仮設費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 共通仮設費(int index) {
            // A private design has no common temporary cost, and this test runs before the
            // combined check. A combined design reads Child[index + 1] because position 0 holds a
            // retained Others or Ratio item, so index 0 gives the 設計書1 group.
            if (鏡.民間) {
                return 0;
            }
            if (this.鏡.設計区分 != e設計区分.合算) {
                return this.共通仮設.Child[0].PriceData[index].単価;
            }

            return this.共通仮設.Child[0].Child[index + 1].単価;
        }

        /// <summary>
        /// 共通仮設当初比率
        /// </summary>
        public double 共通仮設比率1 {
            get {
                if (this.共通仮設.Child[0].PriceData[1].単価 != 0) {
                    return (this.共通仮設.Child[0].PriceData[0].単価 / this.共通仮設.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        /// <summary>
        /// 共通仮設今回比率
        /// </summary>
        public double 共通仮設比率2 {
            get {
                if (this.共通仮設.Child[0].PriceData[1].単価 != 0) {
                    return (this.共通仮設.Child[0].PriceData[2].単価 / this.共通仮設.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        #region 現計算システムの上での共通仮設の合算の方法

        /// <summary>
        /// 共通仮設率部分金額取得
        /// </summary>
        /// <returns></returns>
        public double 共通仮設率部分金額() {
            if (鏡.民間) {
                return 0;
            }
            double 率部分金額 = 0;
            // Only the first Ratio child of the root counts, even if there are several. With none,
            // the result stays 0.
            for (int i = 0; i < this.共通仮設.Child[0].Child.Count; i++) {
                if (this.共通仮設.Child[0].Child[i].ClassType == EsconCalssType.Ratio) {
                    率部分金額 = this.共通仮設.Child[0].Child[i].金額;
                    break;
                }
            }
            return 率部分金額;
        }

        /// <summary>
        /// 共通仮設率部分単価取得
        /// </summary>
        /// <returns></returns>
        public double 共通仮設率部分単価() {
            if (鏡.民間) {
                return 0;
            }
            double 率部分単価 = 0;
            // This is the same search as 共通仮設率部分金額 but returns 単価 instead of 金額.
            for (int i = 0; i < this.共通仮設.Child[0].Child.Count; i++) {
                if (this.共通仮設.Child[0].Child[i].ClassType == EsconCalssType.Ratio) {
                    率部分単価 = this.共通仮設.Child[0].Child[i].単価;
                    break;
                }
            }
            return 率部分単価;
        }

        #endregion

        #endregion

        #region 間接労務費

        /// <summary>
        /// 間接労務費費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 間接労務費(int index) {
            // Both guards come first: a design with no factory part or a private design gives 0.
            // Unlike the section costs, this reads 金額 rather than 単価 from PriceData.
            if (this.鏡.工場製作 == e工場製作.無し) {
                return 0;
            }
            if (鏡.民間) {
                return 0;
            }
            if (this.鏡.設計区分 != e設計区分.合算) {
                return this.工場製作.間接労務費.PriceData[index].金額;
            } else {
                throw new System.IO.FileNotFoundException("ダミーの例外メッセージ!!");
            }
        }

        #endregion 間接労務費

        #region 純工事費

        /// <summary>
        /// 純工事費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 純工事費(int index) {
            double org;

            // Private designs count direct work only, and single designs add direct and common
            // temporary costs. A combined design takes the 金額 of the first child of group index +
            // 1 in 現場管理's Child[0]; for example, index 0 reads 設計書1's first child.
            if (鏡.民間) {
                org = 直接工事費(index);
            } else if (this.鏡.設計区分 != e設計区分.合算) {
                org = 直接工事費(index) + 共通仮設費(index);
            } else {
                org = 現場管理.Child[0].Child[index+1].Child[0].金額;
            }

            // The rounding entry is looked up by the name of the 現場管理 section's 純工事費 node. A null
            // result takes the fallback branch below.
            PriceRoundData roundData = this.鏡.丸め[this.現場管理.純工事費.名称];
            if (roundData != null) {
                // The rounding kind and the negated length-minus-one of the entry are passed on.
                // When no entry is named after the 純工事費 node, the else branch rounds down
                // (切捨て) at 0 digits.
                return Sogo.Tools.SMath.Rounds(org, (int)roundData.種類, (roundData.Length - 1) * -1);
            } else {
                return Sogo.Tools.SMath.Rounds(org, (int)e丸め.切捨て, 0);
            }
        }

        /// <summary>
        /// 純工事費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 工場製作純工事費(int index) {
            // A design with no factory part gives 0 before any rounding. The rounding entry is the
            // same one 純工事費 uses, the one named after 現場管理's 純工事費 node.
            if (this.鏡.工場製作 == e工場製作.無し) {
                return 0;
            }
            double org;

            if (鏡.民間) {
                org = 工場製作積上(index);
            } else if (this.鏡.設計区分 != e設計区分.合算) {
                org = 工場製作積上(index) + 間接労務費(index);
            } else {
                throw new System.IO.FileNotFoundException("ダミーの例外メッセージ!!");
            }

            PriceRoundData roundData = this.鏡.丸め[this.現場管理.純工事費.名称];
            if (roundData != null) {
                return Sogo.Tools.SMath.Rounds(org, (int)roundData.種類, (roundData.Length - 1) * -1);
            }
            return Sogo.Tools.SMath.Rounds(org, (int)e丸め.切捨て, 0);
        }

        #endregion 純工事費

        #region 現場管理費

        /// <summary>
        /// 現場管理費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 現場管理費(int index) {
            // This follows the same pattern as 共通仮設費: private designs give 0, single designs read
            // PriceData[index], and combined designs read Child[index + 1] of the root.
            if (鏡.民間) {
                return 0;
            }
            if (this.鏡.設計区分 != e設計区分.合算) {
                return this.現場管理.Child[0].PriceData[index].単価;
            }

            return this.現場管理.Child[0].Child[index + 1].単価;
        }

        /// <summary>
        /// 現場管理当初比率
        /// </summary>
        public double 現場管理比率1 {
            get {
                if (this.現場管理.Child[0].PriceData[1].単価 != 0) {
                    return (this.現場管理.Child[0].PriceData[0].単価 / this.現場管理.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        /// <summary>
        /// 現場管理今回比率
        /// </summary>
        public double 現場管理比率2 {
            get {
                if (this.現場管理.Child[0].PriceData[1].単価 != 0) {
                    return (this.現場管理.Child[0].PriceData[2].単価 / this.現場管理.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        #region 現計算システムの上での現場管理の合算の方法

        /// <summary>
        ///現場管理の率部分金額取得 
        /// </summary>
        /// <returns></returns>
        public double 現場管理率部分金額() {
            if (鏡.民間) {
                return 0;
            }
            double 率部分金額 = 0;
            for (int i = 0; i < this.現場管理.Child[0].Child.Count; i++) {
                if (this.現場管理.Child[0].Child[i].ClassType == EsconCalssType.Ratio) {
                    率部分金額 = this.現場管理.Child[0].Child[i].金額;
                    break;
                }
            }
            return 率部分金額;
        }

        /// <summary>
        /// 現場管理の率部分単価取得
        /// </summary>
        /// <returns></returns>
        public double 現場管理率部分単価() {
            if (鏡.民間) {
                return 0;
            }
            double 率部分単価 = 0;
            for (int i = 0; i < this.現場管理.Child[0].Child.Count; i++) {
                if (this.現場管理.Child[0].Child[i].ClassType == EsconCalssType.Ratio) {
                    率部分単価 = this.現場管理.Child[0].Child[i].単価;
                    break;
                }
            }
            return 率部分単価;
        }

        #endregion

        #endregion

        #region 間接工事費

        /// <summary>
        /// 間接工事費
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 間接工事費(int index) {
            if (鏡.民間) {
                return 0;
            }
            if (this.鏡.設計区分 != e設計区分.合算) {
                // This is the sum of 共通仮設費 and 現場管理費, each of which applies its own private and
                // combined handling. A private design returns 0 before either is called.
                return 共通仮設費(index) + 現場管理費(index);
            }

            return 共通仮設費(index) + 現場管理費(index);
        }

        /// <summary>
        /// 間接工事当初比率
        /// </summary>
        public double 間接工事比率1 {
            get {
                // Each read calls 間接工事費 up to three times, and every call recomputes from the
                // tree.
                if (間接工事費(1) != 0) {
                    return (間接工事費(0) / 間接工事費(1));
                }
                return 0;
            }
        }

        /// <summary>
        /// 間接工事今回比率
        /// </summary>
        public double 間接工事比率2 {
            get {
                if (間接工事費(1) != 0) {
                    return (間接工事費(2) / 間接工事費(1));
                }
                return 0;
            }
        }

        #endregion

        #region 工場管理費

        /// <summary>
        /// 工場管理費
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 工場管理費(int index) {
            // There is no factory-presence check here. 工場原価 tests 工場製作 against 無し before calling
            // this.
            if (鏡.民間) {
                return 0;
            }
            if (this.鏡.設計区分 != e設計区分.合算) {
                return this.工場製作.工場管理費.PriceData[index].金額;
            } else {
                throw new System.IO.FileNotFoundException("ダミーの例外メッセージ!!");
            }
        }

        #endregion

        #region 工事原価

        /// <summary>
        /// 工事原価
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 工事原価(int index) {
            // For a single design, 純工事費 is already rounded and the sum is returned as is. For a
            // combined design, the sum is rounded again by the entry named after 一般管理's 工事原価 node,
            // or rounded down at 0 when that lookup gives null.
            if (this.鏡.設計区分 != e設計区分.合算) {
                return 純工事費(index) + 現場管理費(index);
            } else {
                double org = 純工事費(index) + 現場管理費(index);
                PriceRoundData roundData = this.鏡.丸め[this.一般管理.工事原価.名称];
                if (roundData != null) {
                    return Sogo.Tools.SMath.Rounds(org, (int)roundData.種類, (roundData.Length - 1) * -1);
                }
                return Sogo.Tools.SMath.Rounds(org, (int)e丸め.切捨て, 0);
            }
        }

        /// <summary>
        /// 工事原価の当初比率
        /// </summary>
        public double 工事原価比率1 {
            get {
                if (工事原価(1) != 0) {
                    return (工事原価(0) / 工事原価(1));
                }
                return 0;
            }
        }

        /// <summary>
        /// 工事原価の今回比率
        /// </summary>
        public double 工事原価比率2 {
            get {
                if (工事原価(1) != 0) {
                    return (工事原価(2) / 工事原価(1));
                }
                return 0;
            }
        }

        /// <summary>
        /// 工場原価を返す
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 工場原価(int index) {
            // A design with no factory part or a private design gives 0. Otherwise the factory
            // pure cost plus factory overhead is rounded with the same entry as 工事原価.
            if (this.鏡.工場製作 == e工場製作.無し) {
                return 0;
            }
            if (鏡.民間) {
                return 0;
            }
            double org;

            if (this.鏡.設計区分 != e設計区分.合算) {
                org = 工場製作純工事費(index) + 工場管理費(index);
            } else {
                throw new System.IO.FileNotFoundException("ダミーの例外メッセージ!!");
            }

            PriceRoundData roundData = this.鏡.丸め[this.一般管理.工事原価.名称];
            if (roundData != null) {
                return Sogo.Tools.SMath.Rounds(org, (int)roundData.種類, (roundData.Length - 1) * -1);
            }
            return Sogo.Tools.SMath.Rounds(org, (int)e丸め.切捨て, 0);
        }

        #endregion

        #region 一般管理費

        /// <summary>
        /// 一般管理費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 一般管理費(int index) {
            if (鏡.民間) {
                return 0;
            }
            // This follows the same pattern as 共通仮設費: private designs give 0, single designs read
            // PriceData[index], and combined designs read Child[index + 1] of the root.
            if (this.鏡.設計区分 != e設計区分.合算) {
                return this.一般管理.Child[0].PriceData[index].単価;
            }

            return this.一般管理.Child[0].Child[index + 1].単価;
        }

        /// <summary>
        /// 一般管理費の当初比率
        /// </summary>
        public double 一般管理比率1 {
            get {
                if (this.一般管理.Child[0].PriceData[1].単価 != 0) {
                    return (this.一般管理.Child[0].PriceData[0].単価 / this.一般管理.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        /// <summary>
        /// 一般管理費の今回比率
        /// </summary>
        public double 一般管理比率2 {
            get {
                if (this.一般管理.Child[0].PriceData[1].単価 != 0) {
                    return (this.一般管理.Child[0].PriceData[2].単価 / this.一般管理.Child[0].PriceData[1].単価);
                }
                return 0;
            }
        }

        #region 現計算システムの上での一般管理の合算の方法

        /// <summary>
        /// 一般管理費率部分の金額取得
        /// </summary>
        /// <returns></returns>
        public double 一般管理率部分金額() {
            if (鏡.民間) {
                return 0;
            }
            double 率部分金額 = 0;
            for (int i = 0; i < this.一般管理.Child[0].Child.Count; i++) {
                if (this.一般管理.Child[0].Child[i].ClassType == EsconCalssType.Ratio) {
                    率部分金額 = this.一般管理.Child[0].Child[i].金額;
                    break;
                }
            }
            return 率部分金額;
        }

        /// <summary>
        /// 一般管理費率部分の単価取得
        /// </summary>
        /// <returns></returns>
        public double 一般管理率部分単価() {
            if (鏡.民間) {
                return 0;
            }
            double 率部分単価 = 0;
            for (int i = 0; i < this.一般管理.Child[0].Child.Count; i++) {
                if (this.一般管理.Child[0].Child[i].ClassType == EsconCalssType.Ratio) {
                    率部分単価 = this.一般管理.Child[0].Child[i].単価;
                    break;
                }
            }
            return 率部分単価;
        }

        #endregion

        #endregion

        #region 経費

        /// <summary>
        /// 経費
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 経費(int index) {
            // Index 0 uses the current 経費率; any other index uses 変更前_経費率 with 直接工事費(1). Rates are
            // percentages: 直接工事費 1,000,000 at 12.5 gives 125,000 before SMath.ToRoundDown with 0.
            // This method has no private-design test, and 工事価格 calls it only for private designs.
            if (index == 0) {
                return SMath.ToRoundDown(直接工事費(0) * (this.鏡.経費率 / 100), 0);
            }

            return SMath.ToRoundDown(直接工事費(1) * (this.鏡.変更前_経費率 / 100), 0);
        }

        #endregion

        #region 工事価格

        /// <summary>
        /// 工事価格
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 工事価格(int index) {
            if (鏡.民間) {
                // For a private design, the price is direct work plus 経費, less the discount and
                // private adjustment. Index 0 takes the current amounts, and any other index takes
                // the 変更前 ones saved by the change-data methods.
                if (index == 0) {
                    return 直接工事費(index) + 経費(index) - this.鏡.値引額 - this.鏡.民間調整額;
                } else {
                    return 直接工事費(index) + 経費(index) - this.鏡.変更前_値引額 - this.鏡.変更前_民間調整額;
                }
            }
            if (this.鏡.設計区分 != e設計区分.合算) {

                // When 工事価格調整 is set, the sum is returned without the 工事価格 rounding below.
                if (this.鏡.工事価格調整 == true) {
                    return 工事原価(index) + 工場原価(index) + 一般管理費(index);
                }

                double org = 工事原価(index) + 工場原価(index) + 一般管理費(index);
                // The 丸め list must hold an entry named 工事価格; if the lookup gives null, the next
                // test throws NullReferenceException. A 種類 that matches none of the four branches
                // leaves the sum unrounded.
                PriceRoundData roundData = this.鏡.丸め["工事価格"];
                if (roundData.種類 == e丸め.四捨五入) {
                    // The digit argument comes from the number of digits in 位置. 位置 1000 has four
                    // digits, giving -3 for the three rounding kinds and -4 for 上位有効; 位置 1 gives 0
                    // and -1.
                    org = SMath.ToHalfAdjust(org, (roundData.位置.ToString().Length - 1) * -1);
                }
                if (roundData.種類 == e丸め.切捨て) {
                    org = SMath.ToRoundDown(org, (roundData.位置.ToString().Length - 1) * -1);
                }
                if (roundData.種類 == e丸め.切上げ) {
                    org = SMath.ToRoundUp(org, (roundData.位置.ToString().Length - 1) * -1);
                }
                if (roundData.種類 == e丸め.上位有効) {
                    org = SMath.ToValidUp(org, (roundData.位置.ToString().Length * -1));
                }
                return org;
            } else {
                // A combined design adds no factory cost and applies no 工事価格 rounding, only the
                // rounding already inside 工事原価.
                return 工事原価(index) + 一般管理費(index);
            }
        }

        /// <summary>
        /// 工事価格の当初比率
        /// </summary>
        public double 工事価格比率1 {
            get {
                if (工事価格(1) != 0) {
                    return (工事価格(0) / 工事価格(1));
                }
                return 0;
            }
        }

        /// <summary>
        /// 工事価格の今回比率
        /// </summary>
        public double 工事価格比率2 {
            get {
                if (工事価格(1) != 0) {
                    return (工事価格(2) / 工事価格(1));
                }
                return 0;
            }
        }

        #endregion

        #region 消費税

        /// <summary>
        /// 消費税
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 消費税(int index) {
            // The tax rate is a percentage: 工事価格 1,000,000 at 10 gives 100,000 before
            // SMath.ToRoundDown with 0. The same formula serves private, single and combined
            // designs.
            if (鏡.民間) {
                return SMath.ToRoundDown(工事価格(index) * (this.鏡.消費税率 / 100), 0);
            }

            if (this.鏡.設計区分 != e設計区分.合算) {
                return SMath.ToRoundDown(工事価格(index) * (this.鏡.消費税率 / 100), 0);
            }

            return SMath.ToRoundDown(工事価格(index) * (this.鏡.消費税率 / 100), 0);
        }

        /// <summary>
        /// 消費税当初比率
        /// </summary>
        public double 消費税比率1 {
            get {
                if (消費税(1) != 0) {
                    return (消費税(0) / 消費税(1));
                }
                return 0;
            }
        }

        /// <summary>
        /// 消費税今回比率
        /// </summary>
        public double 消費税比率2 {
            get {
                if (消費税(1) != 0) {
                    return (消費税(2) / 消費税(1));
                }
                return 0;
            }
        }

        #endregion

        #region 請負工事費

        /// <summary>
        /// 請負工事費(整数)
        /// </summary>
        /// <param name="index">0:当初、1:変更</param>
        /// <returns></returns>
        public double 請負工事費(int index) {
            // The price including tax is computed in one multiplication, e.g. 1,000,000 × (1 +
            // 10/100), and rounded once. It is not built from 消費税.
            if (鏡.民間) {
                return SMath.ToRoundDown(工事価格(index) * (1 + (this.鏡.消費税率 / 100)), 0);
            }

            if (this.鏡.設計区分 != e設計区分.合算) {
                return SMath.ToRoundDown(工事価格(index) * (1 + (this.鏡.消費税率 / 100)), 0);
            }

            return SMath.ToRoundDown(工事価格(index) * (1 + (this.鏡.消費税率 / 100)), 0);
        }

        /// <summary>
        /// 請負工事費当初比率
        /// </summary>
        public double 請負工事比率1 {
            get {
                if (請負工事費(1) != 0) {
                    return (請負工事費(0) / 請負工事費(1));
                }
                return 0;
            }
        }

        /// <summary>
        /// 請負工事今回比率
        /// </summary>
        public double 請負工事比率2 {
            get {
                if (請負工事費(1) != 0) {
                    return (請負工事費(2) / 請負工事費(1));
                }
                return 0;
            }
        }

        #endregion

        #region 実行予算

        /// <summary>
        /// 直接工事
        /// </summary>
        public double 実行予算_直接工事費 {
            get {
                // The budget figures use the OutsidePrice of each section root instead of
                // PriceData.
                return this.直接工事.Child[0].OutsidePrice.単価;
            }
        }

        /// <summary>
        /// 共通仮設
        /// </summary>
        public double 実行予算_共通仮設費 {
            get {
                if (!鏡.民間) {
                    return this.共通仮設.Child[0].OutsidePrice.単価;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 共通仮設計
        /// </summary>
        public double 実行予算_共通仮設費計 {
            get {
                if (!鏡.民間) {
                    // The common temporary total adds the first Ratio child's 金額 to the root's
                    // budget 単価. Private designs give 0, so their budget 純工事費 is direct work
                    // alone.
                    return this.共通仮設.Child[0].OutsidePrice.単価 + this.共通仮設率部分金額();
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 純工事費
        /// </summary>
        public double 実行予算_純工事費 {
            get {
                // The budget totals chain upward: 純工事費 is direct work plus the common temporary
                // total, 工事原価 adds the field management total, and 工事価格 adds the general
                // management total.
                return 実行予算_直接工事費 + 実行予算_共通仮設費計;
            }
        }

        /// <summary>
        /// 現場管理
        /// </summary>
        public double 実行予算_現場管理費 {
            get {
                if (!鏡.民間) {
                    return this.現場管理.Child[0].OutsidePrice.単価;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 現場管理計
        /// </summary>
        public double 実行予算_現場管理費計 {
            get {
                if (!鏡.民間) {
                    return this.現場管理.Child[0].OutsidePrice.単価 + 現場管理率部分金額();
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 工事原価
        /// </summary>
        public double 実行予算_工事原価 {
            get {
                return 実行予算_純工事費 + 実行予算_現場管理費計;
            }
        }

        /// <summary>
        /// 一般管理費
        /// </summary>
        public double 実行予算_一般管理費 {
            get {
                if (!鏡.民間) {
                    return this.一般管理.Child[0].OutsidePrice.単価;
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 一般管理費計
        /// </summary>
        public double 実行予算_一般管理費計 {
            get {
                if (!鏡.民間) {
                    return this.一般管理.Child[0].OutsidePrice.単価 + 一般管理率部分金額();
                } else {
                    return 0;
                }
            }
        }

        /// <summary>
        /// 工事価格
        /// </summary>
        public double 実行予算_工事価格 {
            get {
                return 実行予算_工事原価 + 実行予算_一般管理費計;
            }
        }

        /// <summary>
        /// 消費税
        /// </summary>
        public double 実行予算_消費税 {
            get {
                return SMath.ToRoundDown(実行予算_工事価格 * (this.鏡.消費税率 / 100), 0);
            }
        }

        /// <summary>
        /// 工事請負費
        /// </summary>
        public double 実行予算_請負工事費 {
            get {
                // Unlike 請負工事費, the budget contract cost is the budget price plus the separately
                // rounded-down budget tax.
                return 実行予算_工事価格 + 実行予算_消費税;
            }
        }

        #endregion

        #endregion ■■ 公開型プロパティ ■■

        #region ■■ その他のメソッド ■■

        #region AppendAssortment

        /// <summary>
        /// 見出しTreeNodeからEsconNodeに見出しを転換する
        /// </summary>
        /// <param name="baseNode">ベースノード</param>
        /// <param name="appendNodes">転換見出し</param>
        /// <param name="level">階層</param>
        public void AppendAssortment(EsconNode baseNode, TreeNodeCollection appendNodes, int level) {
            if (appendNodes == null) {
                // A null collection ends the recursion at a leaf.
                return;
            }
            foreach (TreeNode node in appendNodes) {
                bool flg = false;
                // Below level 5, a tree node whose Text matches an existing Assortment child's 名称
                // is merged into it, and the tree node's own children are processed one level
                // deeper. At level 5 no match is searched, so each tree node there becomes a new
                // heading even if one with the same name exists.
                if (level != 5) {
                    foreach (EsconNode eNode in baseNode.Child) {
                        if (eNode is Assortment && eNode.名称 == node.Text) {
                            AppendAssortment(eNode, node.Nodes, level + 1);
                            flg = true;
                            break;
                        }
                    }
                }
                if (!flg) {
                    baseNode.AppendChild(new Assortment(this, node.Text));
                    // The new heading is taken from the end of the child list, so this requires
                    // AppendChild to add it last. Its tree children are then added under it.
                    AppendAssortment(baseNode.Child[baseNode.Child.Count - 1], node.Nodes, level + 1);
                }
            }
        }
        #endregion

        #region CreateElement

        /// <summary>
        /// XmlElementの作成
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public new XmlElement CreateElement(string name, string value) {
            // The new modifier hides XmlDocument.CreateElement for callers holding this type. An
            // empty value adds no text node, so the element is written as an empty element.
            XmlElement ret = base.CreateElement(name);
            if (value != "") {
                ret.AppendChild(CreateTextNode(value));
            }
            return ret;
        }

        #endregion CreateElement

        #region CreateAttribute

        /// <summary>
        /// 属性値の作成
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public new XmlAttribute CreateAttribute(string name, string value) {
            XmlAttribute attribute = base.CreateAttribute(name);
            attribute.Value = value;
            return attribute;
        }

        #endregion CreateAttribute

        #region CheckFormt

        /// <summary>
        /// 帳票出力を行う際に設計書のチェックを行う。
        /// </summary>
        /// <param name="ErrorString">エラー文字列</param>
        /// <returns>
        /// 中止する場合:00
        /// 終了する場合:99
        /// 正常な場合  :01
        /// </returns>
        public int CheckFormt(out string ErrorString) {
            // Only the direct-work tree is checked. Each nonzero code from CheckLevel maps to a
            // message and a result of 0, and a tree with no violation gives 1.
            ErrorString = "";
            //直接工事の階層が帳票に収まらなければ中止
            switch (this.CheckLevel(this.直接工事)) {
                case 10:
                    ErrorString = "基本単価が6階層目より上にあります。";
                    return 0;
                case 20:
                    ErrorString = "施工単価が6階層目より上にあります。";
                    return 0;
                case 30:
                    ErrorString = "分類が5階層を超えています。";
                    return 0;
            }
            return 1;
        }

        #endregion

        #region CheckLevel

        /// <summary>
        /// 設計書の階層チェック
        /// </summary>
        /// <param name="node"></param>
        private int CheckLevel(EsconNode node) {
            // The check runs depth-first over headings and returns the first problem it meets. A
            // heading whose GetLevel exceeds 5 gives 30, a PriceBase below level 6 gives 10, a
            // PriceExecution below level 6 gives 20, and 0 means none. A heading is checked before
            // its subtree, and the children of price nodes are not visited.
            for (int i = 0; i < node.Child.Count; i++) {
                if (node.Child[i].ClassType == EsconCalssType.Assortment) {
                    if (node.Child[i].GetLevel() > 5) {
                        return 30;
                    }
                    int ret = this.CheckLevel(node.Child[i]);
                    if (ret != 0) {
                        return ret;
                    }
                }
                if (node.Child[i].ClassType == EsconCalssType.PriceBase) {
                    if (node.Child[i].GetLevel() < 6) {
                        return 10;
                    }
                } else if (node.Child[i].ClassType == EsconCalssType.PriceExecution) {
                    if (node.Child[i].GetLevel() < 6) {
                        return 20;
                    }
                }
            }
            return 0;
        }

        #endregion

        #region doCalc

        /// <summary>
        /// 設計書自動計算
        /// </summary>
        public void doCalc() {
            // The parameterless form runs the normal price mode, not the budget one, so heading
            // quantities are not reset.
            Calc.doCalc(this, Calc.ePriceMode.通常, true);
        }

        /// <summary>
        /// 設計書自動計算
        /// </summary>
        /// <param name="priceMode">計算する金額モード</param>
        public void doCalc(Calc.ePriceMode priceMode) {
            // For the budget calculation, the quantity and rebate of each heading chain from the root
            // are set to 1 while calculating and restored afterwards. This covers direct work and
            // common temporary; the factory part's root is not a heading, so it is left as it is.
            if (priceMode == Calc.ePriceMode.実行予算) {
                //実行予算の諸経費は率計上_実行予算から取るので、無ければ作成
                if (率計上_実行予算 == null) {
                    // The budget calculation takes its overhead from 率計上_実行予算, so an empty one is
                    // created when it is missing. It then remains on the document and is written
                    // by SaveData.
                    率計上_実行予算 = new RatioAccumulateBudget();
                }
                // The three lists run in parallel: position i in each holds a heading, its saved
                // 数量 and its saved 割戻.
                EsconNodeList nodeList = new EsconNodeList();
                List<double> bakNumeric = new List<double>();
                List<double> bakdivideNumeric = new List<double>();
                ReplaceNumeric(直接工事, nodeList, bakNumeric, bakdivideNumeric);
                ReplaceNumeric(共通仮設, nodeList, bakNumeric, bakdivideNumeric);
                ReplaceNumeric(工場製作, nodeList, bakNumeric, bakdivideNumeric);
                // The restore calls must see the same tree, because values are matched back by
                // node reference.
                Calc.doCalc(this, priceMode, true);
                RestoreNumeric(直接工事, nodeList, bakNumeric, bakdivideNumeric);
                RestoreNumeric(共通仮設, nodeList, bakNumeric, bakdivideNumeric);
                RestoreNumeric(工場製作, nodeList, bakNumeric, bakdivideNumeric);
            } else {
                Calc.doCalc(this, priceMode, true);
            }
        }

        /// <summary>
        /// 設計書自動計算(新たなIC計算)
        /// </summary>
        /// <param name="calcNode"></param>
        public void doCalc(EsconNode calcNode) {
            // Runs the budget mode for the given node, passing null as the fourth argument. Unlike
            // the budget branch of doCalc(priceMode), heading quantities are not reset and
            // 率計上_実行予算 is not created.
            Calc.doCalc(this, Calc.ePriceMode.実行予算, calcNode, null, true);
        }

        private void ReplaceNumeric(EsconNode node, EsconNodeList sourceList, List<double> sourceNumeric, List<double> sourcedivideNumeric) {
            // Recursion stops at the first node that is not a heading, so only unbroken chains of
            // headings from the root are changed. A heading below a price node keeps its values.
            if (node.ClassType != EsconCalssType.Assortment) {
                return;
            }
            sourceList.Add(node);
            sourceNumeric.Add(node.数量);
            sourcedivideNumeric.Add(node.割戻);
            // For example, a heading with 数量 3 and 割戻 0.9 is saved as 3 and 0.9 and then set to 1
            // and 1 for the calculation.
            node.数量 = 1;
            node.割戻 = 1;
            for (int i = 0; i < node.Child.Count; i++) {
                ReplaceNumeric(node.Child[i], sourceList, sourceNumeric, sourcedivideNumeric);
            }
        }

        private void RestoreNumeric(EsconNode node, EsconNodeList sourceList, List<double> sourceNumeric, List<double> sourcedivideNumeric) {
            if (node.ClassType != EsconCalssType.Assortment) {
                return;
            }
            // The whole saved list is scanned for this node by reference. A heading that
            // ReplaceNumeric did not record keeps its current values.
            for (int i = 0; i < sourceNumeric.Count; i++) {
                if (sourceList[i] == node) {
                    node.数量 = sourceNumeric[i];
                    node.割戻 = sourcedivideNumeric[i];
                }
            }
            for (int i = 0; i < node.Child.Count; i++) {
                RestoreNumeric(node.Child[i], sourceList, sourceNumeric, sourcedivideNumeric);
            }
        }

        #endregion

        #region do施工単価数量丸め

        /// <summary>
        /// 施工単価合計の数量適用
        /// </summary>
        public void do施工単価数量丸め(int numDigit) {
            // The same digit count is applied to every section.
            do施工単価数量丸め(直接工事, numDigit);
            do施工単価数量丸め(共通仮設, numDigit);
            do施工単価数量丸め(現場管理, numDigit);
            do施工単価数量丸め(一般管理, numDigit);
            do施工単価数量丸め(工場製作, numDigit);
        }

        /// <summary>
        /// 施工単価合計の数量適用
        /// </summary>
        private void do施工単価数量丸め(EsconNode node, int numDigit) {
            foreach (EsconNode item in node.Child) {
                // Only direct children of a PriceExecution node have their 数量 rounded, and only
                // when they are PriceBase, PriceExecution or PriceHeavy. The test is on the
                // parent, so prices directly under a heading are left as they are.
                if (node.ClassType == EsconCalssType.PriceExecution) {
                    if (item.ClassType == EsconCalssType.PriceBase ||
                        item.ClassType == EsconCalssType.PriceExecution ||
                        item.ClassType == EsconCalssType.PriceHeavy) {
                        //単価マスタのデータを除けるには、施工単価合計の数量をとる必要がある。
                        //その数量は、他システムにも反映されているものとする。
                        //よって、ここでは数量を0にしない。
                        item.数量 = SMath.ToHalfAdjust(item.数量, numDigit);
                    }
                }
                // Recursion continues only from PriceExecution or heading parents, so nothing
                // under a PriceBase or PriceHeavy node is visited. A section root of another type
                // stops the walk at once.
                if (node.ClassType == EsconCalssType.PriceExecution || node.ClassType == EsconCalssType.Assortment) {
                    do施工単価数量丸め(item, numDigit);
                }
            }
        }

        #endregion

        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns></returns>
        public ZalvozoData Clone() {
            //保存が必要
            this.SaveData();
            // SaveData first writes the objects into this document's XML, which also stamps the
            // product version on it. The copy is built by the parameterless constructor and then
            // loaded from this document. FilePath is not carried over and stays null.
            ZalvozoData eData = new ZalvozoData();
            eData.LoadZalvozoData(this);
            return eData;
        }

        #region ■■ ユーザー作成単価の番号を求める ■■

        /// <summary>
        /// 作成済みユーザー単価の次の番号を返す
        /// </summary>
        /// <param name="PriceType">EsconCalssTypeで指定された単価の種類</param>
        /// <returns></returns>
        public int GetNextUserCode(EsconCalssType PriceType) {
            return GetNextUserCode(PriceType, null);
        }

        /// <summary>
        /// 作成済みユーザー単価の次の番号を返す
        /// </summary>
        /// <param name="PriceType">EsconCalssTypeで指定された単価の種類</param>
        /// <returns></returns>
        public int GetNextUserCode(EsconCalssType PriceType, List<EsconNode> othersList) {
            // Only base and execution prices have user codes; any other type gives 0.
            if (PriceType != EsconCalssType.PriceBase && PriceType != EsconCalssType.PriceExecution) { return 0; }

            // Starting at 9999 makes 10000 the lowest code ever returned. Only nodes of exactly
            // PriceType count, with 大分類 UK for base prices or US for execution prices and both
            // sub-codes "00". For example, existing 連番 10001 and 10003 give 10004, and none give
            // 10000. A non-numeric 連番 makes Convert.ToInt32 throw FormatException.
            int retCode = 9999;
            foreach (EsconNode node in this.UserPriceList) {
                if (node.ClassType == PriceType) {
                    PriceBase price = (PriceBase)node;
                    if (PriceType == EsconCalssType.PriceBase && price.大分類 != "UK") { continue; }
                    if (PriceType == EsconCalssType.PriceExecution && price.大分類 != "US") { continue; }
                    if (price.中分類 != "00") { continue; }
                    if (price.小分類 != "00") { continue; }
                    if (retCode < System.Convert.ToInt32(price.連番)) {
                        retCode = System.Convert.ToInt32(price.連番);
                    }
                }
            }
            // Prices not yet in the document's list, such as ones being created together, are
            // counted the same way.
            if (othersList != null) {
                foreach (EsconNode node in othersList) {
                    if (node.ClassType == PriceType) {
                        PriceBase price = (PriceBase)node;
                        if (PriceType == EsconCalssType.PriceBase && price.大分類 != "UK") { continue; }
                        if (PriceType == EsconCalssType.PriceExecution && price.大分類 != "US") { continue; }
                        if (price.中分類 != "00") { continue; }
                        if (price.小分類 != "00") { continue; }
                        if (retCode < System.Convert.ToInt32(price.連番)) {
                            retCode = System.Convert.ToInt32(price.連番);
                        }
                    }
                }
            }

            return retCode + 1;
        }

        /// <summary>
        /// 作成済みユーザー単価の次の番号を返す
        /// </summary>
        /// <param name="Node">中分類、小分類を指定する単価</param>
        /// <returns></returns>
        public int GetNextUserCode(PriceBase Node) {
            return GetNextUserCode(Node.大分類, Node.中分類, Node.小分類, null);
        }

        /// <summary>
        /// 作成済みユーザー単価の次の番号を返す
        /// </summary>
        /// <param name="Node">中分類、小分類を指定する単価</param>
        /// <returns></returns>
        public int GetNextUserCode(PriceBase Node, EsconNodeList othersList) {
            return GetNextUserCode(Node.大分類, Node.中分類, Node.小分類, othersList);
        }

        /// <summary>
        /// 作成済みユーザー単価の次の番号を返す
        /// </summary>
        /// <param name="Large">連番を調べる単価種類の大分類</param>
        /// <param name="Middle">連番を調べる単価種類の中分類</param>
        /// <param name="Little">連番を調べる単価種類の小分類</param>
        /// <returns></returns>
        public int GetNextUserCode(string Large, string Middle, string Little) {
            return GetNextUserCode(Large, Middle, Little, null);
        }

        /// <summary>
        /// 作成済みユーザー単価の次の番号を返す
        /// </summary>
        /// <param name="Large">連番を調べる単価種類の大分類</param>
        /// <param name="Middle">連番を調べる単価種類の中分類</param>
        /// <param name="Little">連番を調べる単価種類の小分類</param>
        /// <returns></returns>
        public int GetNextUserCode(string Large, string Middle, string Little, EsconNodeList othersList) {
            // Every node of the user list is cast to PriceBase and matched on all three codes with
            // no type filter. The floor of 9999 again makes 10000 the lowest result.
            int retCode = 9999;
            foreach (EsconNode node in this.UserPriceList) {
                PriceBase price = (PriceBase)node;
                if (price.大分類 != Large) { continue; }
                if (price.中分類 != Middle) { continue; }
                if (price.小分類 != Little) { continue; }
                if (retCode < System.Convert.ToInt32(price.連番)) {
                    retCode = System.Convert.ToInt32(price.連番);
                }
            }
            if (othersList != null) {
                // The foreach casts each entry to PriceBase, so othersList must hold only
                // PriceBase instances.
                foreach (PriceBase price in othersList) {
                    if (price.大分類 != Large) { continue; }
                    if (price.中分類 != Middle) { continue; }
                    if (price.小分類 != Little) { continue; }
                    if (retCode < System.Convert.ToInt32(price.連番)) {
                        retCode = System.Convert.ToInt32(price.連番);
                    }
                }
            }
            return retCode + 1;
        }

        /// <summary>
        /// ユーザー単価リストから分類ナンバーで単価を見つける
        /// </summary>
        /// <param name="large">大分類</param>
        /// <param name="middle">中分類</param>
        /// <param name="little">小分類</param>
        /// <param name="consecutive">連番</param>
        /// <returns></returns>
        public EsconNode GetUserPrice(string large, string middle, string little, string consecutive) {
            // All four codes are compared as exact strings, and the first match in list order is
            // returned. The result is null when nothing matches.
            foreach (EsconNode node in this.UserPriceList) {
                PriceBase nd = (PriceBase)node;
                if (nd.大分類 != large) { continue; }
                if (nd.中分類 != middle) { continue; }
                if (nd.小分類 != little) { continue; }
                if (nd.連番 != consecutive) { continue; }
                return node;
            }
            return null;
        }

        /// <summary>
        /// ユーザー単価リストの中から中分類、小分類、連番号がPriceBaseと同じ単価を探す
        /// </summary>
        /// <param name="priceBase">ユーザー作成単価</param>
        /// <returns></returns>
        public bool FindUserPriceList(PriceBase priceBase) {
            return FindUserPriceList(priceBase.大分類, priceBase.中分類, priceBase.小分類, priceBase.連番, null);
        }

        /// <summary>
        /// ユーザー単価リストの中から中分類、小分類、連番号がPriceBaseと同じ単価を探す
        /// </summary>
        /// <param name="priceBase">ユーザー作成単価</param>
        /// <param name="othersList">条件に加えるユーザー作成単価リスト</param>
        /// <returns></returns>
        public bool FindUserPriceList(PriceBase priceBase, List<EsconNode> othersList) {
            return FindUserPriceList(priceBase.大分類, priceBase.中分類, priceBase.小分類, priceBase.連番, othersList);
        }

        /// <summary>
        /// ユーザー単価リストの中から中分類、小分類、連番号がPriceBaseと同じ単価を探す
        /// </summary>
        /// <param name="large">大分類</param>
        /// <param name="middle">中分類</param>
        /// <param name="little">小分類</param>
        /// <param name="consecutive">連番</param>
        /// <returns></returns>
        public bool FindUserPriceList(string large, string middle, string little, string consecutive) {
            return FindUserPriceList(large, middle, little, consecutive, null);
        }

        /// <summary>
        /// ユーザー単価リストの中から中分類、小分類、連番号がPriceBaseと同じ単価を探す
        /// </summary>
        /// <param name="large">大分類</param>
        /// <param name="middle">中分類</param>
        /// <param name="little">小分類</param>
        /// <param name="consecutive">連番</param>
        /// <param name="othersList">条件に加えるユーザー作成単価リスト</param>
        /// <returns></returns>
        public bool FindUserPriceList(string large, string middle, string little, string consecutive, List<EsconNode> othersList) {
            // 大分類 is compared as well as the other three codes. The document's list is searched
            // before othersList, and a null othersList limits the search to the document's list.
            foreach (EsconNode node in this.UserPriceList) {
                PriceBase nd = (PriceBase)node;
                if (nd.大分類 != large) { continue; }
                if (nd.中分類 != middle) { continue; }
                if (nd.小分類 != little) { continue; }
                if (nd.連番 != consecutive) { continue; }
                return true;
            }
            if (othersList == null) {
                return false;
            }
            foreach (EsconNode node in othersList) {
                PriceBase nd = (PriceBase)node;
                if (nd.大分類 != large) { continue; }
                if (nd.中分類 != middle) { continue; }
                if (nd.小分類 != little) { continue; }
                if (nd.連番 != consecutive) { continue; }
                return true;
            }
            return false;
        }

        #endregion ■■ ユーザー作成単価の番号を求める ■■

        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        /// <returns></returns>
        public string GetFileName() {
            // For a merged design before SaveAs, FilePath holds the design number, so that is what
            // comes back. A null FilePath gives null.
            return Path.GetFileName(this.FilePath);
        }
        #endregion ■■ その他のメソッド ■■
    }
}
