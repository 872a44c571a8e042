using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace YaRPNCalc.Tests
{
	/// <summary>
	/// Drives a MainForm built as Main builds it: keys are pressed by raising their Click, menu
	/// items by PerformClick, and results are read from the stack display and the error box.
	/// </summary>
	internal sealed class Calculator : IDisposable
	{
		private static readonly string[] _dataFiles = { "YaRPNcalc.txt", "UserConstants.txt", "UserConversions.txt", "UserConversions.txt.invalid" };

		private MainForm _form;

		/// <summary>
		/// Starts the calculator; with fresh, the files a former run left next to the exe go first.
		/// </summary>
		public Calculator(bool fresh = true)
		{
			if (fresh)
			{
				foreach (string file in _dataFiles)
				{
					File.Delete(dataPath(file));
				}
			}
			_form = new MainForm();
			_form.Show();
			Application.DoEvents();
		}

		public MainForm Window
		{
			get
			{
				return _form;
			}
		}

		public static string dataPath(string file)
		{
			return Path.Combine(Settings.getApplicationDirectory(), file);
		}

		/// <summary>
		/// Presses the visible keys with these labels, one after the other.
		/// </summary>
		public void press(params string[] labels)
		{
			foreach (string label in labels)
			{
				click(find(_form, label));
			}
		}

		/// <summary>
		/// Types a number key by key, e.g. "1.5".
		/// </summary>
		public void type(string number)
		{
			foreach (char key in number)
			{
				press(key.ToString());
			}
		}

		/// <summary>
		/// Presses the ← key, which draws an arrow and has no label.
		/// </summary>
		public void back()
		{
			click(getField<Control>("buttonBack"));
		}

		/// <summary>
		/// Presses the digits indicator, whose label ("F", "0" .. "9") can match a digit key.
		/// </summary>
		public void stepDigits(int times)
		{
			for (int i = 0; i < times; i++)
			{
				click(getField<Control>("buttonNumberOfDigitsIndication"));
			}
		}

		public void left()
		{
			getField<MenuItem>("menuItemLeft").PerformClick();
			Application.DoEvents();
		}

		public void right()
		{
			getField<MenuItem>("menuItemRight").PerformClick();
			Application.DoEvents();
		}

		public string LeftText
		{
			get
			{
				return getField<MenuItem>("menuItemLeft").Text;
			}
		}

		/// <summary>
		/// The lines of the stack display, top line first.
		/// </summary>
		public string[] Stack
		{
			get
			{
				return getField<Control>("textBoxStack").Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
			}
		}

		public string Top
		{
			get
			{
				string[] lines = Stack;
				return lines[lines.Length - 1];
			}
		}

		public string ErrorText
		{
			get
			{
				TextBox textBoxError = getField<TextBox>("textBoxError");
				return textBoxError.Visible ? textBoxError.Text : "";
			}
		}

		public string Input
		{
			get
			{
				return getField<TextBox>("textBoxInput").Text;
			}
		}

		/// <summary>
		/// The labels of the visible keys, in the order of the controls.
		/// </summary>
		public List<string> visibleLabels()
		{
			List<string> labels = new List<string>();
			collectLabels(_form, labels);
			return labels;
		}

		/// <summary>
		/// Runs answer on the next modal form that opens, from a WinForms Timer started before it
		/// opens, then does what opens it.
		/// </summary>
		public static void answerDialog(Action<Form> answer, Action open)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				foreach (Form dialog in Application.OpenForms)
				{
					if (dialog.Modal && dialog.Visible)
					{
						timer.Stop();
						answer(dialog);
						break;
					}
				}
			};
			timer.Start();
			open();
			timer.Dispose();
		}

		/// <summary>
		/// Fills the label and value of the EditForm that open opens, then presses its OK.
		/// </summary>
		public static void answerEditForm(string label, string value, Action open)
		{
			answerDialog(delegate(Form editForm)
			{
				getField<TextBox>(editForm, "textBoxLabel").Text = label;
				getField<TextBox>(editForm, "textBoxValue").Text = value;
				getField<MenuItem>(editForm, "menuItemOK").PerformClick();
			}, open);
		}

		public static T getField<T>(object owner, string name)
		{
			Type type = owner.GetType();
			while (type != null)
			{
				FieldInfo fieldInfo = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (fieldInfo != null)
				{
					return (T)fieldInfo.GetValue(owner);
				}
				type = type.BaseType;
			}
			throw new MissingFieldException(owner.GetType().Name, name);
		}

		public T getField<T>(string name)
		{
			return getField<T>(_form, name);
		}

		public static Control find(Control parent, string label)
		{
			foreach (Control control in parent.Controls)
			{
				if (control.Visible && control.Text == label)
				{
					return control;
				}
				Control found = find(control, label);
				if (found != null)
				{
					return found;
				}
			}
			if (parent is Form)
			{
				throw new ArgumentException("no visible key " + label);
			}
			return null;
		}

		public static void click(Control control)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
			Application.DoEvents();
		}

		private static void collectLabels(Control parent, List<string> labels)
		{
			foreach (Control control in parent.Controls)
			{
				if (control.Visible)
				{
					if (control.Text.Length > 0)
					{
						labels.Add(control.Text);
					}
					collectLabels(control, labels);
				}
			}
		}

		public void Dispose()
		{
			_form.Dispose();
		}
	}
}
