/*
 * Error kinds that InputOutput.showError takes, numbered from zero upwards.
 */
namespace YaRPNCalc
{
	public enum Error
	{TooFewArguments=0, InvalidSyntax, OutOfRange, InvalidArgument}
}
