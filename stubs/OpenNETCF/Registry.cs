// Stand-in for OpenNETCF.Win32, the registry wrapper of OpenNETCF for Windows CE, with only what
// briroFen calls. It hands on to Microsoft.Win32.Registry (Mono keeps it in files) and flushes after
// each change, as a device registry keeps a write.
namespace OpenNETCF.Win32
{
	public sealed class Registry
	{
		public static readonly RegistryKey LocalMachine = new RegistryKey(Microsoft.Win32.Registry.LocalMachine);
		public static readonly RegistryKey CurrentUser = new RegistryKey(Microsoft.Win32.Registry.CurrentUser);
	}

	public sealed class RegistryKey
	{
		readonly Microsoft.Win32.RegistryKey key;

		internal RegistryKey(Microsoft.Win32.RegistryKey key)
		{
			this.key = key;
		}

		public RegistryKey OpenSubKey(string name)
		{
			return OpenSubKey(name, false);
		}

		// null for a missing key
		public RegistryKey OpenSubKey(string name, bool writable)
		{
			Microsoft.Win32.RegistryKey sub = key.OpenSubKey(name, writable);
			return sub == null ? null : new RegistryKey(sub);
		}

		public RegistryKey CreateSubKey(string name)
		{
			Microsoft.Win32.RegistryKey sub = key.CreateSubKey(name);
			sub.Flush();
			return new RegistryKey(sub);
		}

		public object GetValue(string name)
		{
			return key.GetValue(name);
		}

		public void SetValue(string name, object value)
		{
			key.SetValue(name, value);
			key.Flush();
		}

		public void Close()
		{
			key.Close();
		}
	}
}
