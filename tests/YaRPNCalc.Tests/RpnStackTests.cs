/*
 * Checks RpnStack operations on stacks built by stackOf and read back by valuesOf, bottom first.
 * Results are compared exactly where the arithmetic is exact and to a number of decimal places
 * where it is not. Other tests use both helpers. Some tests also check that a failing operation
 * throws and leaves the stack as it was.
 */
using System;
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of RpnStack that the stack and function keys rest on.
	/// </summary>
	public class RpnStackTests
	{
		/// <summary>
		/// A stack with these values pushed in order, the last one on top.
		/// </summary>
		internal static RpnStack stackOf(params double[] values)
		{
			RpnStack stack = new RpnStack();
			foreach (double value in values)
			{
				stack.pushValue(new DoubleValue(value));
			}
			return stack;
		}

		/// <summary>
		/// The values of the stack, bottom first.
		/// </summary>
		internal static double[] valuesOf(RpnStack stack)
		{
			// int.MaxValue asks for every value; they come back top first.
			Value[] top = stack.getTop(int.MaxValue);
			double[] values = new double[top.Length];
			for (int i = 0; i < top.Length; i++)
			{
				// Reverses the order: a top-first [3, 2, 1] becomes [1, 2, 3].
				values[top.Length - 1 - i] = top[i].getAsDouble();
			}
			return values;
		}

		[Fact]
		public void undoAfterSquareAndSquareRootRestoresTheOperand()
		{
			RpnStack stack = stackOf(3);
			stack.square();
			Assert.Equal(new double[] { 9 }, valuesOf(stack));
			stack.undo();
			Assert.Equal(new double[] { 3 }, valuesOf(stack));

			stack = stackOf(9);
			stack.squareRoot();
			Assert.Equal(new double[] { 3 }, valuesOf(stack));
			stack.undo();
			Assert.Equal(new double[] { 9 }, valuesOf(stack));
		}

		[Fact]
		public void rectangularToPolarKeepsTheQuadrantAndRoundTrips()
		{
			// y below, x on top
			RpnStack stack = stackOf(-1, -1);
			// (-1, -1) lies in the third quadrant, so the angle is -135 degrees with radius √2;
			// the angle ends below and the radius on top.
			stack.rectangularToPolar(AngleMode.DEG);
			double[] polar = valuesOf(stack);
			Assert.Equal(-135, polar[0], 9);
			Assert.Equal(Math.Sqrt(2), polar[1], 9);

			stack.polarToRectangular(AngleMode.DEG);
			double[] rectangular = valuesOf(stack);
			Assert.Equal(-1, rectangular[0], 9);
			Assert.Equal(-1, rectangular[1], 9);
		}

		[Fact]
		public void currentTimeReadsBackAsTheClock()
		{
			RpnStack stack = new RpnStack();
			DateTime before = DateTime.Now;
			stack.pushCurrentTime();
			DateTime after = DateTime.Now;
			stack.convertFromHMS();
			// The clock is read to the millisecond, so the value may lie up to 1 ms before "before".
			double millisecond = 1.0 / 3600000;
			Assert.InRange(stack.getTop().getAsDouble(), before.TimeOfDay.TotalHours - millisecond, after.TimeOfDay.TotalHours + 1e-9);
		}

		[Fact]
		public void twoValueOperationsTakeTheTopAsTheRightOperand()
		{
			RpnStack stack = stackOf(50, 60);
			// (60 - 50) / 50 × 100 = 20.
			stack.deltapercent();
			Assert.Equal(new double[] { 20 }, valuesOf(stack));

			stack = stackOf(8, 3);
			// The top 3 is the degree, so the cube root of 8 gives 2.
			stack.root();
			Assert.Equal(2, valuesOf(stack)[0], 12);

			stack = stackOf(5, 2);
			// 5 × 4 = 20 ways to arrange 2 of 5.
			stack.permutation();
			Assert.Equal(new double[] { 20 }, valuesOf(stack));
		}

		[Fact]
		public void medianOfOddAndEvenCountsAndSampleVariance()
		{
			RpnStack stack = stackOf(4, 1, 3);
			stack.median();
			Assert.Equal(new double[] { 3 }, valuesOf(stack));

			stack = stackOf(9, 1, 4, 3);
			// Sorted 1, 3, 4, 9; the middle pair gives (3 + 4) / 2 = 3.5.
			stack.median();
			Assert.Equal(new double[] { 3.5 }, valuesOf(stack));

			stack = stackOf(2, 4, 4, 4, 5, 5, 7, 9);
			// The mean is 5 and the squared deviations sum to 32, divided by n - 1 = 7.
			stack.variance();
			Assert.Equal(new double[] { 32.0 / 7 }, valuesOf(stack));

			Assert.Throws<TooFewArgumentsException>(delegate { stackOf(1).variance(); });
		}

		[Fact]
		public void narrowingChecksEveryValueBeforeConverting()
		{
			RpnStack stack = stackOf(1, 40000);
			Assert.Throws<OverflowException>(delegate { stack.convertToInt16(); });
			// The bottom 1 fits in Int16 yet stays a DoubleValue, because the 40000 on top failed
			// first.
			Assert.IsType<DoubleValue>(stack.getTop(2)[1]);

			stack = stackOf(-128, 200);
			// -128 fits, but 200 is over 127.
			Assert.Throws<OverflowException>(delegate { stack.convertToInt8(); });

			stack = stackOf(3e9);
			Assert.Throws<OverflowException>(delegate { stack.convertToInt32(); });

			stack = stackOf(-32768, 127);
			stack.convertToInt16();
			// -32768 in 16 bits reads 8000 in base 16.
			Assert.Equal("8000", stack.getTop(2)[1].getInteger(16, false));
		}
	}
}
