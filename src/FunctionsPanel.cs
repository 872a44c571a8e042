/*
 * Builds the calculator's function keypad, which has up to three page buttons, a button that
 * cycles layouts and sixteen function buttons. Named decimal layouts are read from
 * FunctionLayouts.txt and, if it exists, from UserFunctionLayouts.txt in the application
 * directory; a Logic layout is built in code. The constructor loads the layouts, restores the
 * saved layout name, creates the buttons for the screen orientation and then calls
 * functionPanelsChanged before functionPanelChanged. Each later switch repeats that order, so the
 * page buttons and page index are settled before the function buttons are filled.
 */
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System;

namespace YaRPNCalc
{
    public class FunctionsPanel : BasePanel
    {
        /// <summary>
        /// Function buttons form a 4 by 4 grid, and functionPanelChanged fills only this many
        /// slots, so functions past the sixteenth on a page never get a button.
        /// </summary>
        private const int SMALL_BUTTON_COUNT = 16;
        /// <summary>
        /// Only the first three pages of a layout get a page button; any further page cannot be
        /// reached.
        /// </summary>
        private const int FUNCTION_PANEL_COUNT = 3;

        private enum FunctionsType { Decimal, Logic};

        /// <summary>
        /// Index of the selected page in the current layout. functionPanelsChanged resets it to 0
        /// when it points at a hidden page button, and it is not reset when the layout changes.
        /// </summary>
        private int _currentFunctionPanel = 0;

        /// <summary>
        /// Decides whether getCurrentFunctionPanels returns the Logic layout or looks up a decimal
        /// layout by name.
        /// </summary>
        private FunctionsType _currentFunctionsType;
        /// <summary>
        /// The decimal layout is tracked by name, not by reference, so every lookup scans the
        /// collection, and a name with no match yields an empty layout.
        /// </summary>
        private string _currentDecimalFunctionPanelsName;
        /// <summary>
        /// Holds FunctionPanels in load order. Names stay unique because addDecimalFunctionLayout
        /// replaces an entry that has the same name.
        /// </summary>
        private System.Collections.ArrayList _decimalFunctionPanelsCollection = new System.Collections.ArrayList();

        private FunctionPanels _logicFunctionPanels;
        private string _currentLogicFunctionPanelsName;

        private MultilineButton[] functionPanelButtons;
        private MultilineButton buttonCurrentFunctionLayout;
        private MultilineButton[] functionButtons;

        private InputOutput _inputOutput;
        private MathLibrary _mathLibrary;

        public FunctionsPanel(InputOutput inputOutput, MathLibrary mathLibrary, Control.ControlCollection controls, Settings settings)
        {
            _inputOutput = inputOutput;
            _mathLibrary = mathLibrary;

            // Layouts must be loaded before the saved name is checked against them. If that name
            // is unknown, the first layout of the default file stays current.
            initializeFunctionPanels();            
            //Load current panel from settings:
            string decimalFunctionLayoutName = settings.getSettingAsString("DecimalFunctionLayoutName");
            if (this.decimalFunctionLayoutExists(decimalFunctionLayoutName)) { _currentDecimalFunctionPanelsName = decimalFunctionLayoutName; };
            
            // The buttons are created here, and functionPanelsChanged and functionPanelChanged
            // index into them, so those two calls must come after this one.
            initialize(controls);

            _currentFunctionsType = FunctionsType.Decimal;

            this.functionPanelsChanged();            
            this.functionPanelChanged();            
        }

        public void storeSettings(Settings settings)
        {
            settings.setSetting("DecimalFunctionLayoutName", _currentDecimalFunctionPanelsName);
        }
        
        private void initializeFunctionPanels()
        {
            this.initializeFunctionPanelsLogic();

            //Load default functions:
            string functionLayoutsFilePath = System.IO.Path.Combine(Settings.getApplicationDirectory(), "FunctionLayouts.txt");
            // The first layout heading in the default file becomes current. If the file is missing
            // or has no heading, this is an empty string.
            string firstFunctionPanelsName = this.loadFunctionLayout(functionLayoutsFilePath);
            _currentDecimalFunctionPanelsName = firstFunctionPanelsName;

            //Load user defined functions:
            string userFunctionLayoutsFilePath = System.IO.Path.Combine(Settings.getApplicationDirectory(), "UserFunctionLayouts.txt");                        
            if (System.IO.File.Exists(userFunctionLayoutsFilePath))
            {                
                // The user file is read after the defaults, so a user layout with a default's name
                // replaces it at the same position. Its return value is ignored, so the starting
                // layout stays the default file's first.
                this.loadFunctionLayout(userFunctionLayoutsFilePath);
            }
        }

        /// <summary>
        /// The Logic layout has one page, "Std", with six functions. It is never added to the
        /// decimal collection, so the layout-cycling button never reaches it.
        /// </summary>
        private void initializeFunctionPanelsLogic()
        {
            _currentLogicFunctionPanelsName = "Logic";
            _logicFunctionPanels = new FunctionPanels(_currentLogicFunctionPanelsName);
            FunctionPanel parentFunctionPanel = _logicFunctionPanels.addFunctionPanel("Std");
            parentFunctionPanel.addFunction("and");
            parentFunctionPanel.addFunction("or");
            parentFunctionPanel.addFunction("xor");
            parentFunctionPanel.addFunction("not");
            parentFunctionPanel.addFunction("lshift");
            parentFunctionPanel.addFunction("rshift");
        }

        /// <summary>
        /// Parses a line-based layout file. "[name]" starts a layout, "(name)" starts a page in it,
        /// and any other line, blank lines included, is a function name for the current page. For
        /// example, the lines "[Sci]", "(Trig)", "sin", "cos" give layout Sci with page Trig
        /// holding sin and cos. Headings with empty names are skipped, so the lines that follow go
        /// on into the previous layout or page.
        /// </summary>
        private string loadFunctionLayout(string functionLayoutFilePath)
        {
            string firstFunctionPanelsName = "";

            try
            {
                StreamReader fileReader = new StreamReader(functionLayoutFilePath);
                FunctionPanels functionPanels = null;
                FunctionPanel functionPanel = null;
                string line = "";
                while ((line = fileReader.ReadLine()) != null)
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        string functionPanelsName = line.Substring(1, line.Length - 2);
                        if (functionPanelsName.Length > 0)
                        {
                            if (firstFunctionPanelsName.Length == 0) { firstFunctionPanelsName = functionPanelsName; }
                            functionPanels = new FunctionPanels(functionPanelsName);
                            // Clearing the page means function lines after a new layout heading,
                            // but before its first page heading, are dropped instead of joining
                            // the previous layout's last page.
                            functionPanel = null;
                            // The layout is stored as soon as its heading is read. The same object
                            // then receives the pages that follow, so the collection entry fills
                            // in place.
                            this.addDecimalFunctionLayout(functionPanels);
                        }
                    }
                    else if (line.StartsWith("(") && line.EndsWith(")"))
                    {
                        // A page heading that comes before any layout heading is ignored.
                        if (functionPanels != null)
                        {                            
                            string functionPanelName = line.Substring(1, line.Length - 2);
                            if (functionPanelName.Length > 0)
                            {
                                functionPanel = functionPanels.addFunctionPanel(functionPanelName);
                            }
                        }
                    }
                    else
                    {
                        if (functionPanel != null)
                        {
                            functionPanel.addFunction(line);
                        }
                    }
                    
                }
                // Only FileNotFoundException is caught; a missing file leaves the collection
                // unchanged and returns an empty string.
                fileReader.Close();
            }
            catch (System.IO.FileNotFoundException)
            {                
            }
            
            return firstFunctionPanelsName;
        }

        private bool decimalFunctionLayoutExists(string layoutName)
        {
            foreach (FunctionPanels functionPanels in _decimalFunctionPanelsCollection)
            {
                if (functionPanels.Name == layoutName) { return true; }
            }
            return false;
        }

        /// <summary>
        /// A layout with a name already present takes the old entry's index, which keeps the
        /// cycling order; a new name is appended.
        /// </summary>
        private void addDecimalFunctionLayout(FunctionPanels newFunctionPanels)
        {
            for (int i = 0; i < _decimalFunctionPanelsCollection.Count; i++)
            {
                FunctionPanels functionPanels = (FunctionPanels)_decimalFunctionPanelsCollection[i];
                if (newFunctionPanels.Name == functionPanels.Name)
                {
                    _decimalFunctionPanelsCollection[i] = newFunctionPanels;
                    return;
                }
            }
            
            _decimalFunctionPanelsCollection.Add(newFunctionPanels);
        }

        /// <summary>
        /// The base initialize runs first; _panel, which BasePanel provides, then receives the
        /// buttons made for the current orientation.
        /// </summary>
        private void initialize(Control.ControlCollection controls)
        {
            this.initialize();

            switch (Orientation.getOrientation())
            {
                case Orientation.OrientationValue.Portrait:
                    initializePortrait();
                    break;
                case Orientation.OrientationValue.Square:
                    initializeSquare();
                    break;
            }

            buttonCurrentFunctionLayout.Click += new System.EventHandler(buttonCurrentFunctionLayout_Click);
            _panel.Controls.Add(buttonCurrentFunctionLayout);
            // Called here because the layouts are already loaded, so the count and the current
            // name are known.
            this.updateCurrentFunctionLayoutButton();

            controls.Add(_panel);
        }

        /// <summary>
        /// Write-only; it just shows or hides the layout-cycling button.
        /// </summary>
        public bool CanChangeFunctionLayout
        {
            set
            {
                this.buttonCurrentFunctionLayout.Visible = value;
            }
        }

        private void initializePortrait()
        {
            functionPanelButtons = new MultilineButton[FUNCTION_PANEL_COUNT];
            initializeButtons(functionPanelButtons, FUNCTION_PANEL_COUNT, 1, MultilineButton.ButtonSize.Big, 3, 3, MultilineButton.PageColor, _panel,
                              new System.EventHandler(buttonFunctionPanel_Click));

            buttonCurrentFunctionLayout = new MultilineButton(new Point(183, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);

            //Create function buttons:
            functionButtons = new MultilineButton[SMALL_BUTTON_COUNT];
            initializeButtons(functionButtons, 4, 4, MultilineButton.ButtonSize.Big, 3, 45, MultilineButton.FunctionColor, _panel,
                              new System.EventHandler(buttonFunction_Click));                       
        }

        private void initializeSquare()
        {
            functionPanelButtons = new MultilineButton[FUNCTION_PANEL_COUNT];
            initializeButtons(functionPanelButtons, 1, FUNCTION_PANEL_COUNT, MultilineButton.ButtonSize.Small, 3, 1, MultilineButton.PageColor, _panel,
                              new System.EventHandler(buttonFunctionPanel_Click));

            buttonCurrentFunctionLayout = new MultilineButton(new Point(3, 100), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
                        

            //Create function buttons:
            functionButtons = new MultilineButton[SMALL_BUTTON_COUNT];
            initializeButtons(functionButtons, 4, 4, MultilineButton.ButtonSize.Small, 51, 1, MultilineButton.FunctionColor, _panel,
                              new System.EventHandler(buttonFunction_Click));
            
        }

        /// <summary>
        /// The button's Name holds its page index as text, set by functionPanelsChanged.
        /// </summary>
        private void buttonFunctionPanel_Click(Object sender, System.EventArgs e)
        {                        
            MultilineButton button = (MultilineButton)sender;
            _currentFunctionPanel = Convert.ToInt32(button.Name);
            this.functionPanelChanged();
        }

        /// <summary>
        /// The button's Name holds the function name that functionPanelChanged assigned to it.
        /// </summary>
        private void buttonFunction_Click(Object sender, System.EventArgs e)
        {
            MultilineButton button = (MultilineButton)sender;

            _inputOutput.acceptInput(false);
            try
            {
                _mathLibrary.executeFunction(button.Name);
            }
            catch (TooFewArgumentsException)
            {
                _inputOutput.showError(Error.TooFewArguments);
            }
            catch (InvalidArgumentException)
            {
                _inputOutput.showError(Error.InvalidArgument);
            }
            // Reached after success or after either of the two caught errors. The stack is redrawn
            // and the main keys come back; any other exception skips these steps.
            _inputOutput.updateStackDisplay();
            _inputOutput.setButtonPanel(ButtonPanel.MainKeys);
        }

        /// <summary>
        /// Finds the current layout by name and moves to the next one, wrapping at the end. For
        /// example, with three layouts and the current one at index 2, index 0 comes next. If no
        /// name matches, only the button text is refreshed.
        /// </summary>
        private void buttonCurrentFunctionLayout_Click(Object sender, System.EventArgs e)
        {
            int layoutCount = _decimalFunctionPanelsCollection.Count;
            for (int i = 0; i < layoutCount; i++)
            {
                FunctionPanels functionPanels = (FunctionPanels)_decimalFunctionPanelsCollection[i];
                if (_currentDecimalFunctionPanelsName == functionPanels.Name)
                {
                    int nextLayoutIndex = i + 1;
                    if (nextLayoutIndex >= layoutCount) { nextLayoutIndex = 0; }
                    FunctionPanels nextFunctionPanels = (FunctionPanels)_decimalFunctionPanelsCollection[nextLayoutIndex];
                    _currentDecimalFunctionPanelsName = nextFunctionPanels.Name;

                    this.functionPanelsChanged();
                    this.functionPanelChanged();
                    break;
                }
            }

            this.updateCurrentFunctionLayoutButton();
        }

        /// <summary>
        /// Builds a 1-based position. The second of three layouts, named Sci, shows "2/3 Sci". If
        /// no name matches, the loop runs out at Count + 1, giving for example "4/3".
        /// </summary>
        private void updateCurrentFunctionLayoutButton()
        {
            int layoutIndex = 1;
            foreach (FunctionPanels functionPanels in _decimalFunctionPanelsCollection)
            {
                if (functionPanels.Name == _currentDecimalFunctionPanelsName) { break; }
                layoutIndex++;
            }
            this.buttonCurrentFunctionLayout.Text = layoutIndex.ToString() + "/" + _decimalFunctionPanelsCollection.Count.ToString()
                                                     + " " + _currentDecimalFunctionPanelsName;                            
        }

        public void showLogicFunctions()
        {
            _currentFunctionsType = FunctionsType.Logic;
            this.setCurrentFunctionsPanel("Logic");
        }

        public void showDecimalFunctions()
        {
            _currentFunctionsType = FunctionsType.Decimal;
            this.setCurrentFunctionsPanel(_currentDecimalFunctionPanelsName);
        }

        /// <summary>
        /// For "Logic" this only refreshes, because getCurrentFunctionPanels decides by
        /// _currentFunctionsType, so callers set the type first. An unknown decimal name changes
        /// nothing.
        /// </summary>
        private void setCurrentFunctionsPanel(string name)
        {
            if ("Logic" == name)
            {
                this.functionPanelsChanged();
                this.functionPanelChanged();
                return;
            }
            
            if (this.decimalFunctionLayoutExists(name))
            {                
                _currentDecimalFunctionPanelsName = name;
                this.functionPanelsChanged();
                this.functionPanelChanged();
                return;
            }
        }

        /// <summary>
        /// Returns a layout without pages when no decimal layout matches the current name, for
        /// example when no layout file gave one.
        /// </summary>
        public FunctionPanels getCurrentFunctionPanels()
        {
            // Otherwise a decimal layout is matched by name.
            if (FunctionsType.Logic == _currentFunctionsType) { return _logicFunctionPanels; }
            foreach (FunctionPanels functionPanels in _decimalFunctionPanelsCollection)
            {
                if (_currentDecimalFunctionPanelsName == functionPanels.Name)
                {
                    return functionPanels;
                }
            }            
            return new FunctionPanels(_currentDecimalFunctionPanelsName);
        }

        /// <summary>
        /// Gives each visible page button its index as Name for buttonFunctionPanel_Click and hides
        /// the rest. For example, with a two-page layout and page 2 selected, button 2 is hidden
        /// and the selection falls back to 0.
        /// </summary>
        private void functionPanelsChanged()
        {
            FunctionPanels currentFunctionPanels = this.getCurrentFunctionPanels();            
            for (int i = 0; i < FUNCTION_PANEL_COUNT; i++)
            {
                if (i < currentFunctionPanels.Count)
                {
                    functionPanelButtons[i].Name = i.ToString();
                    functionPanelButtons[i].Text = currentFunctionPanels[i].Name;
                    functionPanelButtons[i].Visible = true;
                }
                else
                {        
                    functionPanelButtons[i].Visible = false;
                    if (_currentFunctionPanel == i) { _currentFunctionPanel = 0; }
                }        
            }
        }

        public void functionPanelChanged()
        {
            foreach (MultilineButton button in this.functionPanelButtons)
            {
                button.Selected = false;
            }
            // The index is in range because page buttons only ever set values from 0 to 2. With no
            // pages, button 0 is hidden but still marked selected.
            functionPanelButtons[_currentFunctionPanel].Selected = true;

            FunctionPanels currentFunctionPanels = this.getCurrentFunctionPanels();
            
            // A layout without pages shows no function buttons.
            System.Collections.ArrayList functions = _currentFunctionPanel < currentFunctionPanels.Count ? currentFunctionPanels[_currentFunctionPanel].Functions : new System.Collections.ArrayList();
            for (int i = 0; i < SMALL_BUTTON_COUNT; i++)
            {
                if (i < functions.Count)
                {
                    string functionName = (string)functions[i];
                    // Names the math library does not know leave their slot hidden, and later
                    // names are not moved up. For example, the page sin, foo, cos shows sin in
                    // slot 0, nothing in slot 1 and cos in slot 2.
                    if (_mathLibrary.functionExists(functionName))
                    {
                        functionButtons[i].Name = functionName;
                        functionButtons[i].Text = _mathLibrary.getSymbol(functionName);
                        functionButtons[i].Visible = true;   
                    }
                    else
                    {
                        // Clearing Name keeps a hidden slot from holding a stale function name.
                        functionButtons[i].Name = "";
                        functionButtons[i].Visible = false;                        
                    }
                }
                else
                {
                    functionButtons[i].Name = "";
                    functionButtons[i].Visible = false;
                }
            }            
        }
        
        
    }
}
