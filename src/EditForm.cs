/*
 * A borderless dialog on a wheat-colored frame for editing a label and, depending on the
 * constructor, a numeric value, a unit and an abbreviation. The designer code creates every field
 * hidden, and each initialize helper shows only its own label and text box. A FROM STACK button
 * copies a supplied stack text into the value box. The menu's OK and Cancel set DialogResult, and
 * the caller then reads the typed text back through the read-only properties. In portrait
 * orientation the soft input panel is turned on while the form is open and turned off when it
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using System.Globalization;
using System.Text;

namespace YaRPNCalc
{
	/// <summary>
	/// Summary description for EditForm.
	/// </summary>
	public class EditForm : System.Windows.Forms.Form
	{
	    private Label labelValue;
	    private Label labelLabel;
	    private Label labelUnit;
	    private TextBox textBoxLabel;
	    private TextBox textBoxValue;
	    private TextBox textBoxUnit;
	    private MainMenu mainMenuEditForm;
	    private MultilineButton buttonFromStack;
	    private YaRPNCalc.FrameControl frame;
	    private MenuItem menuItemCancel;
	    private MenuItem menuItemOK;
	    /// <summary>
	    /// The text that FROM STACK copies into the value box; the button is disabled when this is
	    /// empty.
	    /// </summary>
	    private string _stackValue;
	    private TextBox textBoxAbbreviation;
	    private Label labelAbbreviation;
	    private InputPanel inputPanelEditForm;
	    
	    public string Label
	    {
	    	get
	    	{
	    		return this.textBoxLabel.Text;
	    	}
	    }
	    
	    public double Value
	    {
	    	get
	    	{
				StringBuilder stringBuilder = new StringBuilder(this.textBoxValue.Text);
				if (CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator.Length == 1)
				{
					for (int i = stringBuilder.Length - 1; i >= 0; i--)
					{
						if (stringBuilder[i] == CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0])
						{
							stringBuilder.Remove(i, 1);
						}
					}
				}
	    		return Convert.ToDouble(stringBuilder.ToString());
	    	}
	    }

	    public string Unit
	    {
	    	get
	    	{
	    		return this.textBoxUnit.Text;
	    	}
	    }

	    public string Abbreviation
	    {
	    	get
	    	{
	    		return this.textBoxAbbreviation.Text;
	    	}
	    }

	    public EditForm(string label)
		{
			initialize();
			initializeLabel(label);
		}

		/// <summary>
		/// _stackValue must be assigned before initializeValue runs, because that method reads its
		/// Length.
		/// </summary>
		public EditForm(string label, string value, string stackValue)
		{
			_stackValue = stackValue;
			initialize();
			initializeLabel(label);
			initializeValue(value);
		}
		
		public EditForm(string label, string value, string unit, string abbreviation, string stackValue)
		{
			_stackValue = stackValue;
			initialize();
			initializeLabel(label);
			initializeValue(value);
			initializeUnit(unit);
			initializeAbbreviation(abbreviation);
		}

		/// <summary>
		/// Selecting all the text and focusing the box means the first keystroke replaces the old
		/// label.
		/// </summary>
		private void initializeLabel(string label)
		{
			this.labelLabel.Visible = true;
			this.textBoxLabel.Text = label;
			this.textBoxLabel.Visible = true;
			this.textBoxLabel.SelectAll();
			this.textBoxLabel.Focus();
		}

		private void initializeValue(string value)
		{
			this.labelValue.Visible = true;
			this.textBoxValue.Text = value;
			this.textBoxValue.Visible = true;
			this.buttonFromStack.Visible = true;
			// With no stack text there is nothing to copy, so the button is disabled.
			if (0 == _stackValue.Length)
			{
				this.buttonFromStack.Enabled = false;
			}
		}

		private void initializeUnit(string unit)
		{
			this.labelUnit.Visible = true;
			this.textBoxUnit.Text = unit;
			this.textBoxUnit.Visible = true;
		}

		private void initializeAbbreviation(string abbreviation)
		{
			this.labelAbbreviation.Visible = true;
			this.textBoxAbbreviation.Text = abbreviation;
			this.textBoxAbbreviation.Visible = true;
		}

		private void initialize()
		{
			this.InitializeComponent();
			this.frame = new FrameControl(Color.Wheat, true);
			this.frame.Bounds = new Rectangle(2, 0, 236, 123);
			// Portrait gets the big button at (176,28) and Square gets the small one at (176,32).
			switch (Orientation.getOrientation())
			{
				case Orientation.OrientationValue.Portrait:
					this.buttonFromStack = new MultilineButton("FROM STACK", new System.Drawing.Point(176,28), MultilineButton.ButtonSize.Big);
					break;
				case Orientation.OrientationValue.Square:
					this.buttonFromStack = new MultilineButton("FROM STACK", new System.Drawing.Point(176,32), MultilineButton.ButtonSize.Small);
					break;
			}
			this.buttonFromStack.Visible = false;
			buttonFromStack.Click += new EventHandler(buttonFromStack_Click);
			// The frame is added after all other controls, so it sits behind them and acts as the
			// dialog's background.
			this.Controls.Add(this.buttonFromStack);		
			this.Controls.Add(this.frame);
			// The labels get the frame's color so that they blend into it.
			this.labelLabel.BackColor = Color.Wheat;
			this.labelValue.BackColor = Color.Wheat;
			this.labelUnit.BackColor = Color.Wheat;
			this.labelAbbreviation.BackColor = Color.Wheat;
			// The soft input panel is enabled only in portrait orientation; OnClosed turns it off
			// again.
			if (Orientation.OrientationValue.Portrait == Orientation.getOrientation())
			{
				this.inputPanelEditForm.Enabled = true;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
				base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelValue = new Label();
			this.labelLabel = new Label();
			this.labelUnit = new Label();
			this.textBoxLabel = new TextBox();
			this.textBoxValue = new TextBox();
			this.textBoxUnit = new TextBox();
			this.inputPanelEditForm = new InputPanel();
			this.mainMenuEditForm = new MainMenu();
			this.menuItemCancel = new MenuItem();
			this.menuItemOK = new MenuItem();
			this.textBoxAbbreviation = new TextBox();
			this.labelAbbreviation = new Label();
			// 
			// labelValue
			// 
			this.labelValue.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.labelValue.Bounds = new Rectangle(10, 37, 50, 20);
			this.labelValue.Text = "Value:";
			this.labelValue.Visible = false;
			// 
			// labelLabel
			// 
			this.labelLabel.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.labelLabel.Bounds = new Rectangle(10, 7, 50, 20);
			this.labelLabel.Text = "Label:";
			this.labelLabel.Visible = false;
			// 
			// labelUnit
			// 
			this.labelUnit.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.labelUnit.Bounds = new Rectangle(10, 67, 50, 20);
			this.labelUnit.Text = "Unit:";
			this.labelUnit.Visible = false;
			// 
			// textBoxLabel
			// 
			this.textBoxLabel.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.textBoxLabel.Bounds = new Rectangle(58, 5, 110, 24);
			this.textBoxLabel.Text = "textBoxLabel";
			this.textBoxLabel.Visible = false;
			// 
			// textBoxValue
			// 
			this.textBoxValue.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.textBoxValue.Bounds = new Rectangle(58, 35, 110, 24);
			this.textBoxValue.Text = "textBoxValue";
			this.textBoxValue.Visible = false;
			// 
			// textBoxUnit
			// 
			this.textBoxUnit.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.textBoxUnit.Bounds = new Rectangle(58, 65, 110, 24);
			this.textBoxUnit.Text = "textBoxUnit";
			this.textBoxUnit.Visible = false;
			// 
			// mainMenuEditForm
			// 
			this.mainMenuEditForm.MenuItems.Add(this.menuItemCancel);
			this.mainMenuEditForm.MenuItems.Add(this.menuItemOK);
			// 
			// menuItemCancel
			// 
			this.menuItemCancel.Text = "Cancel";
			this.menuItemCancel.Click += new EventHandler(this.menuItemCancel_Click);
			// 
			// menuItemOK
			// 
			this.menuItemOK.Text = "OK";
			this.menuItemOK.Click += new EventHandler(this.menuItemOK_Click);
			// 
			// textBoxAbbreviation
			// 
			this.textBoxAbbreviation.Font = new Font("Tahoma", 11F, FontStyle.Regular);
			this.textBoxAbbreviation.Bounds = new Rectangle(58, 95, 110, 24);
			this.textBoxAbbreviation.Text = "textBoxAbbreviation";
			this.textBoxAbbreviation.Visible = false;
			// 
			// labelAbbreviation
			// 
			this.labelAbbreviation.Font = new Font("Tahoma", 10F, FontStyle.Bold);
			this.labelAbbreviation.Bounds = new Rectangle(10, 97, 50, 20);
			this.labelAbbreviation.Text = "Abbr:";
			this.labelAbbreviation.Visible = false;
			// 
			// EditForm
			// 
			this.ClientSize = new Size(240, 124);
			this.Controls.Add(this.textBoxLabel);
			this.Controls.Add(this.textBoxValue);
			this.Controls.Add(this.textBoxUnit);
			this.Controls.Add(this.textBoxAbbreviation);
			this.Controls.Add(this.labelLabel);
			this.Controls.Add(this.labelValue);
			this.Controls.Add(this.labelUnit);
			this.Controls.Add(this.labelAbbreviation);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Menu = this.mainMenuEditForm;
			this.Text = "YaRPNcalc";
			switch (Orientation.getOrientation())
			{
				case Orientation.OrientationValue.Portrait:
					this.Location = new Point(0,85);
					break;
				case Orientation.OrientationValue.Square:
					this.Location = new Point(0,83);
					break;
			}
		}
		#endregion
			private void buttonFromStack_Click(object sender, System.EventArgs e)
			{
				// Overwrites whatever was typed in the value box with the stack text.
				this.textBoxValue.Text = _stackValue;
			}

			private void menuItemOK_Click(object sender, System.EventArgs e)
			{
				// Setting DialogResult closes a form shown with ShowDialog and hands that result
				// to the caller.
				this.DialogResult = DialogResult.OK;
			}

			private void menuItemCancel_Click(object sender, System.EventArgs e)
			{
				this.DialogResult = DialogResult.Cancel;
			}

			protected override void OnClosed(EventArgs e)
			{
				// Hides the soft input panel so that it does not stay up after the dialog is gone.
				this.inputPanelEditForm.Enabled = false;
				base.OnClosed(e);
			}
	}
}
