using System.Collections.Generic;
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
				foreach (string key in new string[] { "DEC", "FIX", "F", "DEG", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", ".", "+/–", "EEX", "ENTER", "÷", "×", "–", "+" })
				{
					Assert.Contains(key, labels);
				}

				calculator.right();
				labels = calculator.visibleLabels();
				Assert.Equal("&Back", calculator.LeftText);
				foreach (string key in new string[] { "Math", "Trig Hyp", "Stat Time", "√x", "x^2", "y^x", "ln", "log", "x!", "comb" })
				{
					Assert.Contains(key, labels);
				}
				Assert.DoesNotContain("sin", labels);
				Assert.DoesNotContain("ENTER", labels);
			}
		}

		[Fact]
		public void constantsPushQuickConstPageAndEdit()
		{
			using (Calculator calculator = new Calculator())
			{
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
				calculator.press("Stat Time", "c");
				Assert.Equal(new string[] { "299792458", "299792458" }, calculator.Stack);

				calculator.left();
				calculator.left();
				calculator.press("User", "1/2", "2/2");
				Assert.Contains("1/2", calculator.visibleLabels());

				calculator.press("Edit");
				Calculator.answerDialog(delegate(Form editForm)
				{
					Calculator.getField<TextBox>(editForm, "textBoxLabel").Text = "answer";
					Calculator.getField<TextBox>(editForm, "textBoxValue").Text = "42";
					Calculator.getField<MenuItem>(editForm, "menuItemOK").PerformClick();
				}, delegate { calculator.press("a"); });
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

				calculator.type("100");
				calculator.right();
				calculator.right();
				calculator.press("1/2");
				calculator.press("°F");
				Assert.Equal("212", calculator.Top);

				calculator.type("0");
				calculator.right();
				calculator.press("Stat Time");
				calculator.press("°C» °F");
				Assert.Equal("32", calculator.Top);

				calculator.right();
				calculator.right();
				calculator.press("User", "Edit");
				MultilineButton[] conversionButtons = Calculator.getField<MultilineButton[]>(calculator.getField<object>("_conversionPanel"), "conversionButtons");
				Calculator.answerDialog(delegate(Form editForm)
				{
					Calculator.getField<TextBox>(editForm, "textBoxLabel").Text = "dozen";
					Calculator.getField<TextBox>(editForm, "textBoxValue").Text = "12";
					Calculator.getField<MenuItem>(editForm, "menuItemOK").PerformClick();
				}, delegate { Calculator.click(conversionButtons[1]); });
				calculator.left();
				calculator.type("2");
				calculator.right();
				calculator.right();
				calculator.press("dozen");
				Assert.Equal("24", calculator.Top);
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
				Assert.False(about.Visible);
			}
		}
	}
}
