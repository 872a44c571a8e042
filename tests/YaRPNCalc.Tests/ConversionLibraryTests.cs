/*
 * Runs ConversionLibrary on real stacks. A conversion turns the top value from the current
 * reference unit into the named unit, which then becomes the reference. Data files with bad lines
 * are read, and user edits are written and read back.
 */
using System.IO;
using System.Text;
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of ConversionLibrary's files and conversions.
	/// </summary>
	public class ConversionLibraryTests
	{
		private static ConversionLibrary libraryOn(RpnStack stack)
		{
			// The conversion, math and constants libraries are all built on the same stack.
			return new ConversionLibrary(stack, new MathLibrary(stack, new ConstantsLibrary(stack)));
		}

		[Fact]
		public void reciprocalFactorsConvertThroughTheReferenceUnit()
		{
			RpnStack stack = RpnStackTests.stackOf(1);
			ConversionLibrary library = libraryOn(stack);
			library.assignCurrentReferenceConversion("mi");
			library.convert("km");
			// 1 mile is 1.609344 km; converting on from km gives 5280 ft, the same result as
			// converting straight from miles, so the factors chain through each new reference.
			Assert.Equal(1.609344, stack.getTop().getAsDouble(), 12);
			library.convert("ft");
			Assert.Equal(5280, stack.getTop().getAsDouble(), 9);
			Assert.Equal("ft", library.CurrentReferenceConversion.getName());
			Assert.Equal("km", library.LastReferenceConversion.getName());

			// An unknown unit name leaves the top value unchanged.
			library.convert("unknown");
			Assert.Equal(5280, stack.getTop().getAsDouble(), 9);
		}

		[Fact]
		public void badLinesAreSkipped()
		{
			string path = Calculator.dataPath("CurrencyConversions.txt");
			// orphan comes before any category name, bad has no number and wide has too many
			// fields, so Money holds only EUR and USD. USD's factor 1/0.5 is read as 2, which
			// turns 3 EUR into 6.
			File.WriteAllText(path, "orphan|2\nMoney\nEUR|1\nbad|x\nwide|1|2|3\nUSD|1/0.5\n", Encoding.Unicode);
			try
			{
				RpnStack stack = RpnStackTests.stackOf(3);
				ConversionLibrary library = libraryOn(stack);
				// The currency file's category comes after the built-in categories, so it is the
				// last in the list.
				ConversionCategory money = (ConversionCategory)library.ConversionCategories[library.ConversionCategories.Count - 1];
				Assert.Equal("Money", money.Name);
				Assert.Equal(2, money.getConversions().Length);
				library.assignCurrentReferenceConversion("EUR");
				library.convert("USD");
				Assert.Equal(6, stack.getTop().getAsDouble(), 12);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void userConversionsAreWrittenAndReadBack()
		{
			string path = Calculator.dataPath("UserConversions.txt");
			File.Delete(path);
			try
			{
				RpnStack stack = RpnStackTests.stackOf(2);
				ConversionLibrary library = libraryOn(stack);
				// With no user file present, the library starts with default user slots that can
				// be named and given a factor.
				UserFactorConversion dozen = library.getUserConversion("U3C11");
				dozen.Name = "dozen";
				dozen.Factor = 1.0 / 12;
				library.saveUserConversions();

				library = libraryOn(stack);
				Assert.Equal("dozen", library.getUserConversion("U3C11").Name);
				library.assignCurrentReferenceConversion("U3C11");
				// At 1/12 per unit, 2 dozen converts to 24 U3C0.
				library.convert("U3C0");
				Assert.Equal(24, stack.getTop().getAsDouble(), 12);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
