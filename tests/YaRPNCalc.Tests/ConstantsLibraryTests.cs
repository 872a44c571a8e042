/*
 * Checks how ConstantsLibrary reads its UTF-16 user constants file, skipping malformed lines, and
 * how it writes edited values back so that a fresh library reads them again; the file is deleted
 * in finally so later tests start without it.
 */
using System.IO;
using System.Text;
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of ConstantsLibrary's files.
	/// </summary>
	public class ConstantsLibraryTests
	{
		[Fact]
		public void lineFormatsSkippedLinesAndUserFileReadBack()
		{
			string path = Calculator.dataPath("UserConstants.txt");
			File.WriteAllText(path, "speed|v|m/s|3.5|.a\nfour|f||2e3\nbad|b||x|.b\nshort|s\n", Encoding.Unicode);
			try
			{
				ConstantsLibrary library = new ConstantsLibrary(new RpnStack());
				// The user lines are not counted here; the nine matches the standard keys on the
				// constants page.
				Assert.Equal(9, library.getCount());
				Assert.Equal(299792458, library.getConstantByIdentifier("c").Value);
				// bad fails on its value x and short has too few fields, so only two of the four
				// lines load; 2e3 shows that exponent notation is accepted.
				Assert.Equal(2, library.getUserCount());
				Assert.Equal("m/s", library.getConstantByIdentifier(".a").Unit);
				Assert.Equal(2000, library.getConstantByName("four").Value);
				Assert.Null(library.getConstantByIdentifier(".b"));

				library.getConstantByIdentifier(".a").Value = 1.25e-7;
				library.saveUserConstants();
				library = new ConstantsLibrary(new RpnStack());
				Assert.Equal(1.25e-7, library.getConstantByIdentifier(".a").Value);
				Assert.Equal("four", library.getUserConstant(1).Name);
				Assert.Equal("f", library.getUserConstant(1).Identifier);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
