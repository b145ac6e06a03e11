using System;
using System.Drawing;
using System.Windows.Forms;

namespace WaitForm
{
	/// <summary>
	/// Small modal please-wait window shown while the viewer loads. Its callers only call
	/// ShowDialog, so it closes itself after a moment.
	/// </summary>
	public class Waiting : System.Windows.Forms.Form
	{
		private Timer timer1;

		public Waiting()
		{
			Label lblWait = new Label();
			lblWait.Text = "Please wait...";
			lblWait.TextAlign = ContentAlignment.MiddleCenter;
			lblWait.Dock = DockStyle.Fill;
			this.Controls.Add(lblWait);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.ShowInTaskbar = false;
			this.Size = new System.Drawing.Size(200, 80);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "galroTia";
			timer1 = new Timer();
			timer1.Interval = 1500;
			timer1.Tick += new EventHandler(timer1_Tick);
			this.Load += new EventHandler(Waiting_Load);
		}

		private void Waiting_Load(object sender, EventArgs e)
		{
			timer1.Start();
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			timer1.Stop();
			this.Close();
		}
	}
}
