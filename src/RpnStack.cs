/*
 * Keeps the values of a reverse-Polish calculator in a list whose end is the top, and applies
 * arithmetic, trigonometric, logical, date, time and statistics operations to them. Operations
 * that consume values first check that there are enough of them, or throw
 * TooFewArgumentsException. Most operations then snapshot the list into _undoStack, pop their
 * operands top first and push the result built by the Value methods. undo copies that single
 * snapshot back. load and store persist the list through Settings, and the convertTo methods
 * retype every element for an integer precision or back to double.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace YaRPNCalc
{
	public class RpnStack
	{
		/// <summary>
		/// Index 0 is the bottom and the last element is the top; push, pop and peek all work at
		/// the end of the list.
		/// </summary>
		ArrayList _stack = new ArrayList();
		/// <summary>
		/// Copy of _stack taken by saveStack before the latest change; each save replaces it, so it
		/// holds one level only.
		/// </summary>
		ArrayList _undoStack = new ArrayList();
		public RpnStack()
		{
		}

		/// <summary>
		/// Snapshots and then pushes; the private push does not snapshot, so an operation saves
		/// once and then uses push and pop freely.
		/// </summary>
		public void pushValue(Value number)
		{
			saveStack();
			push(number);
		}
		/// <summary>
		/// The snapshot is taken before pop, so on an empty stack the exception comes after an
		/// unchanged snapshot has been saved.
		/// </summary>
		public void dropValue()
		{
			saveStack();
			pop();
		}
		/// <summary>
		/// Returns the top value without removing it; on an empty stack it throws
		/// TooFewArgumentsException.
		/// </summary>
		public Value getTop()
		{
			return peek();
		}

		private Value pop()
		{
			if(Count > 0)
			{
				Value number = (Value)_stack[_stack.Count-1];
				_stack.RemoveAt(_stack.Count-1);
				return number;
			}
			else
				throw new TooFewArgumentsException();
		}
		private void push(Value number)
		{
			_stack.Add(number);
		}
		private Value peek()
		{
			if(Count > 0)
			{
				Value number = (Value)_stack[_stack.Count-1];
				return number;
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// The snapshot is taken first, so undo brings the cleared values back.
		/// </summary>
		public void clear()
		{
			saveStack();
			_stack.Clear();
		}
		/// <summary>
		/// Pops the top a and then b, and pushes a before b so that b ends on top; for example [1,
		/// 2] becomes [2, 1].
		/// </summary>
		public void swap()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(a);
				push(b);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Moves the bottom value to the top; for example [1, 2, 3] with 3 on top becomes [2, 3,
		/// 1].
		/// </summary>
		public void rotate()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = (Value)_stack[0];
				_stack.RemoveAt(0);
				push(a);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Pushes the top value a second time, so the same Value sits in both top positions.
		/// </summary>
		public void duplicate()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = peek();
				push(a);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Returns up to count values, top first, without changing the stack; for example, [1, 2,
		/// 3] with count 2 gives [3, 2], and a stack of one value gives an array of length 1.
		/// </summary>
		public Value[] getTop(int count)
		{
			int copyCount = Math.Min(count, _stack.Count);
			Value[] copy = new Value[copyCount];
			for(int i = 0; i < _stack.Count && i < copyCount; i++)
			{
				copy[i] = (Value)_stack[_stack.Count-i-1];
			}
			return copy;
		}
		private int Count
		{
			get
			{
				return _stack.Count;
			}
		}

		/// <summary>
		/// Copies the snapshot back without clearing it and without saving the current state, so a
		/// second undo gives the same state again and cannot step further back.
		/// </summary>
		public void undo()
		{
			copyStack(_undoStack, _stack);
		}
		public void clearUndoStack()
		{
			_undoStack.Clear();
		}
		/// <summary>
		/// Must run before an operation's first pop, or the snapshot would miss the operands.
		/// </summary>
		private void saveStack()
		{
			copyStack(_stack, _undoStack);
		}
		/// <summary>
		/// Clears the target and appends the source in order, bottom first, so the target ends up
		/// with the same order and top.
		/// </summary>
		private static void copyStack(ArrayList sourceStack, ArrayList targetStack)
		{
			targetStack.Clear();
			foreach(Value value in sourceStack)
			{
				targetStack.Add(value);
			}
		}

		public void load(Settings settings)
		{
			string stackString = settings.getSettingAsString("Stack");
			if(stackString.Length > 0)
			{
				string[] valueStrings = stackString.Split(':');
				foreach(string valueString in valueStrings)
					_stack.Add(new DoubleValue(Convert.ToDouble(valueString, CultureInfo.InvariantCulture.NumberFormat)));
			}
		}
		/// <summary>
		/// Writes bottom to top, joined by ':', in round-trip format so load parses back the same
		/// doubles; for example [1.5, -2] becomes "1.5:-2", and an empty stack stores "".
		/// </summary>
		public void store(Settings settings)
		{
			StringBuilder stackString = new StringBuilder();
			for(int i = 0, count = _stack.Count; i < count; i++)
			{
				Value value = (Value)_stack[i];
				stackString.Append(value.getAsDouble().ToString("r", CultureInfo.InvariantCulture.NumberFormat));
				if(i < count-1) stackString.Append(':');
			}
			settings.setSetting("Stack", stackString);
		}

		/// <summary>
		/// Every value is checked before any is converted, so an OverflowException leaves the stack
		/// as it was; after converting, the snapshot is dropped instead of being retyped.
		/// </summary>
		public void convertToInt32()
		{
			checkStackWithinInt32Limits(_stack);
			convertStackToInt32(_stack);

			clearUndoStack();
		}
		/// <summary>
		/// Compares the double form, so 3000000000 throws while 2147483647 passes.
		/// </summary>
		public static void checkStackWithinInt32Limits(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				if(value.getAsDouble() > Int32.MaxValue || value.getAsDouble() < Int32.MinValue)
					throw new OverflowException();
			}
		}
		/// <summary>
		/// Replaces each element in place with an Int32Value built from getAsInteger.
		/// </summary>
		public static void convertStackToInt32(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				stack[i] = new Int32Value(value.getAsInteger());
			}
		}

		/// <summary>
		/// Same check-then-convert order as convertToInt32, using the range -32768 to 32767.
		/// </summary>
		public void convertToInt16()
		{
			checkStackWithinInt16Limits(_stack);
			convertStackToInt16(_stack);

			clearUndoStack();
		}
		/// <summary>
		/// Compares the integer form, so 40000 throws while -32768 passes.
		/// </summary>
		public static void checkStackWithinInt16Limits(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				if(value.getAsInteger() > Int16.MaxValue || value.getAsInteger() < Int16.MinValue)
					throw new OverflowException();
			}
		}
		public static void convertStackToInt16(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				stack[i] = new Int16Value(value.getAsInteger());
			}
		}

		/// <summary>
		/// Same check-then-convert order, using the signed byte range -128 to 127.
		/// </summary>
		public void convertToInt8()
		{
			checkStackWithinInt8Limits(_stack);
			convertStackToInt8(_stack);

			clearUndoStack();
		}
		/// <summary>
		/// Compares the integer form against SByte limits; for example 200 throws.
		/// </summary>
		public static void checkStackWithinInt8Limits(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				if(value.getAsInteger() > SByte.MaxValue || value.getAsInteger() < SByte.MinValue)
					throw new OverflowException();
			}
		}
		public static void convertStackToInt8(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				stack[i] = new Int8Value(value.getAsInteger());
			}
		}

		/// <summary>
		/// Converts the snapshot as well, so an undo after the switch still restores doubles; there
		/// is no range check on this path.
		/// </summary>
		public void convertToDouble()
		{
			convertStackToDouble(_stack);
			convertStackToDouble(_undoStack);
		}
		/// <summary>
		/// Each new DoubleValue is built from getAsInteger of the old value.
		/// </summary>
		public static void convertStackToDouble(ArrayList stack)
		{
			for(int i = 0, count = stack.Count; i < count; i++)
			{
				Value value = (Value)stack[i];
				stack[i] = new DoubleValue(value.getAsInteger());
			}
		}

		/// <summary>
		/// The top value is the right operand: a is popped first, and b.add(a) is pushed.
		/// </summary>
		public void add()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.add(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// For the stack [7, 2] with 2 on top, a = 2 and b = 7, and 7.subtract(2) leaves 5.
		/// </summary>
		public void subtract()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.subtract(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void mulitply()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.multiply(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// For the stack [7, 2], the result is 7.divide(2), so the value below is the dividend.
		/// </summary>
		public void divide()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.divide(a));
			}
			else
				throw new TooFewArgumentsException();
		}

		public void negate()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.negate());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void oneDivX()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.oneDiv());
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// Calls percent on the second value with the top value as its argument.
		/// </summary>
		public void percent()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.percent(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Relative change from the second value a to the top value b, as (b - a) / a * 100; for
		/// example 50 then 60 gives 10 / 50 * 100 = 20.
		/// </summary>
		public void deltapercent()
		{
			if(Count >= 2)
			{
				saveStack();
				Value b = pop();
				Value a = pop();
				Value d = b.subtract(a);
				Value result = d.divide(a);
				DoubleValue hundred = new DoubleValue(100);
				push(result.multiply(hundred));
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// Multiplies the value by itself through Value.multiply.
		/// </summary>
		public void square()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.multiply(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Uses the same root call as root(), with a fixed argument of 2.
		/// </summary>
		public void squareRoot()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.root(new DoubleValue(2)));
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// The second value is the base and the top value the exponent: for [2, 3] the result is
		/// 2.power(3).
		/// </summary>
		public void power()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.power(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Calls root on the second value with the top value as its argument; for [27, 3] that is
		/// 27.root(3).
		/// </summary>
		public void root()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.root(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void ln()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.ln());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void exp()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.exp());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void log()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.log());
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Raises 10 to the popped value; twopow does the same with 2.
		/// </summary>
		public void tenpow()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				DoubleValue ten = new DoubleValue(10);
				push(ten.power(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void twopow()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				DoubleValue two = new DoubleValue(2);
				push(two.power(a));
			}
			else
				throw new TooFewArgumentsException();
		}

		public void abs()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.abs());
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// In DEG the value is converted to radians before sin. For any other mode value the
		/// argument is popped and nothing is pushed. cos and tan follow the same pattern.
		/// </summary>
		public void sin(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				switch(angleMode)
				{
					case AngleMode.RAD:
						push(a.sin());
						break;
					case AngleMode.DEG:
						push(a.convertDegreeToRadian().sin());
						break;
				}
			}
			else
				throw new TooFewArgumentsException();
		}
		public void cos(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				switch(angleMode)
				{
					case AngleMode.RAD:
						push(a.cos());
						break;
					case AngleMode.DEG:
						push(a.convertDegreeToRadian().cos());
						break;
				}
			}
			else
				throw new TooFewArgumentsException();
		}
		public void tan(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				switch(angleMode)
				{
					case AngleMode.RAD:
						push(a.tan());
						break;
					case AngleMode.DEG:
						push(a.convertDegreeToRadian().tan());
						break;
				}
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// The inverse functions convert the radian result to degrees afterwards, the reverse order
		/// of sin.
		/// </summary>
		public void asin(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				switch(angleMode)
				{
					case AngleMode.RAD:
						push(a.asin());
						break;
					case AngleMode.DEG:
						push(a.asin().convertRadianToDegree());
						break;
				}
			}
			else
				throw new TooFewArgumentsException();
		}
		public void acos(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				switch(angleMode)
				{
					case AngleMode.RAD:
						push(a.acos());
						break;
					case AngleMode.DEG:
						push(a.acos().convertRadianToDegree());
						break;
				}
			}
			else
				throw new TooFewArgumentsException();
		}
		public void atan(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				switch(angleMode)
				{
					case AngleMode.RAD:
						push(a.atan());
						break;
					case AngleMode.DEG:
						push(a.atan().convertRadianToDegree());
						break;
				}
			}
			else
				throw new TooFewArgumentsException();
		}

		public void sinh(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.sinh());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void cosh(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.cosh());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void tanh(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.tanh());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void asinh(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.asinh());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void acosh(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.acosh());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void atanh(AngleMode angleMode)
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.atanh());
			}
			else
				throw new TooFewArgumentsException();
		}
	
		/// <summary>
		/// The value is popped before the check, so after InvalidArgumentException it is off the
		/// stack while the snapshot above still holds it.
		/// </summary>
		public void factorial()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				// A negative value is an argument the factorial cannot take.
				if(a.isPositive())
				{
					push(a.factorial());
				}
				else
					throw new InvalidArgumentException();
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// The top value is k and the one below is n; for [5, 2] the call is 5.combination(2).
		/// permutation uses the same order.
		/// </summary>
		public void combination()
		{
			if(Count >= 2)
			{
				saveStack();
				Value k = pop();
				Value n = pop();
				push(n.combination(k));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void permutation()
		{
			if(Count >= 2)
			{
				saveStack();
				Value k = pop();
				Value n = pop();
				push(n.permutation(k));
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// Takes the radius from the top and the angle from below it, then leaves y below x, with x
		/// on top; for example angle 60 degrees with r 2 gives x about 1 and y about 1.732.
		/// </summary>
		public void polarToRectangular(AngleMode angleMode)
		{
			if(Count >= 2)
			{
				saveStack();
				Value r = pop();
				Value phi = pop();
				double cosPhi = 0;
				double sinPhi = 0;
				switch(angleMode)
				{
					case AngleMode.RAD:
						cosPhi = phi.cos().getAsDouble();
						sinPhi = phi.sin().getAsDouble();
						break;
					case AngleMode.DEG:
                        cosPhi = phi.convertDegreeToRadian().cos().getAsDouble();
						sinPhi = phi.convertDegreeToRadian().sin().getAsDouble();
						break;
				}
				Value x = new DoubleValue(r.getAsDouble() * cosPhi);
				Value y = new DoubleValue(r.getAsDouble() * sinPhi);
				push(y);
				push(x);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Mirror of polarToRectangular: expects y below x and leaves phi below r, with r on top;
		/// for example y 4 and x 3 give r 5 and phi about 53.13 degrees.
		/// </summary>
		public void rectangularToPolar(AngleMode angleMode)
		{
			if(Count >= 2)
			{
				//y,x->r,phi
				saveStack();
				Value x = pop();
				Value y = pop();
				Value radiusSquare = new DoubleValue(x.getAsDouble() * x.getAsDouble() + y.getAsDouble() * y.getAsDouble());
				// The angle is taken from both coordinates, so it keeps the quadrant. For example,
				// (-1, -1) gives -135 degrees.
				Value angle = new DoubleValue(Math.Atan2(y.getAsDouble(), x.getAsDouble()));
				Value r = radiusSquare.root(new DoubleValue(2));
				Value phi = null;
				switch(angleMode)
				{
					case AngleMode.RAD:
						phi = angle;
						break;
					case AngleMode.DEG:
						phi = angle.convertRadianToDegree();
						break;
				}
				push(phi);
				push(r);
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// Packs the time as H.MMSSmmm: 14:05:30.250 gives 14 + 0.05 + 0.0030 + 0.0000250 =
		/// 14.053025.
		/// </summary>
		public void pushCurrentTime()
		{
			saveStack();
			DateTime dt = DateTime.Now;
			double hoursMinutesSeconds = dt.Hour + dt.Minute/100.0 + dt.Second/10000.0 + dt.Millisecond/10000000.0;
			push(new DoubleValue(hoursMinutesSeconds));
		}
		/// <summary>
		/// How the date becomes a number is decided by the DoubleValue constructor and dateFormat.
		/// </summary>
		public void pushCurrentDate(string dateFormat)
		{
			saveStack();
			DateTime dt = DateTime.Now;
			push(new DoubleValue(dt,dateFormat));
		}
		public void convertToHMS()
		{
			if(Count >= 1)
			{
				saveStack();
				Value hms = pop();
				push(hms.convertToHMS());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void convertFromHMS()
		{
			if(Count >= 1)
			{
				saveStack();
				Value hms = pop();
				push(hms.convertFromHMS());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void addHMS()
		{
			if(Count >= 2)
			{
				saveStack();
				Value hms2 = pop();
				Value hms1 = pop();
				Value sum = hms1.addHMS(hms2);
				push(sum);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// saveStack runs first; negate saves again but on the unchanged stack, so undo still
		/// restores both original operands. The top value is then negated and added with addHMS.
		/// </summary>
		public void subtractHMS()
		{
			if(Count >= 2)
			{
				saveStack();
				negate();
				Value hms2 = pop();
				Value hms1 = pop();
				Value sum = hms1.addHMS(hms2);
				push(sum);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// The top value is the day count and the value below it is the date it is added to.
		/// </summary>
		public void addDate(string dateFormat)
		{
			if(Count >= 2)
			{
				saveStack();
				Value number = pop();
				Value date = pop();
				Value sum = date.addDays(number, dateFormat);
				push(sum);
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Calls deltaDays on the lower date with the top date as its argument.
		/// </summary>
		public void deltaDate(string dateFormat)
		{
			if(Count >= 2)
			{
				saveStack();
				Value date1 = pop();
				Value date2 = pop();
				Value days = date2.deltaDays(date1, dateFormat);
				push(days);
			}
			else
				throw new TooFewArgumentsException();
		}
		
		/// <summary>
		/// The top value is the right operand, b.and(a); or and xor use the same order.
		/// </summary>
		public void and()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.and(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void or()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.or(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void xor()
		{
			if(Count >= 2)
			{
				saveStack();
				Value a = pop();
				Value b = pop();
				push(b.xor(a));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void not()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.not());
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Works on the top value alone, with the shift width decided by Value.shiftLeft.
		/// </summary>
		public void shiftLeft()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.shiftLeft());
			}
			else
				throw new TooFewArgumentsException();
		}
		public void shiftRight()
		{
			if(Count >= 1)
			{
				saveStack();
				Value a = pop();
				push(a.shiftRight());
			}
			else
				throw new TooFewArgumentsException();
		}


		/// <summary>
		/// Replaces the whole stack with its total, since calculateSum pops every value; for
		/// example [1, 2, 3] becomes [6].
		/// </summary>
		public void sum()
		{
			if(Count >= 1)
			{
				saveStack();
				push(new DoubleValue(calculateSum()));
			}
			else
				throw new TooFewArgumentsException();
		}
		public void mean()
		{
			if(Count >= 1)
			{
				saveStack();
				push(new DoubleValue(calculateMean()));
			}
			else
				throw new TooFewArgumentsException();
		}
		/// <summary>
		/// Count is read before calculateSum empties the stack; for example [1, 2, 3, 6] gives 12 /
		/// 4 = 3.
		/// </summary>
		private double calculateMean()
		{
			int count = Count;
			double sum = calculateSum();
			return sum / count;
		}
		/// <summary>
		/// Pops every value off the stack and adds their double forms.
		/// </summary>
		private double calculateSum()
		{
			int count = Count;
			double sum = 0;
			for(int i = 0; i < count; i++)
			{
				Value number = pop();
				sum += number.getAsDouble();
			}
			return sum;
		}
		/// <summary>
		/// Pops all values as doubles and sorts them. An odd count takes the middle one; an even
		/// count averages the two middle ones. For example [5, 1, 3, 2] sorts to [1, 2, 3, 5] and
		/// gives (2 + 3) / 2 = 2.5. The stack ends up holding only the median.
		/// </summary>
		public void median()
		{
			if(Count >= 1)
			{
				saveStack();
				int count = Count;
				ArrayList numbers = new ArrayList(Count);
				for(int i = 0; i < count; i++)
				{
					Value number = pop();
					numbers.Add(number.getAsDouble());
				}
				numbers.Sort();
				if(1 == count % 2)
					push(new DoubleValue((double)numbers[count/2]));
				else
				{
					double n1 = (double)numbers[(count/2)-1];
					double n2 = (double)numbers[count/2];
					push(new DoubleValue((n1+n2)/2));
				}
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// Sample variance with divisor n - 1, so at least two values are needed. The values are
		/// copied first because calculateMean empties the stack. For example [2, 4, 6] has mean 4
		/// and squared deviations 4 + 0 + 4 = 8, giving 8 / 2 = 4.
		/// </summary>
		public void variance()
		{
			if(Count >= 2)
			{
				saveStack();
				int count = Count;
				ArrayList numbers = new ArrayList(Count);
				numbers.AddRange(_stack);
				double mean = calculateMean();
				double diffSquare = 0;
				foreach(Value number in numbers)
				{
					diffSquare += Math.Pow(number.getAsDouble()-mean, 2);
				}
				push(new DoubleValue(diffSquare / (count - 1)));
			}
			else
				throw new TooFewArgumentsException();
		}

		/// <summary>
		/// Brings the top value to a common form through the old conversion's normalize, then
		/// converts it with the new conversion.
		/// </summary>
		public void convert(Conversion oldConversion, Conversion newConversion)
		{
			if(Count > 0)
			{
				saveStack();
				Value value = pop();
				double oldValue = oldConversion.normalize(value.getAsDouble());
				Value newValue = new DoubleValue(newConversion.convert(oldValue));
				push(newValue);
			}
			else
				throw new TooFewArgumentsException();
		}
	}
}
