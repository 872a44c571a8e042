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
			Value[] top = stack.getTop(int.MaxValue);
			double[] values = new double[top.Length];
			for (int i = 0; i < top.Length; i++)
			{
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
	}
}
