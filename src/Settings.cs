/*
 * Holds named settings as strings in memory and persists them to a text file beside the
 * application, one key|value pair per line. load fills the dictionary from that file, and the
 * typed getters parse entries on demand with fallbacks for missing keys. setSetting stores any
 * object's string form, and save rewrites the whole file from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace YaRPNCalc
{
	public class Settings
	{
		private ListDictionary _settings = new ListDictionary();

		public Settings()
		{
		}

		/// <summary>
		/// Adds to or overwrites the current entries. A missing file leaves them unchanged, while
		/// other I/O errors propagate.
		/// </summary>
		public void load()
		{        
			try
			{
				StreamReader reader = new StreamReader(Settings.getSettingsFileName());
				string line = "";
				while((line = reader.ReadLine()) != null)
				{ 
					string[] setting = line.Split('|');
					// Lines that do not split into exactly two parts are skipped, so a value that
					// contains '|' is lost. A repeated key keeps its last value.
					if(2 == setting.Length)
						_settings[setting[0]] = setting[1];
				}
				reader.Close(); 
			}      
			catch(FileNotFoundException)
			{
			}
		}
		/// <summary>
		/// Replaces the file with every entry currently held, including ones that were never loaded
		/// from it.
		/// </summary>
		public void save()
		{
			StreamWriter writer = new StreamWriter(Settings.getSettingsFileName());
			foreach(DictionaryEntry  setting in _settings)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append(setting.Key);
				sb.Append('|');
				sb.Append(setting.Value);
				writer.WriteLine(sb);
			}
			writer.Close();
		}

		/// <summary>
		/// A missing key gives "", which callers such as RpnStack.load treat as having nothing
		/// stored.
		/// </summary>
		public string getSettingAsString(string settingName)
		{
			string setting = (string)_settings[settingName];
			if(setting != null)
				return setting;
			else
				return "";
		}
		/// <summary>
		/// A missing key gives 0; text that is not an integer makes Convert.ToInt32 throw
		/// FormatException.
		/// </summary>
		public int getSettingAsInt(string settingName)
		{
			string setting = (string)_settings[settingName];
			if(setting != null)
			{
				int value = Convert.ToInt32(setting);
				return value;
			}
			else
				return 0;
		}
		public int getSettingAsInt(string settingName, int min)
		{
			string setting = (string)_settings[settingName];
			if(setting != null)
			{
				int value = Convert.ToInt32(setting);
				if(value < min)
				{
					value = min;
				}
				return value;
			}
			else
				return min;
		}
		/// <summary>
		/// Clamps into min..max, and a missing key gives min; for example "15" with min 1 and max
		/// 10 returns 10.
		/// </summary>
		public int getSettingAsInt(string settingName, int min, int max)
		{
			string setting = (string)_settings[settingName];
			if(setting != null)
			{
				int value = Convert.ToInt32(setting);
				if(value < min)
				{
					value = min;
				}
				else if(value > max)
				{
					value = max;
				}
				return value;
			}
			else
				return min;
		}
		public bool getSettingAsBool(string settingName)
		{
			string setting = (string)_settings[settingName];
			if(setting != null)
			{
				bool value = Convert.ToBoolean(setting);
				return value;
			}
			else
				return false;
		}
		/// <summary>
		/// A null value is ignored, so the earlier entry for that name stays.
		/// </summary>
		public void setSetting(string settingName, object setting)
		{
			if(setting != null)
			{
				_settings[settingName] = setting.ToString();
			}
		}

		/// <summary>
		/// Directory of the executing assembly's first module, where the settings file is kept.
		/// </summary>
		public static string getApplicationDirectory()
		{
			string appPath = Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
			string appDirectory = Path.GetDirectoryName(appPath);
			return appDirectory;
		}
		private static string getSettingsFileName()
		{
			return Path.Combine(Settings.getApplicationDirectory(), "YaRPNcalc.txt");
		}
	}
}
