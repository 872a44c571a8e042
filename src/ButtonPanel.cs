/*
 * Button panel choices that InputOutput.setButtonPanel takes as its argument.
 */
namespace YaRPNCalc
{
	public enum ButtonPanel : int
	{MainKeys, MainMenu, DecimalFunctions, LogicalFunctions, Conversions, Constants}
}
