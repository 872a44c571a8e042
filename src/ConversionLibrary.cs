/*
 * Loads unit conversions from pipe-separated text files into two category lists, a built-in one
 * and a user-editable one, and converts values on the RPN stack. The constructor reads the
 * built-in and currency files into the same list. It then loads the user list, or rebuilds it, so
 * that it always has four categories of twelve entries each. A current and a last reference
 * conversion are tracked, and whenever both are set the math library gets that pair as its quick
 * conversion. convert looks a conversion up by name, converts the stack from the current reference
 * to it, and shifts current into last.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Text;

namespace YaRPNCalc
{
	public class ConversionLibrary
	{
		/// <summary>
		/// Required shape of the user library; a loaded UserConversions.txt with any other category
		/// or entry count is replaced.
		/// </summary>
		private const int USER_CATEGORY_COUNT = 4;
		private const int USER_PER_CONV_PER_CATEGORY_COUNT = 12;

		private ArrayList _conversionCategories = new ArrayList();
		private ArrayList _userConversionCategories = new ArrayList();

		private Conversion _lastReferenceConversion;
		private Conversion _currentReferenceConversion;
		private RpnStack _stack;
		private MathLibrary _mathLibrary;

		public ConversionLibrary(RpnStack stack, MathLibrary mathLibrary)
		{
			_stack = stack;
			_mathLibrary = mathLibrary;

			// A missing file is tolerated here because loadConversions catches
			// FileNotFoundException.
			string conversionsFilePath = Path.Combine(Settings.getApplicationDirectory(), "Conversions.txt");
			loadConversions(conversionsFilePath, _conversionCategories);

			string currencyConversionsFilename = "CurrencyConversions.txt";
			string myConversionsFilePath = Path.Combine(Settings.getApplicationDirectory(), currencyConversionsFilename);
			// Currency entries are appended to the built-in list; the copy in the application
			// directory wins, and the My Documents copy is read only when the first is absent.
			if (System.IO.File.Exists(myConversionsFilePath))
			{
				loadConversions(myConversionsFilePath, _conversionCategories);
			}
			else
			{
				string myDocumentFilePath = Path.Combine("\\My Documents\\", currencyConversionsFilename);
				if (System.IO.File.Exists(myDocumentFilePath))
				{
					loadConversions(myDocumentFilePath, _conversionCategories);
				}
			}

			string userConversionFilePath = Path.Combine(Settings.getApplicationDirectory(), "UserConversions.txt");
			if (File.Exists(userConversionFilePath))
			{
				loadConversions(userConversionFilePath, _userConversionCategories);

				// Any mismatch, such as five categories or one category with eleven entries, moves
				// the file aside and rebuilds defaults, so later code can rely on 4 x 12 user
				// entries.
				if (_userConversionCategories.Count != USER_CATEGORY_COUNT)
				{
					replaceInvalidUserConversionsFile(userConversionFilePath);
				}
				else
				{
					for (int i = 0; i < USER_CATEGORY_COUNT; i++)
					{
						ConversionCategory category = (ConversionCategory)_userConversionCategories[i];
						if (category.getConversions().Length != USER_PER_CONV_PER_CATEGORY_COUNT)
						{
							replaceInvalidUserConversionsFile(userConversionFilePath);
							break;
						}
					}
				}
			}
			else
			{
				createUserConversions();
			}
		}

		private void replaceInvalidUserConversionsFile(string userConversionFilePath)
		{
			_userConversionCategories.Clear();

			// File.Move throws when the target exists, so an older .invalid file is deleted first;
			// the rebuilt defaults live only in memory until saveUserConversions writes them.
			string invalidFilePath = userConversionFilePath + ".invalid";
			if (File.Exists(invalidFilePath))
			{
				File.Delete(invalidFilePath);
			}
			File.Move(userConversionFilePath, invalidFilePath);

			createUserConversions();
		}

		/// <summary>
		/// Appends the categories parsed from one file to the given list. Each line is split on
		/// '|': one field starts a category, two give name|factor, and three give
		/// identifier|name|factor for a user conversion. Entry lines before any header, lines with
		/// more fields, and factors that fail to parse are skipped.
		/// </summary>
		private static void loadConversions(string conversionsFilePath, ArrayList conversionCategories)
		{
			try
			{
				StreamReader reader = new StreamReader(conversionsFilePath, Encoding.Unicode);

				ConversionCategory conversionCategory = null;
				string line = "";
				while ((line = reader.ReadLine()) != null)
				{
					string[] values = line.Split(new char[]{'|'});
					// A blank line also splits into one field, so it starts a category with an
					// empty name.
					if (1 == values.Length)
					{
						conversionCategory = addConversionCategory(values[0], conversionCategories);
						// Temperatures are not pure factors, so the Temp category gets its three
						// fixed conversions ahead of the file's entries.
						if ("Temp" == values[0])
						{
							conversionCategory.addConversion(new FactorConversion("°C", 1));
							conversionCategory.addConversion(new FahrenheitConversion());
							conversionCategory.addConversion(new KelvinConversion());
						}
					}
					else if (values.Length > 1 && conversionCategory != null)
					{
						try
						{
							if (2 == values.Length)
							{
								// A "1/" prefix gives the reciprocal; for example "x|1/4" yields
								// factor 0.25.
								if (values[1].StartsWith("1/"))
								{
									double factor = 1 / double.Parse(values[1].Substring(2), CultureInfo.InvariantCulture.NumberFormat);
									conversionCategory.addConversion(new FactorConversion(values[0], factor));
								}
								else
								{
									// Invariant culture keeps '.' as the decimal separator
									// whatever the device locale is.
									double factor = double.Parse(values[1], CultureInfo.InvariantCulture.NumberFormat);
									conversionCategory.addConversion(new FactorConversion(values[0], factor));
								}
							}
							else if (3 == values.Length)
							{
								double factor = double.Parse(values[2], CultureInfo.InvariantCulture.NumberFormat);
								conversionCategory.addConversion(new UserFactorConversion(values[0], values[1], factor));
							}
						}
						catch (FormatException)
						{
						}
						catch (OverflowException)
						{

						}
					}
				}
				reader.Close();
			}
			catch (System.IO.FileNotFoundException)
			{
				// nothing ... don't bomb out just because one of the files wasn't found
			}
		}

		public ArrayList ConversionCategories
		{
			get
			{
				return _conversionCategories;
			}
		}

		public ArrayList UserConversionCategories
		{
			get
			{
				return _userConversionCategories;
			}
		}

		/// <summary>
		/// Overwrites UserConversions.txt in the three-field layout that loadConversions reads
		/// back; the "r" format round-trips each factor exactly.
		/// </summary>
		public void saveUserConversions()
		{
			string userConversionFilePath = Path.Combine(Settings.getApplicationDirectory(), "UserConversions.txt");
			StreamWriter sw = new StreamWriter(userConversionFilePath, false, Encoding.Unicode);
			foreach (ConversionCategory conversionCategory in _userConversionCategories)
			{
				sw.WriteLine(conversionCategory.Name);
				Conversion[] conversions = conversionCategory.getConversions();
				foreach (Conversion conversion in conversions)
				{
					UserFactorConversion uConversion = (UserFactorConversion)conversion;
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.Append(uConversion.Identifier);
					sb.Append('|');
					sb.Append(uConversion.Name);
					sb.Append('|');
					sb.Append(uConversion.Factor.ToString("r", CultureInfo.InvariantCulture.NumberFormat));
					sw.WriteLine(sb);
				}
			}
			sw.Close();
		}

		private void createUserConversions()
		{
			// Default user library: categories User1..User4, each with twelve blank-named entries
			// of factor 1, whose identifiers run from U0C0 to U3C11 (zero-based, unlike the
			// category names).
			for (int i = 0; i < USER_CATEGORY_COUNT; i++)
			{
				string categoryName = "User" + (i + 1).ToString();
				ConversionCategory conversionCategory = addConversionCategory(categoryName, _userConversionCategories);

				for (int j = 0; j < USER_PER_CONV_PER_CATEGORY_COUNT; j++)
				{
					string conversionName = "U" + i + "C" + j;
					conversionCategory.addConversion(new UserFactorConversion(conversionName, "", 1.0));
				}
			}
		}

		private static ConversionCategory addConversionCategory(string conversionCategoryName, ArrayList conversionCategories)
		{
			ConversionCategory conversionCategory = new ConversionCategory(conversionCategoryName);
			conversionCategories.Add(conversionCategory);
			return conversionCategory;
		}

		/// <summary>
		/// The name goes through getConversion, so an unknown name stores null and no quick
		/// conversion is paired.
		/// </summary>
		public void assignCurrentReferenceConversion(string value)
		{
			Conversion conversion = getConversion(value);
			CurrentReferenceConversion = conversion;
		}

		public Conversion CurrentReferenceConversion
		{
			get
			{
				return _currentReferenceConversion;
			}
			// Both setters pair the quick conversion as (last, current) only once both are
			// non-null, so clearing one leaves the math library's earlier pair in place.
			set
			{
				_currentReferenceConversion = value;
				if (LastReferenceConversion != null && CurrentReferenceConversion != null)
				{
					_mathLibrary.setQuickConversion(LastReferenceConversion, CurrentReferenceConversion);
				}
			}
		}

		public void assignLastReferenceConversion(string value)
		{
			Conversion conversion = getConversion(value);
			LastReferenceConversion = conversion;
		}

		public Conversion LastReferenceConversion
		{
			get
			{
				return _lastReferenceConversion;
			}
			set
			{
				_lastReferenceConversion = value;
				if (LastReferenceConversion != null && CurrentReferenceConversion != null)
				{
					_mathLibrary.setQuickConversion(LastReferenceConversion, CurrentReferenceConversion);
				}
			}
		}

		public void convert(string conversionName)
		{
			Conversion newReferenceConversion = getConversion(conversionName);
			convert(newReferenceConversion);
		}

		/// <summary>
		/// Does nothing unless both references are known. The stack is converted before any field
		/// changes, so if _stack.convert throws the references stay as they were. The fields are
		/// assigned directly, not through the setters, so setQuickConversion runs only once, with
		/// the pair (old current, new).
		/// </summary>
		private void convert(Conversion newReferenceConversion)
		{
			if (CurrentReferenceConversion != null && newReferenceConversion != null)
			{
				_stack.convert(CurrentReferenceConversion, newReferenceConversion);
				_mathLibrary.setQuickConversion(CurrentReferenceConversion, newReferenceConversion);
				_lastReferenceConversion = _currentReferenceConversion;
				_currentReferenceConversion = newReferenceConversion;
			}
		}

		/// <summary>
		/// Built-in entries match on getName and are searched first, so a built-in name equal to a
		/// user identifier hides that user entry; user entries match on Identifier, not on display
		/// Name, and null means no match.
		/// </summary>
		private Conversion getConversion(string conversionName)
		{
			foreach (ConversionCategory conversionCategory in _conversionCategories)
			{
				Conversion[] conversions = conversionCategory.getConversions();
				foreach (Conversion conversion in conversions)
				{
					if (conversion.getName() == conversionName)
					{
						return conversion;
					}
				}
			}

			// If the name is not found, it might be a user conversion
			return getUserConversion(conversionName);
		}

		public UserFactorConversion getUserConversion(string conversionName)
		{
			foreach (ConversionCategory conversionCategory in _userConversionCategories)
			{
				Conversion[] conversions = conversionCategory.getConversions();
				foreach (Conversion conversion in conversions)
				{
					UserFactorConversion ufc = (UserFactorConversion)conversion;
					if (ufc.Identifier == conversionName)
					{
						return ufc;
					}
				}
			}
			return null;
		}
	}
}
