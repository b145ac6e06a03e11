using System;
using System.Drawing;
using System.Windows.Forms;
using XMLRW;
using System.IO;
using PV_Profile;
using DragExtenderProvider;

namespace MelnoRex
{
	/// <summary>
	/// Pano start panel.
	/// </summary>
	
	public class PanoStart : System.Windows.Forms.Form
	{
		private xml_Update xmlUpdate = new xml_Update();
		private PV_Profile.Profile pForm;
		
		public PanoStart()
		{
			InitializeComponent();   
		}
		
		/// <summary>
		/// Windows Forms requires a single-threaded apartment for the UI thread.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			System.Diagnostics.Process thisProc = System.Diagnostics.Process.GetCurrentProcess();
			System.Diagnostics.Process[] runningProcesses = System.Diagnostics.Process.GetProcessesByName(thisProc.ProcessName);
			// The list includes this process, so more than one entry means another copy with the
			// same process name is already running.
			if (runningProcesses.Length > 1)
			{
				MessageBox.Show(thisProc.ProcessName+" is already running",
				                thisProc.ProcessName,
				                MessageBoxButtons.OK,
				                MessageBoxIcon.Error);
			}
			else
				Application.Run(new PanoStart());
		}
		
		private void lblExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}
		
		/// <summary>
		/// Closing the splash ends the application, including any windows opened from it.
		/// </summary>
		private void Form_Closed(object sender, EventArgs e)
		{
			Application.Exit();
		}
		
		private void lblStart_Click(object sender, System.EventArgs e)
		{
			// Stores the install folder on every start. StreamWriter replaces any earlier contents
			// of the file.
			StreamWriter mspv = new StreamWriter(Environment.SystemDirectory + @"\mspvpath.dat");
	  		mspv.Write(Application.StartupPath);
        	mspv.Close();
			// An empty result means no user profile exists yet. In that case first-time setup runs
			// modally, and ShowDialog blocks until it closes before the workspace opens.
			if (xmlUpdate.xml_Scene_Read(Application.StartupPath+@"\resources\pvp\profile.pvp","","/PVUserProfile",1) == "")
			{
				// The splash is hidden, not closed, because closing it triggers Form_Closed, which
				// exits the whole application.
				Hide();
				pForm = new PV_Profile.Profile();
				pForm.posX = this.Left;
				pForm.posY = this.Top;
				pForm.ShowDialog();
				// Cancel and the close picture end the program with Application.Exit, which also
				// disposes this splash. Under Mono the modal loop takes the quit message and the
				// splash's loop never gets one, so the program ends here, without the workspace.
				if (this.IsDisposed)
				{
					Environment.Exit(0);
				}
				Dialog dialog1 = new Dialog();
				dialog1.Show();
			}
			else
			{
				// Hide before showing the workspace so only one window is visible. The workspace
				// takes the splash position.
				Hide();
				Dialog dialog1 = new Dialog();
				dialog1.posX = this.Left;
				dialog1.posY = this.Top;
				dialog1.Show();
			}
		}
		
		private void InitializeComponent()
		{
			// 
			// start page
			//
			ToolTip tip = new ToolTip();
			
			Label lblStart = new Label();
			lblStart.BackColor = System.Drawing.Color.Transparent;
			lblStart.Cursor = System.Windows.Forms.Cursors.Hand;
			lblStart.Location = new System.Drawing.Point(320, 510);
			lblStart.Size = new System.Drawing.Size(80, 24);
			lblStart.Click+=new System.EventHandler(lblStart_Click);
			
			Label lblExit = new Label();
			lblExit.BackColor = System.Drawing.Color.Transparent;
			lblExit.Cursor = System.Windows.Forms.Cursors.Hand;
			lblExit.Location = new System.Drawing.Point(602, 241);
			lblExit.Size = new System.Drawing.Size(22, 22);
			tip.SetToolTip(lblExit,"Exit");
			lblExit.Click+=new System.EventHandler(lblExit_Click);

			this.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+@"/images/splash.gif");
			this.Size = new System.Drawing.Size(729, 573);
			this.Controls.Add(lblStart);
			this.Controls.Add(lblExit);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			
			//Create a region for the background image
			System.Drawing.Drawing2D.GraphicsPath backgroundPath = CalculateControlGraphicsPath((System.Drawing.Bitmap)this.BackgroundImage);
			this.Region = new System.Drawing.Region(backgroundPath);
			
			//Set the start position to the center of the screen
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			
			// MelnoRex Icon
			this.Icon = new System.Drawing.Icon(Application.StartupPath+@"\images\galrotia.ico");
			
			// Window Title
			this.Text="galroTia";

			//Subscribe to Closed event
			this.Closed += new EventHandler(Form_Closed);

			// Define the DragExtenderProvider
			dragExtender1 = new DragExtender();
			
			// Set the Form property of the extender to this Form:
			dragExtender1.Form = this;
			
			// Make the Form draggable:
			dragExtender1.SetDraggable(this, true);
		}
		
		/// <summary>
		/// Assigned in InitializeComponent. The form is draggable only after that call.
		/// </summary>
		private DragExtender dragExtender1;
		
		#region CalculateControlGraphicsPath method
		/// <summary>
		/// This method create a graphics path which is useful for
		/// changing the shape of the form itself or for GDI+ painting.
		/// When painting, bear in mind that any area outside of the 
		/// the supplied graphics path will not be painted.  This makes
		/// it perfect for non-rectangular forms.  For changing the 
		/// the shape of the form, all you have to do is set the result
		/// of this method to the Form's Region property.
		/// </summary>
		/// <param name="bitmap">An ARGB bitmap that has control's shape on 
		/// color and surrounding area outside of the shape defaults.  The
		/// bitmap should only be include 2 color - default and shape.</param>
		/// <returns>A GraphicsPath that encompassed the shap of the control
		/// on the supplied bitmap.</returns>
		private static System.Drawing.Drawing2D.GraphicsPath CalculateControlGraphicsPath(System.Drawing.Bitmap bitmap)
		{
			//Create a GraphicsPath object
			System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();

			//This is the color of the background which we'll try to make
			//transparent.  Make sure that the provided Bitmaps has only 2
			//colors - command color and all other colors should be non-shade
			//of the other color.(Best to make the background color some 
			//obscure color)
			Color colorToMakeTransparent = bitmap.GetPixel(0, 0);

			//This is the entry point to the array - position [0,0] which
			//is the top left corner of the bitmap
			int startX = 0;

			//Go through every pixel in the y axis
			for (int yAxis = 0; yAxis < bitmap.Height; yAxis++)
			{
				//reset the starting point for the x axis
				startX = 0;

				//Go through every pixel in the x axis
				for (int xAxis = 0; xAxis < bitmap.Width; xAxis++)
				{
					//If the pixel doesn't have the same color as the default 
					//surrounding color, then it must be a pixel that we want
					//included in our Graphics Path
					if (bitmap.GetPixel(xAxis, yAxis) != colorToMakeTransparent)
					{
						//Mark the startX with the current position in the x axis
						startX = xAxis;

						//Save the current xAxis value to separate variable so we can
						//still start incrementing from the latest position in the 
						//for loop.
						int i = xAxis;
						//Increment i until the colors match or we reach the width of
						//the bitmap
						for (i = xAxis; i < bitmap.Width; i++)
						{
							//If the colors match, mark the end of the line and exit
							//the for loop
							if (bitmap.GetPixel(i, yAxis) == colorToMakeTransparent)
							{
								// Leaves i on the first background pixel, or on the width at the
								// row's end, so the rectangle width i - startX covers only shape
								// pixels. For a row of background, shape, shape, background, the
								// run is x = 1, width 2.
								break;
							}
						}

						//Create the region for the line we determined is worth 
						//keeping, and include it to our graphics path.
						graphicsPath.AddRectangle(new System.Drawing.Rectangle(startX, yAxis, i - startX, 1));

						//Set xAxis position to I, which is the end of the line we've added
						//to the graphics path
						xAxis = i;
					}
				}
			}

			//Return the graphics path with the necessary line area defined
			//in it.  Any area outside of the area should be clipped
			//by the runtime when using this graphics path.
			return graphicsPath;
		}
		#endregion
	}
}
