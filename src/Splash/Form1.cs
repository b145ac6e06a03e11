/*
 * Shows a borderless, screen-centered about box with product text, a website link and a Close
 * button, run as the application's main form. Clicking the form or Close stops a one-minute timer
 * whose tick does nothing, then closes the form. Exceptions from building the window or opening
 * the link go to pvErr.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using _BELTAZA_Error;

namespace Splash
{
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblAbout;
		/// <summary>
		/// Runs from Load until a click; each tick, every 60000 ms, reaches an empty handler.
		/// </summary>
		private System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
		private  _BELTAZA_Error.PV_Error pvErr = new PV_Error();
		private System.ComponentModel.Container components = null;
		public Form1()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// The background is loaded last: if images\about.jpg is missing, FromFile throws, the
		/// error goes to pvErr and the box shows without it.
		/// </summary>
		private void InitializeComponent()
		{
			try{
			this.timer1.Interval = 60000;
			this.timer1.Tick += new EventHandler(timer1_Tick);

			this.lblAbout = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblAbout
			// 
            this.lblAbout.BackColor = Color.Transparent;
			this.lblAbout.Location = new System.Drawing.Point(48, 112);
			this.lblAbout.Name = "label1";
			this.lblAbout.Size = new System.Drawing.Size(320, 186);
			this.lblAbout.TabIndex = 0;

			this.lblAbout.Text = "galroTia Version:  1.0 " +
				    "\nCopyright© 2005-2006 , Northwind Imaging. "+
					"\n\nSUPPORT POLICY\n---------------------------"+
					"\n\nAll rights reserved. No portion of this software may be reproduced or retransmitted in any form, or by any means, without prior written permission from Northwind Imaging Pvt. Ltd."+
					"\n\nFor more information on the galroTia v 1.0  product, visit";
					
			LinkLabel lnkWebsite = new LinkLabel();
			lnkWebsite.BackColor = Color.Transparent;
			lnkWebsite.Location = new Point(48, 262);
			lnkWebsite.Width = 400;
			lnkWebsite.Text = "www.product-site.example";
			lnkWebsite.Click += new EventHandler(lnkWebsite_Click);
			this.Controls.Add(lnkWebsite);

			Button btnClose = new Button();
			btnClose.Location = new Point(345, 312);
			btnClose.Text = "Close";
			btnClose.Size = new System.Drawing.Size(50,20);
			btnClose.FlatStyle = FlatStyle.System;
				this.Controls.Add(btnClose);
			btnClose.Click += new EventHandler(Form1_Click);

			// 
			// Form1
			//
			

			#region START : To Make the Form As the main Splash Window
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ShowInTaskbar  = false;
			
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			#region Adjustment of the Splash Size to match the background image size
			this.ClientSize = new System.Drawing.Size(418,336);
			#endregion
			this.Controls.Add(this.lblAbout);
			this.FormBorderStyle = FormBorderStyle.None;
			
			
			
			#region END :To Make the Form As the main Splash Window
			this.Name = "Form1";
			this.ResumeLayout(false);
			#endregion
			this.Click +=new EventHandler(Form1_Click);
			#endregion

			this.Load +=new EventHandler(Form1_Load);
			this.BackgroundImage =System.Drawing.Image.FromFile(Application.StartupPath + "/images/about.jpg");
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		private void Form1_Click(object sender, EventArgs e)
		{
			this.timer1.Stop();
			// Disposing the form run by Main closes it and ends the application; the Close button
			// and window clicks both come here. Opened with ShowDialog, it closes first: under Mono
			// disposing it alone leaves the window that opened it disabled.
			this.Close();
			this.Dispose();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.timer1.Start();			
		}

		private void lnkWebsite_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens about:blank through the shell, then the site through Help.ShowHelp with
				// this form as owner; if the first call throws, the second is skipped.
				System.Diagnostics.Process.Start("about:blank");
				Help.ShowHelp(this, @"http://www.product-site.example");
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);

			}			
		}
	}
}
