/*
 * Shows the constants of a ConstantsLibrary on a panel of buttons, in one of three views: sixteen
 * small buttons with abbreviations, or four wide buttons with abbreviation and name, or with
 * abbreviation, formatted value and unit. It switches between the read-only and the user library,
 * and keeps a separate current page for each library and each button size. The constructor
 * computes page counts, restores pages, view and library from Settings, builds the controls for
 * the device orientation, and then fills the buttons. A constant click either pushes the value
 * through the library and returns to the main keys, or, in edit mode, opens an EditForm.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace YaRPNCalc
{
    public partial class ConstantsPanel : BasePanel
    {
        /// <summary>
        /// The order matters: buttonDisplay_Click steps through the values and wraps at
        /// MAX_DISPLAY_STATE, and the integer value is saved under CurrentConstantsDisplayState, so
        /// inserting or reordering states changes both the cycle and the meaning of stored
        /// settings.
        /// </summary>
        private enum DisplayState { SMALL_BUTTONS = 0, LONG_BUTTONS, VALUE_BUTTONS, MAX_DISPLAY_STATE }
        /// <summary>
        /// Must equal the 4 by 4 grid built in initializePortrait and initializeSquare, and
        /// BIG_BUTTON_COUNT the 1 by 4 column, because the page maths and the fill loops index the
        /// arrays with these counts.
        /// </summary>
        private const int SMALL_BUTTON_COUNT = 16;
        private const int BIG_BUTTON_COUNT = 4;

        /// <summary>
        /// FIXED and USER are indexes into the per-library page arrays below; CONSTANT_TYPE_COUNT
        /// is their length.
        /// </summary>
        private const int FIXED = 0;
        private const int USER = 1;
        private const int CONSTANT_TYPE_COUNT = 2;

        // Variables for page display on pageButton
        private int[] _currentSmallButtonPage = new int[CONSTANT_TYPE_COUNT];
        /// <summary>
        /// Current pages are zero-based, so the page button shows the value plus one.
        /// </summary>
        private int[] _currentBigButtonPage = new int[CONSTANT_TYPE_COUNT];
        /// <summary>
        /// Page counts are at least 1 and are set only in the constructor; for example 37 constants
        /// give ceil(37/16) = 3 small pages and ceil(37/4) = 10 big pages.
        /// </summary>
        private readonly int[] _maxSmallButtonPage = new int[CONSTANT_TYPE_COUNT];
        private readonly int[] _maxBigButtonPage = new int[CONSTANT_TYPE_COUNT];

        MultilineButton buttonCurrentConstantPage;
        MultilineButton buttonUser;
        MultilineButton buttonEdit;
        MultilineButton buttonDisplay;
        /// <summary>
        /// A frame placed in the gap between the User and Edit buttons, visually linking the two.
        /// </summary>
        FrameControl frameUserEditConnection;

        /// <summary>
        /// initializeButtons fills the array row by row, so index 5 is the second row, second
        /// column.
        /// </summary>
        MultilineButton[] constantButtonsSmall; // Column, Row
        MultilineButton[] constantButtonsBig; // Row

        private DisplayState _displayState;
        /// <summary>
        /// _userActive picks the library shown; _isEditing only has effect while the user library
        /// is shown, since switching library clears it.
        /// </summary>
        private bool _userActive;
        private bool _isEditing;
        private InputOutput _inputOutput;
        private ConstantsLibrary _constantsLibrary;
		private Settings _settings;
		
		
        /// <summary>
        /// Initializes the constant panel.
        /// </summary>
        /// <param name="controls">The controls list of the UI.</param>
        public ConstantsPanel(InputOutput inputOutput, ConstantsLibrary constants, Control.ControlCollection controls, Settings settings)
        {
			this._inputOutput = inputOutput;
			this._constantsLibrary = constants;
			this._settings = settings;
            // Constant pages

            if (_constantsLibrary.getCount() > 0)
            {
                // The double cast keeps the division fractional so Math.Ceiling can count a partly
                // filled last page.
                _maxSmallButtonPage[FIXED] = (int)Math.Ceiling((double)_constantsLibrary.getCount() / SMALL_BUTTON_COUNT);
                _maxBigButtonPage[FIXED] = (int)Math.Ceiling((double)_constantsLibrary.getCount() / BIG_BUTTON_COUNT);
            }
            else
            {
                // An empty library still gets one page, so the modulo in incrementButtonPage never
                // divides by zero and the label reads "1/1".
                _maxSmallButtonPage[FIXED] = 1;
                _maxBigButtonPage[FIXED] = 1;
            }
            if (_constantsLibrary.getUserCount() > 0)
            {
                _maxSmallButtonPage[USER] = (int)Math.Ceiling((double)_constantsLibrary.getUserCount() / SMALL_BUTTON_COUNT);
                _maxBigButtonPage[USER] = (int)Math.Ceiling((double)_constantsLibrary.getUserCount() / BIG_BUTTON_COUNT);
            }
            else
            {
                _maxSmallButtonPage[USER] = 1;
                _maxBigButtonPage[USER] = 1;
            }

            // A stored page past the last page, for example after the library file shrank, is
            // pulled back to the last page: a stored 4 with 3 pages becomes 2.
            _currentSmallButtonPage[FIXED] = settings.getSettingAsInt("ConstantsPageCompact", 0);
            if (_currentSmallButtonPage[FIXED] > _maxSmallButtonPage[FIXED] - 1)
            {
                _currentSmallButtonPage[FIXED] = _maxSmallButtonPage[FIXED] - 1;
            }
            _currentBigButtonPage[FIXED] = settings.getSettingAsInt("ConstantsPageFull", 0);
            if (_currentBigButtonPage[FIXED] > _maxBigButtonPage[FIXED] - 1)
            {
                _currentBigButtonPage[FIXED] = _maxBigButtonPage[FIXED] - 1;
            }

            _currentSmallButtonPage[USER] = settings.getSettingAsInt("ConstantsPageCompactUser", 0);
            if (_currentSmallButtonPage[USER] > _maxSmallButtonPage[USER] - 1)
            {
                _currentSmallButtonPage[USER] = _maxSmallButtonPage[USER] - 1;
            }
            _currentBigButtonPage[USER] = settings.getSettingAsInt("ConstantsPageFullUser", 0);
            if (_currentBigButtonPage[USER] > _maxBigButtonPage[USER] - 1)
            {
                _currentBigButtonPage[USER] = _maxBigButtonPage[USER] - 1;
            }

            // initialize must run before the three update calls, because it creates the buttons
            // they write to.
            initialize(controls);
            _displayState = (DisplayState)_settings.getSettingAsInt("CurrentConstantsDisplayState");
            _userActive = settings.getSettingAsBool("UserConstantActive");
            updateDisplayStateButton();
            constantPageChanged();
            updateLibrarySelectionButtons();
        }

        /// <summary>
        /// Writes back the same keys the constructor reads, so the next start restores pages, view
        /// and library.
        /// </summary>
        public void storeSettings(Settings settings)
        {
            settings.setSetting("ConstantsPageCompact", _currentSmallButtonPage[FIXED]);
            settings.setSetting("ConstantsPageFull", _currentBigButtonPage[FIXED]);

            settings.setSetting("ConstantsPageCompactUser", _currentSmallButtonPage[USER]);
            settings.setSetting("ConstantsPageFullUser", _currentBigButtonPage[USER]);
            settings.setSetting("CurrentConstantsDisplayState", (int)_displayState);
            settings.setSetting("UserConstantActive", _userActive);
        }

        private void initialize(Control.ControlCollection controls)
        {
            // The base initialize sets the panel bounds for the orientation and hides the panel;
            // the orientation methods then create all buttons, so the event wiring below has to
            // follow them.
            this.initialize();
            Orientation.OrientationValue orientation = Orientation.getOrientation();
            switch (orientation)
            {
                case Orientation.OrientationValue.Portrait:
                    this.initializePortrait();
                    break;
                case Orientation.OrientationValue.Square:
                    this.initializeSquare();
                    break;
            }
            // Only the wide buttons get DisableMultiline; the small ones keep their default.
            foreach (MultilineButton button in this.constantButtonsBig)
            {
                button.DisableMultiline = true;
            }
            this.buttonCurrentConstantPage.Click += new System.EventHandler(this.buttonCurrentConstantPage_Click);

            this.buttonUser.Click += new EventHandler(buttonUser_Click);

            this.buttonEdit.Click += new EventHandler(buttonEdit_Click);

            this.buttonDisplay.Click += new EventHandler(buttonDisplay_Click);

            // add the buttons to the panel
            this._panel.Controls.Add(this.buttonCurrentConstantPage);
            this._panel.Controls.Add(this.buttonUser);
            this._panel.Controls.Add(this.buttonEdit);
            this._panel.Controls.Add(this.buttonDisplay);

            this._panel.Controls.Add(this.frameUserEditConnection);

            // The panel joins the form's controls hidden; show() from BasePanel makes it visible.
            controls.Add(this._panel);
        }

        private void initializePortrait()
        {
            this.constantButtonsSmall = new MultilineButton[SMALL_BUTTON_COUNT];
            // Both grids start at the same origin and overlap; constantPageChanged keeps only one
            // of them visible.
            initializeButtons(constantButtonsSmall, 4, 4, MultilineButton.ButtonSize.Big, 3, 45, MultilineButton.ConstantColor, this._panel, new EventHandler(buttonConstant_Click));

            this.constantButtonsBig = new MultilineButton[BIG_BUTTON_COUNT];
            initializeButtons(constantButtonsBig, 1, BIG_BUTTON_COUNT, MultilineButton.ButtonSize.BigLarger, 3, 45, MultilineButton.ConstantColor, this._panel, new EventHandler(buttonConstant_Click));

            this.buttonCurrentConstantPage = new MultilineButton(new Point(3, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
            this.buttonUser = new MultilineButton("User", new Point(63, 3),  MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
            this.buttonEdit = new MultilineButton("Edit", new Point(123, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
            this.buttonDisplay = new MultilineButton("Disp. short··", new Point(183, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);


            this.frameUserEditConnection = new YaRPNCalc.FrameControl(Color.Transparent, true);
            this.frameUserEditConnection.Bounds = new System.Drawing.Rectangle(117, 22, 6, 1);
        }

        private void initializeSquare()
        {
            this.constantButtonsSmall = new MultilineButton[SMALL_BUTTON_COUNT];
            // In the square layout the grid starts at x 51, right of a column of the four control
            // buttons at x 3.
            initializeButtons(constantButtonsSmall, 4, 4, MultilineButton.ButtonSize.Small, 51, 1, MultilineButton.ConstantColor, this._panel, new EventHandler(buttonConstant_Click));


            this.constantButtonsBig = new MultilineButton[BIG_BUTTON_COUNT];
            initializeButtons(constantButtonsBig, 1, BIG_BUTTON_COUNT, MultilineButton.ButtonSize.SmallLarger, 51, 1, MultilineButton.ConstantColor, this._panel, new EventHandler(buttonConstant_Click));

            this.buttonCurrentConstantPage = new MultilineButton(new Point(3, 1), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
            this.buttonUser = new MultilineButton("User", new Point(3, 34),  MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
            this.buttonEdit = new MultilineButton("Edit", new Point(3, 67), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
            this.buttonDisplay = new MultilineButton("Disp. short··", new Point(3, 100), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);


            this.frameUserEditConnection = new YaRPNCalc.FrameControl(Color.Transparent, true);
            this.frameUserEditConnection.Bounds = new System.Drawing.Rectangle(24, 63, 1, 6);
        }


        /// <summary>
        /// Pushes or edits the constant of the clicked button.
        /// </summary>
        private void buttonConstant_Click(object sender, EventArgs e)
        {

			// The sender identifies the button; its Name holds the constant identifier written by
			// constantPageChanged.
			MultilineButton button = (MultilineButton)sender;
			if (this._displayState == DisplayState.SMALL_BUTTONS)
			{
				int index = 0;
				for (; index < SMALL_BUTTON_COUNT; index++)
				{
					if (this.constantButtonsSmall[index] == button)
						break;
				}
				// An index equal to the count means the sender was not found in the array.
				if (index != SMALL_BUTTON_COUNT)
				{
					string identifier = button.Name;
					// Slots past the end of the library have an empty Name and are ignored.
					if (identifier.Length > 0)
					{
						if (!this._isEditing)
						{
							this.pushConstant(identifier);
						}
						else
						{
							this.editConstant(identifier);
						}
					}
				}
			}
			else
			{
				int index = 0;
				// The loop runs to SMALL_BUTTON_COUNT while constantButtonsBig holds only
				// BIG_BUTTON_COUNT buttons.
				for (; index < SMALL_BUTTON_COUNT; index++)
				{
					if (this.constantButtonsBig[index] == button)
						break;
				}
				if (index != BIG_BUTTON_COUNT)
				{
					string identifier = button.Name;
					if (identifier.Length > 0)
					{
						if (!this._isEditing)
						{
							this.pushConstant(identifier);
						}
						else
						{
							this.editConstant(identifier);
						}
					}
				}
			}
        }


        /// <summary>
        /// After the push the stack display and quick constant display are refreshed, and the UI
        /// returns to the main keys.
        /// </summary>
        private void pushConstant(string constantIdentifier)
        {
            _constantsLibrary.pushConstant(constantIdentifier);
            this._inputOutput.updateStackDisplay();
            this._inputOutput.quickConstantChanged();
            this._inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }


        /// <summary>
        /// Opens the EditForm form to edit the clicked user constant.
        /// </summary>
        private void editConstant(string constantIdentifier)
        {
            // The top stack value is offered to the edit form as a string; it stays empty when the
            // stack is empty and TooFewArgumentsException is thrown.
            string topStackvalueAsString = "";
            try
            {
				topStackvalueAsString = this._inputOutput.getValueAsString(this._inputOutput.getTopStackValue());
            }
            catch (TooFewArgumentsException)
            {
                // no further action
            }
            // The identifier comes from a button Name set from a constant of the current library.
            Constant constant = this._constantsLibrary.getConstantByIdentifier(constantIdentifier);
			// The value is formatted through InputOutput, so the form shows it in the calculator's
			// current number format.
			EditForm editForm = new EditForm(constant.Name, this._inputOutput.getValueAsString(new DoubleValue(constant.Value)), constant.Unit, constant.Abbreviation, topStackvalueAsString);
            if (DialogResult.OK == editForm.ShowDialog())
            {
                if (editForm.Label.Length > 0) // if length is zero, the constant is not changed
                {
                    // The Constant object inside the library list is changed in place, so
                    // ConstantsLibrary.saveUserConstants later writes the new fields.
                    constant.Name = editForm.Label;
                    constant.Unit = editForm.Unit;
                    constant.Value = editForm.Value;
                    constant.Abbreviation = editForm.Abbreviation;
                    // Buttons show abbreviation, name or value, so they are refilled after an
                    // edit.
                    this.constantPageChanged();

                }
            }
            editForm.Dispose();
            // Edit mode ends after every edit, whether the dialog was confirmed or cancelled.
            this.setEditMode(false);
        }

        private void buttonCurrentConstantPage_Click(object sender, EventArgs e)
        {
            incrementButtonPage();
        }

        /// <summary>
        /// Advances the page of the shown library in the shown view, from the last page back to
        /// the first.
        /// </summary>
        private void incrementButtonPage()
        {
            // Example: with 3 pages, page index 2 becomes (2 + 1) % 3 = 0.
            int selectedConstantType = _userActive ? USER : FIXED;
            if (_displayState == DisplayState.SMALL_BUTTONS)
            {
                _currentSmallButtonPage[selectedConstantType] = (_currentSmallButtonPage[selectedConstantType] + 1) % _maxSmallButtonPage[selectedConstantType];
            }
            else
            {
                _currentBigButtonPage[selectedConstantType] = (_currentBigButtonPage[selectedConstantType] + 1) % _maxBigButtonPage[selectedConstantType];
            }
            constantPageChanged();
        }

        private void buttonDisplay_Click(object sender, EventArgs e)
        {
            // Enum arithmetic moves to the next state; reaching MAX_DISPLAY_STATE wraps back to
            // SMALL_BUTTONS.
            _displayState++;
            if (_displayState == DisplayState.MAX_DISPLAY_STATE)
            {
                _displayState = DisplayState.SMALL_BUTTONS;
            }
            updateDisplayStateButton();
            constantPageChanged();
        }
        private void updateLibrarySelectionButtons()
        {
            // The page button doubles as the selector for the read-only library, so it is
            // highlighted when the user library is not.
            buttonCurrentConstantPage.Selected = !_userActive;
            buttonUser.Selected = _userActive;
            // Edit is only enabled for the user library; Invalidate forces the button to redraw
            // with its new state.
            buttonEdit.Enabled = _userActive;
            buttonEdit.Invalidate();
        }
        private void updateDisplayStateButton()
        {
            switch (_displayState)
            {
                case DisplayState.SMALL_BUTTONS:
                    // The dots mark which of the three views is active by their position in the
                    // label.
                    this.buttonDisplay.Text = "Disp Short··";
                    break;
                case DisplayState.LONG_BUTTONS:
                    this.buttonDisplay.Text = "Disp ·Long·";
                    break;
                case DisplayState.VALUE_BUTTONS:
                    this.buttonDisplay.Text = "Disp ··Value";
                    break;
            }
        }
        private void buttonUser_Click(object sender, EventArgs e)
        {
            // The page arrays are indexed by library, so toggling restores the page last shown for
            // that library.
            _userActive = !_userActive;
            // Only user constants can be edited, so a switch of library ends edit mode.
            setEditMode(false);
            constantPageChanged();
            updateLibrarySelectionButtons();
        }

        private void buttonEdit_Click(object sender, EventArgs e)
        {
            // Each click toggles edit mode and the Edit button's highlight with it.
            setEditMode(!_isEditing);
        }
        private void setEditMode(bool editMode)
        {
            _isEditing = editMode;
            buttonEdit.Selected = _isEditing;
        }
        private static void showButtons(MultilineButton[] buttons)
        {
            foreach (MultilineButton button in buttons)
            {
                button.Visible = true;
            }
        }

		private static void hideButtons(MultilineButton[] buttons)
        {
            foreach (MultilineButton button in buttons)
            {
                button.Visible = false;
            }
        }
        /// <summary>
        /// Changes the visible constant page (if necessary).
        /// </summary>
        public void constantPageChanged()
        {
            int selectedConstantType;
            if (_userActive)
            {
                selectedConstantType = USER;
            }
            else
            {
                selectedConstantType = FIXED;
            }

            if (_displayState == DisplayState.SMALL_BUTTONS)
            {
                showButtons(constantButtonsSmall);
                hideButtons(constantButtonsBig);
                // The label shows a one-based page and the page count, for example "2/3".
                buttonCurrentConstantPage.Text = (_currentSmallButtonPage[selectedConstantType] + 1) + "/" + _maxSmallButtonPage[selectedConstantType];
            }
            else
            {
                showButtons(constantButtonsBig);
                hideButtons(constantButtonsSmall);
                buttonCurrentConstantPage.Text = (_currentBigButtonPage[selectedConstantType] + 1) + "/" + _maxBigButtonPage[selectedConstantType];
            }

            if (_displayState == DisplayState.SMALL_BUTTONS)
            {
                // The first constant on a page is page times buttons per page; page 2 of the small
                // view starts at index 32.
                int _currentConstantIndex = (_currentSmallButtonPage[selectedConstantType]) * SMALL_BUTTON_COUNT;

                for (int _currentButtonIndex = 0; _currentButtonIndex < SMALL_BUTTON_COUNT; _currentButtonIndex++)
                {
                    Constant _constant = null;
                    // With 37 constants on page 2, buttons 0 to 4 get constants 32 to 36 and
                    // buttons 5 to 15 are cleared.
                    if (_currentConstantIndex < (_userActive ? _constantsLibrary.getUserCount() : _constantsLibrary.getCount()))
                    {
                        _constant = _userActive ? _constantsLibrary.getUserConstant(_currentConstantIndex) : _constantsLibrary.getConstant(_currentConstantIndex);
                    }
                    if (_constant != null)
                    {
                        constantButtonsSmall[_currentButtonIndex].Name = _constant.Identifier;
                        constantButtonsSmall[_currentButtonIndex].Text = _constant.Abbreviation;
                    }
                    else
                    {
                        // Clearing both Name and Text makes the click handler ignore the button.
                        constantButtonsSmall[_currentButtonIndex].Name = "";
                        constantButtonsSmall[_currentButtonIndex].Text = "";
                    }

                    _currentConstantIndex++;
                }
            }
            else
            {
                int _currentConstantIndex = (_currentBigButtonPage[selectedConstantType]) * BIG_BUTTON_COUNT;

                for (int _currentButtonIndex = 0; _currentButtonIndex < BIG_BUTTON_COUNT; _currentButtonIndex++)
                {
                    Constant _constant = null;
                    if (_currentConstantIndex < (_userActive ? _constantsLibrary.getUserCount() : _constantsLibrary.getCount()))
                    {
                        _constant = _userActive ? _constantsLibrary.getUserConstant(_currentConstantIndex) : _constantsLibrary.getConstant(_currentConstantIndex);
                    }
                    if (_constant != null)
                    {
                        constantButtonsBig[_currentButtonIndex].Name = _constant.Identifier;
                        // LONG_BUTTONS shows the name; VALUE_BUTTONS shows the value in the
                        // current number format with the unit.
                        if (_displayState == DisplayState.LONG_BUTTONS)
                        {
                            constantButtonsBig[_currentButtonIndex].Text = _constant.Abbreviation + ": " + _constant.Name;
                        }
                        else
                        {
                            constantButtonsBig[_currentButtonIndex].Text = _constant.Abbreviation + ": " + this._inputOutput.getValueAsString(new DoubleValue(_constant.Value)) + " " + _constant.Unit;
                        }
                    }
                    else
                    {
                        constantButtonsBig[_currentButtonIndex].Name = "";
                        constantButtonsBig[_currentButtonIndex].Text = "";
                    }

                    _currentConstantIndex++;
                }
            }
        }
    }
}
