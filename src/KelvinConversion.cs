/*
 * Converts Celsius to Kelvin by adding 273.15; normalize subtracts it again.
 */
namespace YaRPNCalc
{
	/// <summary>
	/// Summary description for KelvinConversion.
	/// </summary>
	class KelvinConversion : Conversion
	{
		public double convert(double value)
		{
			return value + 273.15;
		}

		public double normalize(double value)
		{
			return value - 273.15;
		}

		public string getName()
		{
			return "K";
		}

		public string getIdentifier()
		{
			return "K";
		}
	}
}
