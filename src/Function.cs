/*
 * Holds a name and symbol fixed at construction; MathLibrary keys its function table by Name and
 * hands out Symbol through getSymbol.
 */
namespace YaRPNCalc
{
    public class Function
    {
        private string _name;
        private string _symbol;

        public Function( string name, string symbol )
        {
            _name = name;
            _symbol = symbol;
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Symbol
        {
            get
            {
                return _symbol;
            }
        }
    }
}
