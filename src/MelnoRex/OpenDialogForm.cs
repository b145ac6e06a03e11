/*
 * A borderless start window offers four modes through text-free labels laid over a background
 * image: album, unwrapper, stitcher and slide show. Each mode label sets projectType and switches
 * which panels and buttons are visible. A lens button then sets lensType and routes by
 * projectType, either to startAlbum, which creates an album folder and .pvp project under
 * Pano_Album and opens Navigation, or to startUnwrapper. The Open Album view lists files in
 * Pano_Album and opens one by copying it to the temp working project. The click handlers share
 * lensType and projectType, and lensType must be set before either start method reads it.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace MelnoRex
{
	public class OpenDialogForm : Form
	{
		/// <summary>
		/// Written by each lens handler and by the slide-show button just before startAlbum or
		/// startUnwrapper reads it.
		/// </summary>
		public string lensType;
		ListBox lstFiles;
		_BELTAZA_Error.PV_Error pvErr=new _BELTAZA_Error.PV_Error();
		XMLRW.xml_Update xmlUpdate= new XMLRW.xml_Update();
		ToolTip TT=new ToolTip();
		/// <summary>
		/// Starts as "Album" to match the raised lblPano. Lens handlers call startAlbum only for
		/// exactly "Album", and startUnwrapper for any other value.
		/// </summary>
		string projectType= "Album";

		/// <summary>
		/// panelLens and panelList get the same location and size (30,100, 400x250), so the
		/// handlers keep only one of them visible at a time.
		/// </summary>
		Panel panelLens=new Panel();
		Panel panelList=new Panel();
		Label lblAlbumName = new Label();
		TextBox txtAlbumName= new TextBox();
		Label lblSSName= new Label();
		TextBox txtSSName= new TextBox();
		ListBox lstStitchFiles= new ListBox();

		Label lblDescription= new Label();
		Button btnStitch= new Button();
		Button btnSlideShow= new Button();
		Label lblPano= new Label();
		Label lblUnwrapper = new Label();
		Label lblStitching = new Label();
		Label lblSlideShow= new Label();
		PictureBox imgHide= new PictureBox();

		/// <summary>
		/// Both option controls are used through ctlName. New Album shows the lens panel and Open
		/// Album shows the album list.
		/// </summary>
		CreateRadioButton optNewAlbum = new CreateRadioButton("New Album", 45);
		CreateRadioButton optOpenAlbum = new CreateRadioButton("Open Album", 155);

		public OpenDialogForm()
		{
			Width=729;
			Height =573;
			FormBorderStyle=FormBorderStyle.None;
			Text="galroTia";
			// Image.FromFile and the Icon constructor load from the startup folder and throw if
			// the file is absent, so construction fails without these images.
			BackgroundImage=Image.FromFile(Application.StartupPath+"/images/opendialog.gif");
			Icon = new Icon(Application.StartupPath+"\\images\\galrotia.ico") ;

			// Holds the four mode labels. They carry no text and have a transparent background, so
			// the painted background shows through and each label works as a clickable hot spot.
			Panel panelImage= new Panel();
			panelImage.Location = new Point(160, 168);
			panelImage.Size = new Size(418, 352);
			panelImage.BackColor = Color.Transparent;
			Controls.Add(panelImage);

			// lblPano starts raised (Fixed3D) because projectType starts as "Album". Each mode
			// handler raises its own label and flattens the other three.
			lblPano.Location = new Point(35, 0);
			lblPano.Size = new Size(90, 65);
			lblPano.BackColor=Color.Transparent;
			lblPano.BorderStyle = BorderStyle.Fixed3D;
			lblPano.Cursor = Cursors.Hand;
			panelImage.Controls.Add(lblPano);

			lblUnwrapper.Location = new Point(205, 0);
			lblUnwrapper.Size = new Size(85, 65);
			lblUnwrapper.BackColor=Color.Transparent;
			lblUnwrapper.BorderStyle = BorderStyle.None;
			lblUnwrapper.Cursor = Cursors.Hand;
			panelImage.Controls.Add(lblUnwrapper);

			lblStitching.Location = new Point(290, 0);
			lblStitching.Size = new Size(85, 65);
			lblStitching.BackColor=Color.Transparent;
			lblStitching.BorderStyle = BorderStyle.None;
			lblStitching.Cursor = Cursors.Hand;
			panelImage.Controls.Add(lblStitching);

			lblSlideShow.Location = new Point(121, 0);
			lblSlideShow.Size = new Size(85, 65);
			lblSlideShow.BackColor=Color.Transparent;
			lblSlideShow.BorderStyle = BorderStyle.None;
			lblSlideShow.Cursor = Cursors.Hand;
			panelImage.Controls.Add(lblSlideShow);

			lblDescription.Location = new Point(50, 80);
			lblDescription.Size = new Size(300, 50);
			lblDescription.BackColor=Color.Transparent;
			lblDescription.Visible=false;
			panelImage.Controls.Add(lblDescription);

			btnStitch.Location= new Point(50,200); 
			btnStitch.Text= "Start Stitching";
			btnStitch.Size=new Size(100,20);
			btnStitch.FlatStyle= FlatStyle.Popup;
			btnStitch.Visible=false;
			panelImage.Controls.Add(btnStitch);

			btnSlideShow.Location= new Point(190,200); 
			btnSlideShow.Text= "Create SlideShow";
			btnSlideShow.Size=new Size(100,20);
			btnSlideShow.FlatStyle=FlatStyle.Popup;
			btnSlideShow.Visible=false;
			panelImage.Controls.Add(btnSlideShow);

			lblSSName.Location= new Point(50,170);
			lblSSName.Size= new Size(100, 15);
			lblSSName.BackColor=Color.Transparent;
			lblSSName.Text= "Slide Show Name";
			lblSSName.Visible=false;
			panelImage.Controls.Add(lblSSName);

			txtSSName.Location=new Point(190,170);
			txtSSName.Size=new Size(120,15);
			txtSSName.BorderStyle=BorderStyle.Fixed3D;
			txtSSName.BackColor=Color.WhiteSmoke;
			txtSSName.Visible=false;
			panelImage.Controls.Add(txtSSName);

			// The form has no border (FormBorderStyle.None), so these two transparent 15x15
			// picture boxes over the background act as its close and minimize controls.
			PictureBox btnCancel=new PictureBox();
			btnCancel.Location= new Point(530,145);
			btnCancel.Cursor=Cursors.Hand;
			btnCancel.BackColor=Color.Transparent;
			btnCancel.Size=new Size(15,15);
			Controls.Add(btnCancel);

			PictureBox btnMinimize= new PictureBox();
			btnMinimize.Location= new Point(510,145);
			btnMinimize.Cursor=Cursors.Hand;
			btnMinimize.BackColor=Color.Transparent;
			btnMinimize.Size=new Size(15,15);
			Controls.Add(btnMinimize);

			imgHide.Location= new Point(290,65);
			imgHide.Cursor = Cursors.Hand;
			imgHide.BackColor=Color.Transparent;
			imgHide.Size=new Size(63,81);
			// imgHide belongs to panelLens, not panelImage. lblUnwrapper_Click shows it and brings
			// it to the front over the lens buttons, and lblPano_Click hides it again.
			panelLens.Controls.Add(imgHide);
			imgHide.Visible=false;

			optNewAlbum.ctlName.Click +=new EventHandler(optNewAlbum_Click);
			optOpenAlbum.ctlName.Click += new EventHandler(optOpenAlbum_Click);

			lblUnwrapper.Click += new EventHandler(lblUnwrapper_Click);
			lblStitching.Click += new EventHandler(lblStitching_Click);
			lblSlideShow.Click += new EventHandler(lblSlideShow_Click);
			lblPano.Click+= new EventHandler(lblPano_Click);

			btnStitch.Click+= new EventHandler(btnStitching_Click);
			btnSlideShow.Click+= new EventHandler(btnSlideShow_Click);

			//panel Lens
			panelImage.Controls.Add(optNewAlbum.ctlName);
			panelImage.Controls.Add(optOpenAlbum.ctlName);
			// New Album starts checked to match the initial layout set further down, where
			// panelLens is visible and panelList is hidden.
			optNewAlbum.ctlName.Checked=true;
			panelLens.Location = new Point(30, 100);
			panelLens.Size = new Size(400, 250);
			panelLens.BorderStyle = BorderStyle.None;
			panelLens.BackColor=Color.Transparent;
			panelImage.Controls.Add(panelLens);
			
			Label lblMessage=new Label();
			lblMessage.Text="Click the Lens Type /Image Source to continue..";
			lblMessage.Top =42;
			lblMessage.Left = 12;
			lblMessage.Height=15;
			lblMessage.Width=300;
			lblMessage.ForeColor=Color.Black;
			panelLens.Controls.Add(lblMessage);

			//Eggbutton
			CreateButton btnEgg= new CreateButton("imgEgg", 15);
			//Kaidan
			CreateButton btnKaidan=new CreateButton("imgKaidan", 70);
			//0-360
			CreateButton btnZero360= new CreateButton("imgZero360", 125);
			//Total View
			CreateButton btnTotalView= new CreateButton("imgTotalView", 180);
			//Remote Reality
			CreateButton btnRemote=new CreateButton("imgRemote", 235);
			//Stitched
			CreateButton btnStitched= new CreateButton("imgStitched", 290);

			panelLens.Controls.Add(btnEgg.ctlName);
			panelLens.Controls.Add(btnKaidan.ctlName);
			panelLens.Controls.Add(btnZero360.ctlName);
			panelLens.Controls.Add(btnTotalView.ctlName);
			panelLens.Controls.Add(btnRemote.ctlName);
			panelLens.Controls.Add(btnStitched.ctlName);

			CreateLabel lblEgg= new CreateLabel("Egg\nSolution", 15, 50);
			CreateLabel lblKaidan= new CreateLabel("Kaidan", 70, 50);
			CreateLabel lbl360 = new CreateLabel("0 - 360", 125, 50);
			CreateLabel lblTotalView= new CreateLabel("BeHere\nTotalView", 180, 50);
			CreateLabel lblRemote= new CreateLabel("Remote\nReality", 235, 50);
			CreateLabel lblStitchedImages= new CreateLabel("Stitched\nImages", 290, 50);
			panelLens.Controls.Add(lblEgg.ctlName);
			panelLens.Controls.Add(lblKaidan.ctlName);
			panelLens.Controls.Add(lbl360.ctlName);
			panelLens.Controls.Add(lblTotalView.ctlName);
			panelLens.Controls.Add(lblRemote.ctlName);
			panelLens.Controls.Add(lblStitchedImages.ctlName);

			// The hover handlers build image file names from each PictureBox's Name, so every lens
			// button needs a matching pair of images ending in 1.gif and 2.gif.
			btnEgg.ctlName.MouseEnter += new EventHandler(MouseEnterButton);
			btnEgg.ctlName.MouseLeave += new EventHandler(MouseLeaveButton);

			btnZero360.ctlName.MouseEnter += new EventHandler(MouseEnterButton);
			btnZero360.ctlName.MouseLeave += new EventHandler(MouseLeaveButton);

			btnKaidan.ctlName.MouseEnter += new EventHandler(MouseEnterButton);
			btnKaidan.ctlName.MouseLeave += new EventHandler(MouseLeaveButton);

			btnTotalView.ctlName.MouseEnter += new EventHandler(MouseEnterButton);
			btnTotalView.ctlName.MouseLeave += new EventHandler(MouseLeaveButton);

			btnRemote.ctlName.MouseEnter += new EventHandler(MouseEnterButton);
			btnRemote.ctlName.MouseLeave += new EventHandler(MouseLeaveButton);

			btnStitched.ctlName.MouseEnter += new EventHandler(MouseEnterButton);
			btnStitched.ctlName.MouseLeave += new EventHandler(MouseLeaveButton);


			//Project Name
			lblAlbumName.Location= new Point(20,10);
			lblAlbumName.Size= new Size(70, 15);
			lblAlbumName.BackColor=Color.Transparent;
			lblAlbumName.Text= "Album Name";
			panelLens.Controls.Add(lblAlbumName);

			txtAlbumName.Location=new Point(100,5);
			txtAlbumName.Size=new Size(150,15);
			txtAlbumName.BorderStyle=BorderStyle.Fixed3D;
			txtAlbumName.BackColor=Color.WhiteSmoke;
			panelLens.Controls.Add(txtAlbumName);
			
			//panel List of Albums
			panelList.Location = new Point(30, 100);
			panelList.Size = new Size(400, 250);
			panelList.BorderStyle = BorderStyle.None;
			panelList.BackColor=Color.Transparent;
			panelImage.Controls.Add(panelList);

			lstFiles = new ListBox();
			lstFiles.Location = new Point(20, 18);
			lstFiles.Size = new Size(300, 100);
			lstFiles.BackColor=Color.WhiteSmoke;
			// GetFiles returns only files, so the per-album folders that startAlbum creates are
			// not listed, only the .pvp files. It throws if Pano_Album does not exist.
			string[] strFiles= Directory.GetFiles(Application.StartupPath+"\\Pano_Album");
			for(int i=0;i<strFiles.Length;i++)
			{
				lstFiles.Items.Add(Path.GetFileName(strFiles[i]));
			}
			panelList.Controls.Add(lstFiles);

			Button btnDelete= new Button();
			btnDelete.Location = new Point(255, 115);
			btnDelete.Size= new Size(60, 20);
			btnDelete.FlatStyle= FlatStyle.Popup;
			btnDelete.Text="Delete";
			panelList.Controls.Add(btnDelete);

			Button btnOpen=new Button();
			btnOpen.Location=new Point(200,115);
			btnOpen.Size=new Size(50,20);
			btnOpen.FlatStyle=FlatStyle.Popup;
			btnOpen.Text="Open";
			panelList.Controls.Add(btnOpen);
			panelLens.Visible=true;
			panelList.Visible=false;

			optNewAlbum.ctlName.Focus();

			TT.SetToolTip(lblPano, "360 MelnoRex Tour Album");
			TT.SetToolTip(lblUnwrapper, "360 MelnoRex Unwrapper");
			TT.SetToolTip(lblStitching, "360 MelnoRex Stitcher");

			btnDelete.Click +=new EventHandler(btnDelete_Click);
			btnOpen.Click +=new EventHandler(btnOpen_Click);
			btnCancel.Click +=new EventHandler(btnCancel_Click);
			btnMinimize.Click +=new EventHandler(btnMinimize_Click);
			// The six lens buttons map onto three handlers. The 0-360 and stitched buttons share
			// the second button's handler, so all three produce the same lensType.
			btnEgg.ctlName.Click+=new EventHandler(imgEgg_Click);
			btnKaidan.ctlName.Click+=new EventHandler(imgKaidan_Click);
			btnZero360.ctlName.Click+=new EventHandler(imgKaidan_Click);
			btnTotalView.ctlName.Click+=new EventHandler(imgRemoteReality_Click);
			btnRemote.ctlName.Click+=new EventHandler(imgRemoteReality_Click);
			btnStitched.ctlName.Click+=new EventHandler(imgKaidan_Click);

			StartPosition = FormStartPosition.CenterScreen;
		}
		/// <summary>
		/// Rereads Pano_Album on every click, so the list shows albums created or deleted since the
		/// constructor filled it.
		/// </summary>
		void optOpenAlbum_Click(object sender, EventArgs e)
		{
			panelLens.Visible=false;
			lstFiles.Items.Clear();
			string[] strFiles= Directory.GetFiles(Application.StartupPath+"\\Pano_Album");
			for(int i=0;i<strFiles.Length;i++)
			{
				lstFiles.Items.Add(Path.GetFileName(strFiles[i]));
			}
			panelList.Visible=true;
		}

		/// <summary>
		/// Restores the new-album layout, bringing back controls that the unwrapper, stitching and
		/// slide-show modes hide.
		/// </summary>
		void optNewAlbum_Click(object sender, EventArgs e)
		{
			panelLens.Visible=true;
			panelList.Visible=false;
			lblAlbumName.Visible=true;
			txtAlbumName.Visible=true;
			optNewAlbum.ctlName.Visible=true;
			optOpenAlbum.ctlName.Visible=true;
			lblDescription.Visible=false;
			btnStitch.Visible=false;
			btnSlideShow.Visible=false;
			txtSSName.Visible=false;
			lblSSName.Visible=false;
		}
		/// <summary>
		/// Keeps panelLens visible so the user can still pick a lens. With projectType set to
		/// "Unwrapper", that lens click goes to startUnwrapper instead of startAlbum.
		/// </summary>
		void lblUnwrapper_Click(object sender, EventArgs e)
		{
			lblPano.BorderStyle = BorderStyle.None;
			lblUnwrapper.BorderStyle = BorderStyle.Fixed3D;
			lblStitching.BorderStyle = BorderStyle.None;
			lblSlideShow.BorderStyle= BorderStyle.None;
			projectType = "Unwrapper";
			panelLens.Visible=true;
			panelList.Visible=false;
			lblAlbumName.Visible=false;
			txtAlbumName.Visible=false;
			optNewAlbum.ctlName.Visible=false;
			optOpenAlbum.ctlName.Visible=false;
			lblDescription.Text= "galroTia Unwrapper \n\nCreate panoramic Image from the picture taken with oneshot lens. ";
			lblDescription.Height=50;
			lblDescription.Visible=true;
			btnStitch.Visible=false;
			btnSlideShow.Visible=false;
			txtSSName.Visible=false;
			lblSSName.Visible=false;
			imgHide.Visible=true;
			imgHide.BringToFront();
		}
		/// <summary>
		/// Hands most of the layout to optNewAlbum_Click, after checking the New Album option with
		/// Select. It then hides imgHide, which optNewAlbum_Click does not touch.
		/// </summary>
		void lblPano_Click(object sender, EventArgs e)
		{
			lblPano.BorderStyle = BorderStyle.Fixed3D;
			lblUnwrapper.BorderStyle = BorderStyle.None;
			lblStitching.BorderStyle = BorderStyle.None;
			lblSlideShow.BorderStyle= BorderStyle.None;
			projectType = "Album";
			optNewAlbum.ctlName.Select();
			optNewAlbum_Click(sender, e);
			txtSSName.Visible=false;
			lblSSName.Visible=false;
			imgHide.Visible=false;
		}

		/// <summary>
		/// Sets the same projectType as the unwrapper mode, but hides panelLens, so its lens
		/// buttons cannot be clicked. Only btnStitch leads on from here.
		/// </summary>
		void lblStitching_Click(object sender, EventArgs e)
		{
			lblPano.BorderStyle = BorderStyle.None;
			lblUnwrapper.BorderStyle = BorderStyle.None;
			lblStitching.BorderStyle = BorderStyle.Fixed3D;
			lblSlideShow.BorderStyle= BorderStyle.None;
			projectType = "Unwrapper";
			panelLens.Visible=false;
			panelList.Visible=false;
			lblAlbumName.Visible=false;
			txtAlbumName.Visible=false;
			optNewAlbum.ctlName.Visible=false;
			optOpenAlbum.ctlName.Visible=false;
			lblDescription.Text= "galroTia Stitcher \n\nCreate panoramas from a series of images taken with any standard digital camera, and view online with the Java-based panoramic viewer \n\nStitch your digital camera photos togather and get a single, wide and large panorama picture.";
			lblDescription.Visible=true;
			lblDescription.Height=100;
			btnStitch.Visible=true;
			btnSlideShow.Visible=false;
			txtSSName.Visible=false;
			lblSSName.Visible=false;
			btnStitch.BringToFront();
		}
		/// <summary>
		/// Shows the slide-show name box and button. btnSlideShow_Click then sets lensType to
		/// "SlideShow", which makes startAlbum read txtSSName instead of txtAlbumName.
		/// </summary>
		void lblSlideShow_Click(object sender, EventArgs e)
		{
			lblPano.BorderStyle = BorderStyle.None;
			lblUnwrapper.BorderStyle = BorderStyle.None;
			lblStitching.BorderStyle = BorderStyle.None;
			lblSlideShow.BorderStyle= BorderStyle.Fixed3D;
			projectType = "SlideShow";
			panelLens.Visible=false;
			panelList.Visible=false;
			lblAlbumName.Visible=false;
			txtAlbumName.Visible=false;
			optNewAlbum.ctlName.Visible=false;
			optOpenAlbum.ctlName.Visible=false;
			lblDescription.Text= "galroTia Slide Show \n\nCreate slide show from a series of images taken with any standard digital camera, and view online with the Java-based slideshow viewer ";
			lblDescription.Visible=true;
			lblDescription.Height=80;
			btnStitch.Visible=false;
			btnSlideShow.Visible=true;
			lblSSName.Visible=true;
			txtSSName.Visible=true;
			btnSlideShow.BringToFront();
		}

		/// <summary>
		/// ShowDialog is modal, so this window waits until the stitcher closes.
		/// </summary>
		void btnStitching_Click(object sender, EventArgs e)
		{
			PanoStitcher panoStitcher=new PanoStitcher();
			panoStitcher.ShowDialog();
		}

		void btnSlideShow_Click(object sender, EventArgs e)
		{
			lensType= "SlideShow";
			startAlbum();
		}



		/// <summary>
		/// All three lens handlers follow one pattern: set lensType first, then route on
		/// projectType, because the start methods read the field.
		/// </summary>
		void imgEgg_Click(object sender, EventArgs e)
		{
			lensType="Egg";
			if(projectType=="Album")
			{
				startAlbum();
			}
			else
			{
				startUnwrapper();
			}
		}
		void imgRemoteReality_Click(object sender, EventArgs e)
		{
			lensType="RemoteReality";
			if(projectType=="Album")
			{
				startAlbum();
			}
			else
			{
				startUnwrapper();
			}
		}
		void imgKaidan_Click(object sender, EventArgs e)
		{
			lensType="Kaidan";
			if(projectType=="Album")
			{
				startAlbum();
			}
			else
			{
				startUnwrapper();
			}
		}

		/// <summary>
		/// lstFiles.Text is empty when nothing is selected. The chosen project overwrites
		/// temp\album.pvp, and the name with its last four characters removed ("Trip.pvp" becomes
		/// "Trip") goes to /AlbumName in PreviewChooser.pvp before Navigation opens.
		/// </summary>
		void btnOpen_Click(object sender, EventArgs e)
		{
			if(lstFiles.Text=="")
				return;

			string currentProject = Application.StartupPath+"\\Pano_Album\\"+ lstFiles.Text;
			string tempPath= Application.StartupPath+"\\temp\\album.pvp";
			File.Copy(currentProject, tempPath, true);

			xmlUpdate.xml_Scene_Update(Application.StartupPath+"\\temp\\PreviewChooser.pvp", "", "/AlbumName", 0,lstFiles.Text.Substring(0, (lstFiles.Text.Length -4)));

			Navigation navigation= new Navigation();
			navigation.ShowDialog();
		}

		/// <summary>
		/// Deletes the album folder first (recursively, named as the file minus four characters),
		/// then the .pvp file, then the list entry. If the folder delete throws, the catch runs and
		/// the file and list entry stay.
		/// </summary>
		void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				if(lstFiles.Text=="")
				{
					MessageBox.Show("Select the Album to delete");
					return ;
				}

				DialogResult delDialog;
				delDialog= MessageBox.Show("Do you want to delete " + lstFiles.Text, "360 MelnoRex ", MessageBoxButtons.YesNo);
					
				if(delDialog == DialogResult.Yes)
				{
					Directory.Delete(Application.StartupPath+"\\Pano_Album\\" + lstFiles.Text.Substring(0, (lstFiles.Text.Length -4)), true);
		
					File.Delete(Application.StartupPath+"\\Pano_Album\\" + lstFiles.Text);
					// RemoveAt uses SelectedIndex, which matches the Text used above for the file
					// name.
					lstFiles.Items.RemoveAt(lstFiles.SelectedIndex);
				}
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);	
			}	
		}
		/// <summary>
		/// Needed because the form has no title bar with its own minimize box.
		/// </summary>
		void btnMinimize_Click(object sender, EventArgs e)
		{
			try
			{
				WindowState=FormWindowState.Minimized;
			}
			catch(Exception ex)
			{	
				pvErr.GetException(ex);
			}
		}

		/// <summary>
		/// After a Yes, Application.Exit closes every open form of the application, not only this
		/// one.
		/// </summary>
		void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult exitDialog;
				exitDialog= MessageBox.Show("Do you want to Exit ?", "MelnoRex Unwrapper", MessageBoxButtons.YesNo);
					
				if(exitDialog == DialogResult.Yes)
				{
					Application.Exit();
				}
			}
			catch(Exception ex)
			{	
				pvErr.GetException(ex);
			}
		}

		/// <summary>
		/// Keeps the current image, assigns the "&lt;Name&gt;1.gif" hover image, then disposes the
		/// old one. Disposing only after the swap means the box never shows a disposed image.
		/// </summary>
		void MouseEnterButton(object sender, EventArgs e)
		{
			Image old=((PictureBox)sender).Image;
			((PictureBox)sender).Image=Image.FromFile(Application.StartupPath+"/images/" + ((PictureBox)sender).Name.ToString()+ "1.gif");
			old.Dispose();
		}
		/// <summary>
		/// The mirror of MouseEnterButton: it loads "&lt;Name&gt;2.gif" and disposes the hover
		/// image it replaces.
		/// </summary>
		void MouseLeaveButton(object sender, EventArgs e)
		{
			Image old=((PictureBox)sender).Image;
			((PictureBox)sender).Image=Image.FromFile(Application.StartupPath+"/images/" + ((PictureBox)sender).Name.ToString()+ "2.gif");
			old.Dispose();
		}
		
		//the main entry point for the application
		[STAThread]
		static void Main() 
		{
			// ShowDialog runs its own message loop, so Main returns when this form closes.
			OpenDialogForm openDialogForm= new OpenDialogForm();
			openDialogForm.ShowDialog();
		}



		/// <summary>
		/// Copies lensType into the Unwrapper before showing it modally, so the lens must be chosen
		/// first.
		/// </summary>
		void startUnwrapper()
		{
			Unwrapper unwrapper = new Unwrapper();
			unwrapper.lensType = lensType;
			unwrapper.ShowDialog();
		}

		/// <summary>
		/// Only a "SlideShow" lensType takes its name from txtSSName. Every lens type reads
		/// txtAlbumName. Checks use the trimmed name: "  Trip " fails neither check if
		/// Pano_Album\Trip is absent, then creates folder Trip and file Trip.pvp, while
		/// xml_Create_XML and the later paths receive the name as shown below.
		/// </summary>
		void startAlbum()
		{
			string strPath, tempPath;
			string  projectName="";
			if(lensType=="SlideShow")
			{
				projectName= txtSSName.Text;
			}
			else
			{
				projectName= txtAlbumName.Text;
			}
			if(projectName.Trim()=="")
			{
				MessageBox.Show("Name can not be blank","360 MelnoRex");
				return;
			}
			// The check looks only for an existing folder. A leftover Trip.pvp without a folder
			// passes, and the overwrite copy below replaces it.
			if(Directory.Exists(Application.StartupPath+"\\Pano_Album\\"+ projectName.Trim()))
			{
				MessageBox.Show("Name already exist","360 MelnoRex");
				return;
			}
			// The same working copy, temp\album.pvp, that the open handler and xml_Create use.
			tempPath= Application.StartupPath+"\\temp\\album.pvp";
			strPath = Application.StartupPath+"\\Pano_Album\\"+ projectName.Trim()+ ".pvp";
			// Order matters: the folder is created, xml_Create_XML runs, and only then is
			// temp\album.pvp copied out. Creating the folder first makes a retry with the same
			// name fail the existence check.
			Directory.CreateDirectory(Application.StartupPath+"\\Pano_Album\\"+ projectName.Trim());
			XMLRW.xml_Create xmlCreate= new XMLRW.xml_Create();
			xmlCreate.xml_Create_XML("BlackPearl", lensType, projectName);
			
			File.Copy(tempPath, strPath, true);

			// Writes the trimmed name into /AlbumName, just as btnOpen_Click writes the stripped
			// file name, so Navigation sees the same field whether the album is new or opened.
			xmlUpdate.xml_Scene_Update(Application.StartupPath+"\\temp\\PreviewChooser.pvp", "", "/AlbumName", 0,projectName.Trim());

			Navigation navigation= new Navigation();
			navigation.ShowDialog();
		}

	}
}
