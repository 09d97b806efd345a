/*
 * Runs a borderless 240 by 320 countdown to the next New Year, drawing two-digit days, hours,
 * minutes and seconds plus a background animation from bitmaps supplied by AnimatedTime. The
 * window starts minimized and passes its own executable to CeRunAppAtEvent; Load either closes it
 * or has Start lay out the picture boxes and enable the draw timers. The close button hides the
 * window, stops drawing and starts a five-second wake timer, which prompts for a key while the
 * static licence flag is false and reshows the window once a backlight registry value reads zero.
 * Closing the form or the Exit menu repeats the CeRunAppAtEvent call with 0 and exits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using OpenNETCF.Win32;
using AnimatedClock;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading;

namespace briroFen
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{

		AnimatedTime time;
        Registry Licence;

		private System.Windows.Forms.MainMenu mainMenu1;
		/// <summary>
		/// Gap between digit groups; a third of it (5 pixels) separates digits from the dots
		/// images.
		/// </summary>
		private int space;
		/// <summary>
		/// Top of the digit row, set once in Start.
		/// </summary>
		int h;
		/// <summary>
		/// Left margin of the first day digit.
		/// </summary>
		int horizontal;
		/// <summary>
		/// Midnight on January 1 of the year after construction; the digit and day-word bitmaps are
		/// all requested against it.
		/// </summary>
		private DateTime NewYearTime;
		private System.Windows.Forms.PictureBox pb1;
		private System.Windows.Forms.PictureBox pb2;
		private System.Windows.Forms.PictureBox pb3;
		private System.Windows.Forms.PictureBox pb4;
		private System.Windows.Forms.PictureBox pb5;
		private System.Windows.Forms.PictureBox pb6;
		private System.Windows.Forms.PictureBox pb7;
		private System.Windows.Forms.PictureBox pb8;
		private System.Windows.Forms.PictureBox pb9;
		private System.Windows.Forms.PictureBox pb10;
		private System.Windows.Forms.PictureBox pbFrames;
		private System.Windows.Forms.PictureBox pbDays;
		private System.Windows.Forms.PictureBox pbHours;
		private System.Windows.Forms.PictureBox pbMin;
		private System.Windows.Forms.PictureBox pbSec;
		private System.Windows.Forms.Timer timerDrawDigits;
		private System.Windows.Forms.Timer timerDrawBackground;
		private System.Windows.Forms.Timer timerWake;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;

        [DllImport("coredll.dll")]
        public static extern void CeRunAppAtEvent(string path, uint whichEvent);

		private void notify_Click(object sender, System.EventArgs e) 
		{ 
			MessageBox.Show("Notify clicks!"); 
		}

		

		public Form1()
		{
			InitializeComponent();
			this.pb1 = new System.Windows.Forms.PictureBox();
			this.pb2 = new System.Windows.Forms.PictureBox();
			this.pb3 = new System.Windows.Forms.PictureBox();
			this.pb4 = new System.Windows.Forms.PictureBox();
			this.pb5 = new System.Windows.Forms.PictureBox();
			this.pb6 = new System.Windows.Forms.PictureBox();
			this.pb7 = new System.Windows.Forms.PictureBox();
			this.pb8 = new System.Windows.Forms.PictureBox();
			this.pb9 = new System.Windows.Forms.PictureBox();
			this.pb10 = new System.Windows.Forms.PictureBox();
			this.pbFrames = new System.Windows.Forms.PictureBox();
			this.pbDays = new System.Windows.Forms.PictureBox();
			this.pbHours = new System.Windows.Forms.PictureBox();
			this.pbMin = new System.Windows.Forms.PictureBox();
			this.pbSec = new System.Windows.Forms.PictureBox();
			NewYearTime = new DateTime(DateTime.Now.Year + 1, 1, 1);
			time = new AnimatedTime();
			// Digit boxes take the size of one seconds digit now because timerDrawDigits_Tick
			// positions each box from its current width before assigning the new bitmap's size;
			// pb5 and pb8 are sized later in Start from the dots bitmap.
			Size digit = time.GetSecondsInBmp(NewYearTime)[0].Size;
			foreach (PictureBox pb in new PictureBox[] { pb1, pb2, pb3, pb4, pb6, pb7, pb9, pb10 })
				pb.Size = digit;
			// Records the program under the key text TRIAL; RegisterForm stores an accepted key
			// through the same call.
			Licence = new Registry();
			Licence.RegProgram("TRIAL");
			horizontal = 8;
			space = 15;
			// Passes this executable to CeRunAppAtEvent with 11; UnReg repeats the call with 0.
			Reg();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

	 
		/// <summary>
		/// timerDrawBackground ticks every 200 ms and timerWake every 5 s, while timerDrawDigits
		/// keeps its default interval; none is enabled here, so nothing draws until Start or the
		/// wake path turns them on. The Exit item lives on a context menu that Start attaches to
		/// the background box.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.timerDrawDigits = new System.Windows.Forms.Timer();
            this.timerDrawBackground = new System.Windows.Forms.Timer();
            this.timerWake = new System.Windows.Forms.Timer();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.timerDrawDigits.Tick += new System.EventHandler(this.timerDrawDigits_Tick);
            this.timerDrawBackground.Interval = 200;
            this.timerDrawBackground.Tick += new System.EventHandler(this.timerDrawBackground_Tick);
            this.timerWake.Interval = 5000;
            this.timerWake.Tick += new System.EventHandler(this.timerWake_Tick);
            this.contextMenu1.MenuItems.Add(this.menuItem1);
            this.menuItem1.Text = "Exit";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimizeBox = false;
            this.Text = "zennoDor Christmass";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Closed += new System.EventHandler(this.Form1_Closed);
            this.Load += new System.EventHandler(this.Form1_Load);

		}
	
		/// <summary>
		/// Application.Run returns once the form closes or Application.Exit is called.
		/// </summary>
		static void Main() 
		{
			Form1 form = new Form1();
			Application.Run(form);
		}
		/// <summary>
		/// Builds the display once: every digit box starts at the left of row h and is moved into
		/// place by the first draw tick, while pb5 and pb8 show the dots between hours, minutes and
		/// seconds.
		/// </summary>
		private void Start()
		{
            Bitmap dots = time.GetDots();
            // h is measured against the whole form, so the digit row sits 33 pixels above its
            // bottom edge.
            h = this.Size.Height-33;
            pb1.Location = new Point(0, h);
            pb2.Location = new Point(0, h);
            pb3.Location = new Point(0, h);
            pb4.Location = new Point(0, h);
            pb5.Location = new Point(0, h);
            pb5.Size = new Size(dots.Width, dots.Height);
            pb5.Image = dots;
            pb6.Location = new Point(0, h);
            pb7.Location = new Point(0, h);
            pb8.Location = new Point(0, h);
            pb8.Size = new Size(dots.Width, dots.Height);
            pb8.Image = dots;
            pb9.Location = new Point(0, h);
            pb10.Location = new Point(0, h);

            // The day label is chosen from NewYearTime only here and is not refreshed on later
            // ticks.
            pbDays.Image = time.GetDayWord(NewYearTime);
            pbHours.Image = time.GetHoursWord();
            pbMin.Image= time.GetMinWord();
            pbSec.Image = time.GetSecWord();

            pbDays.Size = new Size(time.GetDayWord(NewYearTime).Width, time.GetDayWord(NewYearTime).Height);
            pbHours.Size = new Size(time.GetHoursWord().Width,time.GetHoursWord().Height);
            pbMin.Size = new Size(time.GetMinWord().Width, time.GetMinWord().Height);
            pbSec.Size = new Size(time.GetSecWord().Width,time.GetSecWord().Height);

            
            pbFrames.Location = new Point(0, 0);
            pbFrames.Size = new Size(time.GetAnimFrame().Width,time.GetAnimFrame().Height);
            pbFrames.ContextMenu = this.contextMenu1;

            PictureBox pbExit = new PictureBox();
            pbExit.Size = new Size(time.GetCloseBtn().Width,time.GetCloseBtn().Height);
            // Pins the exit box to the top-right corner.
            pbExit.Location = new Point(this.Width-pbExit.Size.Width, 0);
            pbExit.Click+=new EventHandler(pbExit_Click);

            pbExit.Image = time.GetCloseBtn();

            this.Controls.Add(pb1);
            this.Controls.Add(pb2);
            this.Controls.Add(pb3);
            this.Controls.Add(pb4);
            this.Controls.Add(pb5);
            this.Controls.Add(pb6);
            this.Controls.Add(pb7);
            this.Controls.Add(pb8);
            this.Controls.Add(pb9);
            this.Controls.Add(pb10);
            this.Controls.Add(pbDays);
            this.Controls.Add(pbHours);
            this.Controls.Add(pbMin);
            this.Controls.Add(pbSec);
            this.Controls.Add(pbExit);
            // Added last, pbFrames sits at the back of the z-order, so the animation shows behind
            // the digits and labels.
            this.Controls.Add(this.pbFrames);
            // Drawing starts only once all controls are placed; timerWake stays off until the
            // window is hidden.
            timerDrawDigits.Enabled = true;
            timerDrawBackground.Enabled = true;
           
		}

        /// <summary>
        /// On December 24 and 31 all digits and labels are hidden, on other days shown. Each digit
        /// pair is moved and replaced only when both of its bitmaps are non-null; otherwise the
        /// previous images and positions stay.
        /// </summary>
        private void timerDrawDigits_Tick(object sender, System.EventArgs e)
        {
            // && binds tighter than ||, so this reads as (31 December) or (24 December).
            if ((System.DateTime.Now.Day == 31) && (System.DateTime.Now.Month==12)||((System.DateTime.Now.Day == 24) && (System.DateTime.Now.Month == 12)))
            {
                pb1.Visible = false;
                pb2.Visible = false;
                pb3.Visible = false;
                pb4.Visible = false;
                pb5.Visible = false;
                pb6.Visible = false;
                pb7.Visible = false;
                pb8.Visible = false;
                pb9.Visible = false;
                pb10.Visible = false;
                pbDays.Visible = false;
                pbHours.Visible = false;
                pbMin.Visible = false;
                pbSec.Visible = false;

            }
            else
            {
                pb1.Visible = true;
                pb2.Visible = true;
                pb3.Visible = true;
                pb4.Visible = true;
                pb5.Visible = true;
                pb6.Visible = true;
                pb7.Visible = true;
                pb8.Visible = true;
                pb9.Visible = true;
                pb10.Visible = true;
                pbDays.Visible = true;
                pbHours.Visible = true;
                pbMin.Visible = true;
                pbSec.Visible = true;
            }
            Bitmap[] day = time.GetDaysInBmp(NewYearTime);
            Bitmap[] hour = time.GetHoursInBmp(NewYearTime);

           
             if ((day[0] != null)&&(day[1] != null))
             {
                 pb1.Location = new Point(horizontal, h);
                 pb2.Location = new Point(day[0].Width + horizontal, h);
                 pb1.Size = new Size(day[0].Width, day[0].Height);
                 pb2.Size = new Size(day[1].Width, day[1].Height);
                 pb1.Image = day[0];
                 pb2.Image = day[1];
                    
             }

             if ((hour[0] != null)&&(hour[1] != null))
             {
                 // Boxes are chained left to right from the previous box's location and width, and
                 // pb3 still has its old size here. With 12-pixel digits: pb1 at 8, pb2 at 20, pb3
                 // at 20+12+15=47, pb4 at 59, dots pb5 at 59+12+5=76.
                 pb3.Location = new Point(pb2.Location.X+pb2.Size.Width+space, h);
                 pb4.Location = new Point(pb3.Location.X+pb3.Size.Width, h);
                 pb3.Size = new Size(hour[0].Width, hour[0].Height);
                 pb4.Size = new Size(hour[1].Width, hour[1].Height);
                 pb3.Image = hour[0];
                 pb4.Image = hour[1];
             }
             pb5.Location= new Point(pb4.Location.X+pb4.Size.Width+space/3, h);

             Bitmap[] min = time.GetMinutesInBmp(NewYearTime);
             if ((min[0] != null) && (min[1] != null))
             {
                 pb6.Location = new Point(pb5.Location.X + pb5.Size.Width+space/3, h);
                 pb7.Location = new Point(pb6.Location.X + pb6.Size.Width, h);
                 pb6.Size = new Size(min[0].Width, min[0].Height);
                 pb7.Size = new Size(min[1].Width, min[1].Height);
                 pb6.Image = min[0];
                 pb7.Image = min[1];
             }

             pb8.Location = new Point(pb7.Location.X + pb7.Size.Width + space/3, h);
             Bitmap[] sec = time.GetSecondsInBmp(NewYearTime);

             if ((sec[0] != null) && (sec[1] != null))
             {
                 pb9.Location= new Point(pb8.Location.X + pb8.Size.Width + space/3, h);
                 pb10.Location = new Point(pb9.Location.X + pb9.Size.Width, h);
                 pb9.Size = new Size(sec[0].Width, sec[0].Height);
                 pb10.Size = new Size(sec[1].Width, sec[1].Height);
                 pb9.Image = sec[0];
                 pb10.Image = sec[1];
             }
             // Places the label row above the digits: with a form height of 320, a 20-pixel
             // seconds digit and a 10-pixel day label, the labels go at y=290.
             int w = this.Size.Height - pb9.Image.Height - pbDays.Image.Height;
             // Each label is left-aligned with the first digit of its group.
             pbDays.Location = new Point(pb1.Location.X, w);
             pbHours.Location = new Point(pb3.Location.X, w);
             pbMin.Location = new Point(pb6.Location.X, w);
             pbSec.Location = new Point(pb9.Location.X, w);
        }

        /// <summary>
        /// Repeats the CeRunAppAtEvent call with 0 before ending the message loop.
        /// </summary>
        private void Form1_Closed(object sender, System.EventArgs e)
        {
            UnReg();
            Application.Exit();
        }

        /// <summary>
        /// Refreshes the static licence flag through CheckPeriod and shows the frame GetAnimFrame
        /// returns.
        /// </summary>
        private void timerDrawBackground_Tick(object sender, System.EventArgs e)
        {
            Registry.REGISTERED = this.Licence.CheckPeriod(true);
            pbFrames.Image = time.GetAnimFrame();
        }

        private void panelDigits_Click(object sender, System.EventArgs e)
        {
             this.Hide();
        }

        /// <summary>
        /// Closes the form when the current year is after 2005; only otherwise does Start build the
        /// display and enable drawing.
        /// </summary>
        private void Form1_Load(object sender, System.EventArgs e)
        {
            
            if(DateTime.Now.Year>2005)this.Close();
            else
            
                this.Start();
           
        }

        /// <summary>
        /// While the licence flag is false, stops itself for the modal key dialog, rechecks the
        /// licence and restarts. Then reads OnOffBatt and OnOff under the current user's
        /// ControlPanel\Backlight key; OnOffBatt equal to zero, or failing that OnOff equal to
        /// zero, reshows the window and swaps this timer for the draw timers.
        /// </summary>
        private void timerWake_Tick(object sender, System.EventArgs e)
        {
            if (!Registry.REGISTERED)
            {
                // Disabled during ShowDialog because the dialog's message loop still delivers
                // ticks, which would open further dialogs.
                timerWake.Enabled = false;
                RegisterForm reg = new RegisterForm();
                reg.ShowDialog();
                Registry.REGISTERED = this.Licence.CheckPeriod(true);
                timerWake.Enabled = true;
            }
            object onOffBatt = null, onOff = null;
            RegistryKey rkReg = OpenNETCF.Win32.Registry.CurrentUser, rkBacklight = null;
            try
            {
                // If the subkey is missing, rkBacklight stays null and both GetValue calls throw
                // NullReferenceException, which the empty catches swallow, leaving both values
                // null.
                rkBacklight = rkReg.OpenSubKey(@"ControlPanel\Backlight");
                onOffBatt = rkBacklight.GetValue("OnOffBatt");
            }
            catch{}
            try
            {
                onOff = rkBacklight.GetValue("OnOff");

            }
            catch { }
            if (rkBacklight != null) rkBacklight.Close();
            // The (int) casts expect integer values; a value of another type throws
            // InvalidCastException here.
            if ((onOffBatt != null) && ((int)onOffBatt == 0))
            {
                this.Show();
                this.BringToFront();
                timerWake.Enabled = false;
                timerDrawDigits.Enabled = true;
                timerDrawBackground.Enabled = true;
                
            }
            else
                if ((onOff != null) && ((int)onOff == 0))
                {

                    this.Show();
                    this.BringToFront();
                    timerWake.Enabled = false;
                    timerDrawDigits.Enabled = true;
                    timerDrawBackground.Enabled = true;
                   
                }
        }

        /// <summary>
        /// Only hides the window: drawing stops and the wake timer takes over until a backlight
        /// value brings it back.
        /// </summary>
        private void pbExit_Click(object sender, System.EventArgs e)
        {
                 this.Hide();
                 timerDrawDigits.Enabled = false;
                 timerDrawBackground.Enabled = false;
                 timerWake.Enabled = true;
            
        }

        /// <summary>
        /// Exit item of the background's context menu; ends the program the same way as closing the
        /// form.
        /// </summary>
        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            UnReg();
            Application.Exit();
        }

        /// <summary>
        /// Same path as Reg but with 0; RegisterForm's Exit button makes the identical call.
        /// </summary>
        private void UnReg()
        {
            CeRunAppAtEvent(Config.localPath + "\\briroFen.exe", 0);
        }
        private void Reg()
        {
            CeRunAppAtEvent(Config.localPath + "\\briroFen.exe", 11);
        }

    }
}
