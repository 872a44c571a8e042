namespace YaRPNCalc
{
	/// <summary>
	/// Represents a constant of the RPN calculator.
	/// </summary>
    public class Constant
    {

		/// <summary>
		/// Identifier is the key used for lookups and pushes; it cannot change after construction,
		/// while the other fields can be edited.
		/// </summary>
		private string _identifier;
		private string _name;
		private string _abbreviation;
		private string _unit;
		private double _value;


		/// <summary>
		/// Constructor for read-only constants (identifier will be the abbreviation).
		/// </summary>
		/// <param name="name">The name/description of the constant</param>
		/// <param name="abbreviation">The abbreviation/shortcut of the constant</param>
		/// <param name="unit">The unit of the constant</param>
		/// <param name="value">The value of the constant</param>
		public Constant(string name, string abbreviation, string unit, double value)
		{
			// Read-only constants use the abbreviation as identifier, so two with the same
			// abbreviation cannot be told apart by getConstantByIdentifier.
			_identifier = abbreviation;
			this._name = name;
			this._abbreviation = abbreviation;
			this._unit = unit;
			this._value = value;
		}


		/// <summary>
		/// Constructor for read-write constants (identifier used for unique representation in constant list).
		/// </summary>
		/// <param name="identifier">The identifier (needed for read-write constants)</param>
		/// <param name="name">The name/description of the constant</param>
		/// <param name="abbreviation">The abbreviation/shortcut of the constant</param>
		/// <param name="unit">The unit of the constant</param>
		/// <param name="value">The value of the constant</param>
		public Constant(string identifier, string name, string abbreviation, string unit, double value)
		{
			// Read-write constants carry a separate identifier so that editing the abbreviation
			// does not change how they are found.
			_identifier = identifier;
			this._name = name;
			this._abbreviation = abbreviation;
			this._unit = unit;
			this._value = value;
		}


		/// <summary>
		/// Gets the identifier of this constant.
		/// </summary>
        public string Identifier
        {
            get
            {
                return _identifier;
            }
        }


		/// <summary>
		/// Gets or sets the name/description of the constant.
		/// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }


		/// <summary>
		/// Gets or sets the abbreviation/shortcut of the constant.
		/// </summary>
        public string Abbreviation
        {
            get
            {
                return _abbreviation;
            }
            set
            {
                _abbreviation = value;
			}
		}


		/// <summary>
		/// Get or set the unit of the constant.
		/// </summary>
		public string Unit
		{
			get
			{
				return _unit;
			}
			set
			{
				_unit = value;
			}
		}
		

		/// <summary>
		/// Gets or sets the value of the constant.
		/// </summary>
		public double Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
			}
		}


    }
}
