/*
 * Integer widths, with MAX_INTEGER_PRECISION equal to their count; RpnStack converts stacks to
 * each.
 */
namespace YaRPNCalc
{
	public enum IntegerPrecision : int
	{Int32, Int16, Int8, MAX_INTEGER_PRECISION}
}
