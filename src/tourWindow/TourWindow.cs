using System;
using System.Drawing;
using System.Windows.Forms;

namespace tourWindow
{
	/// <summary>
	/// Preview Virtual Tour window: shows the album's tour page, P1.html, or SlideShow.html when
	/// the album's lens is SlideShow.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private AxSHDocVw.AxWebBrowser axWebBrowser1;
		private _BELTAZA_Error.PV_Error pvErr = new _BELTAZA_Error.PV_Error();
		private XMLRW.xml_Update xmlRead = new XMLRW.xml_Update();

		public Form1()
		{
			axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			axWebBrowser1.ContainingControl = this;
			axWebBrowser1.Dock = DockStyle.Fill;
			this.Controls.Add(axWebBrowser1);
			this.Size = new System.Drawing.Size(800, 600);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "galroTia - Preview Virtual Tour";
			this.Load += new EventHandler(Form1_Load);
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			try
			{
				// The lens type chooses the tour page, as in the scene preview.
				if(xmlRead.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 2) != "SlideShow")
				{
					axWebBrowser1.Navigate(Application.StartupPath + @"\P1.html");
				}
				else
				{
					axWebBrowser1.Navigate(Application.StartupPath + @"\SlideShow.html");
				}
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}
	}
}
