/*
 * Pushes a Constant's Value onto the stack, wrapped in a new DoubleValue per call; its symbol is
 * the constant's Abbreviation.
 */
namespace YaRPNCalc
{
    public class FunctionPushConstant : Function
    {
        private Constant _constant;

        public FunctionPushConstant( string name, Constant constant )
            : base( name, constant.Abbreviation )
        {
            _constant = constant;
        }

        public void execute( RpnStack stack )
        {
            stack.pushValue( new DoubleValue( _constant.Value ) );
        }
    }
}
