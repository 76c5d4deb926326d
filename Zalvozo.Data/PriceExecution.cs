using System;
using System.Xml;

namespace Zalvozo.Data
{
	/// <summary>
	/// 施工単価。基本単価と同じ4つのコード(大分類・中分類・小分類・連番)を持ち、内訳(基本単価・施工単価・重機)を子に持つ。
	/// Lists and checks cast it to PriceBase for the codes, so it derives from PriceBase.
	/// </summary>
	public class PriceExecution : PriceBase
	{
		public PriceExecution () : base ()
		{
			this.ClassType = EsconCalssType.PriceExecution;
		}

		/// <summary>
		/// The base constructors read the codes, the price fields and the child items; the type
		/// is set again afterwards, as PriceBase sets its own.
		/// </summary>
		public PriceExecution (XmlNode xmlNode, string version) : base (xmlNode, version)
		{
			this.ClassType = EsconCalssType.PriceExecution;
		}

		public override XmlNode CreateXMLNode (ZalvozoData ed)
		{
			// TYPE must stay the first attribute: the loaders pick the class by it.
			XmlElement xmlElement = ed.CreateElement ("明細");
			xmlElement.Attributes.Append (ed.CreateAttribute ("TYPE", "施工単価"));
			this.SetBasePriceData (ed, xmlElement);
			this.SetXMLNode (ed, xmlElement);
			foreach (EsconNode child in this.Child) {
				xmlElement.AppendChild (child.CreateXMLNode (ed));
			}
			return xmlElement;
		}

		public override EsconNode Clone ()
		{
			PriceExecution priceExecution = new PriceExecution ();
			priceExecution.Copy (this);
			foreach (EsconNode child in this.Child) {
				priceExecution.AppendChild (child.Clone ());
			}
			return priceExecution;
		}

		/// <summary>
		/// 作業区分を変更(施工単価自身は労務区分を持たないので内訳へ降りる)
		/// </summary>
		public override void SetWorkType (int newWorkType)
		{
			foreach (EsconNode n in this.Child) {
				if (n.ClassType == EsconCalssType.PriceBase) {
					((PriceBase)n).SetWorkType (newWorkType);
				} else if (n.ClassType == EsconCalssType.Assortment ||
						   n.ClassType == EsconCalssType.PriceExecution) {
					n.SetWorkType (newWorkType);
				}
			}
		}

		/// <summary>
		/// 同じ施工単価の修正内容を反映する。名称・規格・単位・摘要・単価と内訳をそっくり写す。
		/// The breakdown is replaced by copies of src's, so src must not be this item itself.
		/// </summary>
		public void CoreCopy (PriceExecution src)
		{
			this.名称 = src.名称;
			this.規格 = src.規格;
			this.単位 = src.単位;
			this.単位コード = src.単位コード;
			for (int i = 0; i < src.摘要.Length; ++i) {
				this.摘要[i] = src.摘要[i];
			}
			this.割戻 = src.割戻;
			this.単価 = src.単価;
			this.合計 = src.合計;
			this.雑費集計 = src.雑費集計;
			this.丸め区分 = src.丸め区分;
			this.丸め位置 = src.丸め位置;
			this.UserCost = src.UserCost;

			this.Child.Clear ();
			foreach (EsconNode child in src.Child) {
				this.AppendChild (child.Clone ());
			}
		}
	}
}
