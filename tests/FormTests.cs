/*
 * Drives Form1 through reflection, calling its private handlers directly instead of waiting for
 * timers. NewForm clears the product and backlight keys and the static flags first, so no test
 * depends on another's state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AnimatedClock;
using Xunit;
using static briroFen.Tests.Helpers;

namespace briroFen.Tests
{
	public class FormTests
	{
		[Fact]
		public void FirstStartStoresTrial()
		{
			using (NewForm())
			{
				Registry licence = new Registry();
				Assert.Equal("TRIAL", licence.GetKey());
				Assert.Equal(DateTime.Today, licence.GetInstallDate());
				Assert.True(Registry.REGISTERED);
			}
		}

		[Fact]
		public void CountdownShowsTimeLeftToNewYear()
		{
			using (Form1 form = NewForm())
			{
				AnimatedTime time = Field<AnimatedTime>(form, "time");
				DateTime newYear = Field<DateTime>(form, "NewYearTime");
				Assert.Equal(new DateTime(DateTime.Now.Year + 1, 1, 1), newYear);
				Call(form, "Start");
				Bitmap[][] expected;
				int second;
				// The tick repeats until the second is the same before and after, so the expected
				// bitmaps and the shown ones are for the same whole second.
				do
				{
					second = DateTime.Now.Second;
					Call(form, "timerDrawDigits_Tick");
					expected = new Bitmap[][] { time.GetDaysInBmp(newYear), time.GetHoursInBmp(newYear), time.GetMinutesInBmp(newYear), time.GetSecondsInBmp(newYear) };
				} while (DateTime.Now.Second != second);

				// pb5 and pb8 hold the colons and are skipped; i / 2 picks the field and i % 2
				// tens or units, e.g. i = 5 is pb7, the minutes' units.
				int[] digits = { 1, 2, 3, 4, 6, 7, 9, 10 };
				for (int i = 0; i < digits.Length; i++)
					Assert.Same(expected[i / 2][i % 2], Field<PictureBox>(form, "pb" + digits[i]).Image);
				Assert.Same(time.GetDots(), Field<PictureBox>(form, "pb5").Image);
				Assert.Same(time.GetDots(), Field<PictureBox>(form, "pb8").Image);
				Assert.True(Field<PictureBox>(form, "pb10").Right <= form.Width);
				Assert.Same(time.GetDayWord(newYear), Field<PictureBox>(form, "pbDays").Image);
				// Each word must sit directly above its field's tens digit, with the same left
				// edge.
				string[] words = { "pbDays", "pb1", "pbHours", "pb3", "pbMin", "pb6", "pbSec", "pb9" };
				for (int i = 0; i < words.Length; i += 2)
				{
					PictureBox word = Field<PictureBox>(form, words[i]), digit = Field<PictureBox>(form, words[i + 1]);
					Assert.Equal(digit.Left, word.Left);
					Assert.Equal(digit.Top, word.Bottom);
				}
			}
		}

		[Fact]
		public void BackgroundMovesOnAndRechecksTrial()
		{
			using (Form1 form = NewForm())
			{
				// Cleared first, so the tick is seen to set it again from the stored trial.
				Registry.REGISTERED = false;
				Call(form, "timerDrawBackground_Tick");
				Image first = Field<PictureBox>(form, "pbFrames").Image;
				Assert.True(Registry.REGISTERED);

				SetInstallDate(DateTime.Today.AddDays(-2));
				Call(form, "timerDrawBackground_Tick");
				Assert.False(Registry.REGISTERED);
				Assert.NotNull(first);
				Assert.NotSame(first, Field<PictureBox>(form, "pbFrames").Image);
			}
		}

		[Fact]
		public void HideThenWakeWhenBacklightIsOff()
		{
			using (Form1 form = NewForm())
			{
				// Removing the Load handlers lets Show run without them, so Start is called by
				// hand.
				EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form, null);
				object load = typeof(Form).GetField("LoadEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
				events.RemoveHandler(load, events[load]);
				form.Show();
				Call(form, "Start");
				Timer digits = Field<Timer>(form, "timerDrawDigits"), background = Field<Timer>(form, "timerDrawBackground"), wake = Field<Timer>(form, "timerWake");

				Call(form, "pbExit_Click");
				Assert.False(form.Visible);
				Assert.False(digits.Enabled || background.Enabled);
				Assert.True(wake.Enabled);

				Call(form, "timerWake_Tick");
				Assert.False(form.Visible);

				// A zero OnOffBatt is what the next wake tick must react to.
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(BacklightKey))
					key.SetValue("OnOffBatt", 0);
				Call(form, "timerWake_Tick");
				Assert.True(form.Visible);
				Assert.True(digits.Enabled && background.Enabled);
				Assert.False(wake.Enabled);
				Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(BacklightKey);
			}
		}
	}
}
