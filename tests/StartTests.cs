using System;
using Xunit;

namespace briroFen.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartStoresTrial()
		{
			Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR", false);
			Registry.REGISTERED = false;

			using (new Form1())
			{
				Registry licence = new Registry();
				Assert.Equal("TRIAL", licence.GetKey());
				Assert.Equal(DateTime.Today, licence.GetInstallDate());
				Assert.True(Registry.REGISTERED);
			}
		}
	}
}
