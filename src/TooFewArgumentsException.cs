/*
 * Thrown by RpnStack when an operation needs more values than the stack holds.
 */
using System;

namespace YaRPNCalc
{
	public class TooFewArgumentsException: Exception
	{
		public TooFewArgumentsException() : base()
		{
		}
	}
}
