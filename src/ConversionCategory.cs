using System;
using System.Collections.Generic;

namespace YaRPNCalc
{
    /// <summary>
    /// A named group of unit conversions, kept in the order they were added.
    /// </summary>
    public class ConversionCategory
    {
        private string _name;
        private List<Conversion> _conversions = new List<Conversion>();

        public ConversionCategory(string name)
        {
            _name = name;
        }


		/// <summary>
		/// Adds a conversion to the Category's conversion list.
		/// </summary>
		/// <param name="conversion">The Conversion object to add.</param>
        public void addConversion(Conversion conversion)
        {
            _conversions.Add(conversion);
        }


		/// <summary>
		/// Converts and returns the Category's conversion list to an array.
		/// </summary>
        public Conversion[] getConversions()
        {
            // Returns a copy, so changing the array does not change the category's own list.
            Conversion[] conversions = new Conversion[_conversions.Count];
            _conversions.CopyTo(conversions);
            return conversions;
        }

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
    }
}
