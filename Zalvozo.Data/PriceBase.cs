/*
 * Holds one priced item identified by the four code strings 大分類, 中分類, 小分類 and 連番, plus
 * per-labour-class arrays of unit prices and amounts sized from Constant.LaborName.Count.
 * Instances are built empty, from an XML 明細 element, or from two OleDb readers, where UpdatePrice
 * fills the arrays and picks 単価, 合計 and 金額 for the current 労務区分. CreateXMLNode writes the same
 * element names the XML constructor reads. The Copy and CoreCopy variants move values between
 * items, and EqualCode, CompCode and IsParent compare or relate items by code.
 */
using System;
using System.Xml;
using System.Data.OleDb;
using Sogo.Tools;

namespace Zalvozo.Data
{
	public class PriceBase : EsconNode
	{
		/// <summary>
		/// Together with the next three fields this forms the item code used by EqualCode,
		/// CompCode, Code and the EsconNodeList searches.
		/// </summary>
		public string 大分類;
		public string 中分類;
		public string 小分類;
		public string 連番;
		public string JACIC;
		/// <summary>
		/// Both arrays are indexed by labour class minus one, so 労務区分 1 reads element 0.
		/// </summary>
		public double[] 労務単価;
		public double[] 労務金額;
		public int 雑費集計;
		public int 丸め区分;
		public int 丸め位置;

		public PriceBase () : base (EsconCalssType.PriceBase)
		{
			this.労務単価 = new double[Constant.LaborName.Count];
			this.労務金額 = new double[Constant.LaborName.Count];
		}

		public PriceBase (string name, string kikaku) : this ()
		{
			this.名称 = name;
			this.規格 = kikaku;
		}

		public PriceBase (string name, string kikaku, string 大,
						  string 中, string 小, string 連) : this (name, kikaku)
		{
			this.大分類 = 大;
			this.中分類 = 中;
			this.小分類 = 小;
			this.連番 = 連;
		}

		public PriceBase (XmlNode xmlNode, string version)
			: base (xmlNode, version, EsconCalssType.PriceBase)
		{
			this.労務単価 = new double[Constant.LaborName.Count];
			this.労務金額 = new double[Constant.LaborName.Count];
			this.ClassType = EsconCalssType.PriceBase;

			this.大分類 = Xml.GetValueString (xmlNode, "大分類");
			this.中分類 = Xml.GetValueString (xmlNode, "中分類");
			this.小分類 = Xml.GetValueString (xmlNode, "小分類");
			this.連番 = Xml.GetValueString (xmlNode, "連番");
			this.JACIC = Xml.GetValueString (xmlNode, "JACICコード");

			// Elements are named by index, as in 労務単価0 and 労務単価1, matching the names
			// SetBasePriceData writes.
			for (int i = 0; i < this.労務単価.Length; i++) {
				this.労務単価[i] = Xml.GetValueDouble (xmlNode,
													   "労務単価" + Convert.ToString (i));
			}
			for (int i = 0; i < this.労務金額.Length; i++) {
				this.労務金額[i] = Xml.GetValueDouble (xmlNode,
													   "労務金額" + Convert.ToString (i));
			}
			this.雑費集計 = Xml.GetValueInt (xmlNode, "雑費集計");
			this.丸め区分 = Xml.GetValueInt (xmlNode, "丸め区分");
			this.丸め位置 = Xml.GetValueInt (xmlNode, "丸め位置");
		}

		/// <summary>
		/// priceReader must already be positioned on the row to read, because no Read is called on
		/// it; priceDetailsReader is read to its end by UpdatePrice.
		/// </summary>
		public PriceBase (OleDbDataReader priceReader, OleDbDataReader priceDetailsReader,
						  string priceType,
						  int T_NO1, int roumu, string large, string middle, string little,
						  e設計区分 設計区分) :
			base (EsconCalssType.PriceBase)
		{
			this.労務単価 = new double[Constant.LaborName.Count];
			this.労務金額 = new double[Constant.LaborName.Count];
			this.ClassType = EsconCalssType.PriceBase;

			this.単価区分 = (e単価区分)Convert.ToInt32 (
				priceReader["単価区分"].ToString ().Trim ());
			this.労務区分 = roumu;
			this.大分類 = large;
			this.中分類 = middle;
			this.小分類 = little;

			this.連番 = priceReader["連番"].ToString ().Trim ();
			this.UpdatePriceName (priceReader);
			this.単位 = priceReader["単位名称"].ToString ().Trim ();
			this.単位コード = priceReader["単位コード"].ToString ().Trim ();

			this.割戻 = Convert.ToDouble (priceReader["数量"].ToString ().Trim ());
			this.数量 = 0;

			if (設計区分 == e設計区分.変更) {
				this.変更追加 = true;
			} else {
				this.変更追加 = false;
			}

			// Runs after 単価区分 and 労務区分 are set, because UpdatePrice uses 単価区分 to decide which
			// array slot becomes 単価.
			this.UpdatePrice (priceDetailsReader, roumu, T_NO1);

			// Each character of the flag text sets the next bit, lowest first, when it is '1', and
			// any other character skips that bit, so "101" gives 1 | 4 = 5.
			string flags = priceReader["雑費集計"].ToString ().Trim ();
			this.雑費集計 = 0;
			int bit = 1;
			foreach (char c in flags) {
				if (c == '1')
					this.雑費集計 |= bit;
				bit <<= 1;
			}

			// A non-numeric or empty value leaves the field at its default of 0.
			if (SMath.IsNumeric (priceReader["丸め区分"].ToString ())) {
				this.丸め区分 = Convert.ToInt32 (priceReader["丸め区分"].ToString ().Trim ());
			}
			if (SMath.IsNumeric (priceReader["丸め位置"].ToString ())) {
				this.丸め位置 = Convert.ToInt32 (priceReader["丸め位置"].ToString ().Trim ());
			}

			// For 上位有効 rounding the position becomes a power of ten, e.g. 3 gives 100; a
			// position of 0 gives 0 after the int cast of 0.1.
			if (this.丸め区分 == (int)e丸め.上位有効) {
				this.丸め位置 = (int)Math.Pow (10, this.丸め位置 - 1);
			}
		}

		/// <summary>
		/// Only the first matching row is read; when no row matches, Comment stays an empty string.
		/// </summary>
		public void GetComment (OleDbConnection cn)
		{
			OleDbDataReaderEx oleDbDataReaderEx = new OleDbDataReaderEx (
				"SELECT コメント FROM MST_施工拡張 WHERE " + DBData.CreateWhere (
					this.大分類, 中分類, 小分類, 連番), cn);
			this.Comment = "";
			while (oleDbDataReaderEx.Read ()) {
				this.Comment = oleDbDataReaderEx["コメント"];
				break;
			}
			oleDbDataReaderEx.Close ();
		}

		public bool UpdatePriceName (OleDbDataReader priceReader)
		{
			this.名称 = priceReader["単価名称"].ToString ().Trim ();
			this.規格 = priceReader["規格名称"].ToString ().Trim ();
			this.摘要[0] = priceReader["摘要1"].ToString ().Trim ();
			this.摘要[1] = priceReader["摘要2"].ToString ().Trim ();
			return true;
		}

		/// <summary>
		/// Keeps the old arrays, clears them, and fills them from every detail row, then restores
		/// any slot still at 0, so a row cannot zero out an earlier price. The last row's T_NO1
		/// becomes 単価番号. Returns false when the chosen 単価 is 0, and otherwise reports whether any
		/// row was read.
		/// </summary>
		public bool UpdatePrice (OleDbDataReader priceDetailsReader, int roumu, int T_NO1)
		{
			double[] 前労務単価 = new double[this.労務単価.Length];
			double[] 前労務金額 = new double[this.労務金額.Length];
			for (int index = 0; index < this.労務単価.Length; ++index) {
				前労務単価[index] = this.労務単価[index];
				前労務金額[index] = this.労務金額[index];
				this.労務単価[index] = 0.0;
				this.労務金額[index] = 0.0;
			}
			this.単価番号 = T_NO1;
			bool hasRows = false;
			while (priceDetailsReader.Read ()) {
				this.単価番号 = Convert.ToInt32 (priceDetailsReader["T_NO1"].ToString ());
				// T_NO2 is 1-based. A slot at or past the array length is skipped, but that row
				// still sets hasRows.
				int classIndex = Convert.ToInt32 (priceDetailsReader["T_NO2"].ToString ().Trim ()) - 1;
				if (classIndex < this.労務単価.Length) {
					string priceText = priceDetailsReader["単価"].ToString ().Trim ();
					if (SMath.IsNumeric (priceText)) {
						this.労務単価[classIndex] = Convert.ToDouble (priceText);
					}
					// A non-numeric amount falls back to the unit price just stored for that slot.
					string amountText = priceDetailsReader["金額"].ToString ().Trim ();
					if (SMath.IsNumeric (amountText)) {
						this.労務金額[classIndex] = Convert.ToDouble (amountText);
					} else {
						this.労務金額[classIndex] = this.労務単価[classIndex];
					}
				}
				hasRows = true;
			}
			for (int index = 0; index < this.労務単価.Length; ++index) {
				if (this.労務単価[index] == 0.0) {
					this.労務単価[index] = 前労務単価[index];
				}
				if (this.労務金額[index] == 0.0) {
					this.労務金額[index] = 前労務金額[index];
				}
			}
			// For 労務 items, roumu selects the slot: roumu 2 with 労務単価 [1000, 1500, …] sets 単価, 合計
			// and 金額 to 1500, and a roumu past the array end gives 0. Other items always use slot
			// 0.
			if (this.単価区分 == e単価区分.労務) {
				if (roumu <= this.労務単価.Length) {
					this.単価 = this.労務単価[roumu - 1];
					this.合計 = this.労務単価[roumu - 1];
					this.金額 = this.労務単価[roumu - 1];
				} else {
					this.単価 = 0.0;
					this.合計 = 0.0;
					this.金額 = 0.0;
				}
			} else {
				this.単価 = this.労務単価[0];
				this.合計 = this.労務単価[0];
				this.金額 = this.労務単価[0];
			}
			if (this.単価 == 0.0) {
				return false;
			}
			return hasRows;
		}

		public override XmlNode CreateXMLNode (ZalvozoData ed)
		{
			// The code and rounding children are appended before whatever SetXMLNode adds for the
			// base fields.
			XmlElement xmlElement = ed.CreateElement ("明細");
			xmlElement.Attributes.Append (ed.CreateAttribute ("TYPE", "基本単価"));
			this.SetBasePriceData (ed, xmlElement);
			this.SetXMLNode (ed, xmlElement);
			return xmlElement;
		}

		protected void SetBasePriceData (ZalvozoData ed, XmlElement xmlElement)
		{
			xmlElement.AppendChild (ed.CreateElement ("大分類", this.大分類));
			xmlElement.AppendChild (ed.CreateElement ("中分類", this.中分類));
			xmlElement.AppendChild (ed.CreateElement ("小分類", this.小分類));
			xmlElement.AppendChild (ed.CreateElement ("連番", this.連番));
			xmlElement.AppendChild (ed.CreateElement ("JACICコード", this.JACIC));

			// Only an exact PriceBase of 労務 type writes every labour slot; other items, including
			// PriceExecution, write slot 0 alone.
			if (this.ClassType == EsconCalssType.PriceBase && this.単価区分 == e単価区分.労務) {
				for (int i = 0; i < this.労務単価.Length; ++i) {
					xmlElement.AppendChild (ed.CreateElement ("労務単価" + Convert.ToString (i),
															  Convert.ToString (this.労務単価[i]
					)));
				}
				for (int i = 0; i < this.労務金額.Length; ++i) {
					xmlElement.AppendChild (ed.CreateElement ("労務金額" + Convert.ToString (i),
															  Convert.ToString (this.労務金額[i]
					)));
				}
			} else if (this.労務単価.Length > 0) {
				xmlElement.AppendChild (ed.CreateElement ("労務単価" + Convert.ToString (0),
														  Convert.ToString (this.労務単価[0]
				)));
				xmlElement.AppendChild (ed.CreateElement ("労務金額" + Convert.ToString (0),
														  Convert.ToString (this.労務金額[0]
				)));
			} else {
				xmlElement.AppendChild (ed.CreateElement ("労務単価" + Convert.ToString (0),
														  Convert.ToString (0)));
				xmlElement.AppendChild (ed.CreateElement ("労務金額" + Convert.ToString (0),
														  Convert.ToString (0)));
			}

			xmlElement.AppendChild (ed.CreateElement ("雑費集計", Convert.ToString (this.雑費集計)));
			xmlElement.AppendChild (ed.CreateElement ("丸め区分", Convert.ToString (this.丸め区分)));
			xmlElement.AppendChild (ed.CreateElement ("丸め位置", Convert.ToString (this.丸め位置)));
		}

		/// <summary>
		/// The copy comes from the parameterless constructor, so its arrays exist before Copy fills
		/// them element by element.
		/// </summary>
		public override EsconNode Clone ()
		{
			PriceBase priceBase = new PriceBase ();
			priceBase.Copy (this);
			return priceBase;
		}

		public void Copy (PriceBase src)
		{
			base.Copy (src);
			this.CopyCode (src);
			this.JACIC = src.JACIC;
			for (int i = 0; i < src.労務単価.Length; ++i) {
				this.労務単価[i] = src.労務単価[i];
			}
			for (int i = 0; i < src.労務金額.Length; ++i) {
				this.労務金額[i] = src.労務金額[i];
			}
			this.雑費集計 = src.雑費集計;
			this.丸め区分 = src.丸め区分;
			this.丸め位置 = src.丸め位置;
			this.単位 = src.単位;
		}

		/// <summary>
		/// Only 労務 items react. newWorkType is 1-based, so 3 selects 労務単価[2]; other items keep
		/// their 労務区分 and 単価.
		/// </summary>
		public override void SetWorkType (int newWorkType)
		{
			if (this.単価区分 == e単価区分.労務) {
				this.労務区分 = newWorkType;
				this.単価 = this.労務単価[newWorkType - 1];
			}
		}

		/// <summary>
		/// Name, spec, unit, 摘要, rounding and UserCost are always copied. 合計, 割戻, 単価 and the labour
		/// arrays are copied only when both items have the same 単価番号, so prices with another 単価番号
		/// are not mixed in.
		/// </summary>
		public void CoreCopy (PriceBase src)
		{
			this.名称 = src.名称;
			this.規格 = src.規格;
			if (this.単価番号 == src.単価番号) {
				this.合計 = src.合計;
				this.割戻 = src.割戻;
				this.単価 = src.単価;
			}
			this.単位 = src.単位;
			this.単位コード = src.単位コード;
			for (int i = 0; i < src.摘要.Length; ++i) {
				this.摘要[i] = src.摘要[i];
			}
			if (this.単価番号 == src.単価番号) {
				for (int i = 0; i < src.労務単価.Length; ++i) {
					this.労務単価[i] = src.労務単価[i];
				}
				for (int i = 0; i < src.労務金額.Length; ++i) {
					this.労務金額[i] = src.労務金額[i];
				}
			}

			this.雑費集計 = src.雑費集計;
			this.丸め区分 = src.丸め区分;
			this.丸め位置 = src.丸め位置;
			this.UserCost = src.UserCost;
		}

		public void CoreCopy2 (PriceBase src)
		{
			this.名称 = src.名称;
			this.規格 = src.規格;
			this.割戻 = src.割戻;
			this.単価 = src.単価;
			this.単位 = src.単位;
			for (int i = 0; i < src.摘要.Length; ++i) {
				this.摘要[i] = src.摘要[i];
			}
			for (int i = 0; i < src.労務単価.Length; ++i) {
				this.労務単価[i] = src.労務単価[i];
			}
			for (int i = 0; i < src.労務金額.Length; ++i) {
				this.労務金額[i] = src.労務金額[i];
			}
			// A 労務区分 past the array end resets to 1 before the lookup, so 7 with five slots
			// becomes 1. The 単価 copied above is then replaced by that slot, and 合計 is taken from
			// 労務金額.
			if (this.労務区分 > this.労務単価.Length) {
				this.労務区分 = 1;
			}
			this.単価 = this.労務単価[this.労務区分 - 1];
			this.合計 = this.労務金額[this.労務区分 - 1];
			this.雑費集計 = src.雑費集計;
			this.丸め区分 = src.丸め区分;
			this.丸め位置 = src.丸め位置;
			this.UserCost = src.UserCost;
		}

		/// <summary>
		/// When 単価番号 is equal, 単価 and UserCost transfer only if 労務区分 also matches, and only the one
		/// slot named by the 1-based _労務区分 is copied. For non-労務 items UserCost is copied whatever
		/// the 労務区分.
		/// </summary>
		public void CoreCopy3 (PriceBase src, int _労務区分)
		{
			this.名称 = src.名称;
			this.規格 = src.規格;
			if (this.単価番号 == src.単価番号) {
				this.割戻 = src.割戻;
			}
			this.単位 = src.単位;
			for (int i = 0; i < src.摘要.Length; ++i) {
				this.摘要[i] = src.摘要[i];
			}
			if (this.単価番号 == src.単価番号) {
				if (this.労務区分 == src.労務区分) {
					this.単価 = src.単価;
					this.UserCost = src.UserCost;
				}
				if (_労務区分 <= src.労務単価.Length) {
					this.労務単価[_労務区分 - 1] = src.労務単価[_労務区分 - 1];
					this.労務金額[_労務区分 - 1] = src.労務金額[_労務区分 - 1];
				}
				if (this.単価区分 != e単価区分.労務) {
					this.UserCost = src.UserCost;
				}
			}
			this.雑費集計 = src.雑費集計;
			this.丸め区分 = src.丸め区分;
			this.丸め位置 = src.丸め位置;
		}

		public void CopyCode (PriceBase src)
		{
			this.大分類 = src.大分類;
			this.中分類 = src.中分類;
			this.小分類 = src.小分類;
			this.連番 = src.連番;
		}

		public bool EqualCode (PriceBase priceBase)
		{
			if (priceBase.大分類 != this.大分類) {
				return false;
			}
			if (priceBase.中分類 != this.中分類) {
				return false;
			}
			if (priceBase.小分類 != this.小分類) {
				return false;
			}
			if (priceBase.連番 != this.連番) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares pb against this, so the result is positive when pb sorts after this item. Ties
		/// on all four codes are broken by 単価番号 and then 労務区分, giving ±1. The string steps use
		/// culture-aware CompareTo.
		/// </summary>
		public int CompCode (PriceBase pb)
		{
			int num = pb.大分類.CompareTo (this.大分類);
			if (num == 0) {
				num = pb.中分類.CompareTo (this.中分類);
				if (num == 0) {
					num = pb.小分類.CompareTo (this.小分類);
					if (num == 0) {
						num = pb.連番.CompareTo (this.連番);
						if (num == 0) {
							if (pb.単価番号 == this.単価番号) {
								if (pb.労務区分 != this.労務区分) {
									if (pb.労務区分 > this.労務区分) {
										num = 1;
									} else {
										num = -1;
									}
								}
							} else if (pb.単価番号 > this.単価番号) {
								num = 1;
							} else {
								num = -1;
							}
						}
					}
				}
			}
			return num;
		}

		public bool IsParent (string large, string middle, string little, string consecutive)
		{
			// Walks up through consecutive PriceExecution ancestors only; the first ancestor of
			// any other type ends the search with false.
			for (EsconNode esconNode = this.Parent; esconNode != null &&
			     esconNode.ClassType == EsconCalssType.PriceExecution;
				  esconNode = esconNode.Parent) {
				PriceExecution parent = (PriceExecution)esconNode;
				if (!(parent.大分類 != large) && !(parent.中分類 != middle) &&
					!(parent.小分類 != little) && !(parent.連番 != consecutive)) {
					return true;
				}
			}
			return false;
		}

		public bool IsXD ()
		{
			if (this.大分類 == "XD" && this.Parent.ClassType == EsconCalssType.PriceExecution &&
				((PriceExecution)this.Parent).大分類 == "KZ") {
				return true;
			}
			return false;
		}

		public bool IsParent (PriceBase pb)
		{
			return this.IsParent (pb.大分類, pb.中分類, pb.小分類, pb.連番);
		}

		/// <summary>
		/// Joins the four codes with no separator, so "01", "02", "03" and "004" give "010203004",
		/// and different splits can produce the same text. CodeA adds hyphens and gives
		/// "01-02-03-004".
		/// </summary>
		public string Code {
			get {
				return this.大分類 + this.中分類 + this.小分類 + this.連番;
			}
		}

		public string CodeA {
			get {
				return this.大分類 + "-" + this.中分類 + "-" + this.小分類 + "-" + this.連番;
			}
		}

		public override string ToString ()
		{
			return this.CodeA + " " + this.名称;
		}
	}
}
