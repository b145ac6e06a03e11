/*
 * The main borderless window of a step-by-step tour editor. Picture-box buttons, arrows and
 * context menus move between the steps Skin, Manage, Scene, Hotspot and Publish, and the current
 * step name is kept in AccessibleDescription, which is empty before any step is chosen. ChangeStep
 * saves and disposes the form of the step being left, then creates and loads the form of the new
 * one. Edits go to temp\album.pvp, and Save copies that file over the album in Pano_Album. Exit,
 * New and Open compare the two files' write times to decide whether to ask about unsaved changes.
 * Form_Activated encodes "album has images" in MinimumSize, which ImageCountCheck turns into
 * enabled or disabled steps.
 */
namespace MelnoRex
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Diagnostics;

	public class Navigation : System.Windows.Forms.Form
	{
		//Declaration Section
		#region Declaration Section
			public int posX = 0;
			public int posY = 0;
			/// <summary>
			/// Chooses the subtitle text in Form_Activated; a value matching none of the compared
			/// strings leaves the subtitle unchanged.
			/// </summary>
			public string lensType;

			/// <summary>
			/// Receives every exception the handlers catch; it is created in InitializeComponent,
			/// so it exists before any handler can run.
			/// </summary>
			_BELTAZA_Error.PV_Error pvErr;
			/// <summary>
			/// Reads single values out of the .pvp files by file, path and index; also created in
			/// InitializeComponent.
			/// </summary>
			XMLRW.xml_Update xmlRead;
			/// <summary>
			/// Created when the Skin step is entered in ChangeStep and disposed when it is left.
			/// </summary>
			private SkinChooser skForm ; 
			/// <summary>
			/// Created when the Manage step is entered and disposed when it is left; New, Open,
			/// Save and Exit call its SaveData while Manage is current.
			/// </summary>
			private _BELTAZAManage.Manage_BELTAZA mgForm;
			/// <summary>
			/// Created when the Scene step is entered and disposed when it is left.
			/// </summary>
			private _galroTia_Scene.Scene_BELTAZA scForm;
			/// <summary>
			/// Created when the Hotspot step is entered; its SaveData result decides whether
			/// ChangeStep, Save and Exit may continue.
			/// </summary>
			PV_HotSpot.HotSpot hsForm;
			/// <summary>
			/// Preview window, created fresh, shown modally and disposed on each preview.
			/// </summary>
			tourWindow.Form1 twForm;
			/// <summary>
			/// Created when the Publish step is entered and disposed when it is left.
			/// </summary>
			Publish_details.Publish pbForm;
			/// <summary>
			/// Profile dialog, created anew on each Profile_Click.
			/// </summary>
			PV_Profile.Profile pForm;

		#endregion
	
		//Controls Declaration Section
		#region Controls Declaration Section
			private System.ComponentModel.Container components = null;
			/// <summary>
			/// Configured in InitializeComponent with this form as both its Form and its draggable
			/// control.
			/// </summary>
			private DragExtenderProvider.DragExtender dragExtender1;
        
		#endregion

		//ToolTip Declaration Section
		#region ToolTip Declaration Section
			System.Windows.Forms.ToolTip TT=new System.Windows.Forms.ToolTip();
		#endregion

		//ContextMenu Declaration Section 
		#region ContextMenu Declaration Section
			private System.Windows.Forms.ContextMenu mnuContextMenuFile;
			private System.Windows.Forms.ContextMenu mnuContextMenuAction;
			private System.Windows.Forms.ContextMenu mnuContextMenuHelp;
			/// <summary>
			/// These three small picture boxes act as the menu bar: hovering over one shows its
			/// ContextMenu, with nothing to click.
			/// </summary>
			private System.Windows.Forms.PictureBox imgMenuFile;
			private System.Windows.Forms.PictureBox imgMenuAction;
			private System.Windows.Forms.PictureBox imgMenuHelp;

			private System.Windows.Forms.MenuItem mnuItemNew;
			private System.Windows.Forms.MenuItem mnuItemOpen;
			private System.Windows.Forms.MenuItem mnuItemSave;
			private System.Windows.Forms.MenuItem mnuItemProfile;
			private System.Windows.Forms.MenuItem mnuItemExit;

			/// <summary>
			/// mnuItemScene, mnuItemHotspot, mnuItemPreview and mnuItemPublish are switched on and
			/// off together by ImageCountCheck.
			/// </summary>
			private System.Windows.Forms.MenuItem mnuItemSkin;
			private System.Windows.Forms.MenuItem mnuItemManage;
			private System.Windows.Forms.MenuItem mnuItemScene;
			private System.Windows.Forms.MenuItem mnuItemHotspot;
			private System.Windows.Forms.MenuItem mnuItemPreview;
			private System.Windows.Forms.MenuItem mnuItemPublish;
			private System.Windows.Forms.MenuItem mnuItemBugReport;
			private System.Windows.Forms.MenuItem mnuItemAboutPV;
		#endregion

		//Images Declaration Section
		#region Images Declaration Section
			private System.Windows.Forms.PictureBox imgHelp;
		#endregion

		//TextBoxes Declaration Section
		#region Textboxes Declaration Section
			private System.Windows.Forms.Label lblTitle;
			/// <summary>
			/// Filled from lensType in Form_Activated.
			/// </summary>
			private System.Windows.Forms.Label lblSubTitle;
			/// <summary>
			/// Shows the AlbumName value read from PreviewChooser.pvp when the form is first
			/// activated.
			/// </summary>
			private System.Windows.Forms.Label lblAlbumName;

			/// <summary>
			/// Each step button's Name is also its image-file prefix: images\&lt;Name&gt;_up.gif
			/// and _down.gif are loaded for hover, and MouseEnterButton compares Name with "img" +
			/// step + "Button".
			/// </summary>
			private System.Windows.Forms.PictureBox imgRightButton;
			private System.Windows.Forms.PictureBox imgLeftButton;
			private System.Windows.Forms.PictureBox imgSkinButton;
			private System.Windows.Forms.PictureBox imgManageButton;
			private System.Windows.Forms.PictureBox imgSceneButton;
			private System.Windows.Forms.PictureBox imgHotspotButton;
			private System.Windows.Forms.PictureBox imgPublishButton;
		#endregion

		#region Constructor
			/// <summary>
			/// InitializeComponent loads the background, icon and button images from StartupPath,
			/// so construction throws if one of those files is missing.
			/// </summary>
			public Navigation()
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
		#endregion
	
		#region Button Events
			private void Logo_Click(System.Object sender, System.EventArgs e)
			{
				// Process.Start with about:blank runs first, then Help.ShowHelp opens the home
				// page address; a failure in either is handed to pvErr.
				try
				{
					//Set your homepage url
					System.Diagnostics.Process.Start("about:blank");
					Help.ShowHelp(this, "http://www.tour-software.example");
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			private void imgMenuFile_MouseEnter(object sender, System.EventArgs e)
			{
				// The menu strip is 10 pixels high, so a y offset of 13 drops the menu 3 pixels
				// below the strip's bottom edge.
				System.Drawing.Point p = new System.Drawing.Point(0,13);
				imgMenuFile.ContextMenu.Show(imgMenuFile,p);
			}

			private void imgMenuAction_MouseEnter(object sender, System.EventArgs e)
			{
				System.Drawing.Point p = new System.Drawing.Point(0,13);
				imgMenuAction.ContextMenu.Show(imgMenuAction,p);
			}

			private void imgMenuHelp_MouseEnter(object sender, System.EventArgs e)
			{
				System.Drawing.Point p = new System.Drawing.Point(0,13);
				imgMenuHelp.ContextMenu.Show(imgMenuHelp,p);
			}

			private void Minimize_Click(object sender, System.EventArgs e)
			{
				try
				{
					this.WindowState = FormWindowState.Minimized;
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}	
			}

			private void Exit_Click(object sender, System.EventArgs e)
			{
				try
				{
					// The current step's form writes its data into the temp album first, so the
					// timestamp test below also sees those edits.
					if(this.AccessibleDescription == "Skin")
					{
						skForm.SaveData();
					}
					else if(this.AccessibleDescription == "Manage")
					{
						mgForm.SaveData();
					}
					else if(this.AccessibleDescription == "Scene")
					{
						scForm.SaveData();
					}
					else if(this.AccessibleDescription == "Hotspot")
					{
						// Only the Hotspot step can veto the exit: a false SaveData returns before
						// anything is asked or deleted.
						if(!hsForm.SaveData())
						{
							return;
						}
					}

					DateTime srcTime = new DateTime();
					// Save copies with File.Copy, which keeps the source's write time on Windows,
					// so equal times mean nothing was written to the temp album since the last
					// save.
					srcTime = File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp");
					
					DateTime trgTime = new DateTime();
					// The album file name is the trimmed ScenePreviewChooser value; for " Tour1 "
					// the target is Pano_Album\Tour1.pvp. If that file does not exist,
					// GetLastWriteTime returns a fixed 1601 date, so the times differ and the
					// question is asked.
					trgTime = File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim() + ".pvp");
				
					if(srcTime != trgTime)
					{
						DialogResult res = MessageBox.Show("Do you want to save the changes ?","galroTia",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
						// Cancel aborts the exit, Yes overwrites the album with the temp copy, and
						// No continues without saving.
						if(res == DialogResult.Cancel)
						{
							return;
						}
						else if(res == DialogResult.Yes)
						{
							string src = Application.StartupPath + "\\temp\\album.pvp";
							string trg = Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim() + ".pvp";
							System.IO.File.Copy(src,trg,true);
						}
					}
				
					// In the Manage step the question is asked again whatever the timestamps
					// showed, and Cancel here still stops the exit.
					if(this.AccessibleDescription == "Manage")
					{
						DialogResult res = MessageBox.Show("Do you want to save the changes ?","galroTia",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
						if(res == DialogResult.Cancel)
						{
							return;
						}
						else if(res == DialogResult.Yes)
						{
							string src = Application.StartupPath + "\\temp\\album.pvp";
							string trg = Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim() + ".pvp";
							System.IO.File.Copy(src,trg,true);
						}
					}
				
					// images\btnFloorMap.jpg is removed, if present, before the application ends.
					if(File.Exists(Application.StartupPath + "\\images\\btnFloorMap.jpg"))
					{
						File.Delete(Application.StartupPath + "\\images\\btnFloorMap.jpg");
					}

					// The form is disposed before Application.Exit ends the message loop.
					this.Dispose();
					ReleaseObject(this);
					Application.Exit();
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}	
			}

			/// <summary>
			/// Saves in two stages: the current step's form writes into temp\album.pvp, then that
			/// file overwrites the album in Pano_Album. ShowMelnoRexDialog also calls this with
			/// null arguments.
			/// </summary>
			private void Save_Click(object sender, System.EventArgs e)
			{
				try
				{
					// The wait cursor is put back to Arrow on every way out: a Hotspot veto,
					// success, or a caught exception.
					this.Cursor = Cursors.WaitCursor;
					
					//SaveData Skin, Manage, Scene and Hotspot
					if(this.AccessibleDescription == "Skin")
					{
						skForm.SaveData();
					}
					else if(this.AccessibleDescription == "Manage") 
					{
						mgForm.SaveData();
					}
					else if(this.AccessibleDescription == "Scene")
					{
						scForm.SaveData();
					}
					else if(this.AccessibleDescription == "Hotspot")
					{
						if(!hsForm.SaveData())
						{
							this.Cursor = Cursors.Arrow;
							return;
						}
					}
				
					string src = Application.StartupPath + "\\temp\\album.pvp";
					string trg = Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim() + ".pvp";
					// Overwrite is true, so an existing album file is replaced; an unreadable name
					// or missing temp file throws into the catch below.
					System.IO.File.Copy(src,trg,true);

					this.Cursor = Cursors.Arrow;
				}
				catch(Exception ex)
				{
					this.Cursor = Cursors.Arrow;
					pvErr.GetException(ex);
				}
			}

			/// <summary>
			/// Also wired to MaximumSizeChanged in InitializeComponent, so changing the form's
			/// MaximumSize starts a preview.
			/// </summary>
			private void Preview_Click(object sender, System.EventArgs e)
			{
				try
				{
					// Value 10 of the MelnoRex node in the temp album is the image count; "0" or
					// an empty value stops the preview before any step data is saved.
					if(xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\album.pvp","","/MelnoRex",10).Trim()=="0" || xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\album.pvp","","/MelnoRex",10).Trim()=="")
					{
						MessageBox.Show("No Image Selected for the Virtual Tour","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Error);
						return;
					}

					//SaveData Skin, Manage, Scene and Hotspot
					if(this.AccessibleDescription == "Skin")
					{
						skForm.SaveData();
					}
					else if(this.AccessibleDescription == "Manage") 
					{
						mgForm.SaveData();
					}
					else if(this.AccessibleDescription == "Scene")
					{
						scForm.SaveData();
					}
					else if(this.AccessibleDescription == "Hotspot")
					{
						hsForm.SaveData();
					}

					// ShowDialog blocks until the preview window closes, after which it is
					// disposed.
					twForm = new tourWindow.Form1();
					twForm.ShowDialog();
					twForm.Dispose();
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			#region Detect Mouse Movement on Self Defined Button
			/// <summary>
			/// Swaps a step button to its _down image on hover, except for the current step's
			/// button; for step "Scene" the skipped button is imgSceneButton, which keeps its
			/// selected-step image.
			/// </summary>
			private void MouseEnterButton(object sender, System.EventArgs e)
			{
				try
				{
					if("img" + this.AccessibleDescription + "Button" != ((PictureBox)sender).Name)
					{
						Image old = ((PictureBox)sender).Image;
						((PictureBox)sender).Image = Image.FromFile(Application.StartupPath + "/images/" + ((PictureBox)sender).Name.ToString() + "_down.gif");
						// The replaced image is disposed only after the new one is assigned;
						// Image.FromFile keeps its file open until then.
						old.Dispose();
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex); 
				}
			}

			/// <summary>
			/// Restores the _up image on leave, with the same exception for the current step's
			/// button.
			/// </summary>
			private void MouseLeaveButton(object sender, System.EventArgs e)
			{
				try
				{
					if("img" + this.AccessibleDescription + "Button" != ((PictureBox)sender).Name)
					{
						Image old = ((PictureBox)sender).Image;
						((PictureBox)sender).Image = Image.FromFile(Application.StartupPath + "/images/" + ((PictureBox)sender).Name.ToString() + "_up.gif");
						old.Dispose();
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex); 
				}			
			}
			#endregion

			#region Left and Right Button Control
			/// <summary>
			/// The arrows show their _up image while hovered and _down otherwise, the reverse of
			/// the step buttons' naming.
			/// </summary>
			private void Left_MouseEnter(object sender, System.EventArgs e)
			{
				imgLeftButton.Image = Image.FromFile(Application.StartupPath + "/images/imgLeftButton_up.gif");
			}

			private void Left_MouseLeave(object sender, System.EventArgs e)
			{
				imgLeftButton.Image = Image.FromFile(Application.StartupPath + "/images/imgLeftButton_down.gif");
			}

			private void Right_MouseEnter(object sender, System.EventArgs e)
			{
				imgRightButton.Image = Image.FromFile(Application.StartupPath + "/images/imgRightButton_up.gif");
			}

			private void Right_MouseLeave(object sender, System.EventArgs e)
			{
				imgRightButton.Image = Image.FromFile(Application.StartupPath + "/images/imgRightButton_down.gif");
			}

			/// <summary>
			/// Steps back one place: Manage to Skin, Scene to Manage, Hotspot to Scene, Publish to
			/// Hotspot; in Skin or before any step nothing happens.
			/// </summary>
			private void Left_Click(object sender, System.EventArgs e)
			{
				if(this.AccessibleDescription == "Manage")
				{
					Skin_Click(null,null);
				}
				else if(this.AccessibleDescription == "Scene")
				{
					Manage_Click(null,null);
				}
				else if(this.AccessibleDescription == "Hotspot")
				{
					Scene_Click(null,null);
				}
				else if(this.AccessibleDescription == "Publish")
				{
					Hotspot_Click(null,null);
				}
			}

			/// <summary>
			/// Steps forward one place; before any step it goes to Skin, and in Publish nothing
			/// happens.
			/// </summary>
			private void Right_Click(object sender, System.EventArgs e)
			{
				if(this.AccessibleDescription == "")
				{
					Skin_Click(null,null);
				}
				else if(this.AccessibleDescription == "Skin")
				{
					Manage_Click(null,null);
				}
				else if(this.AccessibleDescription == "Manage")
				{
					// Height 100 is Form_Activated's mark for an album without images, so the
					// Scene step is refused with a message.
					if(this.MinimumSize.Height == 100)
					{
						MessageBox.Show("No Image Selected","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
					else
					{
						Scene_Click(null,null);
					}
				}	
				else if(this.AccessibleDescription == "Scene")
				{
					Hotspot_Click(null,null);
				}
				else if(this.AccessibleDescription == "Hotspot")
				{
					Publish_Click(null,null);
				}
			}
			#endregion

			#region Navigation Button Control
			/// <summary>
			/// The help picture is hidden on the first move to any step and stays hidden. The five
			/// click handlers share this shape and may be called with null arguments by the arrows.
			/// </summary>
			private void Skin_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(imgHelp.Visible == true)
					{
						imgHelp.Visible = false;
					}

					if(this.AccessibleDescription != "Skin")
					{
						ChangeStep("Skin");
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			private void Manage_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(imgHelp.Visible == true)
					{
						imgHelp.Visible = false;
					}

					if(this.AccessibleDescription != "Manage")
					{
						ChangeStep("Manage");
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			private void Scene_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(imgHelp.Visible == true)
					{
						imgHelp.Visible = false;
					}

					if(this.AccessibleDescription != "Scene")
					{
						ChangeStep("Scene");
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			private void Hotspot_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(imgHelp.Visible == true)
					{
						imgHelp.Visible = false;
					}

					if(this.AccessibleDescription != "Hotspot")
					{
						ChangeStep("Hotspot");
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			private void Publish_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(imgHelp.Visible == true)
					{
						imgHelp.Visible = false;
					}

					if(this.AccessibleDescription != "Publish")
					{
						ChangeStep("Publish");
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}
			}

			/// <summary>
			/// Leaves the current step and then enters the requested one.
			/// Asking for the current step does nothing.
			/// </summary>
			private void ChangeStep(string buttonName)
			{
				try
				{
					if(this.AccessibleDescription != buttonName)
					{
						//Button Up Event End
						switch(this.AccessibleDescription)
						{
							case "Skin": //Skin
									if(!skForm.SaveData())
									{
										return;
									}

									// The left step's button is enabled again with its _up image
									// and hand cursor, so it can be clicked to come back.
									this.imgSkinButton.Enabled = true;
									this.imgSkinButton.Image = Image.FromFile(Application.StartupPath + "/images/imgSkinButton_up.gif");
									this.imgSkinButton.Cursor = Cursors.Hand;
									skForm.Dispose();
									ReleaseObject(skForm);
									this.imgLeftButton.Cursor = Cursors.Hand;
									break;

							case "Manage": //Manage
									this.imgManageButton.Enabled = true;
									this.imgManageButton.Image = Image.FromFile(Application.StartupPath + "/images/imgManageButton_up.gif");
									this.imgManageButton.Cursor = Cursors.Hand;
									// For Manage and Scene, SaveData runs and the form is disposed
									// whatever SaveData returns.
									mgForm.SaveData();
									mgForm.Dispose();
									ReleaseObject(mgForm);
									break;

							case "Scene": //Scene
									this.imgSceneButton.Enabled = true;
									this.imgSceneButton.Image = Image.FromFile(Application.StartupPath + "/images/imgSceneButton_up.gif");	
									this.imgSceneButton.Cursor = Cursors.Hand;
									scForm.SaveData();
									scForm.dispose();
									ReleaseObject(scForm);
									this.Focus();
									break;

							case "Hotspot": //Hotspot 
									if(!hsForm.SaveData())
									{
										return;
									}

									this.imgHotspotButton.Enabled = true;
									this.imgHotspotButton.Image = Image.FromFile(Application.StartupPath + "/images/imgHotspotButton_up.gif");
									this.imgHotspotButton.Cursor = Cursors.Hand;
									hsForm.Dispose();
									ReleaseObject(hsForm);
									break;

							case "Publish": //Publish
									this.imgPublishButton.Enabled = true;
									this.imgPublishButton.Image = Image.FromFile(Application.StartupPath + "/images/imgPublishButton_up.gif");
									this.imgPublishButton.Cursor = Cursors.Hand;
	
									// The right arrow was hidden in Publish; its cursor is reset
									// before the visibility switch below shows it again.
									this.imgRightButton.Cursor = Cursors.Hand;

									pbForm.Dispose();
									ReleaseObject(pbForm);
									break;
						}
						//End Button Up Event

						this.AccessibleDescription = buttonName;
					    
						// The left arrow is hidden in the first step and the right arrow in the
						// last, so Left_Click and Right_Click never run past the ends.
						if(buttonName == "Skin")
						{
							imgLeftButton.Visible = false;
						}
						else
						{
							imgLeftButton.Visible = true;
						}

						if(buttonName == "Publish")
						{
							imgRightButton.Visible = false;
						}
						else
						{
							imgRightButton.Visible = true;
						}

						//Button Down Events
						switch(buttonName)
						{
							// Entering a step: its button is disabled with a No cursor and its
							// selected image, so it ignores clicks while current; then the step's
							// form is created and loaded and the title set.
							case "Skin":
								this.imgSkinButton.Enabled = false;
								this.imgSkinButton.Cursor = Cursors.No;
								this.imgSkinButton.Image = Image.FromFile(Application.StartupPath + "/images/skin.gif");
								skForm = new SkinChooser();
								skForm.SkinChooser_Load();
								lblTitle.Text = "Select the Skin";
								break;
							case "Manage":
								this.imgManageButton.Enabled = false;
								this.imgManageButton.Cursor = Cursors.No;
								this.imgManageButton.Image = Image.FromFile(Application.StartupPath + "/images/Manage.gif");
								mgForm = new _BELTAZAManage.Manage_BELTAZA();
								mgForm.frm360PVManage_Load();
								lblTitle.Text = "Manage Tour";
								break;
							case "Scene":
								this.imgSceneButton.Enabled = false;
								this.imgSceneButton.Cursor = Cursors.No;
								this.imgSceneButton.Image = Image.FromFile(Application.StartupPath + "/images/Scene.gif");
								scForm = new _galroTia_Scene.Scene_BELTAZA();      
								scForm.frm360PVScene_Load();
								lblTitle.Text = "Modify Scene";
								break;
							case "Hotspot":
								this.imgHotspotButton.Enabled = false;
								this.imgHotspotButton.Cursor = Cursors.No;
								this.imgHotspotButton.Image = Image.FromFile(Application.StartupPath + "/images/Hotspot.gif");
								hsForm = new PV_HotSpot.HotSpot();
								hsForm.HotSpot_Load();
								lblTitle.Text = "Add HotSpot";
								break;
							case "Preview":
								twForm = new tourWindow.Form1();
								twForm.ShowDialog();
								twForm.Dispose();
			
								lblTitle.Text = "Preview Virtual Tour";
								break;
							case "Publish":
								this.imgPublishButton.Enabled = false;
								this.imgPublishButton.Cursor = Cursors.No;
								this.imgPublishButton.Image = Image.FromFile(Application.StartupPath + "/images/Publish.gif");
								lblTitle.Text = "Publish Virtual Tour"; 
								pbForm = new Publish_details.Publish();      
								pbForm.formPublishLoad();
								break;
						}
						//End Button Down
					}
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}	
			}
			#endregion
		#endregion

			//Menu required methods
			#region Menu
			private void Profile_Click(object sender, System.EventArgs e)
			{
				pForm = new PV_Profile.Profile();
				pForm.posX = this.Left;
				pForm.posY = this.Top;
				pForm.ShowDialog();
			}

			private void Open_Click(System.Object sender, System.EventArgs e)
			{
				ShowMelnoRexDialog("open");
			}

			private void New_Click(System.Object sender, System.EventArgs e)
			{
				ShowMelnoRexDialog("new");
			}
        
			/// <summary>
			/// Shared by New and Open. After saving the current step and offering to save the
			/// album, it opens the start dialog with action "new" or "open" at this window's
			/// position, then disposes this window.
			/// </summary>
			private void ShowMelnoRexDialog(string action)
			{
				try
				{
					// Here no step can refuse; the Hotspot SaveData result is not checked.
					if(this.AccessibleDescription == "Skin")
					{
						skForm.SaveData();
					}
					else if(this.AccessibleDescription == "Manage")
					{
						mgForm.SaveData();
					}
					else if(this.AccessibleDescription == "Scene")
					{
						scForm.SaveData();
					}
					else if(this.AccessibleDescription == "Hotspot")
					{
						hsForm.SaveData();
					}
				
					DialogResult res;
					DateTime srcTime = new DateTime();
					srcTime = File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp");
					
					DateTime trgTime = new DateTime();
					trgTime = File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim() + ".pvp");
				
					if(srcTime != trgTime)
					{
						res = MessageBox.Show("Do you want to save the changes ?","galroTia",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
						if(res == DialogResult.Cancel)
						{
							return;
						}
						else if(res == DialogResult.Yes)
						{
							// Save_Click copies the album, so the times match afterwards. When it
							// fails (Save_Click reports it), they differ and this window stays open
							// with its changes.
							Save_Click(null,null);
							if(File.GetLastWriteTime(Application.StartupPath + "\\temp\\album.pvp") != File.GetLastWriteTime(Application.StartupPath + "\\Pano_Album\\" + xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim() + ".pvp"))
							{
								return;
							}
						}
					}
				
					// The dialog is shown modelessly before this form is disposed, so it outlives
					// this window.
					Dialog myDlg      = new Dialog();
					myDlg.startAction = action;
					myDlg.posX        = this.Left;
					myDlg.posY        = this.Top;
					myDlg.Show();

					this.Dispose();
					ReleaseObject(this);
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}	
			}
		#endregion

		//Load Method
		#region Load Method

			private void Form_Activated(System.Object sender, System.EventArgs e)
			{

					
				// This runs on every activation. A caption
				// format such as "close,120,80" becomes "120,80", giving posX 120 and posY 80.
				string parList  = System.Windows.Forms.Application.SafeTopLevelCaptionFormat;
				if(parList.Length > 5 && parList.Substring(0,5) == "close")
				{
					char[] ch   = {','};
					parList   = parList.Substring(6);
					Array arr = parList.Split(ch);
					// Convert.ToInt32 throws if either part is not an integer, and GetValue(1)
					// throws if there is no comma.
					posX=Convert.ToInt32(arr.GetValue(0)); 
					posY=Convert.ToInt32(arr.GetValue(1)); 
					// Clearing the format means the caption is parsed once; later activations
					// reuse the stored posX and posY.
					Application.SafeTopLevelCaptionFormat = "";
				}

				// Position is reapplied on each activation, not only the first.
				this.Left = posX;
				this.Top  = posY;

				// Each lens value sets its own subtitle; SlideShow also replaces the main title.
				if(lensType == "Egg")
				{
					this.lblSubTitle.Text = "Lens : Egg Solution";
				}

				if(lensType == "Kaidan")
				{
					this.lblSubTitle.Text = "Lens : Kaidan";
				}

				if(lensType == "Zero360")
				{
					this.lblSubTitle.Text = "Lens : 0 - 360";
				}

				if(lensType == "TotalView")
				{
					this.lblSubTitle.Text = "Lens : Total View";
				}

				if(lensType == "RemoteReality")
				{
					this.lblSubTitle.Text = "Lens : Remote Reality";
				}

				if(lensType == "StitchedImages")
				{
					this.lblSubTitle.Text = "Stitched Images";
				}

                if (lensType == "SlideShow")
                {
                    this.lblTitle.Text = "galroTia - PanoShow";
                    this.lblSubTitle.Text = "PanoShow";
                }
			   
				// Runs only while no step has been chosen, so returning to the window after
				// choosing a step does not reread the album name or count.
				if(this.AccessibleDescription == "")
				{
					imgLeftButton.Visible = false;
					
					//To display Title Name
					XMLRW.xml_Update xmlRead = new XMLRW.xml_Update();
					this.AccessibleName = xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\PreviewChooser.pvp","","/AlbumName",0);
					this.lblAlbumName.Text = "Album Name : " + this.AccessibleName;

					// this.xmlRead is used explicitly because the local above shadows the field.
					string selCount = this.xmlRead.xml_Scene_Read(Application.StartupPath + "\\temp\\album.pvp","","/MelnoRex",10).Trim();
				
					try
					{
						// MinimumSize height 100 marks an album without images and 200 one with
						// images; a change raises MinimumSizeChanged, which runs ImageCountCheck.
						// ActiveForm can be another form or null; the empty catch drops any
						// exception.
						if(selCount == "" || selCount == "0") 
							ActiveForm.MinimumSize = new Size(100,100);
						else
							ActiveForm.MinimumSize = new Size(100,200);
					}
					catch{}
				}
			}

			/// <summary>
			/// Reads the marker Form_Activated stored in MinimumSize: height 100 disables and dims
			/// the Scene, Hotspot and Publish buttons and their menu items plus Preview; any other
			/// height enables them with their _up images.
			/// </summary>
			private void ImageCountCheck(object sender, System.EventArgs e)
			{
				if(this.MinimumSize.Height == 100)
				{
					//Disable and dim Scene, Hotspot and Publish Buttons
					this.imgSceneButton.Enabled = false;
					this.imgSceneButton.Cursor = Cursors.No;
					this.imgSceneButton.Image = Image.FromFile(Application.StartupPath + "/images/Scene2.gif");
				
					this.imgHotspotButton.Enabled = false;
					this.imgHotspotButton.Cursor = Cursors.No;
					this.imgHotspotButton.Image = Image.FromFile(Application.StartupPath + "/images/hotspot2.gif");

					this.imgPublishButton.Enabled = false;
					this.imgPublishButton.Cursor = Cursors.No;
					this.imgPublishButton.Image = Image.FromFile(Application.StartupPath + "/images/publish2.gif");

					this.mnuItemHotspot.Enabled = false;
					this.mnuItemPreview.Enabled = false;
					this.mnuItemPublish.Enabled = false;
					this.mnuItemScene.Enabled = false;
				}
				else
				{
					this.imgSceneButton.Enabled = true;
					this.imgSceneButton.Image = Image.FromFile(Application.StartupPath + "/images/imgSceneButton_up.gif");
					this.imgSceneButton.Cursor = Cursors.Hand;
				
					this.imgHotspotButton.Enabled = true;
					this.imgHotspotButton.Image = Image.FromFile(Application.StartupPath + "/images/imgHotspotButton_up.gif");
					this.imgHotspotButton.Cursor = Cursors.Hand;

					this.imgPublishButton.Enabled = true;
					this.imgPublishButton.Image = Image.FromFile(Application.StartupPath + "/images/imgPublishButton_up.gif");
					this.imgPublishButton.Cursor = Cursors.Hand;
				
					this.mnuItemHotspot.Enabled = true;
					this.mnuItemPreview.Enabled = true;
					this.mnuItemPublish.Enabled = true;
					this.mnuItemScene.Enabled = true;
				}
			}
		#endregion

		//Control Code Generation
		#region Control Code Generation
		
			#region ReleaseObject
			private void ReleaseObject(object obj)
			{
				// Waits for pending finalizers, then removes obj from finalization; exceptions go
				// to pvErr.
				try
				{
					System.GC.WaitForPendingFinalizers();
					// Destructor was called so no need to call it again
					System.GC.SuppressFinalize(obj);
					// Set to nothing.
					obj = null;
				}
				catch(Exception ex)
				{
					pvErr.GetException(ex);
				}	
			}
			#endregion

			private void mnuItemAboutPV_Click(object sender, System.EventArgs e)
			{
				// The splash form serves as the About box and is shown modally.
				Splash.Form1 spWnd = new Splash.Form1();
				spWnd.ShowDialog();
			}

			/// <summary>
			/// Builds the window shape from a bitmap by treating the top-left pixel's color as
			/// transparent and adding each horizontal run of other colors as a rectangle one pixel
			/// high. For a row T T A A T A, the runs give (2,row,2,1) and (5,row,1,1).
			/// </summary>
			private static System.Drawing.Drawing2D.GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
			{
				//Create GraphicsPath for our bitmap calculation
				System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
				//Use the top left pixel as our transparent color
				System.Drawing.Color colorTransparent = bitmap.GetPixel(0,0);
			
				int colOpaquePixel = 0;
			
				//Go through every pixel in the Y axis
				for(int rowPixel = 0;rowPixel<bitmap.Height;rowPixel++)
				{
					//Reset value
					colOpaquePixel = 0;
					//Go through every pixel in the X axis
					for(int colPixel = 0;colPixel<bitmap.Width;colPixel++)
					{
						// After a run ends, colPixel jumps to the first transparent pixel (or the
						// width) and the loop increment moves past it, so no pixel is tested twice
						// as a run start.
						if (bitmap.GetPixel(colPixel,rowPixel)!=colorTransparent)
						{
							//Opaque pixel found, mark current position
							colOpaquePixel = colPixel;
                
							//Create another variable to set to the current pixel position
							int colNext = colPixel;
                
							//Starting from current found opaque pixel, search for anything that is transparent
							for (colNext = colOpaquePixel;colNext < bitmap.Width;colNext++)
							{
								if (bitmap.GetPixel(colNext,rowPixel) == colorTransparent)
								{
									break;
								}
							}
							graphicsPath.AddRectangle(new Rectangle(colOpaquePixel,rowPixel,colNext-colOpaquePixel,1));
							colPixel = colNext;
						}
					}
				}
				return graphicsPath;
			}

			/// <summary>
			/// Places a step button 86 by 63 at x = 155 + xPosition, y = 230; offsets step by 85,
			/// so neighbours overlap by one pixel, and offset 170 gives x = 325. Setting Name to
			/// imageName is what lets the hover handlers build image file names.
			/// </summary>
			private void CreateButton(System.Windows.Forms.PictureBox ctlName, string imageName, int xPosition)
			{
				ctlName.Name = imageName;
				ctlName.Location = new System.Drawing.Point(155 + xPosition,230);
				ctlName.Size = new System.Drawing.Size(86,63);
				ctlName.Cursor = Cursors.Hand;
				ctlName.Image = Image.FromFile(Application.StartupPath + "/images/" + imageName + "_up.gif");
				this.Controls.Add(ctlName);

				ctlName.MouseEnter +=new EventHandler(MouseEnterButton);
				ctlName.MouseLeave +=new EventHandler(MouseLeaveButton);
			}

            /// <summary>
            /// When the form closes, Application.Exit ends the whole application.
            /// </summary>
            private void Form_Closed(object sender, System.EventArgs e)
            {
                Application.Exit();
            }

			/// <summary>
			/// Clean up any resources being used.
			/// </summary>
			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if(components != null)
					{
						components.Dispose();
					}
				}
				base.Dispose(disposing);
			}

			#region Windows Form Designer generated code
			/// <summary>
			/// This method is required for Windows Forms designer support.
			/// Do not change the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent()
			{
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				this.BackgroundImage = Image.FromFile(Application.StartupPath + "/images/bglaptop.gif");
				this.Size = new System.Drawing.Size(729, 573);
				this.FormBorderStyle = FormBorderStyle.None;
				this.Text = "galroTia";
				this.AccessibleDescription = "";
			
				System.Drawing.Drawing2D.GraphicsPath gp = CalculateControlGraphicsPath((Bitmap) this.BackgroundImage);
				this.Region = new Region(gp);

				this.Icon = new Icon (Application.StartupPath + "\\images\\galrotia.ico");

				this.Name = "frmNav";

				this.Closing += new CancelEventHandler(Navigation_Closing);
				this.Activated +=new EventHandler(Form_Activated);
				this.MinimumSizeChanged +=new EventHandler(ImageCountCheck);
				this.MaximumSizeChanged +=new EventHandler(Preview_Click);
                this.Closed +=new EventHandler(Form_Closed);

				dragExtender1 = new DragExtenderProvider.DragExtender();
				dragExtender1.Form = this;
				dragExtender1.SetDraggable(this, true);

				pvErr = new _BELTAZA_Error.PV_Error();
				xmlRead = new XMLRW.xml_Update();

				System.Windows.Forms.PictureBox logo = new System.Windows.Forms.PictureBox();
				logo.Location = new System.Drawing.Point(15,15);
				logo.Size = new System.Drawing.Size(36,28);
				logo.Cursor = Cursors.Hand;
				logo.BackColor = System.Drawing.Color.Transparent;
				this.Controls.Add(logo);
				logo.Click +=new EventHandler(Logo_Click);


				System.Windows.Forms.PictureBox imgMin = new System.Windows.Forms.PictureBox();
				imgMin.Size = new System.Drawing.Size(20,15);
				imgMin.Location = new System.Drawing.Point(638,3);
				imgMin.Cursor = Cursors.Hand;
				imgMin.BackColor = System.Drawing.Color.Transparent;
				TT.SetToolTip(imgMin,"Minimize");
				this.Controls.Add(imgMin);
				imgMin.Click +=new EventHandler(Minimize_Click);


				System.Windows.Forms.PictureBox imgExit = new System.Windows.Forms.PictureBox();
				imgExit.Size = new System.Drawing.Size(20,15);
				imgExit.Location = new System.Drawing.Point(658,3);
				imgExit.Cursor = Cursors.Hand;
				imgExit.BackColor = System.Drawing.Color.Transparent;
				TT.SetToolTip(imgExit,"Exit");
				this.Controls.Add(imgExit);
				imgExit.Click +=new EventHandler(Exit_Click);

  
				System.Windows.Forms.PictureBox imgSave = new System.Windows.Forms.PictureBox();
				imgSave.Size = new System.Drawing.Size(24,65);
				imgSave.Location = new System.Drawing.Point(42,340);
				imgSave.Cursor = Cursors.Hand;
				imgSave.BackColor = System.Drawing.Color.Transparent;
				TT.SetToolTip(imgSave,"Save");
				this.Controls.Add(imgSave);
				imgSave.Click +=new EventHandler(Save_Click);



				System.Windows.Forms.PictureBox imgPreview = new System.Windows.Forms.PictureBox();
				imgPreview.Size = new System.Drawing.Size(28,60);
				imgPreview.Location = new System.Drawing.Point(20,438);
				imgPreview.Cursor = Cursors.Hand;
				imgPreview.BackColor = System.Drawing.Color.Transparent;
				TT.SetToolTip(imgPreview,"Preview");
				this.Controls.Add(imgPreview);
				imgPreview.Click+=new EventHandler(Preview_Click);

		

				imgHelp = new System.Windows.Forms.PictureBox();
				imgHelp.Size = new System.Drawing.Size(472,137);
				imgHelp.Location = new System.Drawing.Point(127,379);
				imgHelp.Image = Image.FromFile(Application.StartupPath + "/images/panohelp.gif");
				imgHelp.BackColor = System.Drawing.Color.Transparent;
				this.Controls.Add(imgHelp);
			

                lblTitle = new System.Windows.Forms.Label();
                lblTitle.Size = new System.Drawing.Size(400,20);
                lblTitle.Location = new System.Drawing.Point(160,330);
                lblTitle.BackColor = System.Drawing.Color.Transparent;
                lblTitle.Text = "360Pano OneShot";
                lblTitle.ForeColor = Color.White;
                lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.Controls.Add(lblTitle);
        

				lblSubTitle = new System.Windows.Forms.Label();
				lblSubTitle.Size = new System.Drawing.Size(155,20);
				lblSubTitle.Location = new System.Drawing.Point(465,535);
				lblSubTitle.BackColor = System.Drawing.Color.Transparent;
				lblSubTitle.ForeColor = Color.LightGray;
				lblSubTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
				this.Controls.Add(lblSubTitle);

				lblAlbumName = new System.Windows.Forms.Label();
				lblAlbumName.Size = new System.Drawing.Size(155,20);
				lblAlbumName.Location = new System.Drawing.Point(105,535);
				lblAlbumName.BackColor = System.Drawing.Color.Transparent;
				lblAlbumName.ForeColor = Color.LightGray;
				lblAlbumName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
				this.Controls.Add(lblAlbumName);


				imgLeftButton = new System.Windows.Forms.PictureBox();
				imgLeftButton.Size = new System.Drawing.Size(33,73);
				imgLeftButton.Location = new System.Drawing.Point(70,410);
				imgLeftButton.Image = Image.FromFile(Application.StartupPath + "/images/imgLeftButton_down.gif");
				imgLeftButton.Cursor = Cursors.Hand;
				this.Controls.Add(imgLeftButton);
				imgLeftButton.Click +=new EventHandler(Left_Click);
				imgLeftButton.MouseEnter +=new EventHandler(Left_MouseEnter);
				imgLeftButton.MouseLeave +=new EventHandler(Left_MouseLeave);


				imgRightButton = new System.Windows.Forms.PictureBox();
				imgRightButton.Size = new System.Drawing.Size(33,73);
				imgRightButton.Location = new System.Drawing.Point(630,410);
				imgRightButton.Image = Image.FromFile(Application.StartupPath + "/images/imgRightButton_down.gif");
				imgRightButton.Cursor = Cursors.Hand;
				this.Controls.Add(imgRightButton);
				imgRightButton.Click +=new EventHandler(Right_Click);
				imgRightButton.MouseEnter +=new EventHandler(Right_MouseEnter);
				imgRightButton.MouseLeave +=new EventHandler(Right_MouseLeave);


				//To create the Skin Button
				imgSkinButton = new System.Windows.Forms.PictureBox();
				CreateButton(imgSkinButton,"imgSkinButton",0);
				imgSkinButton.Click +=new EventHandler(Skin_Click);

				//To create the Manage Button
				imgManageButton = new System.Windows.Forms.PictureBox();
				CreateButton(imgManageButton,"imgManageButton",85);
				imgManageButton.Click +=new EventHandler(Manage_Click);

				//To create the Scene Button
				imgSceneButton = new System.Windows.Forms.PictureBox();
				CreateButton(imgSceneButton,"imgSceneButton",170);
				imgSceneButton.Click +=new EventHandler(Scene_Click);

				//To create the Hotspot Button
				imgHotspotButton = new System.Windows.Forms.PictureBox();
				CreateButton(imgHotspotButton,"imgHotspotButton",255);
				imgHotspotButton.Click +=new EventHandler(Hotspot_Click);

				//To create the Publish Button
				imgPublishButton = new System.Windows.Forms.PictureBox();
				CreateButton(imgPublishButton,"imgPublishButton",340);
				imgPublishButton.Click +=new EventHandler(Publish_Click);

				TT.SetToolTip(imgSkinButton, "Select the Skin");
				TT.SetToolTip(imgManageButton, "Manage Tour");
				TT.SetToolTip(imgSceneButton, "Manage Scene");
				TT.SetToolTip(imgHotspotButton, "Add Hotspot");
				TT.SetToolTip(imgPublishButton, "Publish Virtual Tour");


				//Creating ContextMenu
				mnuContextMenuFile = new System.Windows.Forms.ContextMenu();
				mnuContextMenuAction = new System.Windows.Forms.ContextMenu();
				mnuContextMenuHelp = new System.Windows.Forms.ContextMenu();

	
				//File Menu
				imgMenuFile = new System.Windows.Forms.PictureBox();
				imgMenuFile.Location = new System.Drawing.Point(57,5);
				imgMenuFile.Size = new System.Drawing.Size(40,10);
				imgMenuFile.Cursor = Cursors.Hand;
				imgMenuFile.BackColor = System.Drawing.Color.Transparent;
				imgMenuFile.ContextMenu = mnuContextMenuFile;
				this.Controls.Add(imgMenuFile);
				imgMenuFile.MouseEnter +=new EventHandler(imgMenuFile_MouseEnter);
 
				//Action Menu
				imgMenuAction = new System.Windows.Forms.PictureBox();
				imgMenuAction.Location = new System.Drawing.Point(107,5);
				imgMenuAction.Size = new System.Drawing.Size(40,10);
				imgMenuAction.Cursor = Cursors.Hand;
				imgMenuAction.BackColor = System.Drawing.Color.Transparent;
				imgMenuAction.ContextMenu = mnuContextMenuAction;
				this.Controls.Add(imgMenuAction);
				imgMenuAction.MouseEnter +=new EventHandler(imgMenuAction_MouseEnter);

				//Help Menu
				imgMenuHelp = new System.Windows.Forms.PictureBox();
				imgMenuHelp.Location = new System.Drawing.Point(160,5);
				imgMenuHelp.Size = new System.Drawing.Size(40,10);
				imgMenuHelp.Cursor = Cursors.Hand;
				imgMenuHelp.BackColor = System.Drawing.Color.Transparent;
				imgMenuHelp.ContextMenu = mnuContextMenuHelp;
				this.Controls.Add(imgMenuHelp);
				imgMenuHelp.MouseEnter +=new EventHandler(imgMenuHelp_MouseEnter);

 
				//File Menu
                mnuItemNew = new System.Windows.Forms.MenuItem();
                mnuItemNew.Text = "&New";
                this.mnuContextMenuFile.MenuItems.Add(mnuItemNew);
                this.mnuItemNew.Click +=new EventHandler(New_Click);

                mnuItemOpen = new System.Windows.Forms.MenuItem();
                mnuItemOpen.Text = "&Open";
                this.mnuContextMenuFile.MenuItems.Add(mnuItemOpen);
                this.mnuItemOpen.Click +=new EventHandler(Open_Click);

                mnuItemSave = new System.Windows.Forms.MenuItem();
                mnuItemSave.Text = "&Save";
                this.mnuContextMenuFile.MenuItems.Add(mnuItemSave);
                this.mnuItemSave.Click +=new EventHandler(Save_Click);

                mnuItemProfile = new System.Windows.Forms.MenuItem();
                mnuItemProfile.Text = "&Profile";
                this.mnuContextMenuFile.MenuItems.Add(mnuItemProfile);
                this.mnuItemProfile.Click +=new EventHandler(Profile_Click);

                mnuItemExit = new System.Windows.Forms.MenuItem();
                mnuItemExit.Text = "&Exit";
                this.mnuContextMenuFile.MenuItems.Add(mnuItemExit);
                this.mnuItemExit.Click +=new EventHandler(Exit_Click);


				//Action Menu
                this.mnuItemSkin = new System.Windows.Forms.MenuItem();
                this.mnuItemSkin.Text = "&Skin";
                this.mnuContextMenuAction.MenuItems.Add(this.mnuItemSkin);
                this.mnuItemSkin.Click +=new EventHandler(Skin_Click);

                this.mnuItemManage = new System.Windows.Forms.MenuItem();
                this.mnuItemManage.Text = "&Manage";
                this.mnuContextMenuAction.MenuItems.Add(this.mnuItemManage);
                this.mnuItemManage.Click +=new EventHandler(Manage_Click);

                this.mnuItemScene = new System.Windows.Forms.MenuItem();
                this.mnuItemScene.Text = "&Scene";
                this.mnuContextMenuAction.MenuItems.Add(this.mnuItemScene);
                this.mnuItemScene.Click +=new EventHandler(Scene_Click);

                this.mnuItemHotspot = new System.Windows.Forms.MenuItem();
                this.mnuItemHotspot.Text = "&Hotspot";
                this.mnuContextMenuAction.MenuItems.Add(this.mnuItemHotspot);
                this.mnuItemHotspot.Click +=new EventHandler(Hotspot_Click);

                this.mnuItemPreview = new System.Windows.Forms.MenuItem();
                this.mnuItemPreview.Text = "&Preview";
                this.mnuContextMenuAction.MenuItems.Add(this.mnuItemPreview);
                this.mnuItemPreview.Click +=new EventHandler(Preview_Click);

                this.mnuItemPublish = new System.Windows.Forms.MenuItem();
                this.mnuItemPublish.Text = "&Publish";
                this.mnuContextMenuAction.MenuItems.Add(this.mnuItemPublish);
                this.mnuItemPublish.Click +=new EventHandler(Publish_Click);



				//Help Menu

                this.mnuItemBugReport = new System.Windows.Forms.MenuItem();
                this.mnuItemBugReport.Text = "&Send Bug Report";
                this.mnuContextMenuHelp.MenuItems.Add(this.mnuItemBugReport);
                this.mnuItemBugReport.Click +=new EventHandler(this.mnuItemBugReport_Click);
                
                

                this.mnuItemAboutPV = new System.Windows.Forms.MenuItem();
                this.mnuItemAboutPV.Text = "&About";
                this.mnuContextMenuHelp.MenuItems.Add(this.mnuItemAboutPV);
                this.mnuItemAboutPV.Click +=new EventHandler(this.mnuItemAboutPV_Click);
        }
			#endregion

        /// <summary>
        /// Fills the [body], [fromemail] and [computername] placeholders of the template with the
        /// error log, profile value 6 and the machine name, then opens the resulting page. Replace
        /// fills every occurrence; a missing log or template, or a page that cannot be opened, is
        /// reported through pvErr.
        /// </summary>
        private void mnuItemBugReport_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The whole error log is read into memory and inserted as the body.
                StreamReader sr = new StreamReader(Application.StartupPath +"\\PVErrorLog.txt");
                string errContent = sr.ReadToEnd();
                sr.Close();

                string emailAddress = xmlRead.xml_Scene_Read(Application.StartupPath + "\\resources\\pvp\\profile.pvp","","/PVUserProfile",6);
                string computerName = SystemInformation.ComputerName;

                sr = new StreamReader(Application.StartupPath + "\\bugreport-temp.rss");
                string strContent = sr.ReadToEnd();
                sr.Close();
            
                // The body is inserted first, so [fromemail] or [computername] text inside the log
                // would be replaced as well.
                strContent = strContent.Replace("[body]",errContent);
                strContent = strContent.Replace("[fromemail]",emailAddress);
                strContent = strContent.Replace("[computername]",computerName);

                // A StreamWriter opened with only a path overwrites any earlier bugreport.htm.
                StreamWriter sw = new StreamWriter(Application.StartupPath + "\\bugreport.htm");
                sw.Write(strContent);
                sw.Close();

                // The same about:blank-then-ShowHelp pair as the logo opens the written file.
                System.Diagnostics.Process.Start("about:blank");
                Help.ShowHelp(this, Application.StartupPath + "\\bugreport.htm");
            }
            catch(Exception ex)
            {
                pvErr.GetException(ex);
            }
        }

        /// <summary>
        /// Every Closing request is cancelled, so a normal close request leaves the window open;
        /// the code here leaves through Dispose and Application.Exit instead.
        /// </summary>
        private void Navigation_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }
    }
    #endregion
		//End Control Code Generation
}
