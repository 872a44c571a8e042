/*
 * Number bases DEC, HEX, OCT and BIN, with MAX_BASE equal to their count.
 */
namespace YaRPNCalc
{
	public enum Base : int
	{DEC, HEX, OCT, BIN, MAX_BASE}
}
