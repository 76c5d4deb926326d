/*
 * Evaluates the short token formulas stored with unit price and labour rate data. Calc splits the
 * formula text with SplitEquation and passes the tokens to the recursive UserRate. That method
 * replaces A and B with the two constants and P with the dependent value. The one-argument
 * UserRate evaluates formulas made of numeric literals instead. Both work strictly left to right
 * with no operator precedence, and both accept half- and full-width operator characters.
 */
using Sogo.Tools;
using System;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Zalvozo.Data
{
	public static partial class CalcUserRate
	{
		/// <summary>
		/// 単価・歩掛式の計算
		/// </summary>
		/// <param name="equation">計算式(単価・歩掛データ.規格)</param>
		/// <param name="constA">定数A(単価明細.数量A)</param>
		/// <param name="constB">定数B(単価明細.数量B)</param>
		/// <param name="value">従属値(単価分析表.計算)</param>
		public static double Calc(string equation, double constA, double constB, double value)
		{
			string[] eq = SplitEquation(equation);
			// nValue starts at 0 and siki at "", so the first operand is assigned rather than
			// combined.
			double retNum = 0.0;
			int pos = 0;
			UserRate(eq, constA, constB, value, ref retNum, ref pos, "");
			return retNum;
		}

		/// <summary>
		/// ユーザー定義単価の計算
		/// </summary>
		/// <param name="equation">計算式(単価・歩掛データ.規格)</param>
		public static double UserRate(string[] equation)
		{
			double num = 0;
			try
			{
				// Each number is applied with the token just before it, in reading order. For
				// example, ["2","+","3","*","4"] gives 2, then 5, then 20, not 14. Tokens that
				// SMath.IsNumeric rejects are used only as the operator of the next number.
				for (int pos = 0; pos < equation.Length; pos++)
				{
					if (!SMath.IsNumeric(equation[pos]))
						continue;
					double val = Convert.ToDouble(equation[pos]);

					if (0 == pos)
					{
						num = val;
						continue;
					}
					if ("+" == equation[pos - 1] || "＋" == equation[pos - 1])
						num += val;
					else if ("-" == equation[pos - 1] || "－" == equation[pos - 1])
						num -= val;
					else if ("*" == equation[pos - 1] || "＊" == equation[pos - 1])
						num *= val;
					else if ("/" == equation[pos - 1] || "／" == equation[pos - 1])
						num /= val;
					if ("^" == equation[pos - 1] || "＾" == equation[pos - 1])
						num = Math.Pow(num, val);
					// The _ and & tokens take the base-10 log of the number after them and combine
					// it with the operator two tokens back. At the start of the formula they
					// assign it instead. For example, ["2","*","_","100"] gives 2 * 2 = 4.
					if ("_" == equation[pos - 1] || "＿" == equation[pos - 1])
					{
						if (0 == pos - 1)
							num = Math.Log10(val);
						else if ("+" == equation[pos - 2] || "＋" == equation[pos - 2])
							num += Math.Log10(val);
						else if ("-" == equation[pos - 2] || "－" == equation[pos - 2])
							num -= Math.Log10(val);
						else if ("*" == equation[pos - 2] || "＊" == equation[pos - 2])
							num *= Math.Log10(val);
						else if ("/" == equation[pos - 2] || "／" == equation[pos - 2])
							num /= Math.Log10(val);
					}
					if ("&" == equation[pos - 1] || "＆" == equation[pos - 1])
					{
						if (0 == pos - 1)
							num = Math.Log10(val);
						else if ("+" == equation[pos - 2] || "＋" == equation[pos - 2])
							num += Math.Log10(val);
						else if ("-" == equation[pos - 2] || "－" == equation[pos - 2])
							num -= Math.Log10(val);
						else if ("*" == equation[pos - 2] || "＊" == equation[pos - 2])
							num *= Math.Log10(val);
						else if ("/" == equation[pos - 2] || "／" == equation[pos - 2])
							num /= Math.Log10(val);
					}
				}
			}
			catch (System.Exception)
			{
				// Any exception during the pass yields 0 instead of a partial result.
				num = 0;
			}
			return num;
		}

		/// <summary>
		/// ユーザー定義単価の計算
		/// </summary>
		/// <param name="equation">計算式</param>
		/// <param name="constA">定数A</param>
		/// <param name="constB">定数B</param>
		/// <param name="value">従属値</param>
		public static double UserRate(string[] equation, double constA, double constB, double value, ref double nValue, ref int pos, string siki)
		{
			// pos is shared by reference with every recursive call, so when a nested call returns,
			// this loop resumes after the tokens that call consumed.
			for (; pos < equation.Length; pos++)
			{
				// Only A, B and P, in either width, are operands. siki is the operator token that
				// came before them, and an unknown siki leaves nValue unchanged.
				if ("A" == equation[pos] || "B" == equation[pos] || "P" == equation[pos]
					|| "Ａ" == equation[pos] || "Ｂ" == equation[pos] || "Ｐ" == equation[pos])
				{
					switch (siki)
					{
						case "+":
						case "＋":
							nValue += GetNumeric(equation[pos], constA, constB, value);
							break;
						case "-":
						case "－":
							nValue -= GetNumeric(equation[pos], constA, constB, value);
							break;
						case "/":
						case "／":
							nValue /= GetNumeric(equation[pos], constA, constB, value);
							break;
						case "*":
						case "＊":
							nValue *= GetNumeric(equation[pos], constA, constB, value);
							break;
						case "^":
						case "＾":
							// A zero base stays at zero without a call to Math.Pow.
							if (0 == nValue)
								break;
							nValue = Math.Pow(nValue, GetNumeric(equation[pos], constA, constB, value));
							break;
						case "":
							nValue = GetNumeric(equation[pos], constA, constB, value);
							break;
						default:
							break;
					}
				}
				else if ("_" == equation[pos] || "＿" == equation[pos])
				{
					// The log operator reads its operand from the next token, and the pos += 1
					// below skips that token. For example, with A = 1000 and B = 10,
					// ["A","-","_","B"] gives 1000 - 1 = 999.
					switch (siki)
					{
						case "+":
						case "＋":
							nValue += Math.Log10(GetNumeric(equation[pos + 1], constA, constB, value));
							break;
						case "-":
						case "－":
							nValue -= Math.Log10(GetNumeric(equation[pos + 1], constA, constB, value));
							break;
						case "/":
						case "／":
							nValue /= Math.Log10(GetNumeric(equation[pos + 1], constA, constB, value));
							break;
						case "*":
						case "＊":
							nValue *= Math.Log10(GetNumeric(equation[pos + 1], constA, constB, value));
							break;
						case "^":
						case "＾":
							nValue = Math.Log10(Math.Pow(nValue, GetNumeric(equation[pos + 1], constA, constB, value)));
							break;
						case "":
							nValue = Math.Log10(GetNumeric(equation[pos + 1], constA, constB, value));
							break;
						default:
							break;
					}
					pos += 1;
				}
				else if ("!" == equation[pos])
				{
					// Setting pos to the length ends this loop. Through the shared pos it also
					// ends every enclosing call, so all tokens after ! are ignored.
					pos = equation.Length;
				}
				else
				{
					// Any other token is taken as an operator: the call moves to the next token
					// and evaluates it with that operator. For example, ["A","+","B","*","P"]
					// gives (A + B) * P.
					pos += 1;
					UserRate(equation, constA, constB, value, ref nValue, ref pos, equation[pos - 1]);
				}
			}
			return nValue;
		}
		private static double GetNumeric(string s, double constA, double constB, double value)
		{
			if ("A" == s || "Ａ" == s)
				return constA;
			else if ("B" == s || "Ｂ" == s)
				return constB;
			// "A" and "B", half- or full-width, return the constants; "P" or anything else
			// returns value.
			return value;
		}
	}
}
