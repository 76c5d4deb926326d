using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using Xunit;
using Zalvozo.Data;
using LumpPriceData = Zalvozo.Data.CalcLumpPrice.LumpPriceData;

// Price helpers and overhead corrections on an estimate made from the master database
// (standard 20000, river works; rates and rounding from db/master.sql).
[Collection("MasterDb")]
public class EstimateRatioTrialTests
{
	// A new estimate with one work type holding 100 m3 of ready-mixed concrete at 18,400 (price list 1):
	// direct cost 1,840,000.
	static ZalvozoData Estimate(OleDbConnection cn, out EsconNode work, ZalvozoData.UserDef userDef = null)
	{
		var ed = new ZalvozoData(0, userDef);
		work = ed.直接工事.Child[0].AppendChild(new Assortment(ed, "工種"));
		work.数量 = 1;
		work.AppendChild(Price(cn, "ZA", "01", 100));
		return ed;
	}

	static PriceBase Price(OleDbConnection cn, string large, string middle, double quantity)
	{
		return DBData.GetPriceData(cn, large, middle, "01", "0001", 1, 1, quantity, e設計区分.通常, false, 0);
	}

	// The table gives percentages of price and quantity per category (材料 資材, 労務, 損料 機械損料);
	// labour inside an execution price of 大分類 SE is left out, in every one of the cost trees. The
	// calculation that follows keeps the new prices: direct cost 27,610 × 10 + 18,400 × 50 + the
	// execution price 25,100 × 2 = 276,100 + 920,000 + 50,200 = 1,246,300.
	[Fact]
	public void CalcLumpPriceScalesEachCategoryExceptTheExcludedExecutionPrices()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode work;
		ZalvozoData ed = Estimate(cn, out work);
		PriceBase concrete = (PriceBase)work.Child[0];
		PriceBase labour = (PriceBase)work.AppendChild(Price(cn, "RM", "01", 10));
		EsconNode pe = work.AppendChild(new PriceExecution { 名称 = "施工", 大分類 = "SE" });
		pe.数量 = 1;
		PriceBase peLabour = (PriceBase)pe.AppendChild(Price(cn, "RM", "01", 2));
		PriceBase machine = (PriceBase)ed.共通仮設.Child[0].Child.Find("運搬費").AppendChild(Price(cn, "KK", "01", 3));
		cn.Close();

		CalcLumpPrice.Calc(ed,
			new List<LumpPriceData> {
				new LumpPriceData { 対象 = "労務", 単価 = 110, 数量 = 100 },
				new LumpPriceData { 対象 = "材料", 単価 = 100, 数量 = 50 },
				new LumpPriceData { 対象 = "損料", 単価 = 90, 数量 = 100 } },
			new List<LumpPriceData> { new LumpPriceData { 対象 = "労務", 大分類 = "SE" } });
		ed.doCalc();

		Assert.Equal(25100 * 1.1, labour.単価, 6);	// 27,610
		Assert.Equal(10, labour.数量);
		Assert.Equal(18400, concrete.単価);
		Assert.Equal(50, concrete.数量);
		Assert.Equal(25100, peLabour.単価);
		Assert.Equal(9870 * 0.9, machine.単価, 6);	// 8,883
		Assert.Equal(1246300, ed.直接工事費(0));
	}

	// The trial sheet gets a copy of the cover after the user's settings; its rate items, handed in as
	// the calculation result correction, replace the table rate: the site management rate 40% of the
	// net cost 2,107,000 (1,840,000 + common temporary 1,840,000 × (12.53 + 2.0)% = 267,352 → 267,000)
	// is 842,800 → 842,000 (thousands truncated). Both are kept through SaveAs and opening the file.
	[Fact]
	public void TrialSheetAndItsRateItemsAreKeptAndCorrectTheRate()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode work;
		ZalvozoData ed = Estimate(cn, out work, c => c.工事名称[0] = "試し工事");
		cn.Close();
		Assert.Equal("試し工事", ed.試し計算.鏡.工事名称[0]);

		ed.計算結果補正.Revise = true;
		ed.計算結果補正.ReviseType = CalcRes.eReviseType.Ratio;
		ed.計算結果補正.現場管理項目.Add(new Trial.RateItem { Name = "現場管理費率分", Price = 40 });
		ed.doCalc();
		Assert.Equal(267000, ed.共通仮設費(0));
		Assert.Equal(842000, ed.現場管理費(0));

		ed.試し計算.タイプ = 1;
		ed.試し計算.直接工事費 = ed.直接工事費(0);
		ed.試し計算.共通仮設項目 = new List<Trial.RateItem> { new Trial.RateItem { Name = "共通仮設費率分", Price = 267000 } };
		ed.試し計算.制度適用価格.共通仮設 = 95;
		string path = Path.Combine(Path.GetTempPath(), "EstimateRatioTrialTests.xml");
		ed.SaveAs(path);
		var opened = new ZalvozoData(path);
		File.Delete(path);

		Assert.Equal(1, opened.試し計算.タイプ);
		Assert.Equal(1840000, opened.試し計算.直接工事費);
		Assert.Equal(267000, Assert.Single(opened.試し計算.共通仮設項目).Price);
		Assert.Equal(95, opened.試し計算.制度適用価格.共通仮設);
		Assert.Equal(100, opened.試し計算.制度適用価格.純工事);
		Assert.Equal("試し工事", opened.試し計算.鏡.工事名称[0]);
		Assert.Equal(40, Assert.Single(opened.計算結果補正.現場管理項目).Price);
		Assert.Equal(CalcRes.eReviseType.Ratio, opened.計算結果補正.ReviseType);
	}

	// 率計上 (Revise set) gives each overhead rate line as a fixed amount, rounded like the line:
	// common temporary entered as 123,456 → 123,000; site management 30% of the net cost 1,963,000
	// = 588,900 → 588,000; general management the sum of its items 150,000 + 59,500 → 209,000
	// (construction price 1,963,000 + 588,000 + 209,000 = 2,760,000, already whole ten-thousands).
	// A budget calculation starts 率計上_実行予算 when the estimate has none; its amounts then stand
	// for the budget's rate lines (common temporary 70,000).
	[Fact]
	public void RatioItemsGiveTheOverheadRateLines()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode work;
		ZalvozoData ed = Estimate(cn, out work);
		cn.Close();
		ed.率計上 = new RatioAccumulate {
			Revise = true,
			共通仮設費率入力 = RatioAccumulateCalcType.DirectPlice, 共通仮設費金額入力値 = 123456,
			現場管理費率入力 = RatioAccumulateCalcType.Ratio, 現場管理費率入力値 = 30,
			一般管理費率入力 = RatioAccumulateCalcType.Accumulate };
		ed.率計上.一般管理.Add(new RatioAccumulateItem { 項目 = "本社経費", 金額 = 150000 });
		ed.率計上.一般管理.Add(new RatioAccumulateItem { 項目 = "利益", 金額 = 59500 });
		ed.doCalc();

		Assert.Equal(123000, ed.共通仮設費(0));
		Assert.Equal(588000, ed.現場管理費(0));
		Assert.Equal(209000, ed.一般管理費(0));

		ed.doCalc(Calc.ePriceMode.実行予算);
		Assert.NotNull(ed.率計上_実行予算);
		ed.率計上_実行予算.共通仮設費率入力 = RatioAccumulateCalcType.DirectPlice;
		ed.率計上_実行予算.共通仮設費金額入力値 = 70000;
		ed.doCalc(Calc.ePriceMode.実行予算);
		Assert.Equal(70000, ed.共通仮設率部分金額());
	}
	static PriceBase Zero(PriceBase pb)
	{
		pb.単価 = 0;
		return pb;
	}

	// Type 1 lists each zero base price once (labour once per labour class), leaves out the computed
	// categories and looks inside execution prices; type 2 lists an execution price with a zero
	// quantity in its breakdown once per code; type 3 lists a group holding a zero quantity.
	[Fact]
	public void ZeroChecksFindZeroPricesAndZeroQuantities()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode work;
		ZalvozoData ed = Estimate(cn, out work);
		EsconNode day = work.AppendChild(Zero(Price(cn, "RM", "01", 10)));
		work.AppendChild(Zero(Price(cn, "RM", "01", 5)));
		EsconNode night = work.AppendChild(Zero(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 2, 3, e設計区分.通常, false, 0)));
		work.AppendChild(Zero(Price(cn, "ZA", "01", 1))).単価区分 = e単価区分.雑費計算;
		EsconNode pe1 = work.AppendChild(new PriceExecution { 名称 = "施工", 大分類 = "SE", 中分類 = "01", 小分類 = "01", 連番 = "0001" });
		EsconNode pe2 = work.AppendChild(new PriceExecution { 名称 = "施工", 大分類 = "SE", 中分類 = "01", 小分類 = "01", 連番 = "0001" });
		pe1.数量 = pe2.数量 = 1;
		pe1.AppendChild(Price(cn, "ZA", "02", 0));
		pe2.AppendChild(Price(cn, "ZA", "02", 0));
		EsconNode machine = pe2.AppendChild(Zero(Price(cn, "KK", "01", 1)));
		EsconNode sub = work.AppendChild(new Assortment(ed, "細別"));
		sub.数量 = 1;
		sub.AppendChild(Price(cn, "KK", "01", 0));
		cn.Close();

		var prices = new EsconNodeList();
		Check.ZeroCheckType1(ed.直接工事, prices);
		Assert.Equal(new[] { day, night, machine }, prices);
		var executions = new List<PriceExecution>();
		Check.ZeroCheckType2(ed.直接工事, executions);
		Assert.Equal(new[] { pe1 }, executions);
		var groups = new List<Assortment>();
		Check.ZeroCheckType3(ed.直接工事, groups);
		Assert.Equal(new[] { sub }, groups);
	}
}
