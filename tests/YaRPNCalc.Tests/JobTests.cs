/*
 * Exercises the whole calculator through its window. Each test opens a Calculator, types and
 * presses keys by their labels, and moves between pages with left, right and back. It then reads
 * the visible labels, the input line, the top value, the error text or the stack. Stack lists two
 * levels, the one below the top first and the top last, with an empty string for an empty level.
 * The tests call right() again before each function key they press.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// One short test a job of JOBS.md, each through MainForm as Main builds it.
	/// </summary>
	public class JobTests
	{
		[Fact]
		public void startShowsKeysIndicatorsAndFunctionPages()
		{
			using (Calculator calculator = new Calculator())
			{
				List<string> labels = calculator.visibleLabels();
				// These are the keys of the start page, including the DEC, FIX, F and DEG
				// indicators.
				foreach (string key in new string[] { "DEC", "FIX", "F", "DEG", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ".", "+/–", "EEX", "ENTER", "÷", "×", "–", "+" })
				{
					Assert.Contains(key, labels);
				}

				calculator.right();
				labels = calculator.visibleLabels();
				// Moving right turns the left soft key into Back; the ampersand marks its access
				// key.
				Assert.Equal("&Back", calculator.LeftText);
				foreach (string key in new string[] { "Math", "Trig Hyp", "Stat Time", "√x", "x^2", "y^x", "ln", "log", "x!", "comb" })
				{
					Assert.Contains(key, labels);
				}
				// 1/1 Std is the page indicator; sin lives on the Trig Hyp page, and ENTER is not
				// shown while function keys are displayed.
				Assert.Contains("1/1 Std", labels);
				Assert.DoesNotContain("sin", labels);
				Assert.DoesNotContain("ENTER", labels);
			}
		}

		[Fact]
		public void numberEntryAndStackKeys()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("1.5");
				calculator.press("EEX", "3", "+/–");
				// +/– after EEX negates the exponent, not the mantissa.
				Assert.Equal("1.5e-3", calculator.Input);
				calculator.press("ENTER");
				Assert.Equal("0.0015", calculator.Top);

				calculator.type("12");
				// back with pending input deletes its last character, so 12 becomes 1.
				calculator.back();
				Assert.Equal("1", calculator.Input);
				// The first ENTER pushes the input; the second, with no input, duplicates the top
				// value.
				calculator.press("ENTER", "ENTER");
				Assert.Equal(new string[] { "1", "1" }, calculator.Stack);
				// back with no input drops the top value.
				calculator.back();
				Assert.Equal(new string[] { "0.0015", "1" }, calculator.Stack);

				calculator.back();
				calculator.back();
				// The third back finds the stack empty and reports Too Few Arguments; ENTER on an
				// empty stack reports the same error.
				calculator.back();
				Assert.Equal("Too Few Arguments", calculator.ErrorText);
				calculator.press("ENTER");
				Assert.Equal("Too Few Arguments", calculator.ErrorText);

				calculator.type("1");
				// A second EEX makes the input unparsable.
				calculator.press("EEX", "EEX", "ENTER");
				Assert.Equal("Invalid Syntax", calculator.ErrorText);
			}
		}

		[Fact]
		public void arithmeticKeysPushThePendingInputFirst()
		{
			using (Calculator calculator = new Calculator())
			{
				string[][] operations = { new string[] { "÷", "3.5" }, new string[] { "×", "14" }, new string[] { "–", "5" }, new string[] { "+", "9" } };
				foreach (string[] operation in operations)
				{
					// In each round the pending 2 is pushed first, and the level below it is the
					// left operand, e.g. 7 ÷ 2 = 3.5 and 7 – 2 = 5.
					calculator.type("7");
					calculator.press("ENTER");
					calculator.type("2");
					calculator.press(operation[0]);
					Assert.Equal(operation[1], calculator.Top);
				}
			}
		}

		[Fact]
		public void decimalFunctionsOnEachPage()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("1");
				calculator.press("ENTER", "2", "ENTER", "3", "ENTER", "4");
				calculator.right();
				// mean replaces all four values with their average, 2.5, and leaves the level
				// below empty.
				calculator.press("Stat Time", "mean");
				Assert.Equal(new string[] { "", "2.5" }, calculator.Stack);
				calculator.back();

				calculator.type("2.755");
				calculator.right();
				calculator.press("»HMS");
				Assert.Equal("2.4518", calculator.Top);
				calculator.back();

				calculator.type("2");
				calculator.press("ENTER", "1", "0");
				// 2 ENTER 10 followed by y^x gives 2 to the 10th power, 1024.
				calculator.right();
				calculator.press("Math", "y^x");
				Assert.Equal("1024", calculator.Top);
				calculator.type("5");
				calculator.press("ENTER", "2");
				calculator.right();
				// 5 comb 2 is 10, pushed above 1024; perm on 200 and 2 is 200 × 199 = 39800, and
				// comb halves it to 19900.
				calculator.press("comb");
				Assert.Equal(new string[] { "1024", "10" }, calculator.Stack);
				calculator.type("200");
				calculator.press("ENTER", "2");
				calculator.right();
				calculator.press("perm");
				Assert.Equal("39800", calculator.Top);
				calculator.type("200");
				calculator.press("ENTER", "2");
				calculator.right();
				calculator.press("comb");
				Assert.Equal("19900", calculator.Top);

				calculator.type("30");
				calculator.right();
				// The default angle mode is degrees, so sin 30 is 0.5; pi and e show 15
				// significant digits.
				calculator.press("Trig Hyp", "sin");
				Assert.Equal("0.5", calculator.Top);
				calculator.right();
				calculator.press("pi");
				Assert.Equal("3.14159265358979", calculator.Top);
				calculator.right();
				calculator.press("e");
				Assert.Equal("2.71828182845905", calculator.Top);

				calculator.type("0.5");
				calculator.right();
				// acosh needs an argument of at least 1, so 0.5 gives Invalid Argument.
				calculator.press("acosh");
				Assert.Equal("Invalid Argument", calculator.ErrorText);

				calculator.left();
				calculator.press("Clear");
				calculator.type("1");
				// After Clear, the typed 1 is the only operand for +.
				calculator.press("+");
				Assert.Equal("Too Few Arguments", calculator.ErrorText);
			}
		}

		[Fact]
		public void basesAndIntegerPrecision()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("255");
				// The base indicator shows the current mode, and each press moves on: DEC, HEX,
				// OCT, BIN and back to DEC, so 255 reads FF, 377, 11111111 and 255.
				calculator.press("ENTER", "DEC");
				Assert.Equal("FF", calculator.Top);
				calculator.press("HEX");
				Assert.Equal("377", calculator.Top);
				calculator.press("OCT");
				Assert.Equal("11111111", calculator.Top);
				calculator.press("BIN");
				Assert.Equal("255", calculator.Top);

				calculator.left();
				calculator.press("Clear");
				calculator.left();
				// Each press of the width key moves it on, from 32 to 16 and then to 8 bits, which
				// the indicator then shows.
				calculator.press("Hex", "32", "16");
				Assert.Equal("8", calculator.getField<Control>("buttonNumberOfDigitsIndication").Text);
				calculator.left();
				calculator.press("Dec");
				calculator.type("300");
				// 300 does not fit in 8 signed bits, so the change to HEX is refused: the
				// indicator stays DEC and the value stays 300.
				calculator.press("ENTER", "DEC");
				Assert.Equal("Out Of Range", calculator.ErrorText);
				Assert.Contains("DEC", calculator.visibleLabels());
				Assert.Equal("300", calculator.Top);

				calculator.left();
				calculator.press("Clear");
				calculator.left();
				// After 1/A the C and A keys are available; C And A is 1100 & 1010 = 1000, shown
				// as 8.
				calculator.press("Hex", "1/A", "C", "ENTER", "A");
				calculator.right();
				Assert.Contains("Xor", calculator.visibleLabels());
				calculator.press("And");
				Assert.Equal("8", calculator.Top);
			}
		}

		[Fact]
		public void displayFormats()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("12345");
				calculator.press("ENTER");
				calculator.stepDigits(3);
				Assert.Equal("12345.00", calculator.Top);
				// The format indicator moves from FIX to SCI to ENG, so 12345 reads 12345.00, then
				// 1.23e+004, then 12.35e3.
				calculator.press("FIX");
				Assert.Equal("1.23e+004", calculator.Top);
				calculator.press("SCI");
				Assert.Equal("12.35e3", calculator.Top);
				calculator.type("1");
				calculator.press("ENTER", "0", "÷");
				// In decimal mode, 1 ÷ 0 gives Infinity rather than an error.
				Assert.Equal("Infinity", calculator.Top);
				calculator.back();
				calculator.press("ENG");
				Assert.Contains("SCI", calculator.visibleLabels());

				calculator.left();
				calculator.press("Fix");
				calculator.left();
				// In decimal mode the thousands separator is a comma.
				calculator.press("1000's Sep");
				Assert.Equal("12,345.00", calculator.Top);
			}
		}

		[Fact]
		public void angleModes()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("90");
				calculator.right();
				calculator.press("Trig Hyp", "sin");
				Assert.Equal("1", calculator.Top);

				// Pressing DEG switches to radians, so sin(pi/2) is 1 and the indicator reads RAD.
				calculator.press("DEG");
				calculator.right();
				calculator.press("pi", "2", "÷");
				calculator.right();
				calculator.press("sin");
				Assert.Equal("1", calculator.Top);
				Assert.Contains("RAD", calculator.visibleLabels());
			}
		}

		[Fact]
		public void stackCommands()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("1");
				calculator.press("ENTER", "2", "ENTER", "3", "ENTER");
				calculator.left();
				// With 1, 2 and 3 on the stack, Swap gives 1, 3, 2, and Rotate brings the deepest
				// of the three to the top, giving 3, 2, 1.
				calculator.press("Swap");
				Assert.Equal(new string[] { "3", "2" }, calculator.Stack);
				calculator.left();
				calculator.press("Rotate");
				Assert.Equal(new string[] { "2", "1" }, calculator.Stack);
				calculator.press("+");
				Assert.Equal(new string[] { "3", "3" }, calculator.Stack);
				calculator.left();
				// 2 + 1 = 3 leaves 3 and 3; Undo restores the stack as it was before the addition.
				calculator.press("Undo");
				Assert.Equal(new string[] { "2", "1" }, calculator.Stack);
				calculator.left();
				calculator.press("Clear");
				Assert.Equal("", string.Concat(calculator.Stack));
			}
		}

		[Fact]
		public void dateFormats()
		{
			using (Calculator calculator = new Calculator())
			{
				// Each row holds a date, that date plus 30 days, and the date-format label to
				// press to move to the next format; 2024 is a leap year, so 1 February plus 30
				// days is 2 March.
				string[][] dates = { new string[] { "1.022024", "2.032024", "d.my··" }, new string[] { "2.012024", "3.022024", "·m.dy·" }, new string[] { "2024.0201", "2024.0302", "··y.md" } };
				foreach (string[] date in dates)
				{
					calculator.type(date[0]);
					calculator.press("ENTER", "3", "0");
					calculator.right();
					calculator.press("Stat Time", "+ days");
					Assert.Equal(date[1], calculator.Top);
					calculator.left();
					calculator.press(date[2]);
					calculator.right();
				}

				calculator.type("1.022024");
				// The second date is keyed digit by digit; the result of 30 days, 1 February to 2
				// March 2024, shows that the format is d.my again after the third press.
				calculator.press("ENTER", "2", ".", "0", "3", "2", "0", "2", "4");
				calculator.right();
				calculator.press("Δ days");
				Assert.Equal("30", calculator.Top);
			}
		}

		[Fact]
		public void constantsPushQuickConstPageAndEdit()
		{
			using (Calculator calculator = new Calculator())
			{
				// Two moves left open the constants page, with its nine standard constants on a
				// single page.
				calculator.left();
				calculator.left();
				List<string> labels = calculator.visibleLabels();
				foreach (string key in new string[] { "pi", "e", "c", "G", "h", "qe", "NA", "k", "gn", "1/1" })
				{
					Assert.Contains(key, labels);
				}
				calculator.press("c");
				Assert.Equal("299792458", calculator.Top);

				calculator.right();
				// The Stat Time page has its own c key, which pushes a second copy.
				calculator.press("Stat Time", "c");
				Assert.Equal(new string[] { "299792458", "299792458" }, calculator.Stack);

				calculator.left();
				calculator.left();
				// Each press moves the display key to its next mode: long labels show c with its
				// name, and value labels show its value and unit.
				calculator.press("Disp Short··");
				Assert.Contains("c: speed of light", calculator.visibleLabels());
				calculator.press("Disp ·Long·");
				Assert.Contains("c: 299792458 m/s", calculator.visibleLabels());
				calculator.press("Disp ··Value", "User", "1/2", "2/2");
				Assert.Contains("1/2", calculator.visibleLabels());

				// In edit mode, pressing a opens the edit form, which is answered with the name
				// answer and the value 42; a later press of a pushes 42.
				calculator.press("Edit");
				Calculator.answerEditForm("answer", "42", delegate { calculator.press("a"); });
				calculator.press("a");
				Assert.Equal("42", calculator.Top);
			}
		}

		[Fact]
		public void conversionsConvertQuickConvAndUserUnit()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("1500");
				calculator.right();
				calculator.right();
				Assert.Contains("Length", calculator.visibleLabels());
				calculator.press("km");
				Assert.Equal("1.5", calculator.Top);
				calculator.right();
				calculator.right();
				// Change Ref makes cm the reference without converting, so pressing m turns 1.5 cm
				// into 0.015 m.
				calculator.press("Change Ref", "cm", "m");
				Assert.Equal("0.015", calculator.Top);

				calculator.type("100");
				calculator.right();
				calculator.right();
				calculator.press("1/2");
				// Page 2/2 holds temperatures; converting 100 °C to °F applies an offset as well
				// as a factor: 100 × 1.8 + 32 = 212.
				calculator.press("°F");
				Assert.Equal("212", calculator.Top);

				calculator.type("0");
				calculator.right();
				calculator.press("Stat Time");
				// The quick conversion key on Stat Time converts directly, turning 0 °C into 32
				// °F.
				calculator.press("°C» °F");
				Assert.Equal("32", calculator.Top);

				calculator.right();
				calculator.right();
				calculator.press("User", "Edit");
				// The conversion panel's buttons are read by field name; button 1 is clicked to
				// open the edit form, which is answered with dozen and 12.
				MultilineButton[] conversionButtons = Calculator.getField<MultilineButton[]>(calculator.getField<object>("_conversionPanel"), "conversionButtons");
				Calculator.answerEditForm("dozen", "12", delegate { Calculator.click(conversionButtons[1]); });
				calculator.left();
				calculator.type("2");
				calculator.right();
				calculator.right();
				calculator.press("dozen");
				// 2 at a factor of 12 gives 24.
				Assert.Equal("24", calculator.Top);

				calculator.right();
				calculator.right();
				// K then reads the 24 as degrees Celsius, the temperature reference: 24 + 273.15 =
				// 297.15.
				calculator.press("Edit", "User", "K");
				Assert.Equal("297.15", calculator.Top);
			}
		}

		[Fact]
		public void aboutOpensAndBackCloses()
		{
			using (Calculator calculator = new Calculator())
			{
				string name = null;
				string version = null;
				Form about = null;
				calculator.left();
				// The handler is given the dialog that pressing About opens; it reads the two
				// labels and clicks Back.
				Calculator.answerDialog(delegate(Form dialog)
				{
					about = dialog;
					name = Calculator.getField<Label>(dialog, "labelName").Text;
					version = Calculator.getField<Label>(dialog, "labelVersion").Text;
					Calculator.click(Calculator.find(dialog, "Back"));
				}, delegate { calculator.press("About"); });
				Assert.IsType<AboutForm>(about);
				Assert.Equal("YaRPNcalc", name);
				Assert.Equal("version 1.5.3", version);
				// Back leaves the About form hidden.
				Assert.False(about.Visible);
			}
		}

		[Fact]
		public void settingsAndStackPersistAndInvalidUserConversionsAreRebuilt()
		{
			using (Calculator calculator = new Calculator())
			{
				calculator.type("12345");
				calculator.press("ENTER", "1", "0", "ENTER", "DEG");
				calculator.stepDigits(3);
				calculator.left();
				// These settings are kept across the restart: the saved stack, the thousands
				// separator, the date format moved on to m.dy and hex mode; the angle mode is RAD
				// after the earlier press of DEG.
				calculator.press("Save Stack", "1000's Sep", "d.my··", "Hex");
				calculator.left();
				calculator.press("Exit");
			}
			// Between the runs, the user conversions file is replaced with content that is
			// rejected on load.
			File.WriteAllText(Calculator.dataPath("UserConversions.txt"), "User1\nU0C0|x|1\n", Encoding.Unicode);

			using (Calculator calculator = new Calculator(false))
			{
				// The saved stack reloads in hex: 12345 is 3039 and 10 is A.
				Assert.Equal(new string[] { "3039", "A" }, calculator.Stack);
				calculator.left();
				Assert.Contains("·m.dy·", calculator.visibleLabels());
				calculator.press("Dec");
				// Back in decimal mode, the saved digit count and thousands separator show again.
				Assert.Equal(new string[] { "12,345.00", "10.00" }, calculator.Stack);
				Assert.Contains("RAD", calculator.visibleLabels());

				// The rejected file is kept byte for byte under the same name with .invalid added.
				Assert.Equal("User1\nU0C0|x|1\n", File.ReadAllText(Calculator.dataPath("UserConversions.txt.invalid"), Encoding.Unicode));
				calculator.Window.saveSettings();
				// Saving writes a fresh default file of 4 × 13 lines in place of the rejected one.
				Assert.Equal(4 * 13, File.ReadAllLines(Calculator.dataPath("UserConversions.txt"), Encoding.Unicode).Length);
			}
		}
	}
}
