using System;
using System.Collections.Generic;
using Sogo.Tools;
using System.Data.OleDb;

namespace Zalvozo.Data
{
    /// <summary>
    /// 工事金額定数プロパティクラス
    /// </summary>
    public static class Constant
    {
        public const int RATIO_DIGIT = 3;

        /// <summary>
        /// 構造物割合整理の最大数
        /// </summary>
        public const int MAX_CONSTRUCTION_ASSORTMENT_LEVEL = 5;

        /// <summary>
        /// S48,単価番号の最大値
        /// </summary>
        public const int MAX_PRICE_CODE = 100;
        public const int HEAVY_SNOW_1 = 201;//豪雪補正(北海道以外)
        public const int HEAVY_SNOW_2 = 202;//豪雪補正(北海道)
        public const string HEAVY_SNOW_TEXT_1 = "豪雪補正(北海道以外)";
        public const string HEAVY_SNOW_TEXT_2 = "豪雪補正(北海道)";
		
        /// <summary>
        /// 基準情報
        /// </summary>
        public static List<SisinData> Sisin;

        /// <summary>
        /// 単価名称
        /// </summary>
        public static List<PriceNameData> PriceName;

        /// <summary>
        /// 労務名称
        /// </summary>
        public static List<LaborData> LaborName;

        /// <summary>
        /// 単位情報
        /// </summary>
        public static List<UnitData> Unit;

        /// <summary>
        /// 桁丸め情報
        /// </summary>
        public static List<PlaceRoundDataBase> PlaceRound;

        /// <summary>
        /// 経費費目情報
        /// </summary>
        public static List<ExpenseItem> Expense;

        /// <summary>
        /// 工事工種情報
        /// </summary>
        public static List<ConstructionType> Construction;

        /// <summary>
        /// 地区情報
        /// </summary>
        public static List<AreaItem> Area;

        /// <summary>
        /// 割増金情報
        /// </summary>
        public static List<AreaPriceItem> AreaPrice;

        /// <summary>
        /// ライセンス情報
        /// </summary>
        public static List<License> Licenses;

        #region 静的なロード

        /// <summary>
        /// 静的コンストラクタ
        /// </summary>
        static Constant()
        {
            // Lists are created once here and later only cleared and refilled, so references held
            // elsewhere stay valid across reloads.
            Constant.Sisin = new List<SisinData>();
            Constant.PriceName = new List<PriceNameData>();
            Constant.LaborName = new List<LaborData>();
            Constant.Unit = new List<UnitData>();
            Constant.PlaceRound = new List<PlaceRoundDataBase>();
            Constant.Expense = new List<ExpenseItem>();
            Constant.Construction = new List<ConstructionType>();
            Constant.Area = new List<AreaItem>();
            Constant.AreaPrice = new List<AreaPriceItem>();
            Constant.Licenses = new List<License>();
        }

        #endregion

        #region 初期設定

        /// <summary>
        /// 初期設定
        /// </summary>
        public static void Initialize(OleDbConnection cn)
        {
            //基準情報
            SetApplicationComDataSisin(cn);

            //単価名称
            SetApplicationComDataPriceName(cn);

            //労務名称
            SetApplicationComDataLaborName(cn);

            //単位情報
            SetApplicationComDataUnit(cn);

            //桁丸め情報
            SetApplicationComDataPlaceRound(cn);

            //経費費目情報
            SetApplicationComDataExpense(cn, "20000");

            //工事工種情報
            SetApplicationComDataConstruction(cn);

            //地区情報
            SetApplicationComDataArea(cn);

            //割増金情報
            SetApplicationComDataAreaPrice(cn);

            //ライセンス情報
            SetApplicationComDataLicenses(cn);
        }

        /// <summary>
        /// 基準情報
        /// </summary>
        private static void SetApplicationComDataSisin(OleDbConnection cn)
        {
            //リストクリア
            Sisin.Clear();

            //リストに追加
            Sisin.Add(new SisinData(e基準コード.国交, "国土交通省(下水道)積算基準", ""));
            Sisin.Add(new SisinData(e基準コード.農林, "農林水産省積算基準", ""));
            Sisin.Add(new SisinData(e基準コード.上水H20, "厚生労働省(上水道)積算基準 H20まで", ""));
            Sisin.Add(new SisinData(e基準コード.上水, "厚生労働省(上水道)積算基準 H21以降", ""));
        }

        /// <summary>
        /// 単価名称
        /// </summary>
        private static void SetApplicationComDataPriceName(OleDbConnection cn)
        {
            //リストクリア
            PriceName.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM MST_単価_名称 ORDER BY 単価名称コード", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
                PriceName.Add(new PriceNameData(reader["単価名称コード"].ToString().Trim(), reader["単価名称"].ToString().Trim()));
            reader.Close();

        }

        /// <summary>
        /// 労務名称
        /// </summary>
        private static void SetApplicationComDataLaborName(OleDbConnection cn)
        {
            //リストクリア
            LaborName.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM MST_労務名称 ORDER BY 労務コード", cn);
            // If the labour table cannot be read, the six built-in labour names with codes 1 to 6
            // are used instead, so this list is never left empty.
            OleDbDataReader reader = null;
            try
            {
                reader = command.ExecuteReader();

                //リストに追加
                while (reader.Read())
                    LaborName.Add(new LaborData(reader["労務コード"].ToString().Trim(), reader["労務名称"].ToString().Trim()));
                reader.Close();
            }
            catch
            {
                if (reader != null)
                    reader.Close();
                // Clears rows that may have been added before the failure so the fallback list is
                // not mixed with partial data.
                LaborName.Clear();
                LaborName.Add(new LaborData("1", "昼間"));
                LaborName.Add(new LaborData("2", "夜間"));
                LaborName.Add(new LaborData("3", "深夜"));
                LaborName.Add(new LaborData("4", "昼夜連続"));
                LaborName.Add(new LaborData("5", "冬期"));
                LaborName.Add(new LaborData("6", "その他"));


            }
        }

        /// <summary>
        /// 単位情報
        /// </summary>
        private static void SetApplicationComDataUnit(OleDbConnection cn)
        {
            //リストクリア
            Unit.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM MST_単位", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
                Unit.Add(new UnitData(reader["単位コード"].ToString().Trim(), reader["単位名"].ToString().Trim()));
            reader.Close();
        }

        /// <summary>
        /// 桁丸め情報
        /// </summary>
        private static void SetApplicationComDataPlaceRound(OleDbConnection cn)
        {
            //リストクリア
            PlaceRound.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM DBK_丸め ORDER BY 費目区分,経費種別", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
            {
                // PlaceRoundDataBase is used as a struct; every field is assigned before Add,
                // which the compiler requires for a local struct.
                PlaceRoundDataBase plc;
                plc.Expenses = reader["費目区分"].ToString().Trim();
                plc.ExpensesType = reader["経費種別"].ToString().Trim();
                plc.Place = reader["桁"].ToString().Trim();
                plc.RoundType = reader["丸め種別"].ToString().Trim();
                plc.RoundName = reader["丸め名称"].ToString().Trim();
                plc.Target = reader["対象項目"].ToString().Trim();
                plc.flag = reader["率積フラグ"].ToString().Trim();
                plc.PlaceName = reader["桁名称"].ToString().Trim();
                plc.Sisin = reader["基準番号"].ToString().Trim();

                PlaceRound.Add(plc);
            }
            reader.Close();

        }

        /// <summary>
        /// 経費費目情報
        /// </summary>
        public static void SetApplicationComDataExpense(OleDbConnection cn, string koujikou)
        {
            // Ei is a struct copied into the list on each Add; fields left over from the previous
            // row are fully overwritten before each Add.
            ExpenseItem Ei = default(ExpenseItem);
            var command = new OleDbCommand("SELECT * FROM DBK_経費費目 ORDER BY 費目区分, 経費種別", cn);
            var reader = command.ExecuteReader();
            Expense.Clear();
            while (reader.Read())
            {
                Ei.Sisin = reader["基準番号"].ToString().Trim();
                Ei.Construction = reader["費目区分"].ToString().Trim();
                Ei.Type = reader["経費種別"].ToString().Trim();
                Ei.Name = reader["経費種別名"].ToString().Trim();
                // The rate, total and no-delete flags must be integer text; an empty or
                // non-numeric cell throws and stops the load with the reader still open.
                Ei.Rate = Convert.ToInt32(reader["率積フラグ"].ToString().Trim());
                Ei.Total = Convert.ToInt32(reader["累計フラグ"].ToString().Trim());
                Ei.Delete = Convert.ToInt32(reader["削除不可"].ToString().Trim());
                Ei.Order = reader["計算順序"].ToString().Trim();
                // Each expense item gets its own target query, so an open reader is used while
                // another command runs on the same connection; the provider must allow that.
                Ei.Target = SetApplicationComDataExpenseTarget1(cn, Ei.Sisin, Ei.Construction, Ei.Type);
                // For expense category 60000 under any of the four standards, the rate table is
                // always read with work type 20000, so the koujikou argument has no effect on
                // those rows.
                if ((Ei.Sisin == e基準コード.国交 || Ei.Sisin == e基準コード.農林 ||
                    Ei.Sisin == e基準コード.上水H20 || Ei.Sisin == e基準コード.上水) && Ei.Construction == "60000")
                {
                    Ei.Area = SetApplicationComDataExpenseArea(cn, Ei.Sisin, Ei.Construction, Ei.Type, "20000");
                }
                else
                {
                    // These two expense names also always read the rate table with work type
                    // 20000, whatever work type the caller passed.
                    if (Ei.Name == "ｲﾒｰｼﾞｱｯﾌﾟ経費率分" || Ei.Name == "環境対策費率分")
                        Ei.Area = SetApplicationComDataExpenseArea(cn, Ei.Sisin, Ei.Construction, Ei.Type, "20000");
                    else
                        Ei.Area = SetApplicationComDataExpenseArea(cn, Ei.Sisin, Ei.Construction, Ei.Type, koujikou);
                }
                Expense.Add(Ei);
            }
            reader.Close();
        }

        /// <summary>
        /// 経費費目情報対象
        /// </summary>
        private static List<ExpenseItemTarget> SetApplicationComDataExpenseTarget1(OleDbConnection cn, string 基準番号, string 費目区分, string 経費種別番号)
        {
            // Returns null, not an empty list, when no target rows match, so callers must check
            // for null.
            List<ExpenseItemTarget> ret = null;
            var command = new OleDbCommand("SELECT * FROM DBK_率計算1 WHERE 基準番号     = ? AND 費目区分 = ? AND 経費種別番号 = ?", cn);
            command.Parameters.AddWithValue("@基準番号", 基準番号);
            command.Parameters.AddWithValue("@費目区分", 費目区分);
            command.Parameters.AddWithValue("@経費種別番号", 経費種別番号);
            var reader = command.ExecuteReader();
            ExpenseItemTarget et;
            while (reader.Read())
            {
                if (ret == null) ret = new List<ExpenseItemTarget>();
                et.Name = reader["対象名称"].ToString().Trim();
                et.Equation = reader["式"].ToString().Trim();
                ret.Add(et);
            }
            reader.Close();
            return ret;
        }

        /// <summary>
        /// 経費費目情報地区
        /// </summary>
        private static List<Rate> SetApplicationComDataExpenseArea(OleDbConnection cn, string 基準番号, string 費目区分, string 経費種別番号, string koujikou)
        {
            // Returns null when no rate rows match. Rows come in ascending 範囲金額 order, so the list
            // can be scanned as increasing amount bands.
            List<Rate> ret = null;
            var command = new OleDbCommand("SELECT * FROM DBK_率計算2 WHERE 基準番号     = ? AND 費目区分 = ? AND 経費種別番号 = ? AND 工事工種番号 = ? ORDER BY 範囲金額", cn);
            command.Parameters.AddWithValue("@基準番号", 基準番号);
            command.Parameters.AddWithValue("@費目区分", 費目区分);
            command.Parameters.AddWithValue("@経費種別番号", 経費種別番号);
            command.Parameters.AddWithValue("@工事工種番号", koujikou);

            var reader = command.ExecuteReader();
            Rate rate;
            while (reader.Read())
            {
                if (ret == null) ret = new List<Rate>();
                // Non-numeric or empty cells become 0 instead of throwing, unlike the integer
                // fields in the other loaders.
                if (SMath.IsNumeric(reader["範囲金額"].ToString().Trim()))
                    rate.Aera = Convert.ToDouble(reader["範囲金額"].ToString().Trim());
                else
                    rate.Aera = 0;
                if (SMath.IsNumeric(reader["率"].ToString().Trim()))
                    rate.CalcRate = Convert.ToDouble(reader["率"].ToString().Trim());
                else
                    rate.CalcRate = 0;
                if (SMath.IsNumeric(reader["定数A"].ToString().Trim()))
                    rate.ConstA = Convert.ToDouble(reader["定数A"].ToString().Trim());
                else
                    rate.ConstA = 0;
                if (SMath.IsNumeric(reader["定数B"].ToString().Trim()))
                    rate.ConstB = Convert.ToDouble(reader["定数B"].ToString().Trim());
                else
                    rate.ConstB = 0;
                rate.Equation = reader["式"].ToString().Trim();
                ret.Add(rate);
            }
            reader.Close();
            return ret;
        }


        /// <summary>
        /// 工事工種情報
        /// </summary>
        private static void SetApplicationComDataConstruction(OleDbConnection cn)
        {
            //リストクリア
            Construction.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM MST_工事工種 ORDER BY 工事工種番号", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
            {
                ConstructionType ct;
                ct.Sisin = reader["基準番号"].ToString().Trim();
                ct.No = reader["工事工種番号"].ToString().Trim();
                ct.Name = reader["工事工種名"].ToString().Trim();

                Construction.Add(ct);
            }
            reader.Close();
        }


        /// <summary>
        /// 地区情報
        /// </summary>
        private static void SetApplicationComDataArea(OleDbConnection cn)
        {
            //リストクリア
            Area.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM MST_地区", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
            {
                AreaItem ai;
                // NO and 地区 must be integer text, or Convert throws.
                ai.NO = Convert.ToInt32(reader["NO"].ToString().Trim());
                ai.Aera = Convert.ToInt32(reader["地区"].ToString().Trim());
                ai.Name = reader["地区名"].ToString().Trim();

                Area.Add(ai);
            }
            reader.Close();
        }

        /// <summary>
        /// 割増金情報
        /// </summary>
        private static void SetApplicationComDataAreaPrice(OleDbConnection cn)
        {
            //リストクリア
            AreaPrice.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM MST_地区_割増金", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
            {
                AreaPriceItem api;
                api.t = Convert.ToInt32(reader["トン"].ToString().Trim());
                api.Code = Convert.ToInt32(reader["地区コード"].ToString().Trim());
                api.Price = Convert.ToDouble(reader["割増金額"].ToString().Trim());
                api.Name = reader["トン名"].ToString().Trim();
                AreaPrice.Add(api);
            }
            reader.Close();
        }

        /// <summary>
        /// ライセンス情報
        /// </summary>
        private static void SetApplicationComDataLicenses(OleDbConnection cn)
        {
            //リストクリア
            Licenses.Clear();

            //SQLの作成
            var command = new OleDbCommand("SELECT * FROM P_ライセンス", cn);
            var reader = command.ExecuteReader();

            //リストに追加
            while (reader.Read())
            {
                License li;
                li.Name = reader["名称"].ToString().Trim();
                li.Year = reader["年度"].ToString().Trim();
                li.ID = Convert.ToInt32(reader["ID"].ToString().Trim());
                // Any nonzero value counts as true for the three check flags.
                if (Convert.ToInt32(reader["Lock"].ToString().Trim()) == 0) li.Lock = false; else li.Lock = true;
                if (Convert.ToInt32(reader["起動チェック"].ToString().Trim()) == 0) li.start = false; else li.start = true;
                if (Convert.ToInt32(reader["印刷チェック"].ToString().Trim()) == 0) li.genka = false; else li.genka = true;
                Licenses.Add(li);
            }
            reader.Close();

        }
        #endregion

        #region プロパティ設定

        /// <summary>
        /// 指定された単価番号のIndexを返す
        /// </summary>
        /// <param name="単価番号"></param>
        /// <returns></returns>
        public static int GetPriceIndex(int 単価番号)
        {
            // Returns 0 when the code is not found, which is the same as the index of the first
            // entry, so a miss cannot be told apart from a match at index 0.
            int ret = 0;
            // Compared as text, so a stored code with leading zeros, such as "05", never matches
            // 5.
            string str1 = 単価番号.ToString();
            for (int i = 0; i < PriceName.Count; i++)
            {
                if (str1 == PriceName[i].Code)
                {
                    ret = i;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// 指定されたIndexの単価番号を返す
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        public static int GetPriceListIndex(int Index)
        {
            // Index must be within PriceName; the code must be integer text.
            return Convert.ToInt32(Constant.PriceName[Index].Code);
        }

        #endregion
    }
}
