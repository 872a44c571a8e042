/*
 * No-op placeholder holding the quick slots' names until setQuickConstant or setQuickConversion
 * replaces it.
 */
namespace YaRPNCalc
{
    public class FunctionEmpty : Function
    {
        public FunctionEmpty( string name, string symbol )
            : base( name, symbol )
        {
        }

        public void execute( RpnStack stack )
        {
            // Does nothing
        }
    }
}
