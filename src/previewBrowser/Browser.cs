/*
 * Modal preview window whose embedded browser opens a page in the preview folder when the form
 * loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace previewBrowser
{
	/// <summary>
	/// Modal preview window: shows preview\[htmlFile].htm, the viewer page of preview\pano.jpg.
	/// </summary>
	public class Browser : System.Windows.Forms.Form
	{
		/// <summary>
		/// Page name without its extension. It must be set before the form is shown, since it is
		/// read only on Load; if it is left unset, preview\n.htm is loaded.
		/// </summary>
		public string htmlFile = "n";
		private AxSHDocVw.AxWebBrowser axWebBrowser1;

		public Browser()
		{
			axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			axWebBrowser1.ContainingControl = this;
			axWebBrowser1.Dock = DockStyle.Fill;
			this.Controls.Add(axWebBrowser1);
			this.Size = new System.Drawing.Size(640, 400);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "galroTia Preview";
			this.Load += new EventHandler(Browser_Load);
		}

		private void Browser_Load(object sender, EventArgs e)
		{
			axWebBrowser1.Navigate(Application.StartupPath + @"\preview\" + htmlFile + ".htm");
		}
	}
}
