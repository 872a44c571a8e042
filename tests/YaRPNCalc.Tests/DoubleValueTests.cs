/*
 * Pins down DoubleValue's engineering notation, its hours.minutesseconds arithmetic, dates packed
 * into one number in three orders, and the argument checks of combination and permutation.
 */
using System;
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of DoubleValue that the decimal display and functions rest on.
	/// </summary>
	public class DoubleValueTests
	{
		[Fact]
		public void engineeringNotationOnBothSidesOfOne()
		{
			// The exponent is a multiple of three and the mantissa lies between 1 and 1000, e.g.
			// 12345 is 12.345e3; zero prints with a -0 exponent.
			Assert.Equal("12.345e3", new DoubleValue(12345).getEngineering(3));
			Assert.Equal("-1.500e6", new DoubleValue(-1.5e6).getEngineering(3));
			Assert.Equal("1.000e0", new DoubleValue(1).getEngineering(3));
			Assert.Equal("420.000e-6", new DoubleValue(0.00042).getEngineering(3));
			Assert.Equal("0.000e-0", new DoubleValue(0).getEngineering(3));
		}

		[Fact]
		public void hoursMinutesSeconds()
		{
			// 2.755 h is 2 h 45.3 min, that is 2 h 45 min 18 s, written 2.4518; the sign survives
			// the conversion back.
			Assert.Equal(2.4518, new DoubleValue(2.755).convertToHMS().getAsDouble(), 12);
			Assert.Equal(-2.755, new DoubleValue(-2.4518).convertFromHMS().getAsDouble(), 12);
			// 1:30 plus 0:45 is 2:15; hours do not wrap at 24, so 23:30:00 plus 1:30:05 gives
			// 25.0005.
			Assert.Equal(2.15, new DoubleValue(1.30).addHMS(new DoubleValue(0.45)).getAsDouble(), 12);
			Assert.Equal(25.0005, new DoubleValue(23.3).addHMS(new DoubleValue(1.3005)).getAsDouble(), 12);
			Assert.Throws<InvalidArgumentException>(delegate { new DoubleValue(1e30).convertToHMS(); });
		}

		[Fact]
		public void datesInEachFormatAndTheirErrors()
		{
			// dmy packs d.mmyyyy, mdy packs m.ddyyyy and ymd packs yyyy.mmdd; 2024 is a leap year,
			// so 28 February plus one day is the 29th.
			Assert.Equal(29.022024, new DoubleValue(28.022024).addDays(new DoubleValue(1), "dmy").getAsDouble(), 9);
			Assert.Equal(1.012025, new DoubleValue(12.312024).addDays(new DoubleValue(1), "mdy").getAsDouble(), 9);
			Assert.Equal(2023.1231, new DoubleValue(2024.0101).addDays(new DoubleValue(-1), "ymd").getAsDouble(), 9);
			// The result is the argument's date minus the receiver's: 1 January 2024 minus 1
			// January 2025 spans the 366 days of a leap year.
			Assert.Equal(-366, new DoubleValue(1.012025).deltaDays(new DoubleValue(1.012024), "dmy").getAsDouble());
			Assert.Equal(2024.0201, new DoubleValue(new DateTime(2024, 2, 1), "ymd").getAsDouble(), 9);

			// 31 February, a negative date and a negative argument date are all rejected.
			Assert.Throws<InvalidArgumentException>(delegate { new DoubleValue(31.022024).addDays(new DoubleValue(1), "dmy"); });
			Assert.Throws<InvalidArgumentException>(delegate { new DoubleValue(-1.022024).addDays(new DoubleValue(1), "dmy"); });
			Assert.Throws<InvalidArgumentException>(delegate { new DoubleValue(1.022024).deltaDays(new DoubleValue(-1.022024), "dmy"); });
		}

		[Fact]
		public void combinationAndPermutationArguments()
		{
			Assert.Equal(1, new DoubleValue(5).combination(new DoubleValue(0)).getAsDouble());
			Assert.Equal(5, new DoubleValue(5).permutation(new DoubleValue(1)).getAsDouble());
			// 171! on its own is larger than the double range allows, yet 171 choose 1 still comes
			// out finite.
			Assert.Equal(171, new DoubleValue(171).combination(new DoubleValue(1)).getAsDouble());
			// A result too large for a double gives infinity rather than an error.
			Assert.Equal(double.PositiveInfinity, new DoubleValue(2000).combination(new DoubleValue(1000)).getAsDouble());
			// Each pair fails for both functions: k greater than n, a fractional k or n, and a
			// negative n or k.
			foreach (double[] arguments in new double[][] { new double[] { 2, 5 }, new double[] { 5, 1.5 }, new double[] { 4.5, 1 }, new double[] { -1, 0 }, new double[] { 5, -1 } })
			{
				Assert.Throws<InvalidArgumentException>(delegate { new DoubleValue(arguments[0]).combination(new DoubleValue(arguments[1])); });
				Assert.Throws<InvalidArgumentException>(delegate { new DoubleValue(arguments[0]).permutation(new DoubleValue(arguments[1])); });
			}
		}
	}
}
