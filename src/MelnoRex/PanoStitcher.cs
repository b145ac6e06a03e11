/*
 * Loads several images into draggable boxes, lays them out left to right, aligns neighbours by
 * matching a column of pixels, tunes each image's brightness, contrast and saturation, and blends
 * them into one panorama that is written as JPEG and shown in a preview form. The ArrayList Array
 * holds the boxes in the order that stitching reads as left to right, Counter tracks how many it
 * holds, and Ratio converts on-screen box sizes back to bitmap pixels. The steps must run in
 * order: open, auto align (which sets isAligned), stitch (which fills imgPano and writes
 * preview\stitch.jpg), then save or preview. Right_Click walks that order one step per click, and
 * isSaved drives the save prompts in New and Exit.
 */
namespace MelnoRex
{
		#region " Class Declarations "
			using System;
			using System.Drawing;
			using System.Drawing.Imaging;
			using System.Drawing.Drawing2D;
			using System.Windows.Forms;
			using System.ComponentModel;
			using System.Collections;
			using System.Net.Sockets;
			using System.Text;
			using System.Diagnostics;
			using System.IO;
			using System.Text.RegularExpressions;
			using DragExtenderProvider;
			using BlackPortion;
			using XMLRW;
			using BrightnessContrastSaturation;
			using previewBrowser;
			using _BELTAZA_Error;
		#endregion

		public class PanoStitcher : System.Windows.Forms.Form
		{
			ImageHeader imgHeader;
			xml_Update xmlRead;
			DragExtender dragExtender1;
			/// <summary>
			/// Open, remove and remove all keep this equal to Array.Count. Most actions refuse to
			/// run while it is below 2.
			/// </summary>
			int Counter=0;
			/// <summary>
			/// It only ever increases, so each box gets a unique imgStitchN name even after
			/// removals. Remove, bring to front and the adjust handlers find boxes by that name.
			/// </summary>
			int nameCounter=0;
			/// <summary>
			/// Holds the cursor position inside a box when the left button went down.
			/// imgStitch_onMouseMove uses it as the drag anchor.
			/// </summary>
			int mouseDownX=0;
			int mouseDownY=0;
			/// <summary>
			/// Turns an on-screen box size or position back into bitmap pixels. Open sets 2 because
			/// boxes are shown at half size. Zoom in halves it and zoom out doubles it. Auto align
			/// and stitch set it to 1 after resizing the boxes to their bitmaps.
			/// </summary>
			float Ratio;
			/// <summary>
			/// Holds the image PictureBoxes. Stitching treats index order as left-to-right order,
			/// with index 0 as the leftmost box and the last index as the rightmost; auto align
			/// sorts by Left to make that hold.
			/// </summary>
			ArrayList Array;
			/// <summary>
			/// Holds "full" or "half" once a New menu item succeeds. Form_Load shows "Half
			/// Panorama" for anything other than "full". Stitch and preview take the half-panorama
			/// path only for exactly "half".
			/// </summary>
			public string panoramaType="";
			/// <summary>
			/// Only auto align sets this. mnuAlignHorizontal_Click clears it, and opening images
			/// calls that method, so each newly opened set needs an auto align before stitch will
			/// run.
			/// </summary>
			bool isAligned = false;
			/// <summary>
			/// Tells Form_Closed whether the close came through Exit_Click. Any other close ends
			/// the whole application.
			/// </summary>
			bool isExitClicked=false;
			/// <summary>
			/// Becomes false after stitch or auto align and stays so until a save dialog is
			/// confirmed. New and Exit offer to save while it is false.
			/// </summary>
			bool isSaved = true;
			/// <summary>
			/// Name of the box picked by right click or by the adjust list. The remove, z-order and
			/// image adjustment handlers act on the box with this name.
			/// </summary>
			string selectedImage;
			ContextMenu mnuContextMenu;
			PV_Error pvErr;
			Panel panelPano;
			Panel panelImages;
			Panel panelProgressBar;
			PictureBox imgPano;
			PictureBox imgProgressBar;
			PictureBox imgHelp;
			PictureBox imgRightButton;
			PictureBox imgLeftButton;
			PictureBox imgMinimizeButton;
			PictureBox imgOpenButton;
			PictureBox imgZoomButton;
			PictureBox imgAdjustButton;
			PictureBox imgAlignButton;
			PictureBox imgStitchButton;
			Label lblFooter;
			Label lblSubTitle;
			OpenFileDialog OFD;
			SaveFileDialog SFD;
			ToolTip TT;
			System.Windows.Forms.Timer timer1;
			Panel panelAdjust;
			ContextMenu mnuContextMenuFile;
			ContextMenu mnuContextMenuAction;
			ContextMenu mnuContextMenuHelp;
			PictureBox imgMenuFile;
			PictureBox imgMenuAction;
			PictureBox imgMenuHelp;
			MenuItem mnuItemNew;
			MenuItem mnuItemNewFull;
			MenuItem mnuItemNewHalf;
			MenuItem mnuItemOpen;
			MenuItem mnuItemSave;
			MenuItem mnuItemExit;
			MenuItem mnuItemZoomIn;
			MenuItem mnuItemZoomOut;
			MenuItem mnuItemAdjust;
			MenuItem mnuItemAutoAlign;
			MenuItem mnuItemStitch;
			MenuItem mnuItemRemoveAll;
			MenuItem mnuItemBugReport;
			MenuItem mnuItemAboutPV;
		 	Label lblProgress = new Label();	
			Label lblTitle= new Label();
			ComboBox lstAdjust  = new ComboBox();
			/// <summary>
			/// Form_Load moves the form to this screen position. Whoever creates the form sets it
			/// before the form is shown.
			/// </summary>
			public int posX=0;
			public int posY=0;
			int lastMatchCol;
			/// <summary>
			/// Last slider values seen. The brightness and contrast handlers compare a new slider
			/// value with these only to choose the direction of a fixed step. 1028 is the centre of
			/// those sliders' 0 to 2056 range.
			/// </summary>
			int brightnessValue=1028;
			int contrastValue=1028;
			int saturationValue=0;
			/// <summary>
			/// Stitch computes this for a half panorama narrower than 8:1. Preview_Click writes it
			/// into the preview page, and sets it to 179 for wider strips.
			/// </summary>
			int panmax;
			TrackBar TrackBrightness = new TrackBar();
			TrackBar TrackContrast = new TrackBar();
			TrackBar TrackSaturation = new TrackBar();
			
			/// <summary>
			/// Widens the progress box by one pixel per tick and wraps it back to 1 pixel once it
			/// is wider than its panel, so the bar sweeps across again and again. With the 15 ms
			/// interval, a 415-pixel panel takes about 6 seconds to cross.
			/// </summary>
			private void Timer_Tick(System.Object sender, System.EventArgs e) 
			{
				try
				{
						imgProgressBar.Width = imgProgressBar.Width + 1;
						if (imgProgressBar.Width > panelProgressBar.Width)
						{
							imgProgressBar.Width = 1;
						}						
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}
		
			private void Logo_Click(object sender, System.EventArgs e)
			{
				try
				{
					Process.Start("about:blank");					
					Help.ShowHelp(this,"http://www.vendor.example");
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}			
			}

			/// <summary>
			/// The hover image is images/ plus the box's Name plus _down.gif, so each button made
			/// by CreateButton needs gif files named after its Name. A missing file goes to pvErr
			/// instead of breaking the hover.
			/// </summary>
			private void MouseEnterButton(object sender, System.EventArgs e)
			{
				try
				{
					((PictureBox)sender).Image = Image.FromFile(Application.StartupPath+"/images/"+ ((PictureBox)sender).Name.ToString() +"_down.gif");
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
				
			}
			
			/// <summary>
			/// Restores the _up.gif image that CreateButton loaded as the resting state.
			/// </summary>
			private void MouseLeaveButton(object sender, System.EventArgs e)
			{
				try
				{
					((PictureBox)sender).Image =Image.FromFile(Application.StartupPath+"/images/"+ ((PictureBox)sender).Name.ToString() + "_up.gif");				
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}						
			}
		
			/// <summary>
			/// The arrow buttons use the opposite pair: _up while hovered and _down at rest,
			/// matching the _down image InitializeComponent gives them.
			/// </summary>
			private void Left_MouseEnter(object sender, System.EventArgs e)
			{
				try
				{
					imgLeftButton.Image =Image.FromFile(Application.StartupPath+"/images/imgLeftButton_up.gif");															
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			private void Left_MouseLeave(object sender, System.EventArgs e)
			{			
				try
				{
					imgLeftButton.Image =Image.FromFile(Application.StartupPath+"/images/imgLeftButton_down.gif");										
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}			
			}
			
			private void Right_MouseEnter(object sender, System.EventArgs e)
			{
				try
				{
					imgRightButton.Image =Image.FromFile(Application.StartupPath+"/images/imgRightButton_up.gif");															
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			private void Right_MouseLeave(object sender, System.EventArgs e)
			{			
				try
				{
					imgRightButton.Image =Image.FromFile(Application.StartupPath+"/images/imgRightButton_down.gif");										
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}			
			}
			
			/// <summary>
			/// With at least two images, this lays the boxes out in a row again through
			/// mnuAlignHorizontal_Click. That also clears isAligned, so a new auto align is needed
			/// before stitching.
			/// </summary>
			private void Left_Click(object sender, System.EventArgs e)
			{
				try
				{			
					if(Counter<2)
					{
						MessageBox.Show("Click NEXT to start","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
					mnuAlignHorizontal_Click(null,null);					
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}	
			}

			/// <summary>
			/// Picks the next step from the current state, one per click. Under two images it opens
			/// files, then it aligns, then it stitches while imgPano is empty, and once a panorama
			/// exists it saves.
			/// </summary>
			private void Right_Click(object sender, System.EventArgs e)
			{			
				try
				{
				if(Counter<2)
				{					
					imgOpenButton_Click(null,null);				
				}
				else if(!isAligned)
				{
					imgAlignButton_Click(null,null);										
				}
				else if(imgPano.Image == null)
				{				
					imgStitchButton_Click(null,null);				
				}			
				else
				{				
					Save_Click(null,null);								
				}
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}			
			}

			/// <summary>
			/// Shows the attached context menu just below the 10-pixel-high hot spot as soon as the
			/// pointer enters, so these boxes act like a menu bar without a click.
			/// </summary>
			private void imgMenuFile_MouseEnter(object sender, System.EventArgs e)
		   {
			   try
			   {
				   Point p = new Point(0,13);
				   imgMenuFile.ContextMenu.Show(imgMenuFile,p);   
			   }
				
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
		   }

		   private void imgMenuAction_MouseEnter(object sender, System.EventArgs e)
			{
				try
				{
					Point p = new Point(0,13);
					imgMenuAction.ContextMenu.Show(imgMenuAction,p);   				
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}	

		   private void imgMenuHelp_MouseEnter(object sender, System.EventArgs e)
			{
				try
				{
					Point p = new Point(0,13);
					imgMenuHelp.ContextMenu.Show(imgMenuHelp,p);   				
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}	

		   /// <summary>
		   /// Each chosen file becomes a PictureBox added to panelImages and appended to Array, and
		   /// after the loop all boxes are laid out in a row. AccessibleDescription keeps the full
		   /// path, which btnReset_Click reloads. AccessibleName keeps the file name, which the
		   /// adjust list shows and matches on.
		   /// </summary>
		   private void imgOpenButton_Click(System.Object sender, System.EventArgs e) 
			{
				try
				{
				OFD =new OpenFileDialog();
				OFD.InitialDirectory = Application.StartupPath;
				OFD.Filter = "Image Files (*.jpg)|*.jpg|(*.bmp)|*.bmp|(*.gif)|*.gif";
				OFD.Multiselect = true;
				if(OFD.ShowDialog()==DialogResult.OK)
				{				
					PictureBox pic;				
					int i;
					Bitmap bmp=null;
					for(i=0; i<= OFD.FileNames.Length-1 ;i++)
					{
						pic = new PictureBox();
						pic.Location= new Point(0,0);						
						pic.Size = new Size(5,5);			
						pic.Cursor = Cursors.SizeAll;
						pic.BackColor = Color.Black;					
						pic.AccessibleDescription = OFD.FileNames[i];
						pic.Name = "imgStitch" + (nameCounter++).ToString();						
						pic.AccessibleName = System.IO.Path.GetFileName(OFD.FileNames[i]);							
						pic.ContextMenu = mnuContextMenu;			
						pic.SizeMode = PictureBoxSizeMode.StretchImage;
						// The stream is opened read-only with shared read access. It is closed at
						// the end of the iteration, after the decoded image has been copied.
						FileStream imgStream = new FileStream(OFD.FileNames[i],FileMode.Open,FileAccess.Read,FileShare.Read);					
						// A copy, so the image needs no open stream, in 32bppArgb whatever the file's
						// format (a GIF is 8bpp indexed), which auto align reads.
						Image img = Bitmap.FromStream(imgStream);
						bmp = new Bitmap(img);
						img.Dispose();
																									
						// Wide images are shrunk in steps that keep their aspect. For example,
						// 2400x1800 becomes 600x450, 1800x1200 becomes 600x400, and a 1200-wide
						// image is halved.
						if(bmp.Width > 2000 )						
						{
							bmp = new Bitmap(bmp,new Size(bmp.Width/4,bmp.Height/4));								
						}					
						if(bmp.Width > 1500 )						
						{
							bmp = new Bitmap(bmp,new Size(bmp.Width/3,bmp.Height/3));								
						}
						if(bmp.Width > 1000 )						
						{
							bmp = new Bitmap(bmp,new Size(bmp.Width/2,bmp.Height/2));																							
						}
						pic.Image = bmp;
						TT.SetToolTip(pic,System.IO.Path.GetFileName(OFD.FileNames[i]));
						
						// Boxes are shown at half the bitmap size, which is why Ratio becomes 2.
						// Stitching multiplies by Ratio to get back to pixels.
						pic.Size = new Size(pic.Image.Width/2,pic.Image.Height/2);
						Ratio = 2;
						panelImages.Controls.Add(pic);						
						// Array order equals load order until auto align re-sorts it. Counter
						// mirrors Array.Count; nameCounter, which no removal lowers, names each
						// box imgStitchN.
						Array.Insert(Counter,pic);
						Counter++;										
						// These handlers make a left drag move the box and a right click open the
						// image menu.
						pic.MouseDown +=new MouseEventHandler(imgStitch_onMouseDown);
						pic.MouseMove +=new MouseEventHandler(imgStitch_onMouseMove);
												
						imgStream.Close();				
					}
					// Lays every box out 5 pixels to the right of the one before and clears
					// isAligned.
					mnuAlignHorizontal_Click(sender,e);						
				}			

				OFD.Dispose();
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
		   }
		
			/// <summary>
			/// Swaps the panorama panel for the adjust panel and fills the list from Array in index
			/// order. Setting Text to the first entry selects it in the drop-down list, which
			/// raises SelectedIndexChanged and so runs lstAdjust_Click for that image.
			/// </summary>
			private void imgAdjustButton_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(Counter<2)
					{
						MessageBox.Show("Open atleast 2 images","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
						return;
					}
					panelAdjust.Visible=true;
					panelPano.Visible = false;
					imgHelp.Visible=false;
					lblFooter.Visible = false;
					lstAdjust.Items.Clear();
					for(int i=0; i<= Array.Count-1 ;i++)
					{					
						lstAdjust.Items.Add(((PictureBox)Array[i]).AccessibleName);
					}
					lstAdjust.Text = lstAdjust.Items[0].ToString();												
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}
	
			private void imgAlignButton_Click(object sender, System.EventArgs e)
			{			
				try
				{
					mnuAutoAlign_Click(sender,e);									
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			 /// <summary>
			 /// Blends the aligned boxes into one 24-bit bitmap. Positions are scaled back to
			 /// pixels, and the canvas spans the first box's left edge to the last box's right edge
			 /// but only the rows that every image covers. Each later image is drawn over the one
			 /// before with an alpha ramp across their overlap. The result is watermarked, shown in
			 /// imgPano and written to preview\stitch.jpg with header data that depends on
			 /// panoramaType.
			 /// </summary>
			 private void imgStitchButton_Click(object sender, System.EventArgs e) 
			{				
				try
				{
				if(Counter<2)
				{									   
					MessageBox.Show("Open atleast 2 images for stitching","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);						
					return;
				}				

				if(!isAligned)
				{
					MessageBox.Show("Align the Images before stitching","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;							
				}							

				int i;
				BitmapData pixelData=new BitmapData();
				int left=0;
				int right=0;
				int overlap=0;
				int transparency=0;
				
				// The cursor goes back to the arrow both at the end and in the catch block.
				this.Cursor = Cursors.WaitCursor;

				panelAdjust.Visible=false;	
				// Cleared first, so if anything below throws, imgPano stays empty and Right_Click
				// still treats stitching as the next step.
				imgPano.Image = null;
						
				int align=0;
				// Scales positions and sizes back by the zoom Ratio so drawing happens at bitmap
				// pixel size. It then shifts everything so the first image sits at Left 0.
				for(i=0; i<=Array.Count-1 ;i++)
				{
					((PictureBox)Array[i]).Width = (int)(((PictureBox)Array[i]).Width * Ratio);
					((PictureBox)Array[i]).Height = (int)(((PictureBox)Array[i]).Height * Ratio);
					((PictureBox)Array[i]).Top = (int)(((PictureBox)Array[i]).Top * Ratio);
					((PictureBox)Array[i]).Left = (int)(((PictureBox)Array[i]).Left * Ratio);
				
					// Every box shifts by box 0's Left, so box 0 ends at 0 and the gaps between
					// boxes keep their scaled widths. For example, with Ratio 2, lefts 10 and 260
					// become 20 and 520, then 0 and 500.
					if(i==0)
					{
						align = ((PictureBox)Array[i]).Left;
						((PictureBox)Array[i]).Left = 0;
					}
					else
					{
						((PictureBox)Array[i]).Left = ((PictureBox)Array[i]).Left - align ;
					}					
				}						
								
				// The boxes now show at bitmap size, so later zoom steps start from Ratio 1.
				Ratio=1;
								
				// top ends as the lowest top edge and bottom as the highest bottom edge. The
				// pano keeps only the rows that every image covers.
				int top=((PictureBox)Array[Array.Count-1]).Top;
				int bottom=((PictureBox)Array[Array.Count-1]).Top + ((PictureBox)Array[Array.Count-1]).Height;				
											
				// For example, three images 300 rows high with tops 0, 10 and 4 give top 10 and
				// bottom 300, so the panorama is 290 rows high.
				for(i=0; i<=Array.Count-2 ; i++)
				{						
					if(top < ((PictureBox)Array[i]).Top)
						top = ((PictureBox)Array[i]).Top;
				
					if(bottom > ((PictureBox)Array[i]).Top + ((PictureBox)Array[i]).Height)
						bottom = ((PictureBox)Array[i]).Top + ((PictureBox)Array[i]).Height;																	
				}
		
				// For example, boxes at 0 and 550 with the last one 600 wide give endRight 1150.
				// After the 5 pixels subtracted below, the canvas is 1145 pixels wide.
				int startLeft=((PictureBox)Array[0]).Left;
				int endRight= ((PictureBox)Array[Array.Count-1]).Left + ((PictureBox)Array[Array.Count-1]).Width;	
				
									
				int shiftUp;
				
				// The canvas has no alpha channel. The alpha written into each overlap only
				// controls how that image mixes with what is already drawn.
				Bitmap pano = new Bitmap(endRight-startLeft-5,bottom-top,PixelFormat.Format24bppRgb);		

				Graphics g = Graphics.FromImage(pano);
				
				// shiftUp counts the rows of this image that lie above the shared top. Drawing at
				// y = -shiftUp cuts them off, so the shared top row lands on canvas row 0.
				if(top>=((PictureBox)Array[0]).Top)
				{
					shiftUp=  top - ((PictureBox)Array[0]).Top ;
				}
				else
				{
					shiftUp=  0 ;
				}
			
				// The first image is drawn unblended at x 0 as the base layer.
				Bitmap bmp = (Bitmap)((PictureBox)Array[0]).Image;
				g.DrawImage(bmp,0,-shiftUp,bmp.Width,bmp.Height);

				for(i=1; i<= Array.Count-1 ; i++)  
				{
					// For example, a previous box at 0 that is 500 wide, with this one at 400,
					// gives left 400, right 500 and overlap 100. An overlap of 0 or less means the
					// two do not touch.
					left = ((PictureBox)Array[i]).Left-startLeft ;
					right = ((PictureBox)Array[i-1]).Left + ((PictureBox)Array[i-1]).Width ;
					overlap = right - left ;						
					if(top>=((PictureBox)Array[i]).Top)
					{
						shiftUp=  top - ((PictureBox)Array[i]).Top ;
					}
					else
					{
						shiftUp=  0 ;
					}
					// No overlap with the previous image. This one is drawn unblended at its own
					// size, and the loop goes on to the later images.
					if(overlap < 1 )
					{
						g.DrawImage(((PictureBox)Array[i]).Image,left,-shiftUp,((PictureBox)Array[i]).Image.Width,((PictureBox)Array[i]).Image.Height);
						continue;
					}
					// The 32bppArgb copy gives an alpha byte at offset 3 of each 4-byte pixel.
					// The blend loop writes that byte.
					Bitmap clone = ((Bitmap)((PictureBox)Array[i]).Image).Clone(new RectangleF(0,0,((PictureBox)Array[i]).Width,((PictureBox)Array[i]).Height),System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					bmp = new Bitmap(clone);				
					clone.Dispose();
					// Only the first overlap columns are locked. The overlap never extends past
					// them, because the loop stops at right.
					pixelData = bmp.LockBits(new Rectangle(0,0,overlap,bmp.Height),ImageLockMode.ReadWrite,bmp.PixelFormat);
					
					for(int j=0; j< bmp.Height; j++)
					{
						unsafe 
						{ 
							byte* row = (byte*)pixelData.Scan0 + ( j* pixelData.Stride);
							for (int k=0; k < bmp.Width; k++)
							{
								if(right <= (left + k))
								{
									break;
								}
								
								// Alpha ramps across the overlap from transparent at this image's
								// left edge to opaque where the previous image ends. For example,
								// with left=400, right=500 and overlap=100: k=0 gives 255,
								// inverted to alpha 0, and k=50 gives 127, inverted to alpha 128.
								transparency = (right-(left+k))*255 / overlap ; 

								transparency =  255 - transparency ;
						
								*(row + (k*4+3)) = (byte)transparency;//Alpha  
							}
						}
					}

					// The pixel changes are committed and the copy is drawn with per-pixel alpha
					// over the earlier images. Only the copy is disposed, and the box keeps its
					// own image.
					bmp.UnlockBits(pixelData);
					g.DrawImage(bmp,left,-shiftUp,bmp.Width,bmp.Height);
					bmp.Dispose();
				
				}
				g.Save();
				g.Dispose();

				// A full panorama replaces pano with a clone of its whole area and disposes the
				// bitmap that was drawn on.
				if(panoramaType=="full")
				{
					Bitmap drawn = pano;
					pano  = pano.Clone(new Rectangle(0,0,pano.Width,pano.Height),pano.PixelFormat);
					drawn.Dispose();
				}

				// The bitmap returned by AddWaterMark replaces pano, both for display and for the
				// file.
				WaterMark wm= new WaterMark();
				pano = wm.AddWaterMark(pano);

				// imgPano keeps the bitmap as it is at this point, and Save_Click writes that
				// bitmap. Only the value returned by SetData below goes to stitch.jpg.
				imgPano.Image = pano;				
				imgPano.Refresh();
				
				imgHeader = new ImageHeader();
								
				// A half panorama narrower than eight times its height gets panmax as text, and a
				// wider one gets "179". A full panorama gets "f".
				if(panoramaType=="half")
				{
					double per;													
					if(imgPano.Image.Width < imgPano.Image.Height * 8)
					{
						// The division keeps its fraction. For example, 1200x400 gives
						// 120000/3200 = 37.5. Then 37.5*3.6 = 135, 180-135 = 45, so panmax = -45.
						// A 1600x400 image gives per 50 and panmax 0.
						per = pano.Width*100d / ( pano.Height * 8 );
						
						// Wide strips subtract 50 first. For example, 2400x400 gives per 75, then
						// 25*3.6 = 90, so panmax is 90.
						if(per >= 50 )
						{
							per = per - 50;
							panmax = (int)( per * 3.6);
						}
						else
						{
							panmax = (int)( per * 3.6);
							panmax = 180 - panmax;
							panmax = panmax * -1;
						}
						pano  = imgHeader.SetData(pano,panmax.ToString());																
					}
					else
					{				
						pano = imgHeader.SetData(pano,"179");
					}
				}
				else
				{
					pano = imgHeader.SetData(pano,"f");
				}

				// Preview_Click and imgPano_Click both read this file. FileMode.Create overwrites
				// it on every successful stitch.
				FileStream fs = new FileStream(Application.StartupPath+"\\preview\\stitch.jpg",FileMode.Create);
				SaveJPEG(pano,fs);				
				fs.Close();

				imgPano.Cursor = Cursors.Hand;								
				this.Cursor = Cursors.Arrow;
				imgPano.BorderStyle = BorderStyle.FixedSingle;		
				panelPano.Visible = true;
				imgHelp.Visible=false;
				isSaved = false;
				lblFooter.Visible = true;

				System.GC.Collect();
				}
				catch(Exception ex)
				{
					// An ArgumentException arises, for example, when the Bitmap constructor gets a
					// height of zero or less because bottom is not below top, which means the
					// images share no rows. It is shown as an alignment message instead of going
					// to pvErr.
					if(ex.GetType().ToString()=="System.ArgumentException")
					{
						MessageBox.Show("Image Alignment not proper\nPlease realign the images and stitch ","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Warning);						
						this.Cursor = Cursors.Arrow;
						return;
					}
					this.Cursor = Cursors.Arrow;
					pvErr.GetException(ex);
				}
			}
																
			 /// <summary>
			 /// The zoom button is one 86-pixel-wide image. A press in its left 45 pixels zooms in,
			 /// and anywhere else zooms out.
			 /// </summary>
			 private void Zoom_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
			{
				try
				{
					if(e.X < 45)
					{
						imgZoomIn_Click(null,null);	
					}
					else
					{
						imgZoomOut_Click(null,null);
					}
				}
				catch(Exception ex)
				{												
					pvErr.GetException(ex);
				}
			}	

			 /// <summary>
			 /// Doubles each box's size and position, shifts all boxes by box 0's new position so
			 /// that box 0 sits at 0,0, and halves Ratio. From the Ratio of 2 set on open, three
			 /// zoom-ins are allowed (1, then 0.5, then 0.25) before the check refuses.
			 /// </summary>
			 private void imgZoomIn_Click(object sender, System.EventArgs e) 
			{
				try
				{
				
				if(Counter<1)
				{
					MessageBox.Show("No Images selected for stitching","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;				
				}

				if(Ratio<.5)												
				{					 				
					MessageBox.Show("Maximum ZoomIn","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}						

				int i;
				int left=0;
				int top=0;

				for(i=0;i<= Array.Count-1 ;i++)
				{	
					((PictureBox)Array[i]).Width = ((PictureBox)Array[i]).Width + ((PictureBox)Array[i]).Width ;
					((PictureBox)Array[i]).Height = ((PictureBox)Array[i]).Height + ((PictureBox)Array[i]).Height ;
					((PictureBox)Array[i]).Top = ((PictureBox)Array[i]).Top + ((PictureBox)Array[i]).Top ;
					((PictureBox)Array[i]).Left = ((PictureBox)Array[i]).Left + ((PictureBox)Array[i]).Left ;

					if(i==0)
					{
						left = ((PictureBox)Array[i]).Left;
					}
					((PictureBox)Array[i]).Left = ((PictureBox)Array[i]).Left - left;
					if(i==0)
					{
						top = ((PictureBox)Array[i]).Top;
					}
					((PictureBox)Array[i]).Top = ((PictureBox)Array[i]).Top - top;
				}
				Ratio = Ratio/2;
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			 /// <summary>
			 /// Halves sizes and positions with integer division, shifts box 0 to 0,0 and doubles
			 /// Ratio. From Ratio 2 it allows 4 and then 8. Odd values lose a pixel: a width of 301
			 /// becomes 150 and zooms back in to 300.
			 /// </summary>
			 private void imgZoomOut_Click(object sender, System.EventArgs e) 
			 {
				 try
				 {
				if(Counter<1)
				{
					MessageBox.Show("No Images selected for stitching","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);
					return;				
				}
				if(Ratio>4)												
				{					 				
					MessageBox.Show("Maximum ZoomOut","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Error);
					return;
				}						

				int i;
				int left=0;
				int top=0;
				for(i=0;i<= Array.Count-1 ;i++)
				{					
					((PictureBox)Array[i]).Width = ((PictureBox)Array[i]).Width / 2 ;
					((PictureBox)Array[i]).Height = ((PictureBox)Array[i]).Height / 2 ;
					((PictureBox)Array[i]).Top = ((PictureBox)Array[i]).Top / 2 ;
					((PictureBox)Array[i]).Left = ((PictureBox)Array[i]).Left / 2 ;
					if(i==0)
					{
						left = ((PictureBox)Array[i]).Left;
					}
					((PictureBox)Array[i]).Left = ((PictureBox)Array[i]).Left - left;
					if(i==0)
					{
						top = ((PictureBox)Array[i]).Top;
					}
					((PictureBox)Array[i]).Top = ((PictureBox)Array[i]).Top - top;					
				}
				Ratio = Ratio*2;
					}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
		   }

			private void imgStitch_onMouseDown(object sender,MouseEventArgs e)
			{				
				try
				{
					// Right click records the target, then opens the image menu. Left click
					// selects the image in the adjust list and anchors dragging.
					if(e.Button.ToString()== "Right")
					{
						Point p = new Point(e.X,e.Y);
						selectedImage = ((PictureBox)sender).Name;					
						((PictureBox)sender).ContextMenu.Show((PictureBox)sender,p);
					}
					else
					{
						// Setting the list text selects this image's entry, which runs
						// lstAdjust_Click to border the box and make it selectedImage.
						lstAdjust.Text = ((PictureBox)sender).AccessibleName;
						mouseDownX = e.X;
						mouseDownY = e.Y;				
					}
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// e.X and e.Y are relative to the box, which moves with each step, so adding their
			/// offset from the anchor keeps the grabbed point under the cursor. For example, anchor
			/// 10,10 and a move event at 14,12 move the box 4 right and 2 down.
			/// </summary>
			private void imgStitch_onMouseMove(object sender,MouseEventArgs e)
			{
				try
				{	
					if(e.Button.ToString() == "Left")
					{					
						((PictureBox)sender).Top = ((PictureBox)sender).Top + (e.Y-mouseDownY);
						((PictureBox)sender).Left = ((PictureBox)sender).Left + (e.X-mouseDownX);
						Application.DoEvents();								
						Application.DoEvents();			
					}
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}										
			
			/// <summary>
			/// After the box is removed, the adjust list is rebuilt from Array and its first entry
			/// is selected while any image remains. The adjust panel is hidden once fewer than two
			/// images are left.
			/// </summary>
			private void mnuRemove_Click(object sender, System.EventArgs e)
			{
				try
				{
				int i;
				int j=Array.Count;
				for(i=0;i<= j-1;i++)
				{
					// Removes only the first box whose name matches. Names are unique because
					// nameCounter increases on each open.
					if(((PictureBox)Array[i]).Name == selectedImage)
					{
						((PictureBox)Array[i]).Dispose();
						Array.RemoveAt(i);
						Counter --;
						break;
					}
				}

				
				lstAdjust.Items.Clear();
				for(i=0; i<= Array.Count-1 ;i++)
				{					
					lstAdjust.Items.Add(((PictureBox)Array[i]).AccessibleName);
				}

				if(Counter>0)
				{
					lstAdjust.Text = lstAdjust.Items[0].ToString();												
				}
				if(Array.Count<2)
				{					
					if(panelAdjust.Visible)
						panelAdjust.Visible= false;
				}
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}
			
			/// <summary>
			/// Disposes and removes index 0 as many times as Array held items at the start. Array
			/// and Counter end empty, and the rebuilt list has no entries.
			/// </summary>
			private void mnuRemoveAll_Click(object sender, System.EventArgs e)
			{
				try
				{
				int i;
				int j=Array.Count;
				for(i=0;i<= j-1;i++)
				{	
					((PictureBox)Array[0]).Dispose();
					Array.RemoveAt(0);
					Counter --;				
				}
				
				lstAdjust.Items.Clear();
				for(i=0; i<= Array.Count-1 ;i++)
				{					
					lstAdjust.Items.Add(((PictureBox)Array[i]).AccessibleName);
				}
				
				if(Array.Count<2)
				{					
				if(panelAdjust.Visible)
					panelAdjust.Visible= false;
				}
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			
			/// <summary>
			/// Changes only the drawing order in panelImages. Array order, which stitching uses,
			/// stays the same.
			/// </summary>
			private void mnuBringToFront_Click(object sender, System.EventArgs e)
			{
				try
				{
				for(int i=0;i<= Array.Count-1 ;i++)
				{					
					if(((PictureBox)Array[i]).Name == selectedImage)
					{
						((PictureBox)Array[i]).BringToFront();
						break;
					}
				}			
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			private void mnuSendToBack_Click(object sender, System.EventArgs e)
			{
				try
				{
				for(int i=0;i<= Array.Count-1 ;i++)
				{					
					if(((PictureBox)Array[i]).Name == selectedImage)
					{
						((PictureBox)Array[i]).SendToBack();
						break;
					}
				}			
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}
				
			/// <summary>
			/// Gives every box the Top of box 0 and leaves the Lefts alone.
			/// </summary>
			private void mnuAlignTop_Click(object sender, System.EventArgs e)
			{
				try
				{
				for(int i=0;i<= Array.Count-1 ;i++)
				{					
					((PictureBox)Array[i]).Top =((PictureBox)Array[0]).Top;
				}						
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// In Array order, each box goes 5 pixels right of the previous box's right edge, so no
			/// two boxes overlap. Each is brought to the front in turn, which leaves the last one
			/// on top.
			/// </summary>
			private void mnuAlignHorizontal_Click(object sender, System.EventArgs e)
			{
				try
				{
				for(int i=1;i<= Array.Count-1 ;i++)
				{					
					((PictureBox)Array[i]).Left =((PictureBox)Array[i-1]).Left + ((PictureBox)Array[i-1]).Width + 5 ;
					((PictureBox)Array[i]).BringToFront();
				}
				isAligned = false;
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			public PanoStitcher()
			{
				InitializeComponent();
			}

			private void Minimize_Click(object sender, System.EventArgs e)
			{			
				try
				{
					this.WindowState = FormWindowState.Minimized;
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// panoramaType and the subtitle change only when New_Click returns true, meaning the
			/// user did not cancel.
			/// </summary>
			private void NewFull_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(New_Click(null,null))
					{
						panoramaType="full";
						lblSubTitle.Text="Full Panorama";	
					}
				}								
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}	
			}

			private void NewHalf_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(New_Click(null,null))
					{
						panoramaType="half";
						lblSubTitle.Text="Half Panorama";	
					}
				}			
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// Returns false when the user cancels the save prompt, or chooses Yes but leaves the
			/// save dialog without saving so that isSaved is still false. Otherwise it removes
			/// every image, clears the panorama, opens the file dialog and marks the work saved.
			/// The caller then sets panoramaType.
			/// </summary>
			private bool New_Click(object sender, System.EventArgs e)
			{
				try
				{
					if(!isSaved)
					{	
						DialogResult dResult = MessageBox.Show("Do you want to Save the stitched Image","galroTia",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
						if(dResult==DialogResult.Yes)
						{
							Save_Click(null,null);
							if(!isSaved)
								return false;
		
						}
						else if(dResult==DialogResult.Cancel)
						{
							return false;
						}
					}
					mnuRemoveAll_Click(null,null);
					imgPano.Image=null;
					Array.Clear();
					Counter=0;
					imgOpenButton_Click(null,null);
					isSaved=true;	
					return true;
				}			
				catch(Exception Ex)
				{
					pvErr.GetException(Ex);
					return false;
				}
			}
			
			/// <summary>
			/// Writes imgPano's bitmap as JPEG at quality 70 through SaveJPEG. isSaved becomes true
			/// only when the dialog returns OK, and New_Click and Exit_Click check it after calling
			/// this.
			/// </summary>
			private void Save_Click(object sender, System.EventArgs e)
			{
				try
				{
				if(imgPano.Image==null)
				{
					MessageBox.Show("First stitch the Image before saving","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);						
					return;
				}
				SFD =new SaveFileDialog();
				SFD.InitialDirectory = Application.StartupPath;
				SFD.Filter = "Image Files (*.jpg)|*.jpg";
				OFD.Multiselect = false;
				if(SFD.ShowDialog()==DialogResult.OK)
				{					
				FileStream fs = new FileStream(SFD.FileName,FileMode.Create);
				SaveJPEG((Bitmap)imgPano.Image,fs);
				fs.Close();		
				isSaved = true;
				}			
				SFD.Dispose();
				}
				catch(Exception Ex)
				{	
					pvErr.GetException(Ex);				
				}
			}
			
			/// <summary>
			/// Uses the same save prompt as New_Click. On the way out, isExitClicked tells
			/// Form_Closed not to end the application.
			/// </summary>
			private void Exit_Click(object sender, System.EventArgs e)
			{
				try
				{
				if(!isSaved)
				{	
					DialogResult dResult = MessageBox.Show("Do you want to Save the stitched Image","galroTia",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
					if(dResult==DialogResult.Yes)
					{
						Save_Click(null,null);
						if(!isSaved)
							return ;	
					}
					else if(dResult==DialogResult.Cancel)
					{
						return ;
					}				
				}
				isExitClicked=true;	
				// Stores "close:" plus the form's left and top in the process-wide
				// SafeTopLevelCaptionFormat property, for example "close:120,80".
				Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
				this.Close();
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}
				
			/// <summary>
			/// Opens preview\stitch.jpg through Help.ShowHelp. The file comes from the last stitch,
			/// not from imgPano.
			/// </summary>
			private void imgPano_Click(object sender, System.EventArgs e)
			{			
				try
				{
				if(imgPano.Image ==null )
				{
					MessageBox.Show("No Image selected","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Error);						
					return;
				}
				Help.ShowHelp(this,Application.StartupPath + "\\preview\\stitch.jpg");	
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// A half panorama narrower than 8:1 is drawn at the left edge of a black strip exactly
			/// eight times as wide as it is high, and saved as preview\pano.jpg. For example, a
			/// 1200x400 stitch gives a 3200x400 strip. Wider half panoramas and all full ones are
			/// copied to pano.jpg unchanged. Half panoramas also get panmax written into
			/// preview\s.htm, and htmlFile tells the browser form which page to use.
			/// </summary>
			private void Preview_Click(object sender, System.EventArgs e)
			{				
				try
				{					
					if(imgPano.Image ==null )
					{
						MessageBox.Show("No Image selected for Preview","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Error);						
						return;
					}				
					Browser pv=new Browser();					
					if(panoramaType=="half")
					{				
						if(imgPano.Image.Width < imgPano.Image.Height * 8)
						{
							FileStream fs = new FileStream(Application.StartupPath +"\\preview\\stitch.jpg",FileMode.Open);
							Bitmap bmp = (Bitmap)Bitmap.FromStream(fs);
							fs.Close();
							
							Size sz= new Size (bmp.Height * 8, bmp.Height) ;					
							
							Image imgMap = Image.FromFile(Application.StartupPath +"/images/black.jpg");												
							
							Bitmap strip = new Bitmap(imgMap,sz);
							imgMap.Dispose();
							Graphics g = Graphics.FromImage(strip);
							g.DrawImage(bmp,new RectangleF(0,0,bmp.Width,bmp.Height));
							g.Save();
							g.Dispose();
							bmp.Dispose();

							FileStream fs1 = new FileStream(Application.StartupPath +"\\preview\\pano.jpg",FileMode.Create);
							SaveJPEG(strip,fs1);
							fs1.Close();
							strip.Dispose();
							System.GC.Collect(); 
						}
						else
						{
							System.IO.File.Copy(Application.StartupPath +"\\preview\\stitch.jpg",Application.StartupPath +"\\preview\\pano.jpg",true);
							// Matches the "179" header that stitch writes for such strips.
							panmax = 179;
						}

						StreamReader reader = new StreamReader(Application.StartupPath +"\\preview\\s.htm");
						string str = reader.ReadToEnd();							
						reader.Close();
						string strRet;									
						// The greedy (.*) runs to the last > on the line holding the tag, and
						// everything it matches is replaced, so nothing that must be kept may
						// follow the tag on that line.
						strRet=Regex.Replace(str,"<param name=panmax value=(.*)>","<param name=panmax value="+ panmax +">",RegexOptions.Multiline);							
						StreamWriter writer = new StreamWriter(Application.StartupPath +"\\preview\\s.htm");
						writer.Write(strRet);				
						writer.Close();
						pv.htmlFile= "s";
					}
					else
					{												
						System.IO.File.Copy(Application.StartupPath +"\\preview\\stitch.jpg",Application.StartupPath +"\\preview\\pano.jpg",true);
						pv.htmlFile="n";						
					}					
					pv.ShowDialog();
				}	
				
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// Sorts Array by Left and resizes every box to its bitmap with Top 0. Then, for each
			/// neighbouring pair, it finds the column of the left image where column 1 of the right
			/// image fits best, and sets the right box's Left from it. A middle-half slice of that
			/// column is compared at every vertical position of every candidate column.
			/// </summary>
			private void mnuAutoAlign_Click(object sender, System.EventArgs e)
			{	
				if(Counter<2)
				{									   
					MessageBox.Show("Open atleast 2 images","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);						
					return;
				}			
				try
				{					
				this.Cursor = Cursors.WaitCursor;
				int i,j;
				Color[] Scanline;
				// Swaps whenever a later box lies left of position i, which puts the leftmost
				// remaining box at i. For example, lefts 300, 0, 150 become 0, 300, 150 and then
				// 0, 150, 300.
				for(i=0; i<= Array.Count-2;i++)
				{	
				    Application.DoEvents();
					for(j=i;j<=Array.Count-1;j++)
					{
						if(((PictureBox)Array[i]).Left > ((PictureBox)Array[j]).Left)	
						{		
							object temp=  Array[i];							
							Array[i] = Array[j];
							Array[j] = temp;							
						}
					}
				}  
				int x, y, r, k;
				int matches=0; 
				int bestMatches=0;								 
				int bestX=0;   				
				
				int bppModifier;
				Ratio=1;
				BitmapData pixelData=new BitmapData();
				((PictureBox)Array[0]).Width = ((PictureBox)Array[0]).Image.Width;
				((PictureBox)Array[0]).Height = ((PictureBox)Array[0]).Image.Height;
				((PictureBox)Array[0]).Top =0;
					
				// Bytes per pixel, taken from image1's format. Images as loaded by open are
				// 32bppArgb, so it is 4. image2 is locked in image1's format, so the same offsets
				// apply to both.
				bppModifier = 3;
				for(i=1; i<= Array.Count-1 ;i++)
				{
					Bitmap image1=(Bitmap)((PictureBox)Array[i]).Image;
					Bitmap image2=(Bitmap)((PictureBox)Array[i-1]).Image;		
					
					if(image1.PixelFormat.ToString()== "Format32bppArgb")
					{
						bppModifier = 4; // cater for 32bpp images			
					}
					if(image1.PixelFormat.ToString()== "Format24bppRgb")
					{
						bppModifier = 3; 
					}					
					((PictureBox)Array[i]).Top =0;
					((PictureBox)Array[i]).Width = image1.Width;
					((PictureBox)Array[i]).Height = image1.Height;

					// The probe is rows start to start+length-1 of column 1 of image1; the offset
					// bppModifier skips pixel 0. Each pixel is read as B, G and R at byte offsets
					// 0, 1 and 2. For example, a 400-row image gives rows 100 to 299, which is 200
					// pixels.
					int start = image1.Height / 4;
					int length = image1.Height/2 ;
					Scanline =new Color[length];
					Rectangle cloneRect = new Rectangle(0, 0, 2, image1.Height - 1);									
					pixelData = image1.LockBits(cloneRect, ImageLockMode.ReadWrite, image1.PixelFormat);
							
					for(k=0; k< length; k++)
					{
						unsafe 
						{ 						
							byte* row = (byte*)pixelData.Scan0 + ((start+k) * pixelData.Stride);					
							Scanline[k] = Color.FromArgb(*(row + (bppModifier+2)),*(row + (bppModifier+1)),*(row + (bppModifier))); 									
						}
					}
					image1.UnlockBits(pixelData);		
					matches=0;
					bestMatches=0;
					// bestX ends as the image2 column where the probe matched most, and after the
					// search image1's Left becomes the previous Left + bestX - 1. For example,
					// bestX 501 with a previous box at 0 gives Left 500, a 100-pixel overlap with
					// a 600-wide neighbour. Only the column is used: the row offset found is not
					// kept, and every Top stays 0.
					bestX=0;
					cloneRect = new Rectangle(0, 0, image2.Width, image2.Height);									
					pixelData = image2.LockBits(cloneRect, ImageLockMode.ReadWrite, image1.PixelFormat);					
															
					// Columns run from image2's right edge leftward to just past a third of its
					// width. For each column, the probe slides from row Height/5 down to the last
					// row where it fits, counting pixels whose R, G and B each differ by less than
					// 30.
					for(x=image2.Width - 1 ; x> image2.Width/3 ;x--)
					{
						for (y=image2.Height/5 ; y <= image2.Height - length ;y++)
						{
							for(r=y; r < y+length; r++)
							{
								unsafe 
								{ 						
									byte* row = (byte*)pixelData.Scan0 + (r * pixelData.Stride);
									Color sl = Scanline[r-y];
									if (*(row + ((x * bppModifier) + 2)) < sl.R+30 && *(row + ((x * bppModifier) + 2)) > sl.R-30 
										&& (*(row + ((x * bppModifier) + 1)) < sl.G+30) && (*(row + ((x * bppModifier) + 1)) > sl.G-30)
										&& (*(row + ((x * bppModifier))) < sl.B+30) && (*(row + ((x * bppModifier))) > sl.B-30))  
										matches++;
								}
							}
							if (matches > bestMatches)
							{
								bestMatches = matches;
								bestX = x;
								// For example, a 200-pixel probe ends the search at 195 or more
								// matches.
								if ( matches >= length - 5 ) // 5 pixels tolerance at most
								{
									// A near-perfect match in the last 20 columns is moved to
									// Width-20, so the two images overlap by at least 21 columns.
									if(x > image2.Width-20)
									{
										bestX = image2.Width-20;
									}
									// Setting x to 0 also ends the outer loop, because its
									// condition x > Width/3 then fails.
									x=0; // jump out the loop
									break;
								}
							}
							matches=0;
						}
					}
					((PictureBox)Array[i]).Left =((PictureBox)Array[i-1]).Left + bestX-1 ;
					image2.UnlockBits(pixelData);
				}
				lastMatchCol = 50;
				this.Cursor = Cursors.Arrow;	
				// Stitch now accepts the layout, and the work is marked unsaved.
				isAligned  = true;
				isSaved = false;
				MessageBox.Show("Auto Align Completed.","galroTia",MessageBoxButtons.OK,MessageBoxIcon.Information);						
				}
				catch(Exception Ex)
				{
					Cursor.Show();
					pvErr.GetException(Ex);
				}
			}	

			/// <summary>
			/// Borders the box whose file name is selected, clears the border on all others, makes
			/// the bordered box selectedImage and puts the sliders back at their centres. If two
			/// images share a file name, both get the border and the later one in Array becomes
			/// selectedImage.
			/// </summary>
			private void lstAdjust_Click(object sender, System.EventArgs e)
			{
				for(int i=0; i<= Array.Count-1 ;i++)
				{					
					if(((PictureBox)Array[i]).AccessibleName == lstAdjust.Text)
					{						
						((PictureBox)Array[i]).BorderStyle = BorderStyle.FixedSingle ;
						selectedImage = ((PictureBox)Array[i]).Name;
						((PictureBox)Array[i]).Focus();
						// The stored values are reset before the sliders, so the ValueChanged
						// handlers raised by the slider resets see the new value equal to the
						// stored one and take no brightness or contrast step. The saturation
						// handler runs with factor 1.
						brightnessValue=1028;
						contrastValue=1028;
						saturationValue=0;
						TrackBrightness.Value= 1028;
						TrackContrast.Value=1028;
						TrackSaturation.Value=0;
					}
					else
					{
						((PictureBox)Array[i]).BorderStyle = BorderStyle.None ;
					}
				}				
			}

			/// <summary>
			/// Swaps the selected image with the one before it, both in Left position and in Array,
			/// so the stitch order follows. The loop starts at 1, so the first entry, which has
			/// nothing before it, is never moved.
			/// </summary>
			private void btnLeft_Click(object sender, System.EventArgs e)
			{
				for(int i=1; i<= Array.Count-1 ;i++)
				{					
					if(((PictureBox)Array[i]).AccessibleName == lstAdjust.Text)
					{
						int left = ((PictureBox)Array[i]).Left ;
						((PictureBox)Array[i]).Left =((PictureBox)Array[i-1]).Left;
						((PictureBox)Array[i-1]).Left =left;
						PictureBox swap = (PictureBox)Array[i] ;
						Array[i] =Array[i-1];
						Array[i-1] = swap;
						((PictureBox)Array[i-1]).Focus();
						break;
					}
				}
				for(int i=0; i<= Array.Count-1 ;i++)
				{						
					((PictureBox)Array[i]).Controls.Clear();					
				}			
			}

			/// <summary>
			/// Mirrors btnLeft_Click using the next box. The loop stops at the second-last entry,
			/// so the last one is never moved right.
			/// </summary>
			private void btnRight_Click(object sender, System.EventArgs e)
			{
				for(int i=0; i<= Array.Count-2 ;i++)
				{					
					if(((PictureBox)Array[i]).AccessibleName == lstAdjust.Text)
					{
						int left = ((PictureBox)Array[i]).Left ;
						((PictureBox)Array[i]).Left =((PictureBox)Array[i+1]).Left;
						((PictureBox)Array[i+1]).Left =left;
						PictureBox swap = (PictureBox)Array[i] ;
						Array[i] =Array[i+1];
						Array[i+1] = swap;
						((PictureBox)Array[i+1]).Focus();
						break;
					}
				}
				for(int i=0; i<= Array.Count-1 ;i++)
				{						
					((PictureBox)Array[i]).Controls.Clear();					
				}
			}

			/// <summary>
			/// Replaces the selected box's image with a copy adjusted by a fixed step. The break
			/// leaves i at the matching index, which the lines after the step use.
			/// </summary>
			private void setBrightness(object sender,System.EventArgs e)
			{
				try
				{
					Bitmap bmp = null;
					int i;
					for(i=0; i<= Array.Count-1 ;i++)
					{					
						if(((PictureBox)Array[i]).Name == selectedImage)
						{
							bmp = new Bitmap(((PictureBox)Array[i]).Image);
							break;
						}
					}

					// Only the direction of the slider move matters. Each change steps brightness
					// by a fixed 2 on a copy of the current image, so the effects accumulate. A
					// value already stored (the sliders set back to their centres) steps nothing.
					if(((TrackBar)sender).Value>brightnessValue)
					{
						BCS.Brightness(bmp,2);	
					}
					else if(((TrackBar)sender).Value<brightnessValue)
					{
						BCS.Brightness(bmp,-2);
					}	
					((PictureBox)Array[i]).Image.Dispose();
					((PictureBox)Array[i]).Image =bmp;				
					((PictureBox)Array[i]).Refresh();
					this.brightnessValue = ((TrackBar)sender).Value;
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}	
	
			private void setContrast(object sender, System.EventArgs e)
			{
				try
				{
					Bitmap bmp = null;
					int i;
					for(i=0; i<= Array.Count-1 ;i++)
					{					
						if(((PictureBox)Array[i]).Name == selectedImage)
						{
							bmp = new Bitmap(((PictureBox)Array[i]).Image);
							break;
						}
					}

					// Follows the brightness scheme with a step of 5.
					if(((TrackBar)sender).Value>contrastValue)
					{
						BCS.Contrast(bmp,5);	
					}
					else if(((TrackBar)sender).Value<contrastValue)
					{
						BCS.Contrast(bmp,-5);
					}	
					((PictureBox)Array[i]).Image.Dispose();
					((PictureBox)Array[i]).Image =bmp;				
					((PictureBox)Array[i]).Refresh();
					this.contrastValue = ((TrackBar)sender).Value;
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}	

			/// <summary>
			/// Unlike brightness and contrast, saturation uses the absolute slider value each time,
			/// applied to a copy of the already-adjusted image. The bitmap BCS.Saturation returns
			/// becomes the box image.
			/// </summary>
			private void setSaturation(object sender, System.EventArgs e)
			{
				try
				{
					Bitmap bmp = null;
					int i;
					for(i=0; i<= Array.Count-1 ;i++)
					{					
						if(((PictureBox)Array[i]).Name == selectedImage)
						{
							bmp = new Bitmap(((PictureBox)Array[i]).Image);
							break;
						}
					}

					// Maps the slider range -1028..1028 onto a factor of about 0..2, 1 at the
					// centre. For example, 1+1028*25/25600 is 2.0039.
					bmp = BCS.Saturation(bmp,(float)(1 + ((TrackBar)sender).Value * 25/25600d));						
					
					((PictureBox)Array[i]).Image.Dispose();
					((PictureBox)Array[i]).Image =bmp;				
					((PictureBox)Array[i]).Refresh();
					this.saturationValue = ((TrackBar)sender).Value;
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}	

			/// <summary>
			/// The stored values are reset before the sliders for the same reason as in
			/// lstAdjust_Click. The selected image is then reloaded from its file path and scaled
			/// to its current size, which drops all adjustments.
			/// </summary>
			private void btnReset_Click(object sender, System.EventArgs e)
			{
				try
				{
					brightnessValue=1028;
					contrastValue=1028;
					saturationValue=0;
					TrackBrightness.Value= 1028;
					TrackContrast.Value=1028;
					TrackSaturation.Value=0;

					for(int i=0; i<= Array.Count-1 ;i++)
					{					
						if(((PictureBox)Array[i]).Name == selectedImage)
						{														
							// The original is reloaded at the size it was opened at (shrunk if wide).
							Image img = Image.FromFile(((PictureBox)Array[i]).AccessibleDescription);
							((PictureBox)Array[i]).Image = new Bitmap(img,((PictureBox)Array[i]).Image.Size);
							img.Dispose();
							break;
						}
					}
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}	

			/// <summary>
			/// Encodes the bitmap as JPEG into the given stream with a single quality parameter of
			/// 70. The caller owns and closes the stream.
			/// </summary>
			private void SaveJPEG(Bitmap theBitMap, FileStream stream)  
			{  
				//Getting the CodecInfo class for the JPEG codec.  
				ImageCodecInfo CodecInfo = GetEncoderInfo("image/jpeg");  

				//When saving a JPEG file, GDI+ needs a list of EncoderParameters;  
				//here it holds a single quality parameter.  
				System.Drawing.Imaging.Encoder encoder = 
				System.Drawing.Imaging.Encoder.Quality;

			   	EncoderParameter encoderParams;  
				EncoderParameters encoderParameters = new EncoderParameters(1);  
			
				// GDI+ JPEG quality runs from 0 to 100.
				long Quality=70;
				encoderParams = new EncoderParameter(encoder,Quality); 
				encoderParameters.Param[0] =encoderParams;
				theBitMap.Save(stream, CodecInfo,encoderParameters); 

			} 

			/// <summary>
			/// Places a button at xPosition+155 on row 230 at 86x63 and wires its hover images by
			/// name. The five calls in InitializeComponent use offsets 0 to 340 in steps of 85,
			/// which puts the buttons side by side.
			/// </summary>
			private void CreateButton(PictureBox ctlName,string imageName, int xPosition)
			{
				try
				{
				ctlName.Name = imageName;
				ctlName.Location = new Point(xPosition+155,230);
				ctlName.Size = new System.Drawing.Size(86,63);
				ctlName.Cursor = Cursors.Hand;

				ctlName.Image = Image.FromFile(Application.StartupPath+"/images/"+imageName+"_up.gif");
				Controls.Add(ctlName);
				
				ctlName.MouseEnter += new EventHandler(MouseEnterButton);
				ctlName.MouseLeave += new EventHandler(MouseLeaveButton);
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}
			}

			/// <summary>
			/// Applies posX and posY and sets the subtitle from panoramaType as the form first
			/// appears.
			/// </summary>
			private void Form_Load(object sender, System.EventArgs e)
			{
				this.Left = posX;
				this.Top = posY;
				if(panoramaType=="full")
				{
					lblSubTitle.Text="Full Panorama";
				}
				else
				{
					lblSubTitle.Text="Half Panorama";
				}
			}
						
			/// <summary>
			/// ShowDialog runs the form's own message loop, so this entry point needs no
			/// Application.Run.
			/// </summary>
			public static void Main()
			{
				PanoStitcher stitcher = new PanoStitcher();
				stitcher.ShowDialog();
			}
		
			private void mnuItemAboutPV_Click(object sender, System.EventArgs e)
			{
				Splash.Form1 about=new Splash.Form1();
				about.ShowDialog();
			}
			
			/// <summary>
			/// Closing by any route other than Exit_Click ends the application.
			/// </summary>
			private void Form_Closed(object sender, System.EventArgs e)
			{
				if(!isExitClicked)
				{
					Application.Exit();						
				}		
			}

			/// <summary>
			/// Returns the first installed encoder with the given MIME type, or null when none
			/// matches.
			/// </summary>
			private static ImageCodecInfo GetEncoderInfo(String mimeType)  
			{  
				int j;  
				ImageCodecInfo[] encoders;  
				encoders = ImageCodecInfo.GetImageEncoders();  
				for(j = 0; j < encoders.Length; ++j)  
				{  
					if(encoders[j].MimeType == mimeType)  
						return encoders[j];  
				}  
				return null;  
				}  
			/// <summary>
			/// Fills the [body], [fromemail] and [computername] placeholders of bugreport-temp.rss
			/// with the error log text, a value read from the profile file and the machine name. It
			/// then writes bugreport.htm and opens it through Help.ShowHelp.
			/// </summary>
			private void mnuItemBugReport_Click(object sender, System.EventArgs e)
			{
				StreamReader sr = new StreamReader(Application.StartupPath + "\\PVErrorLog.txt");
				string s = sr.ReadToEnd();
				sr.Close();
				string fromEmail = xmlRead.xml_Scene_Read(Application.StartupPath +"\\resources\\pvp\\profile.pvp","","/PVUserProfile",6);
				string localComputer = SystemInformation.ComputerName;
				sr = new StreamReader(Application.StartupPath + "\\bugreport-temp.rss");
				string report = sr.ReadToEnd();
				sr.Close();
				report = report.Replace("[body]",s);
				report = report.Replace("[fromemail]",fromEmail);
				report = report.Replace("[computername]",localComputer);
				StreamWriter sw = new StreamWriter(Application.StartupPath + "\\bugreport.htm");
				sw.Write(report);
				sw.Close();
				Process.Start("about:blank");					
				Help.ShowHelp(this,Application.StartupPath + "\\bugreport.htm");
				
			}
			/// <summary>
			/// Builds the form's shape. Pixels that differ from the top-left pixel are collected
			/// row by row as 1-pixel-high rectangles. For example, a row T O O T O gives one
			/// rectangle at x 1 of width 2 and another at x 4 of width 1.
			/// </summary>
			private static System.Drawing.Drawing2D.GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
			{
				// Create GraphicsPath for our bitmap calculation
				GraphicsPath graphicsPath = new GraphicsPath();

				// Use the top left pixel as our transparent color
				Color colorTransparent = bitmap.GetPixel(0, 0);

				// This is to store the column value where an opaque pixel is first found.
				// This value will determine where we start scanning for trailing opaque pixels.
				int colOpaquePixel = 0;

				// Go through all rows (Y axis)
				for (int row = 0; row < bitmap.Height; row++)
				{
					// Reset value
					colOpaquePixel = 0;

					// Go through all columns (X axis)
					for (int col = 0; col < bitmap.Width; col++)
					{
						// If this is an opaque pixel, mark it and search for anymore trailing behind
						if (bitmap.GetPixel(col, row) != colorTransparent)
						{
							// Opaque pixel found, mark current position
							colOpaquePixel = col;

							// Create another variable to set the current pixel position
							int colNext = col;


							// Starting from current found opaque pixel, search for anymore opaque pixels
							// trailing behind, until a transparent pixel is found
							for (colNext = colOpaquePixel; colNext < bitmap.Width; colNext++)
								if (bitmap.GetPixel(colNext, row) == colorTransparent)
									break;

							// Form a rectangle for line of opaque pixels found and add it to our graphics path
							graphicsPath.AddRectangle(new Rectangle(colOpaquePixel, row, colNext - colOpaquePixel, 1));

							// No need to scan the line of opaque pixels just found
							col = colNext;
						}
					}
				}

				// Return calculated graphics path
				return graphicsPath;
			}

			#region Windows Form Designer generated code
			/// <summary>
			/// Builds every control in code. The form is borderless, its Region comes from the
			/// background image through CalculateControlGraphicsPath, and the drag extender lets
			/// the form be moved by dragging it. Array, pvErr and the ToolTip are created here,
			/// before any handler can use them. The File, Action and Help menus are context menus
			/// shown on hover. The brightness and contrast sliders run 0 to 2056 centred at 1028,
			/// and the saturation slider runs -1028 to 1028 centred at 0.
			/// </summary>
			private void InitializeComponent()
			{					
				try
				{
				
				AutoScaleBaseSize = new System.Drawing.Size(5, 13);
				BackgroundImage= Image.FromFile(Application.StartupPath+"/images/bglaptop.gif");
				Size = new System.Drawing.Size(729, 573);
				FormBorderStyle = FormBorderStyle.None;
				Text = "galroTia";		
				GraphicsPath g = CalculateControlGraphicsPath((Bitmap)BackgroundImage);					
				Region = new Region(g);			
				
				Icon = new System.Drawing.Icon(Application.StartupPath+"\\images\\galrotia.ico");
				Load +=new EventHandler(Form_Load);
				Closed +=new EventHandler(Form_Closed);
				
				dragExtender1 = new DragExtender();
				dragExtender1.Form = this;
				dragExtender1.SetDraggable(this,true);
				Array = new ArrayList();
				pvErr = new PV_Error();
				TT = new ToolTip();				
				xmlRead = new xml_Update();
				
				PictureBox logo=new PictureBox();
				logo = new PictureBox();
				logo.Location = new System.Drawing.Point(15,15);
				logo.Size = new Size(36,28);
				logo.Cursor = Cursors.Hand;
				logo.BackColor = Color.Transparent;				
				Controls.Add(logo);
				logo.Click +=new EventHandler(Logo_Click);	
				
				imgMinimizeButton = new PictureBox();			
				imgMinimizeButton.Size = new Size(20,15);
				imgMinimizeButton.Location = new System.Drawing.Point(638,3);
				imgMinimizeButton.Cursor = Cursors.Hand;	
				imgMinimizeButton.BackColor = Color.Transparent;
								
				TT.SetToolTip(imgMinimizeButton,"Minimize");
						
				Controls.Add(imgMinimizeButton);
				imgMinimizeButton.Click +=new EventHandler(Minimize_Click);	
				
				PictureBox imgClose = new PictureBox();			
				imgClose.Size = new Size(20,15);
				imgClose.Location = new System.Drawing.Point(658,3);
				imgClose.Cursor = Cursors.Hand;
				imgClose.BackColor = Color.Transparent;
				
				TT.SetToolTip(imgClose,"Exit");				
				
				Controls.Add(imgClose);
				imgClose.Click +=new EventHandler(Exit_Click);

				PictureBox buttonSave=new PictureBox();
				buttonSave.Size = new System.Drawing.Size(24,65);
				buttonSave.Location = new System.Drawing.Point(42,340);
				buttonSave.Cursor = Cursors.Hand;
				buttonSave.BackColor = Color.Transparent;

				TT.SetToolTip(buttonSave,"Save");
				Controls.Add(buttonSave);				
				buttonSave.Click +=new EventHandler(Save_Click);	

				PictureBox imgPreview=new PictureBox();
				imgPreview.Size = new System.Drawing.Size(28,60);
				imgPreview.Location = new System.Drawing.Point(20,438);
				imgPreview.Cursor = Cursors.Hand;
				imgPreview.BackColor = Color.Transparent;

				TT.SetToolTip(imgPreview,"Preview");
				Controls.Add(imgPreview);
				imgPreview.Click +=new EventHandler(Preview_Click);

				imgHelp = new PictureBox();
				imgHelp.Size = new System.Drawing.Size(472, 137);
				imgHelp.Location = new System.Drawing.Point(127, 385);					
				imgHelp.Image= Image.FromFile(Application.StartupPath+"/images/stitchinghelp.gif");
				imgHelp.BackColor = Color.Transparent;
				Controls.Add(imgHelp);

				Font f = new Font("Verdana",10,FontStyle.Bold);	
				lblTitle = new Label();
				lblTitle.Size = new System.Drawing.Size(400,20);
				lblTitle.Location = new System.Drawing.Point(160,330);
				lblTitle.BackColor = Color.Transparent;
				lblTitle.Text= "360Pano Stitcher";
				lblTitle.Font = f;
				lblTitle.ForeColor = Color.White;
				lblTitle.TextAlign = ContentAlignment.MiddleCenter;
				Controls.Add(lblTitle);

				f = new Font("Verdana",8);	
				lblSubTitle = new Label();
				lblSubTitle.Size = new System.Drawing.Size(105,20);
				lblSubTitle.Location = new System.Drawing.Point(515,535);
				lblSubTitle.BackColor = Color.Transparent;				
				lblSubTitle.Font = f;
				lblSubTitle.ForeColor = Color.LightGray;
				lblSubTitle.TextAlign = ContentAlignment.MiddleRight;
				Controls.Add(lblSubTitle);

				imgLeftButton = new PictureBox();
				imgLeftButton.Size = new System.Drawing.Size(33,73);
				imgLeftButton.Location = new System.Drawing.Point(70,410);
				imgLeftButton.Image= Image.FromFile(Application.StartupPath+"/images/imgLeftButton_down.gif");
				
				imgLeftButton.Cursor = Cursors.Hand;
				this.Controls.Add(imgLeftButton);
				imgLeftButton.Click +=new EventHandler(Left_Click);	
				imgLeftButton.MouseEnter+= new EventHandler(Left_MouseEnter);					
				imgLeftButton.MouseLeave+= new EventHandler(Left_MouseLeave);

				imgRightButton = new PictureBox();
				imgRightButton.Size = new System.Drawing.Size(33,73);
				imgRightButton.Location = new System.Drawing.Point(630,410);
				imgRightButton.Image= Image.FromFile(Application.StartupPath+"/images/imgRightButton_down.gif");
				
				imgRightButton.Cursor = Cursors.Hand;			
				this.Controls.Add(imgRightButton);
				imgRightButton.Click +=new EventHandler(Right_Click);	
				imgRightButton.MouseEnter+= new EventHandler(Right_MouseEnter);					
				imgRightButton.MouseLeave+= new EventHandler(Right_MouseLeave);
								
				imgOpenButton= new PictureBox();
				CreateButton(imgOpenButton,"imgOpenButton",0);				
				imgOpenButton.Click +=new EventHandler(imgOpenButton_Click);

 				imgZoomButton= new PictureBox();
				CreateButton(imgZoomButton,"imgZoomButton",85);
				imgZoomButton.MouseDown+= new MouseEventHandler(Zoom_MouseDown);					

 				imgAdjustButton= new PictureBox();
				CreateButton(imgAdjustButton,"imgAdjustButton",170);
				imgAdjustButton.Click +=new EventHandler(imgAdjustButton_Click);

				imgAlignButton= new PictureBox();
				CreateButton(imgAlignButton,"imgAlignButton",255);
				imgAlignButton.Click +=new EventHandler(imgAlignButton_Click);

 				imgStitchButton= new PictureBox();
				CreateButton(imgStitchButton,"imgStitchButton",340);
				imgStitchButton.Click +=new EventHandler(imgStitchButton_Click);
																			
				mnuContextMenu = new ContextMenu();
				
				MenuItem mnuItemBringToFront = new MenuItem();
				mnuItemBringToFront.Text = "Bring to Front";					
				mnuContextMenu.MenuItems.Add(mnuItemBringToFront);
				mnuItemBringToFront.Click +=new EventHandler(mnuBringToFront_Click);

				MenuItem mnuItemSendToBack = new MenuItem();
				mnuItemSendToBack.Text = "Send to Back";					
				mnuContextMenu.MenuItems.Add(mnuItemSendToBack);
				mnuItemSendToBack.Click +=new EventHandler(mnuSendToBack_Click);

				MenuItem mnuItemAlignTop = new MenuItem();
				mnuItemAlignTop.Text = "Align Top";					
				mnuContextMenu.MenuItems.Add(mnuItemAlignTop);
				mnuItemAlignTop.Click +=new EventHandler(mnuAlignTop_Click);

				MenuItem mnuItemAlignHorizontal = new MenuItem();
				mnuItemAlignHorizontal.Text = "Align Horizontal";					
				mnuContextMenu.MenuItems.Add(mnuItemAlignHorizontal);
				mnuItemAlignHorizontal.Click +=new EventHandler(mnuAlignHorizontal_Click);											

				MenuItem mnuItemRemove = new MenuItem();
				mnuItemRemove.Text = "Remove";					
				mnuContextMenu.MenuItems.Add(mnuItemRemove);
				mnuItemRemove.Click +=new EventHandler(mnuRemove_Click);											

				MenuItem mnuItemRemoveImages = new MenuItem();
				mnuItemRemoveImages.Text = "Remove All";					
				mnuContextMenu.MenuItems.Add(mnuItemRemoveImages);
				mnuItemRemoveImages.Click +=new EventHandler(mnuRemoveAll_Click);											
									

				mnuContextMenuFile = new ContextMenu();		
				mnuContextMenuAction = new ContextMenu();	
				mnuContextMenuHelp = new ContextMenu();

				imgMenuFile = new PictureBox();	
				imgMenuFile.Location = new System.Drawing.Point(57,5);
				imgMenuFile.Size = new Size(40,10);				
				imgMenuFile.Cursor = Cursors.Hand;
				imgMenuFile.BackColor = Color.Transparent;
				imgMenuFile.ContextMenu = mnuContextMenuFile;						
				Controls.Add(imgMenuFile);
				imgMenuFile.MouseEnter+= new EventHandler(imgMenuFile_MouseEnter);		

				imgMenuAction = new PictureBox();	
				imgMenuAction.Location = new System.Drawing.Point(107,5);
				imgMenuAction.Size = new Size(40,10);				
				imgMenuAction.Cursor = Cursors.Hand;
				imgMenuAction.BackColor = Color.Transparent;
				imgMenuAction.ContextMenu = mnuContextMenuAction;						
				Controls.Add(imgMenuAction);
				imgMenuAction.MouseEnter+= new EventHandler(imgMenuAction_MouseEnter);		
			
				imgMenuHelp = new PictureBox();	
				imgMenuHelp.Location =new System.Drawing.Point(160,5);					
				imgMenuHelp.Size =new Size(40,10);				
				imgMenuHelp.Cursor = Cursors.Hand;
				imgMenuHelp.BackColor = Color.Transparent;
				imgMenuHelp.ContextMenu = mnuContextMenuHelp;						
				Controls.Add(imgMenuHelp);
				imgMenuHelp.MouseEnter+= new EventHandler(imgMenuHelp_MouseEnter);		

				mnuItemNew = new MenuItem();
				mnuItemNew.Text = "&New";					
				mnuContextMenuFile.MenuItems.Add(mnuItemNew);
						
				mnuItemNewFull = new MenuItem();
				mnuItemNewFull.Text = "&Full Panorama";
				mnuItemNew.MenuItems.Add(mnuItemNewFull);
				mnuItemNewFull.Click +=new EventHandler(NewFull_Click);													
				
				mnuItemNewHalf = new MenuItem();
				mnuItemNewHalf.Text = "&Half Panorama";
				mnuItemNew.MenuItems.Add(mnuItemNewHalf);
				mnuItemNewHalf.Click +=new EventHandler(NewHalf_Click);																	
				
				mnuItemOpen = new MenuItem();
				mnuItemOpen.Text = "&Open";					
				mnuContextMenuFile.MenuItems.Add(mnuItemOpen);
				mnuItemOpen.Click +=new EventHandler(imgOpenButton_Click);			

				mnuItemSave = new MenuItem();
				mnuItemSave.Text = "&Save";					
				mnuContextMenuFile.MenuItems.Add(mnuItemSave);											
				mnuItemSave.Click +=new EventHandler(Save_Click);															

				mnuItemExit = new MenuItem();
				mnuItemExit.Text = "&Exit";					
				mnuContextMenuFile.MenuItems.Add(mnuItemExit);		
				mnuItemExit.Click +=new EventHandler(Exit_Click);			
		
				mnuItemZoomIn = new MenuItem();
				mnuItemZoomIn.Text = "&Zoom In";					
				mnuContextMenuAction.MenuItems.Add(mnuItemZoomIn);	
				mnuItemZoomIn.Click +=new EventHandler(imgZoomIn_Click);			

				mnuItemZoomOut = new MenuItem();
				mnuItemZoomOut.Text = "&Zoom Out";					
				mnuContextMenuAction.MenuItems.Add(mnuItemZoomOut);			
				mnuItemZoomOut.Click +=new EventHandler(imgZoomOut_Click);			
		
				mnuItemAdjust = new MenuItem();
				mnuItemAdjust.Text = "&Adjust Images";					
				mnuContextMenuAction.MenuItems.Add(mnuItemAdjust);			
				mnuItemAdjust.Click +=new EventHandler(imgAdjustButton_Click);						

				mnuItemAutoAlign = new MenuItem();
				mnuItemAutoAlign.Text = "&Auto Align";					
				mnuContextMenuAction.MenuItems.Add(mnuItemAutoAlign);			
				mnuItemAutoAlign.Click +=new EventHandler(mnuAutoAlign_Click);			
						
				mnuItemStitch = new MenuItem();
				mnuItemStitch.Text = "&Stitch Images";					
				mnuContextMenuAction.MenuItems.Add(mnuItemStitch);			
				mnuItemStitch.Click +=new EventHandler(imgStitchButton_Click);			
				
				mnuItemRemoveAll = new MenuItem();
				mnuItemRemoveAll.Text = "&Remove All";					
				mnuContextMenuAction.MenuItems.Add(mnuItemRemoveAll);			
				mnuItemRemoveAll.Click +=new EventHandler(mnuRemoveAll_Click);			
				
				mnuItemBugReport = new MenuItem();
				mnuItemBugReport.Text = "&Send Bug Report";				
				mnuItemBugReport.Click +=new EventHandler(mnuItemBugReport_Click);	
				mnuContextMenuHelp.MenuItems.Add(mnuItemBugReport);

				mnuItemAboutPV = new MenuItem();
				mnuItemAboutPV.Text = "&About";
				mnuContextMenuHelp.MenuItems.Add(mnuItemAboutPV);	
				mnuItemAboutPV.Click +=new EventHandler(mnuItemAboutPV_Click);
										
				timer1= new System.Windows.Forms.Timer();
				timer1.Interval= 15;
				timer1.Tick +=new EventHandler(Timer_Tick);

				lblFooter = new Label();
				lblFooter.Location = new System.Drawing.Point(175,505);
				lblFooter.Size = new System.Drawing.Size(400,20);
				lblFooter.TextAlign = ContentAlignment.MiddleCenter;
				lblFooter.Text= "Preview Virtual Tour";
				lblFooter.ForeColor = Color.Black;
				lblFooter.BackColor = Color.Transparent;
				lblFooter.Visible= true;
				lblFooter.Cursor = Cursors.Hand;
				lblFooter.Click +=new EventHandler(Preview_Click);
				Controls.Add(lblFooter);

				panelImages = new Panel();
				panelImages.Location = new System.Drawing.Point(80,30);
				panelImages.Size = new System.Drawing.Size(580,190);
				panelImages.BackColor = Color.Transparent;
				panelImages.AutoScroll = true;
				Controls.Add(panelImages);
				
				panelPano = new Panel();
				panelPano.Location = new System.Drawing.Point(155,400);
				panelPano.Size = new System.Drawing.Size(415,100);
				panelPano.BackColor = Color.Transparent;
				Controls.Add(panelPano);

				imgPano = new PictureBox();
				imgPano.Location = new System.Drawing.Point(0,0);
				imgPano.Size = new System.Drawing.Size(415,100);
				imgPano.BackColor = Color.Transparent;
				imgPano.SizeMode = PictureBoxSizeMode.StretchImage;
				imgPano.Cursor = Cursors.Hand;
				panelPano.Controls.Add(imgPano);
				imgPano.Click +=new EventHandler(imgPano_Click);
								
				panelProgressBar = new Panel();
				panelProgressBar.Location = new System.Drawing.Point(155,370);
				panelProgressBar.Size = new System.Drawing.Size(415,10);
				panelProgressBar.BackColor = Color.Silver;		
				panelProgressBar.Visible = false;
				Controls.Add(panelProgressBar);

				imgProgressBar = new PictureBox();			 
				imgProgressBar.Location = new System.Drawing.Point(0,0);
				imgProgressBar.Size = new Size(1,10);
				imgProgressBar.BackColor = Color.Gray;		
				panelProgressBar.Controls.Add(imgProgressBar);

				 			
				lblProgress.Location = new System.Drawing.Point(162,355);
				lblProgress.Size = new System.Drawing.Size(400,20);
				lblProgress.TextAlign = ContentAlignment.TopLeft;
				lblProgress.Text="Processing.. Please wait.";
				lblProgress.ForeColor = Color.Maroon;
				lblProgress.BackColor = Color.Transparent;
				lblProgress.Visible= false;				
				Controls.Add(lblProgress);
				
				panelAdjust = new Panel();
				panelAdjust.Location = new System.Drawing.Point(145,390);
				panelAdjust.Size = new System.Drawing.Size(580,190);			
				panelAdjust.BackColor = Color.Transparent;		
				Controls.Add(panelAdjust);	
				
			    Label l = new Label();
				l.Location= new Point(19,0);
				l.Size= new System.Drawing.Size(150,15);
				l.BackColor = Color.Transparent;
				l.Font = new Font("Verdana",9);
				l.Text = "Select the Image";				
				panelAdjust.Controls.Add(l);

				lstAdjust.Location = new System.Drawing.Point(19,20);
				lstAdjust.Size = new System.Drawing.Size(200,20);		
				lstAdjust.DropDownStyle = ComboBoxStyle.DropDownList;
				f = new Font("verdana",7);
				lstAdjust.Font = f;
				panelAdjust.Controls.Add(lstAdjust);	
				lstAdjust.SelectedIndexChanged +=new EventHandler(lstAdjust_Click);

				Button btnLeft= new Button();
				btnLeft.Location= new System.Drawing.Point(50,50);
				btnLeft.Size= new System.Drawing.Size(80,25);
				btnLeft.Text="Move Left";								
				btnLeft.FlatStyle = FlatStyle.System;
				panelAdjust.Controls.Add(btnLeft);
				btnLeft.Click +=new EventHandler(btnLeft_Click);

				Button btnRight= new Button();
				btnRight.Location= new System.Drawing.Point(140,50);
				btnRight.Size= new System.Drawing.Size(80,25);
				btnRight.Text="Move Right";						
				btnRight.FlatStyle = FlatStyle.System;
				panelAdjust.Controls.Add(btnRight);
				btnRight.Click +=new EventHandler(btnRight_Click);

				Panel p = new Panel();				
				p.BorderStyle = BorderStyle.FixedSingle;
				p.Location= new System.Drawing.Point(250,0);
				p.Size= new System.Drawing.Size(200,120);
				p.BackColor = Color.WhiteSmoke;			
				panelAdjust.Controls.Add(p);
							
				Label lblBrightness = new Label();
				lblBrightness.Location= new Point(5,7);
				lblBrightness.Size= new System.Drawing.Size(80,15);
				lblBrightness.BackColor = Color.Transparent;
				lblBrightness.Font = new Font("Verdana",8);
				lblBrightness.Text = "Brightness";				
				p.Controls.Add(lblBrightness);

				TrackBrightness.AutoSize = false;			
				TrackBrightness.Location= new System.Drawing.Point(75,5);
				TrackBrightness.Minimum = 0;
				TrackBrightness.Maximum = 2056;
				TrackBrightness.Value = 1028;
				TrackBrightness.Name = "TrackBrightness";
				TrackBrightness.BackColor = Color.WhiteSmoke;
				TrackBrightness.BringToFront();
				TrackBrightness.Size = new System.Drawing.Size(120, 25);
				TrackBrightness.TickFrequency = 0;
				p.Controls.Add(TrackBrightness);			
				TrackBrightness.ValueChanged +=new EventHandler(setBrightness);

				Label lblContrast = new Label();
				lblContrast.Location= new Point(5,37);
				lblContrast.Size= new System.Drawing.Size(80,15);
				lblContrast.BackColor = Color.Transparent;
				lblContrast.Font = new Font("Verdana",8);
				lblContrast.Text = "Contrast";						
				p.Controls.Add(lblContrast);

				TrackContrast.AutoSize = false;			
				TrackContrast.Location= new System.Drawing.Point(75,35);
				TrackContrast.Minimum = 0;
				TrackContrast.Maximum = 2056;
				TrackContrast.Value = 1028;
				TrackContrast.Name = "TrackContrast";
				TrackContrast.BackColor = Color.WhiteSmoke;
				TrackContrast.BringToFront();
				TrackContrast.Size = new System.Drawing.Size(120, 25);
				TrackContrast.TickFrequency = 0;
				p.Controls.Add(TrackContrast);			
				TrackContrast.ValueChanged +=new EventHandler(setContrast);
				
				Label lblSaturation = new Label();
				lblSaturation.Location= new Point(5,67);
				lblSaturation.Size= new System.Drawing.Size(80,15);
				lblSaturation.BackColor = Color.Transparent;
				lblSaturation.Font = new Font("Verdana",8);
				lblSaturation.Text = "Saturation";				
				p.Controls.Add(lblSaturation);

				TrackSaturation.AutoSize = false;			
				TrackSaturation.Location= new System.Drawing.Point(75,65);
				TrackSaturation.Minimum = -1028;
				TrackSaturation.Maximum = 1028;
				TrackSaturation.Value = 0;
				TrackSaturation.Name = "TrackSaturation";
				TrackSaturation.BackColor = Color.WhiteSmoke;
				TrackSaturation.BringToFront();
				TrackSaturation.Size = new System.Drawing.Size(120, 25);
				TrackSaturation.TickFrequency = 0;
				p.Controls.Add(TrackSaturation);			
				TrackSaturation.ValueChanged +=new EventHandler(setSaturation);

				Button btnReset = new Button();			
				btnReset.Location= new System.Drawing.Point(120,97);
				btnReset.Size= new System.Drawing.Size(70,20);
				btnReset.Text="Reset";								
				btnReset.FlatStyle = FlatStyle.System;
				p.Controls.Add(btnReset);			
				btnReset.Click +=new EventHandler(btnReset_Click);
			
				TT = new ToolTip();
				TT.SetToolTip(imgOpenButton,"Open Images for stitching");							
				TT.SetToolTip(imgAlignButton,"Show / Hide Image Alignment Details ");
				TT.SetToolTip(imgStitchButton,"Stitch the images to create one Panoramic Image");
				TT.SetToolTip(imgZoomButton,"Zoom In and Zoom Out view of Images");						
				TT.SetToolTip(imgAdjustButton,"Adjust Image Property");				
				TT.SetToolTip(imgPano,"Click to view Actual Size");
							
				panelPano.Visible = false;
				panelAdjust.Visible = false;				
				imgHelp.Visible = true;
				
				}
				catch(Exception Ex)
				{												
					pvErr.GetException(Ex);
				}			
			}		
			#endregion
		}
}
