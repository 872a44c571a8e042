/*
 * Builds and runs the calculator's main-menu panel. It has buttons for number base, display mode,
 * precision, angle mode, date format, two stored toggles, stack actions, an about box and exit.
 * The constructor creates the buttons in a layout chosen by screen orientation, wires each Click
 * handler, adds the panel to the caller's control collection, and then syncs button states from
 * Settings. Most handlers forward the request to InputOutput. The public *Changed methods only
 * redraw button state, so the caller must update the setting before calling them. Stack handlers
 * change RpnStack, refresh the display and switch back to the main key panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace YaRPNCalc{
    public class MainMenuPanel : BasePanel {
        /// <summary>
        /// Number-base buttons; baseChanged keeps exactly one of these four selected for the DEC,
        /// HEX, OCT and BIN values.
        /// </summary>
        private MultilineButton buttonDec;
        private MultilineButton buttonHex;
        private MultilineButton buttonOct;
        private MultilineButton buttonBin;

        /// <summary>
        /// Display-mode buttons; displayModeChanged selects one of Sci, Eng and Fix, and
        /// buttonNumberOfDigits shows the current precision as text rather than a selected state.
        /// </summary>
        private MultilineButton buttonSci;
        private MultilineButton buttonEng;
        private MultilineButton buttonFix;
        private MultilineButton buttonNumberOfDigits;

        //third row
        private MultilineButton buttonDateFormat;
        /// <summary>
        /// Angle-mode buttons, enabled only while the base is DEC (see baseChanged).
        /// </summary>
        private MultilineButton buttonDeg;
        private MultilineButton buttonRad;



        /// <summary>
        /// Stack action buttons; each handler refreshes the stack display and returns to the main
        /// key panel.
        /// </summary>
        private MultilineButton buttonSwapStack;
        private MultilineButton buttonClearStack;
        private MultilineButton buttonUndoStack;
        private MultilineButton buttonRotateStack;
        private MultilineButton buttonSaveStack;

        /// <summary>
        /// Toggle whose selected state mirrors the "ThousandSeparator" setting, as buttonSaveStack
        /// does for "SaveStack".
        /// </summary>
        private MultilineButton button1000Separator;
        
        private MultilineButton buttonMainMenuAbout;
        private MultilineButton buttonMainMenuExit;


        /// <summary>
        /// Collaborators handed in by the caller and kept for the panel's lifetime; the handlers
        /// use them without null checks.
        /// </summary>
        private InputOutput _inputOutput;
        private RpnStack _stack;
        private Settings _settings;

        /// <summary>
        /// The order matters: the fields must be set before initialize, and initialize must create
        /// the buttons before their Selected and Text values are read from settings below.
        /// </summary>
        public MainMenuPanel(
            InputOutput inputOutput,
            RpnStack stack,
            Control.ControlCollection controls,
            Settings settings)
        {
            _inputOutput = inputOutput;
            _stack = stack;
            _settings = settings;

            initialize(controls);

            // Reads the stored toggles so both buttons show the persisted state from the first
            // paint, before the user clicks either one.
            buttonSaveStack.Selected = _settings.getSettingAsBool("SaveStack");
            button1000Separator.Selected = _settings.getSettingAsBool("ThousandSeparator");
            // Besides setting the date button label, this also pushes the stored format into
            // InputOutput, so startup and later clicks use the same path.
            dateFormatChanged();
        }

        /// <summary>
        /// changes Base without changing the corresponding setting. Has to be done before.
        /// </summary>
        /// <param name="currentBase"></param>
        public void baseChanged(Base currentBase)
        {

            //Sci and Eng are only available in base DEC
            if (Base.DEC == currentBase)
            {
                buttonSci.Enabled = true;
                buttonEng.Enabled = true;
                buttonRad.Enabled = true;
                buttonDeg.Enabled = true;
            }
            else
            {
                buttonSci.Enabled = false;
                buttonEng.Enabled = false;
                buttonRad.Enabled = false;
                buttonDeg.Enabled = false;
            }

            //unselect all
            buttonDec.Selected = false;
            buttonHex.Selected = false;
            buttonOct.Selected = false;
            buttonBin.Selected = false;
            
            switch (currentBase)
            {
                case Base.DEC:
                    buttonDec.Selected = true;
                    break;
                case Base.HEX:
                    buttonHex.Selected = true;
                    break;
                case Base.OCT:
                    buttonOct.Selected = true;
                    break;
                case Base.BIN:
                    buttonBin.Selected = true;
                    break;
            }
        }

        /// <summary>
        /// changes display mode without changing the corresponding setting. Has to be done before.
        /// </summary>
        /// <param name="currentDisplayMode"></param>
        public void displayModeChanged(DisplayMode currentDisplayMode)
        {
            buttonSci.Selected = false;
            buttonEng.Selected = false;
            buttonFix.Selected = false;
            switch (currentDisplayMode)
            {
                case DisplayMode.SCI:
                    buttonSci.Selected = true;
                    break;
                case DisplayMode.ENG:
                    buttonEng.Selected = true;
                    break;
                case DisplayMode.FIX:
                    buttonFix.Selected = true;
                    break;
            }

        }

        //updates the Button showing the number of digits
        public void numberOfDigitsChanged(Base currentBase, int doublePrecision, IntegerPrecision integerPrecision)
        {
            if (Base.DEC == currentBase)
            {
                if (-1 == doublePrecision)
                {
                    buttonNumberOfDigits.Text = "F";

                }
                else
                {
                    buttonNumberOfDigits.Text = doublePrecision.ToString();
                }
            }
            else
            {
                // An IntegerPrecision value other than these three leaves the previous label
                // unchanged.
                switch (integerPrecision)
                {
                    case IntegerPrecision.Int8:
                        buttonNumberOfDigits.Text = "8";
                        break;
                    case IntegerPrecision.Int16:
                        buttonNumberOfDigits.Text = "16";
                        break;
                    case IntegerPrecision.Int32:
                        buttonNumberOfDigits.Text = "32";
                        break;
                }
            }
        }

        /// <summary>
        /// changes angle mode resp. it's selected state without changing the corresponding setting. Has to be done before.
        /// </summary>
        /// <param name="currentAngleMode"></param>
        public void angleModeChanged(AngleMode currentAngleMode)
        {
            //unselect all
            buttonDeg.Selected = false;
            buttonRad.Selected = false;
            
            switch (currentAngleMode){
                case AngleMode.DEG:
                    buttonDeg.Selected = true;
                    break;
                case AngleMode.RAD:
                    buttonRad.Selected = true;
                    break;
            }
        }

        /// <summary>
        /// Maps the stored "DateFormat" value to the label on the date button and passes the same
        /// value to InputOutput. An unrecognised value gets the dmy label, but the raw string is
        /// still passed on unchanged.
        /// </summary>
        private void dateFormatChanged()
        {
            string format =_settings.getSettingAsString("DateFormat");
            switch (format)
            {
                case "dmy":
                    buttonDateFormat.Text = "d.my··";
                    break;
                case "mdy":
                    buttonDateFormat.Text = "·m.dy·";
                    break;
                case "ymd":
                    buttonDateFormat.Text = "··y.md";
                    break;
                default:
                    buttonDateFormat.Text = "d.my··";
                    break;
            }
            _inputOutput.changeDateFormat(format);
        }

        /// <summary>
        /// Builds the buttons for the current orientation, hooks up every Click handler and
        /// registers each button with _panel, then hands _panel to the caller's collection.
        /// </summary>
        private void initialize(Control.ControlCollection controls)
        {
            // The parameterless overload runs before the orientation layout and before any button
            // is added to _panel.
            initialize();
            // Only the Portrait and Square values create the buttons; everything after this switch
            // assumes one of the two layout methods has run.
            switch (Orientation.getOrientation())
            {
                case Orientation.OrientationValue.Portrait:
                    initializePortrait();
                    break;
                case Orientation.OrientationValue.Square:
                    initializeSquare();
                    break;
            }

            buttonHex.Click += new EventHandler(buttonHex_Click);
            _panel.Controls.Add(buttonHex);

            buttonDec.Click += new EventHandler(buttonDec_Click);
            _panel.Controls.Add(buttonDec);

            buttonBin.Click += new EventHandler(buttonBin_Click);
            _panel.Controls.Add(buttonBin);

            buttonOct.Click += new EventHandler(buttonOct_Click);
            _panel.Controls.Add(buttonOct);

            buttonNumberOfDigits.Click += new EventHandler(buttonNumberOfDigits_Click);
            _panel.Controls.Add(buttonNumberOfDigits);

            buttonFix.Click += new EventHandler(buttonFix_Click);
            _panel.Controls.Add(buttonFix);

            buttonEng.Click += new EventHandler(buttonEng_Click);
            _panel.Controls.Add(buttonEng);

            buttonSci.Click += new EventHandler(buttonSci_Click);
            _panel.Controls.Add(buttonSci);

            buttonRad.Click += new EventHandler(buttonRad_Click);
            _panel.Controls.Add(buttonRad);

            buttonDeg.Click += new EventHandler(buttonDeg_Click);
            _panel.Controls.Add(buttonDeg);

            buttonDateFormat.Click += new EventHandler(buttonDateFormat_Click);
            _panel.Controls.Add(buttonDateFormat);

            buttonSaveStack.Click += new EventHandler(buttonSaveStack_Click);
            _panel.Controls.Add(buttonSaveStack);

            button1000Separator.Click += new EventHandler(button1000Separator_Click);
            _panel.Controls.Add(button1000Separator);

            buttonSwapStack.Click += new EventHandler(buttonSwapStack_Click);
            _panel.Controls.Add(buttonSwapStack);

            buttonClearStack.Click += new EventHandler(buttonClearStack_Click);
            _panel.Controls.Add(buttonClearStack);

            buttonUndoStack.Click += new EventHandler(buttonUndoStack_Click);
            _panel.Controls.Add(buttonUndoStack);

            buttonRotateStack.Click += new EventHandler(buttonRotateStack_Click);
            _panel.Controls.Add(buttonRotateStack);

            buttonMainMenuAbout.Click += new EventHandler(buttonMainMenuAbout_Click);
            _panel.Controls.Add(buttonMainMenuAbout);

            buttonMainMenuExit.Click += new EventHandler(buttonMainMenuExit_Click);
            _panel.Controls.Add(buttonMainMenuExit);




            // The panel joins the caller's controls only after all its buttons are in place.
            controls.Add(_panel);
        }


        /// <summary>
        /// Big-button grid: columns at x = 3, 63, 123, 183 (60 apart) and rows at y = 3, 45, 87,
        /// 129, 171 (42 apart). Each constructor call takes a label, a position, a colour group and
        /// a size.
        /// </summary>
        private void initializePortrait()
        {
            buttonHex = new MultilineButton("Hex", new Point(63, 3), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Big);
            buttonDec = new MultilineButton("Dec", new Point(3, 3), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Big);
            buttonBin = new MultilineButton("Bin", new Point(63, 45), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Big);
            buttonOct = new MultilineButton("Oct", new Point(3, 45), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Big);

            buttonNumberOfDigits = new MultilineButton("Float", new Point(183, 45), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Big);
            buttonFix = new MultilineButton("Fix", new Point(123, 45), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Big);
            buttonEng = new MultilineButton("Eng", new Point(183, 3), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Big);
            buttonSci = new MultilineButton("Sci", new Point(123, 3), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Big);

            // The initial label matches the dmy case; the constructor then replaces it through
            // dateFormatChanged with the label for the stored format.
            buttonDateFormat = new MultilineButton("d.my··", new Point(63, 87), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
            buttonDeg = new MultilineButton("Deg", new Point(123, 87), MultilineButton.AngleModeColor, MultilineButton.ButtonSize.Big);
            buttonRad = new MultilineButton("Rad", new Point(183, 87), MultilineButton.AngleModeColor, MultilineButton.ButtonSize.Big);

            buttonSaveStack = new MultilineButton("Save Stack", new Point(3, 129), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
            button1000Separator = new MultilineButton("1000's Sep", new Point(63, 129), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
            buttonSwapStack = new MultilineButton("Swap", new Point(3, 171), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
            buttonClearStack = new MultilineButton("Clear", new Point(63, 171), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
            buttonUndoStack = new MultilineButton("Undo", new Point(123, 171), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);
            buttonRotateStack = new MultilineButton("Rotate", new Point(123, 129), MultilineButton.StackColor, MultilineButton.ButtonSize.Big);


            // About and Exit use the constructor overload without a colour argument.
            buttonMainMenuAbout = new MultilineButton("About", new Point(183, 129), MultilineButton.ButtonSize.Big);
            buttonMainMenuExit = new MultilineButton("Exit", new Point(183, 171), MultilineButton.ButtonSize.Big);
        }

        /// <summary>
        /// Small-button grid for square screens: columns at x = 3, 51, 99, 147, 195 (48 apart) and
        /// rows at y = 1, 34, 67, 100 (33 apart), giving four rows of five buttons.
        /// </summary>
        private void initializeSquare()
        {
            buttonDec = new MultilineButton("Dec", new Point(3, 1), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Small);
            buttonHex = new MultilineButton("Hex", new Point(51, 1), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Small);
            buttonOct = new MultilineButton("Oct", new Point(3, 34), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Small);
            buttonBin = new MultilineButton("Bin", new Point(51, 34), MultilineButton.NumberSystemColor, MultilineButton.ButtonSize.Small);

            buttonSci = new MultilineButton("Sci", new Point(99, 1), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Small);
            buttonFix = new MultilineButton("Fix", new Point(99, 34), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Small);
            buttonEng = new MultilineButton("Eng", new Point(147, 1), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Small);
            buttonNumberOfDigits = new MultilineButton("Float", new Point(147, 34), MultilineButton.DisplayModeColor, MultilineButton.ButtonSize.Small);

            buttonDeg = new MultilineButton("Deg", new Point(195, 1), MultilineButton.AngleModeColor, MultilineButton.ButtonSize.Small);
            buttonRad = new MultilineButton("Rad", new Point(195, 34), MultilineButton.AngleModeColor, MultilineButton.ButtonSize.Small);

            buttonSaveStack = new MultilineButton("Save Stack", new Point(3, 67), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
            button1000Separator = new MultilineButton("1000's Sep", new Point(51, 67), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
            buttonDateFormat = new MultilineButton("d.my··", new Point(99, 67), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
            buttonSwapStack = new MultilineButton("Swap", new Point(3, 100), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
            buttonClearStack = new MultilineButton("Clear", new Point(51, 100), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
            buttonUndoStack = new MultilineButton("Undo", new Point(99, 100), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);
            buttonRotateStack = new MultilineButton("Rotate", new Point(147, 100), MultilineButton.StackColor, MultilineButton.ButtonSize.Small);


            buttonMainMenuAbout = new MultilineButton("About", new Point(195, 67), MultilineButton.ButtonSize.Small);
            buttonMainMenuExit = new MultilineButton("Exit", new Point(195, 100), MultilineButton.ButtonSize.Small);
        }

        /// <summary>
        /// Clear and Undo act on the stack directly, without first calling acceptInput the way Swap
        /// and Rotate do.
        /// </summary>
        private void buttonClearStack_Click(Object sender, EventArgs e)
        {
            _stack.clear();
            _inputOutput.updateStackDisplay();
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
        private void buttonSwapStack_Click(Object sender, EventArgs e)
        {
            // Takes the entry still being typed before swapping, so a number the user has keyed in
            // counts as one of the two swapped values.
            _inputOutput.acceptInput(false);
            try
            {
                _stack.swap();
            }
            catch (TooFewArgumentsException)
            {
                // A stack with too few entries shows an error instead of throwing; the display is
                // refreshed and the panel switched in either case.
                _inputOutput.showError(Error.TooFewArguments);
            }
            _inputOutput.updateStackDisplay();
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
        private void buttonUndoStack_Click(Object sender, EventArgs e)
        {
            _stack.undo();
            _inputOutput.updateStackDisplay();
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
        private void buttonRotateStack_Click(Object sender, EventArgs e)
        {
            // Rotate gets the same handling as swap, and takes the pending input first too.
            _inputOutput.acceptInput(false);
            try
            {
                _stack.rotate();
            }
            catch (TooFewArgumentsException)
            {
                _inputOutput.showError(Error.TooFewArguments);
            }
            _inputOutput.updateStackDisplay();
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
        /// <summary>
        /// Flips the stored flag and then reads it back, so the button always shows what Settings
        /// actually holds rather than a local guess.
        /// </summary>
        private void buttonSaveStack_Click(Object sender, EventArgs e)
        {
            _settings.setSetting("SaveStack", !_settings.getSettingAsBool("SaveStack"));
            buttonSaveStack.Selected = _settings.getSettingAsBool("SaveStack");
        }
        private void button1000Separator_Click(Object sender, EventArgs e)
        {
            _settings.setSetting("ThousandSeparator", !_settings.getSettingAsBool("ThousandSeparator"));
            button1000Separator.Selected = _settings.getSettingAsBool("ThousandSeparator");
            // The stack display is redrawn because the separator setting changes how the stack
            // values are formatted.
            _inputOutput.updateStackDisplay();
        }



        /// <summary>
        /// The base handlers only call changeBase; InputOutput then updates the setting and,
        /// through baseChanged, the button states.
        /// </summary>
        private void buttonDec_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeBase(Base.DEC);
        }
        private void buttonHex_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeBase(Base.HEX);
        }
        private void buttonOct_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeBase(Base.OCT);
        }
        private void buttonBin_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeBase(Base.BIN);
        }
        private void buttonDeg_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeAngleMode(AngleMode.DEG);
        }
        /// <summary>
        /// Cycles dmy to mdy, mdy to ymd, and ymd back to dmy. An unrecognised stored value
        /// restarts the cycle at mdy. The new value is saved first, because dateFormatChanged reads
        /// it back from Settings.
        /// </summary>
        private void buttonDateFormat_Click(Object sender, EventArgs e)
        {
            string format = _settings.getSettingAsString("DateFormat");
            switch (format)
            {
                case "dmy":
                    _settings.setSetting("DateFormat", "mdy");
                    break;
                case "mdy":
                    _settings.setSetting("DateFormat", "ymd");
                    break;
                case "ymd":
                    _settings.setSetting("DateFormat", "dmy");
                    break;
                default:
                    _settings.setSetting("DateFormat", "mdy");
                    break;
            }
            dateFormatChanged();
        }
        private void buttonRad_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeAngleMode(AngleMode.RAD);
        }
        /// <summary>
        /// The next precision step is chosen inside InputOutput; this panel only shows the result
        /// later, through numberOfDigitsChanged.
        /// </summary>
        private void buttonNumberOfDigits_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeToNextPrecision();
        }
        private void buttonMainMenuAbout_Click(Object sender, EventArgs e)
        {
            //not Orientationdependant
            AboutForm aboutForm = new AboutForm();
            // ShowDialog is modal, so Dispose runs only after the user closes the about box.
            aboutForm.ShowDialog();
            aboutForm.Dispose();
        }
        private void buttonMainMenuExit_Click(Object sender, EventArgs e)
        {
            //quit YaRPCalc
            _inputOutput.saveSettings();
            Application.Exit();
        }

        /// <summary>
        /// After a display mode is chosen, the calculator returns to the main key panel, as it does
        /// after the stack actions.
        /// </summary>
        private void buttonSci_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeDisplayMode(DisplayMode.SCI);
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
        private void buttonEng_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeDisplayMode(DisplayMode.ENG);
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
        private void buttonFix_Click(Object sender, EventArgs e)
        {
            _inputOutput.changeDisplayMode(DisplayMode.FIX);
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }
    }
}
