// Stand-in for the maker's utility library (Sogo.Tools): SMath, the rounding and number checks.
using System;
using System.Globalization;

namespace Sogo.Tools
{
	/// <summary>
	/// 数値の丸め。
	/// digits is a decimal position as the callers give it: 0 rounds to whole units, 2 keeps two
	/// decimals, -3 rounds to thousands (a rounding row with 位置 1000 passes -("1000".Length - 1)).
	/// The work is done in decimal, so that a double such as 2.675 rounds as written.
	/// </summary>
	public static class SMath
	{
		/// <summary>
		/// 丸め種類 (e丸め: 1 四捨五入, 2 切上げ, 3 切捨て, 4 上位有効) で丸める。
		/// Any other kind (the callers pass 99 when no rounding row applies) leaves the value as it is.
		/// For 上位有効 the digit position is turned into a count of significant digits the way the
		/// 工事価格 rounding does it: position -(n - 1) keeps n digits.
		/// </summary>
		public static double Rounds(double value, int kind, int digits)
		{
			switch (kind)
			{
				case 1:
					return ToHalfAdjust(value, digits);
				case 2:
					return ToRoundUp(value, digits);
				case 3:
					return ToRoundDown(value, digits);
				case 4:
					return ToValidUp(value, digits - 1);
			}
			return value;
		}

		/// <summary>四捨五入 (halves away from zero)</summary>
		public static double ToHalfAdjust(double value, int digits)
		{
			return Round(value, digits, d => decimal.Round(d, 0, MidpointRounding.AwayFromZero));
		}

		/// <summary>切捨て (toward zero)</summary>
		public static double ToRoundDown(double value, int digits)
		{
			return Round(value, digits, decimal.Truncate);
		}

		/// <summary>切上げ (away from zero)</summary>
		public static double ToRoundUp(double value, int digits)
		{
			return Round(value, digits, d => d < 0 ? decimal.Floor(d) : decimal.Ceiling(d));
		}

		/// <summary>
		/// 上位有効・切捨て: keeps the upper |digits| significant digits and cuts the rest off
		/// (4 digits: 123456 gives 123400). Callers pass the count with either sign.
		/// </summary>
		public static double ToValidDown(double value, int digits)
		{
			return ToRoundDown(value, Math.Abs(digits) - 1 - TopPosition(value));
		}

		/// <summary>
		/// 上位有効・切上げ: keeps the upper |digits| significant digits and raises the rest
		/// (4 digits: 123401 gives 123500). Callers pass the count with either sign.
		/// </summary>
		public static double ToValidUp(double value, int digits)
		{
			return ToRoundUp(value, Math.Abs(digits) - 1 - TopPosition(value));
		}

		/// <summary>
		/// Convert.ToDouble で読める文字列か (空、null は false)。
		/// </summary>
		public static bool IsNumeric(string text)
		{
			double d;
			return double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d);
		}

		/// <summary>
		/// Shifts the value so that the digit to keep last sits at the units, makes it whole with
		/// toInteger and shifts it back.
		/// </summary>
		private static double Round(double value, int digits, Func<decimal, decimal> toInteger)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return value;
			decimal d = (decimal)value;
			decimal scale = 1m;
			for (int i = 0; i < Math.Abs(digits); i++)
				scale *= 10m;
			if (digits >= 0)
				return (double)(toInteger(d * scale) / scale);
			return (double)(toInteger(d / scale) * scale);
		}

		/// <summary>
		/// Power of ten of the leading digit (123456 gives 5, 0.012 gives -2); 0 for zero, NaN
		/// and infinity, which have none.
		/// </summary>
		private static int TopPosition(double value)
		{
			if (double.IsNaN(value) || double.IsInfinity(value))
				return 0;
			decimal d = Math.Abs((decimal)value);
			int position = 0;
			if (d == 0m)
				return 0;
			for (; d >= 10m; d /= 10m)
				position++;
			for (; d < 1m; d *= 10m)
				position--;
			return position;
		}
	}
}
