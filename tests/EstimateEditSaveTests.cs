using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using Zalvozo.Data;

// Editing the estimate tree, and saving and opening the estimate file.
[Collection("MasterDb")]
public class EstimateEditSaveTests
{
	// A new estimate with headings, master prices, user-made prices and an Others item, as the program builds one.
	static ZalvozoData Edited()
	{
		var cn = MasterDb.OpenAndLoad();
		try
		{
			var ed = new ZalvozoData(0, 鏡 => 鏡.工事名称[0] = "河川護岸工事");
			EsconNode total = ed.直接工事.Child[0];
			total.AppendChild(new Assortment(ed, "護岸工"));
			// The headings picked in the program's TreeView: AppendAssortment takes each node's Text and Nodes.
			var tree = new TreeView();
			TreeNode node = tree.Nodes.Add("護岸工");
			node.Nodes.Add("基礎工").Nodes.Add("床掘り");
			tree.Nodes.Add("付帯工");
			ed.AppendAssortment(total, tree.Nodes, total.GetLevel());

			EsconNode work = total.Child[0];
			work.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0001", 1, 1, 20, ed.鏡.設計区分, true, 3));
			work.AppendChild(new PriceBase("鋼材", "SS400", "UK", "00", "00", "10003") { User = true, 数量 = 2, 単価 = 150000 });
			var execution = new PriceExecution { 名称 = "型枠", 大分類 = "US", 中分類 = "00", 小分類 = "00", 連番 = "10001", User = true, 数量 = 12 };
			execution.AppendChild(DBData.GetPriceData(cn, "RM", "01", "01", "0002", 1, 1, 0.5, ed.鏡.設計区分, false, 3));
			work.AppendChild(execution);
			// 共通仮設 heading 運搬費 (the first heading after 直接工事費)
			ed.共通仮設.Child[0].Child[1].AppendChild(new Others("仮設道路") { 単価 = 80000 });
			ed.CreateUserPriceList();
			return ed;
		}
		finally
		{
			cn.Close();
		}
	}

	static string Tree(ZalvozoData ed)
	{
		var text = new StringBuilder();
		// The parts themselves keep no figures in the file (the calculation sets them): from their children on.
		foreach (EsconNode part in new EsconNode[] { ed.直接工事, ed.共通仮設, ed.現場管理, ed.一般管理, ed.工場製作 })
			foreach (EsconNode child in part.Child)
				Tree(child, "", text);
		return text.ToString();
	}

	static void Tree(EsconNode node, string indent, StringBuilder text)
	{
		text.AppendLine(indent + node.ClassType + " " + node.名称 + " " + node.規格 + " " + (node as PriceBase)?.CodeA + " " + node.User
			+ " " + node.割戻 + " " + node.数量 + " " + node.単価 + " " + node.合計 + " " + node.金額);
		foreach (EsconNode child in node.Child)
			Tree(child, indent + " ", text);
	}

	static double[] Totals(ZalvozoData ed)
	{
		return new[] { ed.直接工事費(0), ed.共通仮設費(0), ed.純工事費(0), ed.現場管理費(0), ed.工事原価(0), ed.一般管理費(0),
			ed.工事価格(0), ed.消費税(0), ed.請負工事費(0) };
	}

	[Fact]
	public void EditingAppendsHeadingsAndPricesAndFindsTheUserPrices()
	{
		ZalvozoData ed = Edited();

		// 護岸工 already was there: the TreeView's 基礎工 goes under it, 付帯工 is new.
		EsconNode total = ed.直接工事.Child[0];
		Assert.Equal(new[] { "護岸工", "付帯工" }, total.Child.Select(n => n.名称));
		EsconNode work = total.Child[0];
		Assert.Equal("床掘り", work.Child[0].Child[0].名称);
		Assert.Equal(new[] { "基礎工", "普通作業員", "鋼材", "型枠" }, work.Child.Select(n => n.名称));

		// User-made prices only; all prices of the estimate, each code once.
		PriceBase material = (PriceBase)work.Child[2], execution = (PriceBase)work.Child[3];
		Assert.Equal(new[] { material, execution }, ed.UserPrice);
		Assert.Equal(4, ed.GetPriceList().Count);

		// Next user codes: above the highest UK-00-00 / US-00-00 serial (from 10000), also counting the other list.
		Assert.Equal(10004, ed.GetNextUserCode(EsconCalssType.PriceBase));
		Assert.Equal(10002, ed.GetNextUserCode(EsconCalssType.PriceExecution));
		Assert.Equal(0, ed.GetNextUserCode(EsconCalssType.Others));
		Assert.Equal(10008, ed.GetNextUserCode(EsconCalssType.PriceBase, new List<EsconNode> { new PriceBase("", "", "UK", "00", "00", "10007") }));
		Assert.Equal(10004, ed.GetNextUserCode(material));
		Assert.Equal(10000, ed.GetNextUserCode("UK", "01", "01"));

		Assert.Same(execution, ed.GetUserPrice("US", "00", "00", "10001"));
		Assert.Null(ed.GetUserPrice("RM", "01", "01", "0001"));
		Assert.True(ed.FindUserPriceList(material));
		Assert.False(ed.FindUserPriceList("UK", "00", "00", "10005"));
		Assert.True(ed.FindUserPriceList("UK", "00", "00", "10005", new List<EsconNode> { new PriceBase("", "", "UK", "00", "00", "10005") }));

		// A copy takes the original column's 規格, not the current one.
		material.Original.規格 = "SS330";
		var copy = new PriceBase("", "", "UK", "00", "00", "10009");
		copy.Copy(material);
		Assert.Equal("SS400", copy.規格);
		Assert.Equal("SS330", copy.Original.規格);
	}

	[Fact]
	public void SavedEstimateOpensWithTheSameTreeAndTotals()
	{
		ZalvozoData ed = Edited();
		ed.doCalc();
		string tree = Tree(ed);
		double[] totals = Totals(ed);
		string path = Path.Combine(Path.GetTempPath(), "EstimateEditSaveTests.xml"), full = Path.GetTempFileName();
		try
		{
			ed.SaveAs(path);
			Assert.Equal("EstimateEditSaveTests", ed.鏡.設計書番号);
			Assert.Contains("<分類 名称=\"護岸工\"", File.ReadAllText(path, Encoding.GetEncoding("Shift_JIS")));

			var opened = new ZalvozoData(path);
			Assert.Equal(tree, Tree(opened));
			Assert.Equal("河川護岸工事", opened.鏡.工事名称[0]);
			Assert.Equal(2, opened.UserPrice.Count);
			opened.doCalc();
			Assert.Equal(totals, Totals(opened));

			// Save writes back to the file it was opened from; SaveAsFull to another one, leaving FilePath.
			opened.鏡.工事名称[0] = "河川護岸工事(2)";
			opened.Save();
			opened.SaveAsFull(full);
			Assert.Equal(path, opened.FilePath);
			foreach (string file in new[] { path, full })
			{
				var loaded = new ZalvozoData();
				loaded.LoadZalvozoData(file);
				Assert.Equal("河川護岸工事(2)", loaded.鏡.工事名称[0]);
				Assert.Equal(tree, Tree(loaded));
			}

			// A file whose rounding part lacks the basic price places takes the defaults 3 and 2.
			var xml = new XmlDocument();
			xml.Load(full);
			foreach (XmlNode place in xml.SelectNodes("//丸め2/基本単価_数量 | //丸め2/基本単価_単価"))
				place.ParentNode.RemoveChild(place);
			xml.Save(full);
			var older = new ZalvozoData(full);
			Assert.Equal(new[] { 3, 2 }, new[] { older.鏡.基本単価_数量, older.鏡.基本単価_単価 });

			// A wizard entry comes back with its name.
			var wizard = new MachWizContent { MachWiz大 = "KK", 名称 = "バックホウ" };
			var read = new MachWizContent(wizard.CreateXMLNode(opened), Application.ProductVersion);
			Assert.Equal("バックホウ", read.名称);

			// The clone has the same tree in nodes of its own.
			ZalvozoData copy = opened.Clone();
			Assert.Equal(tree, Tree(copy));
			copy.直接工事.Child[0].Child[0].名称 = "変更";
			Assert.Equal("護岸工", opened.直接工事.Child[0].Child[0].名称);
		}
		finally
		{
			File.Delete(path);
			File.Delete(full);
		}
	}

	[Fact]
	public void CheckFormtOnAGoodFileAndADamagedOne()
	{
		string path = Path.GetTempFileName();
		try
		{
			// The form needs headings down to level 5 (直接工事費計 is 1) and the prices below them.
			ZalvozoData ed = Edited();
			EsconNode heading = ed.直接工事.Child[0].Child[1];
			for (int level = 3; level <= 5; level++)
				heading = heading.AppendChild(new Assortment(ed, "細目" + level));
			heading.AppendChild(new PriceBase("鋼材", "SS400", "UK", "00", "00", "10004") { User = true });
			ed.直接工事.Child[0].RemoveChild(0);
			ed.SaveAsFull(path);
			string error;
			Assert.Equal(1, new ZalvozoData(path).CheckFormt(out error));
			Assert.Equal("", error);

			// A price above level 6 stops the form.
			Assert.Equal(0, Edited().CheckFormt(out error));
			Assert.Equal("基本単価が6階層目より上にあります。", error);

			// A file cut off halfway does not open.
			byte[] bytes = File.ReadAllBytes(path);
			File.WriteAllBytes(path, bytes.Take(bytes.Length / 2).ToArray());
			Assert.Throws<XmlException>(() => new ZalvozoData(path));
		}
		finally
		{
			File.Delete(path);
		}
	}
}
