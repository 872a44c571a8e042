/*
 * Writes a settings file, loads it, and checks how values are clamped and how missing keys fall
 * back to defaults. It then saves a changed value, reloads it, and loads again once the file is
 * gone.
 */
using System.IO;
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of Settings that every restored setting rests on.
	/// </summary>
	public class SettingsTests
	{
		[Fact]
		public void storedValuesAreClampedAndMissingKeysGiveDefaults()
		{
			string path = Calculator.dataPath("YaRPNcalc.txt");
			// A value follows its key after "|"; "split|a|b" has a second separator and reads back
			// empty.
			File.WriteAllText(path, "low|-5\nhigh|20\nmid|4\nflag|True\nsplit|a|b\n");
			Settings settings = new Settings();
			settings.load();

			// The second argument also acts as the lower bound: -5 becomes 0 here, and -1 when the
			// range is -1 to 9.
			Assert.Equal(0, settings.getSettingAsInt("low", 0));
			Assert.Equal(-1, settings.getSettingAsInt("low", -1, 9));
			Assert.Equal(9, settings.getSettingAsInt("high", -1, 9));
			Assert.Equal(4, settings.getSettingAsInt("mid", -1, 9));
			Assert.True(settings.getSettingAsBool("flag"));
			Assert.Equal("", settings.getSettingAsString("split"));

			Assert.Equal(3, settings.getSettingAsInt("missing", 3));
			Assert.Equal(2, settings.getSettingAsInt("missing", 2, 9));
			Assert.Equal(0, settings.getSettingAsInt("missing"));
			Assert.False(settings.getSettingAsBool("missing"));
			Assert.Equal("", settings.getSettingAsString("missing"));

			settings.setSetting("mid", 7);
			// Setting null keeps the 7 that was set before.
			settings.setSetting("mid", null);
			settings.save();
			settings = new Settings();
			settings.load();
			Assert.Equal(7, settings.getSettingAsInt("mid", -1, 9));

			// With the file gone, loading leaves no stored values.
			File.Delete(path);
			settings = new Settings();
			settings.load();
			Assert.Equal("", settings.getSettingAsString("mid"));
		}
	}
}
