/*
 * Tests the licence Registry on a fresh form: a refused key is stored yet leaves the program
 * unregistered, and the trial checks refuse a future install date and a start date earlier than
 * one already accepted.
 */
using System;
using Xunit;
using static briroFen.Tests.Helpers;

namespace briroFen.Tests
{
	public class RegistryTests
	{
		[Fact]
		public void RefusedKeyIsStoredAndLeavesUnregistered()
		{
			using (NewForm())
			{
				Registry licence = new Registry();
				licence.RegProgram(RefusedKey);
				Assert.Equal(RefusedKey, licence.GetKey());
				Assert.False(Registry.REGISTERED);
			}
		}

		[Fact]
		public void TrialRules()
		{
			using (NewForm())
			{
				Registry licence = new Registry();
				SetInstallDate(DateTime.Today.AddDays(2));
				Assert.False(licence.CheckPeriod(true));
				Assert.True(Registry.HARMFULL);

				DateTime day = new DateTime(2005, 3, 10);
				Assert.True(licence.CheckStartDate(day));
				Assert.False(licence.CheckStartDate(day.AddDays(-1)));
				// still refused: the refusal kept the stored date
				Assert.False(licence.CheckStartDate(day.AddDays(-1)));
				Assert.True(licence.CheckStartDate(day.AddDays(1)));
				// The accepted later day is now the stored date, so this earlier one is refused.
				Assert.False(licence.CheckStartDate(day));
			}
		}
	}
}
