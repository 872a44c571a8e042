/*
 * Checks each integer width's wrap-around, truncating division, arithmetic shift, two's complement
 * digits in every base, and digit grouping.
 */
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of the integer values that the HEX, OCT and BIN display rests on.
	/// </summary>
	public class IntegerValueTests
	{
		[Fact]
		public void int8ShowsItsOwnEightBitsInEachBase()
		{
			// The variable is typed as Value, so getInteger is called through the base type.
			Value minusOne = new Int8Value(-1);
			Assert.Equal("FF", minusOne.getInteger(16, false));
			Assert.Equal("377", minusOne.getInteger(8, false));
			Assert.Equal("11111111", minusOne.getInteger(2, false));
		}

		[Fact]
		public void arithmeticWrapsAroundAtEachWidth()
		{
			Assert.Equal(int.MinValue, new Int32Value(int.MaxValue).add(new Int32Value(1)).getAsInteger());
			Assert.Equal(-32768, new Int16Value(32767).add(new Int16Value(1)).getAsInteger());
			Assert.Equal(-128, new Int8Value(127).add(new Int8Value(1)).getAsInteger());
			// 127 * 2 gives 254, which wraps to -2 in eight bits.
			Assert.Equal(-2, new Int8Value(127).multiply(new Int8Value(2)).getAsInteger());
			Assert.Equal(-3, new Int16Value(-7).divide(new Int16Value(2)).getAsInteger());
			Assert.Equal(-1, new Int32Value(-2).shiftRight().getAsInteger());
		}

		[Fact]
		public void negativesAreTwosComplementInEachBase()
		{
			Assert.Equal("FFFFFFFF", new Int32Value(-1).getInteger(16, false));
			Assert.Equal("37777777777", new Int32Value(-1).getInteger(8, false));
			Assert.Equal("FFFE", new Int16Value(-2).getInteger(16, false));
			Assert.Equal("177776", new Int16Value(-2).getInteger(8, false));
			Assert.Equal("1111111111111110", new Int16Value(-2).getInteger(2, false));
			// The 8-bit minimum -128 has the bit pattern 80 in hex.
			Assert.Equal("80", new Int8Value(-128).getInteger(16, false));
		}

		[Fact]
		public void separatorsGroupDigitsByBase()
		{
			Assert.Equal("1234.5678", new Int32Value(0x12345678).getInteger(16, true));
			Assert.Equal("11111111", new Int32Value(255).getInteger(2, true));
			// Groups are counted from the right, so nine binary digits leave a single leading 1.
			Assert.Equal("1.00000000", new Int32Value(256).getInteger(2, true));
			// A negative 32-bit binary number has 32 digits and is split into two halves of 16.
			Assert.Equal("1111111111111111.1111111111111111", new Int32Value(-1).getInteger(2, true));
			Assert.Equal("1111.1111", new Int8Value(-1).getInteger(2, true));
			Assert.Equal("1.0000", new Int16Value(16).getInteger(2, true));
		}
	}
}
