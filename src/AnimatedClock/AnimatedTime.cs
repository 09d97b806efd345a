using System;
using System.Collections;
using System.Drawing;

namespace AnimatedClock
{
	/// <summary>
	/// Draws the countdown for Form1: the time left as digit bitmaps, the colon, the words and the
	/// background frames. Every picture is drawn once and then reused. The art of the background
	/// and of the close button is missing: they are blank placeholders.
	/// </summary>
	public class AnimatedTime
	{
		const int FRAMES = 4;
		Hashtable drawn = new Hashtable();
		Bitmap[] frames = new Bitmap[FRAMES];
		Bitmap closeBtn;
		int frame;

		public Bitmap[] GetDaysInBmp(DateTime target)
		{
			return GetPair(GetLeft(target).Days);
		}

		public Bitmap[] GetHoursInBmp(DateTime target)
		{
			return GetPair(GetLeft(target).Hours);
		}

		public Bitmap[] GetMinutesInBmp(DateTime target)
		{
			return GetPair(GetLeft(target).Minutes);
		}

		public Bitmap[] GetSecondsInBmp(DateTime target)
		{
			return GetPair(GetLeft(target).Seconds);
		}

		public Bitmap GetDots()
		{
			return GetText(":", 8, 33, 20);
		}

		public Bitmap GetDayWord(DateTime target)
		{
			return GetWord(GetLeft(target).Days == 1 ? "day" : "days");
		}

		public Bitmap GetHoursWord()
		{
			return GetWord("hours");
		}

		public Bitmap GetMinWord()
		{
			return GetWord("min");
		}

		public Bitmap GetSecWord()
		{
			return GetWord("sec");
		}

		public Bitmap GetAnimFrame()
		{
			if (frames[frame] == null) frames[frame] = GetFilled(240, 320, Color.MidnightBlue);
			Bitmap next = frames[frame];
			frame = (frame + 1) % FRAMES;
			return next;
		}

		public Bitmap GetCloseBtn()
		{
			if (closeBtn == null) closeBtn = GetFilled(16, 16, Color.Red);
			return closeBtn;
		}

		TimeSpan GetLeft(DateTime target)
		{
			TimeSpan left = target.Subtract(DateTime.Now);
			return left < TimeSpan.Zero ? TimeSpan.Zero : left;
		}

		// Tens then units; null for both when the value needs more than two digits.
		Bitmap[] GetPair(int value)
		{
			if (value > 99) return new Bitmap[2];
			return new Bitmap[] { GetDigit(value / 10), GetDigit(value % 10) };
		}

		Bitmap GetDigit(int digit)
		{
			return GetText(digit.ToString(), 22, 33, 20);
		}

		Bitmap GetWord(string word)
		{
			return GetText(word, 44, 14, 8);
		}

		Bitmap GetText(string text, int width, int height, float size)
		{
			Bitmap bmp = (Bitmap)drawn[text];
			if (bmp != null) return bmp;
			bmp = GetFilled(width, height, Color.Black);
			using (Graphics g = Graphics.FromImage(bmp))
			using (Font font = new Font(FontFamily.GenericSansSerif, size, FontStyle.Bold))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(text, font, Brushes.White, new RectangleF(0, 0, width, height), format);
			}
			drawn[text] = bmp;
			return bmp;
		}

		Bitmap GetFilled(int width, int height, Color color)
		{
			Bitmap bmp = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bmp)) g.Clear(color);
			return bmp;
		}
	}
}
