/*
 * Edits up to five hotspots on each scene of a panorama album, keeping their state in
 * temp\album.pvp through xml_Update. HotSpot_Load builds every control, places them on the active
 * form when it is named frmNav, makes one thumbnail per scene id and shows the first scene through
 * PicBox_Click. Choosing another scene, by a click or by dragging a thumbnail onto the preview,
 * first saves the scene being left through the writer methods, then clears the slot arrays and
 * reads the new scene's hotspots. ImgRef/ImgId name the scene and HsRef/HsId the hotspot slot, and
 * all handlers share them. Positions are kept in image pixels and scaled to the preview by
 * ImgRatioX and ImgRatioY.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using _BELTAZA_Error;
using XMLRW;

namespace PV_HotSpot
{
	/// <summary>
	/// Summary description for HotSpot.
	/// </summary>
	/// 
	public class HotSpot : Form
	{

        #region "Variables"
    
		/// <summary>
		/// Thumbnails indexed directly by scene id, not by position in the strip. HotSpot_Load
		/// sizes the array to 100, so any scene id in the attribute list must be below 100.
		/// </summary>
		private PictureBox[] PicBox;
		private Point myPos;
		/// <summary>
		/// Shows the current scene stretched to 545 by 120 px; its size and form position are the
		/// base for every conversion between preview and image coordinates.
		/// </summary>
		private PictureBox PicPreview;
		/// <summary>
		/// The five hotspot markers, slots 1 to 5, with index 0 left null. They are added to the
		/// host form, not to the preview, so their locations are form coordinates.
		/// </summary>
		private PictureBox[] PicHotSpot;
		/// <summary>
		/// 21 by 21 px sample of the current slot's icon inside the properties group.
		/// </summary>
		private PictureBox PicHsBox;
		/// <summary>
		/// Icon picked through Change Icon for each slot but not yet written; HsImgChangeWriter
		/// saves it to the album folder. It is set to null whenever a scene is loaded or a slot is
		/// reset or deleted.
		/// </summary>
		private Bitmap[] BmapHs;
		private Bitmap Bmap;
        /// <summary>
        /// Every handler passes caught exceptions here instead of letting them leave the event.
        /// </summary>
        PV_Error pvErr = new PV_Error();
		private Panel PanelThumbnail;
		private Panel PanelScroller;
		private PictureBox PicLeftScroll;
		private PictureBox PicRightScroll;
		private Button DelHotSpot;
		private Button btnHotSpot;
		private Button btnHsReset;
		private GroupBox grpAddHotSpot;
		private GroupBox grpHotSpotProp;
		private ComboBox cmbSceneImage;
		private Label lblLinkedSceneImage;
		private RadioButton rdoNo;
		private RadioButton rdoYes;
		private Label lblVisibility;
		private TextBox txtHint;
		private Label lblHint;
		private Label lblHsDef;
		private Label lblChgHs;
		private ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		private xml_Update xmlRW;
		/// <summary>
		/// A hint that contains any one of these characters fails the check made before each save
		/// or switch, as does a hint longer than 30 characters.
		/// </summary>
		private string HintPattern = @"[!$%&*()~^\[\]{}/?]";
		private Regex ReChkHint;
		private bool xmlWritePosX;
		private bool xmlWritePosY;
		private bool xmlWriteHint;
		private bool xmlWriteVisibility;
		private bool xmlWriteLinkedSceneImg;
		private bool xmlWriteHSPresent;
		/// <summary>
		/// File name of the current scene's image, as read from its PVImage element.
		/// </summary>
		private string Img;
		/// <summary>
		/// Shared loop counter for the slot loops in every method. Because it is a field, a method
		/// that loops over it overwrites the value a caller was using, so no such method may be
		/// called from inside another slot loop.
		/// </summary>
		private int i;
		/// <summary>
		/// Id of the scene shown, also its index into PicBox. 0 means none, and every writer does
		/// nothing while it is 0. During a thumbnail drag it already holds the dragged scene while
		/// ImgId still names the previous one.
		/// </summary>
		private int ImgRef;
		private string ImgId;
		/// <summary>
		/// Reused for three counts: thumbnails placed in HotSpot_Load, the 1-based combo position
		/// in the linked scene lookups, and a parsed scene id when borders are reset.
		/// </summary>
		private int NoOfImg;
		private string AlbumName;
		/// <summary>
		/// Dialog for Change Icon, made anew on each click.
		/// </summary>
		private OpenFileDialog OFD;
		/// <summary>
		/// Last three characters of the last accepted icon file; HsImgChangeWriter uses it,
		/// lowered, as the extension of each saved icon.
		/// </summary>
		private string strHsExt;
		private string strHsImg;
		private string ReadHsImg;
		private bool xmlHsRmv;
		private bool xmlWriteHsNo;
		private bool xmlWriteHsP;
		/// <summary>
		/// Current slot as a string, used as the hotspot key in xml_Hs_Read and xml_Hs_Update; the
		/// handlers set it together with HsRef.
		/// </summary>
		private string HsId;
		private int j;
		/// <summary>
		/// Hotspot count of the scene, kept in index 1 of its HotSpot element, while index 0 holds
		/// the Yes or No present flag.
		/// </summary>
		private int NoHsImg;
		/// <summary>
		/// Current slot, 1 to 5, whose values the editor shows; 0 means none, which turns off every
		/// save chain.
		/// </summary>
		private int HsRef;
		/// <summary>
		/// Last HsP value read; only "Yes" marks a slot as in use.
		/// </summary>
		private string HsP;
        /// <summary>
        /// Centre of a hotspot relative to the preview's top-left corner, in preview pixels.
        /// </summary>
        private float xPos;
        private float yPos;
		/// <summary>
		/// Per-slot X and Y positions as strings in image pixels, the form stored in the Position
		/// element, with index 0 for X and 1 for Y.
		/// </summary>
		private string[] arrXpos;
		private string[] arrYpos;
		/// <summary>
		/// Hint and Yes or No visibility of each slot. arrLinkedScene holds the 1-based combo
		/// position while editing, arrLinkedSceneId the scene id that is stored, and
		/// arrLinkedSceneName the name shown.
		/// </summary>
		private string[] arrHint;
		private string[] arrVisibility;
		private string[] arrLinkedScene;
		private string[] arrLinkedSceneName;
		private string[] arrLinkedSceneId;
		/// <summary>
		/// Image pixels per preview pixel. For a 2725 by 600 px image in the 545 by 120 px preview
		/// both are 5, so a stored X of 1000 is 200 px on the preview.
		/// </summary>
		private float ImgRatioX; 
		private float ImgRatioY;
		/// <summary>
		/// Stored positions scaled down to preview pixels when a scene is loaded.
		/// </summary>
		private int[] ChgXPos;
		private int[] ChgYPos;
        private Label[] lblHsSel;
		/// <summary>
		/// Path of the icon file picked for each slot, empty when none is pending;
		/// HsImgChangeWriter only saves a slot whose entry is non-empty.
		/// </summary>
		private string[] strHs;
		/// <summary>
		/// Half the marker size: the float is added when a top-left corner is turned into a centre,
		/// the int is subtracted for the other direction.
		/// </summary>
		private float ConsHsWCen;
		private int ConsHsRCen;
		/// <summary>
		/// True from a left press on a thumbnail until the scene loads in PicPreviewMouseEnter, a
		/// click loads it, or the button is released outside the preview.
		/// </summary>
		public Boolean DraggingThumb;
		/// <summary>
		/// True while a hotspot is held with the left button; Picture_NewPos moves it only then.
		/// </summary>
		public Boolean Dragging;
        /// <summary>
        /// Negated point inside the hotspot where the button went down; adding it to the pointer
        /// position keeps that point under the pointer while dragging.
        /// </summary>
        public int mousex;
        public int mousey;
		/// <summary>
		/// Position in image pixels after clamping in Picture_SetPos.
		/// </summary>
		private float PosChkX;
		private float PosChkY;
		/// <summary>
		/// Linked scene id and its name, read for the slot selected after a delete.
		/// </summary>
		private string LinkSceneName;
		private string LinkScene;
        /// <summary>
        /// Grows by one for every icon saved while the editor is open, and goes into the saved file
        /// name so each save gets a new name.
        /// </summary>
        private int HsImgSaveNo;
		private Match MatchHint;
		/// <summary>
		/// Scene ids of the album joined by '|', as returned by xml_Attribute_List. Null means no
		/// scenes and skips every thumbnail loop. strAttributeArray is its split form, and its
		/// empty entries are skipped.
		/// </summary>
		private string strAttribute;
		private string[] strAttributeArray;
		/// <summary>
		/// Pixel size of the current scene image, the upper bounds for a stored position.
		/// </summary>
		private int BmapW; 
		private int BmapH;

        #endregion

        #region "Swap Cursor"
        /// <summary>
        /// Turns the Change Icon label blue while the pointer is over it; MouseLeave sets it back
        /// to black.
        /// </summary>
        private void lblChgHs_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                lblChgHs.ForeColor = Color.Blue;
            }
            catch (Exception error)
            {
                pvErr.GetException(error);
            }
        }
        private void lblChgHs_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                lblChgHs.ForeColor = Color.Black;
            }
            catch (Exception error)
            {
                pvErr.GetException(error);
            }
        }
        #endregion

        #region "Change Hotspot Image"
		/// <summary>
		/// Lets the user pick an icon file for the current slot (HsRef). The pick shows on the
		/// marker and in PicHsBox at once, but HsImgChangeWriter writes it to the album only at the
		/// next save.
		/// </summary>
		private void lblChgHs_Click(object sender, EventArgs e)
		{
			try
			{
				OFD = new OpenFileDialog();
				OFD.Filter = "Image Files (*.gif)|*.gif|(*.jpg)|*.jpg|(*.bmp)|*.bmp";
				OFD.Multiselect = false;
				OFD.InitialDirectory = Application.StartupPath+ @"\samples\HotSpotImages";  
                
				if (OFD.ShowDialog()== DialogResult.OK )
				{
					FileInfo fi=new FileInfo(OFD.FileName);

					// 51200 bytes is 50 × 1024, the 50 KB limit; a larger file is refused and the
					// slot keeps its icon.
					if(fi.Length>51200)
					{
                        MessageBox.Show("File Size too big, It should be less than 50 Kb,\r              Please select different file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						strHs[HsRef]= OFD.FileName;
						// The extension is the last three characters of the path, so "pin.GIF"
						// gives "GIF".
						strHsExt= OFD.FileName.Substring(strHs[HsRef].Length-3,3);

						if (strHsExt=="jpg" || strHsExt=="JPG" || strHsExt=="jpeg" || strHsExt=="JPEG" || strHsExt=="gif" || strHsExt=="GIF" || strHsExt=="bmp" || strHsExt=="BMP")
						{
							// The bitmap stays in BmapHs until it is saved. The marker gets its
							// own copy loaded from the file, and its size mode stretches that copy
							// to 21 by 21.
							BmapHs[HsRef]= new Bitmap(OFD.FileName);
							PicHsBox.Image= BmapHs[HsRef].GetThumbnailImage(21,21,null,IntPtr.Zero);
							PicHsBox.Refresh();
							PicHotSpot[HsRef].Image= Image.FromFile(OFD.FileName);
							PicHotSpot[HsRef].Refresh();
							// Hiding "(Default)" shows that the slot no longer uses HSpot.gif.
							lblHsDef.Visible=false;
						}
						else
						{
							// The path is cleared so HsImgChangeWriter does not save a refused
							// file.
							strHs[HsRef]= "";
                            MessageBox.Show("File Format not supported, Please select any image file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}
				else
				{
					OFD.Dispose();
				}
				OFD.Dispose();
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
        #endregion

        #region "Scroll Control"
		/// <summary>
		/// Shifts the thumbnail strip 100 px right, one thumbnail, until its left edge is back at
		/// 0. The strip only moves in 100 px steps from 0, so it stops exactly there.
		/// </summary>
		private void LeftScroll(object sender, EventArgs e)
		{
			try
			{
				if (PanelThumbnail.Left!=0)
				{
					PanelThumbnail.Left= PanelThumbnail.Left+100;
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		#endregion

		/// <summary>
		/// Shifts the strip 100 px left while its right edge is still past the 545 px viewer. With
		/// 8 thumbnails (800 px) it moves to -100, -200 and -300; at -300 the right edge is at 500,
		/// so it stops.
		/// </summary>
		private void RightScroll(object sender, EventArgs e)
		{
			try
			{
				if (PanelThumbnail.Width>PanelScroller.Width && PanelThumbnail.Left+PanelThumbnail.Width>PanelScroller.Width)
				{
					PanelThumbnail.Left= PanelThumbnail.Left-100;
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

        #region "XML Write Functions"		
		/// <summary>
		/// Read the Scene xml file, status of HS is written to the scene file in pvp format.
		/// </summary>
		public void HSPresentWriter()
		{
			try
			{
				// The flag follows only the current slot's marker: a visible marker writes Yes to
				// index 0 of the scene's HotSpot element, a hidden one writes No. The count in
				// index 1 is left alone.
				if (ImgRef!=0)
				{
					if(PicHotSpot[HsRef].Visible==true)
					{	
						xmlWriteHSPresent= xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/HotSpot",0,"Yes");
						
					}
					else
					{
						xmlWriteHSPresent= xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/HotSpot",0,"No");
					}
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Writing hotspot position to the scene xml file in pvp format.
		/// </summary>
		public void XYPosWriter()
		{
			try
			{
				if (ImgRef!=0)
				{
					// Only slots marked HsP Yes in the file are written, so a deleted slot keeps
					// the blank values DelHotSpot_Click gave it.
					for (i=1;i<=5;i++)
					{
						HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HsP",0);
						if (HsP=="Yes")
						{
							xmlWritePosX= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/Position",0,arrXpos[i]);
							xmlWritePosY= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/Position",1,arrYpos[i]);
						}
					}
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
		/// <summary>
		/// Writing hint for hotspot to the scene xml file in pvp format.
		/// </summary>
		public void HintWriter()
		{
			try
			{
				if (ImgRef!=0)
				{
					for (i=1;i<=5;i++)
					{
						HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HsP",0);
						// Only the current slot's entry comes from the editor; the other slots
						// write back the values loaded from the file when the scene was shown.
						if(HsP=="Yes")
						{
							xmlWriteHint= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/Hint",0,arrHint[i]);
						}
					}
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Writing hotspot visibility to the scene xml file in pvp format.
		/// </summary>
		public void VisibilityWriter()
		{
			try
			{
				if (ImgRef!=0)
				{
					for (i=1;i<=5;i++)
					{
						HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HsP",0);
						// Same slot filter as XYPosWriter; the value is Yes or No for any slot set
						// through the editor.
						if (HsP=="Yes")
						{
							xmlWriteVisibility= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HotSpotVisibility",0,arrVisibility[i]);
						}
					}
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Writing Linked scene to the scene xml file in pvp format.
		/// </summary>
		public void LinkedSceneImgWriter()
		{
			try
			{
				if (ImgRef!=0)
				{
					for (i=1;i<=5;i++)
					{
						HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HsP",0);
						if (HsP=="Yes")
						{
							// The combo index is 1-based (index 0 is the placeholder text). It is
							// matched by position against strAttributeArray to find the scene id
							// that is stored. An empty value, or a position that matches no scene
							// (its scene was deleted), stores no link.
							if (arrLinkedScene[i]!="")
							{
								arrLinkedSceneId[i]= "";
								NoOfImg=1;
								// With strAttributeArray {"3","7","9"} and a combo position of
								// "2", the loop skips "3" at position 1 and stops on "7" at
								// position 2, so scene 7 is stored.
								foreach(string SceneId in strAttributeArray)
								{
									if(Convert.ToInt32(arrLinkedScene[i])==NoOfImg)
									{
										arrLinkedSceneId[i]= SceneId;
										break;
									}
									NoOfImg++;
								}
							}
							else
							{
								arrLinkedSceneId[i]= arrLinkedScene[i];
							}
							xmlWriteLinkedSceneImg= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/LinkedSceneId",0,arrLinkedSceneId[i]);
						}
					}
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Writing hotspot image old to the scene xml file in pvp format and SAVE new hotspot to image folder.
		/// </summary>
		public void HsImgChangeWriter()
		{
			// There is no try block here, so a failed save leaves the remaining slots unsaved and
			// the exception goes to the caller's handler.
			for (i=1;i<=5;i++)
			{
				HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HsP",0);
				if (HsP=="Yes" && strHs[i]!="")
				{
					HsImgSaveNo=HsImgSaveNo+1;
					// HsImgSaveNo is incremented before each save, so the file name changes on every
					// save even for the same scene and slot.
					strHsImg= "myHs" + ImgId + i + HsImgSaveNo +"."+ strHsExt.ToLower() ;	
					// Example name: scene "3", slot 2, HsImgSaveNo 1 and extension "gif" give
					// "myHs321.gif". The file goes into the album's PV_Images folder, which is
					// where the scene loaders look up HotSpotImage names.
					BmapHs[i].Save(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + strHsImg ,ImageFormat.Jpeg);
					xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HotSpotImage",0,strHsImg);
				}
			}
		}

		/// <summary>
		/// Copies the editor's hint, visibility and linked scene into the arrays for the current hotspot.
		/// </summary>
		public void HsPropsToArrays()
		{
			// HsPropsToArrays only copies the editor controls into the arrays for the current slot. The
			// writer methods called after it put those values into the project file.
			HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/HsP",0);
			// HsP is read for HsId, so the copy only happens while that slot is in use; HsRef and
			// HsId must name the same slot.
			if (HsP=="Yes")
			{
				arrHint[HsRef]=txtHint.Text.Trim();
				
				if(rdoYes.Checked==true)
				{
					arrVisibility[HsRef]= "Yes";
				}
				else
				{
					arrVisibility[HsRef]= "No";
				}
				// Combo position 0 is the placeholder and means no link.
				if (cmbSceneImage.SelectedIndex!=0)
				{
					arrLinkedScene[HsRef]= cmbSceneImage.SelectedIndex.ToString();
				}
				else
				{
					arrLinkedScene[HsRef]= "";
				}
			}
		}

		#endregion

        #region "Choose Thumbnail"
		/// <summary>
		/// Shows the clicked scene. It saves the scene being left, clears all slot data, loads the
		/// image and ratios, marks the thumbnail, and builds the markers from the file.
		/// HotSpot_Load also calls it for the first scene.
		/// </summary>
		private void PicBox_Click(object sender, EventArgs e)
		{
			try
			{
                MatchHint = ReChkHint.Match(txtHint.Text);
                // The hint must be empty, or free of HintPattern characters and at most 30
                // characters long. "Door?" or a 31-character hint stops the switch, while a
                // 30-character one passes. On failure nothing is saved and the old scene stays.
                if (txtHint.Text != "" && (MatchHint).Success || txtHint.Text != "" && (txtHint.Text).Length > 30)
                {
                    MessageBox.Show("Please enter valid characters for Hint," + "\r" + 
                        "It should be less than 30 characters !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtHint.Select();
                }
                else
                {
                    // The full chain runs only when a scene and a slot are current; with no
                    // visible marker, only the scene's present flag is written.
                    if (ImgRef != 0 && HsRef != 0)
                    {
                        if (PicHotSpot[HsRef].Visible == true)
                        {
                            //save current data write everything.
                            HSPresentWriter();
                            // HsPropsToArrays must run before HintWriter, VisibilityWriter and
                            // LinkedSceneImgWriter, since it fills the arrays that those writers
                            // save.
                            XYPosWriter();
                            HsPropsToArrays();
                            HintWriter();
                            txtHint.Text = "";
                            // The editor controls are switched off here and switched on again
                            // below only if the new scene has hotspots.
                            txtHint.Enabled = false;
                            VisibilityWriter();
                            rdoYes.Enabled = false;
                            rdoNo.Enabled = false;
                            LinkedSceneImgWriter();
                            cmbSceneImage.Text = "---Select Scene Name---";
                            cmbSceneImage.Enabled = false;
                            HsImgChangeWriter();
                        }
                        else
                        {
                            // saves state of hotspot only
                            //to stop complete save when no hotspot present.
                            HSPresentWriter();
                        }
                        //clear previous data
                        for (i = 1; i <= 5; i++)
                        {
                            arrXpos[i] = "";
                        }

                        for (i = 1; i <= 5; i++)
                        {
                            arrYpos[i] = "";
                        }

                        for (i = 1; i <= 5; i++)
                        {
                            arrHint[i] = "";
                        }

                        for (i = 1; i <= 5; i++)
                        {
                            arrVisibility[i] = "";
                        }

                        for (i = 1; i <= 5; i++)
                        {
                            arrLinkedScene[i] = "";
                        }

                        for (i = 1; i <= 5; i++)
                        {
                            PicHotSpot[i].Hide();
                        }

                        for (i = 1; i <= 5; i++)
                        {
                            strHs[i] = "";
                        }
                    }
                    // Runs even when nothing was saved, so a pending icon never follows the user
                    // to another scene.
                    for (i = 1; i <= 5; i++)
                    {
                        if (BmapHs[i] != null)
                        {
                            BmapHs[i] = null;
                        }
                    }
                    // Tag holds the boxed scene id set in HotSpot_Load, so the cast gives the id
                    // directly.
                    ImgRef = (int)((PictureBox)sender).Tag;
                    ImgId = Convert.ToString(ImgRef);

                    Img = xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, "/PVImage", 0);
                    // The full image is opened only to learn its size for the ratios; the preview
                    // gets a separate copy below.
                    Bmap = new Bitmap(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + Img);
                    BmapW = Bmap.Width;
                    BmapH = Bmap.Height;
                    // Float division keeps fractions: a 2000 px wide image gives 2000 / 545 ≈
                    // 3.67, not 3.
                    ImgRatioX = (float)Bmap.Width / (float)PicPreview.Width;
                    ImgRatioY = (float)Bmap.Height / (float)PicPreview.Height;
                    // To show one image border and to show one tag name only,also for multiple albums used 
                    if (strAttribute != null)
                    {
                        // Every thumbnail goes back to a flat border before the chosen one gets
                        // the 3D border, so only one stands out.
                        foreach (string Tag in strAttributeArray)
                        {
                            if (Tag.Length != 0)
                            {
                                NoOfImg = Convert.ToInt32(Tag);
                                PicBox[NoOfImg].BorderStyle = BorderStyle.FixedSingle;
                            }
                        }
                    }
                    // A click also raises MouseDown, which arms a thumbnail drag. Clearing the
                    // flag here stops a later pass over the preview from loading the scene a
                    // second time.
                    DraggingThumb = false;
                    PicBox[ImgRef].BorderStyle = BorderStyle.Fixed3D;
                    PicPreview.Image = Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + Img);
                    PicPreview.Refresh();

                    for (i = 1; i <= 5; i++)
                    {
                        // All selection labels are hidden; the one for the last loaded slot is
                        // shown after the loop.
                        lblHsSel[i].Hide();
                    }

                    // Showing hotspot according to thumbnail	
                    if (ImgRef != 0)
                    {
                        // Index 0 of the scene's HotSpot element is the Yes or No present flag;
                        // without Yes no slot is read.
                        string strHsP = xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, "/HotSpot", 0);
                        if (strHsP == "Yes")
                        {
                            for (i = 1; i <= 5; i++)
                            {
                                HsP = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, Convert.ToString(i), "/HsP", 0);
                                if (HsP == "Yes")
                                {
                                    HsId = Convert.ToString(i);
                                    // HsRef and HsId end on the highest slot in use, which becomes
                                    // the slot shown in the editor.
                                    HsRef = i;
                                    arrXpos[i] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Position", 0);
                                    arrYpos[i] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Position", 1);
                                    // Convert.ToInt32 of a double rounds to the nearest integer,
                                    // with halves going to even. A stored "1000" with ratio 5
                                    // gives 200.
                                    ChgXPos[i] = Convert.ToInt32(Convert.ToDouble(arrXpos[i]) / ImgRatioX);
                                    ChgYPos[i] = Convert.ToInt32(Convert.ToDouble(arrYpos[i]) / ImgRatioY);
                                    arrHint[i] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Hint", 0);
                                    arrVisibility[i] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotVisibility", 0);
                                    arrLinkedScene[i] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/LinkedSceneId", 0);
                                    if (arrLinkedScene[i] != "")
                                    {
                                        // Index 4 of the linked scene's PVImage element gives the
                                        // name shown in the combo.
                                        arrLinkedSceneName[i] = xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", arrLinkedScene[i], "/PVImage", 4);
                                        // The stored scene id back to its combo position, as LinkedSceneImgWriter reads it.
                                        arrLinkedScene[i] = Convert.ToString(Array.IndexOf(strAttributeArray, arrLinkedScene[i]) + 1);
                                    }
                                    // The preview's offset on the form is added. ConsHsRCen
                                    // is subtracted so the hotspot's centre, not its top-left
                                    // corner, sits on the stored point. The label sits 15 px above
                                    // the hotspot.
                                    PicHotSpot[i].Location = new Point(PicPreview.Left + ChgXPos[i] - ConsHsRCen, PicPreview.Top + ChgYPos[i] - ConsHsRCen);
                                    // Example: ChgXPos 200 and ChgYPos 40 on the preview at
                                    // (103,100) put the marker at (293,130) and its label at
                                    // (293,115).
                                    lblHsSel[i].Location = new Point(PicPreview.Left + ChgXPos[i] - ConsHsRCen, PicPreview.Top + ChgYPos[i] - 15 - ConsHsRCen);
                                    ReadHsImg = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotImage", 0);
                                    // An empty HotSpotImage means the default HSpot.gif; a name is
                                    // looked up in the album's PV_Images folder.
                                    if (ReadHsImg == "")
                                    {
                                        PicHotSpot[i].Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif");
                                        // PicHsBox is set for every slot in the loop, so it ends
                                        // with the icon of the last slot, the one the editor
                                        // shows.
                                        PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21, 21, null, IntPtr.Zero);
                                        lblHsDef.Visible = true;
                                    }
                                    else
                                    {
                                        PicHotSpot[i].Image = Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + ReadHsImg);
                                        PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + ReadHsImg).GetThumbnailImage(21, 21, null, IntPtr.Zero);
                                        lblHsDef.Visible = false;
                                    }
                                    PicHotSpot[i].Tag = i;
                                    toolTip1.SetToolTip(this.PicHotSpot[i], "Click and Drag HotSpot to set position");
                                    PicHotSpot[i].Visible = true;
                                    //to show hs above another thumbnail	
                                    PicHotSpot[i].BringToFront();
                                    // Removing before adding keeps exactly one picMD subscription,
                                    // however often the scene is loaded.
                                    PicHotSpot[i].MouseDown -= new System.Windows.Forms.MouseEventHandler(this.picMD);
                                    PicHotSpot[i].MouseDown += new System.Windows.Forms.MouseEventHandler(this.picMD);

                                }

                            }
                            lblHsSel[HsRef].Visible = true;
                            lblHsSel[HsRef].BringToFront();
                            // Data in txtHint, rdoYes or rdoNo, cmbSceneImages Box 
                            txtHint.Enabled = true;
                            // HsId equals HsRef here, so either one can index the arrays.
                            txtHint.Text = arrHint[Convert.ToInt32(HsId)];
                            rdoYes.Enabled = true;
                            rdoNo.Enabled = true;
                            if (arrVisibility[Convert.ToInt32(HsId)] == "Yes")
                            {
                                rdoYes.Checked = true;
                            }
                            else
                            {
                                rdoNo.Checked = true;
                            }
                            cmbSceneImage.Enabled = true;
                            if (arrLinkedScene[HsRef] != "")
                            {
                                cmbSceneImage.Text = arrLinkedSceneName[Convert.ToInt32(HsId)];
                            }
                            else
                            {
                                cmbSceneImage.Text = "---Select Scene Name---";
                            }
                            lblChgHs.Enabled = true;
                        }
                        else
                        {
                            // A scene without hotspots shows the default icon and offers no Change
                            // Icon until a hotspot is added.
                            PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21, 21, null, IntPtr.Zero);
                            lblHsDef.Visible = true;
                            lblChgHs.Enabled = false;
                        }

                    }
                }
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
		#endregion

        #region "Drag and Drop for Choosing Thumbnail"
		/// <summary>
		/// Starts a thumbnail drag on a left press, after the same hint check a click makes; a
		/// failed check blocks the drag. It only records the scene in ImgRef and hooks the move and
		/// release handlers.
		/// </summary>
		private void PicThumbMouseDown(object sender, MouseEventArgs ed)
		{
			try
			{
                MatchHint = ReChkHint.Match(txtHint.Text);
                if (txtHint.Text != "" && (MatchHint).Success || txtHint.Text != "" && (txtHint.Text).Length > 30)
                {
                    MessageBox.Show("Please enter valid characters for Hint," + "\r" + 
                        "It should be less than 30 characters !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtHint.Select();
                }
                else
                {
                    if (ed.Button == MouseButtons.Left)
                    {
                        // Dragging a thumbnail only arms the load. The scene actually changes when
                        // the pointer enters the preview, through PicPreviewMouseEnter.
                        DraggingThumb = true;
                        // ImgRef changes now, but ImgId still names the scene shown. The writers
                        // address the file by ImgId, so the save on arrival still goes to the old
                        // scene.
                        ImgRef = (int)((PictureBox)sender).Tag;
                        PicBox[ImgRef].MouseMove += new System.Windows.Forms.MouseEventHandler(this.PicThumbMouseMove);
                        PicBox[ImgRef].MouseUp += new System.Windows.Forms.MouseEventHandler(this.PicThumbMouseUp);
                    }
                }
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
		/// <summary>
		/// Runs for each move over the held thumbnail and sets the copy4way cursor from the
		/// resources folder while the drag is armed.
		/// </summary>
		private void PicThumbMouseMove(object sender, MouseEventArgs em)
		{
			try
			{
				if (DraggingThumb==true)
				{
					this.ImgRef=(int)((PictureBox)sender).Tag;
                    Cursor.Current = new System.Windows.Forms.Cursor(Application.StartupPath + @"\resources\icons\copy4way.cur");
					// This handler is added again on every move, so entering the preview can run
					// it more than once. DraggingThumb is cleared on the first run, so the later runs
					// do nothing.
					this.PicPreview.MouseEnter += new EventHandler(this.PicPreviewMouseEnter);
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Loads the dragged scene when the pointer reaches the preview. It repeats PicBox_Click's
		/// save, clear and load steps but takes the scene from ImgRef, set by the drag, because the
		/// sender here is the preview. The hint is not checked again.
		/// </summary>
		private void PicPreviewMouseEnter(object sender, EventArgs ep)
		{
			try
			{
				if (DraggingThumb==true)
				{
					// The writers below address the file by ImgId, which still names the scene
					// being left until it is set from ImgRef further down.
					if (ImgRef!=0 && HsRef!=0)
					{
						if (PicHotSpot[HsRef].Visible==true)
						{
							//save current data
							HSPresentWriter();
							XYPosWriter();
							HsPropsToArrays();
							HintWriter();
							txtHint.Text="";
							txtHint.Enabled=false;
							VisibilityWriter();
							rdoYes.Enabled=false;
							rdoNo.Enabled=false;
							LinkedSceneImgWriter();
							cmbSceneImage.Text="---Select Scene Name---";
							cmbSceneImage.Enabled=false;
							HsImgChangeWriter();
						}
						else
						{
							// saves state of hotspot only
							//to stop complete save when no hotspot present.
							HSPresentWriter();
						}

						//clear previous data
						for (i=1;i<=5;i++)
						{
							arrXpos[i]="";
						}

						for (i=1;i<=5;i++)
						{
							arrYpos[i]="";
						}

						for (i=1;i<=5;i++)
						{
							arrHint[i]="";
						}

						for (i=1;i<=5;i++)
						{
							arrVisibility[i]="";
						}

						for (i=1;i<=5;i++)
						{
							arrLinkedScene[i]="";
						}
						
						for (i=1;i<=5;i++)
						{
							PicHotSpot[i].Hide();
						}

						for (i=1;i<=5;i++)
						{
							strHs[i]="";
						}
					}

					for(i=1;i<=5;i++)
					{
						if(BmapHs[i]!=null)
						{
							BmapHs[i]=null;
						}
					}
	
					ImgId = Convert.ToString(ImgRef);

					Img = xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/PVImage",0);
					Bmap=new Bitmap(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + Img);
					BmapW = Bmap.Width;
					BmapH = Bmap.Height;
					ImgRatioX= (float)Bmap.Width/(float)PicPreview.Width;
					ImgRatioY= (float)Bmap.Height/(float)PicPreview.Height;

					// To show one image border and to show one tag name only,also for multiple albums used 
					if (strAttribute!=null)
					{
						foreach (string Tag in strAttributeArray)
						{
							if(Tag.Length!=0)
							{
								NoOfImg=Convert.ToInt32(Tag);
								PicBox[NoOfImg].BorderStyle=BorderStyle.FixedSingle;
							}
						}
					}

					// The preview comes to the front so its image is not covered; the markers
					// loaded below call BringToFront afterwards and so end up above it.
					PicPreview.BringToFront();
					PicBox[ImgRef].BorderStyle=BorderStyle.Fixed3D;
				    PicPreview.Image=Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + Img);
					PicPreview.Refresh();

					Cursor.Current=System.Windows.Forms.Cursors.Default;
					DraggingThumb=false;
					Capture= false;

					for (i=1;i<=5;i++)
					{
						lblHsSel[i].Hide();
					}

					// Showing hotspot according to thumbnail	
					if (ImgRef!=0)
					{
						string strHsP= xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/HotSpot",0);
						if (strHsP=="Yes")
						{
							for (i=1;i<=5;i++)
							{
								HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HsP",0);
								if(HsP=="Yes")
								{
									HsId= Convert.ToString(i);
									HsRef=i;
									arrXpos[i]= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/Position",0);
									arrYpos[i]= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/Position",1);
									ChgXPos[i] = Convert.ToInt32(Convert.ToDouble(arrXpos[i])/ImgRatioX);
									ChgYPos[i] = Convert.ToInt32(Convert.ToDouble(arrYpos[i])/ImgRatioY);
									arrHint[i]= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/Hint",0);
									arrVisibility[i]= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/HotSpotVisibility",0);
									arrLinkedScene[i]= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/LinkedSceneId",0);
									if (arrLinkedScene[i]!="")
									{
										arrLinkedSceneName[i]= xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp" ,arrLinkedScene[i],"/PVImage",4);
										arrLinkedScene[i]= Convert.ToString(Array.IndexOf(strAttributeArray,arrLinkedScene[i]) + 1);
									}
									PicHotSpot[i].Location = new Point(PicPreview.Left + ChgXPos[i] - ConsHsRCen ,PicPreview.Top + ChgYPos[i] - ConsHsRCen);
									lblHsSel[i].Location = new Point(PicPreview.Left + ChgXPos[i] - ConsHsRCen ,PicPreview.Top + ChgYPos[i] - 15 - ConsHsRCen);
									ReadHsImg = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/HotSpotImage",0);
									if (ReadHsImg=="")
									{
										PicHotSpot[i].Image=Image.FromFile(Application.StartupPath + @"/images/HSpot.gif");
										PicHsBox.Image=Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21,21,null,IntPtr.Zero);
										lblHsDef.Visible=true;
									}
									else
									{
										PicHotSpot[i].Image=Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + ReadHsImg);
										PicHsBox.Image=Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + ReadHsImg).GetThumbnailImage(21,21,null,IntPtr.Zero);
										lblHsDef.Visible=false;
									}
									PicHotSpot[i].Tag=i;
									toolTip1.SetToolTip(this.PicHotSpot[i],"Click and Drag HotSpot to set position");
									PicHotSpot[i].Visible=true;
									//to show hs above another thumbnail	
									PicHotSpot[i].BringToFront();
									PicHotSpot[i].MouseDown -= new MouseEventHandler(this.picMD);
									PicHotSpot[i].MouseDown += new MouseEventHandler(this.picMD);

								}

							}
							// As in PicBox_Click, the editor shows the highest slot in use.
							lblHsSel[HsRef].Visible=true;
							lblHsSel[HsRef].BringToFront();
							// Data in txtHint, rdoYes or rdoNo, cmbSceneImages Box 
							txtHint.Enabled=true;
							txtHint.Text= arrHint[Convert.ToInt32(HsId)];
							rdoYes.Enabled=true;
							rdoNo.Enabled=true;
							if (arrVisibility[Convert.ToInt32(HsId)]=="Yes")
							{
								rdoYes.Checked=true;
							}
							else
							{
								rdoNo.Checked=true;
							}
							cmbSceneImage.Enabled=true;
							if (arrLinkedScene[HsRef]!="")
							{
								cmbSceneImage.Text= arrLinkedSceneName[Convert.ToInt32(HsId)];
							}
							else
							{
								cmbSceneImage.Text= "---Select Scene Name---";
							}
							lblChgHs.Enabled=true;
						}
						else
						{
							PicHsBox.Image=Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21,21,null,IntPtr.Zero);
							lblHsDef.Visible=true;
							lblChgHs.Enabled=false;
						}

					}
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Ends the press on a thumbnail: it releases the thumbnail's mouse capture, restores the
		/// cursor and redraws it.
		/// </summary>
		private void PicThumbMouseUp(object sender, MouseEventArgs e)
		{
			try
			{
				ImgRef=(int)((PictureBox)sender).Tag;
				PicBox[ImgRef].Capture= false;
				PicBox[ImgRef].Invalidate();
				Cursor.Current=System.Windows.Forms.Cursors.Default;
				// A thumbnail released away from the preview drops the drag, so a later hover
				// over the preview does not load its scene.
				if (!PicPreview.RectangleToScreen(PicPreview.ClientRectangle).Contains(PicBox[ImgRef].PointToScreen(e.Location)))
				{
					DraggingThumb=false;
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
        #endregion

        #region "Add Hotspot"
		/// <summary>
		/// Adds a hotspot to the current scene in the lowest free slot, up to five. The slot being
		/// edited is written to the file first, then the new marker is placed at a fixed start
		/// point, and the count and HsP flag are written at once.
		/// </summary>
		private void btnHotSpot_Click(object sender, EventArgs e)
		{
			try
			{
                MatchHint = ReChkHint.Match(txtHint.Text);
                if (txtHint.Text != "" && (MatchHint).Success || txtHint.Text != "" && (txtHint.Text).Length > 30)
                {
                    MessageBox.Show("Please enter valid characters for Hint," + "\r" + 
                        "It should be less than 30 characters !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtHint.Select();
                }
                else
                {
                    // Index 1 of the scene's HotSpot element holds the count, read from the file
                    // on each click.
                    NoHsImg = Convert.ToInt32(xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/HotSpot",1));
                    if (NoHsImg<5)
                    {
                        // The first slot marked HsP No is the free one; HsId is left on that slot
                        // when the loop breaks.
                        for (i=1;i<=5;i++)
                        {
                            HsId= Convert.ToString(i);
                            HsP= xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/HsP",0);
                            if(HsP=="No")
                            {
                                j=i;
                                break;
                            }
					    }
						// Before switching to the new slot, the editor values are saved to the
						// hotspot being edited (HsRef), when one is selected.
						if (HsRef!=0)
						{
							// Unlike the full save chain, this writes only hint, visibility and
							// link; positions reach the file later through XYPosWriter.
							i=HsRef;
							arrHint[i]=txtHint.Text.Trim();
							xmlWriteHint= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/Hint",0,arrHint[i]);
							if(rdoYes.Checked==true)
							{
								arrVisibility[i]= "Yes";
							}
							else
							{
								arrVisibility[i]= "No";
							}	
							xmlWriteVisibility= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/HotSpotVisibility",0,arrVisibility[i]);
							if (cmbSceneImage.SelectedIndex!=0)
							{
								arrLinkedScene[i]= cmbSceneImage.SelectedIndex.ToString();
							}
							else
							{
								arrLinkedScene[i]= "";
							}
							if (arrLinkedScene[i]!="")
							{
								arrLinkedSceneId[i]= "";
								NoOfImg=1;
								foreach(string SceneId in strAttributeArray)
								{
									if(Convert.ToInt32(arrLinkedScene[i])==NoOfImg)
									{
										arrLinkedSceneId[i]= SceneId;
										break;
									}
									NoOfImg++;
								}
							}
							else
							{
								arrLinkedSceneId[i]= arrLinkedScene[i];
							}
							xmlWriteLinkedSceneImg= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,Convert.ToString(i),"/LinkedSceneId",0,arrLinkedSceneId[i]);
						}
						HsRef=j;
						PicHotSpot[j].Tag=j;
						// Each slot starts 30 px right of and 3 px below the one before, so
						// markers of different slots start apart: slot 3 goes to (419,145) and its
						// label to (419,131).
						int offsetX=(HsRef-1)*30;
						int offsetY=(HsRef-1)*3;
						PicHotSpot[j].Location= new Point(359+offsetX,139+offsetY);
						PicHotSpot[j].Image=Image.FromFile(Application.StartupPath + @"/images/HSpot.gif");
						PicHotSpot[j].BringToFront();
						PicHsBox.Image=Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21,21,null,IntPtr.Zero);
						PicHsBox.Refresh();
						lblHsDef.Visible=true;
						for (i=1;i<=5;i++)
						{
							lblHsSel[i].Hide();
						}
						lblHsSel[j].Visible=true;
						lblHsSel[j].Location= new Point(359+offsetX,125+offsetY);
						lblHsSel[j].BringToFront();
						PicHotSpot[j].MouseDown -= new MouseEventHandler(this.picMD);
						PicHotSpot[j].MouseDown += new MouseEventHandler(this.picMD);
						toolTip1.SetToolTip(this.PicHotSpot[j],"Click and Drag HotSpot to set position");
						PicHotSpot[j].Visible=true;
						cmbSceneImage.Enabled=true;
						txtHint.Enabled=true;
						rdoYes.Enabled=true;
						rdoNo.Enabled=true;
						// A new hotspot starts visible, with no hint and no link.
						rdoYes.Checked=true;
						txtHint.Text="";
						cmbSceneImage.Text="---Select Scene Name---";
						lblChgHs.Enabled=true;
						// The start point is turned into image pixels at once, so a hotspot saved
						// without being moved still has a position. Slot 3 at (419,145) has a
						// centre of (326,55) in the preview, which is (1630,275) with ratios of 5.
						xPos= PicHotSpot[j].Left-PicPreview.Left + ConsHsWCen;
						yPos= PicHotSpot[j].Top-PicPreview.Top + ConsHsWCen;
						arrXpos[j]= Convert.ToString(xPos*ImgRatioX);	
						arrYpos[j]= Convert.ToString(yPos*ImgRatioY);	
									
						NoHsImg=NoHsImg+1;			
						// The count and the slot's HsP flag are written now; the scene's present
						// flag in index 0 is written later, by HSPresentWriter, when the scene is
						// saved.
						xmlWriteHsNo= xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/HotSpot",1,Convert.ToString(NoHsImg));
						xmlWriteHsP= xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,HsId,"/HsP",0,"Yes");
					}
					else
					{
						// At five hotspots nothing is added, and the count is written back as 5,
						// so a stored count above five is cut down to it.
						NoHsImg=5;
						MessageBox.Show("Sorry you can not enter more than Five HotSpots !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
						xmlWriteHsNo= xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp" ,ImgId,"/HotSpot",1,NoHsImg.ToString());
					}
                }
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
		#endregion

        #region "Hotspot Control By Mousedown"

		/// <summary>
		/// Selects a marker on a press. The slot being left gets the editor's hint, visibility and
		/// link written to the file, then the pressed slot's values are read into the editor, and a
		/// left press also starts a drag.
		/// </summary>
		private void picMD(object obj, MouseEventArgs eh)
		{
			try
			{
                //Checks valid data in txthint
                MatchHint = ReChkHint.Match(txtHint.Text);
                if (txtHint.Text != "" && (MatchHint).Success || txtHint.Text != "" && (txtHint.Text).Length > 30)
                {
                    MessageBox.Show("Please enter valid characters for Hint," + "\r" + 
                        "It should be less than 30 characters !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    txtHint.Select();
                }
                else
                {
                    //setting correct data which has been set.
                    lblHsSel[HsRef].Hide();
                    // HsRef and HsId still name the slot being left at this point; they switch to
                    // the pressed marker further down.
                    arrHint[HsRef] = txtHint.Text.Trim();
                    xmlWriteHint = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Hint", 0, arrHint[HsRef]);
                    if (rdoYes.Checked == true)
                    {
                        arrVisibility[HsRef] = "Yes";
                    }
                    else
                    {
                        arrVisibility[HsRef] = "No";
                    }
                    xmlWriteVisibility = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotVisibility", 0, arrVisibility[HsRef]);
                    if (cmbSceneImage.SelectedIndex != 0)
                    {
                        arrLinkedScene[HsRef] = cmbSceneImage.SelectedIndex.ToString();
                    }
                    else
                    {
                        arrLinkedScene[HsRef] = "";
                    }
                    if (arrLinkedScene[HsRef] != "")
                    {
                        arrLinkedSceneId[HsRef] = "";
                        NoOfImg = 1;
                        foreach (string SceneId in strAttributeArray)
                        {
                            if (Convert.ToInt32(arrLinkedScene[HsRef]) == NoOfImg)
                            {
                                arrLinkedSceneId[HsRef] = SceneId;
                                break;
                            }
                            NoOfImg++;
                        }
                    }
                    else
                    {
                        arrLinkedSceneId[HsRef] = arrLinkedScene[HsRef];
                    }
                    xmlWriteLinkedSceneImg = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/LinkedSceneId", 0, arrLinkedSceneId[HsRef]);
                    //reading new hotspot data
                    HsRef = (int)((PictureBox)obj).Tag;
                    HsId = Convert.ToString(HsRef);
                    ReadHsImg = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotImage", 0);
                    // A picked but unsaved icon comes before the one stored in the file, and that
                    // one comes before the default HSpot.gif.
                    if (BmapHs[HsRef] != null)
                    {
                        PicHsBox.Image = BmapHs[HsRef].GetThumbnailImage(21,21,null,IntPtr.Zero);
                        PicHsBox.Refresh();
                        lblHsDef.Visible = false;
                    }
                    else if (ReadHsImg != "")
                    {
                        PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + ReadHsImg).GetThumbnailImage(21, 21, null, IntPtr.Zero);
                        PicHsBox.Refresh();
                        lblHsDef.Visible = false;
                    }
                    else
                    {
                        PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21, 21, null, IntPtr.Zero);
                        PicHsBox.Refresh();
                        lblHsDef.Visible = true;
                    }
                    arrHint[HsRef] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Hint", 0);
                    txtHint.Text = arrHint[HsRef];
                    if (xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotVisibility", 0) == "Yes")
                    {
                        rdoYes.Checked = true;
                    }
                    else
                    {
                        rdoNo.Checked = true;
                    }
                    // Here arrLinkedScene holds the stored scene id, not a combo position;
                    // HsPropsToArrays replaces it from the combo before any writer of the save
                    // chain uses it.
                    arrLinkedScene[HsRef] = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/LinkedSceneId", 0);
                    if (arrLinkedScene[HsRef] != "")
                    {
                        arrLinkedSceneName[HsRef] = xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", arrLinkedScene[HsRef], "/PVImage", 4);
                    }
                    if (arrLinkedScene[HsRef] != "")
                    {
                        cmbSceneImage.Text = arrLinkedSceneName[HsRef];
                    }
                    else
                    {
                        cmbSceneImage.Text = "---Select Scene Name---";
                    }
                    //true = To activate draging of new selected hotspot
                    if (eh.Button == MouseButtons.Left)
                    {
                        Dragging = true;
                        // Example: a press 6 px right of and 4 px below the marker's corner gives
                        // (-6,-4); with the pointer at (300,150) in form coordinates,
                        // Picture_NewPos puts the corner at (294,146).
                        mousex = -eh.X;
                        mousey = -eh.Y;
                        Cursor.Current = new System.Windows.Forms.Cursor(Application.StartupPath + @"\resources\icons\hmove.cur");
                        // The pointer is held inside the preview less an inset. For the 545 by 120
                        // px preview at (103,100), the box starts at (113,110) with size 530 by
                        // 103, in the active form's client coordinates, which are then turned into
                        // screen ones.
                        int left = PicPreview.Left + 10;
                        int top = PicPreview.Top + 10;
                        int width = PicPreview.Width - 15;
                        int height = PicPreview.Height - 17;
                        Cursor.Clip = Form.ActiveForm.RectangleToScreen(new Rectangle(left, top, width, height));
                        PicHotSpot[HsRef].Invalidate();
                        PicHotSpot[HsRef].MouseMove += new MouseEventHandler(Picture_NewPos);
                        //setting new position, also after a click with no move
                        PicHotSpot[HsRef].MouseUp += new MouseEventHandler(Picture_SetPos);
                        // The tooltip shows the marker's top-left corner relative to the preview
                        // in preview pixels, not the stored image position.
                        toolTip1.SetToolTip(this.PicHotSpot[HsRef], Convert.ToString(PicHotSpot[HsRef].Left - PicPreview.Left) + "," + Convert.ToString(PicHotSpot[HsRef].Top - PicPreview.Top));
                    }
                }
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Moves the marker and its label with the pointer while Dragging is set, with the label 15
		/// px above. Nothing is stored until Picture_SetPos.
		/// </summary>
		private void Picture_NewPos(object sender, MouseEventArgs e)
		{
			try
			{
                //If user has moved the hotspot
				if(Dragging==true)
				{
					Point myPos;
					myPos=new Point();
					Point LabelPos;
					LabelPos= new Point();

					// The active form's PointToClient is used because the markers are added to
					// that form's Controls, so both use the same coordinates.
					myPos = Form.ActiveForm.PointToClient(Control.MousePosition);
					LabelPos = Form.ActiveForm.PointToClient(Control.MousePosition);
					myPos.Offset(mousex,mousey);
                    LabelPos.Offset(mousex, mousey - 15);
					PicHotSpot[HsRef].Location=myPos;
					lblHsSel[HsRef].Location= LabelPos;
                    toolTip1.SetToolTip(this.PicHotSpot[HsRef], Convert.ToString(PicHotSpot[HsRef].Left - PicPreview.Left) + "," + Convert.ToString(PicHotSpot[HsRef].Top - PicPreview.Top));
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
        }

		/// <summary>
		/// Ends a hotspot drag and stores the new centre in image pixels in arrXpos and arrYpos;
		/// the file gets it only when XYPosWriter runs in a save.
		/// </summary>
		private void Picture_SetPos(object sender, MouseEventArgs e)
		{
			try
			{
                //false = Mouseup System
				Dragging=false;
				Form.ActiveForm.Capture= false;
				// An empty rectangle lifts the pointer limit set in picMD.
				Cursor.Clip = new Rectangle(0,0,0,0);
                toolTip1.SetToolTip(this.PicHotSpot[HsRef], Convert.ToString(PicHotSpot[HsRef].Left - PicPreview.Left) + "," + Convert.ToString(PicHotSpot[HsRef].Top - PicPreview.Top));
				Cursor.Current=System.Windows.Forms.Cursors.Default;
				xPos= PicHotSpot[HsRef].Left-PicPreview.Left + ConsHsWCen;
				yPos= PicHotSpot[HsRef].Top-PicPreview.Top + ConsHsWCen;
				// Example: marker Left 293 on the preview at 103 gives a centre of 200; with ratio
				// 5 that is 1000.
				PosChkX = xPos*ImgRatioX ;
				PosChkY = yPos*ImgRatioY;
                // A value outside the image is pulled 10 px inside: below 0 becomes 10 and above
                // BmapW becomes BmapW - 10, and Y works the same way with BmapH.
                if (PosChkX < 0)
                {
                    PosChkX = 10;
                }
                if (PosChkX > BmapW )
                {
                    PosChkX = BmapW - 10;
                }
                if (PosChkY < 0)
                {
                    PosChkY = 10;
                }
                if (PosChkY > BmapH)
                {
                    PosChkY = BmapH - 10;
                }
                //Finally setting of position.
				arrXpos[HsRef]= Convert.ToString(PosChkX);	
				arrYpos[HsRef]= Convert.ToString(PosChkY);
				lblHsSel[HsRef].Visible=true;
				lblHsSel[HsRef].BringToFront();
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
        #endregion

        #region "Reset & Delete"

		/// <summary>
		/// Puts the current marker back at the start point (359,139) with the default icon, drops
		/// any picked icon and clears the stored HotSpotImage at once. The hint and combo are reset
		/// only in the editor; they reach the file at the next save.
		/// </summary>
		private void btnHsReset_Click(object sender, EventArgs e)
		{
			try
			{
                if (HsRef != 0)
                {
                    PicHotSpot[HsRef].Location = new Point(359, 139);
                    PicHotSpot[HsRef].BringToFront();
                    lblHsSel[HsRef].Location = new Point(359, 124);
                    lblHsSel[HsRef].BringToFront();
                    PicHotSpot[HsRef].Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif");
                    PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21, 21, null, IntPtr.Zero);
                    xmlHsRmv = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotImage", 0, "");
                    lblHsDef.Visible = true;
                    strHs[HsRef] = "";
                    BmapHs[HsRef] = null;
                    txtHint.Text = "";
                    cmbSceneImage.Text = "---Select Scene Name---";
                    // The position is worked out as in btnHotSpot_Click: (359,139) is a centre of
                    // (266,49) in the preview, or (1330,245) with ratios of 5.
                    float PreviewPosX = PicHotSpot[HsRef].Left - PicPreview.Left + ConsHsWCen;
                    float PreviewPosY = PicHotSpot[HsRef].Top - PicPreview.Top + ConsHsWCen;
                    float ResetX = PreviewPosX * ImgRatioX;
                    float ResetY = PreviewPosY * ImgRatioY;
                    arrXpos[HsRef] = Convert.ToString(ResetX);
                    arrYpos[HsRef] = Convert.ToString(ResetY);
                }
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

		/// <summary>
		/// Removes the current hotspot. With two or more in the scene, the slot is marked free, its
		/// values are blanked and the lowest slot still in use is selected. With one or none, the
		/// scene is marked as having no hotspots and the editor is switched off.
		/// </summary>
		private void DelHotSpot_Click(object sender, EventArgs e)
		{
			try
			{
				if (HsRef!=0)
				{
                    NoHsImg = Convert.ToInt32(xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, "/HotSpot", 1));
                    // A count of 0 or 1 takes the else branch, which also writes No to the present
                    // flag.
                    if (NoHsImg != 0 && NoHsImg != 1)
                    {
                        // Only a visible marker has values in the file to blank; a hidden one is
                        // just cleared from the form.
                        if (PicHotSpot[HsRef].Visible == true)
                        {
                            xmlWriteHsP = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HsP", 0, "No");
                            xmlWriteHsNo = xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, "/HotSpot", 1, Convert.ToString(NoHsImg - 1));
                            xmlHsRmv = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotImage", 0, "");
                            xmlWriteHint = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Hint", 0, "");
                            xmlWriteVisibility = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotVisibility", 0, "");
                            xmlWriteLinkedSceneImg = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/LinkedSceneId", 0, "");
                            xmlWritePosX = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Position", 0, "");
                            xmlWritePosY = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Position", 1, "");
                        }
                        PicHotSpot[HsRef].Hide();
                        lblHsSel[HsRef].Hide();
                        BmapHs[HsRef] = null;
                        strHs[HsRef] = "";

                        // The search starts from slot 1, so after deleting slot 2 while slots 1
                        // and 3 are in use, slot 1 becomes current. HsId ends on the found slot
                        // and is used for the reads below.
                        for (i = 1; i <= 5; i++)
                        {
                            HsId = Convert.ToString(i);
                            HsP = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HsP", 0);
                            if (HsP == "Yes")
                            {
                                j = i;
                                break;
                            }
                        }
                        HsRef = j;
                        lblHsSel[j].Visible = true;
                        lblHsSel[j].BringToFront();
                        //readingdata 
                        txtHint.Text = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Hint", 0);
                        if (xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotVisibility", 0) == "Yes")
                        {
                            rdoYes.Checked = true;
                        }
                        else
                        {
                            rdoNo.Checked = true;
                        }
                        LinkScene = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/LinkedSceneId", 0);
                        if (LinkScene != "")
                        {
                            LinkSceneName = xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", LinkScene, "/PVImage", 4);
                            cmbSceneImage.Text = LinkSceneName;
                        }
                        else
                        {
                            cmbSceneImage.Text = "---Select Scene Name---";
                        }
                        ReadHsImg = xmlRW.xml_Hs_Read(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotImage", 0);
                        // As in picMD, a picked but unsaved icon of the found slot comes first,
                        // then the stored one, then the default.
                        if (BmapHs[HsRef] != null)
                        {
                            PicHsBox.Image = BmapHs[HsRef].GetThumbnailImage(21, 21, null, IntPtr.Zero);
                            PicHsBox.Refresh();
                            lblHsDef.Visible = false;
                        }
                        else if (ReadHsImg != "")
                        {
                            PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + ReadHsImg).GetThumbnailImage(21, 21, null, IntPtr.Zero);
                            PicHsBox.Refresh();
                            lblHsDef.Visible = false;
                        }
                        else
                        {
                            PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21, 21, null, IntPtr.Zero);
                            PicHsBox.Refresh();
                            lblHsDef.Visible = true;
                        }

                    }
                    else
                    {
                        NoHsImg = 0;
                        xmlWriteHsP = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HsP", 0, "No");
                        xmlWriteHsNo = xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, "/HotSpot", 1, Convert.ToString(NoHsImg));
                        xmlWriteHSPresent = xmlRW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, "/HotSpot", 0, "No");
                        xmlHsRmv = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotImage", 0, "");
                        xmlWriteHint = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Hint", 0, "");
                        xmlWriteVisibility = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/HotSpotVisibility", 0, "");
                        xmlWriteLinkedSceneImg = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/LinkedSceneId", 0, "");
                        xmlWritePosX = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Position", 0, "");
                        xmlWritePosY = xmlRW.xml_Hs_Update(Application.StartupPath + @"\temp\album.pvp", ImgId, HsId, "/Position", 1, "");
                        PicHotSpot[HsRef].Hide();
                        lblHsSel[HsRef].Hide();
                        BmapHs[HsRef] = null;
                        strHs[HsRef] = "";
                        txtHint.Text = "";
                        txtHint.Enabled = false;
                        rdoYes.Enabled = false;
                        rdoNo.Enabled = false;
                        cmbSceneImage.Text = "---Select Scene Name---";
                        cmbSceneImage.Enabled = false;
                        // HsRef 0 leaves no current slot, so SaveData and the scene-switch saves
                        // skip the full chain.
                        HsRef = 0;
                        lblChgHs.Enabled = false;
                        PicHsBox.Image = Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21, 21, null, IntPtr.Zero);
                        lblHsDef.Visible = true;
                    }
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
		#endregion

		/// <summary>
		/// Saves the current scene to the project file through the full writer chain and returns
		/// true, or returns false without saving when the hint check fails. Unlike a scene switch,
		/// it leaves the editor and the slot arrays as they are.
		/// </summary>
		public bool SaveData()
		{
            MatchHint = ReChkHint.Match(txtHint.Text);
            if (txtHint.Text != "" && (MatchHint).Success || txtHint.Text != "" && (txtHint.Text).Length > 30)
            {
                MessageBox.Show("Please enter valid characters for Hint," + "\r" + 
                    "It should be less than 30 characters !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                txtHint.Select();
                return false;
            }
            else
            {
                if (ImgRef != 0 && HsRef != 0)
                {
                    HSPresentWriter();
                    XYPosWriter();
                    HsPropsToArrays();
                    HintWriter();
                    VisibilityWriter();
                    LinkedSceneImgWriter();
                    HsImgChangeWriter();
                }
			    return true;
            }
		}

        #region "Form Close Activity"
		/// <summary>
		/// When disposing, it saves the scene first so edits made since the last switch reach the
		/// file, then disposes the created controls and bitmaps. Errors from the save or the
		/// disposal go to pvErr instead of leaving Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing )
				{
					SaveData();
                    //Dispose of Thumbnails
                    if (strAttribute != null)
                    {
                        foreach (string Tag in strAttributeArray)
                        {
                            if (Tag.Length != 0)
                            {
                                NoOfImg = Convert.ToInt32(Tag);
                                PicBox[NoOfImg].Image = null;
                                PicBox[NoOfImg].Dispose();
                            }
                        }
                    }
                    PicPreview.Image = null;
                    PicPreview.Dispose();
					//Dispose of Hotspots
					for (i=1;i<=5;i++)
					{
						// Only markers that have an image are disposed in this loop.
						if(PicHotSpot[i].Image!=null)
						{
							PicHotSpot[i].Dispose();
						}
					}
					//Dispose of Hs Label
					for (i=1;i<=5;i++)
					{
						lblHsSel[i].Dispose();
					}
					btnHotSpot.Dispose();
					DelHotSpot.Dispose();
					lblHint.Dispose();
					lblLinkedSceneImage.Dispose();
					lblVisibility.Dispose();
					txtHint.Dispose();
					cmbSceneImage.Dispose();
					rdoNo.Dispose();
					rdoYes.Dispose();
					PanelThumbnail.Dispose();
					PanelScroller.Dispose();
					Bmap.Dispose();
					PicLeftScroll.Dispose();
					PicRightScroll.Dispose();
					toolTip1.Dispose();
					grpAddHotSpot.Dispose();
					grpHotSpotProp.Dispose();
					btnHsReset.Dispose();
					lblHsDef.Dispose();
					lblChgHs.Dispose();
					PicHsBox.Dispose();
					//Dispose of Bmp Hs
					for (i=1;i<=5;i++)
					{
						if(BmapHs[i]!=null)
						{
							BmapHs[i].Dispose();
						}
					}
                    //Properly dispose thumbnails
                    if (strAttribute != null)
                    {
                        foreach (string Tag in strAttributeArray)
                        {
                            if (Tag.Length != 0)
                            {
                                NoOfImg = Convert.ToInt32(Tag);
                                if (PicBox[NoOfImg].Image != null)
                                {
                                    PicBox[NoOfImg].Dispose();
                                }
                            }
                        }
                    }
                    if (PicPreview.Image != null)
                    {
                        PicPreview.Dispose();
                    }
					(components).Dispose();
				}
				base.Dispose( disposing );
				GC.Collect();
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}
		#endregion

		/// <summary>
		/// Must run before any handler. It creates the arrays, the XML helper and the regex, builds
		/// all controls, fills the thumbnail strip and combo from the album's scene list and shows
		/// the first scene. The controls are placed only when the active form is named frmNav.
		/// </summary>
		public void HotSpot_Load()
		{
			try
			{
				// The tooltip is owned by components, so disposing the container releases it.
				components = new System.ComponentModel.Container();
				toolTip1 = new ToolTip(components);
				xmlRW = new xml_Update();
				ReChkHint = new Regex(HintPattern);

				// Thumbnails are indexed by scene id, and the hotspot slots run from 1 to 5, so
				// index 0 of the slot arrays stays empty.
				PicBox = new PictureBox[100];
				PicHotSpot = new PictureBox[6];
				lblHsSel = new Label[6];
				BmapHs = new Bitmap[6];
				arrXpos = new string[6];
				arrYpos = new string[6];
				arrHint = new string[6];
				arrVisibility = new string[6];
				arrLinkedScene = new string[6];
				arrLinkedSceneName = new string[6];
				arrLinkedSceneId = new string[6];
				strHs = new string[6];
				ChgXPos = new int[6];
				ChgYPos = new int[6];
				for (i=1;i<=5;i++)
				{
					arrXpos[i]="";
					arrYpos[i]="";
					arrHint[i]="";
					arrVisibility[i]="";
					arrLinkedScene[i]="";
					arrLinkedSceneName[i]="";
					arrLinkedSceneId[i]="";
					strHs[i]="";
				}
				// Half of the 21 px hotspot box, so positions are stored for its centre.
				ConsHsWCen=10;
				ConsHsRCen=10;

				// The album folder name comes from PreviewChooser.pvp, and every image path below
				// is built from it.
				AlbumName= xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\PreviewChooser.pvp" ,"","/AlbumName",0);
				// Lists the scene ids of album.pvp. It is null when there are none, and each later
				// loop checks it before using strAttributeArray.
				strAttribute= xmlRW.xml_Attribute_List(Application.StartupPath + @"\temp\album.pvp");

				// Thumbnail strip
				PicLeftScroll= new PictureBox();
				PicLeftScroll.Location= new Point(86,37);
				PicLeftScroll.Size= new Size(16,60);
				PicLeftScroll.Image= Image.FromFile(Application.StartupPath + @"/images/Left_Scroll.gif");
				PicLeftScroll.Click += new EventHandler(this.LeftScroll);

				PicRightScroll= new PictureBox();
				PicRightScroll.Location= new Point(649,37);
				PicRightScroll.Size= new Size(16,60);
				PicRightScroll.Image= Image.FromFile(Application.StartupPath + @"/images/Right_Scroll.gif");
				PicRightScroll.Click += new EventHandler(this.RightScroll);

				PanelScroller= new Panel();
				PanelScroller.Location= new Point(103,37);
				PanelScroller.Size= new Size(545,60);
				PanelScroller.BackgroundImage= Image.FromFile(Application.StartupPath + @"/images/TopBg.gif");

				PanelThumbnail= new Panel();
				PanelThumbnail.Location= new Point(0,0);
				// Starts 100 px wide and is widened below to 100 px per thumbnail.
				PanelThumbnail.Size= new Size(100,60);
				PanelThumbnail.BackgroundImage= Image.FromFile(Application.StartupPath + @"/images/TopBg.gif");
				PanelScroller.Controls.Add(PanelThumbnail);

				// Preview, the hotspots are placed on it in form coordinates.
				PicPreview= new PictureBox();
				PicPreview.Location= new Point(103,100);
				PicPreview.Size= new Size(545,120);
				PicPreview.BackColor= Color.LightSteelBlue;
				// StretchImage makes any image fill 545 by 120 px, which the ratio conversions
				// rely on.
				PicPreview.SizeMode= PictureBoxSizeMode.StretchImage;

				for (i=1;i<=5;i++)
				{
					PicHotSpot[i]= new PictureBox();
					PicHotSpot[i].Size= new Size(21,21);
					PicHotSpot[i].SizeMode= PictureBoxSizeMode.StretchImage;
					PicHotSpot[i].Tag= i;
					PicHotSpot[i].Visible= false;

					lblHsSel[i]= new Label();
					lblHsSel[i].Size= new Size(30,13);
					lblHsSel[i].Font= new Font("Verdana", 7f, FontStyle.Bold);
					lblHsSel[i].BackColor= Color.Yellow;
					// The labels read HS1 to HS5, after the slot number.
					lblHsSel[i].Text= "HS" + i;
					lblHsSel[i].Visible= false;
				}

				// Add, delete and reset
				grpAddHotSpot= new GroupBox();
				grpAddHotSpot.Location= new Point(120,365);
				grpAddHotSpot.Size= new Size(150,140);
				grpAddHotSpot.BackColor= Color.Transparent;
				grpAddHotSpot.Font= new Font("Verdana", 7f);
				grpAddHotSpot.Text= "HotSpot";

				btnHotSpot= new Button();
				btnHotSpot.Location= new Point(15,25);
				btnHotSpot.Size= new Size(120,25);
				btnHotSpot.FlatStyle= FlatStyle.System;
				btnHotSpot.Text= "Add HotSpot";
				btnHotSpot.Click += new EventHandler(this.btnHotSpot_Click);

				DelHotSpot= new Button();
				DelHotSpot.Location= new Point(15,60);
				DelHotSpot.Size= new Size(120,25);
				DelHotSpot.FlatStyle= FlatStyle.System;
				DelHotSpot.Text= "Delete HotSpot";
				DelHotSpot.Click += new EventHandler(this.DelHotSpot_Click);

				btnHsReset= new Button();
				btnHsReset.Location= new Point(15,95);
				btnHsReset.Size= new Size(120,25);
				btnHsReset.FlatStyle= FlatStyle.System;
				btnHsReset.Text= "Reset HotSpot";
				btnHsReset.Click += new EventHandler(this.btnHsReset_Click);

				grpAddHotSpot.Controls.Add(btnHotSpot);
				grpAddHotSpot.Controls.Add(DelHotSpot);
				grpAddHotSpot.Controls.Add(btnHsReset);

				// Properties of the selected hotspot, enabled once a hotspot is there.
				grpHotSpotProp= new GroupBox();
				grpHotSpotProp.Location= new Point(285,365);
				grpHotSpotProp.Size= new Size(330,140);
				grpHotSpotProp.BackColor= Color.Transparent;
				grpHotSpotProp.Font= new Font("Verdana", 7f);
				grpHotSpotProp.Text= "HotSpot Properties";

				lblHint= new Label();
				lblHint.Location= new Point(10,25);
				lblHint.Size= new Size(80,15);
				lblHint.Text= "Hint";

				txtHint= new TextBox();
				txtHint.Location= new Point(100,22);
				txtHint.Size= new Size(215,18);
				txtHint.BorderStyle= BorderStyle.FixedSingle;
				txtHint.Enabled= false;

				lblVisibility= new Label();
				lblVisibility.Location= new Point(10,52);
				lblVisibility.Size= new Size(80,15);
				lblVisibility.Text= "Visibility";

				rdoYes= new RadioButton();
				rdoYes.Location= new Point(100,48);
				rdoYes.Size= new Size(50,20);
				rdoYes.Text= "Yes";
				// Yes is the default visibility; rdoYes and rdoNo share the group box, so checking
				// one clears the other.
				rdoYes.Checked= true;
				rdoYes.Enabled= false;

				rdoNo= new RadioButton();
				rdoNo.Location= new Point(160,48);
				rdoNo.Size= new Size(50,20);
				rdoNo.Text= "No";
				rdoNo.Enabled= false;

				lblLinkedSceneImage= new Label();
				lblLinkedSceneImage.Location= new Point(10,79);
				lblLinkedSceneImage.Size= new Size(90,15);
				lblLinkedSceneImage.Text= "Linked Scene";

				cmbSceneImage= new ComboBox();
				cmbSceneImage.Location= new Point(100,76);
				cmbSceneImage.Size= new Size(215,20);
				// DropDownList lets the user choose only listed names, so a selection by the user
				// gives its position in SelectedIndex.
				cmbSceneImage.DropDownStyle= ComboBoxStyle.DropDownList;
				cmbSceneImage.Items.Add("---Select Scene Name---");
				cmbSceneImage.Enabled= false;

				PicHsBox= new PictureBox();
				PicHsBox.Location= new Point(100,106);
				PicHsBox.Size= new Size(21,21);
				PicHsBox.Image= Image.FromFile(Application.StartupPath + @"/images/HSpot.gif").GetThumbnailImage(21,21,null,IntPtr.Zero);

				lblHsDef= new Label();
				lblHsDef.Location= new Point(130,110);
				lblHsDef.Size= new Size(60,15);
				lblHsDef.Text= "(Default)";

				lblChgHs= new Label();
				lblChgHs.Location= new Point(200,110);
				lblChgHs.Size= new Size(110,15);
				lblChgHs.Font= new Font("Verdana", 7f, FontStyle.Underline);
				lblChgHs.Cursor= Cursors.Hand;
				lblChgHs.Text= "Change Icon";
				lblChgHs.Enabled= false;
				lblChgHs.Click += new EventHandler(this.lblChgHs_Click);
				lblChgHs.MouseEnter += new EventHandler(this.lblChgHs_MouseEnter);
				lblChgHs.MouseLeave += new EventHandler(this.lblChgHs_MouseLeave);

				grpHotSpotProp.Controls.Add(lblHint);
				grpHotSpotProp.Controls.Add(txtHint);
				grpHotSpotProp.Controls.Add(lblVisibility);
				grpHotSpotProp.Controls.Add(rdoYes);
				grpHotSpotProp.Controls.Add(rdoNo);
				grpHotSpotProp.Controls.Add(lblLinkedSceneImage);
				grpHotSpotProp.Controls.Add(cmbSceneImage);
				grpHotSpotProp.Controls.Add(PicHsBox);
				grpHotSpotProp.Controls.Add(lblHsDef);
				grpHotSpotProp.Controls.Add(lblChgHs);

				// One thumbnail a scene, 100 px apart, as the scroll handlers step. The linked
				// scene list follows the same order, which LinkedSceneImgWriter relies on.
				int FirstImg=0;
				NoOfImg=0;
				if (strAttribute!=null)
				{
					strAttributeArray= strAttribute.Split('|');
					foreach (string Tag in strAttributeArray)
					{
						if (Tag.Length!=0)
						{
							ImgRef= Convert.ToInt32(Tag);
							if (FirstImg==0)
							{
								FirstImg=ImgRef;
							}
							Img= xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp" ,Tag,"/PVImage",0);
							PicBox[ImgRef]= new PictureBox();
							// Thumbnail n of the strip sits at x = 100n + 5, so the first is at 5
							// and the second at 105, matching the 100 px scroll step.
							PicBox[ImgRef].Location= new Point(NoOfImg*100+5,5);
							PicBox[ImgRef].Size= new Size(90,50);
							PicBox[ImgRef].SizeMode= PictureBoxSizeMode.StretchImage;
							PicBox[ImgRef].BorderStyle= BorderStyle.FixedSingle;
							PicBox[ImgRef].Cursor= Cursors.Hand;
							PicBox[ImgRef].Tag= ImgRef;
							PicBox[ImgRef].Image= Image.FromFile(Application.StartupPath + @"/Pano_Album/" + AlbumName + @"/PV_Images/" + Img).GetThumbnailImage(90,50,null,IntPtr.Zero);
							toolTip1.SetToolTip(this.PicBox[ImgRef],"Click or drag to the preview to choose the scene");
							PicBox[ImgRef].Click += new EventHandler(this.PicBox_Click);
							PicBox[ImgRef].MouseDown += new MouseEventHandler(this.PicThumbMouseDown);
							PanelThumbnail.Controls.Add(PicBox[ImgRef]);
							// Index 4 of PVImage is the name shown; the same index is read back
							// when a stored link is displayed.
							cmbSceneImage.Items.Add(xmlRW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp" ,Tag,"/PVImage",4));
							NoOfImg++;
						}
					}
					// Example: 8 scenes give an 800 px strip inside the 545 px scroller, so
					// RightScroll can move it.
					PanelThumbnail.Width= NoOfImg*100;
				}
				// Selects the placeholder, so no link is chosen until the user picks one.
				cmbSceneImage.SelectedIndex= 0;

				if(Form.ActiveForm.Name == "frmNav")
				{
					Form.ActiveForm.Controls.Add(PicLeftScroll);
					Form.ActiveForm.Controls.Add(PanelScroller);
					Form.ActiveForm.Controls.Add(PicRightScroll);
					for (i=1;i<=5;i++)
					{
						// The markers and labels are added before the preview; Windows Forms draws
						// earlier controls on top, so the markers start above the image.
						Form.ActiveForm.Controls.Add(PicHotSpot[i]);
						Form.ActiveForm.Controls.Add(lblHsSel[i]);
					}
					Form.ActiveForm.Controls.Add(PicPreview);
					Form.ActiveForm.Controls.Add(grpAddHotSpot);
					Form.ActiveForm.Controls.Add(grpHotSpotProp);
					Form.ActiveForm.AccessibleDescription = "Hotspot";
				}

				// The first scene is shown as a click on its thumbnail shows it.
				ImgRef=0;
				// The thumbnail loop left ImgRef on the last scene id. With it reset to 0, the
				// call skips the save step and writes nothing for a scene not yet shown; FirstImg
				// 0 means the album has no scenes.
				if (FirstImg!=0)
				{
					PicBox_Click(PicBox[FirstImg],EventArgs.Empty);
				}
			}
			catch(Exception error)
			{
				pvErr.GetException(error);
			}
		}

	}
}
