/*
 * A factor conversion whose identifier stays fixed while its display name and factor can be
 * changed in place, for example to edit a user-defined unit without replacing the object. convert
 * multiplies by the factor and normalize divides by it.
 */
namespace YaRPNCalc
{
	/// <summary>
	/// Summary description for UserFactorConversion.
	/// </summary>
	public class UserFactorConversion : Conversion
	{
		private string _identifier;
		private string _name;
		private double _factor;

		public UserFactorConversion(string identifier, string name, double factor)
		{
			_identifier = identifier;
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
			return _identifier;
		}
		
		public string Identifier
		{
			get
			{
				return _identifier;
			}
		}

		public string Name
		{
			get
			{
				return getName();
			}
			set
			{
				// Changes what getName returns; getIdentifier is not affected.
				_name = value;
			}
		}

		public double Factor
		{
			get
			{
				return _factor;
			}
			set
			{
				// Changes take effect on the next convert or normalize call.
				_factor = value;
			}
		}
	}
}
