/*
 * Parameterless exception type carrying no data of its own beyond Exception.
 */
using System;

namespace YaRPNCalc
{
	public class WrongType : Exception
	{
		public WrongType()
		{
		}
	}
}
