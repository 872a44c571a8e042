/*
 * Registers calculator operations by name in one table and dispatches calls to them against a
 * single RpnStack. The constructor stores the stack first, then initialize binds stack methods
 * into Function wrappers, so the stack reference must exist before registration. executeFunction
 * looks a name up and, by the wrapper's concrete type, calls execute with nothing, the current
 * angle mode, the current date format or the stack. The angle mode and date format are shared
 * state read at call time, so changing them affects only later calls. The quickconst and quickconv
 * names start as no-op placeholders and are replaced in place by setQuickConstant and
 * setQuickConversion.
 */
using System;
using System.Text;
using System.Collections;

namespace YaRPNCalc
{
    public class MathLibrary
    {
        /// <summary>
        /// The one stack that the registered delegates are bound to and that constant and
        /// conversion functions receive on execute.
        /// </summary>
        private RpnStack _stack;
        /// <summary>
        /// Passed to the angle-mode functions at call time; starts as DEG and cycles through
        /// switchToNextAngleMode or is set directly.
        /// </summary>
        private AngleMode _currentAngleMode = AngleMode.DEG;
        /// <summary>
        /// Format string handed to the date functions at call time; starts as "dmy" and changes
        /// only through the DateFormat setter.
        /// </summary>
        private string _currentDateFormat = "dmy";
        /// <summary>
        /// Maps each function name to its Function object; a later addFunction with the same name
        /// replaces the entry, which is how the quick slots are rebound.
        /// </summary>
        private Hashtable _functions = new Hashtable();

        public MathLibrary( RpnStack stack, ConstantsLibrary constantsLibrary )
        {
            // Assigned before initialize because every delegate built there captures _stack;
            // creating those delegates from a null reference would fail.
            _stack = stack;
            initialize( constantsLibrary );
        }

        /// <summary>
        /// Registers the fixed operation set, then adds the pi and e shortcuts only when the
        /// constants library returns them, so constpi or conste may be absent and functionExists is
        /// the way to check.
        /// </summary>
        private void initialize( ConstantsLibrary constantsLibrary )
        {
            // Each delegate is bound to _stack now; the first argument is the key callers pass to
            // executeFunction, the second is only the display symbol.
            addFunction( new FunctionWithNoParameters( "add", "+", new FunctionWithNoParameters.PerformFunction( _stack.add ) ) );
            addFunction( new FunctionWithNoParameters( "subtract", "–", new FunctionWithNoParameters.PerformFunction( _stack.subtract ) ) );
            addFunction( new FunctionWithNoParameters( "multiply", "×", new FunctionWithNoParameters.PerformFunction( _stack.mulitply ) ) );
            addFunction( new FunctionWithNoParameters( "divide", "÷", new FunctionWithNoParameters.PerformFunction( _stack.divide ) ) );
            addFunction( new FunctionWithNoParameters( "squareroot", "√x", new FunctionWithNoParameters.PerformFunction( _stack.squareRoot ) ) );
            addFunction( new FunctionWithNoParameters( "root", "x√y", new FunctionWithNoParameters.PerformFunction( _stack.root ) ) );
            addFunction( new FunctionWithNoParameters( "square", "x^2", new FunctionWithNoParameters.PerformFunction( _stack.square ) ) );
            addFunction( new FunctionWithNoParameters( "ypowerx", "y^x", new FunctionWithNoParameters.PerformFunction( _stack.power ) ) );
            addFunction( new FunctionWithNoParameters( "exp", "e^x", new FunctionWithNoParameters.PerformFunction( _stack.exp ) ) );
            addFunction( new FunctionWithNoParameters( "ln", "ln", new FunctionWithNoParameters.PerformFunction( _stack.ln ) ) );
            addFunction( new FunctionWithNoParameters( "tenpowerx", "10^x", new FunctionWithNoParameters.PerformFunction( _stack.tenpow ) ) );
            addFunction( new FunctionWithNoParameters( "twopowerx", "2^x", new FunctionWithNoParameters.PerformFunction( _stack.twopow ) ) );
            addFunction( new FunctionWithNoParameters( "log", "log", new FunctionWithNoParameters.PerformFunction( _stack.log ) ) );
            addFunction( new FunctionWithNoParameters( "onedivx", "1/x", new FunctionWithNoParameters.PerformFunction( _stack.oneDivX ) ) );
            addFunction( new FunctionWithNoParameters( "percent", "%", new FunctionWithNoParameters.PerformFunction( _stack.percent ) ) );
            addFunction( new FunctionWithNoParameters( "deltapercent", "Δ%", new FunctionWithNoParameters.PerformFunction( _stack.deltapercent ) ) );
            addFunction( new FunctionWithNoParameters( "factorial", "x!", new FunctionWithNoParameters.PerformFunction( _stack.factorial ) ) );
            addFunction( new FunctionWithNoParameters( "abs", "|x|", new FunctionWithNoParameters.PerformFunction( _stack.abs ) ) );
            addFunction( new FunctionWithNoParameters( "convertToHMS", "»HMS", new FunctionWithNoParameters.PerformFunction( _stack.convertToHMS ) ) );
            addFunction( new FunctionWithNoParameters( "convertFromHMS", "HMS»", new FunctionWithNoParameters.PerformFunction( _stack.convertFromHMS ) ) );
            addFunction( new FunctionWithNoParameters( "addHMS", "+ HMS", new FunctionWithNoParameters.PerformFunction( _stack.addHMS ) ) );
            addFunction( new FunctionWithNoParameters( "subtractHMS", "– HMS", new FunctionWithNoParameters.PerformFunction( _stack.subtractHMS ) ) );
            addFunction( new FunctionWithNoParameters( "currentTime", "now", new FunctionWithNoParameters.PerformFunction( _stack.pushCurrentTime ) ) );
            // Date operations need the current date format, so they use the date-format wrapper
            // rather than the parameterless one.
            addFunction( new FunctionWithDateFormatParameter( "currentDate", "today", new FunctionWithDateFormatParameter.PerformFunction( _stack.pushCurrentDate ) ) );
            addFunction( new FunctionWithDateFormatParameter( "addDays", "+ days", new FunctionWithDateFormatParameter.PerformFunction( _stack.addDate ) ) );
            addFunction( new FunctionWithDateFormatParameter( "deltaDays", "Δ days", new FunctionWithDateFormatParameter.PerformFunction( _stack.deltaDate ) ) );
            addFunction( new FunctionWithNoParameters( "perm", "perm", new FunctionWithNoParameters.PerformFunction( _stack.permutation ) ) );
            addFunction( new FunctionWithNoParameters( "comb", "comb", new FunctionWithNoParameters.PerformFunction( _stack.combination ) ) );
            // These receive the current angle mode at call time, so switching mode changes the
            // results of later calls without re-registering anything.
            addFunction( new FunctionWithAngleModeParameter( "sin", "sin", new FunctionWithAngleModeParameter.PerformFunction( _stack.sin ) ) );
            addFunction( new FunctionWithAngleModeParameter( "cos", "cos", new FunctionWithAngleModeParameter.PerformFunction( _stack.cos ) ) );
            addFunction( new FunctionWithAngleModeParameter( "tan", "tan", new FunctionWithAngleModeParameter.PerformFunction( _stack.tan ) ) );
            addFunction( new FunctionWithAngleModeParameter( "asin", "asin", new FunctionWithAngleModeParameter.PerformFunction( _stack.asin ) ) );
            addFunction( new FunctionWithAngleModeParameter( "acos", "acos", new FunctionWithAngleModeParameter.PerformFunction( _stack.acos ) ) );
            addFunction( new FunctionWithAngleModeParameter( "atan", "atan", new FunctionWithAngleModeParameter.PerformFunction( _stack.atan ) ) );
            addFunction( new FunctionWithAngleModeParameter( "sinh", "sinh", new FunctionWithAngleModeParameter.PerformFunction( _stack.sinh ) ) );
            addFunction( new FunctionWithAngleModeParameter( "cosh", "cosh", new FunctionWithAngleModeParameter.PerformFunction( _stack.cosh ) ) );
            addFunction( new FunctionWithAngleModeParameter( "tanh", "tanh", new FunctionWithAngleModeParameter.PerformFunction( _stack.tanh ) ) );
            addFunction( new FunctionWithAngleModeParameter( "asinh", "asinh", new FunctionWithAngleModeParameter.PerformFunction( _stack.asinh ) ) );
            addFunction( new FunctionWithAngleModeParameter( "acosh", "acosh", new FunctionWithAngleModeParameter.PerformFunction( _stack.acosh ) ) );
            addFunction( new FunctionWithAngleModeParameter( "atanh", "atanh", new FunctionWithAngleModeParameter.PerformFunction( _stack.atanh ) ) );
            addFunction( new FunctionWithAngleModeParameter( "polartorect", "r,φ» x,y", new FunctionWithAngleModeParameter.PerformFunction( _stack.polarToRectangular ) ) );
            addFunction( new FunctionWithAngleModeParameter( "recttopolar", "x,y» r,φ", new FunctionWithAngleModeParameter.PerformFunction( _stack.rectangularToPolar ) ) );
            addFunction( new FunctionWithNoParameters( "mean", "mean", new FunctionWithNoParameters.PerformFunction( _stack.mean ) ) );
            addFunction( new FunctionWithNoParameters( "median", "median", new FunctionWithNoParameters.PerformFunction( _stack.median ) ) );
            addFunction( new FunctionWithNoParameters( "variance", "vari- ance", new FunctionWithNoParameters.PerformFunction( _stack.variance ) ) );
            addFunction( new FunctionWithNoParameters( "sum", "sum", new FunctionWithNoParameters.PerformFunction( _stack.sum ) ) );
            addFunction( new FunctionWithNoParameters( "and", "And", new FunctionWithNoParameters.PerformFunction( _stack.and ) ) );
            addFunction( new FunctionWithNoParameters( "or", "Or", new FunctionWithNoParameters.PerformFunction( _stack.or ) ) );
            addFunction( new FunctionWithNoParameters( "xor", "Xor", new FunctionWithNoParameters.PerformFunction( _stack.xor ) ) );
            addFunction( new FunctionWithNoParameters( "not", "Not", new FunctionWithNoParameters.PerformFunction( _stack.not ) ) );
            addFunction( new FunctionWithNoParameters( "lshift", "<<", new FunctionWithNoParameters.PerformFunction( _stack.shiftLeft ) ) );
            addFunction( new FunctionWithNoParameters( "rshift", ">>", new FunctionWithNoParameters.PerformFunction( _stack.shiftRight ) ) );
            // Placeholders reserve the quick slot names so functionExists and getSymbol answer for
            // them before any binding; executeFunction has no branch for FunctionEmpty, so running
            // them does nothing.
            addFunction( new FunctionEmpty( "quickconst", "quick const" ));
            addFunction( new FunctionEmpty( "quickconv", "quick conv" ) );

            // Each constant shortcut is registered only on a non-null lookup, so a name the
            // library lacks leaves that shortcut out of the table.
            Constant pi = constantsLibrary.getConstantByName( "pi" );
            if( null != pi )
            {
                addFunction( new FunctionPushConstant( "constpi", pi ) );
            }

            Constant euler = constantsLibrary.getConstantByName( "Euler" );
            if( null != euler )
            {
                addFunction( new FunctionPushConstant( "conste", euler ) );
            }
        }

        public void setQuickConstant( Constant constant ) // Binds a constant to the quickconst function
        {
            // Uses the placeholder's name, so this replaces whatever quickconst held, including an
            // earlier binding; the symbol becomes the constant's Abbreviation.
            addFunction( new FunctionPushConstant( "quickconst", constant ) );
        }

        public void setQuickConversion( Conversion oldConversion, Conversion newConversion ) // Binds a conversion to the quickconv function
        {
            // Compute the symbol
            StringBuilder stringBuilder = new StringBuilder();
            // Words of each conversion name are joined without spaces around the "» " separator;
            // for names "a b" and "c d" the symbol is "ab» cd".
            foreach( string typeAndUnit in oldConversion.getName().Split( ' ' ) )
                stringBuilder.Append( typeAndUnit );
            stringBuilder.Append( "» " );
            foreach( string typeAndUnit in newConversion.getName().Split( ' ' ) )
                stringBuilder.Append( typeAndUnit );

            // Overwrites the quickconv entry, so only the latest conversion pair is kept.
            addFunction( new FunctionConvert( "quickconv", stringBuilder.ToString(), oldConversion, newConversion ) );
        }

        private void addFunction( Function function )
        {
            // Indexer assignment adds or overwrites; Hashtable.Add would throw on a duplicate
            // name, and rebinding the quick slots depends on overwriting.
            _functions[function.Name] = function;
        }

        public bool functionExists( string functionName )
        {
            // Exact-key lookup with the Hashtable's default comparison, so names are
            // case-sensitive.
            return _functions.Contains( functionName );
        }

        public void executeFunction( string functionName )
        {
            // The null check comes first because Hashtable.Contains throws on a null key; unknown
            // names are ignored without error.
            if (functionName != null && _functions.Contains( functionName ) )
            {
                Function function = (Function)_functions[functionName];

                // execute is not virtual and each subclass has a different signature, so dispatch
                // tests the concrete type; branch order doesn't matter because each of these
                // classes derives directly from Function.
                if( function is FunctionWithNoParameters )
                {
                    FunctionWithNoParameters functionWithNoParameters = (FunctionWithNoParameters)function;
                    functionWithNoParameters.execute();
                }
                else if( function is FunctionWithAngleModeParameter )
                {
                    FunctionWithAngleModeParameter functionWithAngleModeParameter = (FunctionWithAngleModeParameter)function;
                    // Passes the mode as it is now, so a change via CurrentAngleMode or
                    // switchToNextAngleMode applies from the next call.
                    functionWithAngleModeParameter.execute( _currentAngleMode );
                }
                else if( function is FunctionPushConstant )
                {
                    FunctionPushConstant functionPushConstant = (FunctionPushConstant)function;
                    // Constant and conversion functions act on the stack object passed here rather
                    // than on a pre-bound delegate.
                    functionPushConstant.execute( _stack );
                }
                else if( function is FunctionConvert )
                {
                    FunctionConvert functionConvert = (FunctionConvert)function;
                    functionConvert.execute( _stack );
                }
                else if( function is FunctionWithDateFormatParameter )
                {
                    FunctionWithDateFormatParameter functionWithDateFormatParameter = (FunctionWithDateFormatParameter)function;
                    // The current format is read per call, so a DateFormat change applies to the
                    // next date operation.
                    functionWithDateFormatParameter.execute( _currentDateFormat );
                }
            }
        }

        public string getSymbol( string functionName )
        {
            // Unknown names yield an empty string rather than an exception.
            if( _functions.Contains( functionName ) )
            {
                Function function = (Function)_functions[functionName];

                return function.Symbol;
            }
            return "";
        }

        /// <summary>
        /// The value set here is read by the next angle-mode function call.
        /// </summary>
        public AngleMode CurrentAngleMode
        {
            get
            {
                return _currentAngleMode;
            }
            set
            {
                _currentAngleMode = value;
            }
        }

        public void switchToNextAngleMode()
        {
            // Relies on the enum members being in order with MAX_ANGLEMODE after the last real
            // mode: stepping past the last mode lands on MAX_ANGLEMODE, which wraps back to DEG.
            _currentAngleMode = _currentAngleMode + 1;
            if( AngleMode.MAX_ANGLEMODE == _currentAngleMode )
                _currentAngleMode = AngleMode.DEG;
        }

        /// <summary>
        /// Write-only; the new format takes effect at the next date function call.
        /// </summary>
        public string DateFormat
        {
            set
            {
                _currentDateFormat = value;
            }
        }
    }
}
