/*
 * Wraps a delegate taking an AngleMode; MathLibrary binds stack methods like sin to it and passes
 * its current mode at each call, not at registration.
 */
namespace YaRPNCalc
{
    public class FunctionWithAngleModeParameter : Function
    {
        public delegate void PerformFunction( AngleMode angleMode );
        private PerformFunction _performFunction;

        public FunctionWithAngleModeParameter( string name, string symbol, PerformFunction performFunction )
            : base( name, symbol )
        {
            _performFunction = performFunction;
        }

        public void execute( AngleMode angleMode )
        {
            _performFunction( angleMode );
        }
    }
}
