using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using Xunit;
using Zalvozo.Data;

// Merging saved estimates, design-change and agreement data, and the helpers that rework the tree.
[Collection("MasterDb")]
public class EstimateMergeChangeTests
{
	// One work type 工種A with 普通作業員 (price set 1: 25,100 yen) × quantity.
	static ZalvozoData NewEstimate(OleDbConnection cn, double quantity)
	{
		var ed = new ZalvozoData(0, null);
		EsconNode work = ed.直接工事.Child[0].AppendChild(new Assortment(ed, "工種A"));
		work.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 1, quantity, e設計区分.通常, false, 3));
		return ed;
	}

	static string[] Names(EsconNode node, EsconCalssType type)
	{
		return node.Child.Where(n => n.ClassType == type).Select(n => n.名称).ToArray();
	}

	[Fact]
	public void MergePutsEachEstimateInItsOwnGroupAndSumsTheDirectCost()
	{
		var cn = MasterDb.OpenAndLoad();
		string path1 = Path.GetTempFileName(), path2 = Path.GetTempFileName();
		try
		{
			ZalvozoData first = NewEstimate(cn, 2000), second = NewEstimate(cn, 3000);
			first.doCalc();
			first.SaveAs(path1);
			second.doCalc();
			second.SaveAs(path2);

			var merged = new ZalvozoData("合算1", path1, new List<string> { path2 });
			merged.doCalc();

			Assert.Equal(e設計区分.合算, merged.鏡.設計区分);
			Assert.Equal("合算1", merged.鏡.設計書番号);
			var groups = new[] { "設計書1", "設計書2" };
			Assert.Equal(groups, Names(merged.直接工事.Child[0], EsconCalssType.Assortment));
			foreach (EsconNode part in new EsconNode[] { merged.共通仮設, merged.現場管理, merged.一般管理 })
				Assert.Equal(groups, Names(part.Child[0], EsconCalssType.Assortment));
			// The shared 共通仮設 list keeps one Others per heading of the groups (運搬費, 準備費, ...).
			Assert.Contains(merged.共通仮設.Child[0].Child, n => n.ClassType == EsconCalssType.Others && n.名称 == "準備費");

			// 25,100 × 2,000 = 50,200,000 and 25,100 × 3,000 = 75,300,000; the merge holds each and their sum.
			Assert.True(first.直接工事費(0) > 0);
			Assert.Equal(first.直接工事費(0), merged.直接工事費(0));
			Assert.Equal(second.直接工事費(0), merged.直接工事費(1));
			double direct = first.直接工事費(0) + second.直接工事費(0);
			Assert.Equal(direct, merged.直接工事.Child[0].単価);
			// The common temporary rate is looked up on the merged 125,500,000, so 設計書1 gets a lower rate than alone.
			Assert.Equal(direct, merged.共通仮設.Child[0].FindChild("共通仮設費率分").単価);
			Assert.True(merged.共通仮設費(0) < first.共通仮設費(0));
		}
		finally
		{
			File.Delete(path1);
			File.Delete(path2);
			cn.Close();
		}
	}

	[Fact]
	public void ChangeAndAgreementDataKeepTheFiguresOfTheirTime()
	{
		var cn = MasterDb.OpenAndLoad();
		try
		{
			// Design change: the original column takes the figures of the time; a later change moves only the current one.
			ZalvozoData ed = NewEstimate(cn, 2);
			ed.鏡.経費率 = 12;
			ed.doCalc();
			double direct = ed.直接工事費(0), net = ed.純工事費(0);
			EsconNode item = ed.直接工事.Child[0].Child[0].Child[0];
			ed.CreateChageData();
			Assert.Equal(1, ed.鏡.変更回数);
			Assert.Equal(12, ed.鏡.変更前_経費率);
			Assert.Equal(net, ed.共通仮設.org純工事費);
			Assert.Equal(2, item.Original.数量);
			ed.鏡.設計区分 = e設計区分.変更;
			item.数量 = 3;
			ed.doCalc();
			Assert.Equal(direct, ed.直接工事費(1));
			Assert.NotEqual(direct, ed.直接工事費(0));

			// Agreement in one lump (包括): the original column takes the figures, the overhead rate rows are forced to
			// truncate to the yen. A change of the agreement then takes the agreed column first, the agreed original later.
			ed = NewEstimate(cn, 2);
			ed.doCalc();
			net = ed.純工事費(0);
			item = ed.直接工事.Child[0].Child[0].Child[0];
			ed.鏡.合意方式 = e合意方式.包括;
			ed.CreateMutualData();
			Assert.Equal(0, ed.鏡.変更回数);
			Assert.Equal(e丸め.切捨て, ed.鏡.丸め["共通仮設費率分"].種類);
			Assert.Equal(1, ed.鏡.丸め["共通仮設費率分"].位置);
			Assert.Equal(2, item.Original.数量);
			ed.鏡.設計区分 = e設計区分.合意;
			ed.CreateMutualChageData();
			Assert.True(item.合意存在);
			Assert.Equal(2, item.Mutual.数量);
			Assert.Equal(e合意計算.新単, item.Parent.合意計算);	// a heading in 式
			Assert.Equal(e合意計算.合意, item.合意計算);
			Assert.Equal(ed.直接工事.丸め前, ed.直接工事.Mutual丸め前);
			Assert.Equal(net, ed.共通仮設.org純工事費);
			ed.鏡.設計区分 = e設計区分.合意変更;
			item.数量 = 3;
			ed.CreateMutualChageData();
			Assert.Equal(2, ed.鏡.変更回数);
			Assert.Equal(2, item.Mutual.数量);
			Assert.Equal(3, item.MutualOrg.数量);
			Assert.Equal(net, ed.共通仮設.org純工事費);
		}
		finally
		{
			cn.Close();
		}
	}

	[Fact]
	public void TreeHelpersReworkWorkVolumeRatioItemsAndQuantities()
	{
		var cn = MasterDb.OpenAndLoad();
		try
		{
			ZalvozoData ed = NewEstimate(cn, 1);
			EsconNode work = ed.直接工事.Child[0].Child[0];
			EsconNode item = work.Child[0];
			item.数量 = 1.2345;

			// ChageWorkVolume: a leaf heading not in 式 is priced as a unit price (5/0) only in the 代価扱い modes.
			EsconNode detail = work.AppendChild(new Assortment(ed, "細別"));
			detail.単位 = "m3";
			ed.ChageWorkVolume(e分類計算.代価扱い1);
			Assert.Equal(new[] { 3, 1, 5, 0 }, new[] { work.WorkVolume.計算方法1, work.WorkVolume.計算方法2, detail.WorkVolume.計算方法1, detail.WorkVolume.計算方法2 });
			ed.ChageWorkVolume(e分類計算.通常);
			Assert.Equal(new[] { 3, 1 }, new[] { detail.WorkVolume.計算方法1, detail.WorkVolume.計算方法2 });

			// do施工単価数量丸め: only items directly under an execution price are rounded.
			var execution = new PriceExecution();
			work.AppendChild(execution);
			EsconNode inner = execution.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0002", 1, 1, 0, e設計区分.通常, false, 3));
			inner.数量 = 1.2345;
			ed.do施工単価数量丸め(2);
			Assert.Equal(1.23, inner.数量);
			Assert.Equal(1.2345, item.数量);

			// ChangeSisin: the master's headings in its order (the same objects), others dropped, rate items made anew
			// with the earlier original/agreed prices.
			EsconNode list = ed.共通仮設.Child[0];
			EsconNode preparation = list.FindChild("準備費");
			list.RemoveChild(preparation);
			list.AppendChild(preparation);
			list.AppendChild(new Assortment(ed, "使用者の分類"));
			EsconNode oldRatio = list.FindChild("共通仮設費率分");
			oldRatio.Original.単価 = 1000;
			string[] expected = { "直接工事費", "運搬費", "準備費", "安全費", "支給品費", "無償貸付機械等評価額", "共通仮設費率分" };
			ed.ChangeSisin("20000", ed.共通仮設);
			Assert.Equal(expected, list.Child.Select(n => n.名称));
			Assert.Same(preparation, list.Child[2]);
			Assert.NotSame(oldRatio, list.Child[6]);
			Assert.Equal(1000, list.Child[6].Original.単価);

			// ChangeConstruction: only the rate items are made again, from the expense master of the new work type.
			Constant.SetApplicationComDataExpense(cn, "40000");
			ed.ChangeConstruction("20000", ed.共通仮設);
			Assert.Equal(expected, list.Child.Select(n => n.名称));
			Assert.Same(preparation, list.Child[2]);
			Assert.Empty(((Ratio)list.Child[6]).RateMethodList);
		}
		finally
		{
			Constant.SetApplicationComDataExpense(cn, "20000");
			cn.Close();
		}
	}
}
