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
			Value minusOne = new Int8Value(-1);
			Assert.Equal("FF", minusOne.getInteger(16, false));
			Assert.Equal("377", minusOne.getInteger(8, false));
			Assert.Equal("11111111", minusOne.getInteger(2, false));
		}
	}
}
