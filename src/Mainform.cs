using System;
using System.Globalization;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace YaRPNCalc
{
	/// <summary>
	/// The only form of the calculator.
	/// 
	/// States of the calculator:
	///  * digitInput
	///  * userInput (for an error message)
	///  
	/// Transitions:
	///  digitInput x pressing decimal digit => digitInput with new state of input buffer, notify stack to update,
	///                      					changes in input buffer display only
	///  digitInput x pressing EEX key => digitInput with new state of input buffer, notify stack to update
	///                      			   changes in input buffer display only
	///  digitInput x pressing BACK key given nonempty input buffer => digitInput with new state of input buffer, notify stack to update
	///                             					       changes in input buffer display only
	/// digitInput x pressing ENTER key => userInput; notify stack to update
	/// digitInput x pressing +/- key given nonempty input buffer => digitInput with new state of input buffer,notify stack to update
	///                            							  changes in input buffer display only
	/// digitInput x pressing +/- key given empty input buffer => digitInput; notify stack to update
	/// digitInput x user presses a function key => digitInput; notify stack to update
	/// 
	/// userInput x pressing numerical key => digitInput with new input buffer state, notify stack to update
	/// userInput x pressing BACK key => userInput; notify stack to update
	/// userInput x pressing ENTER key => userInput; notify stack to update
	/// userInput x pressing +/- key => userInput; notify stack to update
	/// userInput x user presses a function key => userInput; notify stack to update
	/// </summary>
	public class MainForm : System.Windows.Forms.Form, InputOutput
	{
		#region Private Class

		/// <summary>
		/// Specifies a number with its position.
		/// </summary>
		private class NumberButtonSpecifier 
		{
			public int number;
			public Point position;

			/// <summary>
			/// Constructor
			/// 
			/// </summary>
			/// <param name="number"></param>
			/// <param name="position"></param>
			public NumberButtonSpecifier(int number, Point position)
			{
				this.number = number;
				this.position = position;
			}
		}

		#endregion Private

		#region Private constants

		/// <summary> The number of function buttons.</summary>
		private const int MAIN_FUNCTION_BUTTON_COUNT = 4;

		#endregion Private constants

		#region Private enumerations

		private enum StackValueType { Double, Integer };

		#endregion Private enumerations

		#region Private member fields

		#region Form controls

		/// <summary>
		/// Panel containing the main input keys 0-9, A-F, ENTER, etc.
		/// </summary>
		private System.Windows.Forms.Panel panelMainKeys;

		/// <summary> Button for the main keys.</summary>
		private MultilineButton buttonSign;
		/// <summary> Button for the main keys.</summary>
		private MultilineButton buttonPoint;

		/// <summary>
		/// The button for showing all Hexadecinmal number buttons simeultanously.
		/// </summary>
		private MultilineButton buttonShowHexNumbers;

		/// <summary>
		/// The mode button for the main input keys.
		/// It toggles between showing "1/A" and "A/F".
		/// </summary>
		private MultilineButton button09AF;
		/// <summary>
		/// The mode button for the main input keys.
		/// It toggles between showing "ENTER", "(" and ")".
		/// </summary>
		private MultilineButton buttonEnter;

		/// <summary>
		/// The mode button for the main input keys.
		/// It toggles between showing "EEX" and "BACK".
		/// </summary>
		private MultilineButton buttonEEX;

		/// <summary>
		/// The mode button for the main input keys.
		/// It toggles between showing "EEX" and "BACK".
		/// </summary>
		private MultilineButton buttonBack;
      
		/// <summary>
		/// Textbox displaying the RPN stack.
		/// </summary>
		private StackDisplay textBoxStack;

		/// <summary>
		/// Textbox containing the current input.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxInput;

		/// <summary>
		/// Text box containing error messages.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxError;

		
		/// <summary>
		/// Indication for switch between numeral systems. 
		/// </summary>
		private System.Windows.Forms.Button buttonBaseIndication;

		/// <summary>
		/// Indication for switch between base display mode. 
		/// </summary>
		private System.Windows.Forms.Button buttonDisplayModeIndication;

		/// <summary>
		/// Indication of what precision the doubles and integers are displayed in.
		/// </summary>
		private System.Windows.Forms.Button buttonNumberOfDigitsIndication;

		/// <summary>
		/// Indication for switch between angle measurement modes.
		/// </summary>
		private System.Windows.Forms.Button buttonAngleModeIndication;

		/// <summary> The left menu item.</summary>
		private System.Windows.Forms.MenuItem menuItemLeft;

		/// <summary> The right menu item.</summary>
		private System.Windows.Forms.MenuItem menuItemRight;

		/// <summary> The main menu of the form.</summary>
		private System.Windows.Forms.MainMenu mainMenu;

		#endregion Form controls

		#region Form buttons

		/// <summary>
		/// Number buttons (0-9) from the main panel.
		/// </summary>
		private MultilineButton[] numberButtons = new MultilineButton[10];

		/// <summary>
		/// Number buttons (0-F) from the main panel.
		/// </summary>
		private MultilineButton[] hexNumberButtons = new MultilineButton[16];
		
		/// <summary>
		/// Function buttons from the main panel.
		/// </summary>
		private MultilineButton[] mainFunctionButtons = new MultilineButton[MAIN_FUNCTION_BUTTON_COUNT];

		#endregion Form buttons

		#region Panels
		/// <summary> The panel for the main menu.</summary>
		private MainMenuPanel _mainMenuPanel;

		/// <summary> The panel for the functions.</summary>
		private FunctionsPanel _functionsPanel;

		/// <summary> The panel for the conversions.</summary>
		private ConversionPanel _conversionPanel;

		/// <summary> The panel for the constants.</summary>
		private ConstantsPanel _constantsPanel;
   

		#endregion Panels
   
		#region Data structure

		//the RPN stack
		private RpnStack _stack;

		//the library of mathematical functions
		private MathLibrary _mathLibrary;

		//the library of constants
		private ConstantsLibrary _constantsLibrary;

		//the library of conversions
		private ConversionLibrary _conversionLibrary;

		//the type of the value to display on the stack
		private StackValueType _currentStackValueType = StackValueType.Double;

		//number of elements that the stack display should contain
		private int _stackSize = 2;

		#endregion Data structures

		#region Settings

		//button panel to display: default: main keys
		private ButtonPanel _currentButtonPanel = ButtonPanel.MainKeys;

		//currently choosen numeral system: default: decimal
		private Base _currentBase = Base.DEC;

		//currently choosen display mode: default: fix display mode
		private DisplayMode _currentDisplayMode = DisplayMode.FIX;

		//precision for displaying decimal numbers
		private int _currentDoublePrecision = -1;

    	//precision for displaying integer numbers. Precision here includes the signedness (Int8 = 8bits, signed)
		private IntegerPrecision _currentIntegerPrecision = IntegerPrecision.Int32;

		#endregion Settings

		#region Pasivated numeric input flags

		//flag, whether A-F buttons are visible for HEX input: default: A-F invisible
		private bool _isAtoFvisible = false;
      
		//flag, whether all hex number buttons (0-F) are visible for HEX input: default: all not visible
		private bool _showAllHexNumbers = false;

		#endregion Pasivated HEX input flags

		#region Util

		/// <summary><see cref="Settings"/> object for storing and loading of settings.</summary>
		private Settings _settings = new Settings();

		#endregion Util

		#endregion Private member fields

		#region Constructors and initialization methods
      
		/// <summary>
		/// Constructor.
		/// </summary>
		public MainForm()
		{
			// create Stack, normal and conversion functions
			_stack = new RpnStack();
			// The constants library and the math library refer to each other, so the constants
			// library is built first, the math library is given it, and the back reference is set
			// afterwards. The conversion library needs the math library and so comes last.
			_constantsLibrary = new ConstantsLibrary(_stack);
     		_mathLibrary = new MathLibrary(_stack, _constantsLibrary);
			_constantsLibrary.setMathLibraryReference(_mathLibrary);
     		_conversionLibrary = new ConversionLibrary(_stack, _mathLibrary);

			// initialize controls
			initialize();

			// load all settings
			_settings.load();

			// initialize settings
			_currentBase = (Base) _settings.getSettingAsInt("CurrentBase", (int) Base.DEC, (int) Base.MAX_BASE);
			_currentDisplayMode = (DisplayMode) _settings.getSettingAsInt("CurrentDisplayMode", (int) DisplayMode.FIX, (int) DisplayMode.MAX_DISPLAYMODE);
			_currentDoublePrecision = _settings.getSettingAsInt("NumberOfDigits", -1, 9);
			_mathLibrary.CurrentAngleMode = (AngleMode) _settings.getSettingAsInt("CurrentAngleMode", (int) AngleMode.DEG, (int) AngleMode.MAX_ANGLEMODE);
			_constantsLibrary.CurrentQuickConstant = _settings.getSettingAsString("LastConstant");
			_conversionLibrary.assignCurrentReferenceConversion(_settings.getSettingAsString("ReferenceConversion"));
			_conversionLibrary.assignLastReferenceConversion(_settings.getSettingAsString("LastReferenceConversion"));
			_showAllHexNumbers = _settings.getSettingAsBool("ShowAllHexNumbers");
			if (_settings.getSettingAsBool("SaveStack"))
			{
				_stack.load(_settings);
			} // else just stay with the constructed stack

			// initialize panels
			_mainMenuPanel = new MainMenuPanel(this, _stack, this.Controls, _settings);
			_functionsPanel = new FunctionsPanel(this, _mathLibrary, this.Controls, _settings);
			_conversionPanel = new ConversionPanel(this, _conversionLibrary, this.Controls, _settings);
			_constantsPanel = new ConstantsPanel(this, _constantsLibrary, this.Controls, _settings);

			// update main panel
			udpateFunctionButtons();

			// format stack display for current base
			baseChanged();

			// set correct indications for current settings
			displayModeChanged();
			// baseChanged already calls numberOfDigitsChanged in both branches. This call repeats
			// it after displayModeChanged so the indicators match the loaded settings.
			numberOfDigitsChanged();
			angleModeChanged();

			// update reference conversion indication
			referenceConversionChanged();

			// register events
			this.Deactivate += new EventHandler(MainForm_Deactivate);
		}
 
		/// <summary>
		/// Saves all settings.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_Deactivate(object sender, EventArgs e)
		{
			// Settings, the stack and user-defined entries are persisted only here, when the form
			// loses focus.
			saveSettings();
		}

		/// <summary>
		/// Saves all settings.
		/// </summary>
		public void saveSettings()
		{
			// save current settings
			_settings.setSetting("CurrentBase", (int) _currentBase);
			_settings.setSetting("CurrentDisplayMode", (int) _currentDisplayMode);
			_settings.setSetting("NumberOfDigits", _currentDoublePrecision);
			_settings.setSetting("CurrentAngleMode", (int) _mathLibrary.CurrentAngleMode);
			_settings.setSetting("ShowAllHexNumbers", _showAllHexNumbers);

			// save settings from panels
			if (_functionsPanel != null)
				_functionsPanel.storeSettings(_settings);
			if (_conversionPanel != null)
				_conversionPanel.storeSettings(_settings);
			if (_constantsPanel != null)
				_constantsPanel.storeSettings(_settings);
			_settings.setSetting("LastConstant", _constantsLibrary.CurrentQuickConstant);
			// An empty identifier is written when there is no reference conversion, so the key is
			// overwritten and does not keep an older value.
			if (_conversionLibrary.CurrentReferenceConversion != null)
				_settings.setSetting("ReferenceConversion", _conversionLibrary.CurrentReferenceConversion.getIdentifier());
			else
				_settings.setSetting("ReferenceConversion", "");
			if (_conversionLibrary.LastReferenceConversion != null)
				_settings.setSetting("LastReferenceConversion", _conversionLibrary.LastReferenceConversion.getIdentifier());
			else
				_settings.setSetting("LastReferenceConversion", "");
			// The stack is always written, but it is only read back at start when the SaveStack
			// setting is true.
			_stack.store(_settings);

			// save user defined conversions and constants
			_conversionLibrary.saveUserConversions();
			_constantsLibrary.saveUserConstants();

			// save settings to file
			_settings.save();
		}


		/// <summary>
		/// Gets the top stack value, or null if value is not present.
		/// </summary>
		/// <returns></returns>
		public Value getTopStackValue()
		{
			return _stack.getTop();
		}

		/// <summary>
		/// Changes the current button panel.
		/// </summary>
		/// <param name="buttonPanel"></param>
		public void setButtonPanel(ButtonPanel buttonPanel)
		{
			// show errors (except when choosing main keys, since this is
			// the place where the user typically hides an error)
			if (buttonPanel != ButtonPanel.MainKeys)
			{
				hideError();
			}

			// change panel
			_currentButtonPanel = buttonPanel;

			// clear all panels
			panelMainKeys.Visible = false;
			hidePanel(_mainMenuPanel);
			hidePanel(_functionsPanel);
			hidePanel(_conversionPanel);
			hidePanel(_constantsPanel);

			// show new panel
			switch (_currentButtonPanel)
			{
				case ButtonPanel.MainKeys:
					panelMainKeys.Visible = true;
					udpateFunctionButtons();
					break;
				case ButtonPanel.DecimalFunctions:
					// update function panel
					_functionsPanel.showDecimalFunctions();
					_functionsPanel.CanChangeFunctionLayout = true;
					_functionsPanel.show();
					break;
				case ButtonPanel.LogicalFunctions:
					// update function panel
					_functionsPanel.showLogicFunctions();
					_functionsPanel.CanChangeFunctionLayout = false;
					_functionsPanel.show();
					break;
				case ButtonPanel.MainMenu:
					// make sure the current base button is correct
					_mainMenuPanel.show();
					break;
				case ButtonPanel.Conversions:
					// The panel is built on first use if it does not exist yet.
					if (_conversionPanel == null)
					{
						_conversionPanel = new ConversionPanel(this, _conversionLibrary, this.Controls, _settings);
					}
					_conversionPanel.show();
					break;
				case ButtonPanel.Constants:
					if (_constantsPanel == null)
					{
						_constantsPanel = new ConstantsPanel(this, _constantsLibrary, this.Controls, _settings);
					}
					_constantsPanel.show();
					break;
			} // switch

			// update menu
			updateMenuButtons();
		}
		
		/// <summary>
		/// Hides the specified panel if it exists.
		/// </summary>
		/// <param name="panel"></param>
		private static void hidePanel(BasePanel panel)
		{
			if (panel != null)
			{
				panel.hide();
			}
		}

		private void updateMenuButtons()
		{
			switch (_currentButtonPanel)
			{
				case ButtonPanel.MainKeys:
					menuItemLeft.Text = "&Menu";
					menuItemRight.Text = "&Function";
					break;
				case ButtonPanel.DecimalFunctions:
					menuItemLeft.Text = "&Back";
					menuItemRight.Text = "&Convert";
					break;
				case ButtonPanel.Conversions:
					menuItemLeft.Text = "Back";
					menuItemRight.Text = "&Function";
					break;
				case ButtonPanel.LogicalFunctions:
					menuItemLeft.Text = "&Back";
					menuItemRight.Text = "";
					break;
				case ButtonPanel.MainMenu:
					// Constants are offered only in DEC, which matches the check in
					// menuItemLeft_Click.
					if (_currentBase == Base.DEC)
					{
						menuItemLeft.Text = "&Constants";
						menuItemRight.Text = "&Back";
					}
					else
					{
						menuItemLeft.Text = "";
						menuItemRight.Text = "&Back";
					}
					break;
				case ButtonPanel.Constants:
					menuItemLeft.Text = "&Menu";
					menuItemRight.Text = "&Back";
					break;
			}
		}

		#region Display updating and related methods 

		/// <summary>
		/// Called whenever the currently choosen base changed.
		/// </summary>
		private void baseChanged()
		{
			// Converting the stack to a narrower integer type can overflow. In that case the base
			// falls back to DEC and an out-of-range error is shown.
			try
			{
				// change stack items according to the newly choosen base
				if (_currentBase == Base.DEC)
				{
					// The stack is converted only when the value type actually changes. Moving
					// between HEX, OCT and BIN therefore keeps the stack's integer values as they
					// are.
					if (_currentStackValueType != StackValueType.Double)
					{
						_stack.convertToDouble();
						_currentStackValueType = StackValueType.Double;
					}
					numberOfDigitsChanged();
					buttonAngleModeIndication.Visible = true;
					updateMenuButtons();
				}
				else
				{    
					// convert double values to integer, if neccessary
					if (_currentStackValueType != StackValueType.Integer)
					{
						// The type flag is set only after the conversion returns. If the
						// conversion overflows, the flag stays Double.
						integerPrecisionChanged();
						_currentStackValueType = StackValueType.Integer;
					}
					// Non-decimal bases are always shown in FIX mode.
					_currentDisplayMode = DisplayMode.FIX;
					displayModeChanged();
					numberOfDigitsChanged();
					buttonAngleModeIndication.Visible = false;
				}

				// show indication for changed numeral system
				buttonBaseIndication.Text = _currentBase.ToString();

				// update main menu panel
				_mainMenuPanel.baseChanged(_currentBase);

				// hide a-f buttons
				show1to9();
				// alter visibility to suite numeral system
				switch(_currentBase)
				{
					case Base.DEC:
						showAllHexNumberButtons(false);
						buttonEEX.Visible = true;
						buttonPoint.Visible = true;
						button09AF.Visible = false;
						buttonShowHexNumbers.Visible = false;
						break;
					case Base.HEX:
						// HEX restores the user's saved choice between the 0-F grid and the
						// toggled 0-9/A-F keys.
						showAllHexNumberButtons(_showAllHexNumbers);
						buttonEEX.Visible = false;
						buttonPoint.Visible = false;
						button09AF.Visible = true;
						buttonShowHexNumbers.Visible = true;
						break;
					case Base.OCT:
						showAllHexNumberButtons(false);
						// Octal has no 8 or 9 keys.
						for(int i = 8; i <= 9; i++) numberButtons[i].Visible = false;
						buttonEEX.Visible = false;
						buttonPoint.Visible = false;
						button09AF.Visible = false;
						buttonShowHexNumbers.Visible = false;
						break;
					case Base.BIN:
						showAllHexNumberButtons(false);
						// Binary keeps only the 0 and 1 keys.
						for(int i = 2; i <= 9; i++) numberButtons[i].Visible = false;
						buttonEEX.Visible = false;
						buttonPoint.Visible = false;
						button09AF.Visible = false;
						buttonShowHexNumbers.Visible = false;
						break;
				}

				updateStackDisplay();	// update display
            
				// update font size when switching from or to binary mode with 32 bit integers
				updateStackDisplayFont();
			}
			catch(OverflowException)
			{
				// the chosen base is to small for the displayed integers
				_currentBase = Base.DEC;
				showError(Error.OutOfRange);
			}
		}
		/// <summary>
		/// Assigns a matching textbox font size to the current base and precision.
		/// </summary>
		private void updateStackDisplayFont()
		{
			// binary mode with 32 bit integers needs the small font
			if (Base.BIN == _currentBase && IntegerPrecision.Int32 == _currentIntegerPrecision)
			{
				// A 32-bit value in binary can take up to 32 digits, so only this combination gets
				// the small font.
				textBoxStack.fontSize = StackDisplay.FontSize.Small;
			}
			else
			{
				textBoxStack.fontSize = StackDisplay.FontSize.Big;
			}
		}

		/// <summary>
		/// Called whenever the currently integer precision changes.
		/// </summary>
		private void integerPrecisionChanged()
		{
			// The stack conversion can throw OverflowException. This method does not catch it, and
			// its callers baseChanged and changeToNextPrecision do.
			switch (_currentIntegerPrecision)
			{
				case IntegerPrecision.Int32:
					_stack.convertToInt32();
					break;
				case IntegerPrecision.Int16:
					_stack.convertToInt16();
					break;
				case IntegerPrecision.Int8:
					_stack.convertToInt8();
					break;
			} // switch

			// update font size when switching from or to binary mode with 32 bit integers
			updateStackDisplayFont();
		}

		/// <summary>
		/// Called when the current display mode changes.
		/// </summary>
		private void displayModeChanged()
		{
			// update display mode indication
			buttonDisplayModeIndication.Text = _currentDisplayMode.ToString();

			// update. relevant display mode on main menu
			_mainMenuPanel.displayModeChanged(_currentDisplayMode);

			// update the constants page (since both pages show the same buttons in differnt and incorrect order)
			if (_constantsPanel != null)
			{
				_constantsPanel.constantPageChanged();
			}

			// update stack display
			updateStackDisplay();
		}

		/// <summary>
		/// Called when the current number of digits changes.
		/// </summary>
		private void numberOfDigitsChanged()
		{
			// update number precision indication
			if (_currentBase == Base.DEC)
			{
				// A precision of -1 is the free format and is shown as "F".
				if (-1 == _currentDoublePrecision)
				{
					buttonNumberOfDigitsIndication.Text = "F";
				}
				else
				{
					buttonNumberOfDigitsIndication.Text = _currentDoublePrecision.ToString();
				}

				// update relevant display of details
				_mainMenuPanel.numberOfDigitsChanged(_currentBase, _currentDoublePrecision, _currentIntegerPrecision);

				// update the constants page (since both pages show the same buttons in differnt and incorrect order)
				if (_constantsPanel != null)
				{
					_constantsPanel.constantPageChanged();
				}
			}
			else
			{
				switch (_currentIntegerPrecision)
				{
					case IntegerPrecision.Int8:
						buttonNumberOfDigitsIndication.Text = "8";
						break;
					case IntegerPrecision.Int16:
						buttonNumberOfDigitsIndication.Text = "16";
						break;
					case IntegerPrecision.Int32:
						buttonNumberOfDigitsIndication.Text = "32";
						break;
				}

				// update relevant display of details
				_mainMenuPanel.numberOfDigitsChanged(_currentBase, _currentDoublePrecision, _currentIntegerPrecision);

				// set HEX, HEX or BIN integers
				this.integerPrecisionChanged();
			}

			updateStackDisplay();
		}

		/// <summary>
		/// Gets the specified value as string complying to the current base and the specified precision.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public string getValueAsString(Value value)
		{
			string text = "";

			// Only the display mode decides the format here; the current base is not consulted.
			switch (_currentDisplayMode)
			{
				case DisplayMode.FIX:
					text = value.getFix(_currentDoublePrecision, _settings.getSettingAsBool("ThousandSeparator"));
					break;
				case DisplayMode.SCI:
					text = value.getScientific(_currentDoublePrecision);
					break;
				case DisplayMode.ENG:
					text = value.getEngineering(_currentDoublePrecision);
					break;
			}
			return text;
		}

		/// <summary>
		/// Called when the angle mode changes.
		/// </summary>
		private void angleModeChanged()
		{
			// update angle measurement indication
			buttonAngleModeIndication.Text = _mathLibrary.CurrentAngleMode.ToString();

			// update relevant display of details
			_mainMenuPanel.angleModeChanged(_mathLibrary.CurrentAngleMode);
		}

		/// <summary>
		/// Called when the currently selected reference conversion changes.
		/// </summary>
		public void referenceConversionChanged()
		{
			_functionsPanel.functionPanelChanged();
		}

		/// <summary>
		/// Called when the currently selected quick constant changes.
		/// </summary>
		public void quickConstantChanged()
		{
			_functionsPanel.functionPanelChanged();
		}
		#endregion Display updating related methods

		#region Stack manipulation and related methods

		/// <summary>
		/// Accepts the current input from the text box (if any).
		/// </summary>
		/// <param name="updateDisplay">if set to <c>true</c> update display after acceptance of the input.</param>
		public void acceptInput(bool updateDisplay)
		{
			if(textBoxInput.Visible)
			{
				// The input box is hidden before parsing, so text that fails to parse is also
				// dropped. Text is cleared below whatever the outcome.
				textBoxInput.Visible = false;
				// only accept it when some input is present
				if(textBoxInput.Text.Length > 0)
				{
					try
					{
						// push the parsed value
						switch(_currentBase)
						{
							case Base.DEC:
								// Parsing uses the current culture, which matches the decimal
								// separator shown on buttonPoint. The default float style also
								// accepts the "e" exponent that EEX inserts.
								double result = double.Parse(textBoxInput.Text);
								_stack.pushValue(new DoubleValue(result));
								break;
							case Base.HEX:
								switch (_currentIntegerPrecision)
								{
									case IntegerPrecision.Int32:
										// With AllowHexSpecifier the digits are read as a bit
										// pattern of the target width. For example, "FF" parsed as
										// sbyte gives -1, and "100" overflows an sbyte and lands
										// in the OutOfRange handler.
										int result32 = int.Parse(textBoxInput.Text, NumberStyles.AllowHexSpecifier);
										_stack.pushValue(new Int32Value(result32));
										break;
									case IntegerPrecision.Int16:
										short result16 = short.Parse(textBoxInput.Text, NumberStyles.AllowHexSpecifier);
										_stack.pushValue(new Int16Value(result16));
										break;
									case IntegerPrecision.Int8:
										sbyte result8 = sbyte.Parse(textBoxInput.Text, NumberStyles.AllowHexSpecifier);
										_stack.pushValue(new Int8Value(result8));
										break;
								}
								break;
							case Base.OCT:
								switch (_currentIntegerPrecision)
								{
									case IntegerPrecision.Int32:
										int result32 = Convert.ToInt32(textBoxInput.Text, 8);
										_stack.pushValue(new Int32Value(result32));
										break;
									case IntegerPrecision.Int16:
										short result16 = Convert.ToInt16(textBoxInput.Text, 8);
										_stack.pushValue(new Int16Value(result16));
										break;
									case IntegerPrecision.Int8:
										sbyte result8 = Convert.ToSByte(textBoxInput.Text, 8);
										_stack.pushValue(new Int8Value(result8));
										break;
								}
								break;
							case Base.BIN:
								switch (_currentIntegerPrecision)
								{
									case IntegerPrecision.Int32:
										// Binary and octal text also maps onto the raw bits of the
										// chosen width. For example, "11111111" as an Int8 is -1,
										// and a ninth digit causes an overflow.
										int result32 = Convert.ToInt32(textBoxInput.Text, 2);
										_stack.pushValue(new Int32Value(result32));
										break;
									case IntegerPrecision.Int16:
										short result16 = Convert.ToInt16(textBoxInput.Text, 2);
										_stack.pushValue(new Int16Value(result16));
										break;
									case IntegerPrecision.Int8:
									{
										sbyte result8 = Convert.ToSByte(textBoxInput.Text, 2);
										_stack.pushValue(new Int8Value(result8));
										break;
									}
								}
								break;
						}
					}
					catch(ArgumentException)
					{
						showError(Error.InvalidSyntax);
					}
					catch(FormatException)
					{
						showError(Error.InvalidSyntax);
					}
					catch(OverflowException)
					{
						showError(Error.OutOfRange);
					}
				}

				// empty text box
				textBoxInput.Text = "";
				// update display
				if (updateDisplay)
				{
					updateStackDisplay();
				}
			} // if
		} // acceptInput


		/// <summary>
		/// Shows an error with the specified text, and changes the current button panel.
		/// </summary>
		/// <param name="error"></param>
		public void showError(Error error)
		{
			// update error message
			switch (error)
			{
				case Error.TooFewArguments:
					textBoxError.Text = "Too Few Arguments";
					break;
				case Error.InvalidSyntax:
					textBoxError.Text = "Invalid Syntax";
					break;
				case Error.OutOfRange:
					textBoxError.Text = "Out Of Range";
					break;
				case Error.InvalidArgument:
					textBoxError.Text = "Invalid Argument";
					break;
				default:
					textBoxError.Text = "Unknown Error";
					break;
			}
			textBoxError.Visible = true;
		}

		/// <summary>
		/// Updates the stack display.
		/// </summary>
		public void updateStackDisplay()
		{
			// build stack display
			System.Text.StringBuilder builder = new System.Text.StringBuilder();

			// determine number of line to show
			int lineCount = _stackSize;
			// The input box lies over the bottom stack line, so one fewer stack value is shown
			// while input is active.
			if (textBoxInput.Visible)
			{
				lineCount--;
			}
				
			Value[] values = _stack.getTop(lineCount);
			// When the stack holds fewer values than lines, the blank lines go at the top, so the
			// values stay at the bottom directly above the input.
			if (values.Length < lineCount)
			{
				// add new lines so that these lines are displayed instead of
				// the input textbox
				int newLines = lineCount - values.Length;
				for (int i = 0; i < newLines; i++)
				{
					builder.Append("\r\n");
				}
			}
			// display from bottom to top
			for (int i = values.Length - 1; i >= 0; i--)
			{
				Value value = values[i];
				switch (_currentBase)
				{
					// depending on base take appropriate display mode
					case Base.DEC:
						switch (_currentDisplayMode)
						{
							case DisplayMode.FIX:
								builder.Append(value.getFix(_currentDoublePrecision, _settings.getSettingAsBool("ThousandSeparator")));
								break;
							case DisplayMode.SCI:
								builder.Append(value.getScientific(_currentDoublePrecision));
								break;
							case DisplayMode.ENG:
								builder.Append(value.getEngineering(_currentDoublePrecision));
								break;
						} // switch
						break;
					case Base.HEX:
						builder.Append(value.getInteger(16, _settings.getSettingAsBool("ThousandSeparator")));
						break;
					case Base.OCT:
						builder.Append(value.getInteger(8, _settings.getSettingAsBool("ThousandSeparator")));
						break;
					case Base.BIN:
						builder.Append(value.getInteger(2, _settings.getSettingAsBool("ThousandSeparator")));
						break;
				} // switch
				// No newline follows the last value, because a trailing line break would push the
				// text up by one line.
				if (i > 0)
				{
					builder.Append("\r\n");
				}
			} // for
			textBoxStack.Text = builder.ToString();   
		} // updateStackDisplay

		/// <summary>
		/// Hides the error message.
		/// </summary>
		private void hideError()
		{
			// hide according textbox
			textBoxError.Visible = false;
			textBoxError.Text = "";
			// put focus on an input key, otherwise the hardware keys
			// won't perform expected input
			buttonEnter.Focus();
		}

		#endregion Stack manipulation and related methods

		/// <summary>
		/// Changes the current base to the specified one.
		/// </summary>
		/// <param name="newBase"></param>
		public void changeBase(Base newBase)
		{
			// provides that the error message is cleaned up
			hideError();

			// update change to new base
			_currentBase = newBase;
			baseChanged();

			// switch back to main keys
			this.setButtonPanel(ButtonPanel.MainKeys);
		}

		/// <summary>
		/// Changes the current angle mode to the specified one.
		/// </summary>
		/// <param name="newAngleMode"></param>
		public void changeAngleMode(AngleMode newAngleMode)
		{
			// provides that the error message is cleaned up
			hideError();

			// update change to new angle mode
			_mathLibrary.CurrentAngleMode = newAngleMode;
			angleModeChanged();

			// switch back to main keys
			this.setButtonPanel(ButtonPanel.MainKeys);
		}

		/// <summary>
		/// Changes the current display mode to the specified one.
		/// </summary>
		/// <param name="newDisplayMode"></param>
		public void changeDisplayMode(DisplayMode newDisplayMode)
		{
			// provides that the error message is cleaned up
			hideError();

			// update change to new display mode
			_currentDisplayMode = newDisplayMode;
			displayModeChanged();

			// switch back to main keys
			this.setButtonPanel(ButtonPanel.MainKeys);
		}

		/// <summary>
		/// Changes the current number of digits to the next one.
		/// </summary>
		public void changeToNextPrecision()
		{
			// provides that the error message is cleaned up
			hideError();

			if(_currentBase == Base.DEC)
			{
				// Decimal precision cycles through -1, 0, 1, up to 9 and then back to -1, which is
				// 11 states.
				_currentDoublePrecision++;
				if (_currentDoublePrecision > 9)
				{
					_currentDoublePrecision = -1;
				}
			}
			else
			{
				// The old precision is kept so it can be restored if narrowing the stack
				// overflows.
				IntegerPrecision oldIntegerPrecision = _currentIntegerPrecision;
				_currentIntegerPrecision++;
				// MAX_INTEGER_PRECISION is used as an end marker. Reaching it wraps around to
				// Int32.
				if (IntegerPrecision.MAX_INTEGER_PRECISION == _currentIntegerPrecision)
				{
					_currentIntegerPrecision = IntegerPrecision.Int32;
				}

				try
				{
					// convert if neccessary
					this.integerPrecisionChanged();
				}
				catch (OverflowException)
				{
					// restore old value
					_currentIntegerPrecision = oldIntegerPrecision;
					showError(Error.OutOfRange);
				}
			}
				
			numberOfDigitsChanged();
		}

		/// <summary>
		/// Changes the date format serializer string.
		/// </summary>
		/// <param name="dateFormat"></param>
		public void changeDateFormat(String dateFormat)
		{
			_mathLibrary.DateFormat = dateFormat;
		}

		
		#endregion Util

		#region Windows Form Designer generated code (mostly ripped from Forms Designer)

		/// <summary>
		/// This section contains the YaRPN defined code. 
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#endregion Windows Form Designer generated code

		#region Form initialization

		/// <summary>
		/// Initializes the calculator.
		/// </summary>
		private void initialize()
		{
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.menuItemLeft = new System.Windows.Forms.MenuItem();
			this.menuItemRight = new System.Windows.Forms.MenuItem();

			this.textBoxInput = new System.Windows.Forms.TextBox();
			this.textBoxError = new System.Windows.Forms.TextBox();
            
			this.mainMenu.MenuItems.Add(this.menuItemLeft);
			this.mainMenu.MenuItems.Add(this.menuItemRight);
            
			this.menuItemLeft.Text = "&Menu";
			this.menuItemLeft.Click += new EventHandler(this.menuItemLeft_Click);
			this.menuItemRight.Text = "&Function";
			this.menuItemRight.Click += new EventHandler(this.menuItemRight_Click);

			// adapt appearance to orientation
			switch (Orientation.getOrientation())
			{
				case Orientation.OrientationValue.Portrait:
					initializePortrait();
					break;
				case Orientation.OrientationValue.Square:
					initializeSquare();
					break;
			}

			// initialize globally accessible controls
			this.buttonSign.Click += new EventHandler(this.buttonSign_Click);
			this.buttonPoint.Click += new EventHandler(this.buttonPoint_Click);
			this.button09AF.Click += new EventHandler(this.button09AF_Click);
			this.buttonEnter.Click += new EventHandler(this.buttonEnter_Click);
			this.buttonEEX.Click += new EventHandler(this.buttonEEX_Click);
			this.buttonShowHexNumbers.Click += new EventHandler(this.buttonShowHexNumbers_Click);
			this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
			foreach(MultilineButton mainFunctionButton in mainFunctionButtons) 
			{
				mainFunctionButton.Click += new EventHandler(this.buttonFunction_Click);            
				panelMainKeys.Controls.Add(mainFunctionButton);
			}
			panelMainKeys.Controls.Add(this.buttonSign);
			panelMainKeys.Controls.Add(this.buttonPoint);
			panelMainKeys.Controls.Add(this.button09AF);
			panelMainKeys.Controls.Add(this.buttonEnter);
			panelMainKeys.Controls.Add(this.buttonEEX);
			panelMainKeys.Controls.Add(this.buttonShowHexNumbers);
			panelMainKeys.Controls.Add(this.buttonBack);
			panelMainKeys.Parent = this;

			this.buttonBaseIndication = new System.Windows.Forms.Button();
			this.buttonBaseIndication.BackColor = MultilineButton.NumberSystemColor;
			this.buttonBaseIndication.Font = new Font("Tahoma", 8.0F, FontStyle.Bold);
			this.buttonBaseIndication.Bounds = new Rectangle(2,0,32,12);
			this.buttonBaseIndication.Text = "DEC";
			this.buttonBaseIndication.Click += new EventHandler(this.buttonBase_Click);
			this.buttonBaseIndication.Parent = this;
			this.buttonDisplayModeIndication = new System.Windows.Forms.Button();
			this.buttonDisplayModeIndication.BackColor = MultilineButton.DisplayModeColor;
			this.buttonDisplayModeIndication.Font = new Font("Tahoma", 8.0F, FontStyle.Bold);
			this.buttonDisplayModeIndication.Bounds = new Rectangle(38,0,32,12);
			this.buttonDisplayModeIndication.Text = "FIX";
			this.buttonDisplayModeIndication.Click += new EventHandler(this.buttonDisplayMode_Click);
			this.buttonDisplayModeIndication.Parent = this;
			this.buttonNumberOfDigitsIndication = new System.Windows.Forms.Button();
			this.buttonNumberOfDigitsIndication.BackColor = MultilineButton.DisplayModeColor;
			this.buttonNumberOfDigitsIndication.Font = new Font("Tahoma", 8.0F, FontStyle.Bold);
			this.buttonNumberOfDigitsIndication.Bounds = new Rectangle(74,0,20,12);
			this.buttonNumberOfDigitsIndication.Text = "F";
			this.buttonNumberOfDigitsIndication.Click += new EventHandler(this.buttonNumberOfDigitsIndication_Click);
			this.buttonNumberOfDigitsIndication.Parent = this;
			this.buttonAngleModeIndication = new System.Windows.Forms.Button();
			this.buttonAngleModeIndication.BackColor = MultilineButton.AngleModeColor;
			this.buttonAngleModeIndication.Font = new Font("Tahoma", 8.0F, FontStyle.Bold);
			this.buttonAngleModeIndication.Bounds = new Rectangle(98,0,32,12);
			this.buttonAngleModeIndication.Text = "DEG";
			this.buttonAngleModeIndication.Click += new EventHandler(this.buttonAngleModeIndication_Click);
			this.buttonAngleModeIndication.Parent = this;
			this.textBoxError.Font = new Font("Tahoma", 9.0F, FontStyle.Bold);
			this.textBoxError.ForeColor = Color.Red;
			this.textBoxError.Bounds = new Rectangle(9,15,217,21);
			this.textBoxError.Multiline = true;
			this.textBoxError.TextAlign = HorizontalAlignment.Center;
			this.textBoxError.Visible = false;
			this.textBoxError.WordWrap = false;
			this.textBoxError.GotFocus += new EventHandler(this.textBoxError_getFocus);
			this.textBoxError.Parent = this;
			this.textBoxInput.Font = new Font("Tahoma", 10.0F, FontStyle.Bold);
			this.textBoxInput.Parent = this;
			this.textBoxInput.Visible = false;
         
			// The stack display is sized to _stackSize lines, the same count that
			// updateStackDisplay fills.
			this.textBoxStack = new StackDisplay(_stackSize);
			this.textBoxStack.Parent = this;

			// adapt appearance to orientation
			switch (Orientation.getOrientation())
			{
				case Orientation.OrientationValue.Portrait:
					this.textBoxStack.Bounds = new Rectangle(2, 13, 236, 42);
					// The input box starts at y 32 and ends at the stack box's bottom edge (13 +
					// 42 = 55), so it covers the stack's last line. That is why updateStackDisplay
					// shows one line fewer while input is visible.
					this.textBoxInput.Bounds = new Rectangle(2, 32, 236, 23);
					break;
				case Orientation.OrientationValue.Square:
					this.textBoxStack.Bounds = new Rectangle(2, 13, 236, 40);
					// In the square layout the same overlap holds, with 13 + 40 = 53 and 32 + 21 =
					// 53.
					this.textBoxInput.Bounds = new Rectangle(2, 32, 236, 21);
					break;
			}

			this.Menu = mainMenu;

			this.Text = "YaRPNcalc";
		}

		/// <summary>
		/// Initializes the <see cref="MainForm"/> for portrait orientation.
		/// </summary>
		private void initializePortrait()
		{
			// create panel
			this.panelMainKeys = new System.Windows.Forms.Panel();

			// specifies numbers and positions
			NumberButtonSpecifier[] numberButtonSpecifiers = {
																 new NumberButtonSpecifier(0, new Point(3, 171)),
																 new NumberButtonSpecifier(1, new Point(3, 129)),
																 new NumberButtonSpecifier(2, new Point(63, 129)),
																 new NumberButtonSpecifier(3, new Point(123, 129)),
																 new NumberButtonSpecifier(4, new Point(3, 87)),
																 new NumberButtonSpecifier(5, new Point(63, 87)),
																 new NumberButtonSpecifier(6, new Point(123, 87)),
																 new NumberButtonSpecifier(7, new Point(3, 45)),
																 new NumberButtonSpecifier(8, new Point(63, 45)),
																 new NumberButtonSpecifier(9, new Point(123, 45))
															 };
			// create number buttons
			foreach(NumberButtonSpecifier spec in numberButtonSpecifiers)
			{
				MultilineButton button = new MultilineButton(spec.number.ToString(), spec.position,
					MultilineButton.DigitColor, MultilineButton.ButtonSize.Big);

				button.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
				button.Click += new EventHandler(this.buttonDigit_Click);
				this.panelMainKeys.Controls.Add(button);
				// Buttons are stored by their digit, so numberButtons[i] is labelled i until
				// showAtoF relabels slots 0 to 5.
				this.numberButtons[spec.number] = button;
			}

			// specifies hexadecimal "numbers" and positions
			NumberButtonSpecifier[] numberButtonHexSpecifiers = {
																 new NumberButtonSpecifier(1, new Point(3, 139)),
																 new NumberButtonSpecifier(2, new Point(48, 139)),
																 new NumberButtonSpecifier(3, new Point(93, 139)),
																 new NumberButtonSpecifier(4, new Point(138, 139)),
																 new NumberButtonSpecifier(5, new Point(3, 108)),
																 new NumberButtonSpecifier(6, new Point(48, 108)),
																 new NumberButtonSpecifier(7, new Point(93, 108)),
																 new NumberButtonSpecifier(8, new Point(138, 108)),
																 new NumberButtonSpecifier(9, new Point(3, 77)),
																 new NumberButtonSpecifier(10, new Point(48, 77)),
																 new NumberButtonSpecifier(11, new Point(93, 77)),
																 new NumberButtonSpecifier(12, new Point(138, 77)),
																 new NumberButtonSpecifier(13, new Point(3, 46)),
																 new NumberButtonSpecifier(14, new Point(48, 46)),
																 new NumberButtonSpecifier(15, new Point(93, 46))
															 };
			// create "number" buttons
			MultilineButton hexbutton;

			// The hex 0 key is a separate full-size button at the same spot as the decimal 0. The
			// other fifteen use the smaller size.
			hexbutton = new MultilineButton("0", new Point(3, 171),
				MultilineButton.DigitColor, MultilineButton.ButtonSize.Big);
			hexbutton.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			hexbutton.Click += new EventHandler(this.buttonHexDigit_Click);
			this.panelMainKeys.Controls.Add(hexbutton);
			this.hexNumberButtons[0] = hexbutton;

			foreach(NumberButtonSpecifier spec in numberButtonHexSpecifiers)
			{
				hexbutton = new MultilineButton(spec.number.ToString("X"), spec.position,
					MultilineButton.DigitColor, MultilineButton.ButtonSize.BigSmaller);

				hexbutton.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
				hexbutton.Click += new EventHandler(this.buttonHexDigit_Click);
				this.panelMainKeys.Controls.Add(hexbutton);
				// hexNumberButtons[n] is labelled n in hex, so slots 10 to 15 show A to F.
				this.hexNumberButtons[spec.number] = hexbutton;
			}

			// create changeable buttons
			this.buttonSign = new MultilineButton("+/–", new Point(63, 171),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Big);
			this.buttonSign.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			// buttonPoint and button09AF share a position. baseChanged shows exactly one of them
			// for each base, as it does for buttonEEX and buttonShowHexNumbers.
			this.buttonPoint = new MultilineButton(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, new Point(123, 171),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Big);
			this.buttonPoint.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			this.button09AF = new MultilineButton("1/A", new Point(123, 171),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Big);
			this.button09AF.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			this.buttonEnter = new MultilineButton("ENTER", new Point(), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
			this.buttonEnter.Bounds = new Rectangle(3, 3, 114, 
				MultilineButton.getButtonHeight(MultilineButton.ButtonSize.Big));
			this.buttonEnter.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			this.buttonEEX  = new MultilineButton("EEX", new Point(123, 3),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Big);
			this.buttonEEX.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			this.buttonShowHexNumbers  = new MultilineButton("0-F", new Point(123, 3), MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Big);
			this.buttonShowHexNumbers.Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
			this.buttonBack = new MultilineButton(new MultilineButton.DrawSpecific(CustomButtons.drawDropButtonBig), 
				new Point(183, 3), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);

			// acquire position for four function buttons
			Point[] functionButtonPositions = { new Point(183, 45), new Point(183, 87), new Point(183, 129), new Point(183, 171)};
			for (int i = 0; i < mainFunctionButtons.Length; i++) 
			{
				mainFunctionButtons[i] = new MultilineButton(functionButtonPositions[i], 
																 MultilineButton.FunctionColor, MultilineButton.ButtonSize.Big);
			}
         

			// adapt main panel size
			panelMainKeys.Bounds = new Rectangle(0, 56, 240, 212);

			// adapt additional form area
			this.ClientSize = new Size(240, 268);
		}

		/// <summary>
		/// Initializes the <see cref="MainForm"/> for square orientation.
		/// </summary>
		private void initializeSquare()
		{
			// create panel
			this.panelMainKeys = new System.Windows.Forms.Panel();

			// specifies numbers and positions
			NumberButtonSpecifier[] numberButtonSpecifiers = {
																 new NumberButtonSpecifier(0, new Point(3, 100)),
																 new NumberButtonSpecifier(1, new Point(3, 67)),
																 new NumberButtonSpecifier(2, new Point(51, 67)),
																 new NumberButtonSpecifier(3, new Point(99, 67)),
																 new NumberButtonSpecifier(4, new Point(3, 34)),
																 new NumberButtonSpecifier(5, new Point(51, 34)),
																 new NumberButtonSpecifier(6, new Point(99, 34)),
																 new NumberButtonSpecifier(7, new Point(3, 1)),
																 new NumberButtonSpecifier(8, new Point(51, 1)),
																 new NumberButtonSpecifier(9, new Point(99, 1))
															 };
			// create number buttons
			foreach(NumberButtonSpecifier spec in numberButtonSpecifiers)
			{
				MultilineButton button = new MultilineButton(spec.number.ToString(), spec.position,
					MultilineButton.DigitColor, MultilineButton.ButtonSize.Small);

				button.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
				button.Click += new EventHandler(this.buttonDigit_Click);
				this.panelMainKeys.Controls.Add(button);
				this.numberButtons[spec.number] = button;
			}

			// specifies hexadecimal "numbers" and positions
			NumberButtonSpecifier[] numberButtonHexSpecifiers = {
																 new NumberButtonSpecifier(1, new Point(3, 76)),
																 new NumberButtonSpecifier(2, new Point(39, 76)),
																 new NumberButtonSpecifier(3, new Point(75, 76)),
																 new NumberButtonSpecifier(4, new Point(111, 76)),
																 new NumberButtonSpecifier(5, new Point(3, 51)),
																 new NumberButtonSpecifier(6, new Point(39, 51)),
																 new NumberButtonSpecifier(7, new Point(75, 51)),
																 new NumberButtonSpecifier(8, new Point(111, 51)),
																 new NumberButtonSpecifier(9, new Point(3, 26)),
																 new NumberButtonSpecifier(10, new Point(39, 26)),
																 new NumberButtonSpecifier(11, new Point(75, 26)),
																 new NumberButtonSpecifier(12, new Point(111, 26)),
																 new NumberButtonSpecifier(13, new Point(3, 1)),
																 new NumberButtonSpecifier(14, new Point(39, 1)),
																 new NumberButtonSpecifier(15, new Point(75, 1))
															 };
			// create "number" buttons
			MultilineButton hexbutton;

			hexbutton = new MultilineButton("0", new Point(3, 100),
				MultilineButton.DigitColor, MultilineButton.ButtonSize.Small);
			hexbutton.Font = new Font("Tahoma", 12.0F, FontStyle.Regular);
			hexbutton.Click += new EventHandler(this.buttonHexDigit_Click);
			this.panelMainKeys.Controls.Add(hexbutton);
			this.hexNumberButtons[0] = hexbutton;

			foreach(NumberButtonSpecifier spec in numberButtonHexSpecifiers)
			{
				hexbutton = new MultilineButton(spec.number.ToString("X"), spec.position,
					MultilineButton.DigitColor, MultilineButton.ButtonSize.SmallSmaller);

				hexbutton.Font = new Font("Tahoma", 12.0F, FontStyle.Regular);
				hexbutton.Click += new EventHandler(this.buttonHexDigit_Click);
				this.panelMainKeys.Controls.Add(hexbutton);
				this.hexNumberButtons[spec.number] = hexbutton;
			}

			// create changeable buttons
			this.buttonSign = new MultilineButton("+/–", new Point(51, 100),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Small);
			this.buttonSign.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
			this.buttonPoint = new MultilineButton(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, new Point(99, 100),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Small);
			this.buttonPoint.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
			this.button09AF = new MultilineButton("1/A", new Point(99, 100),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Small);
			this.button09AF.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
			this.buttonEnter = new MultilineButton(new MultilineButton.DrawSpecific(CustomButtons.drawVerticalEnter), 
				new Point(), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
			// In the square layout Enter is a tall key spanning two rows in the column above the
			// function buttons.
			this.buttonEnter.Bounds = new Rectangle(147, 67, MultilineButton.getButtonWith(MultilineButton.ButtonSize.Small), 
				62);
			this.buttonEnter.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
			this.buttonEEX  = new MultilineButton("EEX", new Point(147, 34),
				MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Small);
			this.buttonEEX.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
			this.buttonShowHexNumbers  = new MultilineButton("0-F", new Point(147, 34), MultilineButton.NumberManipColor, MultilineButton.ButtonSize.Small);
			this.buttonShowHexNumbers.Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
			this.buttonBack = new MultilineButton(new MultilineButton.DrawSpecific(CustomButtons.drawDropButtonSmall), 
				new Point(147, 1), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);

			// acquire position for four function buttons
			Point[] functionButtonPositions = { new Point(195, 1), new Point(195, 34), new Point(195, 67), new Point(195, 100)};
			for (int i = 0; i < mainFunctionButtons.Length; i++) 
			{
				mainFunctionButtons[i] = new MultilineButton(functionButtonPositions[i], 
					MultilineButton.FunctionColor, MultilineButton.ButtonSize.Small);
			}
         

			// adapt main panel size
			panelMainKeys.Bounds = new Rectangle(0, 56, 240, 132);

			// adapt additional form area
			this.ClientSize = new Size(240, 188);
		} // initalizeSquare

		/// <summary>
		/// Updates the function buttons.
		/// </summary>
		private void udpateFunctionButtons()
		{
			// This reads _functionsPanel without a null check, so it must not run before the
			// functions panel is created.
			FunctionPanel functionPanel = _functionsPanel.getCurrentFunctionPanels().MainFunctionPanel;
			if (functionPanel != null)
			{
				ArrayList functionsToDisplay = functionPanel.Functions;

				// Exactly four buttons are filled. Entries beyond four are ignored, and a slot
				// with no entry or an unknown identifier is hidden with an empty name.
				for (int i = 0; i < MAIN_FUNCTION_BUTTON_COUNT; i++)
				{
					if (i < functionsToDisplay.Count)
					{
						string operationIdentifier = (string) functionsToDisplay[i];
						if (_mathLibrary.functionExists(operationIdentifier))
						{
							// The button's Name holds the operation identifier that
							// buttonFunction_Click passes to executeFunction.
							mainFunctionButtons[i].Name = operationIdentifier;
							mainFunctionButtons[i].Text = _mathLibrary.getSymbol(operationIdentifier);
							switch (YaRPNCalc.Orientation.getOrientation())
							{
								case YaRPNCalc.Orientation.OrientationValue.Portrait:
									// Symbols of up to two characters get the large font, and
									// longer symbols get a smaller bold font so they fit on the
									// button.
									if (_mathLibrary.getSymbol(operationIdentifier).Length <= 2)
									{
										mainFunctionButtons[i].Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
									}
									else
									{
										mainFunctionButtons[i].Font = new Font("Tahoma", 10.0F, FontStyle.Bold);
									}
									break;
								case YaRPNCalc.Orientation.OrientationValue.Square:
									if (_mathLibrary.getSymbol(operationIdentifier).Length <= 2)
									{
										mainFunctionButtons[i].Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
									}
									else
									{
										mainFunctionButtons[i].Font = new Font("Tahoma", 8.0F, FontStyle.Bold);
									}
									break;
							}
							mainFunctionButtons[i].Visible = true;
						}
						else
						{
							mainFunctionButtons[i].Name = "";
							mainFunctionButtons[i].Visible = false;
						}
					}
					else
					{
						mainFunctionButtons[i].Name = "";
						mainFunctionButtons[i].Visible = false;
					}
				}
			}
			else
			{
				// hardcoded fallback if the main button panel is indicated as invisible

				// specifies the default operations
				string[] operations = { "divide", "multiply", "subtract", "add"};
				// The fallback fills the four slots with divide, multiply, subtract and add, in
				// that order.
				for (int i = 0; i < MAIN_FUNCTION_BUTTON_COUNT; i++)
				{
					if (i < operations.Length)
					{
						string operationIdentifier = operations[i];
						if (_mathLibrary.functionExists(operationIdentifier))
						{
							mainFunctionButtons[i].Name = operationIdentifier;
							mainFunctionButtons[i].Text = _mathLibrary.getSymbol(operationIdentifier);
							switch (YaRPNCalc.Orientation.getOrientation())
							{
								case YaRPNCalc.Orientation.OrientationValue.Portrait:
									mainFunctionButtons[i].Font = new Font("Tahoma", 14.0F, FontStyle.Regular);
									break;
								case YaRPNCalc.Orientation.OrientationValue.Square:
									mainFunctionButtons[i].Font = new Font("Tahoma", 13.0F, FontStyle.Regular);
									break;
							}
							mainFunctionButtons[i].Visible = true;
						}
					}
				}
			}
		} // udpateFunctionButtons


		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		private static void Main() 
		{
			Application.Run(new MainForm());
		}
		
		#endregion Form initialization

		#region Events

		/// <summary>
		/// Called when the user clicks a digit button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDigit_Click(object sender, EventArgs e) 
		{
			// make textfield visible and init switch RTL mode
			beginInput();
			MultilineButton bsrc = (MultilineButton) sender;
			// The appended text is the button's current label, so after showAtoF() relabels
			// buttons 0 to 5 the same handler types A to F.
			textBoxInput.Text += bsrc.Text;
		} // buttonDigit_Click


		/// <summary>
		/// Called when the user clicks a hex digit button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonHexDigit_Click(object sender, EventArgs e) 
		{
			// make textfield visible and init switch RTL mode
			beginInput();
			MultilineButton bsrc = (MultilineButton) sender;
			textBoxInput.Text += bsrc.Text;
		} // buttonHexDigit_Click


		/// <summary>
		/// Called when the user clicks the point ('.') button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonPoint_Click(object sender, EventArgs e) 
		{
			// make textfield visible
			beginInput();
			// add point if not in A-F mode
			if(!_isAtoFvisible)
			{
				textBoxInput.Text += buttonPoint.Text;
			}
		} // buttonPoint_Click

		/// <summary>
		/// Called when the switch between 0-F keys and A-F keys is requested.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonShowHexNumbers_Click(object sender, EventArgs e) 
		{
			// baseChanged is rerun so visibility is rebuilt from the new flag.
			_showAllHexNumbers = !_showAllHexNumbers;
			baseChanged();
		} // buttonShowHexNumbers_Click

		/// <summary>
		/// Called when the user clicks the back button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonBack_Click(object sender, EventArgs e) 
		{
			hideError();
			// revert input buffer by one character
			if(textBoxInput.Visible)
			{
				// Back on an empty but visible buffer does nothing; it does not drop a stack
				// value.
				if(textBoxInput.Text.Length >= 1)
					textBoxInput.Text = textBoxInput.Text.Remove(textBoxInput.Text.Length - 1, 1);
			}
				// revert stack by one element
			else
			{
				try
				{
					// Without pending input, Back removes the top stack value, and an empty stack
					// reports too few arguments.
					_stack.dropValue();
					updateStackDisplay();
				}
				catch(TooFewArgumentsException)
				{
					showError(Error.TooFewArguments);
				}
			}
		} // buttonBack_Click


		/// <summary>
		/// Called when the user clicks the enter button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonEnter_Click(object sender, EventArgs e) 
		{
			hideError();
			// if input visible accept it
			if(textBoxInput.Visible)
			{
				// Enter with pending input only pushes the value and does not also duplicate it.
				acceptInput(true);
			}
				// else duplicate using stack without input
			else
			{
				try
				{
					// Without pending input, Enter duplicates the top of the stack.
					_stack.duplicate();
				}
				catch(TooFewArgumentsException)
				{
					showError(Error.TooFewArguments);
				}

				updateStackDisplay();
			}
		} // buttonEnter_Click


		/// <summary>
		/// Called when the user clicks the sign button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonSign_Click(object sender, EventArgs e) 
		{
			hideError();
			// if input visible negate it in input buffer
			if(textBoxInput.Visible)
			{
				if(textBoxInput.Text.Length >= 1)
				{
					switch(_currentBase)
					{
						case Base.DEC :
							
							// Only an exponent sign is toggled once an 'e' is present. For
							// example, "1.5e3" becomes "1.5e-3", "1.5e-3" goes back to "1.5e3",
							// and "1.5e" becomes "1.5e-", so the minus acts as the exponent sign
							// just typed.
							int expIndex = textBoxInput.Text.IndexOf('e'); // determine the index of the exponent
							if(expIndex != -1) // in case of an exponent sign
							{ 
								if(expIndex == textBoxInput.Text.Length - 1) // e works like EEX
								{
									textBoxInput.Text += "-";
								}
								else
								{
									if('-' == textBoxInput.Text[expIndex + 1])
									{
										textBoxInput.Text = textBoxInput.Text.Remove(expIndex + 1, 1);
									}
									else
									{
										textBoxInput.Text = textBoxInput.Text.Insert(expIndex + 1, "-");
									}
								}
							}
							else
							{
								if(textBoxInput.Text[0] == '-') 
								{
									textBoxInput.Text = textBoxInput.Text.Remove(0, 1);
								}
								else
								{
									textBoxInput.Text = "-" + textBoxInput.Text;
								}
							}
							break;
						case Base.HEX:
						case Base.OCT:
						case Base.BIN:
							// accept the input and negate it on the stack
							acceptInput(false);
							negateStack();
							break;
					}
				}
			}
				// else negate stack
			else
			{                
				negateStack();
			}
		} // buttonSign_Click

		/// <summary>
		/// Negates the stack.
		/// </summary>
		private void negateStack()
		{
			try
			{
				_stack.negate();
			}
			catch(TooFewArgumentsException)
			{
				showError(Error.TooFewArguments);
			}

			updateStackDisplay();
		}

		/// <summary>
		/// Makes the input visible for the user.
		/// </summary>
		private void beginInput() 
		{
			hideError();
			// Showing the input box reduces the visible stack lines, so the display is redrawn.
			textBoxInput.Visible = true;
			updateStackDisplay();
		} // beginInput

		/// <summary>
		/// Called when the user clicks any function button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonFunction_Click(object sender, EventArgs e)
		{
			// Pending input is pushed before the function runs so it becomes an operand. The
			// display is redrawn only once, at the end.
			acceptInput(false);
			try
			{
				MultilineButton button = (MultilineButton) sender;
				_mathLibrary.executeFunction(button.Name);
			}
			catch(TooFewArgumentsException)
			{
				showError(Error.TooFewArguments);
			}
			catch (InvalidArgumentException)
			{
				showError(Error.InvalidArgument);
			}
			// The display is redrawn even after an error, because the pending input may already
			// have been pushed.
			updateStackDisplay();
		}

		/// <summary>
		/// Called when the user clicks the EEX button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonEEX_Click(object sender, EventArgs e) 
		{
			beginInput();
			// EEX on an empty buffer starts the mantissa at 1. For example, EEX followed by 3
			// gives "1e3".
			if(textBoxInput.Text.Length == 0)
				textBoxInput.Text = "1e";
			else textBoxInput.Text += 'e';
		} // buttonEEX_Click

		/// <summary>
		/// Called when the user clicks the A-F ↔ 0-9 key.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button09AF_Click(object sender, EventArgs e) 
		{
			// The toggle is ignored while the full 0-F grid is shown, because the digit buttons
			// are hidden then.
			if(!_showAllHexNumbers)
			{
				if(_isAtoFvisible)	show1to9();
				else				showAtoF();
			}
		} // button09AF_Click

		/// <summary>
		/// Called when the user clicks the right menu item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItemRight_Click(object sender, EventArgs e) 
		{
			switch (_currentButtonPanel)
			{
				case ButtonPanel.MainKeys:
					// choose appropriate button panel
					switch (_currentBase)
					{
						case Base.DEC:
							setButtonPanel(ButtonPanel.DecimalFunctions);
							break;
						case Base.HEX:
						case Base.OCT:
						case Base.BIN:
							setButtonPanel(ButtonPanel.LogicalFunctions);
							break;
					}
					break;
				case ButtonPanel.DecimalFunctions:
					setButtonPanel(ButtonPanel.Conversions);
					break;
				case ButtonPanel.Conversions:
					// return to decimal function panel
					setButtonPanel(ButtonPanel.DecimalFunctions);
					break;
				case ButtonPanel.MainMenu:
				case ButtonPanel.Constants:
					// return to main keys
					setButtonPanel(ButtonPanel.MainKeys);
					break;
			}
		} // menuItemRight_Click

		/// <summary>
		/// Called when the user clicks the left menu item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void menuItemLeft_Click(object sender, EventArgs e)
		{
			switch (_currentButtonPanel)
			{
				case ButtonPanel.MainKeys:
					// show main menu panel
					this.setButtonPanel(ButtonPanel.MainMenu);
					break;
				case ButtonPanel.MainMenu:
					// The Constants panel opens only in DEC, matching the empty left menu label
					// that updateMenuButtons sets for other bases.
					if (_currentBase == Base.DEC)
					{
						// show constant panel
						this.setButtonPanel(ButtonPanel.Constants);
					}
					break;
				case ButtonPanel.DecimalFunctions:
				case ButtonPanel.LogicalFunctions:
				case ButtonPanel.Conversions:
					// back to main keys
					this.setButtonPanel(ButtonPanel.MainKeys);
					break;
				case ButtonPanel.Constants:
					// show main menu panel
					this.setButtonPanel(ButtonPanel.MainMenu);
					break;
			}
		}

		/// <summary>
		/// Called when the user clicks the numeral system indication.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonBase_Click(object sender, System.EventArgs e)
		{
			// MAX_BASE is used as an end marker. Stepping past the last base wraps back to DEC.
			_currentBase++;
			if (Base.MAX_BASE == _currentBase)
			{
				_currentBase = Base.DEC;
			}

			baseChanged();
		}

		/// <summary>
		/// Called when the user clicks the display mode indication.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonDisplayMode_Click(object sender, System.EventArgs e)
		{
			if (_currentBase == Base.DEC)
			{
				_currentDisplayMode++;
				if (DisplayMode.MAX_DISPLAYMODE == _currentDisplayMode)
				{
					// we skip the FIX mode, since this can also be accessed via the main menu
					_currentDisplayMode = DisplayMode.SCI;
				}

				displayModeChanged();
			}
		}

		/// <summary>
		/// Called when the user clicks the number of digits indication.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonNumberOfDigitsIndication_Click(object sender, System.EventArgs e)
		{
			changeToNextPrecision();
		}

		/// <summary>
		/// Called when the user clicks the angle mode indication.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonAngleModeIndication_Click(object sender, System.EventArgs e)
		{
			_mathLibrary.switchToNextAngleMode();
			// The indicator text is refreshed from the library after the mode has been advanced.
			angleModeChanged();
		}
      
		/// <summary>
		/// Called when the error text box gets the focus.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void textBoxError_getFocus(object sender, EventArgs e)
		{
			// Giving focus to the error box dismisses the error.
			hideError();
		}

		#endregion Events

		#region Settings

		/// <summary>
		/// Switches to A-F ↔ 0-9 input.
		/// </summary>
		private void showAtoF()
		{
			// change A-F <=> 0-9
			this._isAtoFvisible = true;

			// show A-F buttons
			string atof = "ABCDEF";
			// The first six digit buttons are relabelled A to F and 6 to 9 are hidden, so the same
			// buttons type hex letters.
			for(int i = 0; i <= 5; i++)
			{
				numberButtons[i].Text = atof[i].ToString();
				numberButtons[i].Visible = true;
			}
			// hide numbers 6 to 9
			for(int i = 6; i <= 9; i++)
			{
				numberButtons[i].Visible = false;
			}
		}

		/// <summary>
		/// Sitches to 0-9 ↔ A-F input.
		/// </summary>
		private void show1to9()
		{
			this._isAtoFvisible = false;

			// show 0-9 buttons
			string ofto = "012345";
			// The labels are restored to 0 to 5 here because showAtoF changed them.
			for(int i = 0; i <= 5; i++)
			{
				numberButtons[i].Text = ofto[i].ToString();
				numberButtons[i].Visible = true;
			}
			// show numbers 6 to 9
			for(int i = 6; i <= 9; i++)
			{
				numberButtons[i].Visible = true;
			}
		}

		/// <summary>
		/// Triggers switch between simple and all hexadecimal number buttons to display.
		/// </summary>
		/// <param name="yes">
		/// Specifies, whether all Hexadecinmal number buttons (0-F) shall be displayed.
		///	If the parameter is NO, the simple number buttons input (0-9/A-F) will be shown.
		/// </param>
		private void showAllHexNumberButtons(bool yes)
		{
			// Exactly one of the two button sets is visible after this call.
			foreach (MultilineButton button in numberButtons)
			{
				button.Visible = !yes;
			}

			foreach (MultilineButton button in hexNumberButtons)
			{
				button.Visible = yes;
			}
		}
		#endregion Settings
	} // MainForm
} // YaRPNCalc
