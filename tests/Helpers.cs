using System;
using System.Reflection;

namespace briroFen.Tests
{
	static class Helpers
	{
		internal const string ProductKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR";
		internal const string BacklightKey = @"ControlPanel\Backlight";
		// Installed 10 March 2005, period digit 2; refused by Crypter.Key.CheckKey, its checksum digits are wrong.
		internal const string RefusedKey = "002530010000";

		// Mono keeps LocalMachine there, so the tests leave the program's own registry alone.
		static Helpers()
		{
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry"));
		}

		// A Form1 as Main creates it, on a registry without the product's key and without the backlight.
		internal static Form1 NewForm()
		{
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(ProductKey, false);
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(BacklightKey, false);
			Registry.REGISTERED = false;
			Registry.HARMFULL = false;
			return new Form1();
		}

		internal static void Call(object target, string method)
		{
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, method == "Start" ? null : new object[] { null, EventArgs.Empty });
		}

		internal static T Field<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		internal static void SetInstallDate(DateTime date)
		{
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ProductKey + @"\briroFen", true))
			{
				key.SetValue("Install Year", date.Year);
				key.SetValue("Install Month", date.Month);
				key.SetValue("Install Day", date.Day);
			}
		}
	}
}
