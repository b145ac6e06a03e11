/*
 * Runs a borderless wizard window that takes a tour album through the steps Skin, Manage, Scene,
 * Hotspot and Publish, plus a modal Preview. The form's Text holds the current step name and is
 * the state that every handler switches on. ChangeStep tears down the old step's form and builds
 * the new one, and the toolbar, arrow and menu clicks all reach it through the per-step click
 * handlers. The working album is temp\album.pvp, and saving copies it into Pano_Album under the
 * name read from temp\PreviewChooser.pvp. Whether the album has images is passed along as the
 * MinimumSize height, where 100 means none.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using _BELTAZA_Error;
using _BELTAZAManage;
using _galroTia_Scene;
using XMLRW;
using PV_HotSpot;
using tourWindow;
using Publish_details;
using PV_Profile;

namespace MelnoRex
{
	/// <summary>
	/// All controls are built in code by InitializeComponent, and the child step forms are created
	/// and destroyed one at a time as the step in this.Text changes.
	/// </summary>
	public class Navigation : System.Windows.Forms.Form
	{
		#region Variable Declaration
		/// <summary>
		/// Created at the end of InitializeComponent and disposed in Dispose.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Every try block in this form passes its exception to pvErr.GetException, so a failing
		/// handler shows no exception to the caller and simply stops partway.
		/// </summary>
		PV_Error pvErr = new PV_Error() ;
		PV_Help pvHelp = new PV_Help();
		/// <summary>
		/// One reader serves every XML lookup here: the scene image count from album.pvp and the
		/// album file name from PreviewChooser.pvp.
		/// </summary>
		xml_Update xmlRead = new xml_Update();
		ToolTip TT = new ToolTip();

		/// <summary>
		/// A step form field holds a live form only while this.Text names its step; after
		/// ChangeStep leaves that step, the field still refers to the disposed form until the next
		/// entry replaces it.
		/// </summary>
		SkinChooser skForm;
		Manage_BELTAZA mgForm;
		Scene_BELTAZA  scForm;
		HotSpot hsForm;
		Form1 twForm;
		Publish pbForm;
		Profile pForm;

		System.Windows.Forms.Label  lblTourAlbum = new System.Windows.Forms.Label();
		System.Windows.Forms.PictureBox imgLeftButton = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.PictureBox imgRightButton = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.PictureBox imgMinimizeButton = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.PictureBox imgExitButton = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.PictureBox imgSaveButton = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.Label lblSessionName = new System.Windows.Forms.Label();

		/// <summary>
		/// The hover handlers build image paths from ctlName's Name and compare that Name with
		/// "img" + this.Text + "Button", so each step button works only where its ctlName.Name
		/// follows that pattern.
		/// </summary>
		CreateButton imgSkinButton = new CreateButton("imgSkinButton",  0);
		CreateButton imgManageButton = new CreateButton("imgManageButton",  85);
		CreateButton imgSceneButton = new CreateButton("imgSceneButton",  170);
		CreateButton imgHotspotButton = new CreateButton("imgHotspotButton",  255);
		CreateButton imgPublishButton = new CreateButton("imgPublishButton", 340);

		System.Windows.Forms.PictureBox imgPreview = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.PictureBox imgHelp = new System.Windows.Forms.PictureBox();
		System.Windows.Forms.PictureBox imgLogo = new System.Windows.Forms.PictureBox();

		/// <summary>
		/// Unlike the other pictures, these three have no initializer and stay null until
		/// InitializeComponent creates them.
		/// </summary>
		System.Windows.Forms.PictureBox imgMenuFile;
		System.Windows.Forms.PictureBox imgMenuAction;
		System.Windows.Forms.PictureBox imgMenuHelp;

		/// <summary>
		/// Each of these is attached to one menu picture in InitializeComponent and dropped open
		/// when the mouse enters that picture.
		/// </summary>
		ContextMenu mnuContextMenuFile = new ContextMenu();
		ContextMenu mnuContextMenuAction = new ContextMenu();
		ContextMenu mnuContextMenuHelp = new ContextMenu();

		System.Windows.Forms.MenuItem mnuItemNew = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemOpen = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemSave = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemProfile = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemExit = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemSkin = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemManage = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemScene = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemHotspot = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemPreview = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemPublish = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemQuickHelp = new MenuItem();
		System.Windows.Forms.MenuItem mnuItemAboutPV = new MenuItem();
		#endregion
		
		#region Constructor
		/// <summary>
		/// InitializeComponent must run before any event wiring, because the three menu pictures
		/// are null until it creates them. An exception anywhere here leaves the form wired only up
		/// to that point.
		/// </summary>
		public Navigation()
		{
			try
			{
				InitializeComponent();
				this.StartPosition = FormStartPosition.CenterScreen;
				// This name is a placeholder until Form_Activated reads the album name on the first
				// activation.
				this.AccessibleName = "frmNav";
				SetToolTip();

				imgSkinButton.ctlName.MouseEnter += new System.EventHandler(this.MouseEnterButton);
				imgSkinButton.ctlName.MouseLeave += new System.EventHandler(this.MouseLeaveButton);
				imgManageButton.ctlName.MouseEnter += new System.EventHandler(this.MouseEnterButton);
				imgManageButton.ctlName.MouseLeave += new System.EventHandler(this.MouseLeaveButton);
				imgSceneButton.ctlName.MouseEnter += new System.EventHandler(this.MouseEnterButton);
				imgSceneButton.ctlName.MouseLeave += new System.EventHandler(this.MouseLeaveButton);
				imgHotspotButton.ctlName.MouseEnter += new System.EventHandler(this.MouseEnterButton);
				imgHotspotButton.ctlName.MouseLeave += new System.EventHandler(this.MouseLeaveButton);
				imgPublishButton.ctlName.MouseEnter += new System.EventHandler(this.MouseEnterButton);
				imgPublishButton.ctlName.MouseLeave += new System.EventHandler(this.MouseLeaveButton);

				// The toolbar buttons and the Action menu items share these handlers, so both
				// paths pass through the same same-step guard and help-panel hiding.
				imgSkinButton.ctlName.Click += new System.EventHandler(this.Skin_Click);
				imgManageButton.ctlName.Click += new System.EventHandler(this.Manage_Click);
				imgSceneButton.ctlName.Click += new System.EventHandler(this.Scene_Click);
				imgHotspotButton.ctlName.Click += new System.EventHandler(this.Hotspot_Click);
				imgPublishButton.ctlName.Click += new System.EventHandler(this.Publish_Click);
				imgPreview.Click += new System.EventHandler(this.Preview_Click);

				imgLeftButton.MouseEnter += new System.EventHandler(this.Left_MouseEnter);
				imgRightButton.MouseEnter += new System.EventHandler(this.Right_MouseEnter);
				imgLeftButton.MouseLeave += new System.EventHandler(this.Left_MouseLeave);
				imgRightButton.MouseLeave += new System.EventHandler(this.Right_MouseLeave);

				imgLeftButton.Click += new System.EventHandler(this.Left_Click);
				imgRightButton.Click += new System.EventHandler(this.Right_Click);

				imgMinimizeButton.Click += new System.EventHandler(this.Minimize_Click);
				imgExitButton.Click += new System.EventHandler(this.Exit_Click);
				imgSaveButton.Click += new System.EventHandler(this.Save_Click);
				imgLogo.Click += new System.EventHandler(this.Logo_Click);

				// These handlers drop the menus open on hover rather than on click.
				imgMenuFile.MouseEnter += new System.EventHandler(this.imgMenuFile_MouseEnter);
				imgMenuAction.MouseEnter += new System.EventHandler(this.imgMenuAction_MouseEnter);
				imgMenuHelp.MouseEnter += new System.EventHandler(this.imgMenuHelp_MouseEnter);

				mnuItemSkin.Click += new System.EventHandler(this.Skin_Click);
				mnuItemManage.Click += new System.EventHandler(this.Manage_Click);
				mnuItemScene.Click += new System.EventHandler(this.Scene_Click);
				mnuItemHotspot.Click += new System.EventHandler(this.Hotspot_Click);
				mnuItemPublish.Click += new System.EventHandler(this.Publish_Click);
				mnuItemPreview.Click += new System.EventHandler(this.Preview_Click);
				mnuItemSave.Click += new System.EventHandler(this.Save_Click);
				// New and Open both go to New_Click, which offers to save pending changes and then
				// closes this window.
				mnuItemNew.Click +=new System.EventHandler(this.New_Click);
				mnuItemOpen.Click +=new System.EventHandler(this.New_Click);
				mnuItemExit.Click +=new System.EventHandler(this.Exit_Click);
				mnuItemProfile.Click +=new System.EventHandler(this.Profile_Click);

				// Activated and MinimumSizeChanged form a chain: Form_Activated sets MinimumSize
				// from the image count, and the change triggers ImageCountCheck.
				// MinimumSizeChanged fires only when the value actually differs, so setting the
				// same size again does not rerun the check.
				this.Activated +=new System.EventHandler(this.Form_Activated);
				this.MinimumSizeChanged +=new System.EventHandler(this.ImageCountCheck);
				this.MouseMove +=new System.Windows.Forms.MouseEventHandler(this.Form_MouseMove);
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}
		#endregion

		#region SetToolTip

		/// <summary>
		/// Only the five step buttons get their tips here; InitializeComponent sets the tips for
		/// Minimize, Exit, Save and Preview.
		/// </summary>
		public void SetToolTip()
		{
			try
			{
				TT.SetToolTip(imgSkinButton.ctlName, "Select the Skin");
				TT.SetToolTip(imgManageButton.ctlName, "Manage Tour");
				TT.SetToolTip(imgSceneButton.ctlName, "Manage Scene");
				TT.SetToolTip(imgHotspotButton.ctlName,  "Add Hotspot");
				TT.SetToolTip(imgPublishButton.ctlName,  "Publish Virtual Tour");
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		#endregion
		
		#region ChangeStep

		/// <summary>
		/// Switches steps. It re-enables the button of the step in this.Text
		/// and disposes that step's form, then disables the button for buttonName and creates its
		/// form. Only Manage saves its data before it is disposed.
		/// </summary>
		public void ChangeStep(string buttonName)
		{
			try
			{
				// This switch reads the old step. A blank Text, as at startup, or "Preview"
				// matches no case, so nothing is torn down. Example: going from "Manage" to
				// "Scene" re-enables the Manage button, saves and disposes mgForm, then the second
				// switch disables the Scene button and creates and loads scForm.
				switch(this.Text)
				{
					case "Skin":
						imgSkinButton.ctlName.Enabled = true;
						imgSkinButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgSkinButton_up.gif");
						imgSkinButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
						
						skForm.Dispose();
						ReleaseObject(skForm);
						imgLeftButton.Cursor = System.Windows.Forms.Cursors.Hand;
						break;

					case "Manage":
						imgManageButton.ctlName.Enabled = true;
						imgManageButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgManageButton_up.gif");
						imgManageButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
						// SaveData runs before Dispose so Manage's data is written while its form
						// still exists. The other steps leave here without a save; Save_Click,
						// New_Click and Exit_Click save them instead.
						mgForm.SaveData();
						mgForm.Dispose();
						ReleaseObject(mgForm);
						break;

					case "Scene":
						imgSceneButton.ctlName.Enabled = true;
						imgSceneButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgSceneButton_up.gif");
						imgSceneButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
						scForm.dispose();
						ReleaseObject(scForm);
						this.Focus();
						break;

					case "Hotspot":
						imgHotspotButton.ctlName.Enabled = true;
						imgHotspotButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgHotspotButton_up.gif");
						imgHotspotButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
						hsForm.Dispose();
						ReleaseObject(hsForm);
						break;

					case "Publish":
						imgPublishButton.ctlName.Enabled = true;
						imgPublishButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgPublishButton_up.gif");
						imgPublishButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
						imgRightButton.Cursor = System.Windows.Forms.Cursors.Hand;
						pbForm.Dispose();
						ReleaseObject(pbForm);
						break;
				}
				
			
				// Text must change between the two switches. The first reads the old step and the
				// second reads the new one, and the hover handlers and click guards read it
				// afterward. A buttonName that matches no case still becomes the Text, but no form
				// is created for it.
				this.Text = buttonName;

				switch(buttonName)
				{
					case "Skin":
						imgSkinButton.ctlName.Enabled = false;
						imgSkinButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
						imgSkinButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\skin.gif");
						skForm = new SkinChooser();
						skForm.SkinChooser_Load();
						lblSessionName.Text = "Select the Skin";
						break;

					case "Manage":
						imgManageButton.ctlName.Enabled = false;
						imgManageButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
						imgManageButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\Manage.gif");
						mgForm = new Manage_BELTAZA();
						mgForm.frm360PVManage_Load();
						lblSessionName.Text = "Manage Tour";
						break;

					case "Scene":
						imgSceneButton.ctlName.Enabled = false;
						imgSceneButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
						imgSceneButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\Scene.gif");
						scForm = new Scene_BELTAZA();
						scForm.frm360PVScene_Load();
						lblSessionName.Text = "Manage Scene";
						break;

					case "Hotspot":
						imgHotspotButton.ctlName.Enabled = false;
						imgHotspotButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
						imgHotspotButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\Hotspot.gif");
						hsForm = new HotSpot();
						hsForm.HotSpot_Load();
						lblSessionName.Text = "Add HotSpot";
						break;

					// ShowDialog blocks until the preview window closes, and the label changes
					// only after that. Because Text is now "Preview", a later ChangeStep finds no
					// step form to dispose.
					case "Preview":
						twForm = new Form1();
						twForm.ShowDialog();
						twForm.Dispose();
						lblSessionName.Text = "Preview Virtual Tour";
						break ;

					case "Publish":
						imgPublishButton.ctlName.Enabled = false;
						imgPublishButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
						imgPublishButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\Publish.gif");
						lblSessionName.Text = "Publish Virtual Tour";
						pbForm = new Publish();
						pbForm.formPublishLoad();
						break;
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// The button of the current step is skipped, so its disabled step image is kept. For
		/// example, with Text "Scene" the name "imgSceneButton" matches and nothing changes. Other
		/// buttons load images\&lt;Name&gt;_down.gif on entry.
		/// </summary>
		private void MouseEnterButton(object sender, System.EventArgs e)
		{
			try
			{
				if (("img" + this.Text + "Button") != ((PictureBox)sender).Name)
				{
					System.Drawing.Image old = ((PictureBox)sender).Image;
					((PictureBox)sender).Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\" + ((PictureBox)sender).Name.ToString() + "_down.gif");
					// The old image is disposed only after the replacement is assigned, so the
					// PictureBox never holds a disposed image.
					old.Dispose();
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		/// <summary>
		/// This mirrors MouseEnterButton and restores &lt;Name&gt;_up.gif, with the same skip for
		/// the current step's button.
		/// </summary>
		private void MouseLeaveButton(object sender, System.EventArgs e)
		{
			try
			{
				if (("img" + this.Text + "Button") != ((PictureBox)sender).Name)
				{
					System.Drawing.Image old = ((PictureBox)sender).Image;
					((PictureBox)sender).Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\" + ((PictureBox)sender).Name.ToString() + "_up.gif");
					old.Dispose();
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		/// <summary>
		/// Selecting any step hides the help panel for good. The Text guard makes a repeat click do
		/// nothing, so the live step form is not torn down and rebuilt.
		/// </summary>
		private void Skin_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (imgHelp.Visible)
				{
					imgHelp.Visible = false;
				}

				if (this.Text != "Skin")
				{
				ChangeStep("Skin");
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		private void Manage_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (imgHelp.Visible)
				{
					imgHelp.Visible = false;
				}

				if (this.Text != "Manage")
				{
					ChangeStep("Manage");
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		private void Scene_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (imgHelp.Visible)
				{
					imgHelp.Visible = false;
				}

				if (this.Text != "Scene")
				{
					ChangeStep("Scene");
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		private void Hotspot_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (imgHelp.Visible)
				{
					imgHelp.Visible = false;
				}

				if (this.Text != "Hotspot")
				{
					ChangeStep("Hotspot");
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}
		/// <summary>
		/// Preview is refused when the album's image count reads "0" or blank. Otherwise the album
		/// is saved first, then Form1 is shown modally. Text and the help panel are left as they
		/// are, so the current step stays live under the dialog.
		/// </summary>
		private void Preview_Click(object sender, System.EventArgs e)
		{
			try
			{
				string strSceneImagesCount = xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\album.pvp", "", "/MelnoRex", 10).Trim();
				if (strSceneImagesCount == "0" || strSceneImagesCount == "")
				{
					MessageBox.Show("No Image Selected for the Virtual Tour","360 MelnoRex");
				}
				else
				{
					Save_Click(sender,e);
					twForm = new Form1();
					twForm.ShowDialog();
					twForm.Dispose();
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		private void Publish_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (imgHelp.Visible)
				{
					imgHelp.Visible = false;
				}

				if (this.Text != "Publish")
				{
					ChangeStep("Publish");
				}
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		/// <summary>
		/// The arrow pictures invert the step buttons' convention: entering loads _up and leaving
		/// loads _down. This matches the _down image that InitializeComponent starts them with.
		/// </summary>
		private void Left_MouseEnter(object sender, System.EventArgs e)
		{
			System.Drawing.Image old = imgLeftButton.Image;
			imgLeftButton.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgLeftButton_up.gif");
			old.Dispose();
		}

		private void Left_MouseLeave(object sender, System.EventArgs e)
		{
			System.Drawing.Image old = imgLeftButton.Image;
			imgLeftButton.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgLeftButton_down.gif");
			old.Dispose();
		}

		private void Right_MouseEnter(object sender, System.EventArgs e)
		{
			System.Drawing.Image old = imgRightButton.Image;
			imgRightButton.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgRightButton_up.gif");
			old.Dispose();
		}

		private void Right_MouseLeave(object sender, System.EventArgs e)
		{
			System.Drawing.Image old = imgRightButton.Image;
			imgRightButton.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgRightButton_down.gif");
			old.Dispose();
		}

		/// <summary>
		/// This moves back one step by calling the click handlers, so their guards apply. Skin, a
		/// blank Text or "Preview" has no earlier step, and the click does nothing.
		/// </summary>
		private void Left_Click(object sender, System.EventArgs e)
		{
			if (this.Text == "Manage")
			{
				Skin_Click(sender, e);
			}
			else if (this.Text == "Scene")
			{
				Manage_Click(sender, e);
			}
			else if (this.Text == "Hotspot")
			{
				Scene_Click(sender, e);
			}
			else if (this.Text == "Publish")
			{
				Hotspot_Click(sender, e);
			}

		}

		
		/// <summary>
		/// A blank Text, meaning no step chosen yet, goes to Skin. From Publish or "Preview"
		/// nothing happens. Skin can move to Manage even with no images; only the move from Manage
		/// is checked.
		/// </summary>
		private void Right_Click(object sender, System.EventArgs e)
		{

			if (this.Text == "")
			{
				Skin_Click(sender, e);
			}
			else if (this.Text == "Skin")
			{
				Manage_Click(sender, e);
			}
			else if (this.Text == "Manage")
			{
				// Scene cannot be reached from Manage while the album has no images, using the
				// same height-100 flag set in Form_Activated.
				if (this.MinimumSize.Height == 100)
				{	
					MessageBox.Show("No Image Selected", "360 MelnoRex");
				}
				else
				{
					Scene_Click(sender, e);
				}
			}
			else if (this.Text == "Scene")
			{
				Hotspot_Click(sender, e);
			}
			else if (this.Text == "Hotspot")
			{
				Publish_Click(sender, e);
			}
		}

		/// <summary>
		/// This first flushes the live step form, except Publish, through SaveData. It then
		/// compares the last-write times of temp\album.pvp and the Pano_Album copy; File.Copy in
		/// Save_Click keeps the source's write time, so equal times mean nothing changed since the
		/// last save. Cancel keeps the window open, and No closes it without copying.
		/// </summary>
		private void New_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.Text == "Skin")
				{
					skForm.SaveData();
				}
				else if (this.Text == "Manage")
				{
					mgForm.SaveData();
				}
				else if (this.Text == "Scene")
				{
					scForm.SaveData();
				}
				else if (this.Text == "Hotspot")
				{
					hsForm.SaveData();
				}

				DateTime albumFileUpdateDate = DateTime.Now;
				// GetLastWriteTime returns a fixed placeholder time rather than throwing when a
				// file is missing. A never-saved album therefore always counts as changed and
				// prompts.
				albumFileUpdateDate = File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp");
				DateTime albumUpdateDate = DateTime.Now;
				albumUpdateDate = File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp", "", "/ScenePreviewChooser", 0).Trim() + ".pvp");

				if (albumFileUpdateDate != albumUpdateDate)
				{
					DialogResult result = MessageBox.Show("Do you want to save the changes ?","360 MelnoRex", MessageBoxButtons.YesNoCancel);

					if (result == DialogResult.Cancel)
					{
						return;
					}
					else if (result == DialogResult.Yes)
					{
						Save_Click(sender,e);
						// Save_Click reports a failed copy itself; the times still differ then, and
						// the window stays open with its changes.
						if (File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp") != File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp", "", "/ScenePreviewChooser", 0).Trim() + ".pvp"))
						{
							return;
						}
					}
				}

				// This closes only this window; unlike Exit_Click it does not call
				// Application.Exit.
				this.Dispose();
				ReleaseObject(this);

			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		private void Minimize_Click(object sender, System.EventArgs e)
		{
			this.WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// This follows the same save-prompt sequence as New_Click, so Cancel or a failed save
		/// keeps the application running. On the way out it deletes images\btnfloormap.jpg if
		/// present, then disposes this form and exits the application.
		/// </summary>
		private void Exit_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (this.Text == "Skin")
				{
					skForm.SaveData();
				}
				else if (this.Text == "Manage")
				{
					mgForm.SaveData();
				}
				else if (this.Text == "Scene")
				{
					scForm.SaveData();
				}
				else if (this.Text == "Hotspot")
				{
					hsForm.SaveData();
				}

				DateTime albumFileUpdateDate = DateTime.Now;
				albumFileUpdateDate = File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp");
				DateTime albumUpdateDate = DateTime.Now;
				albumUpdateDate = File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp", "", "/ScenePreviewChooser", 0).Trim() + ".pvp");

				if (albumFileUpdateDate != albumUpdateDate)
				{
					DialogResult result = MessageBox.Show("Do you want to save the changes ?","360 MelnoRex", MessageBoxButtons.YesNoCancel);

					if (result == DialogResult.Cancel)
					{
						return;
					}
					else if (result == DialogResult.Yes)
					{
						Save_Click(sender,e);
						if (File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp") != File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp", "", "/ScenePreviewChooser", 0).Trim() + ".pvp"))
						{
							return;
						}
					}
				}

				if (File.Exists(Application.StartupPath + "\\images\\btnfloormap.jpg"))
				{
					File.Delete(Application.StartupPath + "\\images\\btnfloormap.jpg");
				}

				this.Dispose();
				ReleaseObject(this);

				Application.Exit();
			}
			catch(Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}

		/// <summary>
		/// SaveData on the live step runs before the copy so the step's latest edits reach the file
		/// being copied. The target name comes from PreviewChooser.pvp, trimmed: for example "
		/// Garden " becomes Pano_Album\Garden.pvp, and an existing file is overwritten.
		/// </summary>
		private void Save_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				if (this.Text == "Skin")
				{
					skForm.SaveData();
				}
				else if (this.Text == "Manage")
				{
					mgForm.SaveData();
				}
				else if (this.Text == "Scene")
				{
					scForm.SaveData();
				}
				else if (this.Text == "Hotspot")
				{
					hsForm.SaveData();
				}

				string tempAlbum = Application.StartupPath + "\\temp\\album.pvp";
				string tempAlbumPath = Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp", "", "/ScenePreviewChooser", 0).Trim() + ".pvp";
				File.Copy(tempAlbum,tempAlbumPath,true);
				this.Cursor = System.Windows.Forms.Cursors.Arrow;
			}
			catch(Exception Ex)
			{
				// The cursor is reset on the failure path too, so a failed copy does not leave the
				// wait cursor showing.
				this.Cursor = System.Windows.Forms.Cursors.Arrow;
				pvErr.GetException(Ex);
			}
		}

		private void Profile_Click(object sender, System.EventArgs e)
		{
			pForm = new Profile();
			pForm.ShowDialog();
		}

		private void Logo_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelp(this, "http://www.tourmaker.example");
		}

		/// <summary>
		/// The menu opens at (0,13) relative to the 10-pixel-high picture, which places it 3 pixels
		/// below the picture's bottom edge.
		/// </summary>
		private void imgMenuFile_MouseEnter(object sender, System.EventArgs e)
		{
			Point mnuPoint = new Point(0,13);
			imgMenuFile.ContextMenu.Show(imgMenuFile, mnuPoint);
		}

		private void imgMenuAction_MouseEnter(object sender, System.EventArgs e)
		{
			Point mnuPoint = new Point(0,13);
			imgMenuAction.ContextMenu.Show(imgMenuAction, mnuPoint);
		}

		private void imgMenuHelp_MouseEnter(object sender, System.EventArgs e)
		{
			Point mnuPoint = new Point(0,13);
			imgMenuHelp.ContextMenu.Show(imgMenuHelp, mnuPoint);
		}

		/// <summary>
		/// This acts only while Text is blank, that is, before any step is chosen. After that no
		/// shown code makes Text blank again, so the image flag stays as last set. Each activation
		/// in that state rereads the album name into AccessibleName and sets MinimumSize on the
		/// active form. Example: an image count of "3" gives height 200, and the change runs
		/// ImageCountCheck, which enables the later steps.
		/// </summary>
		private void Form_Activated(object sender, System.EventArgs e)
		{

			if (this.Text == "")
			{
				xml_Update xmlUpdate = new xml_Update();
				this.AccessibleName = xmlUpdate.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp", "", "/AlbumName", 0);

				string strSceneImagesCount = xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\album.pvp", "", "/MelnoRex", 10).Trim();
				if (strSceneImagesCount == "" || strSceneImagesCount == "0")
				{
					Form.ActiveForm.MinimumSize = new Size(100, 100);
				}
				else
				{
					Form.ActiveForm.MinimumSize = new Size(100,200);
				}
			}

		}

		/// <summary>
		/// Height 100 means the album has no images. In that case Scene, Hotspot and Publish are
		/// disabled along with their Action menu items and Preview; any other height re-enables
		/// them with their _up images. The toolbar Preview picture stays clickable, but
		/// Preview_Click checks the count itself.
		/// </summary>
		private void ImageCountCheck(object sender, System.EventArgs e)
		{
			if (this.MinimumSize.Height == 100)
			{	
				imgSceneButton.ctlName.Enabled = false;
				imgSceneButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
				imgSceneButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\Scene2.gif");
				imgHotspotButton.ctlName.Enabled = false;
				imgHotspotButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
				imgHotspotButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\hotspot2.gif");
				imgPublishButton.ctlName.Enabled = false;
				imgPublishButton.ctlName.Cursor = System.Windows.Forms.Cursors.No;
				imgPublishButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\publish2.gif");

				mnuItemHotspot.Enabled = false;
				mnuItemPreview.Enabled = false;
				mnuItemPublish.Enabled = false;
				mnuItemScene.Enabled = false;
			}
			else
			{
				imgSceneButton.ctlName.Enabled = true;
				imgSceneButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgSceneButton_up.gif");
				imgSceneButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
				imgHotspotButton.ctlName.Enabled = true;
				imgHotspotButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgHotspotButton_up.gif");
				imgHotspotButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;
				imgPublishButton.ctlName.Enabled = true;
				imgPublishButton.ctlName.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgPublishButton_up.gif");
				imgPublishButton.ctlName.Cursor = System.Windows.Forms.Cursors.Hand;

				mnuItemHotspot.Enabled = true;
				mnuItemPreview.Enabled = true;
				mnuItemPublish.Enabled = true;
				mnuItemScene.Enabled = true;
			}
		}

		private void Form_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}
		#endregion

		/// <summary>
		/// Only the components container is disposed explicitly; the controls added to Controls are
		/// left to base.Dispose.
		/// </summary>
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
		
		#region Windows Form Designer generated code

		/// <summary>
		/// This builds every control in code on a 729 by 573 borderless window, so the minimize,
		/// exit, save and menu controls are transparent pictures over the background image. It sets
		/// Text to "", the start state that Form_Activated and Right_Click test for. imgLogo and
		/// the three menu pictures are created here, and the logo replaces the instance from its
		/// field initializer. Missing image files under images make Image.FromFile throw, and the
		/// constructor's catch then receives the exception.
		/// </summary>
		private void InitializeComponent()
		{

			this.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\bglaptop.gif");
			this.Width = 729;
			this.Height = 573;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;			
			this.Text = "";
			this.Icon  = new Icon(Application.StartupPath + "\\images\\galrotia.ico");


			imgLeftButton.Size = new System.Drawing.Size(33, 73);
			imgLeftButton.Location = new System.Drawing.Point(70, 410);
			imgLeftButton.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgLeftButton_down.gif");
			imgLeftButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Controls.Add(imgLeftButton);

			imgRightButton.Size = new System.Drawing.Size(33, 73);
			imgRightButton.Location = new System.Drawing.Point(630, 410);
			imgRightButton.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\imgRightButton_down.gif");
			imgRightButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Controls.Add(imgRightButton);

			imgHelp.Size = new System.Drawing.Size(472, 137);
			imgHelp.Location = new System.Drawing.Point(127, 379);
			imgHelp.Image = System.Drawing.Image.FromFile(Application.StartupPath + "\\images\\panohelp.gif");
			imgHelp.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(imgHelp);

			imgMinimizeButton.Size = new System.Drawing.Size(20, 15);
			imgMinimizeButton.Location = new System.Drawing.Point(638, 3);
			imgMinimizeButton.Cursor = System.Windows.Forms.Cursors.Hand;
			imgMinimizeButton.BackColor = System.Drawing.Color.Transparent;
			this.TT.SetToolTip(imgMinimizeButton, "Minimize");
			this.Controls.Add(imgMinimizeButton);

			imgExitButton.Size = new System.Drawing.Size(20, 15);
			imgExitButton.Location = new System.Drawing.Point(658, 3);
			imgExitButton.Cursor = System.Windows.Forms.Cursors.Hand;
			imgExitButton.BackColor = System.Drawing.Color.Transparent;
			this.TT.SetToolTip(imgExitButton, "Exit");
			this.Controls.Add(imgExitButton);

			imgSaveButton.Size = new System.Drawing.Size(28, 30);
			imgSaveButton.Location = new System.Drawing.Point(20, 448);
			imgSaveButton.Cursor = System.Windows.Forms.Cursors.Hand;
			imgSaveButton.BackColor = System.Drawing.Color.Transparent;
			this.TT.SetToolTip(imgSaveButton, "Save");
			this.Controls.Add(imgSaveButton);

			imgPreview.Size = new System.Drawing.Size(24, 40);
			imgPreview.Location = new System.Drawing.Point(42, 364);
			imgPreview.Cursor = System.Windows.Forms.Cursors.Hand;
			imgPreview.BackColor = System.Drawing.Color.Transparent;
			this.TT.SetToolTip(imgPreview, "Preview");
			this.Controls.Add(imgPreview);

			Font lblFont = new Font("Verdana", 10);

			lblTourAlbum.Size = new System.Drawing.Size(400, 20);
			lblTourAlbum.Location = new System.Drawing.Point(160, 540);
			lblTourAlbum.BackColor = System.Drawing.Color.Transparent;
			lblTourAlbum.ForeColor = System.Drawing.Color.Gray;
			lblFont = new Font("Verdana", 7);
			lblTourAlbum.Font=lblFont;
			lblTourAlbum.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.Controls.Add(lblTourAlbum);

			imgLogo = new System.Windows.Forms.PictureBox();
			imgLogo.Location = new System.Drawing.Point(15, 15);
			imgLogo.Size = new System.Drawing.Size(36, 28);
			imgLogo.Cursor = System.Windows.Forms.Cursors.Hand;
			imgLogo.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(imgLogo);

			this.Controls.Add(imgSkinButton.ctlName);
			this.Controls.Add(imgManageButton.ctlName);
			this.Controls.Add(imgSceneButton.ctlName);
			this.Controls.Add(imgHotspotButton.ctlName);
			this.Controls.Add(imgPublishButton.ctlName);

			imgMenuFile = new System.Windows.Forms.PictureBox();
			imgMenuFile.Location = new System.Drawing.Point(57, 5);
			imgMenuFile.Size = new System.Drawing.Size(40, 10);
			imgMenuFile.Cursor = System.Windows.Forms.Cursors.Hand;
			imgMenuFile.BackColor = System.Drawing.Color.Transparent;
			imgMenuFile.ContextMenu = this.mnuContextMenuFile;
			this.Controls.Add(imgMenuFile);

			imgMenuAction = new System.Windows.Forms.PictureBox();
			imgMenuAction.Location = new System.Drawing.Point(107, 5);
			imgMenuAction.Size = new System.Drawing.Size(40, 10);
			imgMenuAction.Cursor = System.Windows.Forms.Cursors.Hand;
			imgMenuAction.BackColor = System.Drawing.Color.Transparent;
			imgMenuAction.ContextMenu = this.mnuContextMenuAction;
			this.Controls.Add(imgMenuAction);

			imgMenuHelp = new System.Windows.Forms.PictureBox();
			imgMenuHelp.Location = new System.Drawing.Point(160, 5);
			imgMenuHelp.Size = new System.Drawing.Size(40, 10);
			imgMenuHelp.Cursor = System.Windows.Forms.Cursors.Hand;
			imgMenuHelp.BackColor = System.Drawing.Color.Transparent;
			imgMenuHelp.ContextMenu = this.mnuContextMenuHelp;
			this.Controls.Add(imgMenuHelp);

			this.mnuItemNew.Text = "&New";
			this.mnuItemOpen.Text = "&Open";
			this.mnuItemSave.Text = "&Save";
			this.mnuItemProfile.Text = "&Profile";
			this.mnuItemExit.Text = "&Exit";
			this.mnuItemSkin.Text = "&Skin";
			this.mnuItemManage.Text = "&Manage";
			this.mnuItemScene.Text = "&Scene";
			this.mnuItemHotspot.Text = "&Hotspot";
			this.mnuItemPreview.Text = "&Preview";
			this.mnuItemPublish.Text = "&Publish";
			this.mnuItemQuickHelp.Text = "&Quick Help";
			this.mnuItemAboutPV.Text = "&About";  
			
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemNew);
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemOpen);
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemSave);
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemProfile);
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemExit);
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemSkin);
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemManage);
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemScene);
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemHotspot);
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemPreview);
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemPublish);
			this.mnuContextMenuHelp.MenuItems.Add(this.mnuItemQuickHelp);
			this.mnuContextMenuHelp.MenuItems.Add(this.mnuItemAboutPV);

			this.components = new System.ComponentModel.Container();
		}

		#endregion

		/// <summary>
		/// This is called right after Dispose on step forms and on this form.
		/// WaitForPendingFinalizers blocks the calling UI thread until the finalizer queue drains,
		/// and SuppressFinalize then keeps obj's finalizer from running later. A null obj makes
		/// SuppressFinalize throw, and the catch passes that exception to pvErr.
		/// </summary>
		public void ReleaseObject(Object obj)
		{
			try
			{
				GC.WaitForPendingFinalizers();
				GC.SuppressFinalize(obj);
				obj = null;
			}
			catch (Exception Ex)
			{
				pvErr.GetException(Ex);
			}
		}
	}
}
