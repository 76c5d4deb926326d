/*
 * Searches a list of EsconNode items, mostly by the four code strings 大分類, 中分類, 小分類 and 連番 of
 * nodes whose ClassType is PriceBase or PriceExecution. Each search scans from the start and
 * returns the first hit, or null, false or -1 when nothing matches. The PriceBase overloads unpack
 * the node's code fields and pass them to the string versions.
 */
using System;
using System.Collections.Generic;

namespace Zalvozo.Data
{
	public class EsconNodeList : List<EsconNode>
	{
		/// <summary>
		/// Matches 名称 with string ==, so the comparison is ordinal and case-sensitive, and a null
		/// findName matches a node whose 名称 is null.
		/// </summary>
		public EsconNode Find (string findName)
		{
			foreach (EsconNode esconNode in this) {
				if (esconNode.名称 == findName) {
					return esconNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike FindPriceBase, PriceExecution nodes also count here; each candidate is cast to
		/// PriceBase and compared with EqualCode on the four code fields only.
		/// </summary>
		public bool Find (PriceBase pb)
		{
			foreach (EsconNode esconNode in this) {
				if (esconNode.ClassType == EsconCalssType.PriceBase ||
					esconNode.ClassType == EsconCalssType.PriceExecution) {
					if (pb.EqualCode ((PriceBase)esconNode)) {
						return true;
					}
				}
			}
			return false;
		}

		public bool FindPriceBase (PriceBase pb)
		{
			foreach (EsconNode esconNode in this) {
				if (esconNode.ClassType == EsconCalssType.PriceBase &&
					pb.EqualCode ((PriceBase)esconNode)) {
					return true;
				}
			}
			return false;
		}

		public int FindIndex (PriceBase pb)
		{
			return this.FindIndex (pb.大分類, pb.中分類, pb.小分類, pb.連番);
		}

		public int FindIndex (PriceBase pb, double price)
		{
			return this.FindIndex (pb.大分類, pb.中分類, pb.小分類, pb.連番, price);
		}

		/// <summary>
		/// Looks the node up with the == operator rather than by code, so two distinct nodes that
		/// share a code are not confused.
		/// </summary>
		public int FindIndexB (EsconNode en)
		{
			for (int i = 0; i < this.Count; i++) {
				if (base[i] == en) {
					return i;
				}
			}
			return -1;
		}

		public int FindIndex (string large, string middle, string little, string consecutive)
		{
			int i = 0;
			while (i < this.Count) {
				EsconNode esconNode = base[i];
				if (esconNode.ClassType == EsconCalssType.PriceBase ||
					esconNode.ClassType == EsconCalssType.PriceExecution) {
					PriceBase pb = (PriceBase)esconNode;
					if (!(pb.大分類 != large) && !(pb.中分類 != middle) &&
						!(pb.小分類 != little) && !(pb.連番 != consecutive)) {
						return i;
					}
				}
				i++;
			}
			return -1;
		}

		/// <summary>
		/// The price must equal 単価 exactly as a double, so 1200.0 does not match a stored
		/// 1199.9999.
		/// </summary>
		public int FindIndex (string large, string middle,
							  string little, string consecutive, double price)
		{
			int i = 0;
			while (i < this.Count) {
				EsconNode esconNode = base[i];
				if (esconNode.ClassType == EsconCalssType.PriceBase ||
					esconNode.ClassType == EsconCalssType.PriceExecution) {
					PriceBase pb = (PriceBase)esconNode;
					if (!(pb.大分類 != large) && !(pb.中分類 != middle) &&
						!(pb.小分類 != little) && !(pb.連番 != consecutive) && pb.単価 == price) {
						return i;
					}
				}
				i++;
			}
			return -1;
		}

		public EsconNode FindNode (PriceBase pb)
		{
			return this.FindNode (pb.大分類, pb.中分類, pb.小分類, pb.連番);
		}

		/// <summary>
		/// Each flag widens the match: with both false only the four code fields count, with 単価番号
		/// true the 単価番号 values must also be equal, and likewise for 労務区分.
		/// </summary>
		public EsconNode FindNode (PriceBase pb, bool 単価番号, bool 労務区分)
		{
			foreach (EsconNode esconNode in this) {
				if (esconNode.ClassType == EsconCalssType.PriceBase ||
					esconNode.ClassType == EsconCalssType.PriceExecution) {
					PriceBase priceBase = (PriceBase)esconNode;
					if (!(pb.大分類 != priceBase.大分類) && !(pb.中分類 != priceBase.中分類) &&
						!(pb.小分類 != priceBase.小分類) && !(pb.連番 != priceBase.連番)
						&& (!単価番号 || pb.単価番号 == priceBase.単価番号)
						&& (!労務区分 || pb.労務区分 == priceBase.労務区分)) {
						return esconNode;
					}
				}
			}
			return null;
		}

		public EsconNode FindNode (string large, string middle, string little, string consecutive)
		{
			foreach (EsconNode esconNode in this) {
				if (esconNode.ClassType == EsconCalssType.PriceBase ||
					esconNode.ClassType == EsconCalssType.PriceExecution) {
					PriceBase priceBase = (PriceBase)esconNode;
					if (!(priceBase.大分類 != large) && !(priceBase.中分類 != middle) &&
						!(priceBase.小分類 != little) && !(priceBase.連番 != consecutive)) {
						return esconNode;
					}
				}
			}
			return null;
		}
	}
}
