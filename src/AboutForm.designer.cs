using System;
using System.Windows.Forms;

namespace YaRPNCalc
{
    public class AboutForm : Form
    {
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.Label labelWebsite;
        private System.Windows.Forms.Label labelName;
        private MultilineButton buttonBack;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label labelFreeware;
		private MainMenu mainMenu1;

		public AboutForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
            base.Dispose(disposing);
        }

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelDate = new System.Windows.Forms.Label();
			this.labelWebsite = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelFreeware = new System.Windows.Forms.Label();
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			switch (Orientation.getOrientation())
			{
				case Orientation.OrientationValue.Portrait:
					this.initializePortrait();
					break;
				case Orientation.OrientationValue.Square:
					this.initializeSquare();
					break;
			}
			this.labelVersion.Text = "version 1.5.3";
			this.labelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelDate.Text = "5. October 2007";
			this.labelDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelWebsite.Text = "yarpncalc.example";
			this.labelWebsite.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelName.Text = "YaRPNcalc";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelFreeware.Text = "Freeware";
			this.labelFreeware.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.buttonBack.Click += new System.EventHandler(this.buttonBack_Click);
			this.Controls.Add(this.labelFreeware);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonBack);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelWebsite);
			this.Controls.Add(this.labelDate);
			this.Controls.Add(this.labelVersion);
			this.Menu = this.mainMenu1;
            this.Text = "YaRPNcalc";
		}

		private void initializePortrait()
		{
			this.buttonBack = new MultilineButton("Back", new System.Drawing.Point(0, 0), MultilineButton.ButtonSize.Big);
			this.labelVersion.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.labelVersion.Bounds = new System.Drawing.Rectangle(0, 112, 240, 20);
			this.labelDate.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.labelDate.Bounds = new System.Drawing.Rectangle(0, 136, 240, 20);
			this.labelWebsite.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.labelWebsite.Bounds = new System.Drawing.Rectangle(0, 160, 240, 20);
			this.labelName.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.labelName.Bounds = new System.Drawing.Rectangle(0, 86, 240, 20);
			this.buttonBack.Bounds = new System.Drawing.Rectangle(67, 216, 106, 38);
			this.pictureBox1.Bounds = new System.Drawing.Rectangle(88, 8, 64, 64);
			this.labelFreeware.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
			this.labelFreeware.Bounds = new System.Drawing.Rectangle(0, 184, 240, 20);
			this.ClientSize = new System.Drawing.Size(240, 268);
		}

		private void initializeSquare()
		{
			this.buttonBack = new MultilineButton("Back", new System.Drawing.Point(0, 0), MultilineButton.ButtonSize.Small);
			this.labelVersion.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.labelVersion.Bounds = new System.Drawing.Rectangle(0, 88, 240, 16);
			this.labelDate.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.labelDate.Bounds = new System.Drawing.Rectangle(0, 104, 240, 16);
			this.labelWebsite.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.labelWebsite.Bounds = new System.Drawing.Rectangle(0, 120, 240, 16);
			this.labelName.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
			this.labelName.Bounds = new System.Drawing.Rectangle(0, 70, 240, 16);
			this.buttonBack.Bounds = new System.Drawing.Rectangle(80, 154, 80, 28);
			this.pictureBox1.Bounds = new System.Drawing.Rectangle(88, 4, 64, 64);
			this.labelFreeware.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.labelFreeware.Bounds = new System.Drawing.Rectangle(0, 136, 240, 16);
			this.ClientSize = new System.Drawing.Size(240, 188);
		}

        private void buttonBack_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

	}
}
