/*
 * Wraps a delegate taking a date-format string; MathLibrary binds stack date methods to it and
 * passes its current format, by default "dmy", at each call.
 */
namespace YaRPNCalc
{
    public class FunctionWithDateFormatParameter : Function
    {
        public delegate void PerformFunction( string dateFormat );
        private PerformFunction _performFunction;

        public FunctionWithDateFormatParameter( string name, string symbol, PerformFunction performFunction )
            : base( name, symbol )
        {
            _performFunction = performFunction;
        }

        public void execute( string dateFormat )
        {
            _performFunction( dateFormat );
        }
    }
}
