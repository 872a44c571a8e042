/*
 * Number display modes FIX, SCI and ENG, with MAX_DISPLAYMODE equal to their count.
 */
namespace YaRPNCalc
{
	public enum DisplayMode : int
	{FIX, SCI, ENG, MAX_DISPLAYMODE}
}
