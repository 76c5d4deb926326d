using System.Collections.Generic;
namespace Zalvozo.Data
{
 /// <summary>
 /// 共通仮設エリアで使われる配列値
 /// </summary>
 public struct AreaItem
 {
  public int NO;
  public int Aera;
  public string Name;
 }
 /// <summary>
 /// 共通仮設エリアで使われる配列値
 /// </summary>
 public struct AreaPriceItem
 {
  public int t;
  public int Code;
  public double Price;
  public string Name;
 }
 /// <summary>
 /// 分類タイプ
 /// </summary>
 public enum AssortmentType
 {
  /// <summary>
  /// The values are single bits, so types can be combined as flags.
  /// </summary>
  Classification = 0x01,
  CommonTemporary = 0x02,
  FieldUpkeep = 0x04,
  GeneralUpkeep = 0x08,
  Factory = 0x10
 }
 public struct ConstructionType
 {
  public string Sisin;
  public string No;
  public string Name;
 }
 /// <summary>
 /// EsconNodeのクラスタイプ
 /// </summary>
 public enum EsconCalssType
 {
  Non = 0x00,
  Assortment = 0x01,
  Ratio = 0x02,
  PriceBase = 0x03,
  PriceExecution = 0x04,
  PriceHeavy = 0x05,
  /// <summary>
  /// The numeric values are not consecutive. Code that persists or compares them relies on these
  /// exact numbers.
  /// </summary>
  RatioAccumulate = 0x0A,
  Factory = 0x14,
  PrintDummy = 0x50,
  Others = 0x5A
 };
 /// <summary>
 /// ESCON item types
 /// </summary>
 public enum EsconPriceType
 {
  Nomal = 0x00,
  Lease = 0x01,
  Outside = 0x02,
  Cost = 0x03,
  /// <summary>
  /// The name Calc gives Nomal (priced from its own breakdown, the type every node starts with):
  /// the same value.
  /// </summary>
  Work = Nomal,
 }
 public struct ExpenseItem
 {
  public string Sisin;
  public string Construction;
  public string Type;
  public string Name;
  public int Rate;
  public int Total;
  public int Delete;
  public string Order;
  public List<ExpenseItemTarget> Target;
  public List<Rate> Area;
 }
 public struct ExpenseItemTarget
 {
  public string Name;
  public string Equation;
 }
 public struct License
 {
  public string Name;
  public string Year;
  public int ID;
  public bool Lock;
  public bool start;
  public bool genka;
 }
 public struct PlaceRoundDataBase
 {
  public string Expenses;
  public string ExpensesType;
  public string Place;
  public string RoundType;
  public string RoundName;
  public string Target;
  public string flag;
  public string PlaceName;
  public string Sisin;
 }
 public struct Rate
 {
  public double CalcRate;
  public double ConstA;
  public double ConstB;
  public string Equation;
  public double Aera;
 }
 /// <summary>
 /// 分類計算方式
 /// </summary>
 public enum RatioAccumulateCalcType
 {
  Accumulate = 0x00,
  DirectPlice = 0x01,
  BaseRatio = 0x02,
  Ratio = 0x03
 }
 public struct ViewRound
 {
  //内訳数量
  public int 内訳書_数量;
  //内訳単価
  public int 内訳書_単価;
  //施工単価数量
  public int 施工単価_数量;
  //施工単価単価
  public int 施工単価_単価;
  //基本単価数量
  public int 基本単価_数量;
  //基本単価単価
  public int 基本単価_単価;
 }
 /// <summary>
 /// 処分費の再計算方法(Calc.ReCalc処分費)
 /// </summary>
 public enum etypeResetZero
 {
  /// <summary>
  /// 0 通常(金額の割合で計算), 1 合計0(配下から集計し直す), 2 合意の処分費に戻す
  /// </summary>
  _通常 = 0,
  _ZERO = 1,
  _ResetMutual = 2
 }
 /// <summary>
 /// Values 5 to 7 name two-item combinations but are plain values, not bit sums of 2 to 4.
 /// </summary>
 public enum eイメージアップ
 {
  非計上 = 0,
  国土交通省 = 1,
  仮設備 = 2,
  安全費 = 3,
  営繕費 = 4,
  仮設備_安全費 = 5,
  仮設備_営繕費 = 6,
  安全費_営繕費 = 7
 }
 public enum e丸め : int
 {
  四捨五入 = 1,
  切上げ = 2,
  切捨て = 3,
  /// <summary>
  /// The numbers 1 to 4 identify the rounding mode, so they must not be renumbered.
  /// </summary>
  上位有効 = 4
 }
 public enum e体系
 {
  平成9 = 1,
  平成14 = 2
 }
 /// <summary>
 /// EsconNode.PriceDataの添字(工種比率の分子と分母)
 /// </summary>
 public enum e価格
 {
  /// <summary>
  /// The numerator of 工種比率 is PriceData[2] and the denominator PriceData[1], as in
  /// FieldUpkeep.工種比率 and EsconNode.工種比率.
  /// </summary>
  労務 = 1,
  施工 = 2
 }
 public enum e分類計算
 {
  通常 = 0,
  金額優先1 = 10,
  金額優先2 = 11,
  単価優先1 = 20,
  単価優先2 = 21,
  代価扱い1 = 30,
  代価扱い2 = 31,
  /// <summary>
  /// The name Calc gives 通常 (the amount is the children's total and the quantity divides it; …1
  /// is x0): the same value, which 鏡.分類計算方法 starts with and saves to the file.
  /// </summary>
  数量優先1 = 通常
 }
 public enum e単価区分
 {
  資材 = 1,
  労務 = 2,
  油脂類 = 3,
  機械損料 = 4,
  機械運転 = 5,
  特殊製品 = 6,
  共通率対象外 = 7,
  産業廃棄物 = 8,
  市場単価 = 9,
  雑費手入力 = 10,
  /// <summary>
  /// The non-common-rate variants are the base category plus 50, for example 資材 1 becomes 51 and 労務
  /// 2 becomes 52.
  /// </summary>
  共通率対象外資材 = 51,
  共通率対象外労務 = 52,
  共通率対象外損料 = 54,
  共通率対象外運転 = 55,
  施工単価 = 1000,
  雑費計算 = 10000,
  端数補正 = 10050,
  丸め計算 = 10100
 };
 public enum e合意方式
 {
  個別 = 1,
  包括 = 2
 }
 public enum e合意計算
 {
  /// <summary>
  /// These are powers of two, so calculation modes can be combined with |.
  /// </summary>
  合意 = 1,
  新単 = 2,
  細別比率 = 4,
  種別比率 = 8
 }
 public enum e地域補正
 {
  市街地 = 1,
  山間僻地及び離島 = 2,
  地方部_交通影響有り = 3,
  地方部_交通影響無し = 4,
  大都市 = 5
 }
 public static class e基準コード
 {
  /// <summary>
  /// These are fixed standard code strings and are compared as text, not as numbers.
  /// </summary>
  public const string 国交 = "20000";
  public const string 農林 = "40000";
  public const string 上水H20 = "60000";
  public const string 上水 = "70000";
 }
 public enum e契約保証
 {
  金銭的保証 = 1,
  役務的保証 = 2,
  無し = 3
 }
 public enum e工場製作
 {
  無し = 0,
  工場のみ = 1,
  工場併用 = 2
 }
 /// <summary>
 /// 積算基準(鏡.積算基準、Constant.Sisinの添字)
 /// </summary>
 public enum e積算基準
 {
  /// <summary>
  /// The order of Constant.Sisin: 20000 国土交通省, 40000 農林水産省, 60000 上水道 H20まで,
  /// 70000 上水道 H21以降.
  /// </summary>
  A = 0,
  B = 1,
  S = 2,
  新システム歩掛 = 3
 }
 /// <summary>設計区分の列挙体
 /// たとえば(e設計区分.合算 | e設計区分.合意)
 /// </summary>
 public enum e設計区分
 {
  /// <summary>
  /// These are bit values that may be OR-ed together, for example 合算 | 合意 = 20. 不正 is not a bit
  /// value, so test it with ==, not with a mask.
  /// </summary>
  通常 = 1,
  変更 = 2,
  合算 = 4,
  率積上 = 8,
  合意 = 16,
  合意変更 = 32,
  不正 = 9999
 }
}
