/*
 * Wraps a parameterless delegate and invokes it on execute; MathLibrary registers most operations
 * this way, each bound to a method of its RpnStack.
 */
namespace YaRPNCalc
{
    public class FunctionWithNoParameters : Function
    {
        public delegate void PerformFunction();
        private PerformFunction _performFunction;

        public FunctionWithNoParameters( string name, string symbol, PerformFunction performFunction )
            : base( name, symbol )
        {
            _performFunction = performFunction;
        }

        public void execute()
        {
            _performFunction();
        }
    }
}
