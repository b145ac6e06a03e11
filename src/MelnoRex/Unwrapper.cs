/*
 * Runs a borderless image-unwrapping window: the user opens circular 360-degree photos as a
 * thumbnail strip, fits a ring over the shown photo by dragging its outer edge, inner edge and
 * centre, and then unwraps that ring into a flat panorama strip by reading each output pixel from
 * its polar position in the source through unsafe pointers. Each unwrap is written twice, an
 * unmarked copy under temp\pic3 that the flip handlers read back and a watermarked copy under
 * temp\pic that save, preview and Save All use. img360.Name holds the index of the current
 * thumbnail, and that index is also the file name in both folders. The step field switches the
 * arrow buttons from close and open to previous and next once images are loaded, and trackBar1
 * serves as both the unwrap scale percentage and the JPEG quality.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using XMLRW;
using BlackPortion;
using Shape;
using DragExtenderProvider;
using _BELTAZA_Error;

namespace MelnoRex
{
	/// <summary>
	/// The window builds all of its controls in code. Most handlers locate the current image only
	/// through img360.Name, which is the thumbnail index, so that name must be set before any
	/// unwrap, flip or save.
	/// </summary>
	public class Unwrapper : System.Windows.Forms.Form
	{
		private Graphics g;
		private xml_Update xmlRead;
		private PV_Error pvErr;
		private ImageHeader imgHeader;
		
		private Pen p;
		private DragExtender dragExtender1;
		/// <summary>
		/// Set by the caller before the form is shown. It picks the unwrap width ratio, the header
		/// tag written into the output, the preview padding, the default ring size and the subtitle
		/// text.
		/// </summary>
		public string lensType;
		/// <summary>
		/// When true, the form gets no drag support, exiting skips the Save All prompt, and opening
		/// images stops at ten.
		/// </summary>
		public bool isFromManage;
		private PictureBox imgNextDown;
		private PictureBox imgNextUp;
		private PictureBox imgMinimizeButton;
		
		/// <summary>
		/// Applied as the form's Left and Top in Form_Load.
		/// </summary>
		public int posX = 0;
		public int posY = 0;
		/// <summary>
		/// The ring overlay. Its centre and radii are measured in img360 display pixels, not in
		/// source image pixels.
		/// </summary>
		private Radius shape1;
		
		/// <summary>
		/// Counts the thumbnails added since load. Each new thumbnail takes this count as its Name,
		/// so its Name matches its index in panelThumbnail.Controls.
		/// </summary>
		private byte ImageCount = 0;
		private bool isOuterMouseDown = false;
		private bool isInnerMouseDown = false;
		private bool isCenterMouseDown = false;
		private bool isInitialized = false;
		private bool isImageLoaded = false;
		/// <summary>
		/// Set after the first successful unwrap and never cleared. It gates the flip handlers and
		/// Save All.
		/// </summary>
		private bool isUnwrapped = false;
		/// <summary>
		/// Tracks the orientation of the current panorama. It is copied into the current
		/// thumbnail's Tag so PicClick can restore it.
		/// </summary>
		private bool isFlip = false;
		/// <summary>
		/// Lets Form_Closed tell the explicit close paths apart from any other close, which ends
		/// the application.
		/// </summary>
		private bool isExitClicked = false;

		/*template-members [start]*/
		private ContextMenu mnuContextMenuFile; 
		private ContextMenu mnuContextMenuAction; 
		private ContextMenu mnuContextMenuHelp; 
		private PictureBox imgMenuFile; 
		private PictureBox imgMenuAction; 
		private PictureBox imgMenuHelp; 
		private MenuItem mnuItemOpen; 
		private MenuItem mnuItemSave; 
		private MenuItem mnuItemSaveAll; 
		private MenuItem mnuItemExit; 
		private MenuItem mnuItemUnwrap; 
		private MenuItem mnuItemFlipV; 
		private MenuItem mnuItemFlipH; 
		private MenuItem mnuItemPreview; 
		private MenuItem mnuItemBugReport; 
		private MenuItem mnuItemAboutPV; 
		private PictureBox imgHelp; 
		private Label lblTitle; 
		private Label lblSubTitle; 
		private PictureBox imgRightButton; 
		private PictureBox imgLeftButton; 
		private PictureBox imgOpenButton; 
		private PictureBox imgUnwrapButton; 
		private PictureBox imgFlipButton; 
		private PictureBox imgFlipHButton; 
		private PictureBox imgExitButton; 
		private Label lblFooter; 
		private Panel panel360; 
		private PictureBox img360; 
		private Panel panelPano; 
		private PictureBox imgPano; 
		private Panel panelProgressBar; 
		private PictureBox imgProgressBar; 
		private Panel panelThumbnail; 
		private OpenFileDialog OFD; 
		private SaveFileDialog SFD; 
		private ToolTip TT; 
		private Timer timer1; 
		/// <summary>
		/// 0 until images are opened, then 1. At 0, Left closes the form and Right opens files; at
		/// 1 they move between thumbnails.
		/// </summary>
		private byte step = 0;
		/// <summary>
		/// Its range is 50 to 100 and it starts at 75. The same value scales the source before
		/// unwrapping and sets the JPEG quality.
		/// </summary>
		private TrackBar trackBar1;
		/*template-members [end]*/
		
		/*******************************************************/
		/******************* Exception Handling ***************/
		/*******************************************************/
		// <summary> Class "Unwrapper" is called </summary>
	  public Unwrapper()
		{
			try
			{
				InitializeComponent();
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}
		
		/// <summary> Logo on Top-Left is clicked to open Help File </summary>
		private void Logo_Click(System.Object sender, System.EventArgs e) 
		{
			try
			{
				Process.Start(@"about:blank");
				Help.ShowHelp(this, @"http://www.unwrapper-home.example");
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}

		/// <summary> When Mouse entered show the File menu </summary>
		void imgMenuFile_MouseEnter(object sender, EventArgs e)
		{
			// The offset of 13 pixels places the menu just under the 10-pixel-tall menu picture.
			Point p = new Point(0,13);
			imgMenuFile.ContextMenu.Show(imgMenuFile,p);
		}
		 
		/// <summary> When Mouse entered show the Action menu </summary>
		void imgMenuAction_MouseEnter(object sender, EventArgs e)
		{
			Point p = new Point(0,13);
			imgMenuAction.ContextMenu.Show(imgMenuAction,p);
		}
		 
		/// <summary> When Mouse entered show the Help menu </summary>
		void imgMenuHelp_MouseEnter(object sender, EventArgs e)
		{
			Point p = new Point(0,13);
			imgMenuHelp.ContextMenu.Show(imgMenuHelp ,p);
		}
		
		/// <summary> Whole Form will be minimized </summary>
		private void Minimize_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				WindowState = FormWindowState.Minimized;
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}
		
		/// <summary> User is allowed to save the Output Image to differnt Location </summary>
		private void Save_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				if(imgPano.Image == null)
				{
					MessageBox.Show("No Unwrapped Image selected to save", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				SFD = new SaveFileDialog();
				SFD.Filter = "Image Files (*.jpg)|*.jpg";
				if(SFD.ShowDialog() == DialogResult.OK)
				{
					// Copies the watermarked unwrap of the current index, overwriting any existing
					// file at the chosen path.
					File.Copy(Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg", SFD.FileName , true);
				}
				SFD.Dispose();
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}
		
		/// <summary> Form will be closed </summary>
		private void imgExitButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The number of watermarked unwraps in temp\pic is compared below with the number
				// of thumbnails, to detect images that were never unwrapped.
				string[] filePath = Directory.GetFiles(Application.StartupPath + "\\temp\\pic");
				// A standalone window offers Save All before exiting whenever at least one unwrap
				// exists.
				if(isFromManage == false && filePath.Length > 0)
					SaveAll_Click(null,null);
				if(filePath.Length < this.panelThumbnail.Controls.Count)
					if(MessageBox.Show("You didn't unwrap all the images. \nDo you want exit ?","galroTia",MessageBoxButtons.YesNo,MessageBoxIcon.Question) == DialogResult.No)
						return;
				isExitClicked = true;
				// Stores the window position as "close:left,top" in this process-wide Application
				// property before closing.
				Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
				this.Close();
				this.Dispose();
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}
		
		/// <summary> Flat Image will be displayed in browser </summary>
		private void Preview_Click(System.Object sender, System.EventArgs e)
		{
			
			if(imgPano.Image == null)
			{
                MessageBox.Show("No Unwrapped Image selected for Preview", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

			// Read into memory, as the bitmap needs its stream till it is drawn and disposed.
			MemoryStream fin = new MemoryStream(File.ReadAllBytes(Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg"));
			// Any file reached through img360.Name must already exist, so Preview assumes the
			// current image has been unwrapped.
			Bitmap btm = (Bitmap)Image.FromStream(fin);
			
			// The padding is 57.3% of the strip height. For example, a 1000x300 strip gives a pad
			// of 171.9 and a canvas of 1000x471.
			double padHeight = btm.Height * 0.573;
			
            Size sizeTemp = new Size(btm.Width, (int)(btm.Height + padHeight));
			// The canvas is made by stretching black.jpg to the padded size, so the padding shows
			// whatever that image holds.
			Image SrcImage = Image.FromFile(Application.StartupPath + "/images/black.jpg");
			Bitmap DstImage = new Bitmap(SrcImage, sizeTemp);
			SrcImage.Dispose();
			Graphics dstGraphics = Graphics.FromImage(DstImage);
			
			previewBrowser.Browser browser = new previewBrowser.Browser();
			browser.htmlFile = "n";//normal
            // For these two lens types isFlip is inverted only for this preview, which swaps the
            // placement chosen below. The same inversion at the end of the method restores it.
            if (lensType == "RemoteReality" || lensType == "TotalView")
            {
                isFlip = !isFlip;
            }
			 
			if (lensType == "RemoteReality" || lensType == "Egg" || lensType == "TotalView")
			{
				
				// A flipped strip is drawn at the top with the pad below and uses page "b";
				// otherwise it sits at the bottom under the pad and uses page "t".
				if (isFlip)
				{
					browser.htmlFile = "b";
					dstGraphics.DrawImage(btm, new RectangleF(0,0,btm.Width, btm.Height));
				}
				else
				{
					browser.htmlFile = "t";
					dstGraphics.DrawImage(btm, new RectangleF(0,(int)padHeight,btm.Width, btm.Height));
				}
				
				dstGraphics.Save();
				dstGraphics.Dispose();
				btm.Dispose();
	
				FileStream fout = new FileStream(Application.StartupPath + "\\preview\\pano.jpg", FileMode.Create);
				SaveJPEG(DstImage, fout);
				fout.Close();
				DstImage.Dispose();
				GC.Collect();
			}
			else
			{
				// Other lens types get no padding, and the watermarked unwrap is copied to the
				// preview file as it is.
				dstGraphics.Dispose();
				btm.Dispose();
				DstImage.Dispose();
				File.Copy(Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg",Application.StartupPath + "\\preview\\pano.jpg", true);
			}
			fin.Close();
			// Modal, so the inverse isFlip toggle below runs only after the browser closes.
			browser.ShowDialog();
            if (lensType == "RemoteReality" || lensType == "TotalView")
            {
                isFlip = !isFlip;
            }
		}
		
		/// <summary> When Mouse Enetered change the image color to Red </summary>
		private void MouseEnterButton(System.Object sender, System.EventArgs e) 
		{
			try
			{
				((PictureBox)sender).Image = Image.FromFile(Application.StartupPath + "/images/" + ((PictureBox)sender).Name + "_down.gif");
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);			
			}
		}

		/// <summary> When Mouse Leaved change the image color back to default </summary>
		private void MouseLeaveButton(System.Object sender, System.EventArgs e)
		{
			try
			{
				((PictureBox)sender).Image = Image.FromFile(Application.StartupPath + "/images/" + ((PictureBox)sender).Name + "_up.gif");
				
				
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}

		/// <summary> When Mouse Enetered change the image color to Red </summary>
		private void Left_MouseEnter(System.Object sender, System.EventArgs e) 
		{
			// The arrow buttons use the opposite suffixes from CreateButton buttons: "_up" on
			// hover and "_down" at rest, which is the image set at start-up.
			this.imgLeftButton.Image = Image.FromFile(Application.StartupPath + "/images/imgLeftButton_up.gif");
		}
		
		/// <summary> When Mouse Leaved change the image color back to default </summary>
		private void Left_MouseLeave(System.Object sender, System.EventArgs e)
		{
			this.imgLeftButton.Image = Image.FromFile(Application.StartupPath + "/images/imgLeftButton_down.gif");
		}
		
		/// <summary> When Mouse Enetered change the image color to Red </summary>
		private void Right_MouseEnter(System.Object sender, System.EventArgs e) 
		{
			this.imgRightButton.Image = Image.FromFile(Application.StartupPath + "/images/imgRightButton_up.gif");
		}
		
		/// <summary> When Mouse Leaved change the image color back to default </summary>
		private void Right_MouseLeave(System.Object sender, System.EventArgs e)
		{
			this.imgRightButton.Image = Image.FromFile(Application.StartupPath + "/images/imgRightButton_down.gif");
		}
		
		
		/// <summary>
		/// At step 0 the form closes just as Exit does, but without the save and unfinished-image
		/// prompts.
		/// </summary>
		private void Left_Click(object sender, System.EventArgs e)
		{
			int i;
			if(step == 0)
			{
				isExitClicked = true;
				Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
				this.Close();
				this.Dispose();
			}
			if(step == 1)
			{
				// The previous thumbnail is the current index minus one. Going back from index 0
				// shows the start-of-list message instead.
				i = Convert.ToInt32(img360.Name) - 1;
				if(i >= 0)
				{
					panelThumbnail.Controls[i].Focus();
					PicClick(panelThumbnail.Controls[i],null);
				}
				else
				{
					MessageBox.Show("Begining of List","galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					
				}
			}
		}
		
		private void Right_Click(object sender, System.EventArgs e)
		{
			if(step == 0)
			{
				imgOpenButton_Click(null,null);
				return;
			}
			if(step == 1)
			{
				int i = Convert.ToInt32(img360.Name) + 1;
				// Stops at the last thumbnail, so going forward from it shows a message instead.
				if(i < this.panelThumbnail.Controls.Count)
				{
					this.panelThumbnail.Controls[i].Focus();
					PicClick(panelThumbnail.Controls[i],null);
				}
				else
				{
					MessageBox.Show("Reached the end of List\nIf Unwrapped all Images click 'Save & Return'", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}
		
		/// <summary> Timer is to show the Unwrap progress </summary>
		private void Timer_Tick(Object sender, System.EventArgs e)
		{
			// Grows the bar by one pixel per tick. Ticks run only when messages are pumped, which
			// the unwrap loop does through DoEvents.
			imgProgressBar.Width++;			
		}
		
		/// <summary> When Unwrapper is Activated,reset the values to default </summary>
		private void Form_Activate(Object sender, System.EventArgs e)
		{
			// Clears isInitialized so that the next radius toggle sets the shape up again instead
			// of erasing it.
			isInitialized = false;
		}
		
		/// <summary> Image selected to unwrap will be shown in the view area </summary>
		private void imgOpenButton_Click(object sender, EventArgs e)
		{
			try
			{	
				ThumbNail tmbNail = new ThumbNail();
				OFD = new OpenFileDialog();
				OFD.InitialDirectory = Application.StartupPath;
				OFD.Filter = "Image Files (*.jpg)|*.jpg|(*.bmp)|*.bmp|(*.gif)|*.gif";
				OFD.Multiselect = true;
				if(OFD.ShowDialog() == DialogResult.OK) 
				{
					for(int i = 0; i <= OFD.FileNames.Length - 1; i++)
					{
						PictureBox imgPic = new PictureBox();
						// Names run on from earlier opens, so they stay unique indexes. Only the
						// first selected file becomes the current image.
						imgPic.Name = ImageCount.ToString();
						if(i == 0)
							img360.Name = ImageCount.ToString();

						// Places each thumbnail 60 pixels below the one before. For example, a
						// count of 0 gives y = 20, 1 gives 80 and 2 gives 140.
						imgPic.Location = new Point(0,80 + ((ImageCount - 1) * 60));
						imgPic.Size = new Size (80,60);
						imgPic.Cursor = Cursors.Hand;
						imgPic.BorderStyle = BorderStyle.FixedSingle;
						imgPic.SizeMode = PictureBoxSizeMode.StretchImage;
						// The full bitmap is used only to make the 80x60 thumbnail and is then
						// disposed, so only the thumbnail stays in memory.
						FileStream b = new FileStream(OFD.FileNames[i].ToString(), FileMode.Open, FileAccess.Read, FileShare.Read);
						
						Bitmap bm = (Bitmap)Image.FromStream(b);
						imgPic.Image = bm.GetThumbnailImage(80,60,null,IntPtr.Zero);
						bm.Dispose();
						
						// Holds the full path so PicClick and ShowDonut can reload the original
						// file later.
						imgPic.AccessibleName = OFD.FileNames[i].ToString();
						TT.SetToolTip(imgPic,OFD.FileNames[i].ToString());
						imgPic.Click += new System.EventHandler(PicClick);
						this.panelThumbnail.Controls.Add(imgPic);
						ImageCount++;
						b.Close();
						// Checked after the thumbnail is added, so the loop stops once the running
						// count since load reaches 10 or more.
						if(ImageCount >= 10 && isFromManage == true)
						{
							MessageBox.Show("Maximum 10 Images can be selected","galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
							break;
						}
						
						
					}
					// Shows the first file of this selection and clears any earlier panorama from
					// view.
					step = 1;
					ShowDonut(OFD.FileNames[0].ToString());
					imgPano.Image = null;
				}
					OFD.Dispose();
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}
		
		unsafe private void imgUnwrapButton_Click(object sender, System.EventArgs e)
		{
			// The strip width is the ring thickness times this ratio. The lens checks below
			// replace it.
			double ratio = 3.44 ;	
			try
			{
				if(img360.Image == null)
				{
					MessageBox.Show("No Image selected for unwrapping", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					panelPano.Visible = true;
					imgPano.Image = null;
					imgHelp.Visible = false;
					panelProgressBar.Visible = true;
					imgProgressBar.Width = 1;
					timer1.Interval = 1;
					if(lensType == "Egg")
						ratio = 4.1278;
					if(lensType == "RemoteReality" || lensType == "TotalView")
						ratio = 4.29;
					if(lensType == "Kaidan")
						ratio = 3.44;
					
					timer1.Start();
					this.Cursor = Cursors.WaitCursor;
					Cursor.Hide();
					
					
					// img360.Image is the full-size bitmap, so this scales the original by the
					// slider percentage. For example, 2000x1000 at 75 becomes 1500x750.
					Bitmap imgAdjust = new Bitmap(img360.Image,new Size((img360.Image.Width * trackBar1.Value) / 100, (img360.Image.Height * trackBar1.Value) / 100));
					if(imgPano.Image !=null)
						imgPano.Image.Dispose();

					// This maps display pixels to scaled pixels. It holds for x as well only
					// because ShowDonut sized img360 to keep the image's aspect ratio. For
					// example, 750/180 is about 4.17.
					float zoomFactor = (float)imgAdjust.Height/img360.Height;			// To find the Zoom factor between Image and display Window
					int innerRadiusCalculated = (int)(zoomFactor * shape1.innerRadius);
					int outerRadiusCalculated = (int)(zoomFactor * shape1.outerRadius);
					int centerXCalculated = (int)(zoomFactor * shape1.centerX);
					int centerYCalculated = (int)(zoomFactor * shape1.centerY);

					// For example, with an outer radius of 375 and an inner radius of 62, the
					// width is 313 x 3.44 = 1076.72, which becomes 1076.
					int opWidth = (int)((outerRadiusCalculated - innerRadiusCalculated) * ratio);

					Bitmap imgScaled = imgAdjust;
					// Cuts a full-height band 2 x outer wide around the centre, then moves the
					// centre to x = outer inside that band. A ring that reaches past either side
					// makes the band fall outside the bitmap and sends control to the catch.
					imgAdjust = imgAdjust.Clone(new Rectangle(centerXCalculated - outerRadiusCalculated, 0 , 2 * outerRadiusCalculated , imgAdjust.Height),imgAdjust.PixelFormat);
					imgScaled.Dispose();
					centerXCalculated = outerRadiusCalculated;
					
					// The output is one row per radius step between the inner and outer radius,
					// and one column per angle step.
					Size sizeTemp = new Size(opWidth, outerRadiusCalculated - innerRadiusCalculated);	//Width & Height of Output
					Image SrcImage = Image.FromFile(Application.StartupPath + "/images/temp.jpg");	// Read Source File
					Bitmap imgGenerated = new Bitmap(SrcImage,sizeTemp);								//Create Output Image
					SrcImage.Dispose();																	// Release Source File

					int i,j;
					double srcY, angle, srcX, radius;
					int outY, outX;
					//find pixel used by image
					int outPixelBytes = 4;
					// Only 24- and 32-bit formats are recognised below; other formats keep these
					// defaults of 4 output and 3 source bytes.
					int srcPixelBytes = 3;

					if(imgGenerated.PixelFormat.ToString() == "Format32bppArgb")
						outPixelBytes = 4;
					if(imgGenerated.PixelFormat.ToString() == "Format24bppRgb")
						outPixelBytes = 3;
					if(imgAdjust.PixelFormat.ToString() == "Format32bppArgb")
						srcPixelBytes = 4;
					if(imgAdjust.PixelFormat.ToString() == "Format24bppRgb")
						srcPixelBytes = 3;
					//lock the bits
					BitmapData outBitData = new BitmapData();
					BitmapData srcBitData = new BitmapData();
					
					// The whole of both bitmaps is locked: the loops write every output row and
					// column and read the source up to its last row and column.
					outBitData = imgGenerated.LockBits (new Rectangle(0, 0, imgGenerated.Width, imgGenerated.Height),ImageLockMode.ReadWrite, imgGenerated.PixelFormat);
					// Both rectangles cover the whole of each bitmap.
					srcBitData = imgAdjust.LockBits (new Rectangle(0, 0, imgAdjust.Width, imgAdjust.Height),ImageLockMode.ReadWrite, imgAdjust.PixelFormat);
					
					bool isEgg = false;
					if(lensType == "Egg")	//Especifically for Egg 
					{
						isEgg = true;
						
					}
					
					// i is the distance outward from the inner radius and j the angle step. Each
					// output pixel samples the source at that radius and angle.
					for (i = 0; i < outerRadiusCalculated - innerRadiusCalculated; i++)
					{

						for (j = 0; j < opWidth; j++)
						{
							// Runs once per output pixel so the progress timer and window keep
							// responding. Other UI events can also run inside the loop.
							Application.DoEvents();
							radius = innerRadiusCalculated + i;
							// Column j maps to angle j x 2π / opWidth. For example, j = opWidth/4
							// gives π/2, so the sample is taken straight below the centre, because
							// y grows downward.
							angle = j * (float)2*Math.PI/(opWidth);
							
							srcX = Math.Round(radius * Math.Cos(angle)) + centerXCalculated;
							
							srcY = Math.Round(radius * Math.Sin(angle)) + centerYCalculated;

							// Mirrors the columns left to right and puts the inner radius on the
							// bottom row. For example, with a thickness of 313, i = 0 writes row
							// 312.
							outX = opWidth - 1 - j;
							outY = outerRadiusCalculated - innerRadiusCalculated - i -1;
							
							byte* row = (byte*)outBitData.Scan0 + ( outY * outBitData.Stride );
							
							// Samples that fall outside the cropped source are painted with fixed
							// bytes instead of being read from the source.
							if (srcX > 0 && srcX < imgAdjust.Width && srcY > 0 && srcY < imgAdjust.Height)
							{
								// Used only when the output is wider than 3851 and taller than
								// 241. In that corner a sample whose three channels are all 30 or
								// less is replaced by the first of the one or two rows above it
								// that has a channel over 30. If neither qualifies, the normal
								// copy below runs.
								if(isEgg == true) // Specifically for Egg 
								{
									if(outX > 3850 && outY > 240)
									{
										byte* candidateRow = (byte*)srcBitData.Scan0 + ( (int)(srcY)  * srcBitData.Stride );
										if((candidateRow[((int)(srcX +0) * srcPixelBytes) + 0] > 30) ||
											(candidateRow[((int)(srcX +0) * srcPixelBytes) + 1] > 30) ||
											(candidateRow[((int)(srcX +0) * srcPixelBytes) + 2] > 30))
										{
											row[(outX * outPixelBytes) + 0] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 0];
											row[(outX * outPixelBytes) + 1] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 1];
											row[(outX * outPixelBytes) + 2] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 2];
											row[(outX * outPixelBytes) + 3] = 255;
											continue;
										}
										candidateRow = (byte*)srcBitData.Scan0 + ( (int)(srcY-1)  * srcBitData.Stride );
										if((candidateRow[((int)(srcX +0) * srcPixelBytes) + 0] > 30) ||
											(candidateRow[((int)(srcX +0) * srcPixelBytes) + 1] > 30) ||
											(candidateRow[((int)(srcX +0) * srcPixelBytes) + 2] > 30))
										{
											row[(outX * outPixelBytes) + 0] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 0];
											row[(outX * outPixelBytes) + 1] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 1];
											row[(outX * outPixelBytes) + 2] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 2];
											row[(outX * outPixelBytes) + 3] = 255;
											continue;
										}
										candidateRow = (byte*)srcBitData.Scan0 + ( (int)(srcY-2)  * srcBitData.Stride );
										if((candidateRow[((int)(srcX +0) * srcPixelBytes) + 0] > 30) ||
											(candidateRow[((int)(srcX +0) * srcPixelBytes) + 1] > 30) ||
											(candidateRow[((int)(srcX +0) * srcPixelBytes) + 2] > 30))
										{
											row[(outX * outPixelBytes) + 0] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 0];
											row[(outX * outPixelBytes) + 1] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 1];
											row[(outX * outPixelBytes) + 2] = candidateRow[((int)(srcX +0) * srcPixelBytes) + 2];
											row[(outX * outPixelBytes) + 3] = 255;
											continue;
										}
									}
								}
								// Copies three colour bytes, so the alpha byte keeps whatever the
								// output bitmap started with.
								byte* srcRow = (byte*)srcBitData.Scan0 + ( (int)(srcY)  * srcBitData.Stride );
								row[(outX * outPixelBytes) + 0] = srcRow[((int)(srcX +0) * srcPixelBytes) + 0];
								row[(outX * outPixelBytes) + 1] = srcRow[((int)(srcX +0) * srcPixelBytes) + 1];
								row[(outX * outPixelBytes) + 2] = srcRow[((int)(srcX +0) * srcPixelBytes) + 2];
								
							}
							else
							{
								// Outside samples, including column 0 and row 0, get these bytes.
								// In GDI+ blue, green, red, alpha order this is opaque blue.
								row[(outX * outPixelBytes) + 0] = 255;
								row[(outX * outPixelBytes) + 1] = 0;
								row[(outX * outPixelBytes) + 2] = 0;
								row[(outX * outPixelBytes) + 3] = 255;
							}
						}
					}
					imgAdjust.UnlockBits (srcBitData);
					imgGenerated.UnlockBits (outBitData);
					
					// When the slider is below 100 and the strip is wider than 2000, it is shrunk
					// by a further factor of 1.5. For example, 3000x600 becomes 2000x400.
					if(trackBar1.Value != 100 && imgGenerated.Width > 2000)
					{
						Bitmap imgFull = imgGenerated;
						imgGenerated = new Bitmap(imgGenerated,new Size ((int)(imgGenerated.Width / 1.5) , (int)(imgGenerated.Height / 1.5)));
						imgFull.Dispose();
					}
					// The unmarked pic3 copy is the one the flip handlers reload, so a flip never
					// stacks a second watermark.
					FileStream fout = new FileStream(Application.StartupPath + "\\temp\\pic3\\" + img360.Name + ".jpg" , FileMode.Create);
					// The header tag records strip orientation: "b" for one lens type and "t" for
					// the two others. The vertical flip reads it back and inverts it.
					if(lensType == "Egg")
					{
						imgGenerated = imgHeader.SetData(imgGenerated, "b");
					}
					if(lensType == "RemoteReality" || lensType == "TotalView")
					{
						imgGenerated = imgHeader.SetData(imgGenerated, "t");
					}
					SaveJPEG(imgGenerated,fout);
					fout.Flush();
					fout.Close();

					WaterMark watermark = new WaterMark();
					// The watermark is added after the unmarked save, so only the pic copy carries
					// it.
					imgGenerated = watermark.AddWaterMark(imgGenerated);
					fout = new FileStream(Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg" , FileMode.Create);
					
					SaveJPEG(imgGenerated,fout);

					// The thumbnail is 415x100 to match imgPano.
					imgPano.Image = imgGenerated.GetThumbnailImage(415 ,100, null, IntPtr.Zero);
					
					imgAdjust.Dispose();
					imgGenerated.Dispose();
					isUnwrapped = true;
					// A fresh unwrap always counts as flipped. It is also stored on the thumbnail
					// so that reselecting it restores the state.
					isFlip = true;
					panelThumbnail.Controls[Convert.ToInt32(img360.Name)].Tag = isFlip;

					panelPano.BorderStyle = BorderStyle.FixedSingle;
					timer1.Stop();
					this.Cursor = Cursors.Arrow;
					Cursor.Show();
					panelProgressBar.Visible = false;
					lblFooter.Visible = true;
					fout.Close();
				}
									
			}
			catch(Exception ex)
			{
				// Restores the cursor, progress bar and footer that the try block changed before
				// it failed.
				timer1.Stop();
				this.Cursor = Cursors.Arrow;
				Cursor.Show();
				panelProgressBar.Visible = false;
				lblFooter.Visible = true;
				// GDI+ reports an oversized ring as an OutOfMemoryException (libgdiplus as an
				// ArgumentException), so that is turned into a hint to adjust the radius instead
				// of being logged as an error.
				if(ex is OutOfMemoryException || ex is ArgumentException)
				{
					MessageBox.Show("Unable to unwrap ..\nAdjust the Radius and try Again.", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					pvErr.GetException(ex);
				}
			}
		}
		
		/// <summary> Unwrapped Image will be Flipped vertically </summary>
		private void imgFlipButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(imgPano.Image == null)
				{
					MessageBox.Show("No Unwrapped Image selected to flip", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return ;
				}
				if(isUnwrapped != true)
				{
					return;
				}
				this.Cursor = Cursors.WaitCursor;
				Cursor.Hide();
				
				// Stays disabled until both files are rewritten, or until the catch re-enables it.
				imgFlipButton.Enabled = false;
				isFlip = !isFlip;
				panelThumbnail.Controls[Convert.ToInt32(img360.Name)].Tag = isFlip;
				// Rotating 180 degrees and then mirroring on X amounts to a vertical flip of the
				// displayed strip.
				imgPano.Image.RotateFlip(RotateFlipType.Rotate180FlipX);
				imgPano.Refresh();
				
				// Read into memory, as the bitmap needs its stream till it is disposed and the
				// same file is rewritten below.
				MemoryStream fin = new MemoryStream(File.ReadAllBytes(Application.StartupPath + "\\temp\\pic3\\" + img360.Name + ".jpg"));
				
				// The source is the unmarked pic3 file, so each flip starts from an image without
				// a watermark.
				Bitmap bmp = (Bitmap)Image.FromStream(fin);
				bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
				
				string str;
				if(lensType == "Egg" || lensType == "RemoteReality" || lensType == "TotalView")
				{
					// The tag is read from the watermarked file. "b" becomes "t" and any other
					// value becomes "b".
					str = imgHeader.GetData(Application.StartupPath + "/temp/pic/" + img360.Name + ".jpg");
					if(str == "b")
						str = "t";
					else
						str = "b";
					bmp = imgHeader.SetData(bmp, str);

				}
				
				// The unmarked copy is rewritten first, then the watermark is added and the pic
				// copy is rewritten, matching the unwrap order.
				FileStream fout = new FileStream(Application.StartupPath + "\\temp\\pic3\\" + img360.Name + ".jpg" , FileMode.Create, FileAccess.Write);
				
				SaveJPEG(bmp, fout);
				fout.Close();
				
				
				WaterMark watermark = new WaterMark();
				bmp = watermark.AddWaterMark(bmp);
				fout = new FileStream(Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg" , FileMode.Create);
				SaveJPEG(bmp, fout);
				fout.Close();
				
				bmp.Dispose();
				fin.Close();
				this.Cursor = Cursors.Arrow;
				Cursor.Show();
				imgFlipButton.Enabled = true;
				
			}
			catch(Exception ex)
			{
				this.Cursor = Cursors.Arrow;
				Cursor.Show();
				imgFlipButton.Enabled = true;
				pvErr.GetException(ex);
			}
		}
		
		/// <summary> Unwrapped Image will be Flipped horizontally </summary>
		private void imgFlipHButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(imgPano.Image == null)
				{
					MessageBox.Show("No Unwrapped Image selected to flip", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return ;
				}
				if(isUnwrapped != true)
				{
					return;
				}
				this.Cursor = Cursors.WaitCursor;
				Cursor.Hide();

				// Rotating 180 degrees and then mirroring on Y amounts to a horizontal flip. The
				// orientation tag and isFlip are left unchanged.
				imgPano.Image.RotateFlip(RotateFlipType.Rotate180FlipY);
				imgPano.Refresh();
				
				string str = imgHeader.GetData(Application.StartupPath + "/temp/pic/" + img360.Name + ".jpg");
				
				MemoryStream fin = new MemoryStream(File.ReadAllBytes(Application.StartupPath + "\\temp\\pic3\\" + img360.Name + ".jpg"));
				
				Bitmap bmp = (Bitmap)Image.FromStream(fin);
				bmp.RotateFlip(RotateFlipType.Rotate180FlipY);
				
				FileStream fout = new FileStream(Application.StartupPath + "\\temp\\pic3\\" + img360.Name + ".jpg" , FileMode.Create, FileAccess.Write);
				SaveJPEG(bmp, fout);
				fout.Close();
				
				WaterMark watermark = new WaterMark();
				bmp = watermark.AddWaterMark(bmp);
				fout = new FileStream(Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg" , FileMode.Create);
				SaveJPEG(bmp, fout);
				fout.Close();
				
				bmp.Dispose();
				fin.Close();
				this.Cursor = Cursors.Arrow;
				Cursor.Show();
			}
			catch(Exception ex)
			{
				this.Cursor = Cursors.Arrow;
				Cursor.Show();
				pvErr.GetException(ex);
			}
		}

		/// <summary> (Unwrapped Image) Browser will be activated </summary>
		private void imgPano_Click(object sender, System.EventArgs e)
		{
			if(imgPano.Image == null)
			{
				MessageBox.Show("No Image selected", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return ;
			}
			// Opens the full-size watermarked file of the current index.
			Help.ShowHelp(this, Application.StartupPath + "\\temp\\pic\\" + img360.Name + ".jpg");
		}

		/// <summary> Radius will be shown or hidden </summary>
		private void imgShowRadius_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(img360.Image == null)
				{
					MessageBox.Show("No Image Selected", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return ;
				}
				
				// Alternates between setting the shape up, which draws the ring, and refreshing
				// img360, which repaints the control over it.
				if(isInitialized == false)
				{
					shape1.SetInitialValues();
					isInitialized = true;
				}
				else
				{
					img360.Refresh();
					isInitialized = false;
				}

				
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
			
		}

		private void img360_MouseEnter(System.Object sender, System.EventArgs e)
		{
			if(img360.Image != null)
			{
				// Runs each time the pointer enters the image while one is loaded.
				shape1.SetInitialValues();
			}

		}
		/// <summary> Mouse Leaved on Image </summary>
		private void img360_onMouseLeave(object sender, MouseEventArgs e)
		{
			this.isOuterMouseDown = false;
			this.isInnerMouseDown = false;
			this.isCenterMouseDown = false;
		}

		/// <summary> Mouse Button pressed </summary>
		private void img360_onMouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// isImageLoaded is set only by ShowDonut, so clicks before any image is shown are
				// ignored.
				if(isImageLoaded != true)
				{
					return;
				}
				// The three hit tests are independent, so overlapping paths can set more than one
				// drag flag. The later test decides the cursor.
				if(shape1.pthOuter.IsVisible(e.X,e.Y,g) == true)
				{
					isOuterMouseDown = true;
					img360.Cursor = Cursors.SizeWE;
				}
				if(shape1.pthInner.IsVisible(e.X,e.Y,g) == true)
				{
					isInnerMouseDown = true;
					img360.Cursor = Cursors.SizeWE;
				}
				if(shape1.pthCenter.IsVisible(e.X,e.Y,g) == true)
				{
					isCenterMouseDown = true;
					img360.Cursor = Cursors.SizeAll;
				}
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}

		}

		/// <summary> Mouse Button released </summary>
		private void img360_onMouseUp(object sender, MouseEventArgs e)
		{
			this.isOuterMouseDown = false;
			this.isInnerMouseDown = false;
			this.isCenterMouseDown = false;
			img360.Cursor = Cursors.Default;
		}

		/// <summary> Mouse moved over the Image area </summary>
		private void img360_onMouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if(isImageLoaded != true)
				{
					return;
				}
			
				// Cursor feedback uses the order outer, inner, centre. A held drag flag keeps its
				// cursor even when the pointer leaves the path.
				if(shape1.pthOuter.IsVisible(e.X,e.Y,g) == true || isOuterMouseDown == true)
				{
					img360.Cursor = Cursors.SizeWE;
				}
				else if(shape1.pthInner.IsVisible(e.X,e.Y, shape1.g) == true || isInnerMouseDown == true)
				{
					img360.Cursor = Cursors.SizeWE;
				}
				else if(shape1.pthCenter.IsVisible(e.X,e.Y,g) == true || isCenterMouseDown == true)
				{
					img360.Cursor = Cursors.SizeAll;
				}
				else
				{
					img360.Cursor = Cursors.Default;
				}
			
				// The outer drag needs x to be more than inner + 40 right of the centre, 3 pixels
				// inside the right edge, and within half the height of the middle less 2. For
				// example, at 360x180, x must stay under 268.
				if (isOuterMouseDown == true 
					&& (e.X - shape1.centerX - 40) > shape1.innerRadius
					&& e.X < img360.Width - 3
					&& e.X - (img360.Width / 2) < (img360.Height / 2) - 2 )
				{
					// Each Refresh before MoveShape repaints the control, so the previous overlay
					// is cleared before the shape is redrawn.
					img360.Refresh();
					shape1.MoveShape(e.X,0,0,0);
				}
				
				// The inner drag keeps x more than 10 right of the centre and at least 40 inside
				// the outer radius. For example, with a centre of 180 and an outer radius of 90, x
				// must lie between 191 and 229.
				if (isInnerMouseDown == true 
					&& (e.X - shape1.centerX) > 10
					&& ((e.X - shape1.centerX) + 40) < shape1.outerRadius)
				{
					img360.Refresh();
					shape1.MoveShape(0,e.X,0,0);
				}

				
				// The centre is held 50 pixels inside every edge of the image control.
				if (isCenterMouseDown == true 
					&& e.X > 50
					&& e.X < img360.Width - 50
					&& e.Y > 50
					&& e.Y < img360.Height - 50)
				{
					img360.Refresh();
					shape1.MoveShape(0,0,e.X,e.Y);
				}

			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}
		
		/// <summary> Reset the radius shape to its initial values </summary>
		private void setRadius()
		{

			shape1.SetInitialValues();
		}
		

		private void Form_Load (object sender, System.EventArgs e)
		{
			try
			{
				// If any step here throws, for example because the temp\pic folder is missing, the
				// error handler gets it and the later steps, such as the subtitle, are skipped.
				this.Left = posX;
				this.Top = posY;
				if(isFromManage == false)
				{
					dragExtender1 = new DragExtender();
					dragExtender1.Form = this;
					dragExtender1.SetDraggable(this, true);
				}
				Application.DoEvents();
				
				// The shape draws directly onto img360 through this Graphics object.
				shape1.g = img360.CreateGraphics();
				ImageCount = 0;

				imgNextDown.BringToFront();
				imgNextUp.BringToFront();
				//removed the files in folder & make a new folder
				foreach(string temp in Directory.GetFiles(Application.StartupPath + "\\temp\\pic"))
				{
				File.Delete(temp);
				}
				// Files are deleted one by one first because Directory.Delete without recursion
				// fails on a non-empty folder. Emptying the folder means Save All and the exit
				// check see only this session's unwraps.
				Directory.Delete(Application.StartupPath + "\\temp\\pic");
				Directory.CreateDirectory(Application.StartupPath + "\\temp\\pic");
				if(lensType == "Egg")
					lblSubTitle.Text = "Lens : Egg Solution";
				if(lensType == "Kaidan")
					lblSubTitle.Text = "Lens : Kaidan";
				if(lensType == "Zero360")
					lblSubTitle.Text = "Lens : 0 - 360";
				if(lensType == "TotalView")
					lblSubTitle.Text = "Lens : Total View";
				if(lensType == "RemoteReality")
					lblSubTitle.Text = "Lens : Remote Reality";
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);				
			}
		}

		/// <summary> Scroll the thumbnail panel up </summary>
		private void PicUp(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Scrolls 10 pixels at a time and stops once Top reaches -(ImageCount - 2) x 60. For
			// example, with 5 images it stops at -180.
			if(this.panelThumbnail.Top > -1 * (ImageCount - 2) * 60)
				this.panelThumbnail.Top = this.panelThumbnail.Top - 10;
		}

		/// <summary> Scroll the thumbnail panel down </summary>
		private void PicDown(Object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Scrolls back until Top reaches 10.
			if(this.panelThumbnail.Top < 10)
                this.panelThumbnail.Top = this.panelThumbnail.Top + 10;
		}
		
		/// <summary> When any thumbnail picture selected, the image will be shown in the viewport </summary>
		private void PicClick(Object sender, System.EventArgs e)
		{
			// The index must be set first, because ShowDonut and the lookups below use
			// img360.Name.
			img360.Name = ((PictureBox)sender).Name;
			ShowDonut(((PictureBox)sender).AccessibleName);
			// A thumbnail without a Tag has never been unwrapped, so it counts as not flipped.
			isFlip = ((PictureBox)sender).Tag != null && (bool)((PictureBox)sender).Tag;
			imgPano.Image = null;
			
			
			if(File.Exists(Application.StartupPath + "\\temp\\pic\\" + ((PictureBox)sender).Name + ".jpg") == true)
			{
				// The file stays locked while the bitmap exists, so the bitmap is disposed as soon
				// as the thumbnail is made.
				Bitmap bmp = (Bitmap)Image.FromFile(Application.StartupPath + "/temp/pic/" + ((PictureBox)sender).Name + ".jpg");
				imgPano.Image = bmp.GetThumbnailImage(415,100, null, IntPtr.Zero);
				
				imgPano.Refresh();
				bmp.Dispose();
			}
			else
			{
				imgPano.Image = null;
			}
			
		}

		/// <summary> The selected Image is shown and the radius shape is fitted to it </summary>
		private void ShowDonut(String fileName)
		{
			try
			{
				img360.Image = null;
				FileStream fin = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				Bitmap btmpObj = (Bitmap)Image.FromStream(fin);
				img360.Image = btmpObj;
				int z = 0;
				int x = btmpObj.Width / 2;
				// Walks down the middle column through the top eighth of the image until a pixel
				// has any channel above 100, which marks the top of the bright circle. The result
				// is at least 15.
				for(z = 0; z < btmpObj.Height / 8; z++)
				{
					Color pColor = btmpObj.GetPixel(x,z);
					if(pColor.R > 100 || pColor.G > 100 || pColor.B > 100)
					{
						break;
					}
				}
				if(z < 15) z = 15;
				
				// Keeps the image's aspect ratio at the 180-pixel control height and centres the
				// control in the panel. For example, 1600x1200 gives a width of 240 and a left of
				// 170 in the 580-wide panel.
				img360.Width = (int)(img360.Image.Width * ((img360.Height * 100f / img360.Image.Height)) / 100f);
				img360.Left = (panel360.Width / 2) - (img360.Width / 2);
				// The ring starts at the middle of the control. For one lens type the centre sits
				// 3 pixels left and the inner radius is 20 instead of 15.
				if(lensType == "Egg")
					shape1.centerX = img360.Width / 2 - 3;
				else
					shape1.centerX = img360.Width / 2;
				shape1.centerY = img360.Height / 2;
				if(lensType == "Egg")
					shape1.innerRadius = 20;
				else
					shape1.innerRadius = 15;
				// The outer radius is half the height less the top margin, scaled to display
				// pixels. For example, height 1200 and margin 90 give 510, which at a scale of 15%
				// becomes 76.
				z = (btmpObj.Height / 2) - z;
				z = (int)(z * ((img360.Height * 100f / img360.Image.Height)) / 100f);
				shape1.outerRadius = z;
				img360.Visible = true;
				shape1.SetInitialValues();
				isImageLoaded = true;
				Application.DoEvents();
				// Called again after DoEvents has run pending messages, so the shape is set up
				// after any repaint those messages cause.
				shape1.SetInitialValues();
				isInitialized = true;
				fin.Close();
				GC.Collect();
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}
		
			
		/// <summary> Select a Folder & Save all the Unwrapped Files </summary>
		private void SaveAll_Click(Object sender, System.EventArgs e)
		{
			try
			{
				if(isUnwrapped == false)
				{
					MessageBox.Show("No Unwrapped Image to Save","galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				FolderBrowserDialog FBD = new FolderBrowserDialog();
				if(FBD.ShowDialog() == DialogResult.Cancel)
					return;
				string newPath = FBD.SelectedPath + "\\PanoUnwrapImages";
				int m;
				if(Directory.Exists(newPath) == true)
				{
					// Tries PanoUnwrapImages1 to PanoUnwrapImages99 for the first name that does
					// not exist. If all of them exist, the last one is reused and files in it are
					// overwritten.
					for(m = 1; m < 100; m++)
					{
						newPath = FBD.SelectedPath + "\\PanoUnwrapImages" + m.ToString();
						if (Directory.Exists(newPath) == false)
						{
							break;
						}
					}
				}
				Directory.CreateDirectory(newPath);
				DirectoryInfo root = new DirectoryInfo(Application.StartupPath + "\\temp\\pic");
				FileInfo[] files = root.GetFiles();
				int z = 1;
				
				foreach(FileInfo fileTemp in files)
				{
					// Files are numbered 1.jpg, 2.jpg and so on in the order GetFiles returns
					// them, so the new names need not match thumbnail positions.
					if (fileTemp.Extension.ToString() == ".jpg")
					{
						string fileNew = newPath + "\\" + z.ToString() + @"" + ".jpg";
						fileTemp.CopyTo(fileNew, true);
						z = z + 1;
						
					}
				}
				// z starts at 1, so z - 1 is the number of files copied.
				MessageBox.Show(z - 1 + @" file(s) saved" + " in " + newPath + " folder" , "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}

		/// <summary>
		/// Shows the slider value as a tooltip, since the slider has no tick marks.
		/// </summary>
		private void trackBar1_Scroll(object sender, System.EventArgs e)
		{
			TT.SetToolTip(trackBar1, trackBar1.Value.ToString());
		}
		/// <summary> Compress the Unwrapped image and save in specified location </summary>
		private void SaveJPEG(System.Drawing.Bitmap theBitMap, FileStream stream)
		{
			ImageCodecInfo myImageCodecInfo;
			System.Drawing.Imaging.Encoder myEncoder;
			EncoderParameter myEncoderParameter;
			EncoderParameters myEncoderParameters;
			
			myImageCodecInfo = GetEncoderInfo(@"image/jpeg");

			myEncoder = System.Drawing.Imaging.Encoder.Quality;
			
			myEncoderParameters = new EncoderParameters(1);

			// The quality is the slider value, 50 to 100, so the same slider lowers both the
			// unwrap scale and the JPEG quality. The caller owns and closes the stream.
			myEncoderParameter = new EncoderParameter(myEncoder, (long)trackBar1.Value);
			
			myEncoderParameters.Param[0] = myEncoderParameter;
			theBitMap.Save(stream, myImageCodecInfo, myEncoderParameters);
		}
		
		/// <summary> To get the image encoder for the given mime type </summary>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for(j = 0; j < encoders.Length; j++)
			{
				// Returns the first encoder whose MIME type matches exactly, or null when none
				// does.
				if(encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}
		
		/// <summary> Create a Buttons on the top of Unwrapper </summary>
		private void CreateButton(PictureBox button, String imageName, int xPosition)
		{
			// The Name must match the GIF base name that MouseEnterButton and MouseLeaveButton
			// load. Buttons sit 155 pixels right of the offset passed in, which is a multiple of
			// 85.
			button.Name = imageName;
			button.Location = new Point(xPosition + 155,230);
			button.Size = new Size(86,63);
			button.Cursor = Cursors.Hand;
			
			button.Image = Image.FromFile(Application.StartupPath + "/images/" + imageName + "_up.gif");
			this.Controls.Add(button);
			
			button.MouseEnter += new System.EventHandler(this.MouseEnterButton);
			button.MouseLeave += new System.EventHandler(this.MouseLeaveButton);
			
		}

		
		/// <summary>
		/// Runs the window as a modal dialog, so Main returns when it closes.
		/// </summary>
		public static void Main()
		{
			Unwrapper newUnwrapper  = new Unwrapper();
			newUnwrapper.ShowDialog();
		}

		/// <summary> About MelnoRex </summary>
		private void mnuItemAboutPV_Click(object sender, System.EventArgs e)
		{
			Splash.Form1 splash = new Splash.Form1();
			splash.ShowDialog();
		}
		
		
		private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
		{
			GraphicsPath graphicsPath = new GraphicsPath();

			// The top-left pixel's colour counts as transparent.
			Color colorTransparent = bitmap.GetPixel(0,0);
			int colOpaquePixel = 0;

			// Each row adds one-pixel-tall rectangles over runs of non-transparent pixels. For
			// example, the row T A A T A gives rectangles at x 1 width 2 and x 4 width 1.
			for(int row = 0; row < bitmap.Height; row ++)
			{
				colOpaquePixel = 0;

				for(int col = 0; col < bitmap.Width; col ++)
				{
					if(bitmap.GetPixel(col,row) != colorTransparent)
					{
						colOpaquePixel = col;

						int colNext = col;
						for(colNext = colOpaquePixel; colNext < bitmap.Width; colNext++)
						{
							if(bitmap.GetPixel(colNext,row) == colorTransparent)
								break;
						}

						graphicsPath.AddRectangle(new Rectangle(colOpaquePixel,row,colNext-colOpaquePixel,1));
						// Jumping to the pixel that ended the run lets the loop's increment step
						// past it.
						col = colNext;
					}

				}
			}
			return graphicsPath;
		}
		
		/// <summary> Exit from Unwrapper </summary>
		private void Form_Closed(Object sender, System.EventArgs e)
		{
			// Any close other than Exit or Left at step 0 ends the whole application.
			if(isExitClicked == false)
				Application.Exit();
		}

		private void mnuItemBugReport_Click(object sender, EventArgs e)
		{
			System.IO.StreamReader sr = new System.IO.StreamReader(Application.StartupPath + "\\PVErrorLog.txt");
			string message = sr.ReadToEnd();
			sr.Close();
			sr.Dispose();

			// Fills the bug-report template's [body], [fromemail] and [computername] placeholders
			// with the error log text, profile field 6 and the machine name, then writes and opens
			// the resulting page.
			string Mail = xmlRead.xml_Scene_Read(Application.StartupPath + "\\resources\\pvp\\profile.pvp", "", "/PVUserProfile", 6);
			string ComputerName = System.Windows.Forms.SystemInformation.ComputerName;
			sr = new System.IO.StreamReader(Application.StartupPath + "\\bugreport-temp.rss");
			string temp = sr.ReadToEnd();
			sr.Close();
			sr.Dispose();

			temp = temp.Replace("[body]", message);
			temp = temp.Replace("[fromemail]", Mail);
			temp = temp.Replace("[computername]", ComputerName);

			System.IO.StreamWriter sw = new System.IO.StreamWriter(Application.StartupPath + "\\bugreport.htm");
			sw.Write(temp);
			sw.Close();
			sw.Dispose();
			Process.Start(@"about:blank");
			Help.ShowHelp(this, Application.StartupPath + "\\bugreport.htm");

		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Besides building the controls, this creates the error handler, XML reader, header
		/// helper, shape and tooltip that the handlers use, and shapes the window's Region to the
		/// background image's non-transparent pixels.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackgroundImage = Image.FromFile(Application.StartupPath + "/images/bglaptop.gif");
            this.Size = new System.Drawing.Size(729, 573);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Text = "galroTia";
			
			GraphicsPath graphicsPath = CalculateControlGraphicsPath((Bitmap)this.BackgroundImage );

			this.Region = new Region(graphicsPath);

			this.Icon = new Icon(Application.StartupPath + "\\images\\galrotia.ico");
			
			this.Activated += new System.EventHandler(this.Form_Activate);
			this.Load += new System.EventHandler(this.Form_Load);
			this.Activated += new System.EventHandler(this.Form_Activate);
			this.Closed += new System.EventHandler(this.Form_Closed);
			pvErr = new PV_Error();
			xmlRead = new xml_Update();
			imgHeader = new ImageHeader();
			p = new System.Drawing.Pen( System.Drawing.Color.Red, 1);
			shape1 = new Shape.Radius();
			TT = new ToolTip();
			ImageCount = 0;
			
			PictureBox imgLogo = new PictureBox();
			imgLogo = new PictureBox();
			imgLogo.Location = new Point(15,15);
			imgLogo.Size = new Size(36,28);
			imgLogo.Cursor = Cursors.Hand;
			imgLogo.BackColor = Color.Transparent;
			this.Controls.Add(imgLogo);
			imgLogo.Click += new System.EventHandler(this.Logo_Click);

			this.imgMinimizeButton = new PictureBox();
			this.imgMinimizeButton.Size = new Size(20,15);
			this.imgMinimizeButton.Location = new Point(638,3);
			this.imgMinimizeButton.Cursor = Cursors.Hand;
			this.imgMinimizeButton.BackColor = Color.Transparent;
			TT.SetToolTip(this.imgMinimizeButton,"Minimize");
			this.Controls.Add(imgMinimizeButton);
			this.imgMinimizeButton.Click += new System.EventHandler(this.Minimize_Click);

			PictureBox imgCloseButton = new PictureBox();
			imgCloseButton.Size = new Size(20,15);
			imgCloseButton.Location = new Point(658,3);
			imgCloseButton.Cursor = Cursors.Hand;
			imgCloseButton.BackColor = Color.Transparent;
			TT.SetToolTip(imgCloseButton,"Exit");
			this.Controls.Add(imgCloseButton);
			imgCloseButton.Click += new System.EventHandler(this.imgExitButton_Click);

			PictureBox imgSave = new PictureBox();
			imgSave.Size = new Size(24,65);
			imgSave.Location = new Point(42,340);
			imgSave.Cursor = Cursors.Hand;
			imgSave.BackColor = Color.Transparent;
			TT.SetToolTip(imgSave,"Save");
			this.Controls.Add(imgSave);
			imgSave.Click += new System.EventHandler(this.Save_Click);
			
			PictureBox imgPreview = new PictureBox();
			imgPreview.Size = new Size(28,60);
			imgPreview.Location = new Point(20,438);
			imgPreview.Cursor = Cursors.Hand;
			imgPreview.BackColor = Color.Transparent;
			TT.SetToolTip(imgPreview,"Preview");
			this.Controls.Add(imgPreview);
			imgPreview.Click += new System.EventHandler(this.Preview_Click);

			imgHelp = new PictureBox();
			imgHelp.Size = new Size(472,137);
			imgHelp.Location = new Point(127,379);
			imgHelp.Image = Image.FromFile(Application.StartupPath + "/images/unwrapperhelp.gif");
			imgHelp.BackColor = Color.Transparent;
			this.Controls.Add(imgHelp);

			Font newFont = new Font("Verdana",10,FontStyle.Bold);
			lblTitle = new Label();
			lblTitle.Size = new Size(360,20);
			lblTitle.Location = new Point(190,330);
			lblTitle.BackColor = Color.Transparent;
			lblTitle.Text = "360Pano Unwrapper";
			lblTitle.Font = newFont;
			lblTitle.ForeColor = Color.White;
			lblTitle.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(lblTitle);
			newFont = new Font("Verdana",8);

			lblSubTitle = new Label();
			lblSubTitle.Size = new Size(155,20);
			lblSubTitle.Location = new Point(465, 535);
			lblSubTitle.BackColor = Color.Transparent;
			lblSubTitle.Font = newFont;
			lblSubTitle.ForeColor = Color.LightGray;
			lblSubTitle.TextAlign = ContentAlignment.MiddleRight;
			this.Controls.Add(lblSubTitle);

			imgLeftButton = new PictureBox();
			imgLeftButton.Size = new Size(33,73);
			imgLeftButton.Location = new Point(70,410);
			imgLeftButton.Image = Image.FromFile(Application.StartupPath + "/images/imgLeftButton_down.gif");
			imgLeftButton.Cursor = Cursors.Hand;
			this.Controls.Add(imgLeftButton);
			this.imgLeftButton.Click += new System.EventHandler(this.Left_Click);
			this.imgLeftButton.MouseEnter += new System.EventHandler(this.Left_MouseEnter);
			this.imgLeftButton.MouseLeave += new System.EventHandler(this.Left_MouseLeave);
			
			imgRightButton = new PictureBox();
			imgRightButton.Size = new Size(33,73);
			imgRightButton.Location = new Point(630,410);
			imgRightButton.Image = Image.FromFile(Application.StartupPath + "/images/imgRightButton_down.gif");
			imgRightButton.Cursor = Cursors.Hand;
			this.Controls.Add(imgRightButton);
			this.imgRightButton.Click += new System.EventHandler(this.Right_Click);
			this.imgRightButton.MouseEnter += new System.EventHandler(this.Right_MouseEnter);
			this.imgRightButton.MouseLeave += new System.EventHandler(this.Right_MouseLeave);
			
			this.imgOpenButton = new PictureBox();
			CreateButton(imgOpenButton, "imgOpenButton", 0);
			this.imgOpenButton.Click += new System.EventHandler(this.imgOpenButton_Click);

			this.imgUnwrapButton = new PictureBox();
			CreateButton(imgUnwrapButton, "imgUnwrapButton", 85);
			this.imgUnwrapButton.Click += new System.EventHandler(this.imgUnwrapButton_Click);

			this.imgFlipButton= new PictureBox();
			CreateButton(imgFlipButton, "imgFlipButton", 170);
			this.imgFlipButton.Click += new System.EventHandler(this.imgFlipButton_Click);

			this.imgFlipHButton= new PictureBox();
			CreateButton(imgFlipHButton, "imgFlipHButton", 255);
			this.imgFlipHButton.Click += new System.EventHandler(this.imgFlipHButton_Click);

			this.imgExitButton = new PictureBox();
			CreateButton(imgExitButton, "imgExitButton", 340);
			this.imgExitButton.Click += new System.EventHandler(this.imgExitButton_Click);

			#region Menu initialization and property
			this.mnuContextMenuFile= new ContextMenu();
			this.mnuContextMenuAction= new ContextMenu();
			this.mnuContextMenuHelp = new ContextMenu();
			
			this.imgMenuFile = new PictureBox();
			this.imgMenuFile.Location = new System.Drawing.Point(57,5);
			this.imgMenuFile.Size = new System.Drawing.Size(40,10);
			this.imgMenuFile.Cursor = Cursors.Hand;
			this.imgMenuFile.BackColor = Color.Transparent;
			this.imgMenuFile.ContextMenu = this.mnuContextMenuFile;
			this.Controls.Add(this.imgMenuFile);
			this.imgMenuFile.MouseEnter += new System.EventHandler(this.imgMenuFile_MouseEnter);

			this.imgMenuAction = new PictureBox();
			this.imgMenuAction.Location = new System.Drawing.Point(107, 5);
			this.imgMenuAction.Size = new System.Drawing.Size(40,10);
			this.imgMenuAction.Cursor = Cursors.Hand;
			this.imgMenuAction.BackColor = Color.Transparent;
			this.imgMenuAction.ContextMenu = this.mnuContextMenuAction;
			this.Controls.Add(this.imgMenuAction);
			this.imgMenuAction.MouseEnter += new System.EventHandler(this.imgMenuAction_MouseEnter);

			this.imgMenuHelp = new PictureBox();
			this.imgMenuHelp.Location = new System.Drawing.Point(160, 5);
			this.imgMenuHelp.Size = new System.Drawing.Size(40,10);
			this.imgMenuHelp.Cursor = Cursors.Hand;
			this.imgMenuHelp.BackColor = Color.Transparent;
			this.imgMenuHelp.ContextMenu = this.mnuContextMenuHelp;
			this.Controls.Add(this.imgMenuHelp);
			this.imgMenuHelp.MouseEnter += new System.EventHandler(this.imgMenuHelp_MouseEnter);

			this.mnuItemOpen = new MenuItem();
			this.mnuItemOpen.Text ="&Open";
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemOpen);
			mnuItemOpen.Click +=new EventHandler(this.imgOpenButton_Click);
			
			this.mnuItemSave = new MenuItem();
			this.mnuItemSave.Text ="&Save";
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemSave);
			mnuItemSave.Click +=new EventHandler(this.Save_Click);

			this.mnuItemSaveAll = new MenuItem();
			this.mnuItemSaveAll.Text ="&Save All";
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemSaveAll);
			mnuItemSaveAll.Click +=new EventHandler(this.SaveAll_Click);

			this.mnuItemExit = new MenuItem();
			this.mnuItemExit.Text ="&Exit";
			this.mnuContextMenuFile.MenuItems.Add(this.mnuItemExit);
			mnuItemExit.Click +=new EventHandler(this.imgExitButton_Click);

			this.mnuItemUnwrap = new MenuItem();
			this.mnuItemUnwrap.Text ="&Unwrap";
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemUnwrap);
			mnuItemUnwrap.Click +=new EventHandler(this.imgUnwrapButton_Click);

			this.mnuItemFlipV = new MenuItem();
			this.mnuItemFlipV.Text ="&Flip Vertical";
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemFlipV);
			mnuItemFlipV.Click +=new EventHandler(this.imgFlipButton_Click);

			this.mnuItemFlipH = new MenuItem();
			this.mnuItemFlipH.Text ="&Flip Horizontal";
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemFlipH);
			mnuItemFlipH.Click +=new EventHandler(this.imgFlipHButton_Click);

			this.mnuItemPreview = new MenuItem();
			this.mnuItemPreview.Text ="&Preview";
			this.mnuContextMenuAction.MenuItems.Add(this.mnuItemPreview);
			mnuItemPreview.Click +=new EventHandler(this.Preview_Click);

			this.mnuItemBugReport = new MenuItem();
			this.mnuItemBugReport.Text ="&Send Bug Report";
			this.mnuItemBugReport.Click +=new EventHandler(this.mnuItemBugReport_Click);
			this.mnuContextMenuHelp.MenuItems.Add(this.mnuItemBugReport);

			this.mnuItemAboutPV = new MenuItem();
			this.mnuItemAboutPV.Text ="&About";
			this.mnuContextMenuHelp.MenuItems.Add(this.mnuItemAboutPV);
			mnuItemAboutPV.Click +=new EventHandler(this.mnuItemAboutPV_Click);
			#endregion Menu initialization and property
			
			timer1 = new System.Windows.Forms.Timer();
			timer1.Interval = 15;
			timer1.Tick += new System.EventHandler(this.Timer_Tick);
			
			lblFooter = new System.Windows.Forms.Label();
			lblFooter.Location = new System.Drawing.Point(175, 505);
			lblFooter.Size = new System.Drawing.Size(400, 20);
			lblFooter.TextAlign = ContentAlignment.MiddleCenter;
			lblFooter.Text = "Click on the Image to view Actual Size";
			lblFooter.ForeColor =Color.Gray;
			lblFooter.BackColor = Color.Transparent;
			lblFooter.Visible = false;
			this.Controls.Add(this.lblFooter);

			this.panel360 = new System.Windows.Forms.Panel();
			this.panel360.Location = new System.Drawing.Point(80, 30);
			this.panel360.Size = new System.Drawing.Size(580, 190);
			this.panel360.BackColor = Color.Transparent;
			this.Controls.Add(this.panel360);

			this.img360 = new System.Windows.Forms.PictureBox();
			this.img360.Location = new System.Drawing.Point(100, 5);
			this.img360.Size = new System.Drawing.Size(360, 180);
			this.img360.BackColor = Color.Transparent;
			this.img360.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.panel360.Controls.Add(this.img360);
			this.img360.MouseDown += new System.Windows.Forms.MouseEventHandler(img360_onMouseDown);
			this.img360.MouseUp +=new MouseEventHandler(img360_onMouseUp);
			this.img360.MouseEnter += new System.EventHandler(this.img360_MouseEnter);
			this.img360.MouseMove += new System.Windows.Forms.MouseEventHandler(img360_onMouseMove);

			this.panelThumbnail = new System.Windows.Forms.Panel();
			this.panelThumbnail.Location = new System.Drawing.Point(0,0);
			this.panelThumbnail.Size = new System.Drawing.Size(80,2000);
			this.panelThumbnail.BackColor = Color.Black;
			this.panel360.Controls.Add(this.panelThumbnail);
			this.imgNextDown = new PictureBox();
			this.imgNextDown.BackColor = Color.DarkOliveGreen;
			imgNextDown.Image = Image.FromFile(Application.StartupPath + "/images/thumbUp.gif");
			this.imgNextDown.Location = new Point(80,30);
			this.imgNextDown.Name = "imgNextDown";
			this.imgNextDown.SizeMode = PictureBoxSizeMode.StretchImage;
			this.imgNextDown.Size = new Size(81,16);
			this.imgNextDown.Visible = true;
			this.imgNextDown.Cursor = Cursors.Hand;
			this.Controls.Add(this.imgNextDown);
			this.imgNextDown.MouseDown += new MouseEventHandler(PicDown);
			
			this.imgNextUp = new PictureBox();
			this.imgNextUp.BackColor = Color.DarkOliveGreen;
			imgNextUp.Image = Image.FromFile(Application.StartupPath + "/images/thumbDown.gif");
			this.imgNextUp.Location = new Point(80,210);
			this.imgNextUp.Name = "imgNextUp";
			this.imgNextUp.SizeMode = PictureBoxSizeMode.StretchImage;
			this.imgNextUp.Size = new Size(81,16);
			this.imgNextUp.Visible = true;
			this.imgNextUp.Cursor = Cursors.Hand;
			this.Controls.Add(this.imgNextUp);
			this.imgNextUp.MouseDown += new MouseEventHandler(PicUp);
			
			trackBar1 = new TrackBar();
			trackBar1.BackColor = Color.DarkSlateGray;
			trackBar1.Location = new System.Drawing.Point(520, 25);
			trackBar1.Maximum = 100;
			trackBar1.Minimum = 50;
			trackBar1.Name = "trackBar1";
			trackBar1.Orientation = Orientation.Vertical;
			trackBar1.Size = new System.Drawing.Size(45, 140);
			trackBar1.TabIndex = 1;
			trackBar1.TickFrequency = 5;
			trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
			trackBar1.Value = 75;
			trackBar1.BringToFront();
			this.panel360.Controls.Add(trackBar1);
			trackBar1.Scroll +=new EventHandler(trackBar1_Scroll);

			Label lblTrack = new Label();
			lblTrack.Location = new System.Drawing.Point(477, 0);
			lblTrack.Size = new System.Drawing.Size(300, 15);
			lblTrack.BackColor = Color.Transparent;
			lblTrack.Font = new Font("Verdana",7);
			lblTrack.Text = "Image Compression";
			lblTrack.ForeColor = Color.White;
			this.panel360.Controls.Add(lblTrack);
			
			Label lblHighQuality = new Label();
			lblHighQuality.Location = new System.Drawing.Point(500, 14);
			lblHighQuality.Size = new System.Drawing.Size(300, 30);
			lblHighQuality.BackColor = Color.Transparent;
			lblHighQuality.Font = new Font("Verdana",7);
			lblHighQuality.Text = "Higher Quality";
			lblHighQuality.ForeColor = Color.Silver;
			this.panel360.Controls.Add(lblHighQuality);
			
			Label lblLowQuality = new Label();
			lblLowQuality.Location = new System.Drawing.Point(500, 165);
			lblLowQuality.Size = new System.Drawing.Size(300, 30);
			lblLowQuality.BackColor = Color.Transparent;
			lblLowQuality.Font = new Font("Verdana",7);
			lblLowQuality.Text = "Lower Quality";
			lblLowQuality.ForeColor = Color.Silver;
			this.panel360.Controls.Add(lblLowQuality);

			this.panelPano = new System.Windows.Forms.Panel();
			this.panelPano.Location = new System.Drawing.Point(155, 400);
			this.panelPano.Size = new System.Drawing.Size(415, 100);
			this.panelPano.BackColor = Color.Transparent;
			this.Controls.Add(this.panelPano);

			this.imgPano = new System.Windows.Forms.PictureBox();
			this.imgPano.Location = new System.Drawing.Point(0, 0);
			this.imgPano.Size = new System.Drawing.Size(415, 100);
			this.imgPano.BackColor = Color.Transparent;
			this.imgPano.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.imgPano.Cursor = Cursors.Hand;
			this.panelPano.Controls.Add(this.imgPano);
			this.imgPano.Click += new System.EventHandler(this.imgPano_Click);
			
			this.panelProgressBar = new System.Windows.Forms.Panel();
			this.panelProgressBar.Location = new System.Drawing.Point(155, 385);
			this.panelProgressBar.Size = new System.Drawing.Size(415, 10);
			this.panelProgressBar.BackColor = Color.Silver;
			this.panelProgressBar.Visible = false;
			this.Controls.Add(this.panelProgressBar);

			this.imgProgressBar = new System.Windows.Forms.PictureBox();
			this.imgProgressBar.Location = new System.Drawing.Point(0, 0);
			this.imgProgressBar.Size = new System.Drawing.Size(1, 10);
			this.imgProgressBar.BackColor = Color.Gray;
			this.panelProgressBar.Controls.Add(this.imgProgressBar);

			TT = new System.Windows.Forms.ToolTip();
			TT.SetToolTip(this.imgOpenButton, "Open a 360 Image to unwrap");
			TT.SetToolTip(this.imgUnwrapButton, "Unwrap the Image");
			TT.SetToolTip(imgFlipButton, "Flip Vertical");
			TT.SetToolTip(imgExitButton, "Exit from MelnoRex Unwrapper");
			TT.SetToolTip(imgFlipHButton, "Flip Horizontal");
			TT.SetToolTip(imgPano, "Click to view Actual Size");
			TT.SetToolTip(this.trackBar1, trackBar1.Value.ToString());
		}
		#endregion
	}
}
