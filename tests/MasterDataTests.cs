/*
 * Checks that loading the master database fills the shared Constant lists and that the lookup
 * helpers read prices from it. Each test goes through MasterDb.OpenAndLoad, which refills those
 * static lists. The tests belong to the MasterDb collection, so xUnit runs them one at a time
 * rather than in parallel with other tests that read the same lists. The expense test switches the
 * work type and then restores 20000 so that later tests see the default rates.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Xunit;
using Zalvozo.Data;

[Collection("MasterDb")]
public class MasterDataTests
{
	[Fact]
	public void InitializeFillsEveryListFromTheMasterFile()
	{
		// The connection can close at once because the asserts below read only the Constant lists
		// that Initialize filled.
		MasterDb.OpenAndLoad().Close();

		Assert.Equal(new[] { "東京都", "大阪府" }, Constant.PriceName.Select(p => p.Name));
		Assert.Equal("昼間", Constant.LaborName[0].Name);
		Assert.Contains(Constant.Unit, u => u.Code == "008" && u.Name == "人");
		foreach (SisinData sisin in Constant.Sisin)
			Assert.Contains(Constant.PlaceRound, r => r.Sisin == sisin.ID && r.Target == "工事価格" && r.Place == "10000");
		ExpenseItem general = Constant.Expense.Single(e => e.Sisin == "20000" && e.Name == "一般管理費率分");
		Assert.Equal("工事原価", general.Target.Single().Name);
		Assert.Equal(new[] { 5000000d, 3000000000d, 999999999999d }, general.Area.Select(a => a.Aera));
		Assert.Equal("_P*A+B", general.Area[1].Equation);
		Assert.Equal(-4.63586, general.Area[1].ConstA);
		Assert.Equal("河川工事", Constant.Construction.Single(c => c.Sisin == "20000").Name);
		Assert.Equal(2, Constant.Area.Count);
		Assert.Contains(Constant.AreaPrice, a => a.t == 25 && a.Code == 2 && a.Price == 10000);
		Assert.Empty(Constant.Licenses);
	}

	// General management always takes the rates of work type 20000; the other parts take the given one.
	[Fact]
	public void ExpenseForAnotherWorkTypeKeepsTheGeneralManagementRates()
	{
		var cn = MasterDb.OpenAndLoad();
		try
		{
			Constant.SetApplicationComDataExpense(cn, "40000");

			Assert.Null(Constant.Expense.Single(e => e.Sisin == "20000" && e.Name == "共通仮設費率分").Area);
			Assert.Equal(3, Constant.Expense.Single(e => e.Sisin == "20000" && e.Name == "一般管理費率分").Area.Count);
		}
		finally
		{
			// This runs in finally so that a failed assert still leaves the shared Expense list on
			// work type 20000.
			Constant.SetApplicationComDataExpense(cn, "20000");
			cn.Close();
		}
	}

	[Fact]
	public void AutoCalcReturnsOneNodePerPriceRowOfTheRangeInCodeOrder()
	{
		MasterDb.OpenAndLoad().Close();
		var autoCalc = new AutoCalc();
		int count = -1;
		var steps = new List<int>();
		autoCalc.ItemCountGet += (s, e) => count = e.ItemCount;
		autoCalc.NextCalcStep += (s, e) => steps.Add(e.CalcItem);

		EsconNodeList ret;
		// The code range RM 01 01 0001 to ZA 01 01 0001 with price set 2 holds three price rows.
		// ItemCountGet reports that count before NextCalcStep reports steps 0, 1 and 2.
		Assert.True(autoCalc.Calc(MasterDb.ConnectionString, "RM", "01", "01", "0001", "ZA", "01", "01", "0001", 2, 1, out ret, 3));

		Assert.Equal(3, count);
		Assert.Equal(new[] { 0, 1, 2 }, steps);
		Assert.Equal(new[] { "普通作業員", "特殊作業員", "生コンクリート" }, ret.Select(n => n.名称));
		Assert.Equal(new[] { 23200d, 28100d, 17100d }, ret.Select(n => n.単価));
	}

	[Fact]
	public void GetPriceDataBuildsABasePriceFromItsRows()
	{
		var cn = MasterDb.OpenAndLoad();
		try
		{
			// With price set 2, labour class 2 and change mode, the quantity 2.5 comes back as 3.
			// The unit price 34,800 differs from the labour price 23,200 held in 労務単価[0].
			PriceBase pb = DBData.GetPriceData(cn, "RM", "01", "01", "0001", 2, 2, 2.5, e設計区分.変更, true, 0);

			Assert.Equal("普通作業員", pb.名称);
			Assert.Equal("人", pb.単位);
			Assert.Equal(e単価区分.労務, pb.単価区分);
			Assert.Equal(34800, pb.単価);
			Assert.Equal(23200, pb.労務単価[0]);
			Assert.Equal(3, pb.数量);
			Assert.True(pb.変更追加);
			Assert.Equal("8時間当たり", pb.Comment);
			// An unknown 大分類 yields null rather than an exception.
			Assert.Null(DBData.GetPriceData(cn, "XX", "01", "01", "0001", 1, 1, 0, e設計区分.通常, false, 3));

			// A field read as a whole number may hold a decimal text such as "3.00".
			var reader = new OleDbDataReaderEx("SELECT '3.00' AS 数量", cn);
			reader.Read();
			Assert.Equal(3, reader.GetInt("数量"));
			reader.Close();
		}
		finally
		{
			cn.Close();
		}
	}
}
