using System;
using System.Windows.Forms;
using System.Drawing;

namespace YaRPNCalc
{
    /// <summary>
    /// Base for the calculator's button panels: owns one Panel that subclasses fill with buttons
    /// and add to the form's controls.
    /// </summary>
    public class BasePanel
    {
        protected Panel _panel;

        public BasePanel()
        {
            _panel = new Panel();
        }

        /// <summary>
		/// Hides this Panel.
		/// </summary>
        public virtual void hide()
        {
            _panel.Visible = false;
        }

		/// <summary>
		/// Makes this Panel visible.
		/// </summary>
        public void show()
        {
            _panel.Visible = true;
        }

		
		/// <summary>
		/// Initializes the Panel.
		/// </summary>
        protected void initialize()
        {
            // Both layouts start the panel hidden below the top 56 pixels; any other orientation
            // value leaves the bounds and visibility untouched.
            switch (Orientation.getOrientation())
            {
                case Orientation.OrientationValue.Portrait:
                    this._panel.Bounds = new Rectangle(0, 56, 240, 212);
                    this._panel.Visible = false;
                    break;
                case Orientation.OrientationValue.Square:
                    this._panel.Bounds = new Rectangle(0, 56, 240, 132);
                    this._panel.Visible = false;
                    break;
            }
        }


		/// <summary>
		/// Initializes the buttons of a Panel to a grid which matches the size of the MultilineButtonsPanel.
		/// </summary>
		/// <param name="buttons">The buttons array to use.</param>
		/// <param name="horizontalButtonCount">Number of buttons per row.</param>
		/// <param name="verticalButtonCount">Number of buttons per column.</param>
		/// <param name="buttonSize">The size of the buttons.</param>
		/// <param name="initialX">The top left position of the button grid.</param>
		/// <param name="initialY">The top left position of the button grid.</param>
		/// <param name="color">The color of the button grid.</param>
		/// <param name="panel">The panel to add the buttons to.</param>
		/// <param name="eventHandler">The event handler for a button click event.</param>
        protected static void initializeButtons(MultilineButton[] buttons, int horizontalButtonCount, int verticalButtonCount, MultilineButton.ButtonSize buttonSize, int initialX, int initialY, Color color, Panel panel, EventHandler eventHandler)
        {
            // Gaps between neighbouring buttons; the "Larger" sizes use no horizontal gap, since
            // they are laid out one per row.
            int horizontalDistanceToNextButton = 0;
            int verticalDistanceToNextButton = 0;
            switch (buttonSize)
            {
                case MultilineButton.ButtonSize.Big:
                    horizontalDistanceToNextButton = 6;
                    verticalDistanceToNextButton = 4;
                    break;
                case MultilineButton.ButtonSize.BigLarger:
                    horizontalDistanceToNextButton = 0;
                    verticalDistanceToNextButton = 4;
                    break;
                case MultilineButton.ButtonSize.Small:
                    horizontalDistanceToNextButton = 6;
                    verticalDistanceToNextButton = 4;
                    break;
                case MultilineButton.ButtonSize.SmallLarger:
                    horizontalDistanceToNextButton = 0;
                    verticalDistanceToNextButton = 4;
                    break;
            }
            // Fills the array row by row, so index = row * horizontalButtonCount + column. The
            // array must hold at least horizontalButtonCount * verticalButtonCount entries or
            // indexing throws.
            int currentButtonY = initialY;
            int currentButton = 0;
            for (int currentVerticalButton = 0; currentVerticalButton < verticalButtonCount; currentVerticalButton++)
            {
                int currentButtonX = initialX;
                for (int currentHorizontalButton = 0; currentHorizontalButton < horizontalButtonCount; currentHorizontalButton++)
                {
                    buttons[currentButton] = new MultilineButton(new Point(currentButtonX, currentButtonY), color, buttonSize);
                    buttons[currentButton].Click += eventHandler;
                    // Example: Big in portrait starting at x = 3 places columns at 3, 3 + width +
                    // 6, and so on.
                    currentButtonX += MultilineButton.getButtonWith(buttonSize) + horizontalDistanceToNextButton;
                    panel.Controls.Add(buttons[currentButton]);
                    currentButton++;
                }
                currentButtonY += MultilineButton.getButtonHeight(buttonSize) + verticalDistanceToNextButton;
            }
        }
    }
}
