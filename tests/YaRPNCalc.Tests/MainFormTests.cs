using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// The rules of MainForm and its panels that the jobs rest on, through the keys.
	/// </summary>
	public class MainFormTests
	{
		[Fact]
		public void savedScientificAndEngineeringModesAreRestored()
		{
			foreach (string mode in new string[] { "Sci", "Eng" })
			{
				using (Calculator calculator = new Calculator(mode == "Sci"))
				{
					calculator.left();
					calculator.press(mode);
					calculator.Window.saveSettings();
				}
				using (Calculator calculator = new Calculator(false))
				{
					Assert.Contains(mode.ToUpper(), calculator.visibleLabels());
				}
			}
		}

		[Fact]
		public void factorialOfANegativeIsAnInvalidArgument()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("3");
				calculator.press("+/–");
				calculator.right();
				calculator.press("x!");
				Assert.Equal("Invalid Argument", calculator.ErrorText);
			}
		}

		[Fact]
		public void rotateTakesTheTypedValueFirst()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("1");
				calculator.press("ENTER");
				calculator.type("2");
				calculator.press("ENTER");
				calculator.type("3");
				calculator.left();
				calculator.press("Rotate");
				Assert.Equal("", calculator.Input);
				Assert.Equal(new string[] { "3", "1" }, calculator.Stack);
			}
		}
	}
}
