/*
 * Drives the calculator's main window through the Calculator helper, which types input, presses
 * keys by label and reads back labels, stack, input and error text. Each test opens the helper in
 * a using block so it is disposed before the next one starts. Tests that change data files put
 * them back in finally blocks, so later tests see the files as before even when an assertion
 * fails.
 */
using System.IO;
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
				// A fresh window reads the mode back from the saved settings, since it is opened
				// with false for both modes.
				using (Calculator calculator = new Calculator(false))
				{
					// The label shows the mode upper-cased, so "Sci" is found as "SCI".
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
				// This negates the typed 3 to -3 before x! takes it.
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
				// Rotate enters the typed 3 first, so the input line ends empty.
				Assert.Equal("", calculator.Input);
				Assert.Equal(new string[] { "3", "1" }, calculator.Stack);
			}
		}

		[Fact]
		public void layoutsWithoutPagesShowNoFunctionKeys()
		{
			string layouts = Calculator.dataPath("FunctionLayouts.txt");
			// Moving the file away makes it missing for this window.
			File.Move(layouts, layouts + ".moved");
			try
			{
				using (Calculator calculator = new Calculator())
				{
					calculator.right();
					Assert.Equal("&Back", calculator.LeftText);
					Assert.DoesNotContain("Math", calculator.visibleLabels());
				}
			}
			finally
			{
				File.Move(layouts + ".moved", layouts);
			}

			string userLayouts = Calculator.dataPath("UserFunctionLayouts.txt");
			// A user layout file with one page named Bare becomes a second page, so the page key
			// reads "2/2 Bare" once pressed.
			File.WriteAllText(userLayouts, "[Bare]\n(Main)\nadd\n");
			try
			{
				using (Calculator calculator = new Calculator())
				{
					calculator.right();
					calculator.press("1/2 Std");
					Assert.Contains("2/2 Bare", calculator.visibleLabels());
					Assert.DoesNotContain("Math", calculator.visibleLabels());
				}
			}
			finally
			{
				// Deleted so no later window loads this page.
				File.Delete(userLayouts);
			}
		}
	}
}
