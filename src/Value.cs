/*
 * Declares the number type that calculator operations work through. Arithmetic, trigonometric,
 * hyperbolic, logarithmic, combinatorial, time, date and bitwise operations each return a Value.
 * The get methods turn a value into an int, a double, or display text in fixed, scientific,
 * engineering or integer-base form.
 */
namespace YaRPNCalc
{
	
	public interface Value
	{
		Value add(Value number);
		Value subtract(Value number);
		Value multiply(Value number);
		Value divide(Value number);
		Value negate();
		Value power(Value number);
		Value root(Value number);
		Value convertDegreeToRadian();
		Value convertRadianToDegree();
		Value sin();
		Value cos();
		Value tan();
		Value asin();
		Value acos();
		Value atan();
		Value sinh();
		Value cosh();
		Value tanh();
		Value asinh();
		Value acosh();
		Value atanh();
		Value ln();
		Value exp();
		Value log();
		Value combination(Value number);
		Value permutation(Value number);
		Value factorial();
		Value oneDiv();
		Value abs();
		Value percent(Value number);
		Value convertToHMS();
		Value convertFromHMS();
		Value addHMS(Value number);
		/// <summary>
		/// These two members take a date format string as well as their Value operand; every other
		/// operation takes at most one Value.
		/// </summary>
		Value addDays(Value numberOfDays, string dateFormat);
		Value deltaDays(Value date, string dateFormat);
		Value and(Value number);
		Value or(Value number);
		Value xor(Value number);
		Value not();
		/// <summary>
		/// Unlike the binary bitwise members, the shifts take no count argument.
		/// </summary>
		Value shiftLeft();
		Value shiftRight();
		bool isPositive();

		int getAsInteger();
		double getAsDouble();
		/// <summary>
		/// Digit counts and separator flags are passed in by the caller for each call, not held by
		/// the value.
		/// </summary>
		string getFix(int numberOfDigits, bool showThousandSeparator);
		string getScientific(int numberOfDigits);
		string getEngineering(int numberOfDigits);
		string getInteger(int toBase, bool showThousandSeparator);
	}
}
