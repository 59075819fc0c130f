/*
 * Stores script editor settings as named values under a per-user registry key built from a root
 * path and a version segment. Strings and ints are written directly; bools go through the int
 * overloads as 1 or 0. Each call opens and disposes its own key handle, so no state is kept
 * between calls.
 */
using Microsoft.Win32;

namespace Seagull.Editors.Script
{
	/// <summary>
	/// Summary description for RegistryUtility.
	/// </summary>
	public class RegistryUtility
	{
		private static string _scriptEditorRootKey = @"SOFTWARE\Seagull Scientific\ScriptEditor";
		private static string _scriptEditorVersion = @"1.0";

		public static string ScriptEditorKey
		{
			get
			{
				// Appending the version segment keeps settings for another version under a
				// separate key.
				return _scriptEditorRootKey + @"\" + _scriptEditorVersion;
			}
		}

		public static void SaveValue(string name, string value)
		{
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(ScriptEditorKey))
			{
				regKey.SetValue(name, value);
				regKey.Close();
			}
		}
		
		public static void SaveValue(string name, int value)
		{
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(ScriptEditorKey))
			{
				regKey.SetValue(name, value);
				regKey.Close();
			}
		}

		public static void SaveValue(string name, bool value)
		{
			SaveValue(name, value ? 1 : 0);
		}

		public static string ReadValue(string name, string defaultValue)
		{
			string result = defaultValue;

			// CreateSubKey opens or creates the key, so reading never yields a null key.
			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(ScriptEditorKey))
			{
				result = (string)regKey.GetValue(name, defaultValue);
				regKey.Close();
			}

			return result;
		}


		public static int ReadValue(string name, int defaultValue)
		{
			int result = defaultValue;

			using (RegistryKey regKey = Registry.CurrentUser.CreateSubKey(ScriptEditorKey))
			{
				// The cast throws if this name holds a non-integer value.
				result = (int)regKey.GetValue(name, defaultValue);
				regKey.Close();
			}

			return result;
		}

		public static bool ReadValue(string name, bool defaultValue)
		{
			int iDefaultValue = (defaultValue == true) ? 1 : 0;

			int iValue = RegistryUtility.ReadValue(name, iDefaultValue);
			switch (iValue)
			{
				case 0:
					return false;
				case 1:
					return true;
				// Any other stored number, for example 2, reads as false.
				default:
					return false;
			};
		}
	}
}
