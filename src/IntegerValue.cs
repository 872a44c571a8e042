/*
 * Fixed-width signed integers at 32, 16 and 8 bits, with one class per width. Every operation
 * builds a new value object, and the private field is set only in a constructor, so a value never
 * changes after it is built. Binary operations cast their argument to the receiver's own class, so
 * both operands must have the same width. The 16- and 8-bit classes compute in int and let their
 * int constructors narrow the result, which gives each width its own wrap-around. getInteger turns
 * the stored bits into digits of a base, upper-cases them and can group them with
 * ValueUtility.insertSeparators.
 */
using System;

namespace YaRPNCalc
{
    /// <summary>
    /// Integer types support only arithmetic, bitwise logic and base conversion; every floating,
    /// trigonometric, time and date operation throws WrongType.
    /// </summary>
    public abstract class IntegerValue : Value
    {
        /// <summary>
        /// Each subclass below casts this argument to its own class, so passing a value of another
        /// width throws InvalidCastException.
        /// </summary>
        public abstract Value add(Value number);
        public abstract Value subtract(Value number);
        public abstract Value multiply(Value number);
        public abstract Value divide(Value number);
        public abstract Value negate();
        public abstract Value and(Value number);
        public abstract Value or(Value number);
        public abstract Value xor(Value number);
        public abstract Value not();
        /// <summary>
        /// Both shifts move by exactly one bit; no shift count is taken.
        /// </summary>
        public abstract Value shiftLeft();
        public abstract Value shiftRight();

        /// <summary>
        /// These members are not virtual, so they only throw when called through an IntegerValue or
        /// derived reference.
        /// </summary>
        public Value power(Value number) { throw new WrongType(); }
        public Value root(Value number) { throw new WrongType(); }
        public Value convertDegreeToRadian() { throw new WrongType(); }
        public Value convertRadianToDegree() { throw new WrongType(); }
        public Value sin() { throw new WrongType(); }
        public Value cos() { throw new WrongType(); }
        public Value tan() { throw new WrongType(); }
        public Value asin() { throw new WrongType(); }
        public Value acos() { throw new WrongType(); }
        public Value atan() { throw new WrongType(); }
        public Value sinh() { throw new WrongType(); }
        public Value cosh() { throw new WrongType(); }
        public Value tanh() { throw new WrongType();  }
        public Value asinh() { throw new WrongType(); }
        public Value acosh() { throw new WrongType(); }
        public Value atanh() { throw new WrongType(); }
        public Value ln() { throw new WrongType(); }
        public Value exp() { throw new WrongType(); }
        public Value log() { throw new WrongType(); }
        public Value combination(Value number) { throw new WrongType(); }
        public Value permutation(Value number) { throw new WrongType(); }
        public Value factorial() { throw new WrongType(); }
        public Value oneDiv() { throw new WrongType(); }
        public Value abs() { throw new WrongType(); }
        public Value percent(Value number) { throw new WrongType(); }
        public Value convertToHMS() { throw new WrongType(); }
        public Value convertFromHMS() { throw new WrongType(); }
        public Value addHMS(Value number) { throw new WrongType(); }
        public Value addDays(Value numberOfDays, String dateFormat) { throw new WrongType(); }
        public Value deltaDays(Value date, String dateFormat) { throw new WrongType(); }

        /// <summary>
        /// In every implementation below, zero counts as positive.
        /// </summary>
        abstract public bool isPositive();

        /// <summary>
        /// getAsInteger widens the stored value to int; getAsDouble is exact for all three widths,
        /// since any 32-bit int fits the 53-bit mantissa of a double.
        /// </summary>
        abstract public int getAsInteger();
        abstract public double getAsDouble();
        public string getFix(int numberOfDigits, bool showThousandSeparator) { throw new WrongType(); }
        public string getScientific(int numberOfDigits) { throw new WrongType(); }
        public string getEngineering(int numberOfDigits) { throw new WrongType(); }
        /// <summary>
        /// toBase goes straight to Convert.ToString, which accepts only 2, 8, 10 and 16 and throws
        /// ArgumentException for any other base.
        /// </summary>
        abstract public string getInteger(int toBase, bool showThousandSeparator);

        
    }

    public class Int32Value : IntegerValue
    {
        /// <summary>
        /// Only the constructor assigns this field, so an instance never changes.
        /// </summary>
        private int _value;
        
        public Int32Value(int value)
        {
            _value = value;
        }

        public override Value add(Value number)
        {
            // Both operands must be the same width; a different Value type makes the cast throw
            // InvalidCastException.
            Int32Value int32Number = (Int32Value)number;
            // Arithmetic wraps on overflow in the default unchecked context, e.g. int.MaxValue + 1
            // gives int.MinValue.
            return new Int32Value(_value + int32Number._value);
        }

        public override Value subtract(Value number)
        {
            Int32Value int32Number = (Int32Value)number;
            return new Int32Value(_value - int32Number._value);
        }

        public override Value multiply(Value number)
        {
            Int32Value int32Number = (Int32Value)number;
            return new Int32Value(_value * int32Number._value);       
        }

        /// <summary>
        /// Apart from a zero divisor, int.MinValue divided by -1 also throws OverflowException,
        /// because 2147483648 has no int representation.
        /// </summary>
        public override Value divide(Value number)
        {
            Int32Value int32Number = (Int32Value)number;
            // Division truncates toward zero, e.g. -7 / 2 gives -3; a zero divisor throws
            // DivideByZeroException.
            return new Int32Value(_value / int32Number._value);
        }

        public override Value negate()
        {
            // Negating int.MinValue gives int.MinValue again.
            return new Int32Value(-1 * _value);
        }

        public override Value and(Value number)
        {
            Int32Value int32Number = (Int32Value)number;
            return new Int32Value(_value & int32Number._value);
        }

        public override Value or(Value number)
        {
            Int32Value int32Number = (Int32Value)number;
            return new Int32Value(_value | int32Number._value);
        }

        public override Value xor(Value number)
        {
            Int32Value int32Number = (Int32Value)number;
            return new Int32Value(_value ^ int32Number._value);
        }

        public override Value not()
        {
            return new Int32Value(~_value);
        }

        /// <summary>
        /// Bit 30 moves into the sign bit, so 0x40000000 becomes int.MinValue and the old top bit
        /// is lost.
        /// </summary>
        public override Value shiftLeft()
        {
            return new Int32Value(_value << 1);
        }

        public override Value shiftRight()
        {
            // Arithmetic shift: the sign bit is copied, so -2 gives -1.
            return new Int32Value(_value >> 1);
        }

        public override bool isPositive()
        {
            return _value >= 0;
        }

        public override int getAsInteger()
        {
            return _value;
        }

        public override double getAsDouble()
        {
            return _value;
        }

        /// <summary>
        /// In base 10 a minus sign is kept, while the other bases show the raw bits.
        /// </summary>
        public override string getInteger(int toBase, bool showThousandSeparator)
        {
            // Negative values in bases 2, 8 and 16 come out as two's complement, e.g. -1 in hex is
            // "FFFFFFFF".
            string returnString = Convert.ToString(_value, toBase).ToUpper();

            if (showThousandSeparator)
            {                
                // Every base other than binary is grouped in fours, e.g. 0x12345678 in hex becomes
                // 1234.5678; the separator is a full stop, not a comma.
                int groupCount = 4;

                // Binary digits are grouped in 8s, or 16s for negatives, whose output is always 32
                // digits long.
                if (2 == toBase) { groupCount = _value < 0 ? 16 : 8; }
                
                returnString = ValueUtility.insertSeparators(returnString, groupCount, ".");
            }

            return returnString;
        }
    }

    public class Int16Value : IntegerValue
    {
        /// <summary>
        /// Every operation computes in int and narrows through the int constructor, so this field
        /// always holds the low 16 bits of the result.
        /// </summary>
        private short _value;

        /// <summary>
        /// This overload takes a short unchanged; the operations below produce int results and so
        /// always use the int overload.
        /// </summary>
        public Int16Value(short value)
        {
            _value = value;
        }

        public Int16Value(int value)
        {
            // The narrowing cast keeps only the low 16 bits, which gives the wrap-around for every
            // operation below, e.g. 32767 + 1 becomes -32768.
            _value = (short)value;
        }

        public override Value add(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            // The short operands are widened to int, so the result passes through the int
            // constructor and is truncated there.
            return new Int16Value(_value + int16Number._value);
        }

        public override Value subtract(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            return new Int16Value(_value - int16Number._value);
        }

        /// <summary>
        /// e.g. 200 * 200 gives 40000 in int, which narrows to 40000 - 65536 = -25536.
        /// </summary>
        public override Value multiply(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            return new Int16Value(_value * int16Number._value);
        }

        /// <summary>
        /// For -32768 / -1 the int quotient is 32768, which the constructor narrows back to -32768,
        /// so no OverflowException is thrown here, unlike the 32-bit case; a zero divisor still
        /// throws DivideByZeroException.
        /// </summary>
        public override Value divide(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            return new Int16Value(_value / int16Number._value);
        }

        /// <summary>
        /// Negating -32768 gives 32768 in int, which narrows back to -32768.
        /// </summary>
        public override Value negate()
        {
            return new Int16Value(-1 * _value);
        }

        public override Value and(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            return new Int16Value(_value & int16Number._value);
        }

        public override Value or(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            return new Int16Value(_value | int16Number._value);
        }

        public override Value xor(Value number)
        {
            Int16Value int16Number = (Int16Value)number;
            return new Int16Value(_value ^ int16Number._value);
        }

        /// <summary>
        /// ~ promotes the short to int, and the result always fits 16 bits again, e.g. ~5 is -6.
        /// </summary>
        public override Value not()
        {
            return new Int16Value(~_value);
        }

        /// <summary>
        /// 0x4000 &lt;&lt; 1 is 32768 in int and becomes -32768 after narrowing.
        /// </summary>
        public override Value shiftLeft()
        {
            return new Int16Value(_value << 1);
        }

        /// <summary>
        /// The short is widened with its sign before the shift, so negatives stay negative, e.g. -2
        /// gives -1.
        /// </summary>
        public override Value shiftRight()
        {
            return new Int16Value(_value >> 1);
        }

        public override bool isPositive()
        {
            return _value >= 0;
        }

        public override int getAsInteger()
        {
            return _value;
        }

        public override double getAsDouble()
        {
            return _value;
        }

        /// <summary>
        /// Hex and octal negatives also use 16 bits, e.g. -2 gives FFFE and 177776; every base,
        /// binary included, is grouped in fours.
        /// </summary>
        public override string getInteger(int toBase, bool showThousandSeparator)
        {
            // Convert.ToString(short, base) gives 16-digit two's complement for negatives in base
            // 2, e.g. -1 is sixteen 1s.
            string returnString = Convert.ToString(_value, toBase).ToUpper();

            if (showThousandSeparator)
            {            
                returnString = ValueUtility.insertSeparators(returnString, 4, ".");
            }

            return returnString;
        }
    }

    public class Int8Value : IntegerValue
    {
        /// <summary>
        /// As in Int16Value, operations compute in int and the int constructor keeps only the low 8
        /// bits.
        /// </summary>
        private sbyte _value;
        
        public Int8Value(sbyte value)
        {
            _value = value;
        }

        public Int8Value(int value)
        {
            // Keeps only the low 8 bits, e.g. 127 + 1 becomes -128.
            _value = (sbyte)value;
        }

        public override Value add(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            return new Int8Value(_value + int8Number._value);
        }

        public override Value subtract(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            return new Int8Value(_value - int8Number._value);
        }

        public override Value multiply(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            // e.g. 127 * 2 gives 254, which narrows to 254 - 256 = -2.
            return new Int8Value(_value * int8Number._value);
        }

        public override Value divide(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            // -128 / -1 gives 128 in int, which narrows back to -128; a zero divisor throws
            // DivideByZeroException.
            return new Int8Value(_value / int8Number._value);
        }

        /// <summary>
        /// -128 negates to 128, which narrows back to -128.
        /// </summary>
        public override Value negate()
        {
            return new Int8Value(-1 * _value);
        }

        public override bool isPositive()
        {
            return _value >= 0;
        }

        public override Value and(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            return new Int8Value(_value & int8Number._value);
        }

        public override Value or(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            return new Int8Value(_value | int8Number._value);
        }

        public override Value xor(Value number)
        {
            Int8Value int8Number = (Int8Value)number;
            return new Int8Value(_value ^ int8Number._value);
        }

        public override Value not()
        {
            return new Int8Value(~_value);
        }

        public override Value shiftLeft()
        {
            // 64 << 1 is 128, which narrows to -128.
            return new Int8Value(_value << 1);
        }

        public override Value shiftRight()
        {
            return new Int8Value(_value >> 1);
        }

        public override int getAsInteger()
        {
            return _value;
        }

        public override double getAsDouble()
        {
            return _value;
        }

        /// <summary>
        /// The byte cast matters: Convert.ToString has no sbyte overload that takes a base, so
        /// without the cast the sbyte would be widened to a larger signed type and a negative value
        /// would print more than 8 bits.
        /// </summary>
        public override string getInteger(int toBase, bool showThousandSeparator)
        {
            // The value's 8 bits are converted as a byte, so negatives come out as the 8-bit two's
            // complement, e.g. -1 gives "FF", "377" and "11111111".
            string returnString = Convert.ToString((byte)_value, toBase).ToUpper();

            if (showThousandSeparator)
            {
                // Eight binary digits split into two groups of four, e.g. -1 gives 1111.1111.
                returnString = ValueUtility.insertSeparators(returnString, 4, ".");
            }

            return returnString;
        }
    }
}
