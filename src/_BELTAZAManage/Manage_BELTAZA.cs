/*
 * Builds and runs an image-management panel on the active "frmNav" form. It has a scrolling strip
 * of album thumbnails, a large preview with brightness, contrast and saturation sliders and flip
 * buttons, an optional draggable logo over the preview, and buttons to reorder, delete and save.
 * Images come in through a file dialog or the unwrapper into AddImage, which records each one as a
 * scene in temp\album.pvp through the XMLRW helpers. Each image is kept in parallel slot arrays
 * (imgFilePath, _Pic, _PicLogo, PosX, PosY) indexed from 1 up to the field i. Selecting a slot
 * (PicDoubleClick_N) copies its file to temp\pic2\RPV.jpg and loads the preview; SavePreview
 * writes the edited preview and calls SaveData, which rewrites every scene, writes the files
 * through SaveImage, copies the album into Pano_Album and rebuilds the strip with LoadExistData.
 * frm360PVManage_Load has to run first, because it creates every control and array the other
 * members use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using XMLRW;
using _BELTAZA_Error;
using MelnoRex;
using BlackPortion;
using BrightnessContrastSaturation;

namespace _BELTAZAManage
{
	public partial class Manage_BELTAZA: System.Windows.Forms.Form
	{
		/// <summary>
		/// Receives every exception caught in this class. Handlers report through it and return
		/// instead of rethrowing, so a failure part way through a method leaves the steps before it
		/// done and the steps after it undone.
		/// </summary>
		private _BELTAZA_Error.PV_Error pvErr = new _BELTAZA_Error.PV_Error();
		/// <summary>
		/// Reads and updates scene attributes, addressed by scene id, node path and attribute
		/// index, in the .pvp files under temp.
		/// </summary>
		private XMLRW.xml_Update xml_RW = new XMLRW.xml_Update();
		/// <summary>
		/// Used only by AddImage, to create the scene entry for a new slot before its attributes
		/// are written.
		/// </summary>
		private XMLRW.xml_AddDel xmlAD = new XMLRW.xml_AddDel();
		/// <summary>
		/// Reads and writes marker data in image files. GetData results are compared with "t" and
		/// "b", the first character of GetPanMax with "n", "t", "b" and "f", and SetData writes a
		/// marker back into a bitmap before it is saved.
		/// </summary>
		private BlackPortion.ImageHeader imgHead = new BlackPortion.ImageHeader();
		private System.Windows.Forms.Panel _Panel_Thumbnail;
		private System.Windows.Forms.Panel _Panel_Scroller;
		private System.Windows.Forms.Panel _Panel_Preview;
		/// <summary>
		/// Thumbnail boxes indexed by slot number; the same index is used in imgFilePath, _PicLogo,
		/// PosX and PosY. Frm360PVManage_Load allocates 100 entries.
		/// </summary>
		private System.Windows.Forms.PictureBox[] _Pic;
		private System.Windows.Forms.PictureBox _Pic_Preview;
		private System.Windows.Forms.PictureBox _DelPicture;
		private System.Windows.Forms.PictureBox _AddImage;
		private System.Windows.Forms.PictureBox _LeftScroll;
		private System.Windows.Forms.PictureBox _RightScroll;
		/// <summary>
		/// Logo overlay for each slot. A slot with a logo has its box parented to _Pic_Preview, and
		/// only the selected slot's logo is shown.
		/// </summary>
		private System.Windows.Forms.PictureBox[] _PicLogo;
		private System.Windows.Forms.TrackBar _TrackBrightness;
		private System.Windows.Forms.TrackBar _TrackContrast;
		private System.Windows.Forms.TrackBar _TrackSaturation;
		private System.Windows.Forms.Button _btnFlipHorizontal;
		private System.Windows.Forms.Button _btnFlipVertical;
		private System.Windows.Forms.Button _btnAddImage;
		private System.Windows.Forms.Button _btnRestoreImage;
		private System.Windows.Forms.Button _btnAutoFix;
		private System.Windows.Forms.Button _btnSaveImage;
		private System.Windows.Forms.Button _btnRemoveImage;
		private System.Windows.Forms.Button _btnMoveLeft;
		private System.Windows.Forms.Button _btnMoveRight;
		private System.Windows.Forms.Button _btnOpenImages;
		private System.Windows.Forms.Button _btnUnWrapper;
		private System.Windows.Forms.Label _labelBrightness;
		private System.Windows.Forms.Label _labelContrast;
		private System.Windows.Forms.Label _labelSaturation;
		/// <summary>
		/// Left position for the next thumbnail in the strip. ImageDisplay resets it to 0 and moves
		/// it 90 px for each filled slot.
		/// </summary>
		private System.Drawing.Point MynewPos;
		/// <summary>
		/// Highest slot number in use. Slots 1 to i can contain null gaps after deletions, so every
		/// loop over slots runs from 1 to i and skips null paths. SaveData sets it back to 0 and
		/// LoadExistData raises it to the largest scene id.
		/// </summary>
		private int i = 0;
		/// <summary>
		/// The selected slot. The preview, the sliders, the logo buttons and the move buttons all
		/// act on this index.
		/// </summary>
		private int DDVal;
		/// <summary>
		/// Running count while images are added. It numbers the "Scene - N" names and becomes
		/// noImgs when the batch is done.
		/// </summary>
		private int ImgCount;
		private int[] ImgOrder;
		/// <summary>
		/// Offset added to the cursor position while a logo is dragged, set by picMD from the point
		/// where the logo was pressed.
		/// </summary>
		private int mousex = 0, mousey = 0;
		/// <summary>
		/// Set to false each time the album is changed by an add or a delete.
		/// </summary>
		private bool isSaved = false;
		/// <summary>
		/// The last value of each slider. A slider handler compares it with the new value to tell
		/// whether the slider moved up or down.
		/// </summary>
		private int _Brightness;
		private int _Contrast;
		private int _Saturation;
		/// <summary>
		/// Path of the file that currently stands for each slot. It changes as the image is
		/// processed: first the picked file, then a copy in temp\pic2, then the saved file in
		/// PV_Images.
		/// </summary>
		private string[] imgFilePath;
		/// <summary>
		/// Logo file for each slot, or null when the slot has no logo. Every logo branch tests this
		/// array rather than the _PicLogo box.
		/// </summary>
		private string[] imgFilePathLogo;
		/// <summary>
		/// Logo offset from the preview, stored as text while a logo is dragged and cleared when
		/// the logo is removed.
		/// </summary>
		private string[] PosX;
		private string[] PosY;
		/// <summary>
		/// "/Pano_Album/" plus the album name from PreviewChooser.pvp. It is appended to
		/// StartupPath to find the PV_Images and PT_Images folders.
		/// </summary>
		public string albumPath = null;
		/// <summary>
		/// Always the unedited working copy of the selected slot. Restore and the neutral slider
		/// bands reload from this file.
		/// </summary>
		private string RestorePath;
		private int ImgWidth;
		private int ImgHeight;
		private bool Dragging = false;
		/// <summary>
		/// Image count, mirrored in attribute 10 of the MelnoRex node of album.pvp.
		/// </summary>
		public int noImgs=0;
		/// <summary>
		/// First scene id in the list LoadExistData reads. That slot is selected once the strip is
		/// built.
		/// </summary>
		public int firstImg = 0;
		public int initialImg = 0;
		/// <summary>
		/// One stream shared by many methods. Each method opens the stream, reads from it and
		/// closes it before another use, so no two uses may overlap.
		/// </summary>
		System.IO.FileStream fs;
		
		/// <summary>
		/// Lens type read in frm360PVManage_Load. Only "StitchedImages" fills stitchMax, with the
		/// pan maximum from an image's marker.
		/// </summary>
		private string lensType;
		private string stitchMax;

		/// <summary>
		/// Creates and places every control, reads the album name and lens type, and attaches the
		/// controls to the active form when that form is frmNav. It then allocates the slot arrays,
		/// shows the two start buttons and loads the scenes already in album.pvp. An exception goes
		/// to pvErr, and everything after the failing step is skipped.
		/// </summary>
		public void frm360PVManage_Load() 
		{
			try
			{
				_labelBrightness = new System.Windows.Forms.Label();
				_labelContrast = new System.Windows.Forms.Label();
				_labelSaturation = new System.Windows.Forms.Label();

				_btnFlipHorizontal = new System.Windows.Forms.Button();
				_btnFlipVertical = new System.Windows.Forms.Button();
				_btnAddImage = new System.Windows.Forms.Button();
				_btnRestoreImage = new System.Windows.Forms.Button();
				_btnAutoFix = new System.Windows.Forms.Button();
				_btnSaveImage = new System.Windows.Forms.Button();
				_btnRemoveImage = new System.Windows.Forms.Button();
				_btnMoveLeft = new System.Windows.Forms.Button();
				_btnMoveRight = new System.Windows.Forms.Button();

				_btnUnWrapper = new System.Windows.Forms.Button();
				_btnOpenImages = new System.Windows.Forms.Button();

				_TrackBrightness = new System.Windows.Forms.TrackBar();
				_TrackContrast = new System.Windows.Forms.TrackBar();
				_TrackSaturation = new System.Windows.Forms.TrackBar();

				// Attribute 0 of the ScenePreviewChooser node holds the album name, which becomes
				// the folder under Pano_Album.
				albumPath="/Pano_Album/"+xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\PreviewChooser.pvp","","ScenePreviewChooser",0);

				// Slot arrays of 100 entries. AddImage caps the album at 10 images at a time.
				_Pic = new System.Windows.Forms.PictureBox[100];
				_PicLogo = new System.Windows.Forms.PictureBox[100];
				ImgOrder = new int[100];

				// This picture box works as a second open button and shares the loadImage handler
				// with _btnOpenImages.
				_AddImage = new System.Windows.Forms.PictureBox();

				_AddImage.Location = new System.Drawing.Point(70, 30);
				_AddImage.Size = new System.Drawing.Size(35, 60);
				_AddImage.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+"/images/TopBg.gif");
				_AddImage.BringToFront(); 
				_AddImage.Image = System.Drawing.Image.FromFile(Application.StartupPath+"/images/FileOpen.gif");
				_AddImage.Click +=new System.EventHandler(this.loadImage);

				_Panel_Scroller = new System.Windows.Forms.Panel(); 

				_Panel_Scroller.Location = new System.Drawing.Point(140, 37);
				_Panel_Scroller.Size = new System.Drawing.Size(450,55);
				_Panel_Scroller.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+"/images/TopBg.gif");
				_Panel_Scroller.TabStop = false;
				// Releasing the mouse over any of the panels reaches PicMouseUp, so a thumbnail
				// drag ends wherever it is dropped.
				_Panel_Scroller.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);

				_Panel_Thumbnail = new System.Windows.Forms.Panel(); 

				_Panel_Thumbnail.Location = new System.Drawing.Point(0,0);
				_Panel_Thumbnail.Size = new System.Drawing.Size(100,55);
				_Panel_Thumbnail.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+"/images/TopBg.gif");
				_Panel_Thumbnail.TabStop = false;
				_Panel_Thumbnail.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
		

				_Panel_Preview = new System.Windows.Forms.Panel(); 
 
				_Panel_Preview.Location = new System.Drawing.Point(75, 92);
				_Panel_Preview.BackColor=System.Drawing.Color.SteelBlue; 
				_Panel_Preview.Size = new System.Drawing.Size(595,130);
				_Panel_Preview.TabStop = false;
				_Panel_Preview.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp); 

				_Pic_Preview = new System.Windows.Forms.PictureBox();
		
				_Pic_Preview.Location = new System.Drawing.Point(2, 2);
				_Pic_Preview.Size = new System.Drawing.Size(590,126);
				_Pic_Preview.BackColor=System.Drawing.Color.LightSteelBlue; 
				_Pic_Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Normal;
				_Pic_Preview.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp); 


				_DelPicture = new System.Windows.Forms.PictureBox();

				_DelPicture.Location = new System.Drawing.Point(630,45);
				_DelPicture.Size = new System.Drawing.Size(36,37);
				_DelPicture.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+"/images/TopBg.gif");
				_DelPicture.BringToFront();
				_DelPicture.Image = System.Drawing.Image.FromFile(Application.StartupPath+"/images/Recyclebin.gif");

				// The bin stays hidden until DisplayControls shows it, once the album has an
				// image.
				_DelPicture.Visible=false;

				_LeftScroll = new System.Windows.Forms.PictureBox();

				_LeftScroll.Location = new System.Drawing.Point(120,40);
				_LeftScroll.Size = new System.Drawing.Size(15,50);
				_LeftScroll.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+"/images/TopBg.gif");
				_LeftScroll.BringToFront();
				_LeftScroll.Image = System.Drawing.Image.FromFile(Application.StartupPath+"/images/Left_Scroll.gif");
				_LeftScroll.Click +=new System.EventHandler(this.LeftScroll);

				_LeftScroll.Visible=false;

				_RightScroll = new System.Windows.Forms.PictureBox();

				_RightScroll.Location = new System.Drawing.Point(600,40);
				_RightScroll.Size = new System.Drawing.Size(15,50);
				_RightScroll.BackgroundImage = System.Drawing.Image.FromFile(Application.StartupPath+"/images/TopBg.gif");
				_RightScroll.BringToFront();
				_RightScroll.Image = System.Drawing.Image.FromFile(Application.StartupPath+"/images/Right_Scroll.gif");
				_RightScroll.Click +=new System.EventHandler(this.RightScroll);

				_RightScroll.Visible=false;
		
				//label
				_labelBrightness.Location = new System.Drawing.Point(120, 380);
				_labelBrightness.BackColor = System.Drawing.Color.Transparent;
				_labelBrightness.TextAlign = ContentAlignment.MiddleCenter;	
				_labelBrightness.Font=new System.Drawing.Font("Verdana", 7,FontStyle.Bold );	
				_labelBrightness.Text="Brightness";	
				_labelBrightness.Visible=false;

				//track bar
				_TrackBrightness.AutoSize=false;
				// Range -10 to 10 with 0 as neutral. Each change calls setBrightness, which
				// applies one fixed step however far the thumb moved.
				_TrackBrightness.Location = new System.Drawing.Point(200, 380);
				_TrackBrightness.Minimum = -10;
				_TrackBrightness.Maximum = 10;
				_TrackBrightness.Value = 0;
				_TrackBrightness.Name = "TrackBrightness";
				_TrackBrightness.BackColor = System.Drawing.Color.WhiteSmoke;
				_TrackBrightness.Size =new System.Drawing.Size(200, 25);
				_TrackBrightness.TabStop = false;
				_TrackBrightness.TickFrequency = 0;
				_TrackBrightness.BringToFront();
				_TrackBrightness.ValueChanged +=new System.EventHandler(this.setBrightness);
				_TrackBrightness.Visible=false;

				_labelContrast.Location = new System.Drawing.Point(120, 410);
				_labelContrast.Font=new System.Drawing.Font("Verdana", 7,FontStyle.Bold );	
				_labelContrast.TextAlign = ContentAlignment.MiddleCenter;	
				_labelContrast.BackColor = System.Drawing.Color.Transparent;
				_labelContrast.Text="Contrast";	
				_labelContrast.Visible=false;

				// Range -10 to 10 with 0 as neutral. Changes are handled by setContrast.
				_TrackContrast.AutoSize=false;
				_TrackContrast.Location = new System.Drawing.Point(200, 410);
				_TrackContrast.Minimum = -10;
				_TrackContrast.Maximum = 10;
				_TrackContrast.Value = 0;
				_TrackContrast.Name = "TrackContrast";
 				_TrackContrast.BackColor = System.Drawing.Color.WhiteSmoke;
				_TrackContrast.Size =new System.Drawing.Size(200, 25);
				_TrackContrast.TabStop = false;
				_TrackContrast.TickFrequency = 0;
				_TrackContrast.ValueChanged +=new System.EventHandler(this.setContrast);
				_TrackContrast.Visible=false;

				_labelSaturation.Location = new System.Drawing.Point(120, 440);
				_labelSaturation.Font=new System.Drawing.Font("Verdana", 7,FontStyle.Bold );	
				_labelSaturation.TextAlign = ContentAlignment.MiddleCenter;
				_labelSaturation.BackColor = System.Drawing.Color.Transparent;	
				_labelSaturation.Text="Saturation";	
				_labelSaturation.Visible=false;


				// Range 0 to 30 with 15 as neutral. setSaturation turns the value into the factor
				// value*25/256, so 15 gives about 1.46, 0 gives 0 and 30 gives about 2.93.
				_TrackSaturation.AutoSize=false;
				_TrackSaturation.Location = new System.Drawing.Point(200, 440);
				_TrackSaturation.Minimum = 0;
				_TrackSaturation.Maximum = 30;
				_TrackSaturation.Value = 15;
				_TrackSaturation.Name = "TrackSaturation";
 				_TrackSaturation.BackColor = System.Drawing.Color.WhiteSmoke;

				_TrackSaturation.Size =new System.Drawing.Size(200, 25);
				_TrackSaturation.TabStop = false;
				_TrackSaturation.TickFrequency = 0;
				_TrackSaturation.SmallChange = 5;
				_TrackSaturation.ValueChanged +=new System.EventHandler(this.setSaturation);
				_TrackSaturation.Visible=false;

				//buttons
				_btnMoveLeft.Location = new System.Drawing.Point(450, 370);
				_btnMoveLeft.Text="<--";
				_btnMoveLeft.Size = new System.Drawing.Size(40, 20);
				_btnMoveLeft.Font=new System.Drawing.Font("Verdana", 9,FontStyle.Bold );	
				_btnMoveLeft.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnMoveLeft.Click +=new System.EventHandler(this.MoveLeft);
				_btnMoveLeft.Visible=false;

				_btnMoveRight.Location = new System.Drawing.Point(500, 370);
				_btnMoveRight.Text="-->";
				_btnMoveRight.Size = new System.Drawing.Size(40, 20);
				_btnMoveRight.Font=new System.Drawing.Font("Verdana", 9,FontStyle.Bold );	
				_btnMoveRight.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnMoveRight.Click +=new System.EventHandler(this.MoveRight);
				_btnMoveRight.Visible=false;

				_btnFlipHorizontal.Location = new System.Drawing.Point(450, 400);
				_btnFlipHorizontal.Text="Flip Horizontal";
				_btnFlipHorizontal.Size = new System.Drawing.Size(100, 20);
				_btnFlipHorizontal.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnFlipHorizontal.Click +=new System.EventHandler(this.FlipHorizontal);
				_btnFlipHorizontal.Visible=false;

				_btnFlipVertical.Location = new System.Drawing.Point(450, 430);
				_btnFlipVertical.Text="Flip Vertical";
				_btnFlipVertical.Size = new System.Drawing.Size(100, 20);
				_btnFlipVertical.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnFlipVertical.Click +=new System.EventHandler(this.FlipVertical);
				_btnFlipVertical.Visible=false;

				// The add and remove logo buttons share one spot. Every handler shows exactly one
				// of the two.
				_btnAddImage.Location = new System.Drawing.Point(450, 460);
				_btnAddImage.Text="Add Logo/Image";
				_btnAddImage.Size = new System.Drawing.Size(120, 20);
				_btnAddImage.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnAddImage.Click +=new System.EventHandler(this.AddLogoImage);
				_btnAddImage.Visible=false;

				_btnRemoveImage.Location = new System.Drawing.Point(450, 460);
				_btnRemoveImage.Text="Remove Logo/Image";
				_btnRemoveImage.Size = new System.Drawing.Size(130, 20);
				_btnRemoveImage.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnRemoveImage.Click +=new System.EventHandler(this.RemoveLogoImage);
				_btnRemoveImage.Visible=false;

				_btnSaveImage.Location = new System.Drawing.Point(150, 480);
				_btnSaveImage.Text="Save";
				_btnSaveImage.Size = new System.Drawing.Size(80, 25);
				_btnSaveImage.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnSaveImage.Click +=new System.EventHandler(this.SavePreview);
				_btnSaveImage.Visible=false;

				_btnRestoreImage.Location = new System.Drawing.Point(250, 480);
				_btnRestoreImage.Text="Restore";
				_btnRestoreImage.Size = new System.Drawing.Size(80, 25);
				_btnRestoreImage.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnRestoreImage.Click +=new System.EventHandler(this.RestoreImage);
				_btnRestoreImage.Visible=false;

				_btnAutoFix.Location = new System.Drawing.Point(350, 480);
				_btnAutoFix.Text="AutoFix";
				_btnAutoFix.Size = new System.Drawing.Size(80, 25);
				_btnAutoFix.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnAutoFix.Click +=new System.EventHandler(this.AutoFix);
				_btnAutoFix.Visible=false;       

				// Its text is set later by PicHelpDisp.
				_btnOpenImages.Location = new System.Drawing.Point(275,475);
				_btnOpenImages.Size = new System.Drawing.Size(220, 25);
				_btnOpenImages.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnOpenImages.Click +=new System.EventHandler(this.loadImage);

				_btnUnWrapper.Location = new System.Drawing.Point(275,400);
				_btnUnWrapper.Text="Unwrap your 360 OneShot Donut Images";
				_btnUnWrapper.Size = new System.Drawing.Size(220, 25);
				_btnUnWrapper.FlatStyle=System.Windows.Forms.FlatStyle.System;
				_btnUnWrapper.Click +=new System.EventHandler(this.UnWrapper);

				// lensType from attribute 2 of album.pvp selects every lens-specific branch. Egg,
				// RemoteReality and TotalView share the one-shot path, StitchedImages reads a pan
				// maximum, and SlideShow writes PVImage attribute 9.
				lensType = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp","","/MelnoRex",2);
				
				// The controls go onto a form only when the active form is named frmNav. Otherwise
				// they are created but not attached to any form.
				if(Form.ActiveForm.Name == "frmNav")
				{
					Form.ActiveForm.Controls.Add(_AddImage);
					Form.ActiveForm.Controls.Add(_Panel_Scroller);
					Form.ActiveForm.Controls.Add(_Panel_Preview);
					Form.ActiveForm.Controls.Add(_DelPicture);
					Form.ActiveForm.Controls.Add(_LeftScroll);
					Form.ActiveForm.Controls.Add(_RightScroll);
					Form.ActiveForm.Controls.Add(_TrackBrightness);
					Form.ActiveForm.Controls.Add(_TrackContrast);
					Form.ActiveForm.Controls.Add(_TrackSaturation);
					Form.ActiveForm.Controls.Add(_btnAddImage);
					Form.ActiveForm.Controls.Add(_btnRemoveImage);
					Form.ActiveForm.Controls.Add(_btnFlipHorizontal);
					// One-shot lens types (Egg, RemoteReality, TotalView) never get the top-to-bottom
					// flip button on the form.
					if (lensType != "Egg" && lensType != "RemoteReality" && lensType != "TotalView")
					{
						Form.ActiveForm.Controls.Add(_btnFlipVertical);
					}
					Form.ActiveForm.Controls.Add(_btnSaveImage);
					Form.ActiveForm.Controls.Add(_btnRestoreImage);
					Form.ActiveForm.Controls.Add(_btnAutoFix);
					Form.ActiveForm.Controls.Add(_btnMoveLeft);
					Form.ActiveForm.Controls.Add(_btnMoveRight); 
					Form.ActiveForm.Controls.Add(_btnOpenImages); 
					Form.ActiveForm.Controls.Add(_btnUnWrapper); 
					
					Form.ActiveForm.Controls.Add(_labelBrightness);
					Form.ActiveForm.Controls.Add(_labelContrast);
					Form.ActiveForm.Controls.Add(_labelSaturation);
					Form.ActiveForm.AccessibleDescription="Manage"; 
					}
				
				// The thumbnail panel sits inside the scroller panel. LeftScroll and RightScroll
				// scroll the strip by moving its Left.
				_Panel_Scroller.Controls.Add(_Panel_Thumbnail);
				_Panel_Preview.Controls.Add(_Pic_Preview);

				// The slot arrays must exist before LoadExistData runs on the next lines, because
				// it fills them from album.pvp.
				imgFilePath = new string[100];
				imgFilePathLogo = new string[100];
				PosX = new string[100];
				PosY = new string[100];
				stitchMax = null;

				// The order matters. PicHelpDisp shows the start buttons, and LoadExistData hides
				// them again through PicDoubleClick_N when the album already has scenes.
				PicHelpDisp();
				LoadExistData();

			}

			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		/// <summary>
		/// Passes null, which makes AddImage ask for files with its dialog.
		/// </summary>
		private void loadImage(Object sender, System.EventArgs e) 
		{
			try
			{
				AddImage(null);
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		/// <summary>
		/// Appends each file as a new slot after the current highest slot, writes its scene to
		/// album.pvp, then redraws the strip and selects the last image added. The whole batch is
		/// refused when the album would pass 10 images. If the dialog is cancelled nothing is
		/// added, and an empty album then shrinks the form's minimum size.
		/// </summary>
		private void AddImage(string[] picFiles)
		{
			string sRet = null;
			OpenFileDialog openPicDlg = new OpenFileDialog(); 
			openPicDlg.Filter = "Image Files (*.jpg)|*.jpg|(*.bmp)|*.bmp|(*.gif)|*.gif";	
			openPicDlg.Multiselect=true;


			// Number of images already in the album, stored in attribute 10 of the MelnoRex
			// node. An empty value counts as none.
			string val = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp","","/MelnoRex",10);
			// An empty attribute 10 counts as zero images, so the conversion runs only on a
			// non-empty value.
			if (val.Length!=0)
			noImgs=Convert.ToInt32(xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp","","/MelnoRex",10));
			else
			noImgs=0;

			string warning="Warning: Image not Unwrapped using galroTia, Result may vary";

			// LoadUnWrapped passes the unwrapped files in picFiles; otherwise they are picked here.
			if (picFiles != null || openPicDlg.ShowDialog() == DialogResult.OK) 
			{
				if (picFiles == null)
					picFiles = openPicDlg.FileNames;
				// Worked example: with 8 images stored, 3 picked files give 3-1+8=10, which is
				// over 9, so the batch is refused. 2 files give 9 and are accepted.
				if(picFiles.Length-1+noImgs>9 || noImgs >=10)
				{
					MessageBox.Show(this,"Can't Add more than 10 images","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
					openPicDlg.Reset();
					openPicDlg.Dispose();
					return;
				}
				if (noImgs<11)
				{
					// ImgCount starts at the stored count, so the new scenes are named after the
					// existing ones. With 2 stored, adding 2 gives "Scene - 3" and "Scene - 4".
					ImgCount=noImgs;
					for (int j=0;j<=picFiles.Length-1;j++)
					{
						string upDown = null;
						string DefaultTiltDown = "-90";
						string DefaultTiltUp = "90";
						string imageHeight = "0";
						// The Navigation form that holds the controls: under Mono no form may be
						// active yet just after the file dialog or a warning closes.
						_AddImage.FindForm().MinimumSize = new System.Drawing.Size(100,200);
						
						// i is raised before use, so slot numbers start at 1 and each image takes
						// the slot after the highest one. Gaps left by deletions are not reused.
						i++;
						if(initialImg == 0)
						{
							initialImg = i;
						}

						ImgCount++;
		
						// Hides the previous slot's logo so it does not stay over the preview of
						// the new image.
						if (i>1)
						{
							if(imgFilePathLogo[i-1]!=null)
							{
								_PicLogo[i-1].Hide();							
							}
						}
						_btnRemoveImage.Visible=false;

						_Pic[i] = new System.Windows.Forms.PictureBox();
						_PicLogo[i] = new System.Windows.Forms.PictureBox();

						// A provisional position only. ImageDisplay, called after the loop, lays
						// out every thumbnail again.
						_Pic[i].Location = MynewPos;
						_Pic[i].Size = new System.Drawing.Size(75,50);	
						_Pic[i].Tag = i;
						_Pic[i].BorderStyle = BorderStyle.FixedSingle;


						// The stream stays open through the lens checks below, because imageHeight
						// reads the image from it again before it is closed.
						fs = new System.IO.FileStream(picFiles[j], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						// The 120x65 thumbnail is shown stretched into the 75x50 box.
						_Pic[i].Image =  System.Drawing.Image.FromStream(fs).GetThumbnailImage(120,65,null,IntPtr.Zero);

						_Pic[i].SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
						_Pic[i].Name = picFiles.ToString();
						imgFilePath[i] = picFiles[j];
						_Pic[i].BringToFront(); 

						_Pic[i].DoubleClick +=new System.EventHandler(this.PicDoubleClick);
						_Pic[i].MouseDown +=new System.Windows.Forms.MouseEventHandler(this.PicMouseDown);
						_Pic[i].MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
						this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
						_Panel_Thumbnail.Width+=100;

						MynewPos.X+=90;

						// One-shot lens images are expected to carry a "t" or "b" marker. Any
						// other value only shows a warning, and the image is still added.
						if (lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
						{
							sRet = imgHead.GetData(picFiles[j]);	
							if(sRet != "b" && sRet != "t")
							{		
								MessageBox.Show(this,warning,"galroTia",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
							}
						}
						// A first character outside n, t, b and f means the whole string is the
						// pan maximum and is kept in stitchMax. n, t and b show a warning; f is
						// accepted silently.
						if(lensType == "StitchedImages")
						{
							sRet = imgHead.GetPanMax(picFiles[j]);
							string headVal = sRet.Substring(0,1);
							if(headVal != "n" && headVal != "t" && headVal != "b" && headVal != "f")
							{
								//sRet has max Value
								stitchMax = sRet;
							}
							else
							{
								if(headVal != "f")
								{
								    MessageBox.Show(this,"Warning: Image not Stitched using galroTia, Result may vary!","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
								}
							}
						
						}
						_Pic_Preview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;

						// The marker picks the default tilt range: "t" gives -80 to 20, "b" gives
						// -20 to 80, and no marker keeps -90 to 90.
						if (lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
						{
							sRet = imgHead.GetData(imgFilePath[i]);	
							if(sRet == "t")
							{
								upDown = "up";
							}
							if(sRet == "b")
							{
								upDown = "down";
							}

							if (upDown == "up")
							{
								DefaultTiltDown = "-80";
								DefaultTiltUp = "20";
							}

							if (upDown == "down")
							{
								DefaultTiltDown = "-20";
								DefaultTiltUp = "80";
							}			
							// Integer arithmetic: a height of 1000 gives 570, and 1001 also gives
							// 570 because 57057/100 truncates.
							imageHeight = Convert.ToString(System.Drawing.Image.FromStream(fs).Height*57/100);
						}

						if(lensType == "StitchedImages")
						{
							string sRet1 = imgHead.GetPanMax(imgFilePath[i]);
							string headVal = sRet1.Substring(0,1);
							// For a stitched image with a pan maximum, the PVImage height
							// attribute receives the image width.
							if(headVal != "n" && headVal != "t" && headVal != "b")
							{
								//sRet1 has max Value
								imageHeight = Convert.ToString(System.Drawing.Image.FromStream(fs).Width);
							}
						}

						fs.Flush();
						fs.Close();

						// The scene is created under the new slot number. The updates that follow
						// set its count, height and name, and the two tilt limits.
						xmlAD.xml_Add_Data(Application.StartupPath+"\\temp\\album.pvp",i.ToString(),upDown);

						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",i.ToString(),"/PVImage",2,ImgCount.ToString());// PV Name
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",i.ToString(),"/PVImage",1,imageHeight);//ImgHt
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",i.ToString(),"/PVImage",4,"Scene - "+ImgCount.ToString());//Image Name

						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",i.ToString(),"/Tilt",1,DefaultTiltDown);//Down
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",i.ToString(),"/Tilt",2,DefaultTiltUp);//up
					}

					// After the batch, the strip is redrawn, the new count is stored in attribute
					// 10, and the last slot added is selected.
					ImageDisplay();
					noImgs = ImgCount;
					xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp", "", "/MelnoRex", 10, noImgs.ToString());
					
					openPicDlg.Dispose();
					PicDoubleClick_N(i);
				}
				isSaved = false; //THERES CHANGES IN ALBUM
				} 
			// noImgs is still 0 only when the album was empty and nothing was added, for example
			// after a cancelled dialog.
			if(noImgs <= 0)
			{
				_AddImage.FindForm().MinimumSize = new System.Drawing.Size(100,100);
			}
			else
			{
				DisplayControls();
			}
		}

		/// <summary>
		/// Empties temp\pic, sets attribute 3 of ScenePreviewChooser to "1", and opens the
		/// Unwrapper as a modal dialog at the form's position. ShowDialog blocks, so LoadUnWrapped
		/// imports what the Unwrapper left in temp\pic only after the dialog closes.
		/// </summary>
		private void UnWrapper(Object sender, System.EventArgs e) 
		{
			try
			{
				PicDirDel();
				xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\PreviewChooser.pvp", "", "/ScenePreviewChooser", 3,"1");

				Unwrapper u = new Unwrapper();
				u.isFromManage=true;
				u.lensType=lensType;
				u.posX=Form.ActiveForm.Left;
				u.posY=Form.ActiveForm.Top;
				u.ShowDialog();

				LoadUnWrapped();
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		/// <summary>
		/// Deletes the JPEGs in temp\pic. A failure on any one file ends the loop and is reported,
		/// and the files after it stay.
		/// </summary>
		private void PicDirDel()
		{
			try
			{
				// Clears leftover JPEGs in temp\pic before the unwrapper runs.
				System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(Application.StartupPath+"\\temp\\pic");
				System.IO.FileInfo[] files = di.GetFiles("*.jpg");
		
				for (int i=0; i<=files.Length-1; i++)
					files[i].Delete();
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		/// <summary>
		/// Moves the strip 90 px to the right until its Left is back at 0. Left changes only in
		/// steps of 90 from 0, so it lands on 0 exactly.
		/// </summary>
		private void LeftScroll(Object sender, System.EventArgs e) 
		{
			try
			{
				if (_Panel_Thumbnail.Left != 0)
					_Panel_Thumbnail.Left +=90; 
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		/// <summary>
		/// Moves the strip 90 px left while it is wider than 550 and its right edge is past 650.
		/// With 7 images the width is 800: Left 0 gives an edge of 800 and moves to -90, the edge
		/// of 710 moves it to -180, and the edge of 620 stops it.
		/// </summary>
		private void RightScroll(Object sender, System.EventArgs e) 
		{
			try
			{
				if (_Panel_Thumbnail.Width > 550 && (_Panel_Thumbnail.Left + _Panel_Thumbnail.Width) > 650)
					_Panel_Thumbnail.Left -=90; 
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		/// <summary>
		/// Clears the selection look from every filled slot and hides every logo. PicDoubleClick_N
		/// then gives the chosen slot its 3D border and shows its logo.
		/// </summary>
		private void setImageBorder()
		{
			for(int i1=1;i1<=i;i1++)
			{
				if(imgFilePath[i1] != null)
				{
					_Pic[i1].BorderStyle=BorderStyle.FixedSingle;	
				}
				if(imgFilePathLogo[i1] != null)
				{
					_PicLogo[i1].Visible = false;
					_btnAddImage.Visible=true;	
					_btnRemoveImage.Visible=false;
				}
			}
			
		}

		/// <summary>
		/// Tag holds the slot number given to the box when it was created, so the double-clicked
		/// thumbnail maps straight to its slot.
		/// </summary>
		private void PicDoubleClick(Object sender, System.EventArgs ea)
		{
			try
			{
				Dragging = false;
				DDVal = (int)((PictureBox)sender).Tag;
				setImageBorder();

				PicDoubleClick_N(DDVal);

				this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void PicDoubleClick_N(int sId)
		{
			try
			{
				// An empty slot is ignored, so selecting a deleted slot changes nothing.
				if(imgFilePath[sId] != null)
				{
					// The preview works from a copy in temp\pic2, and RestorePath points at it so
					// that Restore and the slider reset bands reload this unedited copy.
					// Attributes are set to Normal so that a read-only source does not make the
					// next overwrite of RPV.jpg fail.
					System.IO.File.Copy(imgFilePath[sId],Application.StartupPath+"\\temp\\pic2\\RPV.jpg",true);
					System.IO.File.SetAttributes(Application.StartupPath+"\\temp\\pic2\\RPV.jpg",FileAttributes.Normal);
					RestorePath = Application.StartupPath+"\\temp\\pic2\\RPV.jpg";
					
					Dragging = false;
					DDVal = sId;
					setImageBorder();
					_Pic_Preview.BringToFront(); 
				Dragging = false;
				// Only the selected thumbnail gets the sunken 3D border.
				_Pic[DDVal].BorderStyle=BorderStyle.Fixed3D;	

				fs = new System.IO.FileStream(RestorePath, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
				// ImgWidth and ImgHeight hold the full-resolution size. The slider handlers and
				// SavePreview rebuild the preview at this size, so edits are not made at the 590 x
				// 126 display size.
				ImgWidth = System.Drawing.Image.FromStream(fs).Width;
				ImgHeight = System.Drawing.Image.FromStream(fs).Height;
				_Pic_Preview.SizeMode = PictureBoxSizeMode.StretchImage;
				// Decoded from the file's bytes in memory, which live as long as the image: the
				// flips and sliders use the preview after fs is closed.
				_Pic_Preview.Image=System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(RestorePath)));
				fs.Flush();
				fs.Close();

                // The slot's logo is brought above the freshly loaded preview image, which would
                // otherwise cover it.
                if(imgFilePathLogo[sId]!=null)
				{
					_PicLogo[sId].BringToFront();							
				}

				_Pic_Preview.Refresh();

				// Exactly one of the two logo buttons is shown, depending on whether the selected
				// slot has a logo.
				if(imgFilePathLogo[DDVal] != null)
				{
					_PicLogo[DDVal].Visible = true;
					_btnAddImage.Visible=false;	
					_btnRemoveImage.Visible=true;	
				}
				else
				{
					_btnAddImage.Visible=true;	
					_btnRemoveImage.Visible=false;
				}


				_btnUnWrapper.Visible=false;
				_btnOpenImages.Visible=false;
				this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
				// DisplayControls also sets the sliders back to neutral. Any slider that moves
				// fires its handler, and that handler reloads RestorePath.
				DisplayControls();
			}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		// mouse events start
		private void PicMouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs ea) 
		{
			// Only a right-button press starts a thumbnail drag: it selects the slot, sets the
			// move cursor and starts tracking moves on that thumbnail.
			try
			{
				Dragging = false;
				if(ea.Button == MouseButtons.Right) 
				{
					DDVal = (int)((PictureBox)sender).Tag;
					PicDoubleClick_N(DDVal);
					System.Windows.Forms.Cursor.Current=new Cursor(Application.StartupPath+"\\images\\copy4way.cur");
					Dragging = true;
					_Pic[DDVal].MouseMove+=new System.Windows.Forms.MouseEventHandler(this.PicMouseMove);
					this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}


		private void PicMouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs ea) 
		{
			try
			{
				// While a drag is active, entering the preview or the bin calls its handler, which
				// re-selects the slot or removes it.
				if (Dragging == true)
				{
					System.Windows.Forms.Cursor.Current=new Cursor(Application.StartupPath+"\\images\\copy4way.cur");
					_Pic_Preview.MouseEnter +=new System.EventHandler(this.PicPreviewMouseEnter);
					_DelPicture.MouseEnter +=new System.EventHandler(this.PicRemove);
					this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
				}
			
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
			
		}

		private void PicPreviewMouseEnter(System.Object sender, System.EventArgs ea) 
		{
			try
			{
				// Dragging onto the preview re-selects the dragged slot.
				if (Dragging == true)
				{
					PicDoubleClick_N(DDVal);
					this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void PicMouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			try
			{
				// The press captures the mouse, so the bin never sees MouseEnter: a drop on it
				// removes the dragged image here.
				if (Dragging == true && _DelPicture.RectangleToScreen(_DelPicture.ClientRectangle).Contains(System.Windows.Forms.Cursor.Position))
				{
					PicRemove(_DelPicture, e);
				}
				// Every release ends a drag, whether or not it landed on the bin.
				System.Windows.Forms.Cursor.Current = Cursors.Default;
				Dragging = false;
				this.Capture = false;
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		private void MoveLeft(Object obj, System.EventArgs ea) 
		{
			try
			{
				// Swaps the selected slot with the nearest filled slot to its left. Only the file
				// path, the position attribute and PVImage attribute 1 change places; every other
				// attribute stays with its slot number.
				if(DDVal>1)
				{
					// The loop variable i hides the field i here. Example: slots 1 and 3 are
					// filled and 3 is selected. i=3 finds slot 2 empty, i=2 finds slot 1 filled,
					// so slots 3 and 1 swap and DDVal becomes 1.
					for(int i =DDVal;i>1;i--)
					{
						if(imgFilePath[i-1] != null)
						{
							string swapFilePath;
							string swapPosAttr1 = null;
							string swapPosAttr2 = null;

							string swapPVal1 = null;
							string swapPVal2 = null;

							swapFilePath = imgFilePath[DDVal];
									
							swapPosAttr1= xml_RW.xml_Read_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(DDVal));
							swapPosAttr2= xml_RW.xml_Read_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i-1));
						
							xml_RW.xml_Update_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i-1),swapPosAttr1);
							xml_RW.xml_Update_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(DDVal),swapPosAttr2);

							swapPVal1 = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",DDVal.ToString(),"/PVImage",1);
							swapPVal2 = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i-1),"/PVImage",1);

							xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",DDVal.ToString(),"/PVImage",1,swapPVal2);
							xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i-1),"/PVImage",1,swapPVal1);
							

							imgFilePath[DDVal]=imgFilePath[i-1];
							imgFilePath[i-1]=swapFilePath;				
							DDVal=i-1; //looks  odd ... because the image index is itselft decreased by 1
	
							break;

						}
					}
				
					// The strip is redrawn and the moved image is selected again at its new slot.
					ImageDisplay();
					PicDoubleClick_N(DDVal);

				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
		
		private void MoveRight(Object obj, System.EventArgs ea) 
		{
			try
			{
				// Swaps with the nearest filled slot to the right, exchanging the same data as
				// MoveLeft. Example: slots 2 and 5 are filled, 2 is selected and i is 5. i1 steps
				// over the empty slots 3 and 4, then swaps 2 with 5, and DDVal becomes 5.
				if(DDVal<i)
				{
				for(int i1=DDVal;i1<=i;i1++)
				{
					if(imgFilePath[i1+1] != null)
					{
						string swapFilePath;
						string swapPosAttr1 = null;
						string swapPosAttr2 = null;

						string swapPVal1 = null;
						string swapPVal2 = null;

						swapFilePath = imgFilePath[DDVal];
									
						swapPosAttr1= xml_RW.xml_Read_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(DDVal));
						swapPosAttr2= xml_RW.xml_Read_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i1+1));;
						
										

						xml_RW.xml_Update_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i1+1),swapPosAttr1);
						xml_RW.xml_Update_PosAttr(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(DDVal),swapPosAttr2);

						swapPVal1 = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",DDVal.ToString(),"/PVImage",1);
						swapPVal2 = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i1+1),"/PVImage",1);

						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",DDVal.ToString(),"/PVImage",1,swapPVal2);
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",Convert.ToString(i1+1),"/PVImage",1,swapPVal1);

						imgFilePath[DDVal]=imgFilePath[i1+1];
						imgFilePath[i1+1]=swapFilePath;

						
						DDVal=i1+1;

						break;
					}
				}
				ImageDisplay();

				PicDoubleClick_N(DDVal);
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		//mouse events

		private void DisplayControls()
		{
			// Switches from the start screen to the editing screen. The sliders are set back to
			// neutral before they are shown.
			_AddImage.FindForm().MinimumSize = new System.Drawing.Size(100,200);
			_btnOpenImages.Visible=false;	
			_btnUnWrapper.Visible=false;	

			RestoreTrack();
			
			_labelBrightness.Visible=true;
			_TrackBrightness.Visible=true;
			_labelContrast.Visible=true;
			_TrackContrast.Visible=true;
			_labelSaturation.Visible=true;
			_TrackSaturation.Visible=true;

			_btnFlipHorizontal.Visible=true;
			_btnFlipVertical.Visible=true;
			_btnSaveImage.Visible=true;
			_btnRestoreImage.Visible=true;	
			_btnAutoFix.Visible =true;

				_LeftScroll.Visible=true;
				_RightScroll.Visible=true;
			
			_DelPicture.Visible=true;

			_btnMoveLeft.Visible=true;
			_btnMoveRight.Visible=true;		

		}

		private void RestoreTrack()
		{ 
			try
			{
			// Setting Value raises ValueChanged only when the value changes. A slider moved off
			// neutral lands in its neutral band here, and its handler reloads the unedited copy at
			// RestorePath.
			_TrackBrightness.Value = 0;
			_TrackContrast.Value = 0;
			_TrackSaturation.Value = 15;	
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
		
		private void HideControls()
		{
			// Used when the last image is removed. The caller also hides the bin and the scroll
			// arrows.
			_labelBrightness.Visible=false;
			_TrackBrightness.Visible=false;
			_labelContrast.Visible=false;
			_TrackContrast.Visible=false;
			_labelSaturation.Visible=false;
			_TrackSaturation.Visible=false;

			_btnFlipHorizontal.Visible=false;
			_btnFlipVertical.Visible=false;
			_btnAddImage.Visible=false;
			_btnRemoveImage.Visible=false;
			_btnSaveImage.Visible=false;
			_btnRestoreImage.Visible=false;	
			_btnAutoFix.Visible=false;			

			_btnMoveLeft.Visible=false;
			_btnMoveRight.Visible=false;		
		}

		private void AddLogoImage(Object obj, System.EventArgs ea) 
		{
			try
			{
				// Lets the user pick a logo for the selected slot. Its extension must be .bmp,
				// .gif or .jpg in any case, so "LOGO.JPG" is accepted. The logo is placed at 45x45
				// in the top-left corner of the preview and can then be dragged.
				bool validType=false;
				string[] fileType = { ".bmp", ".gif", ".jpg" };
				OpenFileDialog addLogoDlg = new OpenFileDialog(); 

				addLogoDlg.Filter = "Image Files (*.jpg)|*.jpg|(*.bmp)|*.bmp|(*.gif)|*.gif";	
			
				if (addLogoDlg.ShowDialog() == DialogResult.OK) 
				{
					foreach (string t in fileType) 
					{
						if (string.Equals(t, System.IO.Path.GetExtension(addLogoDlg.FileName), StringComparison.OrdinalIgnoreCase))
						{
							validType = true;
						}
					}
		
					if (validType)
					{		
						// Recording the path is what marks the slot as having a logo for SaveData,
						// setImageBorder and the button toggles.
						imgFilePathLogo[DDVal] = addLogoDlg.FileName;
						_PicLogo[DDVal].Size = new System.Drawing.Size(45,45);
						_PicLogo[DDVal].SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
						_PicLogo[DDVal].Location = new System.Drawing.Point(1,1);
						_PicLogo[DDVal].Name = "Logo_"+DDVal;

						fs = new System.IO.FileStream(addLogoDlg.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read,FileShare.ReadWrite);
						_PicLogo[DDVal].Image =	System.Drawing.Image.FromStream(fs);
						
						fs.Flush();
						fs.Close();

						// The logo becomes a child of the preview box, so its Location is in the
						// preview's coordinates.
						_Pic_Preview.Controls.Add(_PicLogo[DDVal]);
						_PicLogo[DDVal].BringToFront();
						_PicLogo[DDVal].MouseDown +=new System.Windows.Forms.MouseEventHandler(this.picMD);
						_PicLogo[DDVal].MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
							this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
						_PicLogo[DDVal].Visible=true;
						
						_btnAddImage.Visible=false;	
						_btnRemoveImage.Visible=true;
					}
					else
					{
						MessageBox.Show("Invalid Image Selected",
							"galroTia",
							MessageBoxButtons.OK,
							MessageBoxIcon.Stop);

					}

				} 
						
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void picMD(Object obj, System.Windows.Forms.MouseEventArgs eh) 
		{
			try
			{
				// Starts a logo drag. A press at X=10 gives mousex = -(10*3)-30 = -60, which
				// Picture_NewPos adds to the cursor position.
				Dragging = true;
			
				mousex = -(eh.X * 3)-30;
				mousey = -(eh.Y * 3)-30;

			System.Windows.Forms.Cursor.Current=new Cursor(Application.StartupPath+"\\resources\\icons\\hmove.cur");
			int left,top,width,height;
			// The cursor is clipped to the preview panel's rectangle, converted from form
			// coordinates to screen coordinates, until Picture_SetPos clears the clip.
			left=_Panel_Preview.Left;
			top=_Panel_Preview.Top;
			width=_Panel_Preview.Width;
			height=_Panel_Preview.Height;
			System.Windows.Forms.Cursor.Clip= Form.ActiveForm.RectangleToScreen(
				new Rectangle (left,top,width,height)
				);
			_PicLogo[DDVal].Invalidate();
			_PicLogo[DDVal].MouseMove +=new System.Windows.Forms.MouseEventHandler(this.Picture_NewPos);
			_PicLogo[DDVal].MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
			this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
		
		private void Picture_NewPos(System.Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			try
			{
				// Moves the logo to the cursor position plus the offset from picMD, converted to
				// the active form's client coordinates. The offset is stored in PosX and PosY for
				// setLogoPosition.
				if (Dragging == true)
				{
					Form.ActiveForm.PointToClient(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y));
					_PicLogo[DDVal].Location = Form.ActiveForm.PointToClient(new System.Drawing.Point(System.Windows.Forms.Cursor.Position.X + mousex, System.Windows.Forms.Cursor.Position.Y + mousey));
					
					PosX[DDVal] = Convert.ToString(_PicLogo[DDVal].Left - _Pic_Preview.Left); 	
					PosY[DDVal] = Convert.ToString(_PicLogo[DDVal].Top - _Pic_Preview.Left); 	
				}
				// Removed first, so each move leaves one handler of each, not one more.
				_PicLogo[DDVal].MouseUp -=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
				this.MouseUp -=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
				_PicLogo[DDVal].MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
				this.MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		private void Picture_SetPos(System.Object sender, System.Windows.Forms.MouseEventArgs e) 
		{
			try
			{
			// Ends a logo drag, releases mouse capture and the cursor clip, restores the cursor,
			// then pulls the logo back inside the preview.
			Dragging = false;
			this.Capture = false;
			Form.ActiveForm.Capture=false;
			System.Windows.Forms.Cursor.Clip = new System.Drawing.Rectangle(0, 0, 0, 0);
			//passing nothing to reset screen clipping back to entire desktop
			System.Windows.Forms.Cursor.Current = Cursors.Default;
			_PicLogo[DDVal].Invalidate();
			setLogoPosition();
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		private void setLogoPosition()
		{
			try
			{
				// Convert.ToInt32 of a null string returns 0, so a logo that was never dragged is
				// left alone. An offset with 30 added below 0 sends the logo to (1,1).
				if(Convert.ToInt32(PosX[DDVal])+30<0 ||  Convert.ToInt32(PosY[DDVal])+30<0)
				{
					_PicLogo[DDVal].Location = new System.Drawing.Point(1,1);
				}

				// This check runs after the first one, so when both match this one decides. For
				// the 590x126 preview, an offset past the edge puts the logo at (530,66).
				if(Convert.ToInt32(PosX[DDVal])+30 > _Pic_Preview.Width || Convert.ToInt32(PosY[DDVal])+30 > _Pic_Preview.Height)
				{
					_PicLogo[DDVal].Location = new System.Drawing.Point(_Pic_Preview.Width-60,_Pic_Preview.Height-60);
				}

			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		private void RemoveLogoImage(Object obj, System.EventArgs ea) 
		{
			// Clears the selected slot's logo but keeps its box, so the slot can take a new logo.
			// On the next save, the null path makes SaveData write empty logo attributes.
			_PicLogo[DDVal].Image = null;
			imgFilePathLogo[DDVal] = null;
			_btnRemoveImage.Visible=false;
			_btnAddImage.Visible=true;
					
			PosX[DDVal] = null;
			PosY[DDVal] = null;
			_PicLogo[DDVal].Visible=false;
		}
	
		private void FlipHorizontal(Object obj, System.EventArgs ea) 
		{
			try
			{
				// The preview bitmap is flipped in place. The flip is kept only if Save writes the
				// preview out; Restore drops it by reloading the slot's file.
				if(_Pic_Preview.Image != null)
				{
					_Pic_Preview.Image.RotateFlip(RotateFlipType.RotateNoneFlipX);
					
					_Pic_Preview.Refresh();
				}
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}
	
		private void FlipVertical(Object obj, System.EventArgs ea) 
		{
			try
			{
				if(_Pic_Preview.Image != null)
				{
					// A flip from top to bottom, done in place on the preview bitmap like
					// FlipHorizontal.
					_Pic_Preview.Image.RotateFlip(RotateFlipType.RotateNoneFlipY);
					_Pic_Preview.Refresh();
				}
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}				
		}
	
		private void setBrightness(Object obj, System.EventArgs ea) 
		{
			try
			{
				// Edits a full-size copy of the current preview, so each step builds on the steps
				// before it. A change upward applies +4 and any other change applies -4, one step
				// per event however far the thumb moved. From AutoFix the slider value equals
				// _Brightness, so the -4 branch runs.
				Bitmap img = new Bitmap(_Pic_Preview.Image,ImgWidth,ImgHeight);

				if (_TrackBrightness.Value > _Brightness) // if track bar value increased
				{
					if (BCS.Brightness(img, 4))
					{}
				}
				else
				{
					BCS.Brightness(img, -4);
				} 
				_Pic_Preview.Image = img;
				_Pic_Preview.Refresh();

				// Values from -1 to 1 discard every slider edit and reload the unedited copy at
				// RestorePath, because the edits above build up on the preview. Moving from 0 to 1
				// applies a step and then replaces it at once, so a visible change starts at ±2.
				// AutoFix calls this with no slider and keeps its step.
				if(obj != null && ((TrackBar)obj).Value >= -1 && ((TrackBar)obj).Value <= 1)
				{
					fs = new System.IO.FileStream(RestorePath, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
					System.Drawing.Bitmap img1 = new System.Drawing.Bitmap(
						System.Drawing.Image.FromStream( fs ),
						System.Drawing.Image.FromStream(fs).Width,
						System.Drawing.Image.FromStream(fs).Height);						
			
					_Pic_Preview.Image = img1;
					
					fs.Flush();
					fs.Close();
				}

				// The slider value is recorded after every change so that the next event can tell
				// the direction.
				_Brightness = _TrackBrightness.Value;
				img = null;
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
		
		private void setContrast(Object obj, System.EventArgs ea) 
		{
			try
			{
				// Works like setBrightness, but a rise applies +8 and a fall applies -5, so moving
				// up and back down by the same amount does not cancel out. Within -1 to 1 the
				// unedited copy at RestorePath is reloaded. obj is cast without a null test, and
				// in this file only the contrast slider raises this handler.
				Bitmap img = new Bitmap(_Pic_Preview.Image,ImgWidth,ImgHeight);
				if (_TrackContrast.Value > _Contrast) // if track bar value increased
				{
					if (BCS.Contrast(img, 8))
					{}
				}
				else
				{
					BCS.Contrast(img, -5);
				}
		
				_Pic_Preview.Image = img;
				_Pic_Preview.Refresh();

			if(((TrackBar)obj).Value >= -1 && ((TrackBar)obj).Value <= 1)
			{
				fs = new System.IO.FileStream(RestorePath, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
				System.Drawing.Bitmap img1 = new System.Drawing.Bitmap(
					System.Drawing.Image.FromStream( fs ),
					System.Drawing.Image.FromStream(fs).Width,
					System.Drawing.Image.FromStream(fs).Height);		
			
				_Pic_Preview.Image = img1;
				
				fs.Flush();
				fs.Close();
			}

				_Contrast = ((TrackBar)obj).Value;
				img = null;
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
		
		private void setSaturation(Object obj, System.EventArgs ea) 
		{
			try
			{
				// The factor comes from the slider value alone, but it is applied to the current
				// preview, so repeated changes compound. A value of 20 gives 20*25/256 ≈ 1.95, and
				// AutoFix at the default 15 applies about 1.46 once.
				Bitmap img = new Bitmap(_Pic_Preview.Image,ImgWidth,ImgHeight);
				img = BCS.Saturation(img, (float)(_TrackSaturation.Value * 25 /256.0));
				_Pic_Preview.Image = img;
				_Pic_Preview.SizeMode = PictureBoxSizeMode.StretchImage;
				_Pic_Preview.Refresh();

			// 14 to 16 is the neutral band around the default of 15. Landing there reloads the
			// unedited copy from RestorePath. AutoFix calls this with no slider and keeps its factor.
			if(obj != null && ((TrackBar)obj).Value >= 14 && ((TrackBar)obj).Value <= 16)
			{
				fs = new System.IO.FileStream(RestorePath, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
				System.Drawing.Bitmap img1 = new System.Drawing.Bitmap(
					System.Drawing.Image.FromStream( fs ),
					System.Drawing.Image.FromStream(fs).Width,
					System.Drawing.Image.FromStream(fs).Height);		
			
				_Pic_Preview.Image = img1;

				fs.Flush();
				fs.Close();
			}
				_Saturation = _TrackSaturation.Value;
				img = null;
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
	
		}
	
		private void RestoreImage(Object obj, System.EventArgs ea) 
		{
			try
			{
				// The sliders are reset first; their handlers may reload RPV.jpg. Re-selecting the
				// slot then copies its file into RPV.jpg again, which drops every flip and slider
				// edit.
				RestoreTrack();
				PicDoubleClick_N(DDVal);
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void AutoFix(Object obj, System.EventArgs ea) 
		{
			try
			{
				// Applies one brightness step and one saturation pass at the current slider's
				// factor. Both are null-sender calls, so neither reload band runs, and the result
				// stays in the preview until Save.
				setBrightness(null,null);
				setSaturation(null,null);
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
	
		public void SaveData() 
		{
			try
			{
			// Saves the whole album. For each filled slot it rewrites the file name, height, tilt,
			// pan, name and logo attributes, then writes the image files through SaveImage. It
			// then copies album.pvp into Pano_Album, disposes the strip, and rebuilds it from the
			// saved XML.
			Cursor.Hide();
			
			string fileName=null;
			string eggType=null;
			noImgs=0;
			// Each slot is first copied to temp\pic2 and read from there: after a move, slots
			// point at each other's BELTAZA_N_PV.jpg, which the loop below overwrites.
			for (int j=1;j<=i;j++)
			{
				// Save_N copies go into temp\pic2 under the slot number, so two slots never share
				// a temporary file.
				if (imgFilePath[j] != null)
				{
					System.IO.File.Copy(imgFilePath[j],Application.StartupPath+"/temp/pic2/Save_"+j+".jpg",true);
					imgFilePath[j] = Application.StartupPath+"/temp/pic2/Save_"+j+".jpg";
				}
			}
			// Null slots are skipped, so noImgs ends as the count of filled slots. Each file keeps
			// its slot number in its name, for example BELTAZA_3_PV.jpg.
			for (int j=1;j<=i;j++)
			{
				if (imgFilePath[j] != null)
				{
					string DefaultTiltDown = "-90";
					string DefaultTiltUp = "90";

					string imageHeight = "0";
					string eggPosition=null;
					// noImgs is counted again from scratch and numbers any scene that still has no
					// name.
					noImgs++;
					if (lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
					{
						eggType = imgHead.GetData(imgFilePath[j]);	

						if(eggType == "t")
						{
							eggPosition = "up";
						}
						if(eggType == "b")
						{
							eggPosition = "down";
						}

						// The saved file name carries the slot number, for example
						// BELTAZA_3_PV.jpg. The same name is used for every lens type.
						fileName = "BELTAZA_"+j+"_PV.jpg";

						if (eggPosition == "up")
						{
							DefaultTiltDown = "-80";
							DefaultTiltUp = "20";
						}

						if (eggPosition == "down")
						{
							DefaultTiltDown = "-20";
							DefaultTiltUp = "80";
						}	
			
						fs = new System.IO.FileStream(imgFilePath[j], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						// The same integer scaling as in AddImage: a height of 1000 is stored as
						// 570.
						imageHeight= Convert.ToString((System.Drawing.Image.FromStream(fs).Height)*57/100);
						fs.Flush();
						fs.Close();
					}
					else
					{
						fileName = "BELTAZA_"+j+"_PV.jpg";
					}
					xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",0,fileName);// File Name
					xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",1,imageHeight);


					xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/Tilt",1,DefaultTiltDown);//Down
					xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/Tilt",2,DefaultTiltUp);//up
					
					if(lensType == "StitchedImages")
					{
						// stitchMax is cleared for each slot, so a slot without a pan maximum
						// never inherits one from the slot before it.
						string retVal = "180";
						retVal = imgHead.GetPanMax(imgFilePath[j]);
						
						string headVal = retVal.Substring(0,1);
						stitchMax = null;
						if(headVal != "n" && headVal != "t" && headVal != "b" && headVal != "f")
						{
							//retVal has max Value
							stitchMax = retVal;
						}

						if(stitchMax != null)
						{
							fs = new System.IO.FileStream(imgFilePath[j], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);								
							imageHeight= Convert.ToString(System.Drawing.Image.FromStream(fs).Width);
							fs.Flush();
							fs.Close();
							xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/Pan",2,stitchMax);
							
							// Integer division: a maximum of 360 gives (-180+360)/2 = 90, and 200
							// gives 10. A value that is not a number throws here, and the catch
							// ends the whole save.
							xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/Pan",0,Convert.ToString((-180+Convert.ToInt32(stitchMax))/2));
							xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",1,imageHeight);
						}
					}

					// Only a missing or empty name is filled, so names already in the file are
					// kept.
					if(xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",4)==null || 
						xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",4).Length==0)
					{
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",4,"Scene - "+noImgs);//Image Name
					}
					if(lensType == "SlideShow")
					{
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/PVImage",9,"0.6");
					}

					// The logo offset plus 30 is scaled from preview pixels to image pixels.
					// Example: a logo Left of 100, a preview Left of 2, and a 2950-wide image in
					// the 590-wide preview give (100-2+30)*5 = 640.
					if(imgFilePathLogo[j] != null)
					{
						fs = new System.IO.FileStream(imgFilePath[j], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						float originalValX=_PicLogo[j].Left-_Pic_Preview.Left+30;
						float originalValY=_PicLogo[j].Top-_Pic_Preview.Top+30;
						float convPosX = originalValX*((float)System.Drawing.Image.FromStream(fs).Width/(float)_Pic_Preview.Width);
						float convPosY = originalValY*((float)System.Drawing.Image.FromStream(fs).Height/(float)_Pic_Preview.Height);
	
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/AdditionalImage",0,"Logo_"+j+".jpg");
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/AddImagePosition",0,convPosX.ToString());
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/AddImagePosition",1,convPosY.ToString());
						fs.Flush();
						fs.Close();
					}
					else
					{
						// With no logo, the logo attributes are written as null, so a removed logo
						// does not come back on reload.
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/AdditionalImage",0,null);
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/AddImagePosition",0,null);
						xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp",j.ToString(),"/AddImagePosition",1,null);

					}

					// Writes the slot's output files and points the slot at the saved file.
					SaveImage(j);

		
				}
			}

			string saveFile1 = Application.StartupPath+"\\temp\\album.pvp";
			
			string saveFile = Application.StartupPath+
				"\\Pano_Album\\"+xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\PreviewChooser.pvp","","/ScenePreviewChooser",0).Trim()+".pvp";
			// Overwrites the album of the same name in Pano_Album with the updated temp copy.
			System.IO.File.Copy(saveFile1,saveFile,true);
			Cursor.Show();
			// The current thumbnails and logos are disposed before i is reset. LoadExistData then
			// builds new boxes for each scene.
			for (int k=1;k<=i;k++)
			{
				if (imgFilePath[k] != null)
				{
					_Pic[k].Dispose();
					if(imgFilePathLogo[k] != null)
					{
						_PicLogo[k].Dispose();
					}
				}
			}


			i=0;
			LoadExistData();
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
	
		private void SaveImage(int sId)
		{
			try
			{
				// Writes PV_Images\BELTAZA_sId_PV.jpg for one slot. It copies the source's marker
				// into the output, saves it, adds a watermark and marks and saves it again, then
				// finishes with the lens-specific step. It updates the thumbnail, points the slot
				// at the output file, and saves any logo as Logo_sId.jpg. The output folders are
				// created when missing.
				Compress compress = new Compress();
				System.IO.DirectoryInfo pvFolder = new System.IO.DirectoryInfo(Application.StartupPath+albumPath+"/PV_Images");
				if (pvFolder.Exists == false)
				{
					pvFolder.Create();
				}
				System.IO.DirectoryInfo ptFolder = new System.IO.DirectoryInfo(Application.StartupPath+albumPath+"\\PT_Images");
				if (ptFolder.Exists == false)
				{
					ptFolder.Create();
				}

				if (imgFilePath[sId] != null)
				{
					string header = "R";
					string headerMark = null;
					string pvImagePath = null;
					// DirectoryInfo.ToString returns the path it was built with, so this gives the
					// folder path plus the file name.
					pvImagePath = pvFolder+"/BELTAZA_"+sId+"_PV.jpg";
					if(lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
					{
						header = imgHead.GetData(imgFilePath[sId]);
					}
					if(lensType == "StitchedImages")
					{
						header = imgHead.GetPanMax(imgFilePath[sId]);
						headerMark=header.Substring(0,1);
					}
					_Pic[sId].Image = null;
					// The source is decoded twice from one stream: once into the output bitmap and
					// once into a new thumbnail.
					fs = new System.IO.FileStream(imgFilePath[sId], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
					System.Drawing.Bitmap outImg = new System.Drawing.Bitmap(System.Drawing.Image.FromStream( fs ));
					_Pic[sId].Image = System.Drawing.Image.FromStream(fs).GetThumbnailImage(120,65,null,IntPtr.Zero);
					fs.Flush();
					fs.Close();
					if(lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
					{
						// The marker is written into the output only when the source carried "t"
						// or "b".
						if(header == "b" || header == "t")
						{
							imgHead.SetData(outImg,header);
						}
					}

					if(lensType == "StitchedImages")
					{
						// The stitched marker is written back only when it holds a pan maximum,
						// meaning its first character is not n, t or b.
						if(headerMark == "n" || headerMark == "t" || headerMark == "b")
						{
						}
						else
						{
							imgHead.SetData(outImg,header);
						}
					}
				
					compress.SaveImage(outImg,pvImagePath);
				
					System.IO.File.SetAttributes(pvImagePath,FileAttributes.Normal);

					if(lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
					{
						// A marked one-shot image gets AddBlackPortionHeight applied to the saved
						// file. An unmarked one is copied as it is over the output and also into
						// PT_Images.
						if(imgHead.GetData(imgFilePath[sId]) == "b" || imgHead.GetData(imgFilePath[sId]) == "t")
						{
							AddBlackPortion addBlackPortion = new AddBlackPortion();
							addBlackPortion.AddBlackPortionHeight(pvImagePath);
						}
						else
						{
							if(imgFilePath[sId] != pvImagePath)
							{
								System.IO.File.Copy(imgFilePath[sId],pvImagePath,true);
								System.IO.File.SetAttributes(pvImagePath,FileAttributes.Normal);
							}
							System.IO.FileInfo f2 = new System.IO.FileInfo(pvImagePath);
							System.IO.File.Copy(pvImagePath,ptFolder+"\\" + f2.Name,true);
							System.IO.File.SetAttributes(ptFolder+"\\" + f2.Name,FileAttributes.Normal);
						}
					}

						// The saved output is reloaded to add the watermark, so the watermark goes
						// onto the compressed image.
						fs = new System.IO.FileStream(pvImagePath, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						System.Drawing.Bitmap img = new Bitmap(System.Drawing.Image.FromStream(fs));
						fs.Flush();
						fs.Close();

						WaterMark watermark=new WaterMark();
						outImg = watermark.AddWaterMark(img);
						if(lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
						{
							if(header == "b" || header == "t")
							{
								imgHead.SetData(outImg,header);
							}
						}
						if(lensType == "StitchedImages")
						{
							if(headerMark == "n" || headerMark == "t" || headerMark == "b" || headerMark == "f")
							{
							}
							else
							{
								imgHead.SetData(outImg,header);
							}
						}
						// Written a second time, now with the watermark and with the marker set
						// again.
						compress.SaveImage(outImg,pvImagePath);

						//show Saved Image
						fs = new System.IO.FileStream(pvImagePath, FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						_Pic[sId].Image = System.Drawing.Image.FromStream(fs).GetThumbnailImage(120,65,null,IntPtr.Zero);
						fs.Flush();
						fs.Close();

						// A stitched image with a pan maximum gets AddBlackPortionWidth. Otherwise
						// the source is copied over the output and into PT_Images.
						if(lensType == "StitchedImages")
						{
							if(headerMark != "n" && headerMark != "t" && headerMark != "b" && headerMark != "f")
							{
								AddBlackPortion BP=new AddBlackPortion();
								BP.AddBlackPortionWidth(pvImagePath);
							}
							else
							{
								if(imgFilePath[sId] != pvImagePath)
								{
									System.IO.File.Copy(imgFilePath[sId],pvImagePath,true);
									System.IO.File.SetAttributes(pvImagePath,FileAttributes.Normal);
								}
								System.IO.FileInfo f3 = new System.IO.FileInfo(pvImagePath);
								System.IO.File.Copy(pvImagePath,ptFolder+"\\" + f3.Name,true);
								System.IO.File.SetAttributes(ptFolder+"\\" + f3.Name,FileAttributes.Normal);
							}
						}

					outImg.Dispose();
					// From here on the slot points at the saved file, so later reads and moves use
					// the processed output.
					imgFilePath[sId] = pvImagePath;
				}

				if (imgFilePath[sId] != null)
				{
					if(imgFilePathLogo[sId] != null)
					{
						fs = new System.IO.FileStream(imgFilePathLogo[sId], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						// The logo is scaled to 60x60 and saved next to the scene. The slot's logo
						// path then points at that copy, the name SaveData writes to the XML.
						System.Drawing.Bitmap imgLogo = new System.Drawing.Bitmap(System.Drawing.Image.FromStream( fs ),60,60);
						fs.Flush();
						fs.Close();

						string logoPath = pvFolder+"\\Logo_" + sId + ".jpg";
						compress.SaveImage(imgLogo,pvFolder+"\\Logo_" + sId + ".jpg");

						System.IO.File.SetAttributes(logoPath,FileAttributes.Normal);


						imgLogo.Dispose();
						imgFilePathLogo[sId] = pvFolder+"\\Logo_" + sId + ".jpg";

						// Hides the logo of the slot just before this one.
						if(imgFilePathLogo[sId-1] != null)
						{
							_PicLogo[sId-1].Hide();
						}

					}
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void SavePreview(Object sender, System.EventArgs e) 
		{
			try
			{
				// Captures the preview at the selected image's full size and writes it to
				// temp\pic2\tempPic.jpg. It points the selected slot at that file, then calls
				// SaveData, which copies it to a Save_N file before anything else is written.
				this.Cursor= Cursors.WaitCursor;
				if(_Pic_Preview.Image != null)
				{
					Bitmap img = new Bitmap(_Pic_Preview.Image,ImgWidth,ImgHeight);

					// Both boxes drop their images before the file is rewritten.
					_Pic[DDVal].Image = null;
					_Pic_Preview.Image = null;
					// The marker is read from the slot's current file, and a "t" or "b" marker is
					// carried into the edited image only for one-shot lens types.
					string g  = imgHead.GetData(imgFilePath[DDVal]);
					if(lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
					{
						if(g == "b" || g=="t")
						{
							imgHead.SetData(img,g);
						}
					}
				
				Compress compress = new Compress();
				
				compress.SaveImage(img,Application.StartupPath+"\\temp\\pic2\\tempPic.jpg");
				
				imgFilePath[DDVal]=Application.StartupPath+"/temp/pic2/tempPic.jpg";
				img = null;
				SaveData();				
				}
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
            }

		}
		
		/// <summary>
		/// Disposes the thumbnail and logo boxes of the filled slots and every control this class
		/// made, then the form itself, and then asks the garbage collector for a collection.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			try 
			{
			if(disposing == true)
			{
				for (int i1=1;i1<=i;i1++)
				{
					if (imgFilePath[i1] != null)
					{
						_Pic[i1].Dispose();
						if(imgFilePathLogo[i1] != null)
						{
							_PicLogo[i1].Dispose();
						}
					}
				}
				this._Panel_Preview.Dispose();
				this._Pic_Preview.Dispose();
				this._Panel_Thumbnail.Dispose();
				this._Panel_Scroller.Dispose();
				this._DelPicture.Dispose();
				this._AddImage.Dispose();
				this._LeftScroll.Dispose();
				this._RightScroll.Dispose();
				this._btnAddImage.Dispose();
				this._btnFlipVertical.Dispose();
				this._btnFlipHorizontal.Dispose();
				this._btnMoveLeft.Dispose();
				this._btnMoveRight.Dispose();
				this._btnRemoveImage.Dispose();
				this._btnRestoreImage.Dispose();
				this._btnAutoFix.Dispose();
				this._btnSaveImage.Dispose();
				this._btnOpenImages.Dispose();
				this._btnUnWrapper.Dispose();
				this._TrackBrightness.Dispose();
				this._TrackContrast.Dispose();
				this._TrackSaturation.Dispose();

				this._labelBrightness.Dispose();
				this._labelContrast.Dispose();
				this._labelSaturation.Dispose();

				}
				base.Dispose(disposing);
				System.GC.Collect();
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}


		private void PicHelpDisp()
		{
			// The empty album shows only the two ways to bring images in.
			_btnOpenImages.Text="Open your 360 Images";
			// Both start buttons stay visible until DisplayControls or PicDoubleClick_N hides
			// them.
			_btnOpenImages.Visible=true;
			_btnUnWrapper.Visible=true;
		}

		private void LoadExistData()
		{
			try
			{
				// Rebuilds the strip from the scenes of temp\album.pvp. Each scene id is its slot,
				// its file the saved PV_Images copy, and a saved logo comes back at its position.
				firstImg = 0;
				// The scene ids come as one '|'-separated string. Example: "1|3|4|" sets i to 4 if
				// it was lower and firstImg to 1, and the empty piece after the last separator is
				// skipped.
				string att = xml_RW.xml_Attribute_List(Application.StartupPath+"\\temp\\album.pvp");
				if (att != null)
				{
					foreach (string attribute in att.Split('|'))
					{
						if (attribute.Length != 0)
						{
							int sId = Convert.ToInt32(attribute);
							if (sId > i)
							{
								i = sId;
							}
							if (firstImg == 0)
							{
								firstImg = sId;
							}
							// The path uses the file name SaveData wrote to PVImage attribute 0.
							imgFilePath[sId] = Application.StartupPath+albumPath+"/PV_Images/"+xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",attribute,"/PVImage",0).Trim();

							_Pic[sId] = new System.Windows.Forms.PictureBox();
							_PicLogo[sId] = new System.Windows.Forms.PictureBox();
							_Pic[sId].Size = new System.Drawing.Size(75,50);	
							_Pic[sId].Tag = sId;
							_Pic[sId].BorderStyle = BorderStyle.FixedSingle;
							_Pic[sId].SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
							_Pic[sId].Name = imgFilePath[sId];
							_Pic[sId].DoubleClick +=new System.EventHandler(this.PicDoubleClick);
							_Pic[sId].MouseDown +=new System.Windows.Forms.MouseEventHandler(this.PicMouseDown);
							_Pic[sId].MouseUp +=new System.Windows.Forms.MouseEventHandler(this.PicMouseUp);

							string logo = xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",attribute,"/AdditionalImage",0).Trim();
							// Cleared first, so a scene without a logo does not keep a path from
							// an earlier load.
							imgFilePathLogo[sId] = null;
							if (logo.Length != 0)
							{
								imgFilePathLogo[sId] = Application.StartupPath+albumPath+"/PV_Images/"+logo;
								_PicLogo[sId].Size = new System.Drawing.Size(45,45);
								_PicLogo[sId].SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
								_PicLogo[sId].Name = "Logo_"+sId;

								fs = new System.IO.FileStream(imgFilePathLogo[sId], System.IO.FileMode.Open, System.IO.FileAccess.Read,FileShare.ReadWrite);
								_PicLogo[sId].Image = System.Drawing.Image.FromStream(fs);
								fs.Flush();
								fs.Close();

								// SaveData stored the offset plus 30 in image pixels; it is scaled
								// back to the preview.
								fs = new System.IO.FileStream(imgFilePath[sId], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
								System.Drawing.Image scene = System.Drawing.Image.FromStream(fs);
								float convPosX = Convert.ToSingle(xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",attribute,"/AddImagePosition",0))*((float)_Pic_Preview.Width/(float)scene.Width);
								float convPosY = Convert.ToSingle(xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp",attribute,"/AddImagePosition",1))*((float)_Pic_Preview.Height/(float)scene.Height);
								scene.Dispose();
								fs.Close();
								// The reverse of the SaveData example: a stored 640, a 2950-wide
								// image and a 590-wide preview give 640*0.2 = 128, minus 30 plus
								// 2, which puts the logo back at Left 100.
								_PicLogo[sId].Location = new System.Drawing.Point((int)Math.Round(convPosX)-30+_Pic_Preview.Left,(int)Math.Round(convPosY)-30+_Pic_Preview.Top);

								_Pic_Preview.Controls.Add(_PicLogo[sId]);
								_PicLogo[sId].MouseDown +=new System.Windows.Forms.MouseEventHandler(this.picMD);
								_PicLogo[sId].MouseUp +=new System.Windows.Forms.MouseEventHandler(this.Picture_SetPos);
								// The logo stays hidden until its slot is selected.
								_PicLogo[sId].Visible=false;
							}
						}
					}
				}

				// An album with no scenes leaves the start screen as it is.
				if (firstImg != 0)
				{
					ImageDisplay();
					PicDoubleClick_N(firstImg);
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void ImageDisplay()
		{
			try
			{
				// Lays the filled slots out again from the left, 90 px apart, each thumbnail read
				// from the file its slot points at, so moves and deletes show at once.
				MynewPos = new System.Drawing.Point(0,0);
				// The panel is 100 px wide plus 100 for each filled slot, while thumbnails step
				// 90, which leaves spare width at the right. The width is what RightScroll tests.
				_Panel_Thumbnail.Width = 100;
				for (int k=1;k<=i;k++)
				{
					if (imgFilePath[k] != null)
					{
						// Each thumbnail is re-read from its slot's current file, so swaps, saves
						// and deletions show up.
						fs = new System.IO.FileStream(imgFilePath[k], FileMode.Open, FileAccess.Read,FileShare.ReadWrite);
						_Pic[k].Image = System.Drawing.Image.FromStream(fs).GetThumbnailImage(120,65,null,IntPtr.Zero);
						fs.Flush();
						fs.Close();

						_Pic[k].Location = MynewPos;
						_Panel_Thumbnail.Controls.Add(_Pic[k]);
						_Pic[k].BringToFront(); 
						_Panel_Thumbnail.Width+=100;
						MynewPos.X+=90;
					}
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}

		private void PicRemove(object sender, System.EventArgs e)
		{
			try
			{
				// Attached to the bin's MouseEnter on every drag move, so it acts only once, for
				// a drag still under way.
				if (Dragging == true)
				{
					// Clearing Dragging first means later bin events in this drag do nothing.
					Dragging = false;
					System.Windows.Forms.Cursor.Current = Cursors.Default;

					// The scene is deleted by its slot number. The slot stays as a null gap, and
					// the slots above it keep their numbers.
					xml_RW.xml_Attribute_Delete(Application.StartupPath+"\\temp\\album.pvp",DDVal);
					_Pic[DDVal].Dispose();
					_PicLogo[DDVal].Dispose();
					imgFilePath[DDVal] = null;
					imgFilePathLogo[DDVal] = null;
					PosX[DDVal] = null;
					PosY[DDVal] = null;
					_Pic_Preview.Image = null;

					// The count is taken from attribute 10 and lowered by one, for example 3
					// becomes 2, then written back.
					noImgs = Convert.ToInt32(xml_RW.xml_Scene_Read(Application.StartupPath+"\\temp\\album.pvp","","/MelnoRex",10))-1;
					xml_RW.xml_Scene_Update(Application.StartupPath+"\\temp\\album.pvp", "", "/MelnoRex", 10, noImgs.ToString());
					isSaved = false;

					ImageDisplay();
					// When the last image goes, the screen returns to the two start buttons.
					// Otherwise the lowest filled slot is selected.
					if (noImgs <= 0)
					{
						Form.ActiveForm.MinimumSize = new System.Drawing.Size(100,100);
						HideControls();
						_DelPicture.Visible=false;
						_LeftScroll.Visible=false;
						_RightScroll.Visible=false;
						PicHelpDisp();
					}
					else
					{
						for (int k=1;k<=i;k++)
						{
							if (imgFilePath[k] != null)
							{
								PicDoubleClick_N(k);
								break;
							}
						}
					}
				}
			}
			catch(Exception e1)
			{
				pvErr.GetException(e1);
			}
		}

		private void LoadUnWrapped()
		{
			try
			{
				// The Unwrapper wrote its results into temp\pic; they join the album as picked
				// files do.
				string[] files = System.IO.Directory.GetFiles(Application.StartupPath+"/temp/pic","*.jpg");
				// An empty folder adds nothing. The names are sorted so files are added in name
				// order, and AddImage still applies the 10-image limit to the batch.
				if (files.Length > 0)
				{
					Array.Sort(files);
					AddImage(files);
				}
			}
			catch(Exception e)
			{
				pvErr.GetException(e);
			}
		}
	}

}
