/*
 * Serves as the borderless start window where the user picks a project mode and then either
 * creates an album from a lens type or a name, opens or deletes a saved album, or starts the
 * unwrapper or the stitcher. Clicking one of the four mode labels shows and hides controls on a
 * shared action panel, and the projectType field records which path a later lens click takes.
 * Album creation and opening both leave the album's data in temp\album.pvp and its name in
 * temp\PreviewChooser.pvp before handing off to a Navigation window and disposing this form.
 * Unwrapper and stitcher windows are shown modally while this form is hidden. A timer polls
 * Application.SafeTopLevelCaptionFormat for their "close" reply so the form can reappear at their
 * last position.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;
using _BELTAZA_Error;
using DragExtenderProvider;
using XMLRW;

namespace MelnoRex
{
	public class Dialog : System.Windows.Forms.Form
	{
		private DragExtenderProvider.DragExtender dragExtender1;
		/// <summary>
		/// Lens value passed on to the next window; set from the clicked lens button's
		/// AccessibleName, or to "SlideShow" by the slide-show button.
		/// </summary>
		public string lensType;
		private System.Windows.Forms.Panel panelLens;
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.RadioButton optNewAlbum;
		private System.Windows.Forms.RadioButton optOpenAlbum;
		private System.Windows.Forms.RadioButton optFullPanorama;
		private System.Windows.Forms.RadioButton optHalfPanorama;
		private System.Windows.Forms.Label lblPano;
		private System.Windows.Forms.Label lblUnwrapper;
		private System.Windows.Forms.Label lblStitching;
		private System.Windows.Forms.Label lblSlideShow;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblAlbumName;
		private System.Windows.Forms.Label lblSSName;
		private System.Windows.Forms.TextBox txtAlbumName;
		private System.Windows.Forms.TextBox txtSSName;
		private System.Windows.Forms.Button btnSlideShow;
		private System.Windows.Forms.Button btnStitch;
		private System.Windows.Forms.ListBox lstFiles;
		private System.Windows.Forms.PictureBox imgHide;
		private _BELTAZA_Error.PV_Error pvErr=new _BELTAZA_Error.PV_Error();
		private XMLRW.xml_Update xmlUpdate=new xml_Update();
		private System.Windows.Forms.ToolTip TT=new ToolTip();
		/// <summary>
		/// "Album" sends a lens click to startAlbum; any other value sends it to startUnwrapper.
		/// </summary>
		private string projectType="Album";
		/// <summary>
		/// Set by the caller before showing; "open" makes Form_Load start on the album list,
		/// anything else on the new-album layout.
		/// </summary>
		public string startAction="";
		/// <summary>
		/// Screen position supplied by the caller; Form_Load uses it only when both values are
		/// nonzero.
		/// </summary>
		public int posX=0;
		public int posY=0;
		private System.Windows.Forms.Timer timer1 = new System.Windows.Forms.Timer();
		private System.ComponentModel.Container components = null;

		public Dialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Calls optNewAlbum_Click directly so the new-album layout is rebuilt, and hides imgHide
		/// so the last lens button can be clicked again.
		/// </summary>
		private void lblPano_Click(object sender, System.EventArgs e)
		{
			try
			{
				lblPano.BorderStyle=BorderStyle.Fixed3D;
				lblUnwrapper.BorderStyle=BorderStyle.None;
				lblStitching.BorderStyle=BorderStyle.None;
				lblSlideShow.BorderStyle=BorderStyle.None;
				projectType="Album";
				optNewAlbum.Select();
				optNewAlbum_Click(sender,e);
				txtSSName.Visible=false;
				lblSSName.Visible=false;
                imgHide.Visible = false;
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void lblUnwrapper_Click(object sender, System.EventArgs e)
		{
			try
			{
				lblPano.BorderStyle=BorderStyle.None;
				lblUnwrapper.BorderStyle=BorderStyle.Fixed3D;
				lblStitching.BorderStyle=BorderStyle.None;
				lblSlideShow.BorderStyle=BorderStyle.None;
				projectType="Unwrapper";
				panelLens.Visible=true;
				panelList.Visible=false;
				lblAlbumName.Visible=false;
				txtAlbumName.Visible=false;
				optNewAlbum.Visible=false;
				optOpenAlbum.Visible=false;
				lblDescription.Text="galroTia Unwrapper \n\nCreate panoramic Image from the picture taken with oneshot lens. ";
				lblDescription.Height=50;
				lblDescription.Visible=true;
				btnStitch.Visible=false;
				btnSlideShow.Visible=false;
				optHalfPanorama.Visible=false;
				optFullPanorama.Visible=false;
				txtSSName.Visible=false;
				lblSSName.Visible=false;
                // imgHide sits at the same x (290) as the last lens button and is larger, so
                // bringing it to front covers that button in this mode.
                imgHide.Visible = true;
                imgHide.BringToFront();
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void lblStitching_Click(object sender, System.EventArgs e)
		{
			try
			{
				lblPano.BorderStyle=BorderStyle.None;
				lblUnwrapper.BorderStyle=BorderStyle.None;
				lblStitching.BorderStyle=BorderStyle.Fixed3D;
				lblSlideShow.BorderStyle=BorderStyle.None;
				projectType="Unwrapper";
				panelLens.Visible=false;
				panelList.Visible=false;
				lblAlbumName.Visible=false;
				txtAlbumName.Visible=false;
				optNewAlbum.Visible=false;
				optOpenAlbum.Visible=false;
				lblDescription.Text="galroTia Stitcher \n\nCreate panoramas from a series of images taken with any standard digital camera, and view online with the Java-based panoramic viewer \n\nStitch your digital camera photos together and get a single, wide and large panorama picture.";
				lblDescription.Visible=true;
				lblDescription.Height=100;
				btnStitch.Visible=true;
				optHalfPanorama.Visible=true;
				optFullPanorama.Visible=true;
				btnSlideShow.Visible=false;
				txtSSName.Visible=false;
				lblSSName.Visible=false;
				btnStitch.BringToFront();
				optFullPanorama.Select();
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void lblSlideShow_Click(object sender, System.EventArgs e)
		{
			try
			{
				lblPano.BorderStyle=BorderStyle.None;
				lblUnwrapper.BorderStyle=BorderStyle.None;
				lblStitching.BorderStyle=BorderStyle.None;
				lblSlideShow.BorderStyle=BorderStyle.Fixed3D;
				projectType="SlideShow";
				panelLens.Visible=false;
				panelList.Visible=false;
				lblAlbumName.Visible=false;
				txtAlbumName.Visible=false;
				optNewAlbum.Visible=false;
				optOpenAlbum.Visible=false;
				lblDescription.Text="galroTia Slide Show \n\nCreate slide show from a series of images taken with any standard digital camera, and view online with the Java-based slideshow viewer ";
				lblDescription.Visible=true;
				lblDescription.Height=80;
				btnStitch.Visible=false;
				optHalfPanorama.Visible=false;
				optFullPanorama.Visible=false;
				btnSlideShow.Visible=true;
				lblSSName.Visible=true;
				txtSSName.Visible=true;
				btnSlideShow.BringToFront();
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void optNewAlbum_Click(object sender, System.EventArgs e)
		{
			try
			{
				panelLens.Visible=true;
				panelList.Visible=false;
				lblAlbumName.Visible=true;
				txtAlbumName.Visible=true;
				optNewAlbum.Visible=true;
				optOpenAlbum.Visible=true;
				lblDescription.Visible=false;
				btnStitch.Visible=false;
				optHalfPanorama.Visible=false;
				optFullPanorama.Visible=false;
				btnSlideShow.Visible=false;
				txtSSName.Visible=false;
				lblSSName.Visible=false;

			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Each album is a folder under Pano_Album with a sibling .pvp file of the same name; only
		/// the folders are listed.
		/// </summary>
		private void optOpenAlbum_Click(object sender, System.EventArgs e)
		{
			try
			{
				panelLens.Visible=false;
				lstFiles.Items.Clear();
				string[] files=System.IO.Directory.GetDirectories(Application.StartupPath + "\\Pano_Album");
				for(int i=0;i<files.Length;i++)
				{
					// Album names created by startAlbum hold only letters, digits and underscores,
					// so stripping an "extension" leaves the folder name unchanged.
					this.lstFiles.Items.Add(System.IO.Path.GetFileNameWithoutExtension(files[i]));
				}
				this.panelList.Visible=true;
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Handler for every lens button; CreateButton stores each button's lens value in
		/// AccessibleName for this read.
		/// </summary>
		private void LensType_Click(object sender, System.EventArgs e)
		{
			try
			{
				lensType=((PictureBox)sender).AccessibleName;
			
				if(projectType=="Album")
				{
					startAlbum();
				}
				else
				{
					startUnwrapper();
				}				
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void btnSlideShow_Click(object sender, System.EventArgs e)
		{
			lensType="SlideShow";
			startAlbum();
		}

		/// <summary>
		/// Nothing happens when no album is selected, since lstFiles.Text is then empty.
		/// </summary>
		private void btnOpen_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.lstFiles.Text=="")
				{
					return;
				}
				string SourcePath=Application.StartupPath + "\\Pano_Album\\" + lstFiles.Text + ".pvp";
				string DestPath = Application.StartupPath + "\\temp\\album.pvp";
				
				// Overwrites the working copy, so any earlier contents of temp\album.pvp are lost.
				System.IO.File.Copy(SourcePath, DestPath,true);
				xmlUpdate.xml_Scene_Update(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/AlbumName",0,lstFiles.Text);
				
				// The tour type stored in the album file, not the current lensType field, decides
				// the lens value given to Navigation.
				string tour_type=xmlUpdate.xml_Scene_Read(Application.StartupPath + "\\temp\\album.pvp","","/MelnoRex",2);
				Navigation navigationWindow=new Navigation();
				navigationWindow.lensType=tour_type;
				navigationWindow.posX=this.Left;
				navigationWindow.posY=this.Top;		
				navigationWindow.Show();
				this.Dispose();
				ReleaseObject(this);
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Removes the album folder with all its contents, then its .pvp file, and only then the
		/// list entry; if a delete throws, the entry stays listed.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(this.lstFiles.Text=="")
				{
					MessageBox.Show("Select the Album to delete","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;
				}
				
				DialogResult result=System.Windows.Forms.MessageBox.Show("Do you want to delete " + this.lstFiles.Text ,"galroTia ",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question);
				if(result==DialogResult.Yes)
				{	
					System.IO.Directory.Delete(Application.StartupPath + "\\Pano_Album\\" + this.lstFiles.Text,true);
					System.IO.File.Delete(Application.StartupPath + "\\Pano_Album\\" + this.lstFiles.Text + ".pvp");					
					this.lstFiles.Items.RemoveAt(lstFiles.SelectedIndex);					
				}
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// The stitcher is modal; the timer started here keeps ticking during ShowDialog and
		/// re-shows this hidden form once the stitcher posts its "close" reply.
		/// </summary>
		private void btnStitching_Click(object sender, System.EventArgs e)
		{
			try
			{			
				PanoStitcher imageStitcher=new PanoStitcher();
                if (optFullPanorama.Checked)
                {
                    imageStitcher.panoramaType = "full";
                }
                else
                {
                    imageStitcher.panoramaType = "half";
                }
				timer1.Start();
				// The caption format doubles as a message slot between windows: "open" here,
				// replaced by "close,x,y" from the child.
				Application.SafeTopLevelCaptionFormat="open";
				this.Hide();
				imageStitcher.posX=this.Left;
				imageStitcher.posY=this.Top;
				imageStitcher.ShowDialog();
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}	
		}	
		private void btnMinimize_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.WindowState = FormWindowState.Minimized;
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialogResult result=System.Windows.Forms.MessageBox.Show("Do you want to Exit ?","galroTia",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question);
				if(result==DialogResult.Yes)
				{
					Application.Exit();
				}
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}
		/// <summary>
		/// Swaps in the hover image named after the control, e.g. imgEgg1.gif, and disposes the old
		/// one so its file is no longer held open.
		/// </summary>
		private void MouseEnterButton(object sender, System.EventArgs e)
		{   
			Image old=((PictureBox) sender).Image;
			((PictureBox) sender).Image=Image.FromFile(Application.StartupPath + "/images/" + ((PictureBox) sender).Name.ToString() + "1.gif");
			old.Dispose();
		}
		/// <summary>
		/// Restores the normal image, e.g. imgEgg2.gif, which matches the image CreateButton loads
		/// first.
		/// </summary>
		private void MouseLeaveButton(object sender, System.EventArgs e)
		{   
			Image old=((PictureBox) sender).Image;
			((PictureBox) sender).Image=Image.FromFile(Application.StartupPath + "/images/" + ((PictureBox) sender).Name.ToString() + "2.gif");
			old.Dispose();
		}
	
		/// <summary>
		/// Same hand-off as btnStitching_Click, but passes the chosen lens value to the modal
		/// unwrapper.
		/// </summary>
		private void startUnwrapper()
		{
			try
			{
				Unwrapper unWrapper=new Unwrapper();	
				timer1.Start();
				Application.SafeTopLevelCaptionFormat="open";
				unWrapper.lensType=lensType;
				this.Hide();
				unWrapper.posX=this.Left;
				unWrapper.posY=this.Top;
				unWrapper.ShowDialog();
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Validates the name, creates the album folder and .pvp file, records the name for the
		/// preview, then replaces this form with Navigation.
		/// </summary>
		private void startAlbum()
		{
			try
			{                
				string sourcePath;
				string destPath;
				string albumName="";

				if(lensType=="SlideShow")
				{
					albumName=txtSSName.Text;
				}
				else 
				{
					albumName=txtAlbumName.Text;					
				}

				// Checks run in order length, characters, blank; e.g. "My Trip" passes all three,
				// while "My-Trip" fails the character check.
				if(albumName.Length>30)
				{
					MessageBox.Show("Album Name can not contain more than 30 characters","EggPhoto360",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return;
				}             
				Regex check = new Regex("[^a-zA-Z0-9 ]");
				if ( check.IsMatch(albumName))
				{
					MessageBox.Show("Invalid Album Name","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return;
				}
				// An empty or space-only name passes the regex, so this check is what rejects it.
				if(albumName.Trim()=="")
				{
					MessageBox.Show("Name can not be blank","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return;
				}                
				// Stored names use underscores, e.g. "My Trip" becomes folder "My_Trip" and file
				// "My_Trip.pvp".
				albumName=albumName.Replace(" ","_");
				if(System.IO.Directory.Exists(Application.StartupPath + "\\Pano_Album\\" + albumName.Trim()))
				{
					MessageBox.Show("Name already exist","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Stop);
					return;
				}

				sourcePath  = Application.StartupPath + "\\temp\\album.pvp";
				destPath = Application.StartupPath + "\\Pano_Album\\" + albumName.Trim() +  ".pvp";

				System.IO.Directory.CreateDirectory(Application.StartupPath + "\\Pano_Album\\" + albumName.Trim());

				xml_Create xmlCreate=new xml_Create();
				xmlCreate.xml_Create_XML("Default",lensType,albumName);

				System.IO.File.Copy(sourcePath,destPath,true);
				xmlUpdate.xml_Scene_Update(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/AlbumName",0,albumName.Trim());
				Navigation navigationWindow=new Navigation();		
				navigationWindow.lensType=lensType;
				navigationWindow.posX=this.Left;
				navigationWindow.posY=this.Top;
				navigationWindow.Show();
				this.Dispose();
				ReleaseObject(this);
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		private void Form_Load(object sender, System.EventArgs e)
		{
			try
			{
				// A saved position is used only when both coordinates are nonzero; posX=0 with
				// posY=50 still centers the form.
				if(posX!=0 && posY!=0)
				{
					this.Left = posX;
					this.Top=posY;
				}
				else
				{
					this.StartPosition = FormStartPosition.CenterScreen;
				}

				if(startAction=="open")
				{   
					// Handlers are called directly with null arguments, which they ignore, and the
					// radio button is checked afterwards to match the layout.
					optOpenAlbum_Click(null,null);
					optOpenAlbum.Checked=true;
				}
				else
				{   
					optNewAlbum_Click(null,null);
					optNewAlbum.Checked=true;
				}
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Builds the window shape from the background bitmap, taking the top-left pixel's color as
		/// transparent. Each row is scanned for runs of other colors, and each run becomes a
		/// one-pixel-high rectangle. For example, a row of transparent, X, X, transparent adds a
		/// rectangle at x=1, width 2. After a run, column is set to runEnd, whose pixel is
		/// transparent or past the edge, and the loop's increment then skips it.
		/// </summary>
		private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
		{
			GraphicsPath graphicPath = new GraphicsPath();
			Color colorTransparent=bitmap.GetPixel(0,0);
			int runStart=0;

			for(int row =0;row<bitmap.Height;row++)
			{
				runStart=0;
				for(int column=0;column<bitmap.Width;column++)
				{
					if ( bitmap.GetPixel(column,row) !=colorTransparent)
					{
						runStart=column;
						int runEnd=column;

						runEnd=runStart;
						while (runEnd<bitmap.Width)
						{
							if ( bitmap.GetPixel(runEnd,row)==colorTransparent)
							{
								break;
							}
							runEnd++;
						}
						graphicPath.AddRectangle(new Rectangle(runStart,row,runEnd - runStart,1));
						column=runEnd;
					}
				}
			}
			return graphicPath;
		}
		/// <summary>
		/// Waits for pending finalizers and stops the finalizer for the given object; assigning
		/// null changes only the local parameter.
		/// </summary>
		private void ReleaseObject(object obj)
		{
			try
			{
				GC.WaitForPendingFinalizers();
				GC.SuppressFinalize(obj);
				obj=null;
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}
		/// <summary>
		/// Places a 46x57 lens button at y=65 in panelLens. The image name drives the hover images
		/// and the lens value goes in AccessibleName for LensType_Click.
		/// </summary>
		private void CreateButton(PictureBox ctlName,string imageName,int xPosition,string lensName)
		{
			try
			{
				ctlName.Name=imageName;
				ctlName.AccessibleName=lensName;
				ctlName.Location=new System.Drawing.Point(xPosition,65);
				ctlName.Size=new System.Drawing.Size(46,57);
				ctlName.Cursor=Cursors.Hand;
				ctlName.Image= Image.FromFile(Application.StartupPath + "/images/" + imageName + "2.gif");
				this.panelLens.Controls.Add(ctlName);
				ctlName.MouseEnter += new System.EventHandler(this.MouseEnterButton);
				ctlName.MouseLeave += new System.EventHandler(this.MouseLeaveButton);
				ctlName.Click += new System.EventHandler(this.LensType_Click);
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Places a caption at y=120, just under the lens buttons laid out by CreateButton at the
		/// same x.
		/// </summary>
		private void CreateLabel(Label ctlName,string textValue,int xPosition,int width)
		{
			try
			{
				ctlName.Location=new System.Drawing.Point(xPosition,120);
				ctlName.Size=new System.Drawing.Size(width,25);
				ctlName.Text=textValue;
				ctlName.BackColor=Color.Transparent;
				ctlName.Font=new System.Drawing.Font("Verdana",7);		
				this.panelLens.Controls.Add(ctlName);
			}
			catch(Exception err)
			{
				pvErr.GetException(err);
			}
		}

		/// <summary>
		/// Closing this window ends the whole application.
		/// </summary>
		private void Form_Closed(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Application.Exit();
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Builds every control in code. The background image loads first because the window region
		/// is computed from it, and the form is borderless, so dragging is done by DragExtender and
		/// closing and minimizing by transparent hot spots. Lens buttons and panelList share
		/// panelLens's bounds and are switched by visibility. The timer interval is 100 ms.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = Image.FromFile(Application.StartupPath + "/images/opendialog.gif");
			this.Size = new System.Drawing.Size(729, 573);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			GraphicsPath graph = CalculateControlGraphicsPath((Bitmap)BackgroundImage);
			this.Region = new Region(graph);
			this.Icon= new Icon(Application.StartupPath + "\\images\\galrotia.ico");
			this.Text="galroTia";
			this.Closed += new System.EventHandler(this.Form_Closed);
			this.Load+= new System.EventHandler(this.Form_Load);
			dragExtender1=new DragExtender();
			dragExtender1.Form=this;
			dragExtender1.SetDraggable(this,true);
			timer1.Interval=100;
			timer1.Tick += new System.EventHandler(this.timer1_Tick);
			//---Close---//
			PictureBox imgClose=new PictureBox();
			imgClose.Location=new System.Drawing.Point(530,145);
			imgClose.Cursor=Cursors.Hand;
			imgClose.BackColor=Color.Transparent;
			imgClose.Size=new System.Drawing.Size(15,15);
			this.Controls.Add(imgClose);
			imgClose.Click +=new EventHandler(this.btnCancel_Click);
			//---Mini---//
			PictureBox imgMini=new PictureBox();
			imgMini.Location=new System.Drawing.Point(510,145);
			imgMini.Cursor=Cursors.Hand;
			imgMini.BackColor=Color.Transparent;
			imgMini.Size=new System.Drawing.Size(15,15);
			this.Controls.Add(imgMini);
			imgMini.Click +=new EventHandler(this.btnMinimize_Click);
			//--Action Panel---//
			Panel ActionPanel=new Panel();
			ActionPanel.Location=new System.Drawing.Point(160,168);
			ActionPanel.Size=new System.Drawing.Size(418,352);
			ActionPanel.BackColor=Color.Transparent;			
			this.Controls.Add(ActionPanel);
			//---Pano Label---//
			this.lblPano=new System.Windows.Forms.Label();
			this.lblPano.Location=new System.Drawing.Point(35,0);
			this.lblPano.Size=new System.Drawing.Size(90,65);
			this.lblPano.BackColor=Color.Transparent;
			this.lblPano.BorderStyle=BorderStyle.Fixed3D;
			this.lblPano.Cursor=Cursors.Hand;
			ActionPanel.Controls.Add(this.lblPano);
			this.lblPano.Click += new System.EventHandler(this.lblPano_Click);
			//---Unwrapper Label---//
			this.lblUnwrapper=new System.Windows.Forms.Label();
			this.lblUnwrapper.Location=new System.Drawing.Point(205,0);
			this.lblUnwrapper.Size=new System.Drawing.Size(85,65);
			this.lblUnwrapper.BackColor=Color.Transparent;
			this.lblUnwrapper.BorderStyle=BorderStyle.None;
			this.lblUnwrapper.Cursor=Cursors.Hand;
			ActionPanel.Controls.Add(this.lblUnwrapper);
			this.lblUnwrapper.Click += new System.EventHandler(this.lblUnwrapper_Click);
			//---Stitching Label---//
			this.lblStitching=new System.Windows.Forms.Label();
			this.lblStitching.Location=new System.Drawing.Point(290,0);
			this.lblStitching.Size=new System.Drawing.Size(85,65);
			this.lblStitching.BackColor=Color.Transparent;
			this.lblStitching.BorderStyle=BorderStyle.None;
			this.lblStitching.Cursor=Cursors.Hand;
			ActionPanel.Controls.Add(this.lblStitching);
			this.lblStitching.Click += new System.EventHandler(this.lblStitching_Click);
			//---SlideShow Label---//
			this.lblSlideShow=new System.Windows.Forms.Label();
			this.lblSlideShow.Location=new System.Drawing.Point(121,0);
			this.lblSlideShow.Size=new System.Drawing.Size(85,65);
			this.lblSlideShow.BackColor=Color.Transparent;
			this.lblSlideShow.BorderStyle=BorderStyle.None;
			this.lblSlideShow.Cursor=Cursors.Hand;
			ActionPanel.Controls.Add(this.lblSlideShow);
			this.lblSlideShow.Click += new System.EventHandler(this.lblSlideShow_Click);						
			//---Radio Button New--//
			this.optNewAlbum=new System.Windows.Forms.RadioButton();
			this.optNewAlbum.Location=new System.Drawing.Point(45,85);
			this.optNewAlbum.Size=new System.Drawing.Size(90,15);
			this.optNewAlbum.Text="New Album";
			this.optNewAlbum.BackColor=Color.Transparent;
			ActionPanel.Controls.Add(this.optNewAlbum);						
			this.optNewAlbum.Click += new EventHandler(this.optNewAlbum_Click);
			//---Radio Button Open---//
			this.optOpenAlbum=new System.Windows.Forms.RadioButton();
			this.optOpenAlbum.Location=new System.Drawing.Point(155,85);
			this.optOpenAlbum.Size=new System.Drawing.Size(90,15);
			this.optOpenAlbum.Text="Open Album";
			this.optOpenAlbum.BackColor=Color.Transparent;
			ActionPanel.Controls.Add(this.optOpenAlbum);		
			this.optOpenAlbum.Click += new EventHandler(this.optOpenAlbum_Click);
			//---Label Description---//
			this.lblDescription=new System.Windows.Forms.Label();
			this.lblDescription.Location=new System.Drawing.Point(45,80);
			this.lblDescription.Size=new System.Drawing.Size(300,50);
			this.lblDescription.BackColor=Color.Transparent;
			this.lblDescription.Visible=false;
			ActionPanel.Controls.Add(this.lblDescription);
			//---Start Button For Stitch---//
			btnStitch=new System.Windows.Forms.Button();
			btnStitch.Location=new System.Drawing.Point(50,225);
			btnStitch.Text="Start Stitching";
			btnStitch.Size=new System.Drawing.Size(100,20);
			btnStitch.FlatStyle=FlatStyle.Flat;
			btnStitch.Visible=false;
			ActionPanel.Controls.Add(btnStitch);
			btnStitch.Click +=new EventHandler(this.btnStitching_Click);
			//--Full Panorma Radio--//
			this.optFullPanorama=new System.Windows.Forms.RadioButton();
			this.optFullPanorama.Location=new System.Drawing.Point(47,190);
			this.optFullPanorama.Size=new System.Drawing.Size(150,15);
			this.optFullPanorama.Text="Full Panorama";
			this.optFullPanorama.BackColor=Color.Transparent;
			this.optFullPanorama.Visible=false;
			ActionPanel.Controls.Add(this.optFullPanorama);
			//--Half Panorma Radio--//
			this.optHalfPanorama=new System.Windows.Forms.RadioButton();
			this.optHalfPanorama.Location=new System.Drawing.Point(160,190);
			this.optHalfPanorama.Size=new System.Drawing.Size(150,15);
			this.optHalfPanorama.Text="Half Panorama";
			this.optHalfPanorama.BackColor=Color.Transparent;
			this.optHalfPanorama.Visible=false;
			ActionPanel.Controls.Add(this.optHalfPanorama);
			//---LensPanel---//
			panelLens=new System.Windows.Forms.Panel();
			panelLens.Location=new System.Drawing.Point(30,100);
			panelLens.Size=new System.Drawing.Size(400,250);			
			panelLens.BorderStyle=System.Windows.Forms.BorderStyle.None;			
			panelLens.BackColor=Color.Transparent;			
			ActionPanel.Controls.Add(this.panelLens);
			//---Lens type text---//
			Label lblLensText=new Label();
			lblLensText.Text="Click the Lens Type /Image Source to continue..";
			lblLensText.Location=new System.Drawing.Point(12,42);
			lblLensText.Size=new System.Drawing.Size(300,15);
			lblLensText.ForeColor=Color.Black;
			panelLens.Controls.Add(lblLensText);
			//---Egg Button---//
			PictureBox imgEgg=new PictureBox();
			CreateButton(imgEgg,"imgEgg",15,"Egg");
			//---Kaidan Button---//
			PictureBox imgKaidan=new PictureBox();
			CreateButton(imgKaidan,"imgKaidan",70,"Kaidan");
			//---Zero360 Button---//
			PictureBox imgZero360=new PictureBox();
			CreateButton(imgZero360,"imgZero360",125,"Zero360");
			//---TotalView Button---//
			PictureBox imgTotalView=new PictureBox();
			CreateButton(imgTotalView,"imgTotalView",180,"TotalView");
			//---Remote Button---//
			PictureBox imgRemote=new PictureBox();
			CreateButton(imgRemote,"imgRemote",235,"RemoteReality");
			//---Stitched Button---//
			PictureBox imgStitched=new PictureBox();
			CreateButton(imgStitched,"imgStitched",290,"StitchedImages");
			//---Egg Label---//
			Label lblEgg=new Label();
			CreateLabel(lblEgg,"Egg\nSolution",15,50);
			//---Kaidan Label---//
			Label lblKaidan=new Label();
			CreateLabel(lblKaidan,"Kaidan",70,50);
			//---Zero360 Label---//
			Label lblZero360=new Label();
			CreateLabel(lblZero360,"0 - 360",125,50);
			//---TotalView Label---//
			Label lblTotalView=new Label();
			CreateLabel(lblTotalView,"BeHere\nTotalView",180,50);
			//---Remote Label---//
			Label lblRemote=new Label();
			CreateLabel(lblRemote,"Remote\nReality",235,50);
			//---Stitched Label---//
			Label lblStitched=new Label();
			CreateLabel(lblStitched,"Stitched\nImages",290,50);
			//---Unwrap Panel Hide---//
			imgHide=new PictureBox();
			imgHide.Location=new System.Drawing.Point(290,65);
			imgHide.Cursor=Cursors.Hand;
			imgHide.BackColor=Color.Transparent;
			imgHide.Size=new System.Drawing.Size(63,81);
			panelLens.Controls.Add(imgHide);
			imgHide.Visible=false;
			//---Album Name Label---//
			this.lblAlbumName=new System.Windows.Forms.Label();
			this.lblAlbumName.Location=new System.Drawing.Point(20,10);
			this.lblAlbumName.Size=new System.Drawing.Size(70,15);
			this.lblAlbumName.BackColor=Color.Transparent;
			this.lblAlbumName.Text="Album Name";
			panelLens.Controls.Add(this.lblAlbumName);
			//---Album Name  TextBox---//
			this.txtAlbumName=new System.Windows.Forms.TextBox();
			this.txtAlbumName.Location=new System.Drawing.Point(100,05);
			this.txtAlbumName.Size=new System.Drawing.Size(150,15);
			this.txtAlbumName.BorderStyle=BorderStyle.Fixed3D;
			this.txtAlbumName.BackColor=System.Drawing.Color.WhiteSmoke;
			panelLens.Controls.Add(this.txtAlbumName);
			btnSlideShow=new System.Windows.Forms.Button();
			btnSlideShow.Location=new System.Drawing.Point(190,200);
			btnSlideShow.Text="Create SlideShow";
			btnSlideShow.Size=new System.Drawing.Size(100,20);
			btnSlideShow.FlatStyle=FlatStyle.Flat;
			btnSlideShow.Visible=false;
			ActionPanel.Controls.Add(btnSlideShow);
			btnSlideShow.Click +=new EventHandler(this.btnSlideShow_Click);
//---Slide Show Name Label---//
			this.lblSSName=new System.Windows.Forms.Label();
			this.lblSSName.Location=new System.Drawing.Point(50,170);
			this.lblSSName.Size=new System.Drawing.Size(100,15);
			this.lblSSName.BackColor=Color.Transparent;
			this.lblSSName.Text="Slide Show Name";
			this.lblSSName.Visible=false;
			ActionPanel.Controls.Add(this.lblSSName);			
			//---Slide Show Name  TextBox---//
			this.txtSSName=new System.Windows.Forms.TextBox();
			this.txtSSName.Location=new System.Drawing.Point(190,170);
			this.txtSSName.Size=new System.Drawing.Size(120,15);
			this.txtSSName.BorderStyle=BorderStyle.Fixed3D;
			this.txtSSName.BackColor=System.Drawing.Color.WhiteSmoke;
			this.txtSSName.Visible=false;
			ActionPanel.Controls.Add(this.txtSSName);
			//---PanelList---//
			panelList=new System.Windows.Forms.Panel();
			panelList.Location=new System.Drawing.Point(30,100);
			panelList.Size=new System.Drawing.Size(400,250);			
			panelList.BorderStyle=System.Windows.Forms.BorderStyle.None;			
			panelList.BackColor=Color.Transparent;			
			ActionPanel.Controls.Add(this.panelList);
			//---ListBox File---//
			lstFiles=new System.Windows.Forms.ListBox();
			lstFiles.Location=new System.Drawing.Point(20,18);
			lstFiles.Size=new System.Drawing.Size(300,100);
			lstFiles.BackColor=System.Drawing.Color.WhiteSmoke;
			lstFiles.Sorted=true;
			panelList.Controls.Add(this.lstFiles);
			///---Delete Button---//
			Button btnDelete=new Button();
			btnDelete.Location=new System.Drawing.Point(255,115);
			btnDelete.Size=new System.Drawing.Size(60,20);
			btnDelete.FlatStyle=FlatStyle.Flat;
			btnDelete.Text="Delete";
			panelList.Controls.Add(btnDelete);
			btnDelete.Click+= new EventHandler(this.btnDelete_Click);
			//---OpenAlbum Button---//
			Button btnOpen=new Button();
			btnOpen.Location=new System.Drawing.Point(200,115);
			btnOpen.Size=new System.Drawing.Size(50,20);
			btnOpen.FlatStyle=FlatStyle.Flat;
			btnOpen.Text="Open";
			panelList.Controls.Add(btnOpen);
			btnOpen.Click+= new EventHandler(this.btnOpen_Click);

			panelLens.Visible=true;
			panelList.Visible=false;
			
			optNewAlbum.Focus();

			TT.SetToolTip(lblPano,"360 MelnoRex Tour Album");
			TT.SetToolTip(lblUnwrapper,"360 MelnoRex Unwrapper");
			TT.SetToolTip(lblStitching,"360 MelnoRex Stitcher");
		}

		/// <summary>
		/// Polls the message slot set by child windows. Values shorter than five characters, such
		/// as "open", are ignored. For "close,120,80", Substring(6) skips "close" and one
		/// separator, leaving "120,80", so the form is shown at Left=120, Top=80 and the slot is
		/// cleared to stop repeats. Parse errors are swallowed.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			try
			{			
				string reply = Application.SafeTopLevelCaptionFormat;
				if(reply.Length<5)
				{
					return;
				}
				if(reply.Substring(0,5)=="close")
				{
					this.Show();
					char[] separator=new char[]{','};				
					reply=reply.Substring(6);
					Array arr=reply.Split(separator);
					Left=Convert.ToInt32(arr.GetValue(0));
					Top=Convert.ToInt32(arr.GetValue(1));				
					Application.SafeTopLevelCaptionFormat="";
				}
			}
			catch(Exception)
			{
			}
		}
	}
}
