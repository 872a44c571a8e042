/*
 * Angle units for the trigonometric stack operations; MAX_ANGLEMODE equals their count.
 */
namespace YaRPNCalc
{
	public enum AngleMode : int
	{DEG, RAD, MAX_ANGLEMODE}
}
