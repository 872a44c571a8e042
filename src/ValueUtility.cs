/*
 * Formats a number string by putting a group separator into its integral digits, leaving any
 * leading minus sign and the fractional part as they were.
 */
using System.Globalization;
using System.Text;

namespace YaRPNCalc
{
	internal class ValueUtility
	{
		public static string insertSeparators(string number, int separatorDistance, string separatorChar)
		{
			bool isNegative = false;
			// number must be non-empty, since its first character is read.
			if('-' == number[0])
			{
				number = number.Substring(1);
				isNegative = true;
			}
			int integralDigitCount = number.Length;
			int indexOfDecimalSeparator = number.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
			//only insert thousand separators into integral part
			if(indexOfDecimalSeparator != -1)
				integralDigitCount = indexOfDecimalSeparator;
			StringBuilder newNumber = new StringBuilder(number);
			// Inserts from the right so that earlier indexes stay valid: for "1234567.89" with
			// distance 3 and '.' as the decimal separator, the count is 6 / 3 = 2, giving
			// "1234,567.89" and then "1,234,567.89".
			int numberOfIntermediatePostitions = (integralDigitCount-1) / separatorDistance;
			for(int space = 1; space <= numberOfIntermediatePostitions; space++)
			{
				newNumber.Insert(integralDigitCount-(space*separatorDistance), separatorChar);
			}
			if(isNegative)
				newNumber.Insert(0, "-");
			
			return newNumber.ToString();
		}

		private ValueUtility()
		{
		}
	}
}
