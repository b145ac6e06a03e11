/*
 * Lets the user pick a skin and edit an album's title, description and images, building its
 * controls in code and placing them on the active navigation form. SkinChooser_Load reads the
 * current skin, title and description from temp\album.pvp, lists the skin folders and wires the
 * list and button events. SaveData writes those three values back under the same node and indices,
 * and also runs from Dispose. Images picked through OpenImage go to the album folder named in
 * PreviewChooser.pvp, each stored as a JPEG named after the button that chose it, and a floor map
 * is also copied into the application's images folder. Each handler passes its exceptions to
 * PV_Error rather than throwing them.
 */
namespace MelnoRex
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Drawing.Imaging;
	
	using XMLRW;
	using _BELTAZA_Error;

	public class SkinChooser : System.Windows.Forms.Form
	{
		private PictureBox imgSkin;
		private ListBox lstSkin;
		private Label lblName;
		private Label lblDescription;
		private TextBox txtName;
		private TextBox txtDescription;
		private Button btnLogo;
		private Button btnFloorMap;
		private Button btnWaitScreen;
		private PictureBox imgPhoto;
		private OpenFileDialog OFD;
		private Panel panelSkin;		

		/// <summary>
		/// Receives every exception caught in this class; no method here rethrows.
		/// </summary>
		private PV_Error pvErr = new PV_Error();
		private xml_Update xmlUpdate = new xml_Update();

		/// <summary>
		/// Album folder name read from PreviewChooser.pvp during load. It builds the
		/// Pano_Album\&lt;name&gt;\PV_Images path used when loading, adding and removing images.
		/// </summary>
		private string albumName;

		private System.ComponentModel.Container components = null;

		public SkinChooser()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Saves before the controls below are disposed, because SaveData reads the skin
				// list and both text boxes.
				SaveData();

				// Dispose Input Controls
				btnFloorMap.Dispose();
				btnLogo.Dispose();
				btnWaitScreen.Dispose();
				lblName.Dispose();
				lblDescription.Dispose();

				txtName.Dispose();
				txtDescription.Dispose();
				lstSkin.Dispose();
				imgPhoto.Dispose();
				imgSkin.Dispose();
				panelSkin.Dispose();

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "SkinChooser";
		}

		/// <summary>
		/// Builds every control, fills the controls from the album file, attaches them to the
		/// active form and hooks the events. Until this runs, the control fields are null.
		/// </summary>
		public void SkinChooser_Load()
		{
			try
			{
				lstSkin = new ListBox();
				lstSkin.Top = 55;
				lstSkin.Left = 100;
				lstSkin.Width = 150;
				lstSkin.Height = 160;
				lstSkin.BackColor = System.Drawing.Color.FromArgb(54,83,99);
				lstSkin.Font = new System.Drawing.Font("Verdana", 8, FontStyle.Regular);
				lstSkin.ForeColor = System.Drawing.Color.White;
				lstSkin.BorderStyle = BorderStyle.FixedSingle;
				// With sorting on, Items[0] is the alphabetically first folder name, which is the
				// fallback skin further down.
				lstSkin.Sorted = true;

				panelSkin = new Panel();
				panelSkin.Top = 45;
				panelSkin.Left = 270;
				panelSkin.Height = 180;
				panelSkin.Width = 400;
				panelSkin.AutoScroll = true;
				panelSkin.BackColor = Color.Transparent;

				// List Active Skin Group Folders
				string[] skinDir = Directory.GetDirectories(Application.StartupPath + @"\resources\skins");

				// Each subfolder name becomes one entry, and setting Text on the first pass
				// selects an entry as a default before the saved skin is applied.
				for(int i=0; i<skinDir.Length; i++) 
				{
					lstSkin.Items.Add(System.IO.Path.GetFileNameWithoutExtension(skinDir[i]));					
					
					if(i == 0)
					{
						lstSkin.Text = System.IO.Path.GetFileNameWithoutExtension(skinDir[i]);
					}
				}

				// Select Current Skin
				string skinName = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 3);

				// An empty value means no skin was saved, so the first sorted entry is used. If
				// the skins folder has no subfolders, Items[0] throws and the catch below ends the
				// whole setup.
				if(skinName != "")
				{
					lstSkin.Text = skinName;
				}
				else
				{
					lstSkin.Text = lstSkin.Items[0].ToString();
				}

				// Skin Background Images
				imgSkin = new PictureBox();
				imgSkin.Top = 0;
				imgSkin.Left = 0;
				imgSkin.Height = 180;
				imgSkin.Width = 400;
				imgSkin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
				imgSkin.BackColor = System.Drawing.Color.Transparent;

				// Skin Select with Current
				if(skinName != "")
				{
						// Skin previews follow the pattern skins\<name>\images\<name>.jpg, so a
						// skin named Blue needs Blue\images\Blue.jpg.
						imgSkin.Image = Image.FromFile(Application.StartupPath + @"/resources/skins/" + skinName + @"/images/" + skinName + ".jpg");
				}
				else
				{
					imgSkin.Image = Image.FromFile(Application.StartupPath + @"/resources/skins/" + lstSkin.Items[0].ToString() + @"/images/" + lstSkin.Items[0].ToString() + ".jpg");
				}

				// Load Skin Images
				panelSkin.Controls.Add(imgSkin);

				// Album Name
				lblName = new Label();
				lblName.Left = 130;
				lblName.Top = 360;
				lblName.Text = "Album Title";
				lblName.BackColor = Color.Transparent;
				lblName.Height = 15;

				txtName = new TextBox();
				txtName.Left = 130;
				txtName.Top = 375;
				txtName.BackColor = Color.WhiteSmoke;
				txtName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				txtName.Width = 180;
				txtName.Height = 10;
				txtName.Text = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 4);
				
				// Album Description
				lblDescription = new Label();
				lblDescription.Left = 130;
				lblDescription.Top = 405;
				lblDescription.Text = "Album Description";
				lblDescription.BackColor = Color.Transparent;
				lblDescription.Height = 15;

				txtDescription = new TextBox();
				txtDescription.Left = 130;
				txtDescription.Top = 420;
				txtDescription.BackColor = Color.WhiteSmoke;
				txtDescription.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				txtDescription.Width = 180;
				txtDescription.Height = 90;
				txtDescription.Multiline = true;
				txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				txtDescription.Text = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 5);
				// Newlines are stored as ~ in the album file and SaveData reverses this, so a
				// stored A~B shows here as two lines and is saved back as A~B.
				txtDescription.Text = txtDescription.Text.Replace("~", "\n");
				
				// Image Buttons
				btnLogo = new Button();
				btnLogo.Left = 320;
				btnLogo.Top = 505;
				btnLogo.Width = 90;
				btnLogo.BackColor = Color.WhiteSmoke;
				btnLogo.Text = "Logo/Photo";
				btnLogo.FlatStyle = FlatStyle.System;
				btnLogo.Name = "btnLogo";

				btnWaitScreen = new Button();
				btnWaitScreen.Left = 420;
				btnWaitScreen.Top = 505;
				btnWaitScreen.Width = 90;
				btnWaitScreen.BackColor = Color.WhiteSmoke;
				btnWaitScreen.Text = "WaitScreen";
				btnWaitScreen.FlatStyle = FlatStyle.System;
				btnWaitScreen.Name = "btnWaitScreen";

				btnFloorMap = new Button();
				btnFloorMap.Left = 440;
				btnFloorMap.Top = 505;
				btnFloorMap.Width = 150;
				btnFloorMap.BackColor = Color.WhiteSmoke;
				btnFloorMap.Text = "Add Map/FloorMap";
				btnFloorMap.FlatStyle = FlatStyle.System;
				btnFloorMap.Name = "btnFloorMap";

				imgPhoto = new PictureBox();
				imgPhoto.Top = 370;
				imgPhoto.Left = 320;
				imgPhoto.Height = 120;
				imgPhoto.Width = 270;
				imgPhoto.BackColor = Color.Transparent;
				imgPhoto.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;

				// The controls go onto the active form, not onto this form, and only when that
				// form is named frmNav.
				if(Form.ActiveForm.Name == "frmNav")
				{
					Form.ActiveForm.Controls.Add(panelSkin);
					Form.ActiveForm.Controls.Add(lstSkin);
					Form.ActiveForm.Controls.Add(lblName);
					Form.ActiveForm.Controls.Add(txtName);					
					Form.ActiveForm.Controls.Add(lblDescription);
					Form.ActiveForm.Controls.Add(txtDescription);
					Form.ActiveForm.Controls.Add(btnFloorMap);
					Form.ActiveForm.Controls.Add(imgPhoto);

					// Hide/Show Form
					Form.ActiveForm.AccessibleDescription = "Skin";
				}

				albumName = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", "/AlbumName", 0);

				// An existing floor-map file marks the album as already having a map. The map is
				// shown, copied over images\btnFloorMap.jpg, and the button switches to its remove
				// caption, which OpenImage reads as its mode flag.
				if(File.Exists(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images\btnFloorMap.jpg") == true)
				{
					// The file is read through a stream that is then closed, and the image copied
					// off it, so it can still be deleted or overwritten later by OpenImage.
					FileStream fs = new FileStream(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images\btnFloorMap.jpg", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					Image retImage = new Bitmap(Image.FromStream(fs));
					fs.Close();
					imgPhoto.Image = retImage;

					// Update Background Image
					File.Copy(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images\btnFloorMap.jpg", Application.StartupPath +  @"\images\btnFloorMap.jpg",true);
					btnFloorMap.Text = "Remove Map/FloorMap";
				}

				lstSkin.Click += new EventHandler(SelectSkin);
				// Both events refresh the preview, so a mouse click and a keyboard selection
				// change it alike.
				lstSkin.SelectedIndexChanged += new EventHandler(SelectSkin);
				
				// Image Tip Events
				btnLogo.MouseEnter += new EventHandler(ShowImage);
				btnLogo.MouseLeave += new EventHandler(HideImage);

				btnWaitScreen.MouseEnter += new EventHandler(ShowImage);
				btnWaitScreen.MouseLeave += new EventHandler(HideImage);

				btnFloorMap.MouseEnter += new EventHandler(ShowImage);
				btnFloorMap.MouseLeave += new EventHandler(HideImage);

				// All three buttons share one click handler, which reads the sender's Name to pick
				// the output file name.
				btnLogo.Click += new EventHandler(OpenImage);
				btnWaitScreen.Click += new EventHandler(OpenImage);
				btnFloorMap.Click += new EventHandler(OpenImage);
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}

		/// <summary>
		/// Writes skin, title and description back under the same node and indices they were read
		/// from. Returns false after passing on the error if any write throws, and any writes made
		/// before it have already happened.
		/// </summary>
		public bool SaveData()
		{
			try
			{
				// Replace New Lines to Save
				string albumDescription = txtDescription.Text.Replace("\n","~");

				xmlUpdate.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 3, lstSkin.Text);
				xmlUpdate.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 4, txtName.Text);
				xmlUpdate.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 5, albumDescription);
				return true;
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
				return false;
			}
		}

		private void SelectSkin(object sender,System.EventArgs e)
		{
			try
			{
				ListBox lst = (ListBox) sender;

				// The list's current text names the skin folder. If the preview file is missing,
				// the exception is logged and the old image stays.
				imgSkin.Image = Image.FromFile(Application.StartupPath + @"/resources/skins/" + lst.Text + @"/images/" + lst.Text + ".jpg");
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}

		private void ShowImage(object sender,System.EventArgs e)
		{
			try
			{
				// The button's Name is the file stem, so hovering over btnLogo looks for
				// PV_Images\btnLogo.jpg under the folder named by the active form's
				// AccessibleName.
				string fileName = ((Button) sender).Name;

				if(File.Exists(Application.StartupPath + @"\Pano_Album\" + Form.ActiveForm.AccessibleName + @"\PV_Images\" + fileName + ".jpg") == true)
				{
					FileStream fs = new FileStream(Application.StartupPath + @"\Pano_Album\" + Form.ActiveForm.AccessibleName + @"\PV_Images\" + fileName + ".jpg", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					Image retImage = new Bitmap(Image.FromStream(fs));
					fs.Close();

					imgPhoto.Image = retImage;
				}
			}
			catch(Exception ex)
			{
				// On a read failure the preview is cleared rather than left showing a previous
				// image.
				imgPhoto.Image = null;
				pvErr.GetException(ex);
			}
		}

		private void HideImage(object sender,System.EventArgs e)
		{
		}
		
		private void OpenImage(object sender, System.EventArgs e)
		{
			try
			{
				// The floor-map button's caption picks the mode for every sender: while it reads
				// Remove, a click on any of the three buttons deletes both floor-map copies.
				if(btnFloorMap.Text == "Remove Map/FloorMap")
				{
					File.Delete(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images\btnFloorMap.jpg");
					File.Delete(Application.StartupPath + @"\images\btnFloorMap.jpg");
					imgPhoto.Image = null;
					btnFloorMap.Text = "Add Map/FloorMap";
				}
				else
				{
					// Check for Valid Image Selection
					bool valid = false;
					string[] ext = {".bmp", ".gif", ".jpg"};

					OFD = new OpenFileDialog(); 
					OFD.Filter = "Image Files (*.jpg)|*.jpg|(*.bmp)|*.bmp|(*.gif)|*.gif";
					OFD.Multiselect = false; 

					if(OFD.ShowDialog() == DialogResult.OK)
					{
						foreach (string strExt in ext)
						{
							// The comparison ignores case, so photo.JPG passes; any other
							// extension leads to the error box below.
							if(string.Equals(strExt, Path.GetExtension(OFD.FileName), StringComparison.OrdinalIgnoreCase)) 
							{
								valid = true;
							} 
						}

						if(valid == true)
						{
							// Get Image Type
							string imgType = ((Button) sender).Name;						

							// Add Folders to Directory
							string thumbsFolder = Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images";

							// Creates the album's image folder on first use so the FileStream
							// below can create its file there.
							if(!Directory.Exists(thumbsFolder))
							{
								Directory.CreateDirectory(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images");
							}

							// Load Selected Image
							Bitmap bmp = (Bitmap) Bitmap.FromFile(OFD.FileName);						

							// Resize large Images for Memory
							if(bmp.Width > 2000)
							{							
								// The checks run in order on the current width, so one image can
								// be shrunk more than once: a width of 2400 becomes 480 and stops,
								// while 9000 becomes 1800 and then 450. The height uses the same
								// divisor, keeping the aspect ratio.
								bmp = new Bitmap(bmp,new Size(bmp.Width/5, bmp.Height/5));
							}

							if(bmp.Width > 1500)
							{							
								bmp = new Bitmap(bmp,new Size(bmp.Width/4, bmp.Height/4));
							}

							if(bmp.Width > 1000)
							{							
								bmp = new Bitmap(bmp,new Size(bmp.Width/3, bmp.Height/3));
							}

							if(bmp.Width > 500)
							{							
								bmp = new Bitmap(bmp,new Size(bmp.Width/2, bmp.Height/2));
							}

							// FileMode.Create overwrites an earlier image of the same type, so
							// each button keeps one file per album.
							FileStream fsLargeImage = new FileStream(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images\" + imgType + ".jpg", FileMode.Create);
							SaveJPEG(bmp,fsLargeImage);
							fsLargeImage.Close();

							// Copy if Map Type
							if(imgType == "btnFloorMap") 
							{
								// Update Background Image
								File.Copy(Application.StartupPath + @"\Pano_Album\" + albumName + @"\PV_Images\" + imgType + ".jpg", Application.StartupPath +  @"\images\" + imgType + ".jpg",true);
								// Only a floor map is copied into the shared images folder, and
								// its new caption turns the next click into a removal. Logo and
								// wait-screen files stay in the album folder alone.
								btnFloorMap.Text = "Remove Map/FloorMap";
							}

							// Display New Image in Main Window
							imgPhoto.Image = bmp;
						}
						else
						{
							MessageBox.Show("Invalid Image Selected","galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
							return;
						}					
					}
				}
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}

		private void SaveJPEG(Bitmap theBitMap, FileStream stream)
		{
			// Encodes at quality 90 with the JPEG codec found by its MIME type; the single
			// parameter slot holds only the quality setting.
			ImageCodecInfo ICI = GetEncoderInfo("image/jpeg");                
			EncoderParameters EPs = new EncoderParameters(1);
			EncoderParameter EP = new EncoderParameter(Encoder.Quality, (long) 90);
			EPs.Param[0] = EP;
			theBitMap.Save(stream, ICI, EPs);
		}

		/// <summary>
		/// Searches the installed encoders in order and returns the first whose MimeType matches
		/// exactly, or null when none matches.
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
	}
}
