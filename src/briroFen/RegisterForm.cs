/*
 * Modal dialog that asks for a licence key, checks it with Crypter.Key and stores an accepted key
 * through RegProgram. With no control box, its two buttons are the only way out: OK closes it only
 * for a valid, unexpired key, and Exit repeats Form1's CeRunAppAtEvent call with 0 and ends the
 * whole application.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crypter;
using Microsoft.Win32;

namespace briroFen
{
	/// <summary>
	/// Summary description for RegisterForm.
	/// </summary>
	public class RegisterForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label label1;

		public RegisterForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button1.Location = new System.Drawing.Point(56, 112);
            this.button1.Size = new System.Drawing.Size(63, 21);
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.textBox1.Location = new System.Drawing.Point(56, 64);
            this.textBox1.Size = new System.Drawing.Size(143, 21);
            this.button2.Location = new System.Drawing.Point(136, 112);
            this.button2.Size = new System.Drawing.Size(63, 21);
            this.button2.Text = "Exit";
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.label1.Location = new System.Drawing.Point(56, 41);
            this.label1.Size = new System.Drawing.Size(143, 20);
            this.label1.Text = "Enter Key:";
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Text = "Register zennoDor Christmass";
		}
		#endregion

		private void button1_Click(object sender, System.EventArgs e)
		{
            

            Crypter.Key key = new Crypter.Key();
            DateTime d = new DateTime(2006, 1, 1);
            // CheckKey runs first, so GetExpireDate never parses a key of the wrong length.
            // Because Days truncates toward zero, a key counts as expired only once it is more
            // than a full day past its expiry date.
            if (!key.CheckKey(textBox1.Text))
                MessageBox.Show("Key: " + textBox1.Text + " is NOT valid!");
            else
                if (key.GetExpireDate(textBox1.Text).Subtract(System.DateTime.Now).Days < 0)
                {
                    MessageBox.Show("Key: " + textBox1.Text + " is expired!");
                }
                else
                {
                    MessageBox.Show("Key: " + textBox1.Text + " is valid!");
                    Registry reg = new Registry();
                    reg.RegProgram(textBox1.Text);
                    this.Close();
                }
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
            Form1.CeRunAppAtEvent(Config.localPath+"\\briroFen.exe", 0);
            Application.Exit();
		}

	}
}
