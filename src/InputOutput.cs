/*
 * Contract between the stack logic and its user interface: taking input, showing errors and the
 * stack, switching panels, bases, modes and precision, and formatting values as text.
 */
namespace YaRPNCalc
{
	public interface InputOutput
	{
		void acceptInput(bool updateDisplay);
		void showError(Error error);
		void updateStackDisplay();
		void setButtonPanel(ButtonPanel buttonPanel);
		void saveSettings();
		void changeBase(Base newBase);
		void changeAngleMode(AngleMode newAngleMode);
		void changeDisplayMode(DisplayMode newDisplayMode);
		void changeToNextPrecision();
		void changeDateFormat(string dateFormat);
		string getValueAsString(Value value);
		Value getTopStackValue();
		void quickConstantChanged();
		void referenceConversionChanged();
	}
}
