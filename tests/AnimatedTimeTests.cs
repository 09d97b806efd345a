/*
 * Checks AnimatedTime through its public calls: the four countdown fields split into tens and
 * units drawn from one shared cache per text, the day word switches between singular and plural,
 * and the background frames move on and come round again.
 */
using System;
using System.Drawing;
using System.Linq;
using AnimatedClock;
using Xunit;

namespace briroFen.Tests
{
	public class AnimatedTimeTests
	{
		static DateTime In(TimeSpan left)
		{
			// The extra half second keeps the target ahead of the DateTime.Now read inside
			// AnimatedTime, so 10d 2h 31m 20s plus 0.5s, less a few milliseconds, still truncates
			// to 20 seconds.
			return DateTime.Now.Add(left).AddMilliseconds(500);
		}

		[Fact]
		public void SplitsTimeLeftIntoTensAndUnits()
		{
			AnimatedTime time = new AnimatedTime();
			DateTime target = In(new TimeSpan(10, 2, 31, 20));
			Bitmap[] days = time.GetDaysInBmp(target), hours = time.GetHoursInBmp(target), min = time.GetMinutesInBmp(target), sec = time.GetSecondsInBmp(target);
			// 10 02 31 20: ones, zeros, twos and the three are each one bitmap
			Assert.Same(days[0], min[1]);
			Assert.Same(days[1], hours[0]);
			Assert.Same(days[1], sec[1]);
			Assert.Same(hours[1], sec[0]);
			Assert.Equal(4, new[] { days[0], days[1], hours[1], min[0] }.Distinct().Count());
			// A hundred days needs three digits, so GetPair gives two nulls, which equal a fresh
			// two-element array.
			Assert.Equal(new Bitmap[2], time.GetDaysInBmp(In(TimeSpan.FromDays(100))));
		}

		[Fact]
		public void DayWordFollowsDaysLeft()
		{
			AnimatedTime time = new AnimatedTime();
			Assert.NotSame(time.GetDayWord(In(new TimeSpan(1, 1, 0, 0))), time.GetDayWord(In(new TimeSpan(2, 1, 0, 0))));
			Assert.Same(time.GetDayWord(In(new TimeSpan(2, 1, 0, 0))), time.GetDayWord(In(new TimeSpan(0, 1, 0, 0))));
		}

		[Fact]
		public void FramesMoveOnAndCycle()
		{
			AnimatedTime time = new AnimatedTime();
			Bitmap first = time.GetAnimFrame();
			Assert.NotSame(first, time.GetAnimFrame());
			int calls = 0;
			while (time.GetAnimFrame() != first && calls < 20) calls++;
			Assert.True(calls < 20);
		}
	}
}
