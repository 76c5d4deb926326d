using System;
using Xunit;
using Zalvozo.Data;

public class CalcUserRateTests
{
	// The rate formula of a rate table row, as Calc.CalcRatio passes it: 式, 定数A, 定数B and the
	// target amount P. "P^B*A" is Kr = A × P^b, worked left to right.
	[Fact]
	public void CalcWorksARateFormulaOfTheTableOnTheTargetAmount()
	{
		double rate = CalcUserRate.Calc("P^B*A", 238.8, -0.1813, 100000000);

		Assert.Equal(238.8 * Math.Pow(100000000, -0.1813), rate, 10);
	}

	// Full-width operators are tokens of their own and blanks separate tokens only:
	// log10(P) × A + B.
	[Fact]
	public void CalcReadsTheLogFormWithFullWidthOperatorsAndBlanks()
	{
		double rate = CalcUserRate.Calc("_P ＊ A ＋ B", -4.63586, 38.53, 1000000);

		Assert.Equal(6 * -4.63586 + 38.53, rate, 10);
		// Full-width constants are the constants too: Ａ＋Ｂ.
		Assert.Equal(5, CalcUserRate.Calc("Ａ＋Ｂ", 2, 3, 100), 10);
	}

	// A log marker after a power takes the operand behind it as the exponent: "P^_A" is log10(P^A).
	[Fact]
	public void CalcTakesTheOperandAfterALogMarkerAsTheExponent()
	{
		Assert.Equal(100, CalcUserRate.Calc("P^_A", 100, 0, 10), 10);
	}

	// A run of digits is one number token, so "10*_100" is 10 × log10(100).
	[Fact]
	public void SplitEquationKeepsANumberWhole()
	{
		Assert.Equal(new[] { "10", "*", "_", "100" }, CalcUserRate.SplitEquation("10*_100"));
		Assert.Equal(20, CalcUserRate.UserRate(CalcUserRate.SplitEquation("10*_100")), 10);
	}
}
