/*
 * Holds the 現場管理費 subtree of an estimate. Its first child is the 現場管理費計 classification, and that
 * node's own first child is the 純工事費 item, which the property of that name returns by position.
 * The subtree can be built fresh, read from XML or written back to XML, with 積上分 and its saved
 * copy org積上分 stored beside the children. 工種比率 compares two price columns over the classifications
 * under 現場管理費計.
 */
using System.Xml;
using Sogo.Tools;
using System;

namespace Zalvozo.Data
{
	/// <summary>
	/// 現場管理費
	/// </summary>
	public class FieldUpkeep : EsconNode
	{
		/// <summary>
		/// 積上分
		/// </summary>
		public double 積上分;
		/// <summary>
		/// 積上分(原本)
		/// </summary>
		public double org積上分;

		public FieldUpkeep(ZalvozoData ed)
			: base(EsconCalssType.Assortment)
		{
			//分類
			Assortment node;

			node = new Assortment(ed, "現場管理費計");
			this.AppendChild(node);
			EsconNode on;
			// This item must stay first under 現場管理費計, because 純工事費 reads Child[0].Child[0].
			on = node.AppendChild(new Others("純工事費"));
			on.規格 = "この項目は金額に直接含まれません。";
		}
		public FieldUpkeep(XmlNode xmlNode, string version)
			: base(EsconCalssType.Assortment)
		{
			this.積上分 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "積上分");
			this.org積上分 = Sogo.Tools.Xml.GetValueDouble(xmlNode, "org積上分");
			//子供を探索していく
			foreach (XmlNode child in xmlNode.ChildNodes)
			{
				// Children are rebuilt in file order, and elements with other names are ignored.
				if (child.Name == "分類")
				{
					this.AppendChild(new Assortment(child , version));
				}
				else if (child.Name == "明細")
				{
					// The kind of 明細 is read from its first attribute, whatever that attribute is
					// named. Values other than the three listed add no child.
					if (child.Attributes[0].Value == "基本単価")
					{
						this.AppendChild(new PriceBase(child , version));
					}
					else if (child.Attributes[0].Value == "施工単価")
					{
						this.AppendChild(new PriceExecution(child, version));
					}
					else if (child.Attributes[0].Value == "重機")
					{
						this.AppendChild(new PriceHeavy(child, version));
					}
				}
			}
		}
		/// <summary>
		/// XMLノードを構築
		/// </summary>
		public override System.Xml.XmlNode CreateXMLNode(ZalvozoData ed)
		{
			//ノード作成
			System.Xml.XmlElement node = ed.CreateElement("現場管理費");
			//プロパティ
			node.AppendChild(ed.CreateElement("積上分", System.Convert.ToString(this.積上分)));
			node.AppendChild(ed.CreateElement("org積上分", System.Convert.ToString(this.org積上分)));
			//子供を探索していく
			foreach (EsconNode child in this.Child)
			{
				// Children are written in tree order, as the 分類 and 明細 elements that the XML
				// constructor reads back.
				node.AppendChild(child.CreateXMLNode(ed));
			}
			return node;
		}
		/// <summary>
		/// フェイルセーフ用にオリジンを作る。
		/// </summary>
		public new void CreateOrg()
		{
			// This method hides the base one instead of overriding it, so org積上分 is copied only
			// when it is called through a FieldUpkeep reference.
			base.CreateOrg();
			this.org積上分 = this.積上分;
		}
		/// <summary>
		/// 複製を返す
		/// </summary>
		/// <returns>複製</returns>
		public override EsconNode Clone()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#region プロパティ
		/// <summary>
		/// 純工事費
		/// </summary>
		/// <remarks>Others型かつ丸めを行わない項目を返す(現場管理費計、純工事費)</remarks>
		public EsconNode 純工事費
		{
			get
			{
				return this.Child[0].Child[0];
			}
		}
		/// <summary>
		/// 工種比率
		/// </summary>
		/// <remarks>現場管理費計の下の分類について、合意単価の計を原本単価の計で割った値を返す。</remarks>
		public double 工種比率
		{
			get
			{
				double 単価合計 = 0.0;
				double 基本単価計 = 0.0;
				foreach (EsconNode en in this.Child[0].Child)
				{
					// Only classification children count, so the 純工事費 Others item is skipped. For
					// example, [2] prices of 110 and 88 over [1] prices of 100 and 100 give 198 /
					// 200 = 0.99.
					if (en.ClassType == EsconCalssType.Assortment)
					{
						単価合計 += en.PriceData[2].単価;
						基本単価計 += en.PriceData[1].単価;
					}
				}
				// A zero denominator, including the case of no classifications, returns 0 instead
				// of dividing.
				if (基本単価計 == 0.0) return 0.0;
				return 単価合計 / 基本単価計;
			}
		}
		#endregion
	}
}
