/*
 * A unit conversion by a fixed factor: convert multiplies by it and normalize divides by it, so
 * with a factor of 1000, 2 becomes 2000 and 2000 becomes 2. The name also serves as the
 * identifier.
 */
namespace YaRPNCalc
{
	/// <summary>
	/// Summary description for FactorConversion.
	/// </summary>
	public class FactorConversion : Conversion
	{
		private string _name;
		private double _factor;
		public FactorConversion(string name, double factor)
		{
			_name = name;
			_factor = factor;
		}

		public double convert(double value)
		{
			return value * _factor;
		}
		
		public double normalize(double value)
		{
			return value / _factor;
		}

		public string getName()
		{
			return _name;
		}

		public string getIdentifier()
		{
			return _name;
		}
	}
}
