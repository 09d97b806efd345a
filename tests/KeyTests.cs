/*
 * Tests Crypter.Key on the refused key: its dates and period still decode, while CheckKey turns
 * down a short key, one with a letter, and the refused key, whose days to expiration come back as
 * -1.
 */
using System;
using Crypter;
using Xunit;
using static briroFen.Tests.Helpers;

namespace briroFen.Tests
{
	public class KeyTests
	{
		[Fact]
		public void DecodesDatesAndPeriod()
		{
			Key key = new Key();
			Assert.Equal(new DateTime(2005, 3, 10), key.GetInstallDate(RefusedKey));
			Assert.Equal(2, key.GetKeyPeriod(RefusedKey));
			Assert.Equal(new DateTime(2005, 6, 11), key.GetExpireDate(RefusedKey));
		}

		[Fact]
		public void RefusesMalformedKeys()
		{
			Key key = new Key();
			Assert.False(key.CheckKey("00253001000"));
			Assert.False(key.CheckKey("00253001000a"));
			Assert.False(key.CheckKey(RefusedKey));
			Assert.Equal(-1, key.GetDaysToExpiration(RefusedKey));
		}
	}
}
