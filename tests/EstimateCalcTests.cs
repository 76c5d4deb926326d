using System.Data.OleDb;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalvozo.Data;

// A new estimate of standard 20000 (river works) and its calculation, with the rates and rounding
// rows of db/master.sql.
[Collection("MasterDb")]
public class EstimateCalcTests
{
	[Fact]
	public void NewEstimateHasThePartsRatioItemsAndRoundingRowsOfTheMaster()
	{
		MasterDb.OpenAndLoad().Close();

		var ed = new ZalvozoData(0, 鏡 => 鏡.消費税率 = 10);

		Assert.Equal(Application.ProductVersion, ed.SelectSingleNode("ESW4").Attributes["VERTION"].Value);
		Assert.Equal("国土交通省(下水道)積算基準", ed.鏡.積算基準名);
		Assert.Equal(12, ed.鏡.丸め.Count);
		Assert.Equal(1000, ed.鏡.丸め["共通仮設費率分"].位置);
		Assert.Equal(10000, ed.鏡.丸め["工事価格"].位置);
		Assert.Equal(e丸め.切捨て, ed.鏡.丸め["工事価格"].種類);
		Assert.Equal("直接工事費計", ed.直接工事.Child[0].名称);
		Assert.Equal(new[] { "直接工事費", "運搬費", "準備費", "安全費", "支給品費", "無償貸付機械等評価額", "共通仮設費率分" },
			ed.共通仮設.Child[0].Child.Select(n => n.名称));
		var common = (Ratio)ed.共通仮設.Child[0].Child[6];
		Assert.Equal(new[] { "直接工事費", "支給品費", "無償貸付機械等評価額" }, common.RatioTargetList.Select(t => t.名称));
		Assert.Equal(new[] { 6000000d, 1000000000d, 999999999999d }, common.RateMethodList.Select(m => m.範囲));
		Assert.Equal(new[] { "純工事費", "現場管理費率分" }, ed.現場管理.Child[0].Child.Select(n => n.名称));
		Assert.Equal(new[] { "工事原価", "一般管理費率分" }, ed.一般管理.Child[0].Child.Select(n => n.名称));
		Assert.IsType<Ratio>(ed.一般管理.Child[0].Child[1]);
		Assert.NotNull(ed.工場製作);
		Assert.Empty(ed.UserPriceList);
		// The user's settings reach the trial copy of the cover.
		Assert.Equal(10, ed.試し計算.鏡.消費税率);
		Assert.False(ed.計算結果補正.Revise);
	}

	// One work type: 10 labourers at 25,100 and 5,000 m3 of concrete at 18,400 (price list 1).
	static ZalvozoData Estimate(OleDbConnection cn, ZalvozoData.UserDef userDef, out EsconNode concrete)
	{
		var ed = new ZalvozoData(0, userDef);
		EsconNode work = ed.直接工事.Child[0].AppendChild(new Assortment(ed, "工種"));
		work.数量 = 1;
		work.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 1, 10, ed.鏡.設計区分, false, 2));
		concrete = work.AppendChild(DBData.GetPriceData(cn, "ZA", "01", "01", "0001", 1, 1, 5000, ed.鏡.設計区分, false, 2));
		return ed;
	}

	[Fact]
	public void CalculationGivesTheTotalsWorkedByHand()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode concrete;
		var ed = Estimate(cn, 鏡 => 鏡.消費税率 = 10, out concrete);
		cn.Close();

		ed.doCalc();

		// 直接工事費 251,000 + 92,000,000 = 92,251,000
		// 共通仮設: P = 92,251,000 (6M..1G): 238.6 * P^-0.1888 = 7.4797 -> 7.48, + 2.00 (市街地) = 9.48%
		//   92,251,000 * 9.48% = 8,745,394 -> 8,745,000 (千円切捨て); 純工事費 100,996,000
		// 現場管理: 1228.2 * 100,996,000^-0.21 = 25.607 -> 25.61, + 1.50 = 27.11%
		//   27,380,015 -> 27,380,000; 間接工事費 36,125,000; 工事原価 128,376,000
		// 一般管理: -4.63586 * log10(128,376,000) + 51.34242 = 13.7526 -> 13.75% (前払金 1.0)
		//   17,651,700 -> 17,651,000; 128,376,000 + 17,651,000 = 146,027,000, 工事価格 万円切捨て 146,020,000,
		//   the 7,000 taken off 一般管理費: 17,644,000
		// 消費税 10%: 14,602,000; 請負工事費 160,622,000
		Assert.Equal(92251000, ed.直接工事費(0));
		Assert.Equal(8745000, ed.共通仮設費(0));
		Assert.Equal(100996000, ed.純工事費(0));
		Assert.Equal(27380000, ed.現場管理費(0));
		Assert.Equal(36125000, ed.間接工事費(0));
		Assert.Equal(128376000, ed.工事原価(0));
		Assert.Equal(17644000, ed.一般管理費(0));
		Assert.Equal(146020000, ed.工事価格(0));
		Assert.Equal(14602000, ed.消費税(0));
		Assert.Equal(160622000, ed.請負工事費(0));
		Assert.Equal(160622000, ed.鏡.請負工事費);
	}

	// The budget prices each item by its own breakdown unless it is bought outside at 外単, and takes
	// the overhead rates from 率計上_実行予算.
	[Fact]
	public void BudgetCalculationTakesOutsidePricesAndTheBudgetRates()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode concrete;
		var ed = Estimate(cn, 鏡 => { 鏡.消費税率 = 10; 鏡.工事価格調整 = false; }, out concrete);
		cn.Close();
		concrete.PriceType = EsconPriceType.Outside;
		concrete.外単 = 17000;
		ed.率計上_実行予算 = new RatioAccumulateBudget
		{
			共通仮設費率入力 = RatioAccumulateCalcType.Ratio, 共通仮設費率入力値 = 5,
			現場管理費率入力 = RatioAccumulateCalcType.Ratio, 現場管理費率入力値 = 20,
			一般管理費率入力 = RatioAccumulateCalcType.Ratio, 一般管理費率入力値 = 10,
		};

		ed.doCalc(Calc.ePriceMode.実行予算);

		// 直接工事費 251,000 + 5,000 * 17,000 = 85,251,000; 共通仮設 5%: 4,262,550 -> 4,262,000
		// 純工事費 89,513,000; 現場管理 20%: 17,902,600 -> 17,902,000; 工事原価 107,415,000
		// 一般管理 10%: 10,741,500 -> 10,741,000; 工事価格 118,156,000; 消費税 11,815,600; 請負 129,971,600
		Assert.Equal(85251000, ed.実行予算_直接工事費);
		Assert.Equal(4262000, ed.実行予算_共通仮設費計);
		Assert.Equal(89513000, ed.実行予算_純工事費);
		Assert.Equal(17902000, ed.実行予算_現場管理費計);
		Assert.Equal(107415000, ed.実行予算_工事原価);
		Assert.Equal(10741000, ed.実行予算_一般管理費計);
		Assert.Equal(118156000, ed.実行予算_工事価格);
		Assert.Equal(11815600, ed.実行予算_消費税);
		Assert.Equal(129971600, ed.実行予算_請負工事費);
	}

	// A labour price takes the rate of its own labour class (夜間 37,650), not the day rate.
	[Fact]
	public void LabourIsPricedAtItsLabourClass()
	{
		var cn = MasterDb.OpenAndLoad();
		var ed = new ZalvozoData(0, null);
		EsconNode night = ed.直接工事.Child[0].AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 2, 1, ed.鏡.設計区分, false, 2));
		cn.Close();

		ed.doCalc();

		Assert.Equal(37650, night.単価);
	}

	// A new estimate of each standard of Constant.Sisin calculates; standard 60000 (e積算基準.S) leaves the
	// cover's 共通率地域補正 (2.0%) out of the common temporary rate.
	[Fact]
	public void EachStandardCalculatesAndStandardSLeavesOutTheAreaCorrection()
	{
		var cn = MasterDb.OpenAndLoad();
		// 直接工事費 15 * 28,100 = 421,500: 12.53% + 2.0% = 61,243 -> 61,000; 12.53% alone: 52,813 -> 52,000
		int[] expected = { 61000, 61000, 52000, 61000 };
		for (int sisin = 0; sisin < expected.Length; sisin++)
		{
			var ed = new ZalvozoData(sisin, null);
			EsconNode work = ed.直接工事.Child[0].AppendChild(new Assortment(ed, "工種"));
			work.数量 = 1;
			work.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0002", 2, 1, 15, ed.鏡.設計区分, false, 2));

			ed.doCalc();

			Assert.Equal(421500, ed.直接工事費(0));
			Assert.Equal(expected[sisin], ed.共通仮設費(0));
		}
		cn.Close();
	}

	// Recalculating one edited item refreshes its outside price and ends the calculation.
	[Fact]
	public void PartialRecalculationRefreshesTheEditedOutsidePrice()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode concrete;
		var ed = Estimate(cn, null, out concrete);
		cn.Close();
		concrete.PriceType = EsconPriceType.Outside;
		concrete.外単 = 17000;
		ed.doCalc(Calc.ePriceMode.実行予算);
		concrete.外単 = 16000;

		ed.doCalc(concrete);

		Assert.Equal(5000 * 16000, concrete.OutsidePrice.外注);
		Assert.False(Calc.CalcFlag);
	}

	// Factory work beside the site work: the factory's indirect labour and factory management rates
	// (cover defaults 32.2% and 28.8%), its cost, and general management on both.
	[Fact]
	public void FactoryWorkAddsItsCostAndOverheads()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode concrete;
		var ed = Estimate(cn, 鏡 => { 鏡.消費税率 = 10; 鏡.工場製作 = e工場製作.工場併用; }, out concrete);
		EsconNode fab = ed.工場製作.工場製作.AppendChild(new Assortment(ed, "鋼材製作"));
		fab.数量 = 1;
		fab.AppendChild(DBData.GetPriceData(cn, "ZA", "02", "01", "0001", 1, 1, 20, ed.鏡.設計区分, false, 2));
		fab.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0002", 1, 1, 100, ed.鏡.設計区分, false, 2));
		ed.工場製作.SetFactoryyLabor(true);
		// A material marked 工場塗装 (the concrete stands for the paint) is left out of the management base.
		fab.AppendChild(DBData.GetPriceData(cn, "ZA", "01", "01", "0001", 1, 1, 10, ed.鏡.設計区分, false, 2)).工場塗装 = true;
		cn.Close();

		ed.doCalc();

		// Steel 20 * 118,000 = 2,360,000, labour 100 * 29,700 = 2,970,000, paint 10 * 18,400 = 184,000: 5,514,000
		// 間接労務費 2,970,000 * 32.2% = 956,340; 工場製作純工事費 6,470,340
		// 工場管理費 (5,514,000 + 956,340 - 184,000) * 28.8% = 1,810,465.92 -> 1,810,465; 工場原価 8,280,805
		// 一般管理: P = 128,376,000 + 8,280,805 = 136,656,805: -4.63586 * log10(P) + 51.34242 = 13.6268 -> 13.63%
		//   18,626,322 -> 18,626,000; 128,376,000 + 8,280,805 + 18,626,000 = 155,282,805, 工事価格 155,280,000,
		//   the 2,805 taken off 一般管理費: 18,623,195; 消費税 15,528,000; 請負工事費 170,808,000
		Assert.Equal(5514000, ed.工場製作積上(0));
		Assert.Equal(956340, ed.間接労務費(0));
		Assert.Equal(6470340, ed.工場製作純工事費(0));
		Assert.Equal(1810465, ed.工場管理費(0));
		Assert.Equal(8280805, ed.工場原価(0));
		Assert.Equal(8280805, ed.工場製作.Child[0].金額);
		Assert.Equal(128376000, ed.工事原価(0));
		Assert.Equal(18623195, ed.一般管理費(0));
		Assert.Equal(155280000, ed.工事価格(0));
		Assert.Equal(170808000, ed.請負工事費(0));
	}

	// Disposal (産業廃棄物) beyond 3% of the direct cost and the loaned machines' value is taken off the common
	// temporary base; the item after an execution price adds no disposal of its own.
	[Fact]
	public void DisposalBeyondThreePercentIsTakenOffTheCommonTemporaryBase()
	{
		var cn = MasterDb.OpenAndLoad();
		var ed = new ZalvozoData(0, null);
		EsconNode work = ed.直接工事.Child[0].AppendChild(new Assortment(ed, "工種"));
		work.数量 = 1;
		EsconNode execution = work.AppendChild(new PriceExecution { 数量 = 1 });
		execution.AppendChild(DBData.GetPriceData(cn, "ZA", "01", "01", "0001", 1, 1, 100, ed.鏡.設計区分, false, 2)).単価区分 = e単価区分.産業廃棄物;
		work.AppendChild(new Others("雑") { 単価 = 1000, 数量 = 1 });
		work.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 1, 10, ed.鏡.設計区分, false, 2));
		ed.共通仮設.Child[0].FindChild("無償貸付機械等評価額").AppendChild(DBData.GetPriceData(cn, "KK", "01", "01", "0001", 1, 1, 100, ed.鏡.設計区分, false, 2));
		cn.Close();

		ed.doCalc();

		// 直接工事費 1,840,000 + 251,000 = 2,091,000; loaned machines 987,000; disposal 1,840,000 capped at
		// 3% of 3,078,000 = 92,340: the base is 2,091,000 + 987,000 - 1,840,000 + 92,340 = 1,330,340
		Assert.Equal(2091000, ed.直接工事費(0));
		Assert.Equal(1330340, ed.共通仮設.Child[0].FindChild("共通仮設費率分").単価);
	}

	// An agreed design (個別) takes the user's cost of the image-up line, also outside the urban region.
	[Fact]
	public void AgreedDesignTakesTheUserCostOfTheImageUpLine()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode concrete;
		var ed = Estimate(cn, 鏡 => { 鏡.イメージアップ計上 = eイメージアップ.国土交通省; 鏡.地域補正 = e地域補正.地方部_交通影響無し; }, out concrete);
		cn.Close();
		var imageUp = new Ratio("ｲﾒｰｼﾞｱｯﾌﾟ経費率分");
		imageUp.RatioTargetList.Add(new RatioTarget("直接工事費", "+"));
		imageUp.RateMethodList.Add(new RateMethod(2, 0, 0, "", 999999999999));
		ed.共通仮設.Child[0].AppendChild(imageUp);
		ed.doCalc();
		Assert.Equal(1845020, imageUp.金額);
		ed.CreateMutualData();
		ed.鏡.設計区分 = e設計区分.合意;
		imageUp.UserCost = 1500000;

		ed.doCalc();

		Assert.Equal(1500000, imageUp.金額);
	}

	// A private-sector estimate: direct work plus 経費, less the discount, with the 工事価格 rounding
	// kept as 民間調整額; no overheads.
	[Fact]
	public void PrivateEstimateTakesExpensesAndDiscount()
	{
		var cn = MasterDb.OpenAndLoad();
		EsconNode concrete;
		var ed = Estimate(cn, 鏡 => { 鏡.消費税率 = 10; 鏡.民間 = true; 鏡.経費率 = 15; 鏡.値引額 = 1000; }, out concrete);
		cn.Close();

		ed.doCalc();

		// 直接工事費 92,251,000; 経費 15%: 13,837,650; less 1,000: 106,087,650,
		// 万円切捨て 106,080,000 (民間調整額 7,650); 消費税 10,608,000; 請負工事費 116,688,000
		Assert.Equal(92251000, ed.直接工事費(0));
		Assert.Equal(0, ed.共通仮設費(0) + ed.現場管理費(0) + ed.一般管理費(0));
		Assert.Equal(13837650, ed.経費(0));
		Assert.Equal(7650, ed.鏡.民間調整額);
		Assert.Equal(106080000, ed.工事価格(0));
		Assert.Equal(116688000, ed.鏡.請負工事費);
	}
}
