using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;

namespace YaRPNCalc
{
    /// <summary>
    /// Reads and writes constants.
    /// </summary>
    public class ConstantsLibrary
    {
        /// <summary>
        /// Identifier of the constant last pushed, or last set through CurrentQuickConstant.
        /// </summary>
        private string _currentQuickConstant;
        private RpnStack _stack;
        private MathLibrary _mathLibrary;
        /// <summary>
        /// Read-only constants from Constants.txt, then user constants from UserConstants.txt;
        /// lookups search them in that order.
        /// </summary>
        private ArrayList _constants = new ArrayList();
        private ArrayList _userConstants = new ArrayList();

        /// <summary>
        /// Loads the constants from files.
        /// </summary>
        public ConstantsLibrary(RpnStack stack)
        {
            _stack = stack;
            string _constantsPath = Path.Combine(Settings.getApplicationDirectory(), "Constants.txt");
            // A missing Constants.txt leaves the read-only list empty.
            loadConstants(_constantsPath, _constants);

            string _userConstantsPath = Path.Combine(Settings.getApplicationDirectory(), "UserConstants.txt");
            if (File.Exists(_userConstantsPath))
            {
                loadConstants(_userConstantsPath, _userConstants);
            }
            else
            {
                // Without a user file, 26 default user constants a to z are created; they are
                // written to disk only when saveUserConstants is called.
                createUserConstants();
            }
        }

		/// <summary>
		/// Sets a reference to the math library as provided.
		/// </summary>
        public void setMathLibraryReference(MathLibrary mathLibrary)
        {
            // Must be called before pushConstant or setting CurrentQuickConstant, which
            // dereference it.
            _mathLibrary = mathLibrary;
        }

        /// <summary>
        /// Returns the number of read-only constants.
        /// </summary>
        public int getCount()
        {
            return _constants.Count;
        }

        /// <summary>
        /// Returns the number of read-write constants.
        /// </summary>
        public int getUserCount()
        {
            return _userConstants.Count;
        }

        /// <summary>
        /// Returns the read-only constant with the given index.
        /// </summary>
        public Constant getConstant(int index)
        {
            return (Constant)_constants[index];
        }

        /// <summary>
        /// Returns the read-write constant with the given index.
        /// </summary>
        public Constant getUserConstant(int index)
        {
            return (Constant)_userConstants[index];
        }

        /// <summary>
        /// Pushes the constant with the given identifier to the stack.
        /// </summary>
        /// <param name="identifier">The identifier of the constant</param>
        public void pushConstant(string identifier)
        {
            // An unknown identifier is ignored: nothing is pushed and the quick constant stays
            // unchanged.
            Constant _constant = getConstantByIdentifier(identifier);
            if (_constant != null)
            {
                // add value to stack
                _stack.pushValue(new DoubleValue(_constant.Value));
                // set current quick constant
                _currentQuickConstant = _constant.Identifier;
                _mathLibrary.setQuickConstant(_constant);
            }
        }

        /// <summary>
        /// Current quick constant.
        /// </summary>
        public string CurrentQuickConstant
        {
            get
            {
                return _currentQuickConstant;
            }
            set
            {
                // Unknown identifiers are ignored.
                Constant _constant = getConstantByIdentifier(value);
                if (_constant != null)
                {
                    _currentQuickConstant = _constant.Identifier;
                    _mathLibrary.setQuickConstant(_constant);
                }
            }
        }

        /// <summary>
        /// Returns the constant with the given name.
        /// </summary>
        /// <param name="name">The name (not the abbreviation) of the constant</param>
        /// <returns>Null, if the constant could not be found</returns>
        public Constant getConstantByName(string name)
        {
            // Returns the first match, so a read-only constant hides a user constant with the same
            // name.
            foreach (Constant _constant in _constants)
            {
                if (_constant.Name == name)
                {
                    return _constant;
                }
            }
            foreach (Constant _constant in _userConstants)
            {
                if (_constant.Name == name)
                {
                    return _constant;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the constant with the given identifier.
        /// </summary>
        /// <param name="identifier">The identifier of the constant</param>
        /// <returns>Null, if the constant could not be found</returns>
        public Constant getConstantByIdentifier(string identifier)
        {
            // The first match wins, so a read-only constant hides a user constant with the same
            // identifier.
            foreach (Constant _constant in _constants)
            {
                if (_constant.Identifier == identifier)
                {
                    return _constant;
                }
            }
            foreach (Constant _constant in _userConstants)
            {
                if (_constant.Identifier == identifier)
                {
                    return _constant;
                }
            }
            return null;
        }

        /// <summary>
        /// Loads a constants file.
        /// </summary>
        /// <param name="constantsFilePath">The full path to the file</param>
        private static void loadConstants(string constantsFilePath, ArrayList constants)
        {
            try
            {
                // Files are read as UTF-16 ("Encoding.Unicode"); saveUserConstants writes the same
                // encoding.
                StreamReader _constantsFile = new StreamReader(constantsFilePath, Encoding.Unicode);
                string _currentLine = "";

                while ((_currentLine = _constantsFile.ReadLine()) != null)
                {
                    // Line format: name|abbreviation|unit|value, with an optional fifth field for
                    // the identifier. Lines with any other field count are skipped.
                    string[] _substringedCurrentLine = _currentLine.Split('|');

                    // having four or five elements for each line
                    if (_substringedCurrentLine.Length == 4 || _substringedCurrentLine.Length == 5)
                    {
                        try
                        {
                            if (_substringedCurrentLine.Length == 4)
                            {
                                // Values use invariant culture, so "6.674e-11" parses the same on
                                // every device locale. Lines with a bad or overflowing value are
                                // skipped.
                                constants.Add(new Constant(_substringedCurrentLine[0], _substringedCurrentLine[1], _substringedCurrentLine[2], double.Parse(_substringedCurrentLine[3], CultureInfo.InvariantCulture.NumberFormat)));
                            }
                            else
                            {
                                constants.Add(new Constant(_substringedCurrentLine[4], _substringedCurrentLine[0], _substringedCurrentLine[1], _substringedCurrentLine[2], double.Parse(_substringedCurrentLine[3], CultureInfo.InvariantCulture.NumberFormat)));
                            }
                        }
                        catch (FormatException)
                        {
                            // no additional actions needed
                        }
                        catch (OverflowException)
                        {
                            // no additional actions needed
                        }
                    }
                }
                _constantsFile.Close();
            }
            catch (FileNotFoundException)
            {
                // no additional actions needed
            }
        }
        /// <summary>
        /// Identifiers are "." plus a letter, for example ".a", with name and abbreviation "a", an
        /// empty unit and a value of 0.
        /// </summary>
        private void createUserConstants()
        {
            string _allChars = "abcdefghijklmnopqrstuvwxyz";
            for (int _currentChar = 0; _currentChar < _allChars.Length; _currentChar++)
            {
                string _identifier = ".";
                _identifier += _allChars[_currentChar];
                _userConstants.Add(new Constant(_identifier, _allChars[_currentChar].ToString(), _allChars[_currentChar].ToString(), "", 0));
            }
        }
		/// <summary>
		/// Saves all read-write constants to the filesystem.
		/// </summary>
        public void saveUserConstants()
        {
            // Overwrites the whole file. Each line uses the five-field format that loadConstants
            // reads back, with the identifier last.
            string _userConstantsPath = Path.Combine(Settings.getApplicationDirectory(), "UserConstants.txt");

            StreamWriter _userConstantsFile = new StreamWriter(_userConstantsPath, false, Encoding.Unicode);
            foreach (Constant _constant in _userConstants)
            {
                StringBuilder _userConstantLine = new StringBuilder();
                _userConstantLine.Append(_constant.Name);
                _userConstantLine.Append('|');
                _userConstantLine.Append(_constant.Abbreviation);
                _userConstantLine.Append('|');
                _userConstantLine.Append(_constant.Unit);
                _userConstantLine.Append('|');
                // Invariant culture keeps the decimal point a '.', matching the parser in
                // loadConstants.
                _userConstantLine.Append(_constant.Value.ToString(CultureInfo.InvariantCulture.NumberFormat));
                _userConstantLine.Append('|');
                _userConstantLine.Append(_constant.Identifier);
                _userConstantsFile.WriteLine(_userConstantLine);
            }
            _userConstantsFile.Close();
        }
    }
}
