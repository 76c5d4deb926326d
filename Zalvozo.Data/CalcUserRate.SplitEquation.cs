using System.Collections.Generic;

namespace Zalvozo.Data
{
	public static partial class CalcUserRate
	{
		/// <summary>
		/// 計算式を項目(定数・従属値・演算子・数値)に分ける
		/// </summary>
		/// <param name="equation">計算式(単価・歩掛データ.規格)</param>
		/// <returns>項目の配列</returns>
		public static string[] SplitEquation(string equation)
		{
			// Every character is one token ("P^B*A" gives "P","^","B","*","A"), full-width ones
			// included, so UserRate can match each token whole. Only a run of digits and decimal
			// points stays together as one number ("10*_100" gives "10","*","_","100"). Blanks only
			// separate tokens.
			List<string> tokens = new List<string>();
			string number = "";
			foreach (char c in equation)
			{
				if (('0' <= c && c <= '9') || c == '.')
				{
					number += c;
					continue;
				}
				if (number != "")
				{
					tokens.Add(number);
					number = "";
				}
				if (char.IsWhiteSpace(c))
					continue;
				tokens.Add(c.ToString());
			}
			if (number != "")
				tokens.Add(number);
			return tokens.ToArray();
		}
	}
}
