/*
 * Wraps a double as a calculator Value and implements arithmetic, trigonometric, hyperbolic,
 * combinatorial, hours-minutes-seconds, calendar-date and display-formatting operations on it.
 * Each operation returns a new DoubleValue and leaves this one unchanged. Binary operations cast
 * their argument to DoubleValue, so an argument of another Value type makes the cast throw
 * InvalidCastException. Out-of-domain input raises InvalidArgumentException, and operations with
 * no meaning for this type raise WrongType. Time and date operations pack several fields into the
 * decimal digits of one number and use parseDateTime and decimal arithmetic to split and rebuild
 * them.
 */
namespace YaRPNCalc
{
	using System;
	using System.Globalization;

	public class DoubleValue : Value
	{
		/// <summary>
		/// Assigned only in the constructors, so an instance never changes after it is built.
		/// </summary>
		private double _value;

		public DoubleValue(double value)
		{
			_value = value;
		}

		/// <summary>
		/// Packs the date into digit fields in the layout that getDateAsDouble uses for the given
		/// format.
		/// </summary>
		public DoubleValue(DateTime date, string dateFormat)
		{
			_value = getDateAsDouble(date, dateFormat);
		}
		
		public Value add(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			return new DoubleValue(_value + d._value);
		}

		public Value subtract(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			return new DoubleValue(_value - d._value);
		}
		
		public Value multiply(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			return new DoubleValue(_value * d._value);
		}

		public Value divide(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			// A zero divisor does not throw: IEEE rules give an infinity or NaN.
			return new DoubleValue(_value / d._value);
		}

		public Value negate()
		{
			return new DoubleValue(-1.0 * _value);			
		}

		public Value power(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			return new DoubleValue(Math.Pow(_value, d._value));
		}
		
		public Value root(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			// Takes the n-th root as x^(1/n), so 8 root 3 gives 2; a negative base with a
			// fractional exponent gives NaN from Math.Pow.
			return new DoubleValue(Math.Pow(_value, 1/d._value));			
		}
		
		public Value convertDegreeToRadian()
		{
			return new DoubleValue(_value * Math.PI / 180);			
		}

		public Value convertRadianToDegree()
		{
			return new DoubleValue(_value * 180 / Math.PI);
		}

		public Value sin()
		{
			return new DoubleValue(Math.Sin(_value));						
		}
		
		public Value cos()
		{
			return new DoubleValue(Math.Cos(_value));						
		}
		
		public Value tan()
		{
			return new DoubleValue(Math.Tan(_value));						
		}

		public Value asin()
		{
			return new DoubleValue(Math.Asin(_value));						
		}
		
		public Value acos()
		{
			return new DoubleValue(Math.Acos(_value));						
		}

		public Value atan()
		{
			return new DoubleValue(Math.Atan(_value));						
		}
		
		public Value sinh()
		{
			// Builds sinh from exponentials as (e^x - e^-x)/2; cosh below uses the sum instead of
			// the difference.
			return new DoubleValue((Math.Exp(_value) - Math.Exp(-1.0*_value))/2);
		}
		
		public Value cosh()
		{
			return new DoubleValue((Math.Exp(_value) + Math.Exp(-1.0*_value))/2);
		}
		
		public Value tanh()
		{
			return new DoubleValue(Math.Tanh(_value));
		}
		
		public Value asinh()
		{
			// Computes asinh as ln(x + sqrt(x²+1)), which is defined for every real x.
			return new DoubleValue(Math.Log(_value + Math.Sqrt(_value * _value + 1)));
		}
		
		public Value acosh()
		{			
			// Below 1 the square root would get a negative argument, so such input is rejected.
			if (_value >= 1.0)
			{
				return new DoubleValue(Math.Log(_value + Math.Sqrt(_value*_value-1)));
			}
			else
			{
				throw new InvalidArgumentException();
			}
		}
		
		public Value atanh()
		{
			// The bounds are inclusive; at ±1 one logarithm receives 0, so the result is an
			// infinity rather than an exception.
			if (_value >= -1.0 && _value <= 1.0)
			{
				return new DoubleValue((Math.Log(1+_value) - Math.Log(1-_value))/2);
			}
			else
			{
				throw new InvalidArgumentException();
			}
		}
		
		public Value ln()
		{
			return new DoubleValue(Math.Log(_value));						
		}
		
		public Value exp()
		{
			return new DoubleValue(Math.Exp(_value));						
		}
		
		public Value log()
		{
			return new DoubleValue(Math.Log10(_value));						
		}
		
		public Value combination(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			// Both operands must be non-negative whole numbers with k ≤ n. double.Epsilon is the
			// smallest positive double, so any fractional part fails the test.
			if (_value < 0 || d._value < 0 || Math.Abs(_value - Math.Floor(_value)) > double.Epsilon ||
				Math.Abs(d._value - Math.Floor(d._value)) > double.Epsilon || d._value > _value)
			{
				throw new InvalidArgumentException();
			}
			// 170! is the largest factorial a double holds, so above 170 the result is built up as
			// (n-k+1)/1 * (n-k+2)/2 * ... * n/k with the smaller k, until it overflows.
			if (_value > 170)
			{
				double k = Math.Min(d._value, _value - d._value);
				double product = 1;
				// The loop also stops once the product reaches infinity, so a huge k does not run
				// on after an overflow.
				for (double i = 1; i <= k && !double.IsInfinity(product); i++)
				{
					// After step i the product equals C(n-k+i, i), which is a whole number. For
					// n=200, k=2: step 1 gives 199/1 = 199, and step 2 gives 199*200/2 = 19900.
					product = product * (_value - k + i) / i;
				}
				return new DoubleValue(product);
			}			
			// For example, n=5 and k=2 gives 120/(2*6) = 10.
			double result = factorial(_value) / (factorial(d._value) * factorial(_value - d._value));
			return new DoubleValue(result);
		}
		
		public Value permutation(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			if (_value < 0 || d._value < 0 || Math.Abs(_value - Math.Floor(_value)) > double.Epsilon ||
				Math.Abs(d._value - Math.Floor(d._value)) > double.Epsilon || d._value > _value)
			{
				throw new InvalidArgumentException();
			}
			// Above 170 the factorials overflow, so n * (n-1) * ... * (n-k+1) is multiplied out
			// until it overflows.
			if (_value > 170)
			{
				double product = 1;
				// For n=200 and k=2 the product is 200*199 = 39800.
				for (double i = 0; i < d._value && !double.IsInfinity(product); i++)
				{
					product = product * (_value - i);
				}
				return new DoubleValue(product);
			}			
			// For example, n=5 and k=2 gives 120/6 = 20.
			double result = factorial(_value) / factorial(_value - d._value);
			return new DoubleValue(result);
		}
		
		public Value factorial()
		{
			// Above 170 the recursion is skipped and positive infinity is returned directly.
			if (_value > 170)
			{
				return new DoubleValue(double.PositiveInfinity);
			}
			double result = factorial(_value);
			return new DoubleValue(result);
		}

		/// <summary>
		/// Recursion stops at any value ≤ 1 and returns 1. A fractional input steps down by 1 each
		/// call, so 3.5 gives 3.5*2.5*1.5*1 = 13.125.
		/// </summary>
		private static double factorial(double number)
		{			
			if (number > 1)
			{
				return (number * factorial(number-1));
			}
			else
			{
				return 1;
			}
		}

		public Value oneDiv()
		{
			return new DoubleValue(1 / _value);
		}
		
		public Value abs()
		{
			return new DoubleValue(Math.Abs(_value));
		}
		
		public Value percent(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			return new DoubleValue(_value / 100.0 * d._value);			
		}
		
		public Value convertToHMS()
		{
			if (_value < (double)decimal.MinValue || _value > (double)decimal.MaxValue)
			{
				// internal limit of decimal arithmetic
				throw new InvalidArgumentException();
			}
			double result = (double)convertToHMS((decimal)_value);
			return new DoubleValue(result);			
		}

		/// <summary>
		/// Turns decimal hours into H.MMSS, with minutes in the first two decimals and seconds
		/// after them. For 1.2575: hours = 1, 0.2575*60 = 15.45, so minutes = 15 and seconds =
		/// 0.45*60 = 27, giving 1 + 0.15 + 0.0027 = 1.1527. The work is done on the absolute value
		/// and the sign is restored at the end.
		/// </summary>
		private static decimal convertToHMS(decimal valueToConvert)
		{
			int sign = Math.Sign(valueToConvert);
			decimal trueValueToConvert = sign * valueToConvert;								
			decimal hours = (decimal)Math.Floor((double)trueValueToConvert);
			decimal minutesDecimal = trueValueToConvert - hours;
			decimal minutes = (decimal)Math.Floor((double)(minutesDecimal * 60));
			decimal secondsDecimal = (minutesDecimal * 60 - minutes) * 60;
			return sign * (hours + minutes/100 + secondsDecimal/10000);
		}

		public Value convertFromHMS()
		{
			if (_value < (double)decimal.MinValue || _value > (double)decimal.MaxValue)
			{
				// internal limit of decimal arithmetic
				throw new InvalidArgumentException();
			}
			double result = (double)convertFromHMS((decimal)_value);
			return new DoubleValue(result);			
		}

		/// <summary>
		/// Reverses convertToHMS. For 1.3045, HMS splits it into 1 h, 30 min and 45 s, and
		/// getAsFloat returns 1 + 30/60 + 45/3600 = 1.5125.
		/// </summary>
		private static decimal convertFromHMS(decimal valueToConvert)
		{
			int sign = Math.Sign(valueToConvert);
			decimal trueValueToConvert = sign * valueToConvert;
			HMS hms = new HMS(trueValueToConvert);
			return sign * hms.getAsFloat();
		}

		/// <summary>
		/// Holds the hour, minute and second parts of an H.MMSS number, split with two-digit
		/// fields. It turns them back into decimal hours or into a total count of seconds.
		/// </summary>
		private struct HMS
		{
			private decimal hours;
			private decimal minutes;
			private decimal seconds;

			public HMS(decimal floatValue)
			{
				parseDateTime(floatValue, out hours, out minutes, out seconds, 100, 100);
			}

			/// <summary>
			/// Converts to decimal first so that the split uses the same decimal arithmetic as the
			/// decimal overload.
			/// </summary>
			public HMS(double floatValue)
			{
				parseDateTime((decimal)floatValue, out hours, out minutes, out seconds, 100, 100);
			}

			public decimal getAsFloat()
			{
				return hours + minutes / 60 + seconds / 3600;
			}

			public double getTotalSeconds()
			{
				double result = (double)((hours*3600) + (minutes*60) + seconds);
				return result;
			}
		}

		/// <summary>
		/// Splits a number into an integer part and two fractional fields. The first field is the
		/// next two digits, scaled by minutesWidth. The rest, scaled by secondsWidth, keeps any
		/// further digits as a fraction: for example, 1.30455 with widths 100 and 100 gives 1, 30
		/// and 45.5. The split is done on the absolute value and the sign is applied to all three
		/// parts, so -1.3045 gives -1, -30 and -45.
		/// </summary>
		private static void parseDateTime(decimal floatValue, out decimal hours, out decimal minutes, out decimal seconds, int minutesWidth, int secondsWidth)
		{
			int sign = Math.Sign(floatValue);
			decimal trueValueToConvert = sign * floatValue;
			hours = (decimal)Math.Floor((double)trueValueToConvert);
			decimal minutesDecimal = (trueValueToConvert - hours) * minutesWidth;
			minutes = (decimal)Math.Floor((double)minutesDecimal);
			seconds = (minutesDecimal - minutes) * secondsWidth;
			hours = hours * sign;
			minutes = minutes * sign;
			seconds = seconds * sign;
		}

		public Value addHMS(Value number)
		{
			DoubleValue d = (DoubleValue)number;
			if (_value < (double)decimal.MinValue || _value > (double)decimal.MaxValue)
			{
				// internal limit of decimal arithmetic
				throw new InvalidArgumentException();
			}
			if (d._value < (double)decimal.MinValue || d._value > (double)decimal.MaxValue)
			{
				// internal limit of decimal arithmetic
				throw new InvalidArgumentException();
			}
			// Both operands go through whole seconds as TimeSpans. For example, 1.3045 + 0.3030 is
			// 5445 s + 1830 s = 7275 s = 2 h 1 min 15 s, which gives 2.0115.
			HMS h1 = new HMS(_value);
			TimeSpan t1 = TimeSpan.FromSeconds(h1.getTotalSeconds());
			
			HMS h2 = new HMS(d._value);
			TimeSpan t2 = TimeSpan.FromSeconds(h2.getTotalSeconds());
			
			TimeSpan t = t1.Add(t2);
			// Days are folded back into hours, so a total of 26 hours comes out as 26 and not as
			// 2.
			decimal hours = (decimal)t.Days*24 + t.Hours;
			decimal minutes = (decimal)t.Minutes / 100;
			decimal seconds = (decimal)t.Seconds / 10000;
			// Milliseconds go into decimal places 5 to 7, after the seconds field; for example,
			// 500 ms adds 0.00005.
			decimal milliseconds = (decimal)t.Milliseconds / 10000000;
			decimal result = hours + minutes + seconds + milliseconds;
			
			return new DoubleValue((double)result);
		}

		/// <summary>
		/// Reads a packed date number. For "dmy" and "mdy" the integer part holds the day or month,
		/// the next two decimals hold the other one, and the following four decimals hold the year.
		/// For "ymd" the year is the integer part, followed by two digits of month and two of day.
		/// Any other format string is read as "dmy".
		/// </summary>
		private static DateTime getDoubleAsDate(double value, string dateFormat)
		{
			decimal year, month, day;
			switch (dateFormat)
			{
				case "dmy":
					parseDateTime((decimal)value, out day, out month, out year, 100, 10000);
					break;
				case "mdy":
					parseDateTime((decimal)value, out month, out day, out year, 100, 10000);
					break;
				case "ymd":
					parseDateTime((decimal)value, out year, out month, out day, 100, 100);
					break;
				default:
					parseDateTime((decimal)value, out day, out month, out year, 100, 10000);
					break;
			}

			// A field that comes out as zero is taken from today's date, so a number with only a
			// day, such as 15 in "dmy", means that day of the current month and year.
			DateTime currentDate = DateTime.Now;
			if (0 == (int)year)
			{
				year = currentDate.Year;
			}
			if (0 == (int)month)
			{
				month = currentDate.Month;
			}
			if (0 == (int)day)
			{
				day = currentDate.Day;
			}
			// An impossible day, month or year makes this constructor throw
			// ArgumentOutOfRangeException, which addDays and deltaDays turn into
			// InvalidArgumentException.
			return new DateTime((int)year, (int)month, (int)day);
		}

		/// <summary>
		/// Builds the layout that getDoubleAsDate reads. The sum is done in decimal, so the digit
		/// fields add exactly before the single final conversion to double.
		/// </summary>
		private static double getDateAsDouble(DateTime date, string dateFormat)
		{
			decimal result;
			switch (dateFormat)
			{
				case "dmy":
					result = (decimal)date.Day + (decimal)date.Month / (decimal)1e2 + (decimal)date.Year / (decimal)1e6;
					break;
				case "mdy":
					result = (decimal)date.Month + (decimal)date.Day / (decimal)1e2 + (decimal)date.Year / (decimal)1e6;
					break;
				case "ymd":
					result = (decimal)date.Year + (decimal)date.Month / (decimal)1e2 + (decimal)date.Day / (decimal)1e4;
					break;
				default:
					result = (decimal)date.Day + (decimal)date.Month / (decimal)1e2 + (decimal)date.Year / (decimal)1e6;
					break;
			}
			return (double)result;
		}

		public Value addDays(Value numberOfDays, string dateFormat)
		{
			// A negative number cannot hold a valid packed date, so it is rejected before parsing.
			if (_value < 0)
			{
				throw new InvalidArgumentException();
			}
			try
			{
				DateTime date = getDoubleAsDate(_value, dateFormat);
				DoubleValue d = (DoubleValue)numberOfDays;
				// The parsed date starts at midnight and only day, month and year are packed back,
				// so a fractional count changes the result only once it adds up to a whole day.
				DateTime result = date.AddDays(d._value);
				return new DoubleValue(getDateAsDouble(result, dateFormat));
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new InvalidArgumentException();
			}
		}
		
		public Value deltaDays(Value date, string dateFormat)
		{
			if (_value < 0)
			{
				throw new InvalidArgumentException();
			}
			DoubleValue d = (DoubleValue)date;
			if (d._value < 0)
			{
				throw new InvalidArgumentException();
			}
			try
			{
				DateTime date1 = getDoubleAsDate(_value, dateFormat);
				DateTime date2 = getDoubleAsDate(d._value, dateFormat);
				TimeSpan t = date2 - date1;
				// Counts whole days from this date to the argument's date, so the result is
				// positive when the argument is later.
				return new DoubleValue(t.Days);
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new InvalidArgumentException();
			}
		}

		public Value and(Value number)
		{
			// Bitwise and shift operations are refused for this type with WrongType; the same
			// holds for the methods below it.
			throw new WrongType();
		}
		
		public Value or(Value number)
		{
			throw new WrongType();
		}
		
		public Value xor(Value number)
		{
			throw new WrongType();
		}
		
		public Value not()
		{
			throw new WrongType();
		}
		
		public Value shiftLeft()
		{
			throw new WrongType();
		}

		public Value shiftRight()
		{
			throw new WrongType();
		}

		public bool isPositive()
		{
			return (_value >= 0);
		}
		
		public int getAsInteger()
		{
			// The cast truncates toward zero, so -2.7 gives -2.
			return (int)_value;
		}
		
		public double getAsDouble()
		{
			return _value;
		}
		
		public string getFix(int numberOfDigits, bool showThousandSeparator)
		{
			string result;
			if (numberOfDigits >= 0)
			{
				// A non-negative digit count selects fixed-point with that many decimals; a
				// negative count falls back to the general "g" format.
				result = _value.ToString("f" + numberOfDigits.ToString());
			}
			else
			{
				result = _value.ToString("g");
			}
			if (showThousandSeparator && !double.IsInfinity(_value) && !double.IsNaN(_value))
			{
				// Grouping is skipped for infinity and NaN. Otherwise the formatted text, a group
				// size of 3 and the culture's group separator are passed to
				// ValueUtility.insertSeparators.
				result = ValueUtility.insertSeparators(result, 3, CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator);
			}
			return result;
		}

		public string getScientific(int numberOfDigits)
		{
			if (numberOfDigits >= 0)
			{
				return _value.ToString("e" + numberOfDigits.ToString());
			}
			else
			{
				// "e" without a precision uses .NET's default of six mantissa digits.
				return _value.ToString("e");
			}
		}

		public string getEngineering(int numberOfDigits)
		{
			// Chooses an exponent that is a multiple of 3 and keeps the sign in the mantissa,
			// which is always taken from _value.
			double absValue = Math.Abs(_value);		
			// Infinity shows as in FIX and SCI; dividing it by 1000 would never end the loop below.
			if (double.IsInfinity(absValue))
			{
				return _value.ToString();
			}
			if (absValue >= 1)
			{
				// positive exponent
				int exponent = 0;
				double limitValue = absValue / 1e3;
				// Counts the divisions by 1000 that still leave a value of at least 1. For 1500,
				// 1.5 passes and 0.0015 stops the loop, so exponent = 1 and the result with 2
				// digits is "1.50e3".
				while (limitValue >= 1)
				{
					limitValue = limitValue / 1e3;
					exponent++;
				}
				double mantissa = _value; 
				if (exponent > 0)
				{
					mantissa = _value / Math.Pow(1e3, exponent);					
				}
				string result;
				if (numberOfDigits >= 0)
				{
					result = mantissa.ToString("f" + numberOfDigits.ToString());
				}
				else
				{
					// "f" without a precision uses the current culture's default number of
					// decimals.
					result = mantissa.ToString("f");
				}
				result += "e" + (3*exponent).ToString();
				return result;
			}
			else
			{
				// negative exponent
				int exponent = 0;
				// Zero is left out because multiplying it by 1000 never reaches 1000, so the loop
				// would never end.
				if (absValue != 0)
				{
				double limitValue = absValue * 1e3;
				// For 0.0012: 1.2 is below 1000 and becomes 1200, so exponent = 1 and the result
				// with 2 digits is "1.20e-3". For 0.5 the result is "500.00e-3".
				while (limitValue < 1e3)
				{
					limitValue = limitValue * 1e3;
					exponent++;
				}
				}
				double mantissa = _value; 
				if (exponent > 0)
				{
					mantissa = _value * Math.Pow(1e3, exponent);					
				}
				string result;
				if (numberOfDigits >= 0)
				{
					result = mantissa.ToString("f" + numberOfDigits.ToString());
				}
				else
				{
					result = mantissa.ToString("f");
				}
				// This branch always writes "e-", so zero with 2 digits comes out as "0.00e-0".
				result += "e-" + (3*exponent).ToString();
				return result;
			}
		}
		
		public string getInteger(int toBase, bool showThousandSeparator)
		{
			throw new WrongType();			
		}
	}
}
