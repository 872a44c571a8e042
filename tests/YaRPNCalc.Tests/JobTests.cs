using System.Collections.Generic;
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
	}
}
