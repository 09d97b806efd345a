using System.Drawing;
using System.Windows.Forms;

namespace briroFen
{
	/// <summary>
	/// Summary description for SettingsForm.
	/// </summary>
	public class SettingsForm : System.Windows.Forms.Form
	{
		System.Windows.Forms.MainMenu mainMenu1;
		
		/// <summary>
		/// Only a menu and a title are set up here, and the window has no controls.
		/// </summary>
		public SettingsForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The form holds no resources of its own to release.
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();

			// 
			// SettingsForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Settings";

		}
	}
}
