/*
 * Prices a construction estimate held as a ZalvozoData tree of EsconNode items. The recursive
 * Price sums each node's children into its 合計 and 単価, and CalcRatio adds the rate-table lines on
 * top of those sums. doCalc runs the stages in a fixed sequence: direct works, 共通仮設, 現場管理, 工場製作
 * and 一般管理, followed by the construction-price adjustment and the work volumes. The stages pass
 * results through static fields (直接工事費, w工事原価, the three 積上控除分 values, PriceMode, 分類数量入力, 雑費計算),
 * so each must be written before the next stage reads it. Many stages reprice the same tree
 * several times with different rate-target filters, and each pass overwrites the top node's 合計, so
 * its result is read before the next pass starts. The Adjustment, ReplaceOutside and
 * SetPriceTypeCost families only walk a tree and copy edited values onto matching items, and
 * PriceOutside fills the per-category outside prices used in 実行予算 mode.
 */
namespace Zalvozo.Data
{
	using System;
	using System.Collections.Generic;
	using Sogo.Tools;

	/// <summary>
	/// Every member is static, so fields keep their values between calls. Each doCalc overload and
	/// doCalcCivil raises CalcFlag while it works and lowers it just before returning true. Other
	/// code can test the flag to tell whether a recalculation is in progress.
	/// </summary>
	public static class Calc
	{
		#region Constant

		/// <summary>
		/// Sentinel meaning "no user-entered rate". Rate-item loops compare against it to decide
		/// between the table rate and the supplied value, so it must stay outside any real
		/// percentage range.
		/// </summary>
		private const double USER_RATIO_NON = -99999;
		/// <summary>
		/// Upper limit for the combined disposal cost counted in rate bases. Price処分費 caps the
		/// total at this value.
		/// </summary>
		private const double MAX_処分費 = 30000000;
		#endregion

		#region Event
		/// <summary>
		/// Backing delegate for CalcStart. doCalc and doCalcCivil invoke it with a null sender and
		/// null event arguments, just before clearing CalcFlag. Handlers must therefore not read
		/// either argument, and they still see CalcFlag as true while they run.
		/// </summary>
		private static CalcEventHandler myEvent;

		/// <summary>計算イベント</summary>
		public delegate void CalcEventHandler(object sender, CalcEventArgs e);
		#endregion

		#region Public Field

		/// <summary>現在計算中かどうか</summary>
		public static bool CalcFlag;

		/// <summary>
		/// Running totals of direct-item amounts by unit-price category. Auto-computed
		/// miscellaneous items and rounding-adjustment items take a percentage of these bases.
		/// </summary>
		private struct MiscellaneousTotal
		{
			/// <summary>
			/// CalcPriceBase adds each ordinary item's rounded amount to the field for its 単価区分: 資材
			/// here, and 労務, 油脂類, 機械損料, 機械運転 and 市場単価 in the fields below. Items of any other
			/// category feed none of these bases.
			/// </summary>
			public double 資材;
			public double 労務;
			public double 油脂;
			public double 損料;
			/// <summary>
			/// Besides 機械運転 base items, PriceExecution also adds the amount of every execution item
			/// whose 大分類 is "KW" to this field.
			/// </summary>
			public double 運転;
			public double 市場;

			/// <summary>
			/// A struct cannot have a parameterless constructor, so callers pass 0 to start every
			/// base at zero.
			/// </summary>
			public MiscellaneousTotal(double def)
			{
				this.資材 = def;
				this.労務 = def;
				this.油脂 = def;
				this.損料 = def;
				this.運転 = def;
				this.市場 = def;
			}
		}

		/// <summary>
		/// 単価計算の種類
		/// </summary>
		public enum ePriceMode
		{
			/// <summary>
			/// 通常
			/// </summary>
			通常,
			/// <summary>
			/// 実行予算
			/// </summary>
			実行予算
		}

		#endregion

		#region Private Field

		/// <summary>直接工事費</summary>
		private static double 直接工事費;

		/// <summary>工事原価</summary>
		private static double w工事原価;

		/// <summary>現場管理費積上分から、共通仮設の積み上げを差引く</summary>
		private static double 現場管理用共通仮設積上控除分;

		/// <summary>一般管理費積上分から、共通仮設の積み上げを差引く</summary>
		private static double 一般管理用共通仮設積上控除分;

		/// <summary>一般管理費積上分から、現場管理費の積み上げを差引く</summary>
		private static double 一般管理用現場管理積上控除分;

		/// <summary>分類計算方法</summary>
		private static e分類計算 分類数量入力;

		/// <summary>単価計算種類</summary>
		private static ePriceMode PriceMode;

		/// <summary>雑費計算するかどうか</summary>
		private static bool 雑費計算;

		#endregion

		#region Public Property


		/// <summary>
		/// 雑費計算するかどうかのセット
		/// </summary>
		public static bool _雑費計算
		{
			// Write-only switch. The doCalc overloads also overwrite this flag from the price
			// mode.
			set
			{
				雑費計算 = value;
			}
		}
		#endregion

		#region Script

		/// <summary>
		/// 掛け率部分の計算(イメージアップ経費及び環境対策費も含める)
		/// </summary>
		/// <param name="Node">率が含まれるNode</param>
		/// <param name="ed">単価データ</param>
		/// <param name="鏡">見積書表情報</param>
		/// <param name="appendPrice">追加金額</param>
		/// <param name="AppendRate">追加比率</param>
		/// <param name="reviseRate">補正率</param>
		/// <param name="reviseType">補正タイプ</param>
		/// <param name="補正">補正項目</param>
		/// <param name="ratioAssortment">率計算の対象(分類、共通仮設、現場管理、一般管理)</param>
		/// <param name="constRatio">定数掛け率(合算時のみ)</param>
		/// <param name="処分費">処分費</param>
		private static void CalcRatio(EsconNode Node, ZalvozoData ed, Cover 鏡, double appendPrice, double AppendRate, double reviseRate, CalcRes.eReviseType reviseType, List<Trial.RateItem> 補正, AssortmentType ratioAssortment, double constRatio, double 処分費,double 合意比率)
		{
			// Applies every Ratio child of Node, such as common temporary, site management and
			// general administration rate lines. It rounds each amount and adds it into Node.合計.
			// Node.合計 must already hold the itemised total before this runs, because the rate
			// amounts are added onto it.
			double RateNodePrice;
			// dTotal is P2, the amount the chosen rate is multiplied by. RateNodePrice is P1, the
			// amount compared against each table row's 範囲. Outside combined (合算) designs the two
			// are set equal, and the caps below also set both to the same value.
			double dTotal;
			// Stays USER_RATIO_NON unless a matching correction or the combined-design constRatio
			// supplies a rate. The inner CalcRatio only looks up the table rate while this still
			// holds the sentinel.
			double dUserRate;
			double dUserPrice;

			foreach (EsconNode n in Node.Child)
			{
				// Only Ratio children are priced here. Every other child type is left as it is,
				// and its amount is expected to be in Node.合計 already.
				if (n.ClassType == EsconCalssType.Ratio)
				{
					//イメージアップ経費率分
					if (n.名称 == "ｲﾒｰｼﾞｱｯﾌﾟ経費率分" && ed.鏡.イメージアップ計上 == eイメージアップ.非計上)
					{
						// A rate line switched off on the cover is blanked, including 規格. It then
						// adds nothing to Node.合計 and keeps no figures from a previous run.
						n.単価 = 0;
						n.金額 = 0;
						n.合計 = 0;
						n.数量 = 0;
						n.割戻 = 0;
						n.規格 = "";
					}
					//環境対策費
					else if (鏡.積算基準 == (int)e積算基準.新システム歩掛 && n.名称 == "環境対策費率分" && ed.鏡.環境対策費計上 == false)
					{
						// The same blanking for 環境対策費率分, but only under 新システム歩掛. Under any other
						// standard the line is priced in the else branch even when 環境対策費計上 is
						// false.
						n.単価 = 0;
						n.金額 = 0;
						n.合計 = 0;
						n.数量 = 0;
						n.割戻 = 0;
						n.規格 = "";
					}
					else
					{
						//基礎金額算出
						RateNodePrice = 0d;
						dTotal = 0d;

						// 純工事費 + 準備費
						// 環境対策費は別に計算する
						if (鏡.設計区分 != e設計区分.合算)
						{
							// The environmental cost base excludes disposal cost. Example:
							// appendPrice 1,200,000 with 処分費 200,000 gives a base of 1,000,000
							// plus the targets.
							if(鏡.積算基準 == (int)e積算基準.新システム歩掛 && n.名称 == "環境対策費率分")
								RateNodePrice = CalcRatioP((Ratio)n, Node, appendPrice - 処分費, ratioAssortment, "");
							else
								RateNodePrice = CalcRatioP((Ratio)n, Node, appendPrice, ratioAssortment, "");

							// For site management, supplied goods and free-loan or government-loan
							// equipment values from common temporary works are added to the base.
							// Which names count depends on the estimating standard.
							if (ratioAssortment == AssortmentType.FieldUpkeep)
							{
								foreach (EsconNode rate in ed.共通仮設.Child[0].Child)
								{
									// The four checks act as a name filter per 積算基準: a child is
									// added only if its name is in the list for the current
									// standard. For any standard value other than these four, no
									// check fires and every child of the common temporary summary
									// is added to the base.
									if (鏡.積算基準 == (int)e積算基準.A && rate.名称 != "支給品費" && rate.名称 != "無償貸付機械等評価額")
									{
										continue;
									}
									if (鏡.積算基準 == (int)e積算基準.B && rate.名称 != "支給品費" && rate.名称 != "官貸額")
									{
										continue;
									}
									if (鏡.積算基準 == (int)e積算基準.S && rate.名称 != "支給品費")
									{
										continue;
									}
									if (鏡.積算基準 == (int)e積算基準.新システム歩掛 && rate.名称 != "支給品費" && rate.名称 != "無償貸付機械等評価額")
									{
										continue;
									}
									RateNodePrice = RateNodePrice + rate.金額;
								}
							}

							// Outside combined designs, the range-lookup amount (P1) and the
							// calculation base (P2) are the same.
							dTotal = RateNodePrice;
						}
						else
						{
							// In a combined design, the table range is looked up with the parent's
							// total (P1), but the rate is applied to this node's own base (P2).
							RateNodePrice = RateNodePrice +
								CalcRatioP((Ratio)n, Node.Parent, appendPrice, ratioAssortment, "");
							dTotal = dTotal +
								CalcRatioP((Ratio)n, Node, appendPrice, ratioAssortment, "");
						}

						//補正するかどうか
						dUserRate = USER_RATIO_NON;
						// dUserPrice keeps the entered amount for price corrections. With
						// PriceFixed it later replaces the computed 金額, while the rate derived
						// from it stays in 数量 and 割戻 for display.
						dUserPrice = 0d;
						// A null list means no corrections are applied, and the table rate is
						// used.
						if (補正 != null)
						{
							foreach (Trial.RateItem ri in 補正)
							{
								//名称チェック
								if (n.名称 == ri.Name)
								{
									// For a ratio correction ri.Price is already a percentage and
									// is used as it is. Only the two price-correction types
									// convert it into a rate below.
									dUserRate = ri.Price;
									//金額補正の場合
									if (reviseType == CalcRes.eReviseType.Price ||
										reviseType == CalcRes.eReviseType.PriceFixed)
									{
										// Example: base 10,000,000 and entered amount 350,000 give
										// a rate of 350,000 / 100,000 = 3.50%, truncated to two
										// decimals. A zero base forces a rate of 0 instead of
										// dividing by zero.
										double dMakeRatio = RateNodePrice / 100;
										dUserPrice = dUserRate;
										if (dMakeRatio != 0)
										{
											dUserRate = SMath.ToRoundDown(dUserRate / dMakeRatio, 2);
										}
										else
										{
											dUserRate = 0;
										}
									}
									// Only the first correction with a matching name is used.
									break;
								}
							}
						}
						//合算の場合
						if (鏡.設計区分 == e設計区分.合算 && constRatio != USER_RATIO_NON)
						{
							// For combined designs, the three main rate lines take the rate
							// already found for the whole. Each work type then uses the same
							// percentage.
							if (n.名称 == "共通仮設費率分" || n.名称 == "現場管理費率分" || n.名称 == "一般管理費率分")
							{
								dUserRate = constRatio;
							}
						}
						// Under S this path is taken whether or not 環境対策費計上 is set. Under 新システム歩掛
						// it is taken only when 環境対策費計上 is true, and other standards fall through
						// to the generic branches.
						if (n.名称 == "環境対策費率分" &&
							(鏡.積算基準 == (int)e積算基準.S || (鏡.積算基準 == (int)e積算基準.新システム歩掛 && ed.鏡.環境対策費計上 == true)))
						{
							// The environmental cost base is capped at 350,000,000. The urban
							// region adds 0.5 points to the rate.
							if (RateNodePrice > 350000000)
							{
								// Example: a base of 420,000,000 is cut to 350,000,000, and the
								// amount is computed as if the base were exactly the cap, for both
								// the range lookup and the multiplication.
								RateNodePrice = 350000000;
								dTotal = 350000000;
							}
							if (鏡.地域補正 == e地域補正.市街地)
							{
								// The 0.5 travels as appendRate, so it is added to the table rate
								// before reviseRate multiplies it. The caller's AppendRate is not
								// used on this path.
								CalcRatio((Ratio)n, RateNodePrice, dTotal, 0.5, reviseRate, dUserRate, 鏡);
							}
							else
							{
								CalcRatio((Ratio)n, RateNodePrice, dTotal, 0 , reviseRate, dUserRate, 鏡);
							}
						}
						else if (鏡.積算基準 == (int)e積算基準.A && n.名称 == "ｲﾒｰｼﾞｱｯﾌﾟ経費率分")
						{
							// Under standard A, the image-up base is capped at 500,000,000. The
							// urban region adds 1.5 points.
							if (RateNodePrice > 500000000)
							{
								RateNodePrice = 500000000;
								dTotal = 500000000;
							}
							if (鏡.地域補正 == e地域補正.市街地)
							{
								// Agreed designs go through CalcRatio合意, so the agreement method
								// can replace the computed amount. The 1.5 is still passed as the
								// append rate.
								if(鏡.設計区分 == e設計区分.合意)
									CalcRatio合意(n, ed, 鏡, 1.5, reviseRate, dUserRate, RateNodePrice, dTotal,合意比率);
								else
									CalcRatio((Ratio)n, RateNodePrice, dTotal, 1.5, reviseRate, dUserRate, 鏡);
							}
							else
							{
								if (鏡.設計区分 == e設計区分.合意)
									CalcRatio合意(n, ed, 鏡, 0 , reviseRate, dUserRate, RateNodePrice, dTotal,合意比率);
								else
									CalcRatio((Ratio)n, RateNodePrice, dTotal, 0 , reviseRate, dUserRate, 鏡);
							}
						}
						else if (鏡.設計区分 == e設計区分.合意)
						{
							// Every other rate line uses the caller's AppendRate. That is 共通_local
							// for common temporary, 現場_local for site management, or 0 for general
							// administration.
							CalcRatio合意(n, ed, 鏡, AppendRate, reviseRate, dUserRate, RateNodePrice, dTotal,合意比率);
						}
						else
						{
							CalcRatio((Ratio)n, RateNodePrice, dTotal, AppendRate, reviseRate, dUserRate, 鏡);
						}

						//金額補正の場合は補正金額を使用
						if (reviseType == CalcRes.eReviseType.PriceFixed)
						{
							// Only the amount is replaced. 数量 and 割戻 keep the rate derived from
							// the entered amount, so the line shows the entered sum together with
							// its equivalent percentage.
							n.金額 = dUserPrice;
						}

						// Stays true except when an agreed revision reuses the agreed figures. In
						// that case the amount has already been added to Node.合計, and it must be
						// neither rounded nor added a second time.
						bool bRound = true;
						// For agreed-price revisions, if the base is unchanged from the agreement
						// (PriceData[2]), the agreed figures are reused unrounded. Otherwise the
						// amount is scaled by the agreed amount-to-price ratio and by the quantity
						// ratio.
						if (鏡.設計区分 == e設計区分.合意変更)
						{
							// rate_origin keeps the base that the inner CalcRatio wrote into 単価
							// (P1), before the agreed figures overwrite 単価.
							double rate_origin = n.単価;
							n.規格 = "";
							//数量、単価が変わらない場合は原価計算
							if (n.単価 == ((Ratio)n).対象金額)
							{
								n.単価 = n.PriceData[2].単価;
								n.金額 = n.PriceData[2].金額;
								n.数量 = n.PriceData[2].数量;
								// r1 is the agreed amount divided by the agreed unit price. r2 is
								// the change in rate quantity.
								double r1 = n.PriceData[2].金額 / n.PriceData[2].単価;
								double r2 = n.数量 / n.PriceData[2].数量;
								// Example: rate_origin 10,000,000 with an agreed 金額 of 450,000
								// over an agreed 単価 of 10,000,000 gives r1 0.045. An unchanged
								// rate quantity gives r2 1, so 元単価 becomes 450,000.
								n.元単価 = rate_origin * r1 * r2;
								Node.合計 += n.金額;
								bRound = false;
							}
							else
							{
								double r1 = n.PriceData[2].金額 / n.PriceData[2].単価;
								double r2 = n.数量 / n.PriceData[2].数量;
								n.元単価 = rate_origin * r1 * r2;
								// When the base changed, the scaled figure becomes the amount, and
								// the bRound block below rounds it and adds it to Node.合計. 単価
								// stays at the new base.
								n.金額 = n.元単価;
							}
						}
						// Round with the rate line's own setting, then recompute the parent unit
						// price from the total and the divisor. A zero divisor leaves the unit
						// price at 0.
						if (bRound)
						{
							// GetPriceData looks a Ratio node up by its own 名称 in the list. A
							// missing entry falls back to a default PriceRoundData.
							PriceRoundData prd = GetPriceData(n, AssortmentType.Classification, 鏡.丸め);

							// (Length - 1) * -1 turns the entry's digit count into the position
							// argument. For example, a Length of 4 gives -3, the same conversion
							// PriceFactory makes from the length of 位置.
							n.金額 = SMath.Rounds(n.金額, (int)prd.種類, ((prd.Length - 1) * -1));
							Node.合計 += n.金額;
							Node.単価 = 0;
							if (Node.割戻 != 0)
							{
								Node.単価 = SMath.ToRoundDown(Node.合計 / Node.割戻, 0);
							}
						}

					}
				}
			}
			//一般管理費は共通仮設積上有の場合合計金額から積上分を減ずる
			if (ratioAssortment == AssortmentType.CommonTemporary)
			{
				// Runs once, after all rate lines have been added. Children of Node that pass the
				// same per-standard name filter used for the site management base are subtracted
				// from Node.合計, and Node.単価 is recomputed each time.
				foreach (EsconNode item in Node.Child)
				{
					if (鏡.積算基準 == (int)e積算基準.A && item.名称 != "支給品費" && item.名称 != "無償貸付機械等評価額")
					{
						continue;
					}
					if (鏡.積算基準 == (int)e積算基準.B && item.名称 != "支給品費" && item.名称 != "官貸額")
					{
						continue;
					}
					if (鏡.積算基準 == (int)e積算基準.S && item.名称 != "支給品費")
					{
						continue;
					}
					if (鏡.積算基準 == (int)e積算基準.新システム歩掛 && item.名称 != "支給品費" && item.名称 != "無償貸付機械等評価額")
					{
						continue;
					}

					if (鏡.積算基準 != (int)e積算基準.新システム歩掛)
					{
						// Example: item 1,000,000 with special 400,000 removes 1,000,000 − 400,000
						// + 200,000 = 800,000.
						Node.合計 -= item.金額 - item.特殊.金額 + (item.特殊.金額 / 2d);
						Node.単価 = 0;
						if (Node.割戻 != 0)
						{
							Node.単価 = SMath.ToRoundDown(Node.合計 / Node.割戻, 0);
						}
					}
					else
					{
						// Under 新システム歩掛 the item's full amount is subtracted, without the
						// half-weighting of 特殊 amounts used for the other standards.
						Node.合計 -= item.金額;
						Node.単価 = 0;
						if (Node.割戻 != 0)
						{
							Node.単価 = SMath.ToRoundDown(Node.合計 / Node.割戻, 0);
						}
					}
				}
			}
		}

		/// <summary>
		/// Agreed-design version of the rate calculation. The table rate is computed first and then
		/// replaced according to the agreement method.
		/// </summary>
		private static void CalcRatio合意(EsconNode xn, ZalvozoData ed, Cover 鏡, double AppendRate, double reviseRate, double UserRatio, double P1, double P2, double 合意比率)
		{
			((Ratio)xn).対象金額 = P1;
			// A displayed contract guarantee line is left untouched here. Calc契約保証 sets it.
			if (ed.鏡.契約保証 != e契約保証.無し && ed.鏡.契約保証表示 == true && xn.名称 == "契約保証")
			{
				return;
			}
			// The table-rate call still runs first, so 数量, 割戻 and 規格 are filled. With the
			// individual method and no UserCost, the computed amount stands.
			CalcRatio((Ratio)xn, P1, P2, AppendRate, reviseRate, UserRatio, 鏡);
			// With the individual method, a user-entered cost replaces the computed amount. With
			// the lump-sum method, the amount is the agreement-base amount (PriceData[1]) times
			// the agreed ratio, and the formula is shown in the specification text.
			if (鏡.合意方式 == e合意方式.個別)
			{
				// A UserCost of 0 means no cost was entered, so the table result is kept.
				if (xn.UserCost != 0)
				{
					xn.規格 = "";
					xn.金額 = xn.UserCost;
				}
			}
			else if (鏡.合意方式 == e合意方式.包括)
			{
				// Example: an agreement-base amount of 2,000,000 and a ratio of 0.95 give 規格
				// "2,000,000×0.95000" and 金額 1,900,000. The amount is not truncated here; the
				// caller's bRound block rounds it with the line's entry.
				xn.規格 = xn.PriceData[1].金額.ToString("###,###,###,###,###,###,###,###,###,##0") + "×" + 合意比率.ToString("#0.00000");
				xn.金額 = xn.PriceData[1].金額 * 合意比率;
			}
		}

		/// <summary>
		/// 掛け率部分の算出金額を算出(共通仮設費等の算出に使用)
		/// </summary>
		/// <param name="RatioNode">掛け率計算対象ノード</param>
		/// <param name="Node">計算するノード</param>
		/// <param name="appendPrice">追加金額</param>
		/// <param name="ratioAssortment">率計算の対象(分類、共通仮設、現場管理、一般管理)</param>
		/// <param name="excludedNames">収集から外す項目名</param>
		/// <returns>金額</returns>
		private static double CalcRatioP(Ratio RatioNode, EsconNode Node, double appendPrice, AssortmentType ratioAssortment, params string[] excludedNames)
		{
			// Starts from appendPrice and adds each rate target found under Node by name. Excluded
			// names and missing nodes are skipped.
			double calcPrice = appendPrice;

			// 掛け率計算対象項目を検索し、金額を加算して行く
			foreach (RatioTarget rt in RatioNode.RatioTargetList)
			{
				bool isExcluded = false;

				foreach (string e in excludedNames)
				{
					if (e == rt.名称)
					{
						isExcluded = true;
						break;
					}
				}

				if (!isExcluded)
				{
					EsconNode node = Node.Child.Find(rt.名称);

					if (node != null)
					{
						// Special-product amounts count at half. The amount already claimed by a
						// rate target deeper in the subtree is subtracted, so it is not based
						// twice.
						calcPrice += node.金額 - node.特殊.金額 + (node.特殊.金額 / 2);
						calcPrice -= CalcOutRatioP(node, ratioAssortment);
					}
				}
			}

			// Example: appendPrice 100,000 and one target with 金額 5,000,000, of which 1,000,000 is
			// 特殊, and 800,000 already claimed below it give 100,000 + 5,000,000 − 1,000,000 +
			// 500,000 − 800,000 = 3,800,000.
			return calcPrice;
		}

		/// <summary>
		/// 掛け率部分の除外分を算出(共通仮設費等の算出に使用 現場管理費積上分から現場管理費を差し引く)
		/// </summary>
		/// <param name="esconNode">親ノード</param>
		/// <param name="ratioAssortment">率計算の対象</param>
		/// <returns>掛け率部分の除外分</returns>
		private static double CalcOutRatioP(EsconNode esconNode, AssortmentType ratioAssortment)
		{
			// Recursive sum of descendants that are rate targets for ratioAssortment. It descends
			// only through Assortment and PriceExecution nodes.
			double calcPrice = 0;

			foreach (EsconNode node in esconNode.Child)
			{
				// A matching rate target is counted whole and not descended into, so its own
				// descendants are not counted a second time.
				if (node.IsRatioTarget(ratioAssortment))
				{
					calcPrice = calcPrice + node.金額;
				}
				else if (node.ClassType == EsconCalssType.Assortment || node.ClassType == EsconCalssType.PriceExecution)
				{
					calcPrice = calcPrice + CalcOutRatioP(node, ratioAssortment);
				}
			}

			return calcPrice;
		}

		/// <summary>
		/// 掛け率部分の計算(算出金額・算出率計算にも使用)
		/// </summary>
		/// <param name="ratioNode">Ratioノード</param>
		/// <param name="P1">範囲比較用金額</param>
		/// <param name="P2">算出基礎金額</param>
		/// <param name="appendRate">追加比率</param>
		/// <param name="reviseRate">補正率</param>
		/// <param name="userRatio">補正値</param>
		private static void CalcRatio(Ratio ratioNode, double P1, double P2, double appendRate, double reviseRate, double userRatio, Cover 鏡)
		{
			//金額算出
			ratioNode.単価 = P1;
			// All outputs are cleared first. If no table row's 範囲 reaches P1, the line ends with
			// amount 0 and rate 0, while 単価 still shows P1.
			ratioNode.数量 = 0;
			ratioNode.割戻 = 0;
			ratioNode.合計 = 0;
			ratioNode.金額 = 0;

			// The first row in list order whose 範囲 is at least P1 is used. Example: with rows at
			// 10,000,000 and 50,000,000 in that order, a P1 of 30,000,000 picks the second row.
			for (int i = 0; i < ratioNode.RateMethodList.Count; i++)
			{
				RateMethod rm = ratioNode.RateMethodList[i];
				//対象金額が範囲より大きいレコードを探す
				if (rm.範囲 >= P1)
				{
					double dRatio;
					string strMark;
					double d算出金額;
					// The big-city correction factor multiplies the rate only under standard 0
					// with a big-city region, and only for the common temporary and site
					// management lines.
					if (鏡.積算基準 == (int)e積算基準.A && 鏡.地域補正 == e地域補正.大都市 && ratioNode.名称 == "共通仮設費率分")
					{
						// The big-city factor is passed as 大都市Ratio, which multiplies the table
						// rate before appendRate is added and reviseRate is applied.
						d算出金額 = CalcRatio(rm, ratioNode.単価, P2, appendRate, reviseRate, userRatio, 鏡.共通率大都市補正, 0, out dRatio, out strMark);
					}
					else if (鏡.積算基準 == (int)e積算基準.A && 鏡.地域補正 == e地域補正.大都市 && ratioNode.名称 == "現場管理費率分")
					{
						d算出金額 = CalcRatio(rm, ratioNode.単価, P2, appendRate, reviseRate, userRatio, 鏡.現場率大都市補正, 0, out dRatio, out strMark);
					}
					else if (ratioNode.名称 == "一般管理費率分")
					{
						// The contract guarantee correction is added to the general administration
						// rate only when the guarantee is not shown as a separate line. This way
						// it is not charged twice.
						if (鏡.契約保証表示 == false)
						{
							d算出金額 = CalcRatio(rm, ratioNode.単価, P2, appendRate, reviseRate, userRatio, 1, 鏡.契約保証補正, out dRatio, out strMark);
						}
						else
						{
							d算出金額 = CalcRatio(rm, ratioNode.単価, P2, appendRate, reviseRate, userRatio, 1, 0, out dRatio, out strMark);
						}
					}
					else
					{
						// Every other line passes a factor of 1 and no guarantee addition, so only
						// the append and revise corrections change its rate.
						d算出金額 = CalcRatio(rm, ratioNode.単価, P2, appendRate, reviseRate, userRatio, 1, 0, out dRatio, out strMark);
					}

					// 規格 takes the formula text of the chosen row. The overlap check below may
					// replace it with the previous row's text.
					ratioNode.規格 = strMark;

					//掛け率が被っている場合は公式で算出した方を使用
					if (userRatio == USER_RATIO_NON && i > 0 && 鏡.積算基準 == (int)e積算基準.S)
					{
						if (鏡.工種 == "60000"|| 鏡.工種 == "80000" || 鏡.工種 == "140000" || 鏡.工種 == "160000" || 鏡.工種 == "220000" || 鏡.工種 == "240000")
						{
							double dRatio1;
							string strMark1;
							// The base P2 is unchanged. Passing the previous row's 範囲 as P1 only
							// matters for formula rows, where CalcUserRate computes the rate from
							// P1.
							double d算出金額1 = CalcRatio(ratioNode.RateMethodList[i - 1], ratioNode.RateMethodList[i - 1].範囲, P2, appendRate, reviseRate, userRatio, 1, 0, out dRatio1, out strMark1);

							if (d算出金額1 > d算出金額)
							{
								d算出金額 = d算出金額1;
								dRatio = dRatio1;
								ratioNode.規格 = strMark1;
							}
						}
					}
					// The chosen rate goes into both quantity and divisor, and the amount goes
					// into both total and amount. Later code reads either field.
					ratioNode.数量 = dRatio;
					ratioNode.割戻 = dRatio;
					ratioNode.合計 = d算出金額;
					ratioNode.金額 = d算出金額;

					// The search stops at the first matching row. Later rows are never evaluated.
					break;
				}
			}
		}

		/// <summary>
		/// 算出率計算（算出基礎金額から算出率の計算）
		/// </summary>
		/// <param name="rm">該当するレート計算方法項目</param>
		/// <param name="P1">範囲比較用金額</param>
		/// <param name="P2">算出基礎金額</param>
		/// <param name="appendRate">追加比率</param>
		/// <param name="reviseRate">補正率</param>
		/// <param name="userRatio">ユーザー補正値</param>
		/// <param name="大都市Ratio">大都市補正率</param>
		/// <param name="契約保証">契約保証補正値</param>
		/// <param name="ratio">算出率</param>
		/// <param name="解説">単価根拠欄に表示する解説</param>
		/// <returns></returns>
		private static double CalcRatio(RateMethod rm, double P1, double P2, double appendRate, double reviseRate, double userRatio, double 大都市Ratio, double 契約保証, out double ratio, out string 解説)
		{
			//補正じゃない場合の初期値はuserRatioに代入される
			ratio = userRatio;

			// 式 selects the branch: an empty text uses the stored rate, "+++" uses the rate plus
			// constant A, and any other text is handed to CalcUserRate with the two constants and
			// P1.
			if (rm.式 == "")
			{
				//補正じゃない場合は初期値を代入
				if (userRatio == USER_RATIO_NON)
				{
					// The table rate is rounded to 2 decimals before the corrections, and rounded
					// again after them. Example: 8.456 becomes 8.46, times 1.1 gives 9.306, plus
					// append 0.1 gives 9.406, times 1, plus 0, gives 9.41.
					ratio = SMath.ToHalfAdjust(rm.率, 2);
					ratio = SMath.ToHalfAdjust(((ratio * 大都市Ratio) + appendRate) * reviseRate + 契約保証, 2);
				}
				// The text shows the base, the rate to two decimals and a percent sign. A user
				// rate with more decimals is displayed rounded but is used unrounded in the
				// multiplication below.
				解説 = P2.ToString("###,###,###,##0") + " × " + ratio.ToString("0.00") + "%";
				// decimal multiplication avoids binary error before truncation. Example:
				// 12,345,678 × 9.41% truncates to 1,161,728.
				return SMath.ToRoundDown(Convert.ToDouble((decimal)P2 * (decimal)ratio) / 100, 0);

			}
			else if (rm.式 == "+++")
			{
				//補正じゃない場合は初期値を代入
				if (userRatio == USER_RATIO_NON)
				{
					// In the "+++" form, the big-city and guarantee corrections are not applied,
					// and the constant A is added after truncation.
					ratio = SMath.ToHalfAdjust(((rm.率 + appendRate) * reviseRate), 2);
				}
				// Constant A is shown with separators and added whole, after the rate part has
				// been truncated. Example: a base of 20,000,000 at 1.50% gives 300,000, and adding
				// A 300,000 gives 600,000.
				解説 = P2.ToString("###,###,###,###,##0") + " × " + ((decimal)ratio).ToString("0.00") + "% + " + rm.定数A.ToString("###,###,###,##0");
				return SMath.ToRoundDown(Convert.ToDouble((decimal)P2 * (decimal)ratio) / 100, 0) + rm.定数A;

			}
			else
			{
				double rate_work;
				//補正じゃない場合は初期値を代入
				if (userRatio == USER_RATIO_NON)
				{
					//ユーザー比率
					rate_work = CalcUserRate.Calc(rm.式, rm.定数A, rm.定数B, P1);
					// The formula result is rounded to two decimals before the big-city and
					// guarantee corrections and again after them, the same order as the
					// plain-table branch.
					ratio = SMath.ToHalfAdjust(rate_work, 2);
					//合理化大都市・契約保証補正
					ratio = SMath.ToHalfAdjust(((ratio * 大都市Ratio) + appendRate) * reviseRate + 契約保証, 2);
				}
				解説 = P2.ToString("###,###,###,##0") + " × " + ratio.ToString("0.00") + "%";
				return SMath.ToRoundDown(Convert.ToDouble((decimal)P2 * (decimal)ratio) / 100, 0);
			}
		}

		/// <summary>
		/// 単価変更時
		/// </summary>
		public static event CalcEventHandler CalcStart
		{
			// Subscribers are called by both full paths, doCalc and doCalcCivil, after pricing is
			// finished. The partial doCalc overload never raises this event.
			add
			{
				myEvent += value;
			}
			remove
			{
				myEvent -= value;
			}
		}
		/// <summary>
		/// 金額修正時
		/// </summary>
		/// <param name="ed"></param>
		/// <param name="adjustmentNode"></param>
		public static void Adjustment(ZalvozoData ed, EsconNode adjustmentNode)
		{
			// Only edits to PriceBase or PriceExecution nodes are propagated. Any other node type
			// returns at once, and no tree is touched.
			if (adjustmentNode.ClassType != EsconCalssType.PriceBase && adjustmentNode.ClassType != EsconCalssType.PriceExecution)
			{
				return;
			}
			//直接工事
			Adjustment(adjustmentNode, ed.直接工事);
			//共通仮設
			Adjustment(adjustmentNode, ed.共通仮設);
			//現場管理
			Adjustment(adjustmentNode, ed.現場管理);
			//一般管理
			Adjustment(adjustmentNode, ed.一般管理);
			//工場製作
			Adjustment(adjustmentNode, ed.工場製作);
		}

		/// <summary>
		/// Mirrors Adjustment for the copy that keeps the labour category. It uses the same guard
		/// and visits the same five trees in the same order.
		/// </summary>
		public static void AdjustmentR(ZalvozoData ed, EsconNode adjustmentNode)
		{
			if (adjustmentNode.ClassType != EsconCalssType.PriceBase && adjustmentNode.ClassType != EsconCalssType.PriceExecution)
			{
				return;
			}
			//直接工事
			AdjustmentR(adjustmentNode, ed.直接工事);
			//共通仮設
			AdjustmentR(adjustmentNode, ed.共通仮設);
			//現場管理
			AdjustmentR(adjustmentNode, ed.現場管理);
			//一般管理
			AdjustmentR(adjustmentNode, ed.一般管理);
			//工場製作
			AdjustmentR(adjustmentNode, ed.工場製作);
		}

		/// <summary>
		/// Full recalculation. The order matters: direct works, then common temporary (which
		/// produces the disposal cost), then site management, factory, general administration, and
		/// finally price rounding. Each step reads totals stored by the step before it.
		/// </summary>
		public static bool doCalc(ZalvozoData ed, ePriceMode priceMode, bool thread)
		{
			// 合意の場合の比率の算出
			double 合意比率 = 1;
			// Agreed ratio = agreed amount ÷ price at agreement. Example: 95,000,000 / 100,000,000
			// = 0.95. It stays 1 for non-agreed designs or a zero price.
			if (ed.鏡.設計区分 == e設計区分.合意 || ed.鏡.設計区分 == e設計区分.合意変更)
			{
				if (ed.鏡.合意方式 == e合意方式.包括 && ed.鏡.合意金額 != 0)
				{
					if (ed.鏡.設計区分 == e設計区分.合意 && ed.工事価格(1) != 0)
						合意比率 = ed.鏡.合意金額 / ed.工事価格(1);
					if (ed.鏡.設計区分 == e設計区分.合意変更 && ed.工事価格(1) != 0)
						合意比率 = ed.鏡.合意金額 / ed.工事価格(1);
				}
			}

			// Defaults are added for missing rounding entries, because the factory code indexes
			// 間接労務費 and 工場管理費 without a null check.
			AppendRownd(ed.鏡.丸め);
			// CalcFlag is raised only after the agreed ratio and the rounding defaults are
			// prepared. Everything that follows runs with the flag set.
			CalcFlag = true;
			// PriceMode and 分類数量入力 are static and are read deep inside Price, PriceCost and
			// PriceAssortment. They must be set before any pricing pass starts.
			PriceMode = priceMode;
			分類数量入力 = ed.鏡.分類計算方法;

			// In normal mode miscellaneous and rounding items are always priced. In budget mode
			// they are priced only when the budget rate posting exists and its 雑費計上 is set.
			if (PriceMode == ePriceMode.通常)
			{
				雑費計算 = true;
			}
			else
			{
				//率計上の雑費計上
				if (ed.率計上_実行予算 != null && ed.率計上_実行予算.雑費計上)
				{
					雑費計算 = true;
				}
				else
				{
					雑費計算 = false;
				}
			}

			//民間見積用計算------------------------
			if (ed.鏡.民間)
			{
				// The private-sector path returns here, before the rounding list is built and
				// before the 処分費 fields are cleared. doCalcCivil builds its own rounding list.
				return doCalcCivil(ed);
			}

			//使用する丸めデータ
			PriceRoundDataList roundList = CreateRound2(ed.鏡);

			//処分費
			double 処分費;
			//工種ごとの処分費
			List<double> 処分費合算;

			//直接工事費
			ed.直接工事.処分費 = 0;
			// Both disposal totals start at 0, so a factory-only run, which skips the direct and
			// common temporary pricing, does not keep figures from the previous run.
			ed.共通仮設.処分費 = 0;

			// The direct summary node (Child[0]) is reset before pricing. With 工場のみ it stays at 0,
			// and so does 丸め前, because the pricing block below is skipped.
			ed.直接工事.Child[0].単価 = 0;
			ed.直接工事.Child[0].合計 = 0;
			ed.直接工事.Child[0].金額 = 0;
			ed.直接工事.丸め前 = 0;
			// Direct works are priced twice: once without final assortment rounding to capture the
			// unrounded total in 丸め前, and once with rounding. The difference is subtracted later
			// from the rate bases.
			if (ed.鏡.工場製作 != e工場製作.工場のみ)
			{
				//直接工事費
				Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.Classification, ed.鏡.丸め, roundList, false, ed.鏡,合意比率);

				//切り捨て前の直接工事費を求める
				if (PriceMode == ePriceMode.通常)
				{
					// In normal mode the unrounded total is the summary 合計 from the unrounded
					// pass. In budget mode it is the outside unit price filled by the budget
					// branch of Price.
					ed.直接工事.丸め前 = ed.直接工事.Child[0].合計;
				}
				else
				{
					ed.直接工事.丸め前 = ed.直接工事.Child[0].OutsidePrice.単価;
				}

				//切り捨てた直接工事費を求める
				ed.直接工事.Child[0].合計 = 0;

				//直接工事費
				Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.Classification, ed.鏡.丸め, roundList, true, ed.鏡,合意比率);

			}
			if (PriceMode == ePriceMode.通常)
			{
				// In an agreed revision with an unchanged unrounded total, the agreed figures are
				// restored. Recomputing could drift by rounding.
				if (ed.鏡.設計区分 == e設計区分.合意変更 && ed.直接工事.丸め前 == ed.直接工事.Mutual丸め前)
				{
					ed.直接工事.Child[0].PriceData[0].単価 = ed.直接工事.Child[0].PriceData[2].単価;
					ed.直接工事.Child[0].PriceData[0].金額 = ed.直接工事.Child[0].PriceData[2].金額;
					ed.直接工事.Child[0].PriceData[0].合計 = ed.直接工事.Child[0].PriceData[2].合計;
					直接工事費 = ed.直接工事.Child[0].PriceData[2].合計;
				}
				else
				{
					PriceRoundData prd = GetPriceData(ed.直接工事.Child[0], AssortmentType.Classification, ed.鏡.丸め);
					// 直接工事費 is the rounded direct cost that PriceCommonTemporary and
					// PriceFieldUpkeep read later. Example: if the entry truncates at Length 4, a
					// total of 123,456,789 becomes 123,456,000.
					直接工事費 = SMath.Rounds(ed.直接工事.Child[0].合計, (int)prd.種類, ((prd.Length - 1) * -1));
				}
			}
			else
			{
				// In budget mode the outside unit price of the direct summary is used as the
				// direct cost.
				直接工事費 = ed.直接工事.Child[0].OutsidePrice.単価;
			}

			//共通仮設費
			PriceCommonTemporary(ed, ed.鏡.丸め, roundList, out 処分費, out 処分費合算, 合意比率);

			//現場管理
			PriceFieldUpkeep(ed, ed.鏡.丸め, roundList, 処分費, 処分費合算, 合意比率);

			//工場製作
			PriceFactory(ed, ed.鏡.丸め, roundList, 処分費, 処分費合算,合意比率);

			//一般管理
			PriceGeneralUpkeep(ed, ed.鏡.丸め, roundList, 処分費, 処分費合算, 合意比率);

			// Direct works are recomputed after the indirect costs, because the intermediate
			// passes reset Child[0].合計 with different rate-target filters.
			ed.直接工事.Child[0].単価 = 0;
			ed.直接工事.Child[0].合計 = 0;
			ed.直接工事.Child[0].金額 = 0;

			// Only the rounded pass runs here. 丸め前 from the first pass is not recomputed, and it
			// is compared again below.
			if (ed.鏡.工場製作 != e工場製作.工場のみ)
			{
				//直接工事費
				Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.Classification, ed.鏡.丸め, roundList, true, ed.鏡,合意比率);

				//一旦切捨て計算前の直接工事に戻す
				if (ed.鏡.設計区分 == e設計区分.合意変更 && ed.直接工事.丸め前 == ed.直接工事.Mutual丸め前)
				{
					ed.直接工事.Child[0].PriceData[0].単価 = ed.直接工事.Child[0].PriceData[2].単価;
					ed.直接工事.Child[0].PriceData[0].金額 = ed.直接工事.Child[0].PriceData[2].金額;
					ed.直接工事.Child[0].PriceData[0].合計 = ed.直接工事.Child[0].PriceData[2].合計;
					直接工事費 = ed.直接工事.Child[0].PriceData[2].合計;
				}
				else
				{
					PriceRoundData prd = GetPriceData(ed.直接工事.Child[0], AssortmentType.Classification, ed.鏡.丸め);
					// Unlike the first block, this rounds the summary node's own 合計 instead of
					// writing 直接工事費, so the stored tree carries the rounded figure.
					ed.直接工事.Child[0].合計 = SMath.Rounds(ed.直接工事.Child[0].合計, (int)prd.種類, ((prd.Length - 1) * -1));
				}
			}

			//見積調書に表示する工事価格算出
			工事価格丸め(ed);

			//請負工事費算出前にいったん通常か合算にする
			e設計区分 t設計区分 = ed.鏡.設計区分;
			// 請負工事費 is read with the combined design temporarily treated as normal, then the
			// original design type is restored.
			if (ed.鏡.設計区分 == e設計区分.合算)
			{
				ed.鏡.設計区分 = e設計区分.通常;
			}
			//請負工事費
			ed.鏡.請負工事費 = ed.請負工事費(0);
			ed.鏡.設計区分 = t設計区分;

			//ワーク量をセット
			WorkVolume(ed.直接工事, ed.鏡.分類計算方法);
			// Work volumes are computed after all pricing, because CalcWorkVolume reads the final
			// 数量 and 割戻 of every node.
			WorkVolume(ed.工場製作, ed.鏡.分類計算方法);

			// The event is raised while CalcFlag is still true. The flag is cleared only after the
			// handlers return.
			if (myEvent != null)
				myEvent(null, null);

			CalcFlag = false;
			return true;
		}

		/// <summary>
		/// Private-sector path. It prices direct works only, then stores the amount the price
		/// rounding removes as an adjustment.
		/// </summary>
		private static bool doCalcCivil(ZalvozoData ed)
		{
			// This path does not set PriceMode or 雑費計算 itself. It relies on doCalc having set both
			// before branching here.
			CalcFlag = true;

			//使用する丸めデータ
			PriceRoundDataList roundList = CreateRound2(ed.鏡);

			//直接工事費
			ed.直接工事.Child[0].合計 = 0;
			Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.Classification, ed.鏡.丸め, roundList, true, ed.鏡,0);

			//直接工事の明細部分を丸める
			PriceRoundData prd = GetPriceData(ed.直接工事.Child[0], AssortmentType.Classification, ed.鏡.丸め);
			ed.直接工事.Child[0].合計 = SMath.Rounds(ed.直接工事.Child[0].合計, (int)prd.種類, ((prd.Length - 1) * -1));

			//工事価格調整
			double 民間調整額 = 0;
			// Reset before any new value is computed. If the rounding kind matches none of the
			// four branches, the adjustment stays 0.
			ed.鏡.民間調整額 = 0;
			PriceRoundData pPriceRound = ed.鏡.丸め["工事価格"];

			if (pPriceRound.種類 == e丸め.四捨五入)
			{
				// Example: a price of 12,345,678 with 位置 1000 rounds half-up to 12,346,000, so the
				// adjustment is −322.
				民間調整額 = ed.工事価格(0) - SMath.ToHalfAdjust(ed.工事価格(0), (pPriceRound.位置.ToString().Length - 1) * -1);
			}
			if (pPriceRound.種類 == e丸め.切捨て)
			{
				// Example: 12,345,678 truncated at 位置 1000 gives 12,345,000, so the adjustment is
				// 678.
				民間調整額 = ed.工事価格(0) - SMath.ToRoundDown(ed.工事価格(0), (pPriceRound.位置.ToString().Length - 1) * -1);
			}
			if (pPriceRound.種類 == e丸め.切上げ)
			{
				// For round-up the adjustment is negated, so that subtracting it raises the price.
				民間調整額 = SMath.ToRoundUp(ed.工事価格(0), (pPriceRound.位置.ToString().Length - 1) * -1) - ed.工事価格(0);
				民間調整額 = -(民間調整額);
			}
			if (pPriceRound.種類 == e丸め.上位有効)
			{
				// Uses the full digit count of 位置, not the count minus one, as the
				// significant-digit argument. Since the adjustment starts at 0, the result is
				// ToValidUp(price) minus the price.
				民間調整額 = 民間調整額 - (ed.工事価格(0) -
												SMath.ToValidUp(ed.工事価格(0), pPriceRound.位置.ToString().Length * -1));
			}
			ed.鏡.民間調整額 = 民間調整額;

			//請負工事費
			ed.鏡.請負工事費 = ed.請負工事費(0);

			//ワーク量をセット
			WorkVolume(ed.直接工事, ed.鏡.分類計算方法);

			if (myEvent != null)
				myEvent(null, null);

			CalcFlag = false;
			return true;
		}

		/// <summary>
		/// 丸め設定の不足分を追加
		/// </summary>
		/// <param name="丸め">丸め設定</param>
		public static void AppendRownd(PriceRoundDataList 丸め)
		{
			// Each missing entry is added with 1 as its second argument and truncation as its
			// kind. Existing entries are left as they are, so a second call adds nothing.
			if (丸め["間接労務費"] == null)
			{
				丸め.Add(new PriceRoundData("間接労務費", 1, e丸め.切捨て));
			}
			if (丸め["工場管理費"] == null)
			{
				丸め.Add(new PriceRoundData("工場管理費", 1, e丸め.切捨て));
			}
			if (丸め["契約保証"] == null)
			{
				丸め.Add(new PriceRoundData("契約保証", 1, e丸め.切捨て));
			}
		}

		/// <summary>
		/// Partial recalculation for one edited node. It refreshes only the execution-budget
		/// outside prices.
		/// </summary>
		public static bool doCalc(ZalvozoData ed, ePriceMode priceMode, EsconNode calcNode, Trial.Revise Revise, bool thread)
		{
			// Unlike the full run, this overload does not call AppendRownd, does not update 分類数量入力
			// and does not raise CalcStart. Amounts, rates and rounding are not recomputed; only
			// the outside-price figures are refreshed.
			CalcFlag = true;
			PriceMode = priceMode;

			if (PriceMode == ePriceMode.通常)
			{
				雑費計算 = true;
			}
			else
			{
				//率計上の雑費計上
				if (ed.率計上_実行予算 != null && ed.率計上_実行予算.雑費計上)
				{
					雑費計算 = true;
				}
				else
				{
					雑費計算 = false;
				}
			}

			//使用する丸めデータ
			PriceRoundDataList roundList = CreateRound2(ed.鏡);

			//直接工事費
			ed.直接工事.処分費 = 0;
			ed.共通仮設.処分費 = 0;

			if (!ed.鏡.民間)
			{
				//直接工事費
				ed.直接工事.Child[0].合計 = 0;
				// AssortmentRound is false on this path, so Assortment outside figures keep the
				// default rounding arguments instead of the half-up rounding used by the full
				// pricing passes.
				PriceOutside(ed.直接工事, calcNode, false);

				// The common temporary summary gets 単価 0 and 数量 1 before its walk, as it does in
				// PriceCommonTemporary.
				ed.共通仮設.Child[0].単価 = 0;
				ed.共通仮設.Child[0].数量 = 1;
				PriceOutside(ed.共通仮設, calcNode, false);

				//現場管理
				PriceOutside(ed.現場管理, calcNode, false);

				//一般管理
				PriceOutside(ed.一般管理, calcNode, false);
			}
			else
			{
				//直接工事費
				ed.直接工事.Child[0].合計 = 0;
				PriceOutside(ed.直接工事, calcNode, false);
			}

			CalcFlag = false;
			return true;
		}

		/// <summary>
		/// 単価計算使用データを出力
		/// 現状見積調書部分のみ手を加えており、総括表等今後の対応が必要
		/// </summary>
		/// <param name="鏡"></param>
		/// <returns></returns>
		public static PriceRoundDataList CreateRound2(Cover 鏡)
		{
			// Builds a new list on each call from six digit settings on the cover, all tagged as
			// truncation. Price, PriceBase and PriceCost read these by name as roundList2, while
			// the cover's own 丸め list serves as roundList1.
			PriceRoundDataList roundList = new PriceRoundDataList();

			roundList.Add(new PriceRoundData("内訳書_数量", 鏡.内訳書_数量, e丸め.切捨て));
			roundList.Add(new PriceRoundData("内訳書_単価", 鏡.内訳書_単価, e丸め.切捨て));
			roundList.Add(new PriceRoundData("施工単価_数量", 鏡.施工単価_数量, e丸め.切捨て));
			roundList.Add(new PriceRoundData("施工単価_単価", 鏡.施工単価_単価, e丸め.切捨て));
			roundList.Add(new PriceRoundData("基本単価_数量", 鏡.基本単価_数量, e丸め.切捨て));
			roundList.Add(new PriceRoundData("基本単価_単価", 鏡.基本単価_単価, e丸め.切捨て));

			return roundList;
		}

		/// <summary>
		/// 共通仮設費計算
		/// </summary>
		/// <param name="ed">データ</param>
		/// <param name="roundList1">内訳書用単価丸めデータ</param>
		/// <param name="roundList2">共通率用単価丸めデータ</param>
		/// <param name="処分費">処分費</param>
		/// <param name="処分費合算">項目ごとの処分費</param>
		private static void PriceCommonTemporary(ZalvozoData ed, PriceRoundDataList roundList1, PriceRoundDataList roundList2, out double 処分費, out List<double> 処分費合算, double 合意比率)
		{
			// Both deduction fields are cleared first, so a factory-only run, which returns early,
			// leaves them at 0 for the later stages.
			現場管理用共通仮設積上控除分 = 0;
			一般管理用共通仮設積上控除分 = 0;

			//工場製作のみの場合
			if (ed.鏡.工場製作 == e工場製作.工場のみ)
			{
				処分費 = 0;
				処分費合算 = new List<double>();

				// Both out values must be assigned before returning. They come back as 0 and an
				// empty list, and the summary is left at zero.
				ed.共通仮設.直接工事費.単価 = 0;
				ed.共通仮設.Child[0].合計 = 0;
				ed.共通仮設.Child[0].金額 = ed.共通仮設.Child[0].合計;
				ed.共通仮設.Child[0].単価 = ed.共通仮設.Child[0].合計;

				return;
			}

			// The following pass skips direct items that are common temporary rate targets.
			// Afterwards ed.直接工事.合計 holds only the non-target part used in the base formula below.
			ed.直接工事.Child[0].合計 = 0;

			//準備費以外の明細をもう一回計算
			Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.CommonTemporary, roundList1, roundList2, false, ed.鏡,合意比率);

			// Quantity and total of the base line are fixed at 1. Its 単価 is then set to the base
			// amount just below.
			ed.共通仮設.直接工事費.数量 = 1;
			ed.共通仮設.直接工事費.合計 = 1;

			//直工の処分費
			ed.直接工事.処分費 = ed.直接工事.Child[0].処分費;

			// The base uses the rounded direct cost, less the part that rounding removed from the
			// full total.
			if (PriceMode == ePriceMode.通常)
			{
				//共通仮設用の直接工事費（丸め前の直接工事比）
				ed.共通仮設.直接工事費.単価 = 直接工事費 - (ed.直接工事.丸め前 - ed.直接工事.合計);
			}
			else
			{
				ed.共通仮設.直接工事費.単価 = ed.直接工事.Child[0].OutsidePrice.単価;
			}

			//共通仮設-------

			//準備費以外の明細
			ed.共通仮設.Child[0].単価 = 0;
			// The summary is reset to 単価 0 and 数量 1 before every pass, because each pass reprices
			// the same tree and Price recomputes 単価 from the new 合計.
			ed.共通仮設.Child[0].数量 = 1;
			// Each pass leaves in ed.共通仮設.合計 only the items that are not targets of the given
			// stage. The difference from the full total is the amount to deduct for that stage.
			Price(ed.共通仮設, ed.共通仮設, AssortmentType.Classification, AssortmentType.FieldUpkeep, roundList1, roundList2, false, ed.鏡,合意比率);

			//現場管理用積上分
			現場管理用共通仮設積上控除分 = ed.共通仮設.合計;

			//準備費以外の明細
			ed.共通仮設.Child[0].単価 = 0;
			ed.共通仮設.Child[0].数量 = 1;
			Price(ed.共通仮設, ed.共通仮設, AssortmentType.Classification, AssortmentType.GeneralUpkeep, roundList1, roundList2, false, ed.鏡,合意比率);

			//一般管理用積上分
			一般管理用共通仮設積上控除分 = ed.共通仮設.合計;

			//準備費以外の明細
			ed.共通仮設.Child[0].単価 = 0;
			ed.共通仮設.Child[0].数量 = 1;
			// This pass prices with CommonTemporary as both kinds, so no item is skipped and
			// commonRit2 is the full unrounded total. It is also the pass in which the item
			// pricing methods count disposal for items under 準備費.
			Price(ed.共通仮設, ed.共通仮設, AssortmentType.CommonTemporary, AssortmentType.CommonTemporary, roundList1, roundList2, false, ed.鏡,合意比率);

			PriceRoundData prd;
			//二回目以降の明細合計
			double commonRit2 = ed.共通仮設.合計;

			ed.共通仮設.Child[0].単価 = 0;
			ed.共通仮設.Child[0].数量 = 1;
			// The fourth pass repeats the third with final assortment rounding switched on. Its
			// total is stored as 積上分.
			Price(ed.共通仮設, ed.共通仮設, AssortmentType.CommonTemporary, AssortmentType.CommonTemporary, roundList1, roundList2, true, ed.鏡,合意比率);

			//共通仮設積上分
			ed.共通仮設.積上分 = ed.共通仮設.合計;

			//一般管理用共通積上分、現場管理の積上控除分より共通分を減じて行く
			現場管理用共通仮設積上控除分 = commonRit2 - 現場管理用共通仮設積上控除分;
			// Example: a full total of 5,000,000 and a GeneralUpkeep-pass total of 4,700,000 leave
			// 300,000 to deduct from the general administration base. The field upkeep line above
			// works the same way.
			一般管理用共通仮設積上控除分 = commonRit2 - 一般管理用共通仮設積上控除分;

			//共通仮設の準備費以外の処分費
			ed.共通仮設.処分費 = ed.共通仮設.Child[0].処分費;

			//処分費
			double tmpズレ分 = SMath.ToRoundDown(ed.直接工事.Child[0].特殊.合計 / 2, 0);
			// Half of the direct special-product total, truncated, is kept only under 新システム歩掛. It
			// is subtracted from the disposal base and from the common temporary appendPrice.
			// Example: 特殊.合計 1,000,001 gives 500,000.
			if (ed.鏡.積算基準 != (int)e積算基準.新システム歩掛)
			{
				tmpズレ分 = 0;
			}

			// Outside combined designs, one disposal cost is computed for the whole. If a
			// preparation-cost group exists, its disposal cost is used for the common temporary
			// part.
			if (ed.鏡.設計区分 != e設計区分.合算)
			{
				// 全部まとめて処分費を算出する
				EsconNode tempNode = ed.共通仮設.Child[0].FindChild("準備費");
				if (tempNode != null)
				{
					// The base passed is the common temporary direct cost plus the supplied and
					// loaned items directly under the summary (Get処分費対象金額), less tmpズレ分.
					処分費 = Price処分費(ed, ed.直接工事.Child[0].処分費,
												tempNode.処分費, (ed.共通仮設.直接工事費.単価 + Get処分費対象金額(ed.共通仮設.Child[0]) - tmpズレ分));
				}
				else
				{
					処分費 = Price処分費(ed, ed.直接工事.Child[0].処分費,
												ed.共通仮設.Child[0].処分費, (ed.共通仮設.直接工事費.単価 + Get処分費対象金額(ed.共通仮設.Child[0]) - tmpズレ分));
				}
				処分費合算 = new List<double>();
			}
			else
			{
				処分費 = 0;

				// In combined designs, common temporary child i+1 is paired with direct-work child
				// i. Child 0 is assumed to be a shared header.
				処分費合算 = new List<double>(ed.直接工事.Child[0].Child.Count);
				for (int i = 0; i < ed.直接工事.Child[0].Child.Count; i++)
				{
					// 工種ごとに処分費を算出する。
					処分費合算.Add(Price処分費(ed, ed.直接工事.Child[0].Child[i].処分費,
												  ed.共通仮設.Child[0].Child[i + 1].処分費, (ed.共通仮設.Child[0].Child[i + 1].Child[0].単価 + Get処分費対象金額(ed.共通仮設.Child[0].Child[i + 1]))));

					// 処分費 is the sum of all results per work type, and it is passed on to the
					// later stages as the total.
					処分費 += 処分費合算[i];
				}
			}

			// Becomes the appendRate added to the common temporary table rate. It is forced to 0
			// under S or for a big-city region.
			double 共通_local = ed.鏡.共通率地域補正;
			//大都市補正計上の場合は+0.1%しない
			if (ed.鏡.積算基準 == (int)e積算基準.S || ed.鏡.地域補正 == e地域補正.大都市)
			{
				共通_local = 0;
			}

			//共通仮設項目---------------------------------------------
			if (ed.鏡.設計区分 != e設計区分.合算)
			{
				int ratioCalcType = GetRatioCalcType(ed);

				// 0 means table rate, 1 means a result correction, 2 means the rate-posting value
				// from the estimate sheet, and 3 means the execution-budget value. Cases 2 and 3
				// are passed as fixed-price corrections.
				switch (ratioCalcType)
				{
					case 0:
						// appendPrice is the disposal result less tmpズレ分. The correction list is
						// null here, and reviseRate 1 leaves the table rate unscaled.
						CalcRatio(ed.共通仮設.Child[0], ed, ed.鏡, (処分費 - tmpズレ分), 共通_local, 1, ed.計算結果補正.ReviseType, null, AssortmentType.CommonTemporary, USER_RATIO_NON, 処分費, 合意比率);
						break;
					case 1:
						// The same call with the stored result corrections. CalcRatio uses the
						// first entry whose Name matches each rate line.
						CalcRatio(ed.共通仮設.Child[0], ed, ed.鏡, (処分費 - tmpズレ分), 共通_local, 1, ed.計算結果補正.ReviseType, ed.計算結果補正.共通仮設項目, AssortmentType.CommonTemporary, USER_RATIO_NON, 処分費, 合意比率);
						break;
					case 2:
					case 3:
						{
							List<Trial.RateItem> list = new List<Trial.RateItem>();
							Trial.RateItem rateItem = new Trial.RateItem();

							rateItem.Name = "共通仮設費率分";

							if (ratioCalcType == 2)
							{
								// Type 2 computes the amount from the rate posting on the rounded
								// direct total. Type 3 uses the budget posting with the direct
								// outside unit price.
								rateItem.Price = ed.率計上.共通仮設計(ed.直接工事.Child[0].合計);
							}
							else
							{
								rateItem.Price = ed.率計上_実行予算.共通仮設計(ed.直接工事.Child[0].OutsidePrice.単価);
							}

							list.Add(rateItem);
							// The posted amount travels as a one-item correction list with
							// PriceFixed. CalcRatio converts it into a rate for display and keeps
							// the posted amount as 金額.
							CalcRatio(ed.共通仮設.Child[0], ed, ed.鏡, (処分費 - tmpズレ分), 共通_local, 1, CalcRes.eReviseType.PriceFixed, list, AssortmentType.CommonTemporary, USER_RATIO_NON, 処分費, 合意比率);
						}
						break;
				}
			}
			else
			{
				//合算は別途計算
				//直工の工種と共通の項目を足し込む
				for (int i = 0; i < ed.共通仮設.Child[0].Child.Count; i++)
				{
					for (int j = 0; j < ed.直接工事.Child[0].Child.Count; j++)
					{
						// Each common temporary work-type group whose name matches a direct work
						// type gets that type's direct total written into its first child, as both
						// 金額 and 単価.
						if (ed.共通仮設.Child[0].Child[i].名称 == ed.直接工事.Child[0].Child[j].名称)
						{
							ed.共通仮設.Child[0].Child[i].Child[0].金額 = ed.直接工事.Child[0].Child[j].合計;
							ed.共通仮設.Child[0].Child[i].Child[0].単価 = ed.直接工事.Child[0].Child[j].合計;
						}
					}
				}

				//仮のOthers削除
				for (int i = 0; i < ed.共通仮設.Child[0].Child.Count; i++)
				{
					// For each Others entry, 単価 is zeroed, and the 金額 of the same-named Assortment
					// node found under each non-Others group is added to its 金額.
					if (ed.共通仮設.Child[0].Child[i].ClassType == EsconCalssType.Others)
					{
						for (int j = 0; j < ed.共通仮設.Child[0].Child.Count; j++)
						{
							if (ed.共通仮設.Child[0].Child[j].ClassType != EsconCalssType.Others)
							{
								ed.共通仮設.Child[0].Child[i].単価 = 0;
								EsconNode tno = ed.共通仮設.Child[0].Child[j].Child.Find(ed.共通仮設.Child[0].Child[i].名称);
								if (tno != null && tno.ClassType == EsconCalssType.Assortment)
								{
									ed.共通仮設.Child[0].Child[i].金額 += tno.金額;
								}
							}
						}
					}
				}

				//共通仮設費額を算出
				//一旦通常の計算してから合算に戻す
				ed.鏡.設計区分 = e設計区分.通常;
				// Running as 通常 with no list computes the rate for the whole job. 設計区分 is set back
				// right after this call, because CalcRatio and the later code read it.
				CalcRatio(ed.共通仮設.Child[0], ed, ed.鏡, 処分費, 共通_local, 1, CalcRes.eReviseType.Price, null, AssortmentType.CommonTemporary, USER_RATIO_NON, 処分費, 合意比率);
				ed.鏡.設計区分 = e設計区分.合算;

				//仮の共通仮設費を工種に足し込む
				double temp共通仮設率 = ed.共通仮設.Child[0].Child.Find("共通仮設費率分").数量;
				ed.共通仮設.Child[0].単価 = 0;
				ed.共通仮設.Child[0].数量 = 0;

				//工種ごとに計算して、工種を足し込む
				int jj = 0;
				for (int i = 0; i < ed.共通仮設.Child[0].Child.Count; i++)
				{
					if (ed.共通仮設.Child[0].Child[i].ClassType == EsconCalssType.Assortment)
					{
						// Each Assortment group is priced as its own node with its disposal share
						// 処分費合算[jj]. The group's 単価, recomputed from its 合計 by the rounding block,
						// is copied to 金額 and summed into the summary.
						CalcRatio(ed.共通仮設.Child[0].Child[i], ed, ed.鏡, 処分費合算[jj], 共通_local, 1, CalcRes.eReviseType.Price, null, AssortmentType.CommonTemporary, temp共通仮設率, 処分費, 合意比率);
						ed.共通仮設.Child[0].Child[i].金額 = ed.共通仮設.Child[0].Child[i].単価;
						ed.共通仮設.Child[0].単価 += ed.共通仮設.Child[0].Child[i].単価;
						ed.共通仮設.Child[0].合計 = ed.共通仮設.Child[0].単価;
						jj++;
					}
				}
			}

			bool Round = true;
			// In agreed revisions, if the rate base is unchanged, the agreed total is restored
			// without rounding.
			if (ed.鏡.設計区分 == e設計区分.合意変更)
			{
				// The comparison checks the rate line's new base against the agreed base held in
				// PriceData[2].
				EsconNode tno = ed.共通仮設.Child[0].FindChild("共通仮設費率分");
				//原価の場合は、単価・数量が変わらないので
				if (tno.単価 == tno.PriceData[2].単価)
				{
					ed.共通仮設.Child[0].合計 = ed.共通仮設.Child[0].PriceData[2].合計;
					ed.共通仮設.Child[0].単価 = ed.共通仮設.Child[0].PriceData[2].単価;
					ed.共通仮設.Child[0].金額 = ed.共通仮設.Child[0].PriceData[2].金額;
					Round = false;
				}
			}
			if (Round)
			{
				// Falls back from "共通仮設費計" to "共通仮設計", and then to the default rounding.
				prd = roundList1["共通仮設費計"];
				if (prd == null)
				{
					prd = roundList1["共通仮設計"];
					if (prd == null)
					{
						prd = new PriceRoundData();
					}
				}

				// The summary's 金額 and 単価 are both set to the rounded total. PriceFieldUpkeep
				// later adds this 単価 to 直接工事費 to form the net cost.
				ed.共通仮設.Child[0].合計 = SMath.Rounds(ed.共通仮設.Child[0].合計,
														(int)prd.種類, ((prd.Length - 1) * -1));
				ed.共通仮設.Child[0].金額 = ed.共通仮設.Child[0].合計;
				ed.共通仮設.Child[0].単価 = ed.共通仮設.Child[0].合計;
			}
		}

		/// <summary>
		/// 現場管理計算
		/// </summary>
		/// <param name="ed">データ</param>
		/// <param name="roundList1">内訳書用丸めデータ</param>
		/// <param name="roundList2">共通率用丸めデータ</param>
		/// <param name="処分費">処分費</param>
		/// <param name="処分費合算">項目ごとの処分費</param>
		private static void PriceFieldUpkeep(ZalvozoData ed, PriceRoundDataList roundList1, PriceRoundDataList roundList2, double 処分費, List<double> 処分費合算, double 合意比率)
		{
			// Cleared first, so an early factory-only return leaves it at 0 for
			// PriceGeneralUpkeep.
			一般管理用現場管理積上控除分 = 0;

			//工場製作のみの場合
			if (ed.鏡.工場製作 == e工場製作.工場のみ)
			{
				ed.現場管理.純工事費.単価 = 0;
				ed.現場管理.Child[0].合計 = 0;
				ed.現場管理.Child[0].金額 = ed.現場管理.Child[0].合計;
				ed.現場管理.Child[0].単価 = ed.現場管理.Child[0].合計;

				// Construction cost is zero for factory-only jobs. General administration then
				// rests on the factory amount alone.
				w工事原価 = 0;

				return;
			}

			// The following pass skips direct items that are site management rate targets. Its
			// summary 合計 feeds the rounding-loss term in the net cost below.
			ed.直接工事.Child[0].合計 = 0;

			//準備費以外の明細をもう一回計算
			Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.FieldUpkeep, roundList1, roundList2, false, ed.鏡,合意比率);

			//現場管理-------

			ed.現場管理.純工事費.数量 = 1;
			ed.現場管理.純工事費.合計 = 1;
			//純工事費
			ed.現場管理.純工事費.単価 = 直接工事費 + ed.共通仮設.Child[0].単価;
			PriceRoundData prd = ed.鏡.丸め["純工事費"];
			// val, the rounded direct plus common temporary, is reused for 工事原価 at the end.
			// Example: 108,000,000 with a rounding loss of 300,000 and a deduction of 500,000
			// gives a base of 107,200,000.
			double val = SMath.Rounds(ed.現場管理.純工事費.単価, (int)prd.種類, ((prd.Length - 1) * -1));
			// Net cost base = rounded (direct + common temporary), less the direct rounding loss,
			// less the common-temporary build-up to deduct.
			ed.現場管理.純工事費.単価 = val - (ed.直接工事.丸め前 - ed.直接工事.Child[0].合計)
										   - 現場管理用共通仮設積上控除分;

			//準備費以外の明細
			ed.現場管理.Child[0].単価 = 0;
			ed.現場管理.Child[0].数量 = 1;
			// This pass skips site management items that are general administration rate targets,
			// and leaves the remaining build-up in the second child.
			Price(ed.現場管理, ed.現場管理, AssortmentType.Classification, AssortmentType.GeneralUpkeep, roundList1, roundList2, false, ed.鏡,合意比率);

			//一般管理用現場管理積上分
			一般管理用現場管理積上控除分 = ed.現場管理.Child[0].Child[1].合計;

			//準備費以外の明細
			ed.現場管理.Child[0].単価 = 0;
			ed.現場管理.Child[0].数量 = 1;
			// Here only the summary subtree is repriced with FieldUpkeep as both kinds, so nothing
			// is skipped. Its second child's total is taken as the full build-up.
			Price(ed.現場管理, ed.現場管理.Child[0], AssortmentType.FieldUpkeep, AssortmentType.FieldUpkeep, roundList1, roundList2, false, ed.鏡,合意比率);

			//現場管理積上分
			double fieldRit2 = ed.現場管理.Child[0].Child[1].合計;

			ed.現場管理.Child[0].単価 = 0;
			ed.現場管理.Child[0].数量 = 1;
			// This pass reprices only the second child, with assortment rounding on. The
			// difference computed next uses the unrounded fieldRit2.
			Price(ed.現場管理, ed.現場管理.Child[0].Child[1], AssortmentType.FieldUpkeep, AssortmentType.FieldUpkeep, roundList1, roundList2, true, ed.鏡,合意比率);

			//一般管理用積上分より現場管理分を減じて行く
			一般管理用現場管理積上控除分 = fieldRit2 - 一般管理用現場管理積上控除分;

			double 現場_local;
			// A big city replaces the regional correction for site management, but the period
			// correction still applies.
			if (ed.鏡.地域補正 != e地域補正.大都市)
			{
				// The regional and period corrections together become the appendRate for the site
				// management table rate.
				現場_local = ed.鏡.現場率地域補正 + ed.鏡.現場率時期補正;
			}
			else
			{
				現場_local = ed.鏡.現場率時期補正;
			}

			//現場管理項目
			if (ed.鏡.設計区分 != e設計区分.合算)
			{
				EsconNode tempNode = ed.共通仮設.Child[0].FindChild("準備費");
				if (tempNode != null)
				{
					// The preparation-cost disposal is removed, so only direct-work disposal stays
					// in the site management base.
					処分費 -= tempNode.処分費;
				}
				else
				{
					処分費 -= ed.共通仮設.処分費;
				}

				int ratioCalcType = GetRatioCalcType(ed);

				switch (ratioCalcType)
				{
					case 0:
						// appendPrice is the disposal less half the direct special-product total,
						// truncated, and here the half is taken under every 積算基準. The last
						// disposal argument is 0, so the 環境対策費 base in CalcRatio is not reduced at
						// this stage.
						CalcRatio(ed.現場管理.Child[0], ed, ed.鏡, (処分費 - SMath.ToRoundDown(ed.直接工事.Child[0].特殊.合計 / 2, 0)), 現場_local, 1, ed.計算結果補正.ReviseType, null, AssortmentType.FieldUpkeep, USER_RATIO_NON, 0, 合意比率);
						break;
					case 1:
						CalcRatio(ed.現場管理.Child[0], ed, ed.鏡, (処分費 - SMath.ToRoundDown(ed.直接工事.Child[0].特殊.合計 / 2, 0)), 現場_local, 1, ed.計算結果補正.ReviseType, ed.計算結果補正.現場管理項目, AssortmentType.FieldUpkeep, USER_RATIO_NON, 0, 合意比率);
						break;
					case 2:
					case 3:
						{
							List<Trial.RateItem> list = new List<Trial.RateItem>();
							Trial.RateItem rateItem = new Trial.RateItem();
							rateItem.Name = "現場管理費率分";

							if (ratioCalcType == 2)
							{
								// Type 2 posts from the net cost base computed above. Type 3 posts
								// from the budget net cost held on ed.
								rateItem.Price = ed.率計上.現場管理計(ed.現場管理.純工事費.単価);
							}
							else
							{
								rateItem.Price = ed.率計上_実行予算.現場管理計(ed.実行予算_純工事費);
							}

							list.Add(rateItem);
							CalcRatio(ed.現場管理.Child[0], ed, ed.鏡, (処分費 - SMath.ToRoundDown(ed.直接工事.Child[0].特殊.合計 / 2, 0)), 現場_local, 1, CalcRes.eReviseType.PriceFixed, list, AssortmentType.FieldUpkeep, USER_RATIO_NON, 0, 合意比率);
						}
						break;
				}
			}
			else
			{
				//合算は別途計算
				//直工と共通仮設の工種と一緒の項目を足し込む
				for (int i = 0; i < ed.現場管理.Child[0].Child.Count; i++)
				{
					for (int j = 0; j < ed.直接工事.Child[0].Child.Count; j++)
					{
						// Each site management work-type group gets the matching direct total in
						// its first child. The same-named common temporary group's total is then
						// added on top.
						if (ed.現場管理.Child[0].Child[i].名称 == ed.直接工事.Child[0].Child[j].名称)
						{
							ed.現場管理.Child[0].Child[i].Child[0].金額 = ed.直接工事.Child[0].Child[j].合計;
							ed.現場管理.Child[0].Child[i].Child[0].単価 = ed.直接工事.Child[0].Child[j].合計;
						}
					}

					for (int j = 0; j < ed.共通仮設.Child[0].Child.Count; j++)
					{
						if (ed.現場管理.Child[0].Child[i].名称 == ed.共通仮設.Child[0].Child[j].名称)
						{
							ed.現場管理.Child[0].Child[i].Child[0].金額 += ed.共通仮設.Child[0].Child[j].合計;
							ed.現場管理.Child[0].Child[i].Child[0].単価 += ed.共通仮設.Child[0].Child[j].合計;
						}
					}
				}

				//仮のOthers削除
				for (int i = 0; i < ed.現場管理.Child[0].Child.Count; i++)
				{
					if (ed.現場管理.Child[0].Child[i].ClassType == EsconCalssType.Others)
					{
						for (int j = 0; j < ed.現場管理.Child[0].Child.Count; j++)
						{
							// The 純工事費 entry is never zeroed or refilled by this loop.
							if (ed.現場管理.Child[0].Child[j].ClassType != EsconCalssType.Others &&
								ed.現場管理.Child[0].Child[i].名称 != "純工事費")
							{
								ed.現場管理.Child[0].Child[i].単価 = 0;
								EsconNode tno = ed.現場管理.Child[0].Child[j].Child.Find(ed.現場管理.Child[0].Child[i].名称);
								if (tno != null && tno.ClassType == EsconCalssType.Assortment)
								{
									ed.現場管理.Child[0].Child[i].金額 = ed.現場管理.Child[0].Child[i].金額 + tno.金額;
								}
							}
						}
					}
				}

				//現場管理
				//一旦通常の計算してから合算に戻す
				ed.鏡.設計区分 = e設計区分.通常;
				CalcRatio(ed.現場管理.Child[0], ed, ed.鏡, (処分費 - SMath.ToRoundDown(ed.直接工事.Child[0].特殊.合計 / 2, 0)), 現場_local, 1, CalcRes.eReviseType.Price, null, AssortmentType.FieldUpkeep, USER_RATIO_NON, 0, 合意比率);
				ed.鏡.設計区分 = e設計区分.合算;

				//仮の現場管理費を工種に足し込む
				double temp現場管理率 = ed.現場管理.Child[0].Child.Find("現場管理費率分").数量;
				ed.現場管理.Child[0].単価 = 0;
				ed.現場管理.Child[0].数量 = 0;
				//工種ごとに計算して、工種を足し込む
				int jj = 0;
				for (int i = 0; i < ed.共通仮設.Child[0].Child.Count; i++)
				{
					if (ed.共通仮設.Child[0].Child[i].ClassType == EsconCalssType.Assortment)
					{
						double 共通仮設処分費 = 0;
						// The preparation disposal of a work type is removed only when that work
						// type has any disposal cost.
						if (処分費合算[jj] != 0)
						{
							// The preparation disposal is read from common temporary child jj + 1,
							// the same offset used when 処分費合算 was built.
							共通仮設処分費 = ed.共通仮設.Child[0].Child[jj + 1].処分費;
						}
						// The base for each type is its share less that preparation disposal, less
						// half the type's own special-product total, truncated.
						CalcRatio(ed.現場管理.Child[0].Child[i], ed, ed.鏡, (処分費合算[jj] - 共通仮設処分費) - SMath.ToRoundDown(ed.直接工事.Child[0].Child[jj].特殊.合計 / 2, 0), 現場_local, 1, CalcRes.eReviseType.Price, null, AssortmentType.FieldUpkeep, temp現場管理率, 0, 合意比率);
						ed.現場管理.Child[0].Child[i].金額 = ed.現場管理.Child[0].Child[i].単価;
						ed.現場管理.Child[0].単価 += ed.現場管理.Child[0].Child[i].単価;
						ed.現場管理.Child[0].合計 = ed.現場管理.Child[0].単価;
						jj++;
					}
				}
			}

			bool Round = true;
			if (ed.鏡.設計区分 == e設計区分.合意変更)
			{
				EsconNode tno = ed.現場管理.Child[0].FindChild("現場管理費率分");
				//原価の場合は、単価・数量が変わらないので
				if (tno.単価 == tno.PriceData[2].単価)
				{
					ed.現場管理.Child[0].合計 = ed.現場管理.Child[0].PriceData[2].合計;
					ed.現場管理.Child[0].単価 = ed.現場管理.Child[0].PriceData[2].単価;
					ed.現場管理.Child[0].金額 = ed.現場管理.Child[0].PriceData[2].金額;
					Round = false;
				}
			}
			if (Round)
			{
				// GetPriceData looks an Assortment up by its 名称, so the summary's own name selects
				// the entry. The CommonTemporary kind argument does not change the lookup.
				prd = GetPriceData(ed.現場管理.Child[0], AssortmentType.CommonTemporary, roundList1);
				ed.現場管理.Child[0].合計 = SMath.Rounds(ed.現場管理.Child[0].合計, (int)prd.種類, ((prd.Length - 1) * -1));
				ed.現場管理.Child[0].金額 = ed.現場管理.Child[0].合計;
				ed.現場管理.Child[0].単価 = ed.現場管理.Child[0].合計;
			}
			// w工事原価 is the rounded sum of val and the site management total, and
			// PriceGeneralUpkeep reads it. Example: 108,000,000 plus 12,345,678, truncated to
			// thousands, gives 120,345,000.
			prd = ed.鏡.丸め["工事原価"];

			// 工事原価を算出
			w工事原価 = SMath.Rounds(val + ed.現場管理.Child[0].単価, (int)prd.種類, ((prd.Length - 1) * -1));

		}

		/// <summary>
		/// 一般管理計算
		/// </summary>
		/// <param name="ed">データ</param>
		/// <param name="roundList1">内訳書用丸めデータ</param>
		/// <param name="roundList2">共通率用丸めデータ</param>
		/// <param name="処分費">処分費</param>
		/// <param name="処分費合算">項目ごとの処分費</param>
		private static void PriceGeneralUpkeep(ZalvozoData ed, PriceRoundDataList roundList1, PriceRoundDataList roundList2, double 処分費, List<double> 処分費合算, double 合意比率)
		{
			// The GeneralUpkeep-filtered direct pass runs only when there is site work. For 工場のみ
			// both 丸め前 and the summary 合計 are 0, so the rounding-loss term below is 0.
			ed.直接工事.Child[0].合計 = 0;
			if (ed.鏡.工場製作 != e工場製作.工場のみ)
			{
				//準備費以外の明細をもう一回計算
				Price(ed.直接工事, ed.直接工事, AssortmentType.Classification, AssortmentType.GeneralUpkeep, roundList1, roundList2, false, ed.鏡,合意比率);
			}

			//工場関連の管理費他
			double factoryVal = 0;
			// Any factory setting other than 無し adds the full factory amount, which PriceFactory
			// has already computed earlier in doCalc.
			if (ed.鏡.工場製作 != e工場製作.無し)
			{
				factoryVal = ed.工場製作.金額;
			}

			//切り捨て部分を算出
			ed.一般管理.工事原価.数量 = 1;
			ed.一般管理.工事原価.合計 = 1;
			// Base = construction cost + factory amount − direct rounding loss − build-up from
			// common temporary and site management that is already counted.
			ed.一般管理.工事原価.単価 = w工事原価 + factoryVal
										 - (ed.直接工事.丸め前 - ed.直接工事.Child[0].合計)
										 - 一般管理用共通仮設積上控除分 - 一般管理用現場管理積上控除分;
			// Example: 工事原価 120,345,000 plus factory 10,000,000, less a loss of 300,000 and
			// deductions of 500,000 and 200,000, gives 129,345,000. 合計 is set to the same value.
			ed.一般管理.工事原価.合計 = ed.一般管理.工事原価.単価;

			//準備費以外の明細
			Price(ed.一般管理, ed.一般管理, AssortmentType.GeneralUpkeep, AssortmentType.GeneralUpkeep, roundList1, roundList2, true, ed.鏡,合意比率);

			//一般管理-------
			ed.一般管理.積上分 = ed.一般管理.Child[0].合計;

			//一般管理項目---------------------------------------------

			if (ed.鏡.設計区分 != e設計区分.合算)
			{
				EsconNode tempNode = ed.共通仮設.Child[0].FindChild("準備費");

				if (tempNode != null)
				{
					処分費 -= tempNode.処分費;
				}
				else
				{
					処分費 -= ed.共通仮設.処分費;
				}

				// ratioCalcType is also passed to Calc契約保証, which uses it to decide how the
				// guarantee rate is chosen.
				int ratioCalcType = GetRatioCalcType(ed);

				switch (ratioCalcType)
				{
					case 0:
						// The advance-payment setting is passed as the revise rate, so it
						// multiplies the table rate.
						CalcRatio(ed.一般管理.Child[0], ed, ed.鏡, 処分費, 0, ed.鏡.前払金, ed.計算結果補正.ReviseType, null, AssortmentType.GeneralUpkeep, USER_RATIO_NON, 0, 合意比率);
						break;
					case 1:
						CalcRatio(ed.一般管理.Child[0], ed, ed.鏡, 処分費, 0, ed.鏡.前払金, ed.計算結果補正.ReviseType, ed.計算結果補正.一般管理項目, AssortmentType.GeneralUpkeep, USER_RATIO_NON, 0, 合意比率);
						break;
					case 2:
					case 3:
						{
							List<Trial.RateItem> list = new List<Trial.RateItem>();
							Trial.RateItem rateItem = new Trial.RateItem();

							rateItem.Name = "一般管理費率分";

							if (ratioCalcType == 2)
							{
								// Type 2 posts from this stage's base, 工事原価.単価. Type 3 posts from
								// the budget construction cost held on ed.
								rateItem.Price = ed.率計上.一般管理計(ed.一般管理.工事原価.単価);
							}
							else
							{
								rateItem.Price = ed.率計上_実行予算.一般管理計(ed.実行予算_工事原価);
							}

							list.Add(rateItem);
							CalcRatio(ed.一般管理.Child[0], ed, ed.鏡, 処分費, 0, ed.鏡.前払金, CalcRes.eReviseType.PriceFixed, list, AssortmentType.GeneralUpkeep, USER_RATIO_NON, 0, 合意比率);
						}
						break;
				}

				//契約保証費
				Calc契約保証(ed, ratioCalcType, roundList1, roundList2, 合意比率);
			}
			else
			{
				//合算は別途計算
				//直工と共通仮設現場管理の工種と一緒の項目を足し込む
				for (int i = 0; i < ed.一般管理.Child[0].Child.Count; i++)
				{
					for (int j = 0; j < ed.直接工事.Child[0].Child.Count; j++)
					{
						if (ed.一般管理.Child[0].Child[i].名称 == ed.直接工事.Child[0].Child[j].名称)
						{
							// Each general administration work-type group collects the matching
							// direct total, then adds the same-named common temporary and site
							// management group totals into its first child.
							ed.一般管理.Child[0].Child[i].Child[0].金額 = ed.直接工事.Child[0].Child[j].合計;
							ed.一般管理.Child[0].Child[i].Child[0].単価 = ed.直接工事.Child[0].Child[j].合計;
						}
					}

					for (int j = 0; j < ed.共通仮設.Child[0].Child.Count; j++)
					{
						if (ed.一般管理.Child[0].Child[i].名称 == ed.共通仮設.Child[0].Child[j].名称)
						{
							ed.一般管理.Child[0].Child[i].Child[0].金額 += ed.共通仮設.Child[0].Child[j].合計;
							ed.一般管理.Child[0].Child[i].Child[0].単価 += ed.共通仮設.Child[0].Child[j].合計;
						}
					}

					for (int j = 0; j < ed.現場管理.Child[0].Child.Count; j++)
					{
						if (ed.一般管理.Child[0].Child[i].名称 == ed.現場管理.Child[0].Child[j].名称)
						{
							ed.一般管理.Child[0].Child[i].Child[0].金額 += ed.現場管理.Child[0].Child[j].合計;
							ed.一般管理.Child[0].Child[i].Child[0].単価 += ed.現場管理.Child[0].Child[j].合計;
						}
					}
				}

				//仮のOthers削除
				for (int i = 0; i < ed.一般管理.Child[0].Child.Count; i++)
				{
					if (ed.一般管理.Child[0].Child[i].ClassType == EsconCalssType.Others)
					{
						for (int j = 0; j < ed.一般管理.Child[0].Child.Count; j++)
						{
							if (ed.一般管理.Child[0].Child[j].ClassType != EsconCalssType.Others)
							{
								ed.一般管理.Child[0].Child[i].単価 = 0;
								EsconNode tno = ed.一般管理.Child[0].Child[j].Child.Find(ed.一般管理.Child[0].Child[i].名称);
								if (tno != null && tno.ClassType == EsconCalssType.Assortment)
								{
									ed.一般管理.Child[0].Child[i].金額 = ed.一般管理.Child[0].Child[i].金額 + tno.金額;
								}
							}
						}
					}
				}

				//一般管理
				//一旦通常の計算してから合算に戻す
				ed.鏡.設計区分 = e設計区分.通常;
				CalcRatio(ed.一般管理.Child[0], ed, ed.鏡, 処分費, 0, ed.鏡.前払金, CalcRes.eReviseType.Price, null, AssortmentType.GeneralUpkeep, USER_RATIO_NON, 0, 合意比率);
				ed.鏡.設計区分 = e設計区分.合算;

				//仮の一般管理費を工種に足し込む
				double temp一般管理率 = ed.一般管理.Child[0].Child.Find("一般管理費率分").数量;
				ed.一般管理.Child[0].単価 = 0;
				ed.一般管理.Child[0].数量 = 0;
				//工種ごとに計算して、工種を足し込む
				int jj = 0;
				for (int i = 0; i < ed.共通仮設.Child[0].Child.Count; i++)
				{
					if (ed.共通仮設.Child[0].Child[i].ClassType == EsconCalssType.Assortment)
					{
						double 共通仮設処分費 = 0;
						if (処分費合算[jj] != 0)
						{
							共通仮設処分費 = ed.共通仮設.Child[0].Child[jj + 1].処分費;
						}
						// 前払金 is passed as reviseRate here too, and temp一般管理率 as constRatio, so
						// each work type uses the whole-job percentage.
						CalcRatio(ed.一般管理.Child[0].Child[i], ed, ed.鏡, (処分費合算[jj] - 共通仮設処分費), 0, ed.鏡.前払金, CalcRes.eReviseType.Price, null, AssortmentType.GeneralUpkeep, temp一般管理率, 0, 合意比率);
						ed.一般管理.Child[0].Child[i].金額 = ed.一般管理.Child[0].Child[i].単価;
						ed.一般管理.Child[0].単価 += ed.一般管理.Child[0].Child[i].単価;
						ed.一般管理.Child[0].合計 = ed.一般管理.Child[0].単価;
						jj++;
					}
				}
			}
			bool Round = true;
			if (ed.鏡.設計区分 == e設計区分.合意変更)
			{
				EsconNode tno = ed.一般管理.Child[0].FindChild("一般管理費率分");
				//原価の場合は、単価・数量が変わらないので
				if (tno.単価 == tno.PriceData[2].単価)
				{
					ed.一般管理.Child[0].合計 = ed.一般管理.Child[0].PriceData[2].合計;
					ed.一般管理.Child[0].単価 = ed.一般管理.Child[0].PriceData[2].単価;
					ed.一般管理.Child[0].金額 = ed.一般管理.Child[0].PriceData[2].金額;
					Round = false;
				}
			}
			if (Round)
			{
				PriceRoundData prd = GetPriceData(ed.一般管理.Child[0], AssortmentType.CommonTemporary, roundList1);
				ed.一般管理.Child[0].合計 = SMath.Rounds(ed.一般管理.Child[0].合計, (int)prd.種類, ((prd.Length - 1) * -1));
				ed.一般管理.Child[0].金額 = ed.一般管理.Child[0].合計;
				ed.一般管理.Child[0].単価 = ed.一般管理.Child[0].合計;
			}

		}
		/// <summary>
		/// Adds or refreshes the contract guarantee line under general administration and adds its
		/// amount into the group total. Normal designs remove the line and build it again, so it
		/// never appears twice.
		/// </summary>
		private static void Calc契約保証(ZalvozoData ed, int rct, PriceRoundDataList roundList1, PriceRoundDataList roundList2, double 合意比率)
		{
			// The guarantee line may not exist yet. Each branch below checks for null before using
			// it.
			EsconNode nd契約保証 = ed.一般管理.Child[0].FindChild("契約保証");
			// In an agreed design the line is never created here. Only an existing line is priced
			// and its amount added.
			if (ed.鏡.設計区分 == e設計区分.合意)
			{
				if (nd契約保証 != null)
				{
					if (ed.鏡.合意方式 == e合意方式.個別)
					{
						if (nd契約保証.UserCost != 0)
						{
							nd契約保証.金額 = nd契約保証.UserCost;
							nd契約保証.規格 = "";
							// The unit price is the amount divided back by the guarantee rate.
							// Example: 50,000 at 0.05% gives 100,000,000.
							nd契約保証.単価 = nd契約保証.金額 / (ed.鏡.契約保証補正 / 100);
							nd契約保証.数量 = ed.鏡.契約保証補正;
						}
						else
						{
							Calc契約保証2(ed, nd契約保証, rct, roundList1, roundList2, 合意比率);
						}
					}
					else
					{
						// Lump-sum method: the original amount times the agreed ratio, truncated
						// to yen. Example: 40,000 × 0.95 gives 38,000, and the unit price is
						// back-calculated from the guarantee rate.
						nd契約保証.金額 = SMath.ToRoundDown(nd契約保証.Original.金額 * 合意比率, 0);
						nd契約保証.単価 = nd契約保証.金額 / (ed.鏡.契約保証補正 / 100);
						nd契約保証.規格 = nd契約保証.Original.金額.ToString("###,###,###,###,###,###,###,###,##0") + " × " + 合意比率.ToString("#0.00000");
						nd契約保証.数量 = ed.鏡.契約保証補正;
					}
					// The guarantee amount is added to the general administration summary 合計 after
					// the rate lines, so the summary includes it.
					ed.一般管理.Child[0].合計 += nd契約保証.金額;
				}
			}
			else if (ed.鏡.設計区分 == e設計区分.合意変更)
			{
				if (nd契約保証 == null)
					return;
				bool Round = true;
				EsconNode nd一般管理費率分 = ed.一般管理.Child[0].FindChild("一般管理費率分");
				// The line's base is the general administration rate base, and its quantity is the
				// guarantee correction.
				nd契約保証.単価 = nd一般管理費率分.単価;
				nd契約保証.数量 = ed.鏡.契約保証補正;
				double r1 = nd一般管理費率分.単価;
				double r2 = nd契約保証.PriceData[2].金額 / nd契約保証.PriceData[2].単価;
				double r3 = nd契約保証.数量 / nd契約保証.PriceData[2].数量;
				// Example: a base of 100,000,000, an agreed amount of 40,000 over an agreed base
				// of 100,000,000, and an unchanged quantity give 元単価 40,000.
				nd契約保証.元単価 = r1 * r2 * r3;
				nd契約保証.金額 = nd契約保証.元単価;
				nd契約保証.規格 = "";
				// An unchanged base restores the agreed unit price and amount without rounding,
				// and the amount is added to the total directly.
				if (nd一般管理費率分.単価 == nd一般管理費率分.PriceData[2].単価)
				{
					nd契約保証.単価 = nd契約保証.PriceData[2].単価;
					nd契約保証.金額 = nd契約保証.PriceData[2].金額;
					ed.一般管理.Child[0].合計 += nd契約保証.金額;
					Round = false;
				}
				if (Round)
				{
					PriceRoundData prd = GetPriceData(nd契約保証, AssortmentType.Classification, ed.鏡.丸め);
					nd契約保証.金額 = SMath.Rounds(nd契約保証.金額, (int)prd.種類, ((prd.Length - 1) * -1));
					ed.一般管理.Child[0].合計 += nd契約保証.金額;
				}
			}
			else
			{
				if (nd契約保証 != null)
				{
					// RemoveChild runs even when the guarantee is now switched off, so turning it
					// off clears the line on the next run.
					ed.一般管理.Child[0].RemoveChild(nd契約保証);
				}
				if (ed.鏡.契約保証 != e契約保証.無し && ed.鏡.契約保証表示 == true)
				{
					nd契約保証 = new Ratio("契約保証");
					Calc契約保証2(ed, nd契約保証, rct, roundList1, roundList2, 合意比率);
					ed.一般管理.Child[0].AppendChild(nd契約保証);
					ed.一般管理.Child[0].合計 += nd契約保証.金額;
				}
			}
		}
		/// <summary>
		/// 契約保証費
		/// </summary>
		/// <param name="ed"></param>
		/// <param name="en"></param>
		/// <param name="rct"></param>
		/// <param name="roundList1"></param>
		/// <param name="roundList2"></param>
		/// <param name="合意比率"></param>
		private static void Calc契約保証2(ZalvozoData ed, EsconNode en, int rct, PriceRoundDataList roundList1, PriceRoundDataList roundList2, double 合意比率)
		{
			// The guarantee uses the general administration base as its unit price and the
			// guarantee correction as a percentage.
			EsconNode nd一般管理費率分 = ed.一般管理.Child[0].FindChild("一般管理費率分");
			//比率計算の場合と計算後は通常通り
			if (rct == 0 || (rct == 1 && ed.計算結果補正.ReviseType == CalcRes.eReviseType.Price) || rct == 2)
			{
				// Reached for rct 0 or 2, or for rct 1 with a Price correction. In each case the
				// line's base and 合計 start from the general administration rate base.
				en.単価 = nd一般管理費率分.単価;
				en.合計 = nd一般管理費率分.単価;
				if (rct == 0 || rct == 2)
				{
					en.数量 = ed.鏡.契約保証補正;
				}
				else
				{
					foreach (Trial.RateItem ri in ed.計算結果補正.一般管理項目)
					{
						//名称チェック
						if (en.名称 == ri.Name)
						{
							// The loop does not break, so when several items share the name, the
							// last match sets 数量.
							en.数量 = ri.Price;
						}
					}
				}
				// Example: base 100,000,000 × 0.04% gives 40,000, then rounded with the "契約保証"
				// setting.
				en.金額 = en.合計 * (en.数量 / 100);
				PriceRoundData prd = roundList1["契約保証"];
				// A missing "契約保証" entry falls back to truncation to whole yen.
				if (prd != null)
				{
					en.金額 = SMath.Rounds(en.金額, (int)prd.種類, ((prd.Length - 1) * -1));
				}
				else
				{
					en.金額 = SMath.ToRoundDown(en.金額, 0);
				}
				en.規格 = en.合計.ToString("###,###,###,###,###,###,###,###,###,##0") + "×" + en.数量.ToString("0.00") + "%";
				// 合計 is overwritten with the rounded amount only after 規格 is built, so the text
				// still shows the base.
				en.合計 = en.金額;
			}
			//計算後の補正の場合
			else if (rct == 1)
			{
				double price = 0;
				double ratio = 0;
				foreach (Trial.RateItem ri in ed.計算結果補正.一般管理項目)
				{
					//名称チェック
					if (en.名称 == ri.Name)
					{
						// Reached for rct 1 with any revise type other than Price, and only
						// PriceFixed gets past the check below. The entered amount becomes 金額, and
						// the rate is derived from it.
						ratio = ri.Price;
						//金額補正以外は対象外
						if (ed.計算結果補正.ReviseType != CalcRes.eReviseType.Price &&
								ed.計算結果補正.ReviseType != CalcRes.eReviseType.PriceFixed)
						{
							break;
						}
						// A price correction is converted to a rate of the base, truncated to 2
						// decimals. A zero price gives rate 0.
						double dRatio = nd一般管理費率分.単価 / 100;
						price = ratio;
						if (price != 0)
						{
							// Example: an amount of 45,000 on a base of 100,000,000 gives 45,000 /
							// 1,000,000 = 0.045, truncated to 0.04.
							ratio = SMath.ToRoundDown(ratio / dRatio, 2);
						}
						else
						{
							ratio = 0;
						}
						en.数量 = ratio;
						en.金額 = price;
						en.規格 = nd一般管理費率分.単価.ToString("###,###,###,###,###,###,###,###,###,##0") + "×" + en.数量.ToString("0.00") + "%";
						en.合計 = en.金額;
						break;
					}
				}
			}
			//新規作成の場合
			else if (rct == 3)
			{
				en = new Ratio("契約保証");
			}

		}

		/// <summary>
		/// 工場製作費
		/// </summary>
		/// <param name="ed">プロジェクト</param>
		/// <param name="roundList1">内訳書用丸めデータ</param>
		/// <param name="roundList2">共通率用丸めデータ</param>
		/// <param name="処分費">処分費合計</param>
		/// <param name="処分費合算">項目ごとの処分費</param>
		/// <param name="合意比率">合意比率</param>
		private static void PriceFactory(ZalvozoData ed, PriceRoundDataList roundList1, PriceRoundDataList roundList2, double 処分費, List<double> 処分費合算, double 合意比率)
		{
			// All factory outputs are cleared first, so with 無し the early return leaves every line
			// at 0 and keeps no figures from an earlier run.
			ed.工場製作.Child[0].合計 = 0;
			ed.工場製作.Child[0].単価 = 0;
			ed.工場製作.Child[0].金額 = 0;

			ed.工場製作.間接労務費.合計 = 0;
			ed.工場製作.間接労務費.単価 = ed.工場製作.間接労務費.合計;
			ed.工場製作.間接労務費.金額 = 0;
			ed.工場製作.間接労務費.規格 = "";

			ed.工場製作.工場管理費.合計 = 0;
			ed.工場製作.工場管理費.単価 = ed.工場製作.間接労務費.合計;
			ed.工場製作.工場管理費.金額 = 0;
			ed.工場製作.工場管理費.規格 = "";

			//工場製作無しの場合
			if (ed.鏡.工場製作 == e工場製作.無し)
			{
				return;
			}

			// The Factory pass in Price first clears each child's 率対象 flags. It then sums the 労務
			// and 塗装 subtotals, which PriceBase fills from direct-labour and factory-painted
			// items.
			ed.工場製作.Child[0].合計 = 0;
			ed.工場製作.Child[0].労務.合計 = 0;

			//労務対象金額を算出

			Price(ed.工場製作, ed.工場製作, AssortmentType.Classification, AssortmentType.Factory, roundList1, roundList2, false, ed.鏡,合意比率);

			//労務対象金額
			double roumAmount = ed.工場製作.Child[0].労務.合計;
			//表面処理費総額
			double Sum_Paint = ed.工場製作.Child[0].塗装.合計;

			double rate = 0;
			// The digit position is derived from the length of 位置. Example: 1000 has 4 digits,
			// giving -3, which rounds to thousands.
			int dRoundkbn = -(ed.鏡.丸め["間接労務費"].位置.ToString().Length - 1);

			//間接労務費
			if (!ed.計算結果補正.Revise)
			{
				// Without result corrections the cover's rate is used. It is stored in both 数量 and
				// 割戻, like the other rate lines.
				rate = ed.鏡.間接労務費率;
				ed.工場製作.間接労務費.数量 = rate;
				ed.工場製作.間接労務費.割戻 = rate;

				//合意率の計算
				if (ed.鏡.設計区分 == e設計区分.合意)
				{
					// 対象金額 records the labour base. Agreed revisions compare it with the new base
					// to detect an unchanged base.
					ed.工場製作.間接労務費.対象金額 = roumAmount;
					if (ed.鏡.合意方式 == e合意方式.個別)
					{
						if (ed.工場製作.間接労務費.UserCost != 0)
						{
							ed.工場製作.間接労務費.合計 = ed.工場製作.間接労務費.UserCost;
							// With a user cost, the labour base is back-calculated. Example:
							// 300,000 at 15% gives 2,000,000. A zero rate would divide by zero.
							roumAmount = SMath.ToRoundDown(Convert.ToDouble((decimal)ed.工場製作.間接労務費.合計
								/ ((decimal)rate * 0.01M)), 0);
						}
						else
						{
							// Example: a labour base of 2,000,000 at 15% gives 300,000 before
							// rounding with the 間接労務費 entry.
							ed.工場製作.間接労務費.合計 = SMath.Rounds(Convert.ToDouble((decimal)roumAmount * (decimal)rate) / 100, (int)ed.鏡.丸め["間接労務費"].種類, dRoundkbn);
						}
					}
					else
					{
						// Lump-sum method: the agreement-base amount (PriceData[1]) times the
						// agreed ratio, rounded. The labour base is then back-calculated from it
						// for display.
						ed.工場製作.間接労務費.合計 = SMath.Rounds(ed.工場製作.間接労務費.PriceData[1].金額 * 合意比率, (int)ed.鏡.丸め["間接労務費"].種類, dRoundkbn);
						roumAmount = SMath.ToRoundDown(Convert.ToDouble((decimal)ed.工場製作.間接労務費.合計
								/ ((decimal)rate * 0.01M)), 0);
					}
				}
				else if(ed.鏡.設計区分 == e設計区分.合意変更)
				{
					// r1 is the new base, r2 the agreed amount over the agreed base, and r3 the
					// change in rate. Example: 2,100,000 × (300,000 / 2,000,000) × 1 gives
					// 315,000, which is then rounded.
					double r1 = roumAmount;
					double r2 = ed.工場製作.間接労務費.PriceData[2].金額 / ed.工場製作.間接労務費.PriceData[2].単価;
					double r3 = ed.工場製作.間接労務費.数量 / ed.工場製作.間接労務費.PriceData[2].数量;
					// An unchanged base restores the agreed base and amount. 元単価 is still
					// recomputed, but from the agreed base.
					if (roumAmount == ed.工場製作.間接労務費.対象金額)
					{
						r1 = ed.工場製作.間接労務費.PriceData[2].単価;
						roumAmount = r1;
						ed.工場製作.間接労務費.元単価 = r1 * r2 * r3;
						ed.工場製作.間接労務費.合計 = ed.工場製作.間接労務費.PriceData[2].金額;
					}
					else
					{
						ed.工場製作.間接労務費.元単価 = r1 * r2 * r3;
						ed.工場製作.間接労務費.合計 = ed.工場製作.間接労務費.元単価;
						ed.工場製作.間接労務費.合計 = SMath.Rounds(ed.工場製作.間接労務費.合計, (int)ed.鏡.丸め["間接労務費"].種類, dRoundkbn);
					}
				}
				else
				{
					ed.工場製作.間接労務費.合計 = SMath.Rounds(Convert.ToDouble((decimal)roumAmount * (decimal)rate) / 100, (int)ed.鏡.丸め["間接労務費"].種類, dRoundkbn);
				}
			}
			//金額補正の場合
			else if (ed.計算結果補正.Revise && ed.計算結果補正.ReviseType == CalcRes.eReviseType.Price)
			{
				ed.工場製作.間接労務費.合計 = ed.計算結果補正.間接労務費;

				// The rate shown is derived from the entered amount. Example: 300,000 / 2,000,000
				// gives 15.00%.
				rate = SMath.ToHalfAdjust(((ed.計算結果補正.間接労務費 / roumAmount) * 100), 2);
				ed.工場製作.間接労務費.数量 = rate;
				ed.工場製作.間接労務費.割戻 = rate;
			}
			//比率補正の場合
			else if (ed.計算結果補正.Revise && ed.計算結果補正.ReviseType == CalcRes.eReviseType.Ratio)
			{
				rate = ed.計算結果補正.間接労務費;
				// double.MinValue marks a missing ratio entry. It is treated as 0%.
				if (rate == double.MinValue)
				{
					rate = 0;
				}
				ed.工場製作.間接労務費.数量 = rate;
				ed.工場製作.間接労務費.割戻 = rate;

				ed.工場製作.間接労務費.合計 = SMath.Rounds(Convert.ToDouble((decimal)roumAmount * (decimal)rate) / 100, (int)ed.鏡.丸め["間接労務費"].種類, dRoundkbn);
			}

			// 間接労務費対象額 and 単価 receive the base, which the agreed branches may have
			// back-calculated.
			ed.工場製作.間接労務費対象額 = roumAmount;
			ed.工場製作.間接労務費.単価 = roumAmount;
			ed.工場製作.間接労務費.金額 = ed.工場製作.間接労務費.合計;
			// Example: a base of 2,000,000 at rate 15 gives the text "2,000,000 × 15.00%". Agreed
			// revisions blank it just below.
			ed.工場製作.間接労務費.規格 = roumAmount.ToString("###,###,###,##0") + " × " + rate.ToString("0.00") + "%";
			if (ed.鏡.設計区分 == e設計区分.合意変更)
			{
				ed.工場製作.間接労務費.規格 = "";
			}

			//工場管理費の算出対象を算出
			roumAmount = ed.工場製作.Child[0].合計 + ed.工場製作.間接労務費.合計 - Sum_Paint;

			//工場管理費
			ed.工場製作.工場管理費.数量 = ed.鏡.工場管理費率;
			// The factory management base is the fabrication total plus the indirect labour just
			// computed, less all surface-treatment amounts. Example: 20,000,000 + 300,000 −
			// 1,300,000 gives 19,000,000.
			ed.工場製作.工場管理費.割戻 = ed.鏡.工場管理費率;
			rate = 0;
			dRoundkbn = -(ed.鏡.丸め["工場管理費"].位置.ToString().Length - 1);

			//工場管理費
			if (!ed.計算結果補正.Revise)
			{
				rate = ed.鏡.工場管理費率;
				ed.工場製作.工場管理費.数量 = rate;
				ed.工場製作.工場管理費.割戻 = rate;

				//合意率の計算
				if (ed.鏡.設計区分 == e設計区分.合意)
				{
					// The same agreed-design handling as for indirect labour, using the 工場管理費
					// line's own PriceData, UserCost and rounding entry.
					ed.工場製作.工場管理費.対象金額 = roumAmount;
					if (ed.鏡.合意方式 == e合意方式.個別)
					{
						if (ed.工場製作.工場管理費.UserCost != 0)
						{
							ed.工場製作.工場管理費.合計 = ed.工場製作.工場管理費.UserCost;
							roumAmount = SMath.ToRoundDown(Convert.ToDouble((decimal)ed.工場製作.工場管理費.合計
								/ ((decimal)rate * 0.01M)), 0);
						}
						else
						{
							ed.工場製作.工場管理費.合計 = SMath.Rounds(Convert.ToDouble((decimal)roumAmount * (decimal)rate) / 100, (int)ed.鏡.丸め["工場管理費"].種類, dRoundkbn);
						}
					}
					else
					{
						ed.工場製作.工場管理費.合計 = SMath.Rounds(ed.工場製作.工場管理費.PriceData[1].金額 * 合意比率, (int)ed.鏡.丸め["工場管理費"].種類, dRoundkbn);
						roumAmount = SMath.ToRoundDown(Convert.ToDouble((decimal)ed.工場製作.工場管理費.合計
								/ ((decimal)rate * 0.01M)), 0);
					}
				}
				else if(ed.鏡.設計区分 == e設計区分.合意変更)
				{
					double r1 = roumAmount;
					double r2 = ed.工場製作.工場管理費.PriceData[2].金額 / ed.工場製作.工場管理費.PriceData[2].単価;
					double r3 = ed.工場製作.工場管理費.数量 / ed.工場製作.工場管理費.PriceData[2].数量;
					if (roumAmount == ed.工場製作.工場管理費.対象金額)
					{
						r1 = ed.工場製作.工場管理費.PriceData[2].単価;
						roumAmount = r1;
						ed.工場製作.工場管理費.元単価 = r1 * r2 * r3;
						ed.工場製作.工場管理費.合計 = ed.工場製作.工場管理費.PriceData[2].金額;
					}
					else
					{
						ed.工場製作.工場管理費.元単価 = r1 * r2 * r3;
						ed.工場製作.工場管理費.合計 = ed.工場製作.工場管理費.元単価;
						ed.工場製作.工場管理費.合計 = SMath.Rounds(ed.工場製作.工場管理費.合計, (int)ed.鏡.丸め["工場管理費"].種類, dRoundkbn);
					}
				}
				else
				{
					ed.工場製作.工場管理費.合計 = SMath.Rounds(Convert.ToDouble((decimal)roumAmount * (decimal)rate) / 100, (int)ed.鏡.丸め["工場管理費"].種類, dRoundkbn);
				}
			}
			//金額補正の場合
			else if (ed.計算結果補正.Revise && ed.計算結果補正.ReviseType == CalcRes.eReviseType.Price)
			{
				ed.工場製作.工場管理費.合計 = ed.計算結果補正.工場管理費;

				rate = SMath.ToHalfAdjust(((ed.計算結果補正.工場管理費 / roumAmount) * 100), 2);
				ed.工場製作.工場管理費.数量 = rate;
				ed.工場製作.工場管理費.割戻 = rate;
			}
			//比率補正の場合
			else if (ed.計算結果補正.Revise && ed.計算結果補正.ReviseType == CalcRes.eReviseType.Ratio)
			{
				rate = ed.計算結果補正.工場管理費;
				if (rate == double.MinValue)
				{
					rate = 0;
				}
				ed.工場製作.工場管理費.数量 = rate;
				ed.工場製作.工場管理費.割戻 = rate;

				ed.工場製作.工場管理費.合計 = SMath.Rounds(Convert.ToDouble((decimal)roumAmount * (decimal)rate) / 100, (int)ed.鏡.丸め["工場管理費"].種類, dRoundkbn);
			}

			ed.工場製作.工場管理費対象額 = roumAmount;
			ed.工場製作.工場管理費.単価 = roumAmount;
			ed.工場製作.工場管理費.金額 = ed.工場製作.工場管理費.合計;
			ed.工場製作.工場管理費.規格 = roumAmount.ToString("###,###,###,##0") + " × " + rate.ToString("0.00") + "%";
			if (ed.鏡.設計区分 == e設計区分.合意変更)
			{
				ed.工場製作.工場管理費.規格 = "";
			}
			// Both overheads are added on top of the fabrication total.
			ed.工場製作.Child[0].合計 = ed.工場製作.Child[0].合計 + ed.工場製作.間接労務費.合計 + ed.工場製作.工場管理費.合計;
			ed.工場製作.Child[0].数量 = 1;
			ed.工場製作.Child[0].金額 = ed.工場製作.Child[0].合計;
			// The factory tree's top node mirrors the summary, so PriceGeneralUpkeep can read
			// ed.工場製作.金額.
			ed.工場製作.合計 = ed.工場製作.Child[0].合計;
			ed.工場製作.数量 = 1;
			ed.工場製作.金額 = ed.工場製作.合計;
		}

		/// <summary>
		/// 処分費の積み上げを算出する単価の算出
		/// </summary>
		/// <param name="ed">データ全体</param>
		/// <param name="処分費直工">直接工事の処分費合計</param>
		/// <param name="処分費共通仮設">共通仮設全体の処分費合計</param>
		/// <param name="直工単価">直接工事の単価</param>
		/// <returns></returns>
		private static double Price処分費(ZalvozoData ed, double 処分費直工, double 処分費共通仮設, double 直工単価)
		{
			// Returns the disposal amount to add to the common temporary base. Below 3% of the
			// base and below the limit, only the common temporary part is returned. Otherwise the
			// result is the limited total less the direct disposal.
			double 合計 = 処分費直工 + 処分費共通仮設;

			bool 丸め = false;
			bool 超過 = false;
			// Example: direct 1,000,000 and common 200,000 on a base of 100,000,000 give about
			// 1.2%, which is below 3%, so 200,000 is returned.
			if (合計 / (直工単価 + 処分費共通仮設) > 0.03)
			{
				// Example: a base of 100,000,000 caps the disposal at 3,000,000. With direct
				// disposal of 2,500,000, the result is 500,000.
				合計 = SMath.ToRoundDown((直工単価 + 処分費共通仮設) * 0.03, 0);
				丸め = true;
			}
			else if (合計 < MAX_処分費)
			{
				return 処分費共通仮設;
			}

			// Example: base 2,000,000,000 with direct 28,000,000 and common 7,000,000 is below 3%,
			// but the sum of 35,000,000 reaches the limit. It is cut to 30,000,000, and the result
			// is 2,000,000.
			if (合計 > MAX_処分費)
			{
				合計 = MAX_処分費;
				超過 = true;
			}

			if (丸め)
			{
				if (超過)
				{
					// The result is negative when the direct disposal alone exceeds the limited
					// total.
					return (-処分費直工) + 合計;
				}
				else
				{
					return (-処分費直工) + (合計);
				}
			}
			else
			{
				return (-処分費直工) + (合計);
			}
		}

		/// <summary>
		/// 明細を計算する
		/// </summary>
		/// <param name="topNode">単価計算ルートノード</param>
		/// <param name="node">単価計算ノード</param>
		/// <param name="assortment">単価計算種類</param>
		/// <param name="ratioAssortment">率計算の対象(分類、共通仮設、現場管理、一般管理)</param>
		/// <param name="roundList1">内訳書用丸めデータ</param>
		/// <param name="roundList2">共通率用丸めデータ</param>
		/// <param name="AssortmentRound2">積上の丸め</param>
		/// <returns></returns>
		public static bool Price(EsconNode topNode, EsconNode node, AssortmentType assortment, AssortmentType ratioAssortment, PriceRoundDataList roundList1, PriceRoundDataList roundList2, bool AssortmentRound2, Cover 鏡, double 合意比率)
		{
			// Wraps the arguments into a CalcPriceOption and runs the recursive Price.
			// AssortmentRound is always true here, so budget-mode outside prices of Assortment
			// nodes round half-up with position -1.
			CalcPriceOption cpo = new CalcPriceOption();

			cpo.topNode = topNode;				//指定ノード
			cpo.assortment = assortment;				//分類
			cpo.ratioAssortment = ratioAssortment;		//掛け率計算
			cpo.roundList1 = roundList1;			//丸め情報1
			cpo.roundList2 = roundList2;			//丸め情報2
			cpo.AssortmentRound = true;
			//最終的な金額の丸めかどうか（丸設定の見積調書よう
			cpo.AssortmentRound2 = AssortmentRound2;
			// Without a cover the design is treated as normal, and the agreed ratio stays 1.
			cpo.合意比率 = 1;
			//折戻
			if (鏡 != null)
			{
				cpo.設計区分 = 鏡.設計区分;
				cpo.合意方式 = 鏡.合意方式;
				cpo.合意比率 = 合意比率;
			}
			else
			{
				cpo.設計区分 = e設計区分.通常;
			}

			return Price(node, cpo);
		}
		/// <summary>
		/// 見積調書に表示する工事価格算出
		/// </summary>
		/// <param name="ed"></param>
		private static void 工事価格丸め(ZalvozoData ed)
		{
			//一般管理費を調整を行う
			if (ed.鏡.設計区分 == e設計区分.合算)
			{
				// In a combined design, num counts the 一般管理費率分 lines found, one per work-type
				// group, and 工事価格 is read with that same index.
				int num = 0;
				double totalChouseiKin = 0;
				foreach (EsconNode n1 in ed.一般管理.Child[0].Child)
				{
					if (n1.ClassType == EsconCalssType.Assortment)
					{
						foreach (EsconNode n2 in n1.Child)
						{
							if (n2.ClassType == EsconCalssType.Ratio && n2.名称 == "一般管理費率分" &&
								ed.鏡.丸め.Count > 0)
							{
								double 調整金額 = 0;
								PriceRoundData pPriceRound = ed.鏡.丸め["工事価格"];
								// 調整金額 is the amount above the rounded price. Subtracting it makes
								// the construction price land on the rounded value.
								if (pPriceRound.種類 == e丸め.四捨五入)
								{
									調整金額 = ed.工事価格(num) - SMath.ToHalfAdjust(ed.工事価格(num), (pPriceRound.位置.ToString().Length - 1) * -1);
								}
								if (pPriceRound.種類 == e丸め.切捨て)
								{
									調整金額 = ed.工事価格(num) - SMath.ToRoundDown(ed.工事価格(num), (pPriceRound.位置.ToString().Length - 1) * -1);
								}
								if (pPriceRound.種類 == e丸め.切上げ)
								{
									調整金額 = SMath.ToRoundUp(ed.工事価格(num), (pPriceRound.位置.ToString().Length - 1) * -1) - ed.工事価格(num);
									調整金額 = -(調整金額);
								}
								if (pPriceRound.種類 == e丸め.上位有効)
								{
									調整金額 = 調整金額 - (ed.工事価格(num) -
												SMath.ToValidUp(ed.工事価格(num), pPriceRound.位置.ToString().Length * -1));
								}
								// The adjustment is taken off the rate line and off its group's
								// 単価, 合計 and 金額, so the group's figures drop by the same amount.
								n2.金額 = n2.金額 - 調整金額;
								n2.単価 = n2.金額;
								n2.Parent.単価 = n2.Parent.単価 - 調整金額;
								n2.Parent.合計 = n2.Parent.合計 - 調整金額;
								n2.Parent.金額 = n2.Parent.金額 - 調整金額;
								totalChouseiKin = totalChouseiKin + 調整金額;
								num++;
								break;
							}
						}
					}
				}
				// With 工事価格調整 set, the sum of the adjustments is also taken off the first
				// top-level 一般管理費率分 line and off the summary.
				if (ed.鏡.工事価格調整 == true)
				{
					foreach (EsconNode n1 in ed.一般管理.Child[0].Child)
					{
						if (n1.ClassType == EsconCalssType.Ratio && n1.名称 == "一般管理費率分" &&
							ed.鏡.丸め.Count > 0)
						{
							n1.金額 = n1.金額 - totalChouseiKin;
							ed.一般管理.Child[0].単価 = ed.一般管理.Child[0].単価 - totalChouseiKin;
							ed.一般管理.Child[0].合計 = ed.一般管理.Child[0].合計 - totalChouseiKin;
							ed.一般管理.Child[0].金額 = ed.一般管理.Child[0].合計;
							break;
						}
					}
				}
			}
			else if (ed.鏡.設計区分 == e設計区分.合意 && ed.鏡.合意方式 == e合意方式.包括)
			{
				// The cover's 工事価格調整 is switched on, and the rounding entry is set to 位置 1 with
				// truncation. The amount subtracted is 工事価格(0) − 合意金額. Example: 95,003,456 against
				// 95,000,000 takes 3,456 off the line and the summary.
				PriceRoundData pPriceRound = ed.鏡.丸め["工事価格"];
				ed.鏡.工事価格調整 = true;
				pPriceRound.位置 = 1;
				pPriceRound.種類 = e丸め.切捨て;
				foreach (EsconNode n1 in ed.一般管理.Child[0].Child)
				{
					if (n1.ClassType == EsconCalssType.Ratio && n1.名称 == "一般管理費率分")
					{
						double 調整金額 = ed.工事価格(0) - ed.鏡.合意金額;
						n1.金額 = n1.金額 - 調整金額;
						ed.一般管理.Child[0].単価 = ed.一般管理.Child[0].単価 - 調整金額;
						ed.一般管理.Child[0].合計 = ed.一般管理.Child[0].合計 - 調整金額;
						ed.一般管理.Child[0].金額 = ed.一般管理.Child[0].合計;
						break;
					}
				}
			}
			else if (ed.鏡.工事価格調整 == true)
			{
				// Normal designs adjust only when 工事価格調整 is set, using index 0 and the same four
				// rounding kinds as the combined branch.
				foreach (EsconNode n1 in ed.一般管理.Child[0].Child)
				{
					if (n1.ClassType == EsconCalssType.Ratio && n1.名称 == "一般管理費率分" &&
						ed.鏡.丸め.Count > 0)
					{
						double 調整金額 = 0;
						PriceRoundData pPriceRound = ed.鏡.丸め["工事価格"];
						if (pPriceRound.種類 == e丸め.四捨五入)
						{
							調整金額 = ed.工事価格(0) - SMath.ToHalfAdjust(ed.工事価格(0), (pPriceRound.位置.ToString().Length - 1) * -1);
						}
						if (pPriceRound.種類 == e丸め.切捨て)
						{
							調整金額 = ed.工事価格(0) - SMath.ToRoundDown(ed.工事価格(0), (pPriceRound.位置.ToString().Length - 1) * -1);
						}
						if (pPriceRound.種類 == e丸め.切上げ)
						{
							調整金額 = SMath.ToRoundUp(ed.工事価格(0), (pPriceRound.位置.ToString().Length - 1) * -1) - ed.工事価格(0);
							調整金額 = -(調整金額);
						}
						if (pPriceRound.種類 == e丸め.上位有効)
						{
							調整金額 = 調整金額 - (ed.工事価格(0) -
										SMath.ToValidUp(ed.工事価格(0), pPriceRound.位置.ToString().Length * -1));
						}
						n1.金額 = n1.金額 - 調整金額;
						ed.一般管理.Child[0].単価 = ed.一般管理.Child[0].単価 - 調整金額;
						ed.一般管理.Child[0].合計 = ed.一般管理.Child[0].合計 - 調整金額;
						ed.一般管理.Child[0].金額 = ed.一般管理.Child[0].合計;
						break;
					}
				}
			}
		}

		/// <summary>
		/// 実際の明細を計算する
		/// </summary>
		/// <param name="node">単価計算ノード</param>
		/// <param name="cpo">単価計算の為のオプション情報</param>
		/// <returns></returns>
		private static bool Price(EsconNode node, CalcPriceOption cpo)
		{
			// A new PriceWork per call means each level sums only its own children. An Assortment
			// or PriceExecution child recurses through its own method and returns its amount into
			// this level's total.
			PriceWork pw = new PriceWork();

			// In a Classification pass with another rate kind, children that are rate targets for
			// that kind are skipped entirely. Nothing of theirs is added, not even 特殊, 労務, 塗装 or
			// disposal.
			foreach (EsconNode n in node.Child)
			{
				//工場区分(Factory)は労務・塗・設に、使用される場合のみ計上する
				if (cpo.ratioAssortment == AssortmentType.Factory)
				{
					n.率対象[0] = false;
					n.率対象[1] = false;
					n.率対象[2] = false;
				}

				// 分類計上時には明細項目については計算しない
				if (cpo.assortment == AssortmentType.Classification &&
					cpo.ratioAssortment != AssortmentType.Classification &&
					n.IsRatioTarget(cpo.ratioAssortment))
				{
				}
				else
				{
					//ノードタイプによる算出の振り分け
					switch (n.ClassType)
					{
						case EsconCalssType.Assortment://積上
							PriceAssortment(n, pw, cpo);
							break;
						case EsconCalssType.PriceBase://単価
							//式を合計した結果としない為
							if (cpo.ratioAssortment == AssortmentType.CommonTemporary && n.単価区分 == e単価区分.共通率対象外)
							{
								// In CommonTemporary passes, base items marked 共通率対象外 are skipped
								// with continue. The subtotal lines below are skipped for them
								// too.
								continue;
							}

							PriceBase(n, pw, cpo);
							break;
						case EsconCalssType.PriceExecution://施工単価
							PriceExecution(n, pw, cpo);
							break;
						case EsconCalssType.PriceHeavy://重機
							// Heavy-machine rows are priced unrounded as 単価 × 数量 and added
							// straight to the level total.
							n.金額 = n.単価 * n.数量;
							pw.CurrentPriceTotal += n.金額;
							if (PriceMode == ePriceMode.実行予算)
							{
								PriceOutside(n, pw.currentWorkPriceTotal, null, cpo.AssortmentRound);
							}
							break;
						case EsconCalssType.Others:
							// Others rows get an amount, but it is not added to the level total.
							n.金額 = n.単価 * n.数量;
							break;
						case EsconCalssType.Ratio:
							// Ratio rows are left for CalcRatio, which adds them onto this level's
							// total later.
							break;
					}

					//特殊項目合計
					pw.TotalParticular += n.特殊.金額;
					//労務項目合計
					pw.TotalFactoryLabor += n.労務.金額;
					//塗装項目合計
					pw.TotalFactoryPaint += n.塗装.金額;
					//処分費合計
					pw.Total処分費 += pw.処分費;
					// pw.処分費 holds only the current child's disposal, so it is moved into the
					// total and cleared after each child.
					pw.処分費 = 0;
				}
			}

			//雑費を算出
			//手入力以外の雑費を計算
			pw.CurrentPriceTotal += CalcMiscellaneous(pw.MiscellaneousList, pw.雑費集計);

			//端数補正の項目があれば、使用して積み上げる。
			if (雑費計算 == true)
			{
				// Automatic miscellaneous amounts are already in the total at this point, so the
				// rounding item adjusts a total that includes them.
				if (pw.RoundNode != null)
				{
					pw.RoundNode.金額 = CalcMiscellaneousRound(node, pw.RoundNode, pw.CurrentPriceTotal, pw.雑費集計, cpo.roundList1);
					pw.CurrentPriceTotal += pw.RoundNode.金額;
				}
				//積上時の場合、明細丸め区分を加味する
				if (node.ClassType == EsconCalssType.Assortment && cpo.AssortmentRound2 == true)
				{
					// With final assortment rounding on, the level total is rounded with the entry
					// named after the node.
					pw.prd = GetPriceData(node, cpo.assortment, cpo.roundList1);
					pw.CurrentPriceTotal = SMath.Rounds(pw.CurrentPriceTotal,
														(int)pw.prd.種類, ((pw.prd.Length - 1) * -1));
				}
			}

			node.合計 = pw.CurrentPriceTotal;

			//割戻が0の項目対策
			if (node.割戻 == 0)
			{
				// A zero divisor is forced to 1 before PriceCost divides by it, so a level with no
				// quantity gets a 単価 equal to its total.
				node.割戻 = 1;
			}

			// 出力値の項目
			PriceCost(node, cpo, pw);

			//単価項目を実行予算に計算する場合
			if (PriceMode == ePriceMode.実行予算)
			{
				// Budget-mode outside unit prices use kind 99 and position 0 by default.
				// Assortment nodes with rounding on switch to half-up at position -1.
				int intRoundKbn = 99;
				int dRoundkbn = 0;

				//使用する丸めデータを探して取得
				if (node.ClassType == EsconCalssType.Assortment)
				{
					if (cpo.AssortmentRound)
					{
						intRoundKbn = (int)e丸め.四捨五入;
						dRoundkbn = -1;
					}
				}
				node.OutsidePrice.単価リース = SMath.Rounds(pw.currentWorkPriceTotal.リース, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価外注 = SMath.Rounds(pw.currentWorkPriceTotal.外注, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価経費 = SMath.Rounds(pw.currentWorkPriceTotal.経費, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価材料 = SMath.Rounds(pw.currentWorkPriceTotal.材料, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価市場 = SMath.Rounds(pw.currentWorkPriceTotal.市場, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価損料 = SMath.Rounds(pw.currentWorkPriceTotal.損料, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価労務 = SMath.Rounds(pw.currentWorkPriceTotal.労務, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価処分 = SMath.Rounds(pw.currentWorkPriceTotal.処分, intRoundKbn, dRoundkbn);

				node.OutsidePrice.割戻数量材料 = pw.currentWorkPriceTotal.数量材料;
				node.OutsidePrice.割戻数量市場 = pw.currentWorkPriceTotal.数量市場;
				node.OutsidePrice.割戻数量損料 = pw.currentWorkPriceTotal.数量損料;
				node.OutsidePrice.割戻数量労務 = pw.currentWorkPriceTotal.数量労務;
				node.OutsidePrice.割戻数量処分 = pw.currentWorkPriceTotal.数量処分;
				node.OutsidePrice.割戻数量リース = pw.currentWorkPriceTotal.数量リース;
				node.OutsidePrice.割戻数量外注 = pw.currentWorkPriceTotal.数量外注;
				node.OutsidePrice.割戻数量経費 = pw.currentWorkPriceTotal.数量経費;
			}

			return true;
		}

		/// <summary>
		/// Sets the unit price from the summed total and the design type. For agreed prices it
		/// scales the disposal, special, labour and paint subtotals by the same ratio before
		/// storing them per unit.
		/// </summary>
		private static bool PriceCost(EsconNode node, CalcPriceOption cpo, PriceWork pw)
		{
			double dOriginalUnitPrice = 0;

			//原価計算
			if (cpo.設計区分 == e設計区分.合意)
			{
				// 合意の場合
				dOriginalUnitPrice = pw.CurrentPriceTotal / node.割戻;
				// For agreed designs 単価 starts as the computed total per unit. The branches below
				// may replace it, and then rescale the subtotals through ReCalc処分費.
				node.単価 = dOriginalUnitPrice;

				if (cpo.合意方式 == e合意方式.個別)
				{
					// 下層に数量が入力されている場合は、下層を優先する
					if (!node.IsParentUserCost() && node.UserCost != 0)
					{
						node.単価 = node.UserCost;
						if (dOriginalUnitPrice != node.単価)
						{
							ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
						}
					}
				}
				else
				{
					if (node.ClassType == EsconCalssType.Assortment)
					{
						if (!node.IsChiledAssortment())
						{
							if (分類数量入力 == e分類計算.代価扱い2)
							{
								// Under a price-treatment method, the agreed ratio scales the unit
								// price. The subtotals are then rescaled so that they stay in
								// proportion.
								node.単価 = (pw.CurrentPriceTotal / node.割戻) * cpo.合意比率;
								if (dOriginalUnitPrice != node.単価)
								{
									ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
								}
							}
							else if (分類数量入力 == e分類計算.代価扱い1)
							{
								// Under 代価扱い1 only nodes whose unit is not 式 are scaled. A 式 node
								// instead has its subtotals rebuilt from its children at the
								// agreed ratio.
								if (node.単位 != "式")
								{
									node.単価 = (pw.CurrentPriceTotal / node.割戻) * cpo.合意比率;
									if (dOriginalUnitPrice != node.単価)
									{
										ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
									}
								}
								else
								{
									//復元
									ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._ZERO);
								}
							}
						}
					}
					else if (node.Parent != null && node.Parent.ClassType == EsconCalssType.Assortment)
					{
						// A child of a 式 assortment under 代価扱い1 is scaled by the agreed ratio
						// here, instead of the 式 parent being scaled.
						if (分類数量入力 == e分類計算.代価扱い1 && node.Parent.単位 == "式")
						{
							node.単価 = (pw.CurrentPriceTotal / node.割戻) * cpo.合意比率;
						}
					}

				}
			}
			else if (cpo.設計区分 == e設計区分.合意変更)
			{
				dOriginalUnitPrice = pw.CurrentPriceTotal / node.割戻;

				// 合意計算 chooses how a revised item is priced: keep the agreed unit price from
				// Mutual, take the new unit price, or scale by 細別比率, 工種比率 or the agreed ratio.
				switch (node.合意計算)
				{
					case e合意計算.合意:
						node.単価 = node.Mutual.単価;
						if (cpo.合意方式 == e合意方式.個別)
						{
							// 下層に単価が入力されている場合は、下層を優先する
							if (!node.IsParentUserCost() && node.UserCost != 0)
							{
								if (dOriginalUnitPrice != node.単価)
								{
									ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
								}
							}
						}
						else
						{
							if (node.ClassType == EsconCalssType.Assortment)
							{
								if (!node.IsChiledAssortment())
								{
									if (分類数量入力 == e分類計算.代価扱い2)
									{
										if (dOriginalUnitPrice != node.単価)
										{
											ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
										}
									}
									else if (分類数量入力 == e分類計算.代価扱い1)
									{
										if (node.単位 != "式")
										{
											if (dOriginalUnitPrice != node.単価)
											{
												ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
											}
										}
										else
										{
											//復元
											ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._ZERO);
										}
									}
								}
							}
						}
						break;
					case e合意計算.新単:
						node.単価 = pw.CurrentPriceTotal / node.割戻;
						if (cpo.合意方式 == e合意方式.個別)
						{
							// 下層に単価が入力されている場合は、下層を優先する
							if (!node.IsParentUserCost() && node.UserCost != 0)
							{
								if (dOriginalUnitPrice != node.単価)
								{
									ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
								}
							}
						}
						else
						{
							if (node.ClassType == EsconCalssType.Assortment)
							{
								if (!node.IsChiledAssortment())
								{
									if (分類数量入力 == e分類計算.代価扱い2)
									{
										if (dOriginalUnitPrice != node.単価)
										{
											ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
										}
									}
									else if (分類数量入力 == e分類計算.代価扱い1)
									{
										if (node.単位 != "式")
										{
											if (dOriginalUnitPrice != node.単価)
											{
												ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
											}
										}
										else
										{
											//復元
											ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._ZERO);
										}
									}
								}
							}
						}
						break;
					case e合意計算.細別比率:
						if (cpo.合意方式 == e合意方式.個別)
						{
							node.単価 = (pw.CurrentPriceTotal / node.割戻) * node.細別比率;
						}
						else
						{
							node.単価 = (pw.CurrentPriceTotal / node.割戻) * cpo.合意比率;
						}
						if (dOriginalUnitPrice != node.単価)
						{
							ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
						}
						break;
					case e合意計算.種別比率:
						if (cpo.合意方式 == e合意方式.個別)
						{
							// The work-type ratio comes from the top tree when it is a
							// CommonTemporary, FieldUpkeep or GeneralUpkeep tree, and from the
							// node itself otherwise.
							if (cpo.topNode is CommonTemporary)
							{
								node.単価 = (pw.CurrentPriceTotal / node.割戻) * ((CommonTemporary)cpo.topNode).工種比率;
							}
							else if (cpo.topNode is FieldUpkeep)
							{
								node.単価 = (pw.CurrentPriceTotal / node.割戻) * ((FieldUpkeep)cpo.topNode).工種比率;
							}
							else if (cpo.topNode is GeneralUpkeep)
							{
								node.単価 = (pw.CurrentPriceTotal / node.割戻) * ((GeneralUpkeep)cpo.topNode).工種比率;
							}
							else
							{
								node.単価 = (pw.CurrentPriceTotal / node.割戻) * node.工種比率;
							}
						}
						else
						{
							node.単価 = (pw.CurrentPriceTotal / node.割戻) * cpo.合意比率;
						}
						if (dOriginalUnitPrice != node.単価)
						{
							ReCalc処分費(node, cpo, pw, dOriginalUnitPrice, (int)etypeResetZero._通常);
						}
						break;
				}
				// 元単価 keeps the price per unit before any agreed scaling, and the truncation below
				// is applied to it as well.
				node.元単価 = dOriginalUnitPrice;
			}
			else
			{
				//通常の場合単価
				node.単価 = pw.CurrentPriceTotal / node.割戻;
			}
			//単価の丸め処理 単価のみ丸めている
			//単価計算の場合は実行予算単価を使用するのでここで丸める必要はない
			if (node.ClassType == EsconCalssType.PriceExecution)
			{
				// Execution prices are rounded, then truncated to the unit-price digits. In budget
				// mode, non-work prices take the outside unit price.
				RoundPriceExecution(node, cpo.roundList2);
				if (PriceMode == ePriceMode.通常)
				{
					// ToRoundDown takes 位置 directly as its digit argument here, while
					// RoundPriceExecution converts Length for the other rounding kinds.
					node.単価 = SMath.ToRoundDown(node.単価, cpo.roundList2["施工単価_単価"].位置);
					if (cpo.設計区分 == e設計区分.合意変更)
					{
						node.元単価 = SMath.ToRoundDown(node.元単価, cpo.roundList2["施工単価_単価"].位置);
					}
				}
				else
				{
					if (node.PriceType == EsconPriceType.Work)
					{
						node.単価 = SMath.ToRoundDown(node.単価, cpo.roundList2["施工単価_単価"].位置);
						if (cpo.設計区分 == e設計区分.合意変更)
						{
							node.元単価 = SMath.ToRoundDown(node.元単価, cpo.roundList2["施工単価_単価"].位置);
						}
					}
					else
					{
						node.単価 = node.外単;
					}
				}
			}
			//上記以外の場合は、内訳書の丸め方法（単価の位置と種類は対象が異なるので位置は間違っているように見えるが・・・）
			else if (node.ClassType == EsconCalssType.Assortment)
			{
				RoundPriceAssortment(node, cpo.roundList2);
				if (PriceMode == ePriceMode.通常)
				{
					node.単価 = SMath.ToRoundDown(node.単価, cpo.roundList2["内訳書_単価"].位置);
					if (cpo.設計区分 == e設計区分.合意変更)
					{
						node.元単価 = SMath.ToRoundDown(node.元単価, cpo.roundList2["内訳書_単価"].位置);
					}
				}
				else
				{
					if (node.PriceType == EsconPriceType.Work)
					{
						//通常と同じに
						node.単価 = SMath.ToRoundDown(node.単価, cpo.roundList2["内訳書_単価"].位置);
					}
					else
					{
						node.単価 = node.外単;
					}
				}
			}

			//特殊金額単価
			node.特殊.合計 = pw.TotalParticular;
			// These are per-unit values, truncated to whole yen after dividing by the divisor.
			node.特殊.単価 = SMath.ToRoundDown(pw.TotalParticular / node.割戻, 0);

			//労務金額単価
			node.労務.合計 = pw.TotalFactoryLabor;
			// Example: a labour subtotal of 123,457 over a divisor of 10 gives 12,345 per unit.
			// The 塗装 and disposal values follow the same rule.
			node.労務.単価 = SMath.ToRoundDown(pw.TotalFactoryLabor / node.割戻, 0);

			//塗装金額単価
			node.塗装.合計 = pw.TotalFactoryPaint;
			node.塗装.単価 = SMath.ToRoundDown(pw.TotalFactoryPaint / node.割戻, 0);

			//処分費
			node.処分費 = SMath.ToRoundDown(pw.Total処分費 / node.割戻, 0);

			return true;
		}

		/// <summary>
		/// 合意額に置き換える場合処分費も調整する
		/// </summary>
		/// <param name="node">基準となるノード</param>
		/// <param name="pw">積み上げ計算の作業データ</param>
		/// <param name="Type">0 通常　1　合計0　2 合意の処分費</param>
		private static void ReCalc処分費(EsconNode node, CalcPriceOption cpo, PriceWork pw, double original, int Type)
		{
			//通常の場合
			if (Type == (int)etypeResetZero._通常)
			{
				//金額の割合で計算
				pw.Total処分費 = pw.Total処分費 * (node.単価 / original);
				// Each subtotal is scaled by the same factor as the unit price. Example: an
				// original 10,000 per unit changed to 9,500 multiplies the disposal, special,
				// labour and paint totals by 0.95.
				pw.TotalParticular = pw.TotalParticular * (node.単価 / original);
				pw.TotalFactoryLabor = pw.TotalFactoryLabor * (node.単価 / original);
				pw.TotalFactoryPaint = pw.TotalFactoryPaint * (node.単価 / original);
			}
			else if (Type == (int)etypeResetZero._ZERO)
			{
				//初期化する
				pw.Total処分費 = 0;
				// _ZERO rebuilds each subtotal from the children: the value per unit times the
				// agreed ratio, truncated, then times the quantity, truncated.
				pw.TotalParticular = 0;
				pw.TotalFactoryLabor = 0;
				pw.TotalFactoryPaint = 0;

				//配下のノードから処分費を合計する
				foreach (EsconNode n1 in node.Child)
				{
					// In a revision, children priced with 新単 are summed without the agreed ratio.
					if (cpo.設計区分 == e設計区分.合意 || (cpo.設計区分 == e設計区分.合意変更 && n1.合意計算 != e合意計算.新単))
					{
						//処分費
						pw.Total処分費 += SMath.ToRoundDown(SMath.ToRoundDown(n1.処分費単価 * cpo.合意比率, 0) * n1.数量, 0);
						//特殊
						pw.TotalParticular += SMath.ToRoundDown(SMath.ToRoundDown(n1.特殊.単価 * cpo.合意比率, 0) * n1.数量, 0);
						//労務
						pw.TotalFactoryLabor += SMath.ToRoundDown(SMath.ToRoundDown(n1.労務.単価 * cpo.合意比率, 0) * n1.数量, 0);
						//塗装
						pw.TotalFactoryPaint += SMath.ToRoundDown(SMath.ToRoundDown(n1.塗装.単価 * cpo.合意比率, 0) * n1.数量, 0);
					}
					else
					{
						pw.Total処分費 += SMath.ToRoundDown(n1.処分費単価 * n1.数量, 0);
						pw.TotalParticular += SMath.ToRoundDown(n1.特殊.単価 * n1.数量, 0);
						pw.TotalFactoryLabor += SMath.ToRoundDown(n1.労務.単価 * n1.数量, 0);
						pw.TotalFactoryPaint += SMath.ToRoundDown(n1.塗装.単価 * n1.数量, 0);
					}
				}
			}
			else if (Type == (int)etypeResetZero._ResetMutual)
			{
				// _ResetMutual only restores the disposal total from Mutual. The other subtotals
				// are kept.
				pw.Total処分費 = node.Mutual.処分費;
			}
		}

		/// <summary>
		/// 単価を計算
		/// </summary>
		/// <param name="xn">対象は単価</param>
		/// <param name="pw">積み上げ計算の作業データ</param>
		/// <param name="cpo">単価計算の為のオプション情報</param>
		/// <returns></returns>
		private static bool PriceBase(EsconNode xn, PriceWork pw, CalcPriceOption cpo)
		{
			//親ノード
			EsconNode nd親 = xn.Parent;

			//単価区分が労務以外の場合は直接労務
			if (xn.単価区分 != e単価区分.労務)
			{
				// Any item that is not 労務 is put in labour category 1.
				xn.労務区分 = 1;
			}
			//単価の丸め桁数を取得
			int 単価の丸め = cpo.roundList2["基本単価_単価"].位置;

			//丸め
			if (nd親.ClassType == EsconCalssType.Assortment)
			{
				// The digits used to truncate the quantity depend on the parent: the breakdown
				// setting under an Assortment, or the execution-price setting under an execution
				// item.
				xn.数量 = SMath.ToRoundDown(xn.数量, cpo.roundList2["内訳書_数量"].位置);
			}
			else if (nd親.ClassType == EsconCalssType.PriceExecution)
			{
				xn.数量 = SMath.ToRoundDown(xn.数量, cpo.roundList2["施工単価_数量"].位置);
			}

			//歩掛丸め
			xn.割戻 = SMath.ToRoundDown(xn.割戻, cpo.roundList2["基本単価_数量"].位置);

			//使用する労務最終単価を作る
			PriceBase pb = (PriceBase)xn;

			int i;
			//単価ゼロ初期化
			for (i = 0; i < pb.労務金額.Length; i++)
			{
				// Every per-category unit price is zeroed first, so a zero divisor leaves all of
				// them at 0.
				pb.労務単価[i] = 0;
			}
			//単価算出
			if (xn.割戻 != 0)
			{
				// Each category amount is split into a unit price truncated to the base-price
				// digits, then rebuilt as unit × divisor. Example with 0 digits: 10,000 over a
				// divisor of 3 gives 3,333 and a rebuilt amount of 9,999.
				for (i = 0; i < pb.労務金額.Length; i++)
				{
					//単価の切り出し
					pb.労務単価[i] = SMath.ToRoundDown(pb.労務金額[i] / xn.割戻, 単価の丸め);
					//金額は歩掛値下げ対策を施して再計算
					pb.労務金額[i] = SMath.ToRoundDown(pb.労務単価[i] * xn.割戻, 3);
				}
			}



			//使用する最終単価を作る-----------------------------------------------

			// 単価項目が合意の場合
			// 合意方式
			if (cpo.設計区分 == e設計区分.合意)
			{
				if (cpo.合意方式 == e合意方式.個別)
				{
					// 下層に数量が入力されている場合は、下層を優先する
					if (!xn.IsParentUserCost())
					{
						if (xn.UserCost != 0)
						{
							// A user cost is truncated to the base-price digits, like any other
							// price.
							xn.単価 = SMath.ToRoundDown(xn.UserCost, 単価の丸め);
						}
						else
						{
							// 合意見積書金額を参照する
							xn.単価 = SMath.ToRoundDown(xn.Original.単価, 単価の丸め);
						}
					}
					else
					{
						if (pb.単価区分 != e単価区分.労務 && pb.単価区分 != e単価区分.共通率対象外労務)
						{
							//手間受取で単価
							xn.単価 = SMath.ToRoundDown(pb.労務単価[0], 単価の丸め);
						}
						else
						{
							// 労務区分 is 1-based, so a 労務区分 of 2 reads 労務単価[1].
							xn.単価 = SMath.ToRoundDown(pb.労務単価[pb.労務区分 - 1], 単価の丸め);
						}
					}
				}
				else
				{
					// 合意見積書金額を参照する
					xn.単価 = SMath.ToRoundDown(xn.Original.単価, 単価の丸め);
					if (xn.Parent != null && xn.Parent.ClassType == EsconCalssType.Assortment)
					{
						if (分類数量入力 == e分類計算.代価扱い1 && xn.Parent.単位 == "式")
						{
							// Under 代価扱い1, a child of a 式 assortment carries the agreed ratio,
							// matching what PriceCost does for non-base children.
							xn.単価 = xn.単価 * cpo.合意比率;
						}
					}
				}
			}
			else if (cpo.設計区分 == e設計区分.合意変更)
			{
				if (pb.単価区分 != e単価区分.労務 && pb.単価区分 != e単価区分.共通率対象外労務)
				{
					//手間受取で単価
					xn.単価 = pb.労務単価[0];
				}
				else
				{
					xn.単価 = pb.労務単価[pb.労務区分 - 1];
				}
				// 元単価 keeps the per-category price before the agreed-revision case replaces 単価.
				xn.元単価 = xn.単価;

				switch (xn.合意計算)
				{
					case e合意計算.合意:
						xn.単価 = xn.Mutual.単価;
						break;
					case e合意計算.新単:
						xn.単価 = xn.単価 / xn.割戻;
						break;
					case e合意計算.細別比率:
						if (cpo.合意方式 == e合意方式.個別)
						{
							xn.単価 = ((xn.単価 / xn.割戻) * xn.細別比率);
						}
						else
						{
							xn.単価 = (xn.単価 / xn.割戻) * cpo.合意比率;
						}
						break;
					case e合意計算.種別比率:
						if (cpo.合意方式 == e合意方式.個別)
						{
							if (cpo.topNode is CommonTemporary)
							{
								xn.単価 = (pw.CurrentPriceTotal / xn.割戻) * ((CommonTemporary)cpo.topNode).工種比率;
							}
							else if (cpo.topNode is FieldUpkeep)
							{
								xn.単価 = (pw.CurrentPriceTotal / xn.割戻) * ((FieldUpkeep)cpo.topNode).工種比率;
							}
							else if (cpo.topNode is GeneralUpkeep)
							{
								xn.単価 = (pw.CurrentPriceTotal / xn.割戻) * ((GeneralUpkeep)cpo.topNode).工種比率;
							}
							else
							{
								xn.単価 = ((xn.単価 / xn.割戻) * xn.工種比率);
							}
						}
						else
						{
							xn.単価 = (xn.単価 / xn.割戻) * cpo.合意比率;
						}
						break;
				}
			}
			else
			{
				// 手間受けの場合は労務単価（打配設等分）を下段を優先する
				xn.単価 = SMath.ToRoundDown(pb.単価区分 != e単価区分.労務 && pb.単価区分 != e単価区分.共通率対象外労務 ?
					pb.労務単価[0] : pb.労務単価[pb.労務区分 - 1], 単価の丸め);
			}

			//積上------------------------------------------------------
			if (xn.単価区分 != e単価区分.雑費手入力 &&
				xn.単価区分 != e単価区分.雑費計算 &&
				xn.単価区分 != e単価区分.端数補正 &&
				xn.単価区分 != e単価区分.丸め計算)
			{
				// Ordinary items always go through CalcPriceBase. Automatic and hand-entered
				// miscellaneous items do too, while 端数補正 and 丸め計算 items only go through it when
				// miscellaneous calculation is on.
				pw.CurrentPriceTotal += CalcPriceBase(pb, cpo.assortment, pw.MiscellaneousList, ref pw.RoundNode, ref pw.雑費集計, cpo.roundList1, cpo.roundList2);
			}
			else if (雑費計算 == true ||
					 xn.単価区分 == e単価区分.雑費計算 ||
					 xn.単価区分 == e単価区分.雑費手入力)
			{
				pw.CurrentPriceTotal += CalcPriceBase(pb, cpo.assortment, pw.MiscellaneousList, ref pw.RoundNode, ref pw.雑費集計, cpo.roundList1, cpo.roundList2);
			}
			//数量から処分費を算出 対象としているかどうかの判定
			xn.処分費 = 0;
			xn.処分費単価 = 0;
			bool bAdd = false;
			// Disposal is counted only for industrial waste items, and only in the direct-works
			// classification build-up pass or in the common temporary preparation-cost pass.
			// pw.処分費 is reset for every item.
			if (xn.単価区分 == e単価区分.産業廃棄物 && nd親.割戻 != 0)
			{
				// 直接工事の分類積上計算に処分費対象単価区分
				if (cpo.assortment == AssortmentType.Classification && cpo.ratioAssortment != AssortmentType.Classification)
				{
					if (cpo.topNode != null && cpo.topNode is Classification)
					{
						bAdd = true;
					}
				}
				//共通仮設の準備費
				if (cpo.assortment == AssortmentType.CommonTemporary && cpo.ratioAssortment == AssortmentType.CommonTemporary)
				{
					if (cpo.topNode != null && xn.IsParent("準備費"))
					{
						bAdd = true;
					}
				}
			}
			if (bAdd)
			{
				if (cpo.設計区分 == e設計区分.合意 || cpo.設計区分 == e設計区分.合意変更)
				{
					// In a lump-sum agreement, the disposal uses the pre-agreement labour unit
					// price, not the scaled one.
					if (cpo.合意方式 == e合意方式.包括)
					{
						xn.処分費単価 = SMath.ToRoundDown(pb.労務単価[0], cpo.roundList2["基本単価_単価"].位置);
						xn.処分費 = SMath.ToRoundDown(xn.処分費単価 * xn.数量, 0);
					}
					else
					{
						// Individual agreed pricing and ordinary pricing use the item's current
						// unit price for disposal.
						xn.処分費 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);
					}
				}
				else
				{
					xn.処分費 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);
				}

			}
			// pw.処分費 is set for every item, and is 0 when the item is not counted. Price moves it
			// into Total処分費 after the item.
			pw.処分費 = xn.処分費;


			//特殊項目設定--------------------------------------------

			xn.特殊.単価 = 0;
			xn.特殊.合計 = 0;
			xn.特殊.金額 = 0;
			if (xn.特殊製品 == true)
			{
				if (cpo.設計区分 == e設計区分.合意 || cpo.設計区分 == e設計区分.合意変更)
				{
					// Agreed designs copy the special-product figures from Original instead of
					// deriving them from the current price.
					xn.特殊.単価 = xn.Original.特殊.単価;
					xn.特殊.合計 = xn.Original.特殊.合計;
					xn.特殊.金額 = xn.Original.特殊.金額;
				}
				else
				{
					xn.特殊.単価 = xn.単価;
					xn.特殊.合計 = xn.合計;
					xn.特殊.金額 = xn.金額;
				}
			}

			//労務項目設定--------------------------------------------

			if (xn.直接労務 == false || xn.単価区分 != e単価区分.労務)
			{
				// 労務 subtotals are kept only for direct-labour items of category 労務. All others
				// are zeroed.
				xn.労務.単価 = 0;
				xn.労務.合計 = 0;
				xn.労務.金額 = 0;
			}
			else if (cpo.設計区分 == e設計区分.合意)
			{
				xn.労務.単価 = xn.Original.労務.単価;
				xn.労務.合計 = xn.Original.労務.合計;
				xn.労務.金額 = xn.Original.労務.金額;
			}
			else if (cpo.設計区分 == e設計区分.合意変更 && cpo.合意方式 == e合意方式.包括)
			{
				// Lump-sum revisions use 元単価 for the labour price and amount, and leave 合計 as it
				// was.
				xn.労務.単価 = xn.元単価;
				xn.労務.金額 = SMath.ToRoundDown(xn.元単価 * xn.数量, 0);
			}
			else
			{
				xn.労務.単価 = xn.単価;
				xn.労務.合計 = xn.合計;
				xn.労務.金額 = xn.金額;
			}

			//塗装項目設定---------------------------------------------

			if (xn.工場塗装 == false || xn.単価区分 != e単価区分.資材)
			{
				// 塗装 subtotals are kept only for factory-painted material items. All others are
				// zeroed.
				xn.塗装.単価 = 0;
				xn.塗装.合計 = 0;
				xn.塗装.金額 = 0;
			}
			else if (cpo.設計区分 == e設計区分.合意)
			{
				xn.塗装.単価 = xn.Original.塗装.単価;
				xn.塗装.合計 = xn.Original.塗装.合計;
				xn.塗装.金額 = xn.Original.塗装.金額;
			}
			//合意変更の場合
			else if (cpo.設計区分 == e設計区分.合意変更 && cpo.合意方式 == e合意方式.包括)
			{
				xn.塗装.単価 = xn.元単価;
				xn.塗装.金額 = SMath.ToRoundDown(xn.元単価 * xn.数量, 0);
			}
			else
			{
				xn.塗装.単価 = xn.単価;
				xn.塗装.合計 = xn.合計;
				xn.塗装.金額 = xn.金額;
			}

			//単価項目を実行予算に計算する場合
			if (PriceMode == ePriceMode.実行予算)
			{
				PriceOutside(xn, pw.currentWorkPriceTotal, null, cpo.AssortmentRound);
			}

			return true;
		}

		/// <summary>
		/// 施工単価を計算
		/// </summary>
		/// <param name="xn">対象は施工単価</param>
		/// <param name="pw">積み上げ計算の作業データ</param>
		/// <param name="cpo">単価計算の為のオプション情報</param>
		/// <returns></returns>
		private static bool PriceExecution(EsconNode xn, PriceWork pw, CalcPriceOption cpo)
		{
			//勤務区分を直接労務に変更
			xn.労務区分 = 1;

			//明細も切り捨て計上させる必要があるので切り捨てる必要がある
			//単価が直接入力で、実行記載欄に歩掛り展開されるのは明細を切り捨てないと正しく実行できないので
			if (PriceMode == ePriceMode.通常 || xn.PriceType == EsconPriceType.Work)
			{
				// The execution item's own breakdown is priced first, so its 単価 is current. In
				// budget mode only Work items are repriced.
				Price(xn, cpo);
			}

			//計算前の切り捨て
			EsconNode nd親 = xn.Parent;
			// The quantity is truncated before the amount is computed, with the digits chosen by
			// the parent's type.
			if (nd親.ClassType == EsconCalssType.Assortment)
			{
				xn.数量 = SMath.ToRoundDown(xn.数量, cpo.roundList2["内訳書_数量"].位置);
			}
			else if (nd親.ClassType == EsconCalssType.PriceExecution)
			{
				xn.数量 = SMath.ToRoundDown(xn.数量, cpo.roundList2["施工単価_数量"].位置);
			}

			//丸め対象を取得
			pw.prd = GetPriceData(xn, cpo.assortment, cpo.roundList1);

			//丸め対象丸め計算
			xn.金額 = SMath.Rounds((xn.単価 * xn.数量), (int)pw.prd.種類, ((pw.prd.Length - 1) * -1));

			//積上------------------------------------------------------
			pw.CurrentPriceTotal += xn.金額;
			//雑費用集計
			if (((PriceExecution)xn).大分類 == "KW")
			{
				pw.雑費集計.運転 += xn.金額;
			}

			//特殊項目-------------------------------------------------
			xn.特殊.金額 = SMath.Rounds((xn.特殊.単価 * xn.数量), (int)pw.prd.種類, ((pw.prd.Length - 1) * -1));

			//労務項目-------------------------------------------------
			xn.労務.金額 = SMath.Rounds((xn.労務.単価 * xn.数量), (int)pw.prd.種類, ((pw.prd.Length - 1) * -1));

			//塗装項目-------------------------------------------------
			xn.塗装.金額 = SMath.Rounds((xn.塗装.単価 * xn.数量), (int)pw.prd.種類, ((pw.prd.Length - 1) * -1));

			//数量から処分費を算出 対象としているかどうかの判定
			xn.処分費単価 = 0;

			// 直接工事の分類積上計算に処分費対象単価区分
			if (cpo.assortment == AssortmentType.Classification && cpo.ratioAssortment != AssortmentType.Classification)
			{
				if (cpo.topNode != null && cpo.topNode is Classification)
				{
					// For execution items 処分費 already holds a value per unit, set by PriceCost, so
					// it is multiplied by the quantity here.
					xn.処分費単価 = xn.処分費;
					pw.処分費 = SMath.ToRoundDown(xn.処分費 * xn.数量, 0);
				}
			}
			//共通仮設の準備費
			if (cpo.assortment == AssortmentType.CommonTemporary && cpo.ratioAssortment == AssortmentType.CommonTemporary)
			{
				if (cpo.topNode != null && xn.IsParent("準備費"))
				{
					xn.処分費単価 = xn.処分費;
					pw.処分費 = SMath.ToRoundDown(xn.処分費 * xn.数量, 0);
				}
			}

			//単価項目を実行予算に計算する場合
			if (PriceMode == ePriceMode.実行予算)
			{
				PriceOutside(xn, pw.currentWorkPriceTotal, null, cpo.AssortmentRound);
			}

			return true;
		}

		/// <summary>
		/// 積上げを計算
		/// </summary>
		/// <param name="xn">積上げのノード</param>
		/// <param name="pw">積み上げ計算の作業データ</param>
		/// <param name="cpo">単価計算の為のオプション情報</param>
		private static bool PriceAssortment(EsconNode xn, PriceWork pw, CalcPriceOption cpo)
		{
			//切り捨て計算させる必要があるので切り捨てる必要がある
			if (PriceMode == ePriceMode.通常 || xn.PriceType == EsconPriceType.Work)
			{
				Price(xn, cpo);
			}

			//積み上げ部分計算

			if (分類数量入力 == e分類計算.数量優先1 ||
					(分類数量入力 == e分類計算.金額優先1 && xn.単位 == "式") ||
					(分類数量入力 == e分類計算.単価優先1 && xn.単位 == "式") ||
					(分類数量入力 == e分類計算.代価扱い1 && xn.単位 == "式"))
			{
				//点算する場合ここは通常どおり
				xn.割戻 = xn.数量;

				//単価× 数量 しない
				xn.金額 = xn.合計;
				//特殊金額、労務金額、塗装金額は単価 * 数量を行う
				xn.特殊.金額 = xn.特殊.単価 * xn.数量;
				xn.労務.金額 = xn.労務.単価 * xn.数量;
				xn.塗装.金額 = xn.塗装.単価 * xn.数量;

				//点算の場合の代価扱いに金額を切り捨てて足し込む処理
				if (PriceMode == ePriceMode.通常 || xn.PriceType == EsconPriceType.Work)
				{
					xn.金額 = xn.合計;
				}
			}
			else if (
				分類数量入力 == e分類計算.金額優先1 ||
				分類数量入力 == e分類計算.金額優先2)
			{
				// The amount-priority methods also take the summed total as the amount, whatever
				// the unit.
				xn.割戻 = xn.数量;

				//積上項目
				xn.金額 = xn.合計;

				//特殊金額、労務金額、塗装金額は単価 * 数量を行う
				xn.特殊.金額 = xn.特殊.単価 * xn.数量;
				xn.労務.金額 = xn.労務.単価 * xn.数量;
				xn.塗装.金額 = xn.塗装.単価 * xn.数量;
			}
			else if (
				分類数量入力 == e分類計算.単価優先1 ||
				分類数量入力 == e分類計算.単価優先2)
			{
				xn.割戻 = xn.数量;

				// Unit-price priority multiplies the rounded unit price by the quantity and
				// truncates, so the amount can differ from the sum. Example: 3,333 × 3 gives 9,999
				// where the sum was 10,000.
				xn.金額 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);

				//特殊金額、労務金額、塗装金額は単価 * 数量を行う
				xn.特殊.金額 = SMath.ToRoundDown(xn.特殊.単価 * xn.数量, 0);
				xn.労務.金額 = SMath.ToRoundDown(xn.労務.単価 * xn.数量, 0);
				xn.塗装.金額 = SMath.ToRoundDown(xn.塗装.単価 * xn.数量, 0);
			}
			else if
				(分類数量入力 == e分類計算.代価扱い1 ||
				分類数量入力 == e分類計算.代価扱い2)
			{
				//合意の場合は単価*数量計算する
				if (cpo.設計区分 == e設計区分.合意)
				{
					if (cpo.合意方式 == e合意方式.個別)
					{
						if (xn.IsChiledUserCost() || xn.UserCost != 0)
						{
							xn.金額 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);
						}
						else
						{
							xn.金額 = xn.合計;
						}
					}
					else
					{
						xn.金額 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);
					}
				}
				else if (cpo.設計区分 == e設計区分.合意変更)
				{
					// In a revision with both unit and quantity unchanged, the agreed amount is
					// reused, so rounding cannot shift it.
					if (xn.単価 == xn.PriceData[2].単価 &&
						xn.数量 == xn.PriceData[2].数量)
					{
						xn.金額 = xn.PriceData[2].金額;
					}
					else
					{
						xn.金額 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);
					}
				}
				else
				{
					xn.金額 = SMath.ToRoundDown(xn.単価 * xn.数量, 0);
				}
				//特殊金額、労務金額、塗装金額は単価 * 数量を行う
				xn.特殊.金額 = SMath.ToRoundDown(xn.特殊.単価 * xn.数量, 0);
				xn.労務.金額 = SMath.ToRoundDown(xn.労務.単価 * xn.数量, 0);
				xn.塗装.金額 = SMath.ToRoundDown(xn.塗装.単価 * xn.数量, 0);
			}
			// The amount is truncated to yen before it joins the parent's total.
			pw.CurrentPriceTotal += SMath.ToRoundDown(xn.金額, 0);

			//数量から処分費を算出 対象としているかどうかの判定
			// 直接工事の分類積上計算に処分費対象単価区分
			if (cpo.assortment == AssortmentType.Classification && cpo.ratioAssortment != AssortmentType.Classification)
			{
				if (cpo.topNode != null && cpo.topNode is Classification)
				{
					// xn.処分費 is a value per unit set by PriceCost, so the disposal counted is that
					// value times the quantity.
					pw.処分費 = SMath.ToRoundDown(xn.処分費 * xn.数量, 0);
				}
			}
			//共通仮設の準備費
			if (cpo.assortment == AssortmentType.CommonTemporary && cpo.ratioAssortment == AssortmentType.CommonTemporary)
			{
				if (cpo.topNode != null && xn.IsParent("準備費"))
				{
					pw.処分費 = SMath.ToRoundDown(xn.処分費 * xn.数量, 0);
				}
			}

			//単価項目を外部単価計算する場合
			if (PriceMode == ePriceMode.実行予算)
			{
				PriceOutside(xn, pw.currentWorkPriceTotal, null, cpo.AssortmentRound);
			}

			return true;
		}

		/// <summary>
		/// 単価項目を外部単価計算にする
		/// </summary>
		/// <param name="xn">積み上げ計算ノード</param>
		/// <param name="currentWorkPriceTotal">現時点までの積み上げ計算</param>
		/// <param name="calcNode">基準</param>
		/// <param name="AssortmentRound"></param>
		private static void PriceOutside(EsconNode xn, OutsidePrice currentWorkPriceTotal, EsconNode calcNode, bool AssortmentRound)
		{
			// Defaults leave SMath.Rounds with kind 99 and position 0. Only Assortment nodes with
			// rounding on switch to half-up at position -1.
			int intRoundKbn;
			int dRoundkbn;
			int intWorkRoundKbn;

			// デフォルト値
			intRoundKbn = 99;

			dRoundkbn = 0;
			intWorkRoundKbn = 99;

			//使用する丸めデータを探して取得
			if (xn.ClassType == EsconCalssType.Assortment)
			{
				if (AssortmentRound)
				{
					intRoundKbn = (int)e丸め.四捨五入;
					dRoundkbn = -1;
				}
			}

			switch (xn.ClassType)
			{
				case EsconCalssType.Assortment:
					//数量は丸まっている事を前提に
					if (xn.PriceType == EsconPriceType.Work)
					{
						// A Work assortment first sums its own children. Its stored lease,
						// outsource and cost unit prices are then multiplied by its quantity and
						// divided by the parent's divisor into the running total.
						PriceOutside(xn, calcNode, AssortmentRound);
						//表示上手が入っていない外単を計算するため
						xn.OutsidePrice.リース = SMath.Rounds(xn.OutsidePrice.単価リース * xn.数量, intRoundKbn, dRoundkbn);
						xn.OutsidePrice.外注 = SMath.Rounds(xn.OutsidePrice.単価外注 * xn.数量, intRoundKbn, dRoundkbn);
						xn.OutsidePrice.経費 = SMath.Rounds(xn.OutsidePrice.単価経費 * xn.数量, intRoundKbn, dRoundkbn);

						currentWorkPriceTotal.リース += SMath.Rounds(xn.OutsidePrice.リース / xn.Parent.割戻, intRoundKbn, dRoundkbn);
						currentWorkPriceTotal.外注 += SMath.Rounds(xn.OutsidePrice.外注 / xn.Parent.割戻, intRoundKbn, dRoundkbn);
						currentWorkPriceTotal.経費 += SMath.Rounds(xn.OutsidePrice.経費 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

						//労務以外の単価項目を数量計算する場合は、単価計算では使用済みの歩掛労務数量を使わない

						xn.OutsidePrice.数量リース = SMath.Rounds(xn.OutsidePrice.割戻数量リース * xn.数量, intWorkRoundKbn, 0);
						xn.OutsidePrice.数量外注 = SMath.Rounds(xn.OutsidePrice.割戻数量外注 * xn.数量, intWorkRoundKbn, 0);
						xn.OutsidePrice.数量経費 = SMath.Rounds(xn.OutsidePrice.割戻数量経費 * xn.数量, intWorkRoundKbn, 0);

						currentWorkPriceTotal.数量リース += SMath.Rounds(xn.OutsidePrice.数量リース / xn.Parent.割戻, intWorkRoundKbn, 0);
						currentWorkPriceTotal.数量外注 += SMath.Rounds(xn.OutsidePrice.数量外注 / xn.Parent.割戻, intWorkRoundKbn, 0);
						currentWorkPriceTotal.数量経費 += SMath.Rounds(xn.OutsidePrice.数量経費 / xn.Parent.割戻, intWorkRoundKbn, 0);
					}
					else
					{
						// 指定ノードが積上の場合
						if (calcNode == null ||
							(calcNode.ClassType != EsconCalssType.Assortment &&
							 calcNode.IsParent(xn)) || (calcNode == xn || calcNode.IsParent(xn)))
						{
							// A non-work assortment is recomputed when calcNode is null, is this
							// node, or IsParent(xn) holds for it.
							if (xn.PriceType == EsconPriceType.Lease)
							{
								//金額計算-------------------------------------
								xn.OutsidePrice.リース = SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn);
								xn.OutsidePrice.単価リース = xn.OutsidePrice.リース;
								currentWorkPriceTotal.リース += SMath.Rounds(xn.OutsidePrice.リース / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量リース = xn.数量;
								currentWorkPriceTotal.数量リース += SMath.Rounds(xn.OutsidePrice.数量リース / xn.Parent.割戻, intWorkRoundKbn, 0);
							}
							else if (xn.PriceType == EsconPriceType.Outside)
							{
								//金額計算-------------------------------------
								xn.OutsidePrice.外注 = SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn);
								xn.OutsidePrice.単価外注 = xn.OutsidePrice.外注;
								currentWorkPriceTotal.外注 += SMath.Rounds(xn.OutsidePrice.外注 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量外注 = xn.数量;
								currentWorkPriceTotal.数量外注 += SMath.Rounds(xn.OutsidePrice.数量外注 / xn.Parent.割戻, intWorkRoundKbn, 0);
							}
							else if (xn.PriceType == EsconPriceType.Cost)
							{
								//金額計算-------------------------------------
								xn.OutsidePrice.経費 = SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn);
								xn.OutsidePrice.単価経費 = xn.OutsidePrice.経費;
								currentWorkPriceTotal.経費 += SMath.Rounds(xn.OutsidePrice.経費 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量経費 = xn.数量;
								currentWorkPriceTotal.数量経費 += SMath.Rounds(xn.OutsidePrice.数量経費 / xn.Parent.割戻, intWorkRoundKbn, 0);
							}
						}
					}

					//材料の積上げ(数量は含まない)------------------------------
					xn.OutsidePrice.材料 = SMath.Rounds(xn.OutsidePrice.単価材料 * xn.数量, intRoundKbn, dRoundkbn);
					// Material, market, loss, labour and disposal come from values per unit
					// already on the node, and are rolled up whatever the node's price type.
					xn.OutsidePrice.市場 = SMath.Rounds(xn.OutsidePrice.単価市場 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.損料 = SMath.Rounds(xn.OutsidePrice.単価損料 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.労務 = SMath.Rounds(xn.OutsidePrice.単価労務 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.処分 = SMath.Rounds(xn.OutsidePrice.単価処分 * xn.数量, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.材料 += SMath.Rounds(xn.OutsidePrice.材料 / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.市場 += SMath.Rounds(xn.OutsidePrice.市場 / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.損料 += SMath.Rounds(xn.OutsidePrice.損料 / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.労務 += SMath.Rounds(xn.OutsidePrice.労務 / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.処分 += SMath.Rounds(xn.OutsidePrice.処分 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

					//材料数を積上げ------------------------------

					xn.OutsidePrice.数量材料 = SMath.Rounds(xn.OutsidePrice.割戻数量材料 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量市場 = SMath.Rounds(xn.OutsidePrice.割戻数量市場 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量損料 = SMath.Rounds(xn.OutsidePrice.割戻数量損料 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量労務 = SMath.Rounds(xn.OutsidePrice.割戻数量労務 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量処分 = SMath.Rounds(xn.OutsidePrice.割戻数量処分 * xn.数量, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量材料 += SMath.Rounds(xn.OutsidePrice.数量材料 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量市場 += SMath.Rounds(xn.OutsidePrice.数量市場 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量損料 += SMath.Rounds(xn.OutsidePrice.数量損料 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量労務 += SMath.Rounds(xn.OutsidePrice.数量労務 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量処分 += SMath.Rounds(xn.OutsidePrice.数量処分 / xn.Parent.割戻, intWorkRoundKbn, 0);
					break;
				case EsconCalssType.PriceBase:
					//全ての項目を除外する
					xn.ClearOutsidePrice();

					//指定ノードが積上の場合
					bool bCadAllCalc = ((PriceBase)xn).IsXD();
					// ClearOutsidePrice runs before these checks, so an item that returns early is
					// left cleared. Otherwise the item is refreshed only when it is the non-work
					// calcNode itself, or calcNode is a Work item with an equal code.
					if (calcNode != null)
					{
						PriceBase pb = calcNode as PriceBase;

						//指定ノードが単価でない場合はながす
						if (pb == null || calcNode.単価区分 == e単価区分.端数補正 || calcNode.単価区分 == e単価区分.丸め計算)
						{
							return;
						}

						//指定ノードと対象が異なる場合の除外
						if (calcNode.PriceType != EsconPriceType.Work && calcNode != xn)
						{
							return;
						}
						else if (pb.PriceType == EsconPriceType.Work && pb.CompCode((PriceBase)xn) != 0)
						{
							return;
						}
					}
					if (xn.PriceType == EsconPriceType.Work)
					{
						switch (xn.単価区分)
						{

							case e単価区分.資材:
							case e単価区分.油脂類:
							case e単価区分.共通率対象外資材:
								//金額計算------------------------------------
								// 材料の積上げ(数量は含まない)
								xn.OutsidePrice.単価材料 = xn.単価;
								xn.OutsidePrice.材料 = SMath.Rounds(xn.OutsidePrice.単価材料 * xn.数量, intRoundKbn, dRoundkbn);
								currentWorkPriceTotal.材料 += SMath.Rounds(xn.OutsidePrice.材料 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算------------------------------------
								xn.OutsidePrice.数量材料 = xn.数量;
								currentWorkPriceTotal.数量材料 += SMath.Rounds(xn.数量 / xn.Parent.割戻, intWorkRoundKbn, 0);
								break;
							case e単価区分.労務:
							case e単価区分.共通率対象外労務:
								//金額計算-------------------------------------
								// 労務のの積上(数量は含まない)
								xn.OutsidePrice.単価労務 = xn.単価;
								xn.OutsidePrice.労務 = SMath.Rounds(xn.OutsidePrice.単価労務 * xn.数量, intRoundKbn, dRoundkbn);
								currentWorkPriceTotal.労務 += SMath.Rounds(xn.OutsidePrice.労務 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量労務 = xn.数量;
								currentWorkPriceTotal.数量労務 += SMath.Rounds(xn.数量 / xn.Parent.割戻, intWorkRoundKbn, 0);
								break;
							case e単価区分.機械損料:
							case e単価区分.共通率対象外損料:
								//金額計算-------------------------------------
								// 損料の積上(数量は含まない)
								xn.OutsidePrice.単価損料 = xn.単価;
								xn.OutsidePrice.損料 = SMath.Rounds(xn.OutsidePrice.単価損料 * xn.数量, intRoundKbn, dRoundkbn);
								currentWorkPriceTotal.損料 += SMath.Rounds(xn.OutsidePrice.損料 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量損料 = xn.数量;
								currentWorkPriceTotal.数量損料 += SMath.Rounds(xn.数量 / xn.Parent.割戻, intWorkRoundKbn, 0);
								break;
							case e単価区分.市場単価:
								//数量は必ず"式"となる
								if (bCadAllCalc)
								{
									//金額計算--------------
									xn.OutsidePrice.単価市場 = xn.単価;
									// IsXD items count as one lump: the amount is the unit price
									// alone and the quantity is 1.
									xn.OutsidePrice.市場 = SMath.Rounds(xn.OutsidePrice.単価市場, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.市場 += SMath.Rounds(xn.OutsidePrice.市場 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量市場 = 1;
									currentWorkPriceTotal.数量市場 += SMath.Rounds(1 / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								else
								{
									//金額計算--------------
									xn.OutsidePrice.単価市場 = xn.単価;
									xn.OutsidePrice.市場 = SMath.Rounds(xn.OutsidePrice.単価市場 * xn.数量, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.市場 += SMath.Rounds(xn.OutsidePrice.市場 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量市場 = xn.数量;
									currentWorkPriceTotal.数量市場 += SMath.Rounds(xn.数量 / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								break;
							case e単価区分.産業廃棄物:
								//金額計算-------------------------------------
								// 処分の積上(数量は含まない)
								xn.OutsidePrice.単価処分 = xn.単価;
								xn.OutsidePrice.処分 = SMath.Rounds(xn.OutsidePrice.単価処分 * xn.数量, intRoundKbn, dRoundkbn);
								currentWorkPriceTotal.処分 += SMath.Rounds(xn.OutsidePrice.処分 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量処分 = xn.数量;
								currentWorkPriceTotal.数量処分 += SMath.Rounds(xn.数量 / xn.Parent.割戻, intWorkRoundKbn, 0);
								break;
						}
					}
					else
					{
						//外注や経費等は書いている方だけ計上する
						switch (xn.PriceType)
						{
							//リース
							case EsconPriceType.Lease:
								if (bCadAllCalc)
								{
									//金額計算-------------------------------------
									xn.OutsidePrice.単価リース = xn.外単;
									xn.OutsidePrice.リース = SMath.Rounds(xn.OutsidePrice.単価リース, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.リース += SMath.Rounds(xn.OutsidePrice.リース / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量リース = 1;
									currentWorkPriceTotal.数量リース += SMath.Rounds(1 / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								else
								{
									//金額計算-------------------------------------
									xn.OutsidePrice.単価リース = xn.外単;
									xn.OutsidePrice.リース = SMath.Rounds(xn.OutsidePrice.単価リース * xn.数量, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.リース += SMath.Rounds(xn.OutsidePrice.リース / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量リース = xn.数量;
									currentWorkPriceTotal.数量リース += SMath.Rounds(xn.OutsidePrice.数量リース / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								break;
							//外注
							case EsconPriceType.Outside:
								if (bCadAllCalc)
								{
									//金額計算-------------------------------------
									xn.OutsidePrice.単価外注 = xn.外単;
									xn.OutsidePrice.外注 = SMath.Rounds(xn.OutsidePrice.単価外注, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.外注 += SMath.Rounds(xn.OutsidePrice.外注 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量外注 = 1;
									currentWorkPriceTotal.数量外注 += SMath.Rounds(1 / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								else
								{
									//金額計算-------------------------------------
									xn.OutsidePrice.単価外注 = xn.外単;
									xn.OutsidePrice.外注 = SMath.Rounds(xn.OutsidePrice.単価外注 * xn.数量, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.外注 += SMath.Rounds(xn.OutsidePrice.外注 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量外注 = xn.数量;
									currentWorkPriceTotal.数量外注 += SMath.Rounds(xn.OutsidePrice.数量外注 / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								break;
							//経費
							case EsconPriceType.Cost:
								if (bCadAllCalc)
								{
									//金額計算-------------------------------------
									xn.OutsidePrice.単価経費 = SMath.ToRoundDown(xn.外単 * xn.数量, 0);
									xn.OutsidePrice.経費 = SMath.Rounds(xn.OutsidePrice.単価経費, intRoundKbn, dRoundkbn);
									currentWorkPriceTotal.経費 += SMath.Rounds(xn.OutsidePrice.経費 / xn.Parent.割戻, intRoundKbn, dRoundkbn);

									//数量計算-------------------------------------
									xn.OutsidePrice.数量経費 = 1;
									currentWorkPriceTotal.数量経費 += SMath.Rounds(1 / xn.Parent.割戻, intWorkRoundKbn, 0);
								}
								else
								{
									//金額計算-------------------------------------
									xn.OutsidePrice.単価経費 = xn.外単;
									// Automatic miscellaneous cost items count as a single lump of
									// their outside unit price, with quantity 1.
									if (xn.単価区分 == e単価区分.雑費計算)
									{
										xn.OutsidePrice.経費 = SMath.Rounds(xn.OutsidePrice.単価経費, intRoundKbn, dRoundkbn);
										xn.OutsidePrice.数量経費 = 1;
										currentWorkPriceTotal.数量経費 += SMath.Rounds(1 / xn.Parent.割戻, intWorkRoundKbn, 0);
									}
									else
									{
										xn.OutsidePrice.経費 = SMath.Rounds(xn.OutsidePrice.単価経費 * xn.数量, intRoundKbn, dRoundkbn);

										//数量計算-------------------------------------
										xn.OutsidePrice.数量経費 = xn.数量;
										currentWorkPriceTotal.数量経費 += SMath.Rounds(xn.数量 / xn.Parent.割戻, intWorkRoundKbn, 0);
									}
									currentWorkPriceTotal.経費 += SMath.Rounds(xn.OutsidePrice.経費 / xn.Parent.割戻, intRoundKbn, dRoundkbn);
								}
								break;
						}
					}
					break;
				case EsconCalssType.PriceExecution:
					if (xn.PriceType == EsconPriceType.Work)
					{
						PriceOutside(xn, calcNode, AssortmentRound);

						//表示上手が入っていない外単を計算するため
						xn.OutsidePrice.リース = SMath.Rounds(xn.OutsidePrice.単価リース * xn.数量, intRoundKbn, dRoundkbn);
						xn.OutsidePrice.外注 = SMath.Rounds(xn.OutsidePrice.単価外注 * xn.数量, intRoundKbn, dRoundkbn);
						xn.OutsidePrice.経費 = SMath.Rounds(xn.OutsidePrice.単価経費 * xn.数量, intRoundKbn, dRoundkbn);
						// Each category is rounded once on the item total, and again after
						// dividing by the parent's divisor.
						currentWorkPriceTotal.リース += SMath.Rounds((SMath.Rounds(xn.OutsidePrice.単価リース * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻), intRoundKbn, dRoundkbn);
						currentWorkPriceTotal.外注 += SMath.Rounds((SMath.Rounds(xn.OutsidePrice.単価外注 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻), intRoundKbn, dRoundkbn);
						currentWorkPriceTotal.経費 += SMath.Rounds((SMath.Rounds(xn.OutsidePrice.単価経費 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻), intRoundKbn, dRoundkbn);

						//労務以外の単価項目を数量計算する場合は、単価計算では使用済みの歩掛労務数量を使わない
						xn.OutsidePrice.数量リース = SMath.Rounds(xn.OutsidePrice.割戻数量リース * xn.数量, intWorkRoundKbn, 0);
						xn.OutsidePrice.数量外注 = SMath.Rounds(xn.OutsidePrice.割戻数量外注 * xn.数量, intWorkRoundKbn, 0);
						xn.OutsidePrice.数量経費 = SMath.Rounds(xn.OutsidePrice.割戻数量経費 * xn.数量, intWorkRoundKbn, 0);
						currentWorkPriceTotal.数量リース += SMath.Rounds(xn.OutsidePrice.数量リース / xn.Parent.割戻, intWorkRoundKbn, 0);
						currentWorkPriceTotal.数量外注 += SMath.Rounds(xn.OutsidePrice.数量外注 / xn.Parent.割戻, intWorkRoundKbn, 0);
						currentWorkPriceTotal.数量経費 += SMath.Rounds(xn.OutsidePrice.数量経費 / xn.Parent.割戻, intWorkRoundKbn, 0);
					}
					else
					{
						// 指定ノードが積上、施工単価の場合
						if (calcNode == null ||
							(calcNode.ClassType != EsconCalssType.PriceExecution &&
							 calcNode.IsParent(xn)) || (calcNode == xn || calcNode.IsParent(xn)))
						{
							if (xn.PriceType == EsconPriceType.Lease)
							{
								//金額計算-------------------------------------
								xn.OutsidePrice.リース = SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn);
								xn.OutsidePrice.単価リース = xn.OutsidePrice.リース;
								currentWorkPriceTotal.リース += SMath.Rounds(SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量リース = xn.数量;
								currentWorkPriceTotal.数量リース += SMath.Rounds(xn.OutsidePrice.数量リース / xn.Parent.割戻, intWorkRoundKbn, 0);
							}
							else if (xn.PriceType == EsconPriceType.Outside)
							{
								//金額計算-------------------------------------
								xn.OutsidePrice.外注 = SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn);
								xn.OutsidePrice.単価外注 = xn.OutsidePrice.外注;
								currentWorkPriceTotal.外注 += SMath.Rounds(SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量外注 = xn.数量;
								currentWorkPriceTotal.数量外注 += SMath.Rounds(xn.OutsidePrice.数量外注 / xn.Parent.割戻, intWorkRoundKbn, 0);
							}
							else if (xn.PriceType == EsconPriceType.Cost)
							{
								//金額計算-------------------------------------
								xn.OutsidePrice.経費 = SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn);
								xn.OutsidePrice.単価経費 = xn.OutsidePrice.経費;
								currentWorkPriceTotal.経費 += SMath.Rounds(SMath.Rounds(xn.外単 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);

								//数量計算-------------------------------------
								xn.OutsidePrice.数量経費 = xn.数量;
								currentWorkPriceTotal.数量経費 += SMath.Rounds(xn.OutsidePrice.数量経費 / xn.Parent.割戻, intWorkRoundKbn, 0);
							}
						}
					}
					//材料の積上げ(数量は含まない)------------------------------
					xn.OutsidePrice.材料 = SMath.Rounds(xn.OutsidePrice.単価材料 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.市場 = SMath.Rounds(xn.OutsidePrice.単価市場 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.損料 = SMath.Rounds(xn.OutsidePrice.単価損料 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.労務 = SMath.Rounds(xn.OutsidePrice.単価労務 * xn.数量, intRoundKbn, dRoundkbn);
					xn.OutsidePrice.処分 = SMath.Rounds(xn.OutsidePrice.単価処分 * xn.数量, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.材料 += SMath.Rounds(SMath.Rounds(xn.OutsidePrice.単価材料 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.市場 += SMath.Rounds(SMath.Rounds(xn.OutsidePrice.単価市場 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.損料 += SMath.Rounds(SMath.Rounds(xn.OutsidePrice.単価損料 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.労務 += SMath.Rounds(SMath.Rounds(xn.OutsidePrice.単価労務 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);
					currentWorkPriceTotal.処分 += SMath.Rounds(SMath.Rounds(xn.OutsidePrice.単価処分 * xn.数量, intRoundKbn, dRoundkbn) / xn.Parent.割戻, intRoundKbn, dRoundkbn);

					//材料数を積上げ------------------------------

					xn.OutsidePrice.数量材料 = SMath.Rounds(xn.OutsidePrice.割戻数量材料 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量市場 = SMath.Rounds(xn.OutsidePrice.割戻数量市場 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量損料 = SMath.Rounds(xn.OutsidePrice.割戻数量損料 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量労務 = SMath.Rounds(xn.OutsidePrice.割戻数量労務 * xn.数量, intWorkRoundKbn, 0);
					xn.OutsidePrice.数量処分 = SMath.Rounds(xn.OutsidePrice.割戻数量処分 * xn.数量, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量材料 += SMath.Rounds(xn.OutsidePrice.数量材料 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量市場 += SMath.Rounds(xn.OutsidePrice.数量市場 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量損料 += SMath.Rounds(xn.OutsidePrice.数量損料 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量労務 += SMath.Rounds(xn.OutsidePrice.数量労務 / xn.Parent.割戻, intWorkRoundKbn, 0);
					currentWorkPriceTotal.数量処分 += SMath.Rounds(xn.OutsidePrice.数量処分 / xn.Parent.割戻, intWorkRoundKbn, 0);
					break;
				case EsconCalssType.Ratio: // 掛け率は除外
					break;
			}
		}

		/// <summary>
		/// 単価項目を外部単価計算にする
		/// </summary>
		/// <param name="node">積み上げ計算ノード</param>
		/// <param name="calcNode">基準</param>
		/// <param name="AssortmentRound"></param>
		private static void PriceOutside(EsconNode node, EsconNode calcNode, bool AssortmentRound)
		{
			// Collects a node's children into a fresh running total, then stores per-unit results
			// on the node in budget mode.
			OutsidePrice currentWorkPriceTotal = new OutsidePrice();

			foreach (EsconNode xn in node.Child)
			{
				PriceOutside(xn, currentWorkPriceTotal, calcNode, AssortmentRound);
			}

			int intRoundKbn;
			int dRoundkbn;

			intRoundKbn = 99;
			dRoundkbn = 0;

			if (node.ClassType == EsconCalssType.Assortment)
			{
				if (AssortmentRound)
				{
					intRoundKbn = (int)e丸め.四捨五入;
					dRoundkbn = -1;
				}
			}

			//実行予算計算の場合
			if (PriceMode == ePriceMode.実行予算)
			{
				// 単価の丸め調整
				node.OutsidePrice.単価リース = SMath.Rounds(currentWorkPriceTotal.リース, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価外注 = SMath.Rounds(currentWorkPriceTotal.外注, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価経費 = SMath.Rounds(currentWorkPriceTotal.経費, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価材料 = SMath.Rounds(currentWorkPriceTotal.材料, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価市場 = SMath.Rounds(currentWorkPriceTotal.市場, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価損料 = SMath.Rounds(currentWorkPriceTotal.損料, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価労務 = SMath.Rounds(currentWorkPriceTotal.労務, intRoundKbn, dRoundkbn);
				node.OutsidePrice.単価処分 = SMath.Rounds(currentWorkPriceTotal.処分, intRoundKbn, dRoundkbn);

				// 数量の設定
				node.OutsidePrice.割戻数量材料 = currentWorkPriceTotal.数量材料;
				node.OutsidePrice.割戻数量市場 = currentWorkPriceTotal.数量市場;
				node.OutsidePrice.割戻数量損料 = currentWorkPriceTotal.数量損料;
				node.OutsidePrice.割戻数量労務 = currentWorkPriceTotal.数量労務;
				node.OutsidePrice.割戻数量処分 = currentWorkPriceTotal.数量処分;
				node.OutsidePrice.割戻数量リース = currentWorkPriceTotal.数量リース;
				node.OutsidePrice.割戻数量外注 = currentWorkPriceTotal.数量外注;
				node.OutsidePrice.割戻数量経費 = currentWorkPriceTotal.数量経費;
			}
		}

		/// <summary>
		/// ワーク量を算出する
		/// </summary>
		/// <param name="node">ワーク量を計算するノード</param>
		/// <returns>常にtrue(ワーク量は各ノードに設定する)</returns>
		public static bool WorkVolume(EsconNode node, e分類計算 分類計算方法)
		{
			// Children are computed before the parent, because CalcWorkVolume sums the children's
			// 作業日数 or 日作業量_ for some methods.
			foreach (EsconNode childNode in node.Child)
			{
				//単価の場合
				switch (childNode.ClassType)
				{
					case EsconCalssType.PriceBase:
						CalcWorkVolume(childNode, 分類計算方法);
						break;
					case EsconCalssType.Assortment:
						WorkVolume(childNode, 分類計算方法);
						CalcWorkVolume(childNode, 分類計算方法);
						break;
					case EsconCalssType.PriceExecution:
						WorkVolume(childNode, 分類計算方法);
						CalcWorkVolume(childNode, 分類計算方法);
						break;
				}
			}

			//ワーク量算出
			CalcWorkVolume(node, 分類計算方法);

			return true;
		}

		/// <summary>
		/// ワーク量計算
		/// </summary>
		/// <param name="en"></param>
		/// <param name="分類計算方法"></param>
		/// <returns></returns>
		private static double CalcWorkVolume(EsconNode en, e分類計算 分類計算方法)
		{
			// 作業日数 starts at 0, so nodes with no crew size or no method end at 0 days.
			en.WorkVolume.作業日数 = 0;

			//点算の場合の代価扱い
			bool bPoint = true;
			// bPoint is true only for Assortment nodes, except under 代価扱い2 and for non-式 nodes
			// under 代価扱い1.
			if (en.ClassType != EsconCalssType.Assortment)
			{
				bPoint = false;
			}
			else if ((分類計算方法 == e分類計算.代価扱い1 && en.単位 != "式") ||
					 分類計算方法 == e分類計算.代価扱い2)
			{
				bPoint = false;
			}
			//重機編成、単価（標準/歩掛） --------------------------
			if (en.ClassType == EsconCalssType.PriceBase || en.ClassType == EsconCalssType.PriceHeavy)
			{
				//重機編成は値が入っていないので0除算対策
				if (en.WorkVolume.編成数 != 0)
				{
					// Example: quantity 20 × daily volume 0.3 / crew 2 gives 3.0 days.
					en.WorkVolume.作業日数 = SMath.ToRoundUp((en.数量 * en.WorkVolume.日作業量) / en.WorkVolume.編成数, 1);
				}
			}
			else
			{
				//１日あたりの作業量
				//計算方法１
				switch (en.WorkVolume.計算方法1)
				{
					//割戻
					case 1:
						// Method 1 copies the divisor into 割戻作業日数.
						en.WorkVolume.割戻作業日数 = en.割戻;
						break;
					//数量歩掛
					case 2:
						en.WorkVolume.割戻作業日数 = 0;
						// Searches the children for a node matching a PriceBase built from the
						// classification codes and serial number stored in WorkVolume.
						EsconNode nd = en.Child.FindNode(new PriceBase("", "", en.WorkVolume.大分類, en.WorkVolume.中分類, en.WorkVolume.小分類, en.WorkVolume.連番));
						if (nd != null)
						{
							// Example: T 8 / quantity 4 × divisor 10 gives 20.0.
							en.WorkVolume.割戻作業日数 = SMath.ToHalfAdjust((en.WorkVolume.T / nd.数量 * en.割戻), 1);
						}
						break;
					//日作業合計
					case 3:
						double 作業日数合計 = 0;
						for (int i = 0; i < en.Child.Count; i++)
						{
							作業日数合計 = 作業日数合計 + en.Child[i].WorkVolume.作業日数;
						}
						//点算の場合は割戻を折る
						if (!bPoint)
						{
							// Except for lump-sum style, the summed child days are per divisor
							// unit.
							作業日数合計 = 作業日数合計 / en.割戻;
							// Example: children with 2.0 and 3.0 days over a divisor of 10 give
							// 0.5.
							en.WorkVolume.割戻作業日数 = SMath.ToHalfAdjust(作業日数合計, 1);
						}
						else
						{
							en.WorkVolume.割戻作業日数 = SMath.ToHalfAdjust(作業日数合計, 1);
						}
						break;
					//数量×数値
					case 4:
						en.WorkVolume.割戻作業日数 = 0;
						EsconNode nd1 = en.Child.FindNode(new PriceBase("", "", en.WorkVolume.大分類, en.WorkVolume.中分類, en.WorkVolume.小分類, en.WorkVolume.連番));
						if (nd1 != null)
						{
							if (en.WorkVolume.T != 0)
							{
								// Example: divisor 10, quantity 4 and T 0.5 give 10 / 4 / 0.5 =
								// 5.0. A T of 0 leaves the value at 0.
								en.WorkVolume.割戻作業日数 = SMath.ToHalfAdjust((en.割戻 / nd1.数量 / en.WorkVolume.T), 1);
							}
						}
						break;
					//日作業量合計
					case 5:
						double 日作業量合計 = 0;
						for (int i = 0; i < en.Child.Count; i++)
						{
							日作業量合計 = 日作業量合計 + en.Child[i].WorkVolume.日作業量_;
						}
						en.WorkVolume.割戻作業日数 = SMath.ToHalfAdjust(日作業量合計, 1);
						break;
					//計算しない
					case 0:
						break;
				}

				double tmp = en.WorkVolume.割戻作業日数;
				if (tmp != 0)
				{
					// The correction factor is applied. A nonzero result that rounds to 0 is
					// raised to 0.1, so that the item still shows as having work.
					tmp = SMath.ToHalfAdjust(en.WorkVolume.補正 * tmp, 1);
					if (tmp == 0)
					{
						tmp = 0.1;
					}
				}
				//作業日数算出---------------------------------
				//編成人員は値が入っていないので0除算対策
				if (en.WorkVolume.編成数 != 0)
				{
					//計算方法２
					if (en.WorkVolume.計算方法2 == 1)
					{
						//割戻×数量÷編成/１日あたりの作業量
						if (!bPoint)
						{
							// Method 2 = 1 treats tmp as days per unit, so days = tmp × quantity /
							// crew. Other methods treat tmp as volume per day, so days = quantity
							// / tmp / crew.
							en.WorkVolume.作業日数 = tmp * en.数量 / en.WorkVolume.編成数;
						}
						else
						{
							// Lump-sum nodes divide tmp by the crew size without using the
							// quantity.
							en.WorkVolume.作業日数 = tmp / en.WorkVolume.編成数;
						}
					}
					else
					{
						//数量計算しているか
						if (tmp != 0)
						{
							//数量計算しているか
							if (tmp != 0)
							{
								if (!bPoint)
								{
									// Example: quantity 30, a rate of 5.0 per day and a crew of 2
									// give 3.0 days.
									en.WorkVolume.作業日数 = en.数量 / tmp / en.WorkVolume.編成数;
								}
								else
								{
									en.WorkVolume.作業日数 = tmp / en.WorkVolume.編成数;
								}
							}
							else
							{
								en.WorkVolume.作業日数 = 0;
							}
						}
						else
						{
							en.WorkVolume.作業日数 = 0;
						}
					}
				}
				else
				{
					en.WorkVolume.作業日数 = 0;
				}
				// 日作業量 takes 割戻作業日数 as it was before the 補正 factor. 作業日数 is then rounded up to one
				// decimal, so 2.01 becomes 2.1.
				en.WorkVolume.日作業量 = en.WorkVolume.割戻作業日数;
				en.WorkVolume.作業日数 = SMath.ToRoundUp(en.WorkVolume.作業日数, 1);
			}
			return en.WorkVolume.作業日数;
		}

		/// <summary>
		/// 丸めデータを取得する
		/// </summary>
		/// <param name="node">基準にするノード</param>
		/// <param name="assortment">分類</param>
		/// <param name="roundList">丸めデータ</param>
		/// <returns></returns>
		private static PriceRoundData GetPriceData(EsconNode node, AssortmentType assortment, PriceRoundDataList roundList)
		{
			// Base and execution items choose "施工明細" or "積上明細" by their parent's type. A parent of
			// any other type, or a missing entry, yields a default PriceRoundData. The assortment
			// argument does not affect the choice.
			PriceRoundData prd = null;

			switch (node.ClassType)
			{
				case EsconCalssType.PriceBase:
				case EsconCalssType.PriceExecution:
					if (node.Parent.ClassType == EsconCalssType.PriceExecution)
					{
						prd = roundList["施工明細"];
					}
					if (node.Parent.ClassType == EsconCalssType.Assortment)
					{
						//積み上げ明細の丸め対象として対応
						prd = roundList["積上明細"];
					}
					break;
				case EsconCalssType.Assortment:
				case EsconCalssType.Ratio:
				case EsconCalssType.Others:
					prd = roundList[node.名称];
					break;
			}
			if (prd == null)
			{
				prd = new PriceRoundData();
			}

			return prd;
		}

		/// <summary>
		/// 内訳を丸める
		/// </summary>
		/// <param name="node">明細ノード</param>
		/// <param name="roundList">使用する単価丸めデータ</param>
		/// <returns></returns>
		private static void RoundPriceAssortment(EsconNode node, PriceRoundDataList roundList)
		{
			// Half-up and round-up use Length − 1, negated, as the digit argument, while
			// truncation uses 位置 directly.
			double roundPrice = 0;

			PriceRoundData prd = null;
			prd = roundList["内訳書_単価"];

			if (prd == null)
			{
				prd = new PriceRoundData();
			}

			switch (prd.種類)
			{
				case e丸め.四捨五入:
					roundPrice = SMath.ToHalfAdjust(node.単価, ((prd.Length - 1) * -1));
					// This expression equals roundPrice.
					roundPrice = node.単価 - (node.単価 - roundPrice);
					break;
				case e丸め.切上げ:
					roundPrice = SMath.ToRoundUp(node.単価, ((prd.Length - 1) * -1));
					roundPrice = node.単価 - (node.単価 - roundPrice);
					break;
				case e丸め.切捨て:
					roundPrice = SMath.ToRoundDown(node.単価, prd.位置);
					roundPrice = node.単価 - (node.単価 - roundPrice);
					break;
				case e丸め.上位有効:
					// 上位有効 keeps prd.Length significant digits, rounding down.
					roundPrice = SMath.ToValidDown(node.単価, prd.Length);
					break;
			}
			node.単価 = roundPrice;
		}

		/// <summary>
		/// 施工単価を丸める
		/// </summary>
		/// <param name="node">明細ノード</param>
		/// <param name="roundList">使用する単価丸めデータ</param>
		/// <returns></returns>
		private static void RoundPriceExecution(EsconNode node, PriceRoundDataList roundList)
		{
			double roundPrice = 0;

			PriceRoundData prd = null;
			// A root node or a child of an execution item uses the execution-price entry. A child
			// of an Assortment uses the breakdown entry, and any other parent falls back to a
			// default.
			if (node.Parent == null || node.Parent.ClassType == EsconCalssType.PriceExecution)
			{
				prd = roundList["施工単価_単価"];
			}
			else if (node.Parent.ClassType == EsconCalssType.Assortment)
			{
				prd = roundList["内訳書_単価"];
			}
			if (prd == null)
			{
				prd = new PriceRoundData();
			}

			switch (prd.種類)
			{
				case e丸め.四捨五入:
					roundPrice = SMath.ToHalfAdjust(node.単価, ((prd.Length - 1) * -1));
					roundPrice = node.単価 - (node.単価 - roundPrice);
					break;
				case e丸め.切上げ:
					roundPrice = SMath.ToRoundUp(node.単価, ((prd.Length - 1) * -1));
					roundPrice = node.単価 - (node.単価 - roundPrice);
					break;
				case e丸め.切捨て:
					roundPrice = SMath.ToRoundDown(node.単価, prd.位置);
					roundPrice = node.単価 - (node.単価 - roundPrice);
					break;
				case e丸め.上位有効:
					roundPrice = SMath.ToValidDown(node.単価, prd.Length);
					break;
			}
			node.単価 = roundPrice;
		}

		/// <summary>
		/// 単価項目の計上を計算
		/// </summary>
		/// <param name="priceBase">Baseのノード</param>
		/// <param name="assortment">分類</param>
		/// <returns>最終的に積み上げられた結果</returns>
		private static double CalcPriceBase(PriceBase priceBase,
											AssortmentType assortment,
											List<EsconNode> miscellaneousList,
											ref EsconNode roundNode,
											ref MiscellaneousTotal 雑費集計,
											PriceRoundDataList roundList1,
											PriceRoundDataList roundList2)
		{
			// Returns the amount this item adds. Automatic miscellaneous and rounding items add 0
			// here and are computed after the loop.
			double currentPriceTotal = 0;

			// prd comes from the breakdown rounding list and is chosen by the parent's type.
			PriceRoundData prd = GetPriceData(priceBase, assortment, roundList1);

			//種別に応じて算出
			switch (priceBase.単価区分)
			{
				//雑費手入力
				case e単価区分.雑費手入力:
					// Hand-entered miscellaneous items: quantity × price, unrounded, counted
					// immediately and added to no base.
					priceBase.金額 = priceBase.数量 * priceBase.単価;
					currentPriceTotal = priceBase.数量 * priceBase.単価;
					break;
				//雑費自動算出
				case e単価区分.雑費計算:
					// Automatic items are queued with their amount untouched. CalcMiscellaneous
					// prices them after all bases are summed.
					miscellaneousList.Add(priceBase);
					break;
				//端数補正
				case e単価区分.端数補正:
					// Only one rounding node drives the final adjustment. A later
					// fraction-adjustment item replaces a plain rounding item; further ones are
					// treated as ordinary miscellaneous items.
					if (roundNode == null)
					{
						roundNode = priceBase;
					}
					else if (roundNode.単価区分 == e単価区分.丸め計算)
					{
						roundNode = priceBase;
					}
					else
					{
						miscellaneousList.Add(priceBase);
					}
					// Rounding items contribute 0 now. CalcMiscellaneousRound sets their amount at
					// the end of the level.
					priceBase.金額 = 0;
					break;
				// 丸め計算(スポット分のみ）
				case e単価区分.丸め計算:
					// A 丸め計算 item is taken only when no rounding node exists yet. Later ones are
					// neither queued nor priced.
					if (roundNode == null)
					{
						roundNode = priceBase;
					}
					priceBase.金額 = 0;
					break;
				//それ以外は単価×数量
				default:
					//丸め設定により丸める
					priceBase.単価 = SMath.ToRoundDown(priceBase.単価, roundList2["基本単価_単価"].位置);
					// decimal multiplication avoids binary error before rounding.
					priceBase.金額 = (double)((decimal)priceBase.単価 * (decimal)priceBase.数量);

					// Example: 単価 1,234 × 数量 2.5 gives 3,085, which is then rounded with the
					// item's entry.
					if (prd != null)
					{
						priceBase.金額 = SMath.Rounds(priceBase.金額, Convert.ToInt32(prd.種類), ((prd.Length - 1) * -1));
					}
					else
					{
						priceBase.金額 = SMath.ToRoundDown(priceBase.金額, 0);
					}
					currentPriceTotal = priceBase.金額;

					//雑費項目を集計する
					switch (priceBase.単価区分)
					{
						case e単価区分.資材:
							雑費集計.資材 = 雑費集計.資材 + priceBase.金額;
							break;
						case e単価区分.労務:
							雑費集計.労務 = 雑費集計.労務 + priceBase.金額;
							break;
						case e単価区分.油脂類:
							雑費集計.油脂 = 雑費集計.油脂 + priceBase.金額;
							break;
						case e単価区分.機械損料:
							雑費集計.損料 = 雑費集計.損料 + priceBase.金額;
							break;
						case e単価区分.機械運転:
							雑費集計.運転 = 雑費集計.運転 + priceBase.金額;
							break;
						case e単価区分.市場単価:
							雑費集計.市場 = 雑費集計.市場 + priceBase.金額;
							break;
					}
					break;
			}
			return currentPriceTotal;
		}

		/// <summary>
		/// 雑費を計算する。
		/// </summary>
		/// <param name="miscellaneousList">雑費リスト</param>
		/// <param name="雑費集計">雑費単価区分による配賦基礎の集計</param>
		/// <returns>合計</returns>
		private static double CalcMiscellaneous(List<EsconNode> miscellaneousList, MiscellaneousTotal 雑費集計)
		{
			int type;
			double returnValue = 0;
			//通常の場合、雑費を歩掛基礎で計算
			if (PriceMode == ePriceMode.通常)
			{
				foreach (EsconNode n in miscellaneousList)
				{
					// 雑費集計 is a bit set: 1 material, 2 labour, 4 oil, 8 loss, 16 running, 32
					// market. Example: 3 with 数量 5 means 5% of (material + labour).
					type = ((PriceBase)n).雑費集計;

					// Amount and base are reset for each item, so repeated passes over the same
					// tree do not accumulate.
					n.金額 = 0;
					n.雑費対象金額 = 0;

					//材
					if ((type & 1) == 1)
					{
						n.金額 = n.金額 + 雑費集計.資材 * (n.数量 / 100);
						n.雑費対象金額 += 雑費集計.資材;
					}
					//労
					if ((type & 2) == 2)
					{
						n.金額 = n.金額 + 雑費集計.労務 * (n.数量 / 100);
						n.雑費対象金額 += 雑費集計.労務;
					}
					//油
					if ((type & 4) == 4)
					{
						n.金額 = n.金額 + 雑費集計.油脂 * (n.数量 / 100);
						n.雑費対象金額 += 雑費集計.油脂;
					}
					//損
					if ((type & 8) == 8)
					{
						n.金額 = n.金額 + 雑費集計.損料 * (n.数量 / 100);
						n.雑費対象金額 += 雑費集計.損料;
					}
					//運
					if ((type & 16) == 16)
					{
						n.金額 = n.金額 + 雑費集計.運転 * (n.数量 / 100);
						n.雑費対象金額 += 雑費集計.運転;
					}
					//市
					if ((type & 32) == 32)
					{
						n.金額 = n.金額 + 雑費集計.市場 * (n.数量 / 100);
						n.雑費対象金額 += 雑費集計.市場;
					}
					// Truncated to yen after all selected bases are added. Example: bits 3,
					// material 1,000,000, labour 500,000 and 数量 5 give 75,000.
					n.金額 = SMath.ToRoundDown(n.金額, 0);
					returnValue += n.金額;
				}
			}
			else
			{
				//単価設定値で算出する。
				foreach (EsconNode n in miscellaneousList)
				{
					// In budget mode, the miscellaneous amount is the outside unit price times the
					// rate, independent of the bases.
					n.金額 = SMath.ToRoundDown(n.外単 * (n.数量 / 100), 0);
					returnValue += n.金額;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// 外部計算の際の雑費計算
		/// </summary>
		/// <param name="miscellaneousList"></param>
		/// <param name="雑費集計"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private static double CalcMiscellaneousOutside(List<EsconNode> miscellaneousList, MiscellaneousTotal 雑費集計)
		{
			double returnValue = 0;

			foreach (EsconNode n in miscellaneousList)
			{
				//単価項目を外部単価計算する場合(外単項目×数量)
				n.金額 = SMath.ToRoundDown(n.外単 * (n.数量 / 100), 0);

				// Each amount is divided by the parent's divisor and truncated, giving a sum per
				// unit.
				returnValue = returnValue + SMath.ToRoundDown(n.金額 / n.Parent.割戻, 0);
			}
			return returnValue;
		}

		/// <summary>
		///端数補正を計算
		/// </summary>
		/// <param name="baseNode">計算対象ノード</param>
		/// <param name="roundNode">端数補正ノード</param>
		/// <param name="currentPriceTotal">現時点までの積み上げ</param>
		/// <param name="雑費集計">雑費単価区分による配賦基礎の集計</param>
		/// <param name="丸め">丸めデータ</param>
		/// <returns>合計</returns>
		private static double CalcMiscellaneousRound(EsconNode baseNode, EsconNode roundNode, double currentPriceTotal, MiscellaneousTotal 雑費集計, PriceRoundDataList 丸め)
		{
			int type;
			// sub is the amount returned for the rounding node.
			double sub = 0;
			PriceRoundData prd = null;
			//各雑費項目のこの項目の端数調整に使用された金額配賦
			roundNode.雑費対象金額 = 0;

			// Only execution-price levels read the "施工単価" entry. Assortment levels use a default
			// entry.
			if (baseNode.ClassType == EsconCalssType.PriceExecution)
			{
				prd = 丸め["施工単価"];
			}
			if (prd == null)
			{
				prd = new PriceRoundData();
			}

			//端数補正の場合は雑費として算出してから丸める
			if (roundNode.単価区分 == e単価区分.端数補正)
			{
				// A 端数補正 node first acts like a miscellaneous item on its selected bases. Its
				// amount is then trimmed so that the level total plus it lands on the rounded
				// value.
				type = ((PriceBase)roundNode).雑費集計;

				//材
				if ((type & 1) == 1)
				{
					sub += 雑費集計.資材 * (roundNode.数量 / 100);
					roundNode.雑費対象金額 += 雑費集計.資材;
				}
				//労
				if ((type & 2) == 2)
				{
					sub += 雑費集計.労務 * (roundNode.数量 / 100);
					roundNode.雑費対象金額 += 雑費集計.労務;
				}
				//油
				if ((type & 4) == 4)
				{
					sub += 雑費集計.油脂 * (roundNode.数量 / 100);
					roundNode.雑費対象金額 += 雑費集計.油脂;
				}
				//損
				if ((type & 8) == 8)
				{
					sub += 雑費集計.損料 * (roundNode.数量 / 100);
					roundNode.雑費対象金額 += 雑費集計.損料;
				}
				//運
				if ((type & 16) == 16)
				{
					sub += 雑費集計.運転 * (roundNode.数量 / 100);
					roundNode.雑費対象金額 += 雑費集計.運転;
				}
				//市
				if ((type & 32) == 32)
				{
					sub += 雑費集計.市場 * (roundNode.数量 / 100);
					roundNode.雑費対象金額 += 雑費集計.市場;
				}
				sub = SMath.ToRoundDown(sub, 0);

				double calcPrice;
				switch (prd.種類)
				{
					case e丸め.四捨五入:
						calcPrice = SMath.ToHalfAdjust(currentPriceTotal + sub, ((prd.Length - 1) * -1));
						// Example: total 1,234,000 and sub 12,345 with truncation at Length 4 give
						// 1,246,345 rounded to 1,246,000, so sub becomes 12,000.
						sub -= currentPriceTotal + sub - calcPrice;
						break;
					case e丸め.切上げ:
						calcPrice = SMath.ToRoundUp(currentPriceTotal + sub, ((prd.Length - 1) * -1));
						sub -= currentPriceTotal + sub - calcPrice;
						break;
					case e丸め.切捨て:
						calcPrice = SMath.ToRoundDown(currentPriceTotal + sub, ((prd.Length - 1) * -1));
						sub -= currentPriceTotal + sub - calcPrice;
						break;
					case e丸め.上位有効:
						calcPrice = SMath.ToValidDown(currentPriceTotal + sub, prd.Length);
						sub -= currentPriceTotal + sub - calcPrice;
						break;
				}
				return sub;
			}

			//積み上げ明細または施工単価
			if (baseNode.ClassType == EsconCalssType.PriceExecution || baseNode.ClassType == EsconCalssType.Assortment)
			{
				switch (prd.種類)
				{
					case e丸め.四捨五入:
					case e丸め.切上げ:
					case e丸め.切捨て:
						double roundValue = 0;
						// The return is the signed difference to add to the total.
						switch (((PriceBase)roundNode).丸め区分)
						{
							case (int)e丸め.四捨五入:
								// Example: a total of 1,234,567 with 丸め位置 100 rounds half-up to
								// 1,234,600, so the node adds 33.
								roundValue = SMath.ToHalfAdjust(currentPriceTotal, (((PriceBase)roundNode).丸め位置.ToString().Length - 1) * -1);
								roundValue = roundValue - currentPriceTotal;
								break;
							case (int)e丸め.切上げ:
								roundValue = SMath.ToRoundUp(currentPriceTotal, (((PriceBase)roundNode).丸め位置.ToString().Length - 1) * -1);
								roundValue = roundValue - currentPriceTotal;
								break;
							case (int)e丸め.切捨て:
								roundValue = SMath.ToRoundDown(currentPriceTotal, (((PriceBase)roundNode).丸め位置.ToString().Length - 1) * -1);
								roundValue = roundValue - currentPriceTotal;
								break;
							case (int)e丸め.上位有効:
								roundValue = SMath.ToValidUp(currentPriceTotal, ((PriceBase)roundNode).丸め位置.ToString().Length);
								roundValue = roundValue - currentPriceTotal;
								break;
						}
						sub = roundValue;
						break;
					case e丸め.上位有効:
						// When the level's own entry is 上位有効, the total is rounded up to Length
						// significant digits. This happens only if the total has more integer
						// digits than that and the rounding changes it.
						double rndSubValue = SMath.ToValidUp(currentPriceTotal, prd.Length);
						//合計の位の方が多い
						if (Math.Floor(currentPriceTotal).ToString().Length > prd.Length && rndSubValue != currentPriceTotal)
						{
							sub = rndSubValue - currentPriceTotal;
						}
						break;
				}
			}
			return sub;
		}

		/// <summary>
		/// 処分費対象金額を算出
		/// 支給品金等
		/// </summary>
		private static double Get処分費対象金額(EsconNode node)
		{
			double ret = 0;
			// Only direct children with these names count. Nested items are not searched.
			foreach (EsconNode n in node.Child)
			{
				if (n.名称 == "支給品費" ||
					n.名称 == "無償貸付機械等評価額" ||
					n.名称 == "事業損失防止施設費")
				{
					ret += n.金額;
				}
			}
			return ret;
		}

		/// <summary>
		/// 掛け率計算方法を取得
		/// 実行予算、見積調書、折り返し編集
		/// </summary>
		/// <param name="ed"></param>
		/// <returns>0:未計上 1:計算結果補正 2:見積調書折返し 3:実行予算</returns>
		private static int GetRatioCalcType(ZalvozoData ed)
		{
			// Budget mode takes precedence over every other setting, and a rate posting, when
			// present, takes precedence over result corrections.
			if (PriceMode == ePriceMode.実行予算)
			{
				//実行予算値を使用
				return 3;
			}

			if (ed.率計上 != null)
			{
				//未計上かどうかを判別
				if (!ed.率計上.Revise)
				{
					return 0;
				}
				//見積調書の折り返し
				else
				{
					return 2;
				}
			}
			//未計上かどうかを判別
			else if (!ed.計算結果補正.Revise)
			{
				return 0;
			}
			//計算結果の折り返し
			else
			{
				return 1;
			}
		}

		/// <summary>
		/// 同じ単価項目に修正内容を反映する
		/// </summary>
		/// <param name="srcNode">修正元ノード</param>
		/// <param name="desNode">反映先ノード</param>
		/// <returns></returns>
		public static bool Adjustment(EsconNode srcNode, EsconNode desNode)
		{
			// Walks desNode recursively. Base items match on code and 単価番号, execution items on
			// code alone.
			foreach (EsconNode n in desNode.Child)
			{
				if (n.ClassType == EsconCalssType.PriceBase)
				{
					if (((PriceBase)n).EqualCode((PriceBase)srcNode) && n.単価番号 == srcNode.単価番号)
					{
						if (n.労務区分 == srcNode.労務区分)
						{
							((PriceBase)n).CoreCopy((PriceBase)srcNode);
						}
						else
						{
							((PriceBase)n).CoreCopy2((PriceBase)srcNode);
						}
					}
				}
				else
				{
					// The edited execution item is not copied onto itself, but the walk still
					// descends into it.
					if (n.ClassType == EsconCalssType.PriceExecution && n != srcNode && ((PriceBase)n).EqualCode((PriceBase)srcNode))
					{
						((PriceExecution)n).CoreCopy((PriceExecution)srcNode);
					}
					Adjustment(srcNode, n);
				}
			}
			return true;
		}

		/// <summary>
		/// 同じ単価項目に修正内容を反映する(労務区分指定)
		/// </summary>
		/// <param name="srcNode">修正元ノード</param>
		/// <param name="desNode">反映先ノード</param>
		/// <returns></returns>
		public static bool AdjustmentR(EsconNode srcNode, EsconNode desNode)
		{
			// Like Adjustment, but the source node itself is skipped, and the copy carries over
			// the labour category.
			foreach (EsconNode n in desNode.Child)
			{
				// The source node is neither copied nor descended into.
				if (n != srcNode)
				{
					if (n.ClassType == EsconCalssType.PriceBase)
					{
						if (((PriceBase)n).EqualCode((PriceBase)srcNode) && n.単価番号 == srcNode.単価番号)
						{
							((PriceBase)n).CoreCopy3((PriceBase)srcNode, srcNode.労務区分);
						}
					}
					else
					{
						if (n.ClassType == EsconCalssType.PriceExecution && ((PriceBase)n).EqualCode((PriceBase)srcNode))
						{
							((PriceExecution)n).CoreCopy((PriceExecution)srcNode);
						}
						AdjustmentR(srcNode, n);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// 同じ単価項目に外単を反映する
		/// </summary>
		/// <param name="srcNode">修正元ノード</param>
		/// <param name="desNode">反映先ノード</param>
		/// <returns></returns>
		public static bool AdjustmentOutside(EsconNode srcNode, EsconNode desNode)
		{
			foreach (EsconNode n in desNode.Child)
			{
				if (n.ClassType == EsconCalssType.PriceBase)
				{
					// Outside prices are copied only onto Work items with the same code, labour
					// category and 単価番号. Execution items receive the price and outside price
					// number, but not the supplier.
					if (((PriceBase)n).EqualCode((PriceBase)srcNode) && n.PriceType == EsconPriceType.Work &&
						n.労務区分 == srcNode.労務区分 && n.単価番号 == srcNode.単価番号)
					{
						n.外単 = srcNode.外単;
						n.単価番号_外注 = srcNode.単価番号_外注;
						n.外注先 = srcNode.外注先;
					}
				}
				else
				{
					if (n.ClassType == EsconCalssType.PriceExecution && n != srcNode && ((PriceBase)n).EqualCode((PriceBase)srcNode) &&
						n.PriceType == EsconPriceType.Work && n.単価番号 == srcNode.単価番号)
					{
						n.外単 = srcNode.外単;
						n.単価番号_外注 = srcNode.単価番号_外注;
					}
					AdjustmentOutside(srcNode, n);
				}
			}
			return true;
		}

		/// <summary>
		/// 同じ単価項目に単価種類を反映する
		/// </summary>
		/// <param name="srcNode">修正元ノード</param>
		/// <param name="desNode">反映先ノード</param>
		/// <returns></returns>
		public static bool AdjustmentPriceType(EsconNode srcNode, EsconNode desNode)
		{
			foreach (EsconNode n in desNode.Child)
			{
				if (n.ClassType == EsconCalssType.PriceBase)
				{
					// Only Work items change type, so an item already moved to another type is not
					// changed back.
					if (((PriceBase)n).EqualCode((PriceBase)srcNode) && n.PriceType == EsconPriceType.Work &&
						n.労務区分 == srcNode.労務区分 && n.単価番号 == srcNode.単価番号)
					{
						n.PriceType = srcNode.PriceType;
					}
				}
				else
				{
					if (n.ClassType == EsconCalssType.PriceExecution && n != srcNode && ((PriceBase)n).EqualCode((PriceBase)srcNode) &&
						n.PriceType == EsconPriceType.Work && n.単価番号 == srcNode.単価番号)
					{
						n.PriceType = srcNode.PriceType;
					}
					AdjustmentPriceType(srcNode, n);
				}
			}
			return true;
		}

		/// <summary>
		/// 雑費等の単価種類を経費にする
		/// </summary>
		/// <param name="desNode">対象ノード</param>
		/// <returns></returns>
		public static bool SetPriceTypeCost(EsconNode desNode)
		{
			// Recurses into every non-base child, so miscellaneous items at any depth are reached.
			foreach (EsconNode n in desNode.Child)
			{
				if (n.ClassType == EsconCalssType.PriceBase)
				{
					if (n.単価区分 == e単価区分.雑費計算)
					{
						n.PriceType = EsconPriceType.Cost;
					}
					// Hand-entered miscellaneous items and execution-price base items are moved
					// from work to cost only when they are still of the work type.
					if ((n.単価区分 == e単価区分.雑費手入力 || n.単価区分 == e単価区分.施工単価) && n.PriceType == EsconPriceType.Work)
					{
						n.PriceType = EsconPriceType.Cost;
					}
				}
				else
				{
					SetPriceTypeCost(n);
				}
			}
			return true;
		}

		/// <summary>
		/// 単価を外単に置き換える
		/// </summary>
		/// <param name="srcNode">基準ノード</param>
		/// <param name="desNode">対象ノード</param>
		/// <returns></returns>
		public static bool ReplaceOutside(EsconNode srcNode, EsconNode desNode)
		{
			// Replaces unit prices with outside unit prices. A non-work execution or assortment
			// node is replaced as a whole and not descended.
			foreach (EsconNode n in desNode.Child)
			{
				if (n.ClassType == EsconCalssType.PriceBase && srcNode.ClassType == EsconCalssType.PriceBase)
				{
					if (((PriceBase)n).EqualCode((PriceBase)srcNode))
					{
						if (n.PriceType == EsconPriceType.Work)
						{
							// Work base items must also match on labour category. Base items of
							// other types match on code alone.
							if (n.労務区分 == srcNode.労務区分)
							{
								n.単価 = n.外単;
							}
						}
						else
						{
							n.単価 = n.外単;
						}
					}
				}
				else
				{
					if (n.ClassType == EsconCalssType.PriceExecution &&
						(srcNode.ClassType == EsconCalssType.PriceBase || srcNode.ClassType == EsconCalssType.PriceExecution) &&
						((PriceBase)n).EqualCode((PriceBase)srcNode) && n.PriceType != EsconPriceType.Work)
					{
						n.単価 = n.外単;
						continue;
					}
					// Any non-work assortment is replaced, whether or not it matches srcNode.
					if (n.ClassType == EsconCalssType.Assortment && n.PriceType != EsconPriceType.Work)
					{
						n.単価 = n.外単;
						continue;
					}
					ReplaceOutside(srcNode, n);
				}
			}
			return true;
		}

		/// <summary>
		/// 単価を外単に置き換える(率計上)
		/// </summary>
		/// <param name="rai">率計上項目</param>
		/// <param name="desNode">対象ノード</param>
		/// <returns></returns>
		public static bool ReplaceOutside(RatioAccumulateItem rai, EsconNode desNode)
		{
			return true;
		}

		/// <summary>
		/// 分類を単価×数量で計算するかどうか
		/// </summary>
		/// <param name="分類計算">分類計算方法</param>
		/// <param name="node">対象ノード</param>
		/// <returns></returns>
		public static bool Is分類計算(e分類計算 分類計算, EsconNode node)
		{
			// Returns false exactly in the cases that PriceAssortment's first branch treats as a
			// lump sum. Every other Assortment returns true.
			if (node.ClassType != EsconCalssType.Assortment)
			{
				return false;
			}
			if (分類計算 == e分類計算.数量優先1)
			{
				return false;
			}
			if (分類計算 == e分類計算.金額優先1 && node.単位 == "式")
			{
				return false;
			}
			if (分類計算 == e分類計算.単価優先1 && node.単位 == "式")
			{
				return false;
			}
			if (分類計算 == e分類計算.代価扱い1 && node.単位 == "式")
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// 分類を代価扱いで計算するかどうか
		/// </summary>
		/// <param name="分類計算">分類計算方法</param>
		/// <param name="node">対象ノード</param>
		/// <returns></returns>
		public static bool Is分類計算2(e分類計算 分類計算, EsconNode node)
		{
			// Returns true for 代価扱い2, for non-式 nodes under 代価扱い1, and for any method value not
			// tested here.
			if (node.ClassType != EsconCalssType.Assortment)
			{
				return false;
			}
			if (分類計算 == e分類計算.数量優先1)
			{
				return false;
			}
			if (分類計算 == e分類計算.金額優先1 || 分類計算 == e分類計算.金額優先2)
			{
				return false;
			}
			if (分類計算 == e分類計算.単価優先1 || 分類計算 == e分類計算.単価優先2)
			{
				return false;
			}
			if (分類計算 == e分類計算.代価扱い1 && node.単位 == "式")
			{
				return false;
			}
			return true;
		}
		#endregion

		#region Private


		/// <summary>
		/// Scratch totals for one Price(node) call. A new one is made for each level, so sums never
		/// leak between siblings.
		/// </summary>
		private class PriceWork
		{
			public MiscellaneousTotal 雑費集計 = new MiscellaneousTotal(0);
			public List<EsconNode> MiscellaneousList = new List<EsconNode>();
			/// <summary>
			/// The single rounding item chosen by CalcPriceBase for this level.
			/// </summary>
			public EsconNode RoundNode;
			/// <summary>
			/// Budget-mode running totals per category, each already divided by this level's
			/// divisor.
			/// </summary>
			public OutsidePrice currentWorkPriceTotal = new OutsidePrice();
			/// <summary>
			/// This level's running amount. It becomes node.合計 at the end of Price.
			/// </summary>
			public double CurrentPriceTotal;
			public double TotalParticular;
			public double TotalFactoryLabor;
			public double TotalFactoryPaint;
			/// <summary>
			/// Scratch rounding entry reused by PriceExecution and by the final assortment
			/// rounding.
			/// </summary>
			public PriceRoundData prd;
			/// <summary>
			/// Holds the current child's disposal until Price moves it into Total処分費.
			/// </summary>
			public double 処分費;
			public double Total処分費;
		}

		/// <summary>
		/// Options passed unchanged down one Price recursion, so every level sees the same stage,
		/// rounding lists and design settings.
		/// </summary>
		private class CalcPriceOption
		{
			/// <summary>
			/// The tree Price was started on. The disposal checks and the 種別比率 branches test its
			/// type.
			/// </summary>
			public EsconNode topNode;
			public AssortmentType assortment;			//分類
			public AssortmentType ratioAssortment;      //掛け率計算
			public PriceRoundDataList roundList1;		//丸め情報1
			public PriceRoundDataList roundList2;		//丸め情報2
			/// <summary>
			/// Always true from the public Price. It controls the rounding of Assortment outside
			/// prices.
			/// </summary>
			public bool AssortmentRound;		//積上の丸め
			/// <summary>
			/// Enables rounding of each Assortment total with the entry named after it.
			/// </summary>
			public bool AssortmentRound2;		//最終的な積上の丸め
			//折戻
			public e設計区分 設計区分;
			public e合意方式 合意方式;
			/// <summary>
			/// Scales agreed prices. It stays 1 when no cover is given.
			/// </summary>
			public double 合意比率;
		}

		#endregion
	}
}
