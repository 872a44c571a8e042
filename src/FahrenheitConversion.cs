/*
 * Converts Celsius to Fahrenheit and back, so 100 becomes 212 and normalize turns 212 back into
 * 100.
 */
namespace YaRPNCalc
{
	/// <summary>
	/// Summary description for FahrenheitConversion.
	/// </summary>
	class FahrenheitConversion : Conversion
	{
		public double convert(double value)
		{
			return value * 9.0/5.0 + 32.0;
		}

		public double normalize(double value)
		{
			return (value - 32.0) * 5.0/9.0;
		}

		public string getName()
		{
			return "°F";
		}

		public string getIdentifier()
		{
			return "°F";
		}
	}
}
