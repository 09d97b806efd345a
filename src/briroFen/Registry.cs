/*
 * Keeps the program's licence and trial state under one application key in the device registry and
 * decides whether the program may run. RegProgram is the entry point: on first run it creates the
 * keys and writes trial values through AddNewValues, and otherwise it stores any supplied key and
 * defers to CheckPeriod. CheckPeriod lets a trial run while little more than a day has passed
 * since the stored install date, and hands any other key to Crypter.Key for checking. Results are
 * published through the static flags REGISTERED and HARMFULL, which callers read after these
 * methods run. CheckStartDate separately keeps a stored start date that only moves forward, so it
 * can notice a clock set back.
 */
using System;
using System.Windows.Forms;

namespace briroFen
{
	//------------------------------------------------------------
	// class Registry
	//------------------------------------------------------------ 
	public class Registry
	{
		/// <summary>
		/// Set by RegProgram: true after a fresh trial install or when CheckPeriod accepts the
		/// stored key, false when it rejects it.
		/// </summary>
		public static bool REGISTERED = false;
        /// <summary>
        /// Set to true by CheckPeriod when the clock is earlier than the stored trial install date;
        /// nothing in this class sets it back to false.
        /// </summary>
        public static bool HARMFULL = false;

		public const string progName = "briroFen";
		const string progCode = "SNNChristmass";

        /// <summary>
        /// Returns false only when today falls before the stored start date, and leaves the stored
        /// date unchanged in that case; otherwise it writes today as the new start, so the stored
        /// date advances with each accepted call. Example: with 10 March stored, today 9 March
        /// gives TotalDays -1 and returns false; today 12 March returns true and stores 12 March.
        /// </summary>
        public bool CheckStartDate(DateTime today)
        {
            if (myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Start Year") == null)
            {
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Start Year", today.Year);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Start Month", today.Month);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Start Day", today.Day);
                return true;
            }
            else
            {
                // The casts assume Start Year, Start Month and Start Day were all written together
                // as integers, as the branch above does; a missing value makes the cast throw.
                int y = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Start Year");
                int m = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Start Month");
                int d = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Start Day");
                DateTime startDate = new DateTime(y, m, d);

                if (today.Subtract(startDate).TotalDays < 0) return false;
                else
                {
                    myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Start Year", today.Year);
                    myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Start Month", today.Month);
                    myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Start Day", today.Day);
                    return true;
                }
            }
        }
	
        /// <summary>
        /// Writes Version, the install date and the key. A non-trial key supplies its own install
        /// date through Crypter.Key, and if that date is later than now a message is shown and
        /// nothing is written. The literal TRIAL uses the current date instead.
        /// </summary>
        void AddNewValues(string key)
        {
            if (key != "TRIAL")
            {
                Crypter.Key crypter = new Crypter.Key();
                DateTime dt = crypter.GetInstallDate(key);

                // Days truncates toward zero, so an install date less than a day ahead still
                // passes this test.
                if (DateTime.Now.Subtract(dt).Days < 0)
                {
                    MessageBox.Show("The time in device is not correct!");
                    return;
                }

                myReg.CreateSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen");
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Version", "1.0");
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Install Year", dt.Year);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Install Month", dt.Month);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Install Day", dt.Day);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("KEY", key);
            }
            else
            {
                DateTime date = DateTime.Now;
                myReg.CreateSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen");
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Version", "1.0");
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Install Year", date.Year);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Install Month", date.Month);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("Install Day", date.Day);
                myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("KEY", key);
            }
        }

        /// <summary>
        /// Reads back the three install fields written by AddNewValues; the time of day is not
        /// stored, so the result is midnight of the install day.
        /// </summary>
        public DateTime GetInstallDate()
        {
            int y = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Install Year");
            int m = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Install Month");
            int d = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Install Day");
            DateTime date = new DateTime(y, m, d);

            return date;
        }

        /// <summary>
        /// Returns the stored KEY value written by AddNewValues or RegProgram, either the literal
        /// TRIAL or a licence key.
        /// </summary>
        public string GetKey()
        {
            string key = (string)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("KEY");
            return key;
        }

		OpenNETCF.Win32.RegistryKey myReg = OpenNETCF.Win32.Registry.LocalMachine;
		public Registry(){}

        /// <summary>
        /// silencemode suppresses the message boxes and the registration prompt but changes neither
        /// the flag update nor the result. Returns false when no key is stored.
        /// </summary>
        public bool CheckPeriod(bool silencemode)
        {
            string key = (string)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("KEY");
 
            if (key != null)
                if (key == "TRIAL")
                {
                    int y = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Install Year");
                    int m = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Install Month");
                    int d = (int)myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen").GetValue("Install Day");
                    DateTime installDate = new DateTime(y, m, d);

                    DateTime dt = DateTime.Now;
                    TimeSpan span = dt.Subtract(installDate);

                    // A negative span means the clock is before the install day; this is treated
                    // as an incorrect device clock, so HARMFULL is raised and the trial is
                    // refused.
                    if (span.TotalDays < 0)
                    {
                        if (!silencemode) MessageBox.Show("Incorrect date and time in device!");
                        HARMFULL = true;
                        return false; 
                    }	

                    // Days counts whole days from midnight of the install day, so the trial ends
                    // once two full days have passed. Example: installed on the 1st, at 23:00 on
                    // the 2nd Days is 1 and the trial runs; at 00:00 on the 3rd Days is 2 and it
                    // is refused.
                    if (span.Days > 1) // 1 day installed --> payer
                    {
                        if (!silencemode)
                        {
                            string msg = "Do you want to register?";
                            DialogResult result = MessageBox.Show(msg, "Register",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1);

                            if (result == DialogResult.Yes)
                            {
                                briroFen.RegisterForm reform = new RegisterForm();
                                reform.ShowDialog();
                            }
                            else return false;
                        }
                        // Returns false whatever happens in RegisterForm, so the caller still sees
                        // an expired trial after the dialog closes.
                        return false;
                    }
                    return true;
                }
                else
                {
                    // Any stored key other than TRIAL is accepted or rejected by
                    // Crypter.Key.CheckKey alone; no date limit applies on this path.
                    Crypter.Key crypter = new Crypter.Key();
                    return crypter.CheckKey(key);
                }
            return false;
        }

		/// <summary>
		/// Covers three cases: with no parent key, both keys are created and trial values written;
		/// with the parent but no application key, trial values are written; with both present, a
		/// non-trial key overwrites KEY before CheckPeriod runs with messages shown. Both
		/// fresh-install paths mark REGISTERED true.
		/// </summary>
		public void RegProgram(string key)
		{
			if (myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR") != null)
			{
				if (myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen") == null)
				{
					AddNewValues("TRIAL");
					REGISTERED = true;
				}
				else
				{
					// Passing TRIAL keeps whatever KEY is already stored, so an existing licence
					// key is not replaced by a trial.
					if (key != "TRIAL") myReg.OpenSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen", true).SetValue("KEY", key);
                    if (CheckPeriod(false)) REGISTERED = true;
                    else REGISTERED = false;
				}
			}
			else
			{
				myReg.CreateSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR");
				myReg.CreateSubKey(@"HKEY_LOCAL_MACHINE\SOFTWARE\ZENNODOR\briroFen");
				AddNewValues("TRIAL");
				REGISTERED = true;
			}
		}
	}
}
