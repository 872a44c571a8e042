/*
 * Unit conversion contract; RpnStack.convert normalizes with one instance and converts with
 * another.
 */
namespace YaRPNCalc
{
	public interface Conversion
	{
		double convert(double value);
		double normalize(double value);
		string getName();
		string getIdentifier();
	}
}
