/*
 * Builds the conversion key page and drives ConversionLibrary from it. Four category buttons show
 * one page of categories, either from the built-in list paged four at a time or from the single
 * user page. Twelve conversion buttons show the selected category's conversions.
 * conversionCategorySetChanged refreshes the category row and then calls conversionsChanged, which
 * relabels the conversion buttons and picks a reference when none is set. Handlers that change the
 * library, page or category first null both references so that a fresh default is chosen. Switch
 * and edit modes are one-shot flags, cleared after use or when the panel hides.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace YaRPNCalc
{
	public class ConversionPanel : BasePanel
	{
		/// <summary>
		/// Restored indices are clamped; for example, a saved page beyond the current built-in page
		/// count falls back to page 0.
		/// </summary>
		public ConversionPanel(InputOutput inputOutput, ConversionLibrary conversionLibrary, Control.ControlCollection controls, Settings settings)
		{
			_inputOutput = inputOutput;
			_conversionLibrary = conversionLibrary;
			_currentConversionCategorySet = settings.getSettingAsInt("ConversionCategorySet", 0);
			_currentConversionCategoryIndex = settings.getSettingAsInt("ConversionCategoryIndex", 0);
			_userActive = settings.getSettingAsBool("UserConversionActive");

			ArrayList conversionCategories = _conversionLibrary.ConversionCategories;
			if (_currentConversionCategorySet >= getCategorySetCount(conversionCategories, CATEGORY_BUTTON_COUNT))
			{
				_currentConversionCategorySet = 0;
			}
			if (_currentConversionCategoryIndex >= CATEGORY_BUTTON_COUNT)
			{
				_currentConversionCategoryIndex = 0;
			}

			// initialize must run before the refresh calls, because they write to the buttons it
			// creates.
			initialize(controls);
			conversionCategorySetChanged();
			updateLibrarySelectionButtons();
		}

		public void storeSettings(Settings settings)
		{
			settings.setSetting("ConversionCategorySet", _currentConversionCategorySet);
			settings.setSetting("ConversionCategoryIndex", _currentConversionCategoryIndex);
			settings.setSetting("UserConversionActive", _userActive);
		}

		private const int CATEGORY_BUTTON_COUNT = 4;
		private const int CONVERSION_BUTTON_COUNT = 12;

		private int _currentConversionCategorySet = 0;
		private int _currentConversionCategoryIndex = 0;

		/// <summary>
		/// Each button's Text is the shown label; for conversion buttons, Name holds the key passed
		/// to ConversionLibrary.
		/// </summary>
		private MultilineButton[] converionsCategoryButtons;
		private MultilineButton[] conversionButtons;
		private MultilineButton buttonCurrentCatgorySet;
		private MultilineButton buttonSwitch;
		private MultilineButton buttonUser;
		private MultilineButton buttonEdit;
		private FrameControl frameUserEditConnection;

		/// <summary>
		/// While set, the next conversion press only reassigns the current reference instead of
		/// converting the stack.
		/// </summary>
		private bool _switchReferenceConversion = false;

		private bool _userActive = false;
		private bool _isEditing = false;

		private InputOutput _inputOutput;
		private ConversionLibrary _conversionLibrary;

		/// <summary>
		/// Portrait places the page, User, Edit and Change Ref buttons along the top, and Square
		/// stacks them in a left column; the category and conversion grids move to match.
		/// </summary>
		private void initialize(Control.ControlCollection controls)
		{
			initialize();
			switch (Orientation.getOrientation())
			{
				case Orientation.OrientationValue.Portrait:
					initializePortrait();
					break;
				case Orientation.OrientationValue.Square:
					initializeSquare();
					break;
			}

			buttonCurrentCatgorySet.Click += new EventHandler(buttonCurrentCatgorySet_Click);
			buttonUser.Click += new EventHandler(buttonUser_Click);
			buttonEdit.Click += new EventHandler(buttonEdit_Click);
			buttonSwitch.Click += new EventHandler(buttonConversionSwitch_Click);

			_panel.Controls.Add(buttonCurrentCatgorySet);
			_panel.Controls.Add(buttonSwitch);
			_panel.Controls.Add(buttonUser);
			_panel.Controls.Add(buttonEdit);
			_panel.Controls.Add(frameUserEditConnection);
			controls.Add(_panel);
		}

		private void initializePortrait()
		{
			converionsCategoryButtons = new MultilineButton[CATEGORY_BUTTON_COUNT];
			initializeButtons(converionsCategoryButtons, CATEGORY_BUTTON_COUNT, 1, MultilineButton.ButtonSize.Big, 3, 45, MultilineButton.ConversionCategoryColor, _panel, new EventHandler(buttonConversionCategory_Click));

			conversionButtons = new MultilineButton[CONVERSION_BUTTON_COUNT];
			// The 4 x 3 grid gives twelve conversion buttons, matching the twelve entries every
			// user category holds.
			initializeButtons(conversionButtons, 4, 3, MultilineButton.ButtonSize.Big, 3, 87, MultilineButton.ConversionColor, _panel, new EventHandler(buttonConversion_Click));

			buttonCurrentCatgorySet = new MultilineButton(new Point(3, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
			buttonUser = new MultilineButton("User", new Point(63, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
			buttonEdit = new MultilineButton("Edit", new Point(123, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
			buttonSwitch = new MultilineButton("Change Ref", new Point(183, 3), MultilineButton.PageColor, MultilineButton.ButtonSize.Big);
			// A thin frame joining the User and Edit buttons: 6x1 in portrait, 1x6 in square.
			frameUserEditConnection = new FrameControl(Color.Transparent, true);
			frameUserEditConnection.Bounds = new Rectangle(117, 22, 6, 1);
		}

		private void initializeSquare()
		{
			converionsCategoryButtons = new MultilineButton[CATEGORY_BUTTON_COUNT];
			initializeButtons(converionsCategoryButtons, CATEGORY_BUTTON_COUNT, 1, MultilineButton.ButtonSize.Small, 51, 1, MultilineButton.ConversionCategoryColor, _panel, new EventHandler(buttonConversionCategory_Click));

			conversionButtons = new MultilineButton[CONVERSION_BUTTON_COUNT];
			initializeButtons(conversionButtons, 4, 3, MultilineButton.ButtonSize.Small, 51, 34, MultilineButton.ConversionColor, _panel, new EventHandler(buttonConversion_Click));

			buttonCurrentCatgorySet = new MultilineButton(new Point(3, 1), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
			buttonUser = new MultilineButton("User", new Point(3, 34), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
			buttonEdit = new MultilineButton("Edit", new Point(3, 67), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
			buttonSwitch = new MultilineButton("Change Ref", new Point(3, 100), MultilineButton.PageColor, MultilineButton.ButtonSize.Small);
			frameUserEditConnection = new FrameControl(Color.Transparent, true);
			frameUserEditConnection.Bounds = new Rectangle(24, 63, 1, 6);
		}

		/// <summary>
		/// Leaving the page cancels pending switch and edit modes, so the page reopens in normal
		/// mode.
		/// </summary>
		public override void hide()
		{
			base.hide();
			setSwitchReference(false);
			setEditMode(false);
		}

		private void buttonConversionSwitch_Click(object sender, EventArgs e)
		{
			setSwitchReference(!_switchReferenceConversion);
		}

		private void buttonUser_Click(object sender, EventArgs e)
		{
			_userActive = !_userActive;
			// Only user units can be edited, so a switch of library ends edit mode.
			setEditMode(false);

			// Nulling both references makes conversionsChanged select the new category's first
			// conversion; with one side null, the setters skip setQuickConversion.
			_currentConversionCategoryIndex = 0;
			_conversionLibrary.CurrentReferenceConversion = null;
			_conversionLibrary.LastReferenceConversion = null;
			conversionCategorySetChanged();
			updateLibrarySelectionButtons();
		}

		private void buttonEdit_Click(object sender, EventArgs e)
		{
			setEditMode(!_isEditing);
		}

		private void setSwitchReference(bool switchReference)
		{
			_switchReferenceConversion = switchReference;
			buttonSwitch.Selected = _switchReferenceConversion;
		}

		private void setEditMode(bool editMode)
		{
			_isEditing = editMode;
			buttonEdit.Selected = _isEditing;
		}

		private void updateLibrarySelectionButtons()
		{
			buttonCurrentCatgorySet.Selected = !_userActive;
			buttonUser.Selected = _userActive;
			// Only user entries can be edited, so Edit is enabled only while the user library is
			// shown.
			buttonEdit.Enabled = _userActive;
			buttonEdit.Invalidate();
		}

		/// <summary>
		/// Also leaves the user library, and the page index is advanced even in that case.
		/// </summary>
		private void buttonCurrentCatgorySet_Click(object sender, EventArgs e)
		{
			_userActive = false;
			setEditMode(false);

			// Wraps around: with 3 pages the index goes 0, 1, 2, 0.
			_currentConversionCategorySet++;
			if (getCategorySetCount(_conversionLibrary.ConversionCategories, CATEGORY_BUTTON_COUNT) == _currentConversionCategorySet)
			{
				_currentConversionCategorySet = 0;
			}

			_currentConversionCategoryIndex = 0;
			_conversionLibrary.CurrentReferenceConversion = null;
			_conversionLibrary.LastReferenceConversion = null;
			conversionCategorySetChanged();
			updateLibrarySelectionButtons();
		}

		private void buttonConversionCategory_Click(object sender, EventArgs e)
		{
			MultilineButton pressedButton = (MultilineButton)sender;
			// Blank buttons are empty slots on a short last page and are ignored.
			if (pressedButton.Text.Length > 0)
			{
				ConversionCategory[] conversionCategorySet = getConversionCategorySet(_userActive ? _conversionLibrary.UserConversionCategories : _conversionLibrary.ConversionCategories, _userActive ? 0 : _currentConversionCategorySet, CATEGORY_BUTTON_COUNT);
				for (int i = 0; i < CATEGORY_BUTTON_COUNT; i++)
				{
					// The category is found by its label text, so if two categories on the page
					// share a name, the first one wins.
					if (conversionCategorySet[i] != null && pressedButton.Text == conversionCategorySet[i].Name)
					{
						if (!_isEditing)
						{
							_currentConversionCategoryIndex = i;
							_conversionLibrary.CurrentReferenceConversion = null;
							_conversionLibrary.LastReferenceConversion = null;
							conversionCategorySetChanged();
						}
						else
						{
							// In edit mode a press renames the category; cancel or an empty label
							// keeps the old name, and edit mode ends either way.
							EditForm editForm = new EditForm(conversionCategorySet[i].Name);
							if (DialogResult.OK == editForm.ShowDialog() && editForm.Label.Length > 0)
							{
								conversionCategorySet[i].Name = editForm.Label;
								conversionCategorySetChanged();
							}
							setEditMode(false);
							editForm.Dispose();
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// In edit mode even a blank-labelled button is passed on for editing.
		/// </summary>
		private void buttonConversion_Click(object sender, EventArgs e)
		{
			MultilineButton pressedButton = (MultilineButton)sender;
			if (!_isEditing)
			{
				if (pressedButton.Text.Length > 0)
				{
					convertTo(pressedButton.Name);
				}
			}
			else
			{
				editConversion(pressedButton.Name);
			}
		}

		/// <summary>
		/// In switch mode the press only reassigns the current reference and the page stays open;
		/// otherwise the stack is converted and the main keys are shown again.
		/// </summary>
		private void convertTo(string conversionName)
		{
			bool isCanceled = false;
			if (_switchReferenceConversion)
			{
				_switchReferenceConversion = false;
				isCanceled = true;
				_conversionLibrary.assignCurrentReferenceConversion(conversionName);
			}
			else
			{
				_inputOutput.acceptInput(false);

				// With too few stack values an error is shown. The display is refreshed either
				// way, and because convert throws before touching the references, they stay
				// unchanged.
				try
				{
					_conversionLibrary.convert(conversionName);
				}
				catch (TooFewArgumentsException)
				{
					_inputOutput.showError(Error.TooFewArguments);
				}

				_inputOutput.updateStackDisplay();
			}
			conversionsChanged();

			if (!isCanceled)
			{
				_inputOutput.setButtonPanel(ButtonPanel.MainKeys);
			}
		}

		/// <summary>
		/// conversionName is a button Name, which here is a user Identifier. The dialog is
		/// prefilled with the entry's name, its current factor as the reference value, and the top
		/// stack value as the suggested new value.
		/// </summary>
		private void editConversion(string conversionName)
		{
			UserFactorConversion userFactorConversion = _conversionLibrary.getUserConversion(conversionName);

			DoubleValue newValue = new DoubleValue(userFactorConversion.Factor);
			string currentEditValue = "";
			try
			{
				currentEditValue = _inputOutput.getValueAsString(_inputOutput.getTopStackValue());
			}
			catch (TooFewArgumentsException)
			{
				// ignore as the control will have the correct "blank" state
			}
			string referenceValue = _inputOutput.getValueAsString(newValue);

			EditForm editForm = new EditForm(userFactorConversion.Name, referenceValue, currentEditValue);

			if (DialogResult.OK == editForm.ShowDialog())
			{
				userFactorConversion.Name = editForm.Label;
				userFactorConversion.Factor = editForm.Value;
				conversionsChanged();
			}
			setEditMode(false);
			editForm.Dispose();
		}

		/// <summary>
		/// Ceiling of categories per page; for example, 10 categories in pages of 4 give 3 pages.
		/// </summary>
		private static int getCategorySetCount(ArrayList conversionCategories, int count)
		{
			return (int)Math.Ceiling((double)conversionCategories.Count / count);
		}

		/// <summary>
		/// Returns a fixed-length array for page index, and slots past the end stay null. For
		/// example, with 10 categories and index 2: offset 8, end min(12, 10) = 10, so slots 0 and
		/// 1 are filled and slots 2 and 3 are null.
		/// </summary>
		private static ConversionCategory[] getConversionCategorySet(ArrayList conversionCategories, int index, int count)
		{
			ConversionCategory[] categorySet = new ConversionCategory[count];

			int categorySetOffset = index * count;
			int numberOfCategoriesInSet = Math.Min((index + 1) * count, conversionCategories.Count);

			for (int i = categorySetOffset; i < numberOfCategoriesInSet; i++)
			{
				categorySet[i - categorySetOffset] = (ConversionCategory)conversionCategories[i];
			}
			return categorySet;
		}

		private void conversionCategorySetChanged()
		{
			ConversionCategory[] conversionCategorySet = getConversionCategorySet(_userActive ? _conversionLibrary.UserConversionCategories : _conversionLibrary.ConversionCategories, _userActive ? 0 : _currentConversionCategorySet, CATEGORY_BUTTON_COUNT);

			for (int i = 0; i < CATEGORY_BUTTON_COUNT; i++)
			{
				// Each button is cleared first, so empty slots end up blank and unselected.
				converionsCategoryButtons[i].Text = "";
				converionsCategoryButtons[i].Selected = false;
				ConversionCategory conversionCategory = conversionCategorySet[i];
				if (conversionCategory != null)
				{
					converionsCategoryButtons[i].Text = conversionCategory.Name;
					if (_currentConversionCategoryIndex == i)
					{
						converionsCategoryButtons[i].Selected = true;
					}
				}
			}

			// The label reads "page/total", so index 1 of 3 shows "2/3"; the total always counts
			// built-in categories, even while the user page is shown.
			string buttonLabel = (_currentConversionCategorySet + 1).ToString() + '/' + getCategorySetCount(_conversionLibrary.ConversionCategories, CATEGORY_BUTTON_COUNT);
			buttonCurrentCatgorySet.Text = buttonLabel;

			conversionsChanged();
		}

		private void conversionsChanged()
		{
			setSwitchReference(false);

			ConversionCategory[] conversionCategorySet = getConversionCategorySet(_userActive ? _conversionLibrary.UserConversionCategories : _conversionLibrary.ConversionCategories, _userActive ? 0 : _currentConversionCategorySet, CATEGORY_BUTTON_COUNT);

			// When the selected slot is empty, the conversion buttons keep their previous labels
			// and only the final notification runs.
			ConversionCategory conversionCategory = conversionCategorySet[_currentConversionCategoryIndex];
			if (conversionCategory != null)
			{
				Conversion[] conversions = conversionCategory.getConversions();
				// Each pass clears the selection. Buttons past the category's last conversion get
				// blank text but keep their old Name, and the blank text stops convertTo from
				// using them.
				for (int i = 0; i < conversionButtons.Length; i++)
				{
					conversionButtons[i].Selected = false;
					if (i < conversions.Length)
					{
						Conversion conversion = conversions[i];
						// User entries show their Name but carry their Identifier as the key,
						// since getConversion matches user entries only by Identifier.
						UserFactorConversion userFactorConversion = conversion as UserFactorConversion;
						if (null != userFactorConversion)
						{
							conversionButtons[i].Text = userFactorConversion.Name;
							conversionButtons[i].Name = userFactorConversion.Identifier;
						}
						else
						{
							conversionButtons[i].Text = conversion.getName();
							conversionButtons[i].Name = conversion.getName();
						}

						// With no reference set, the first conversion becomes the reference; later
						// passes see it non-null and use the key comparison below.
						if (_conversionLibrary.CurrentReferenceConversion == null && i == 0)
						{
							conversionButtons[i].Selected = true;
							_conversionLibrary.assignCurrentReferenceConversion(conversionButtons[i].Name);
						}
						else
						{
							string currentName = "";
							// The reference's key is derived the same way as each button Name, so
							// the two can be compared.
							if (_conversionLibrary.CurrentReferenceConversion is UserFactorConversion)
							{
								UserFactorConversion ufc = (UserFactorConversion)_conversionLibrary.CurrentReferenceConversion;
								currentName = ufc.Identifier;
							}
							else
							{
								Conversion currentConversion = _conversionLibrary.CurrentReferenceConversion;
								currentName = currentConversion.getName();
							}

							if (currentName == conversionButtons[i].Name)
							{
								conversionButtons[i].Selected = true;
							}
						}
					}
					else
					{
						conversionButtons[i].Text = "";
					}
				}
			}
			_inputOutput.referenceConversionChanged();
		}
	}
}
