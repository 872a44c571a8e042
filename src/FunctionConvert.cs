/*
 * Runs a unit conversion by handing its stored old and new Conversion pair to the given stack's
 * convert; setQuickConversion creates one to rebind the quickconv slot.
 */
namespace YaRPNCalc
{
    public class FunctionConvert : Function
    {
        private Conversion _oldConversion;
        private Conversion _newConversion;

        public FunctionConvert( string name, string symbol, Conversion oldConversion, Conversion newConversion )
            : base( name, symbol )
        {
            _oldConversion = oldConversion;
            _newConversion = newConversion;
        }

        public void execute( RpnStack stack )
        {
            stack.convert( _oldConversion, _newConversion );
        }
    }
}
