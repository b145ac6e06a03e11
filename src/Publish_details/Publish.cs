/*
 * Publishes the tour: formPublishLoad builds a label, a path box and two buttons onto the active
 * navigation window, and Browse fills the path from a folder dialog. Publish then copies the tour
 * page, the working album file, the album folder and the skin folder into a subfolder named after
 * the album. Every handler passes any exception to the shared error handler instead of letting it
 * escape. The handlers and Dispose use the controls that formPublishLoad creates, so it has to run
 * first.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Publish_details
{
	/// <summary>
	/// Step 5 of Navigation: publishes the virtual tour. Like SkinChooser it builds its controls
	/// onto the active "frmNav" window, and Dispose takes them away again. Publishing writes
	/// [folder]\[album]\ with the tour page, the album as [album].pvp, the album's folder
	/// Pano_Album\[album]\ and the chosen skin's folder resources\skins\[skin]\.
	/// </summary>
	public class Publish : System.Windows.Forms.Form
	{
		private Label lblFolder;
		private TextBox txtFolder;
		private Button btnBrowse;
		private Button btnPublish;
		private FolderBrowserDialog FBD;

		/// <summary>
		/// Receives every exception caught below; CopyFolder has no catch of its own and relies on
		/// the one in Publish_Click.
		/// </summary>
		private _BELTAZA_Error.PV_Error pvErr = new _BELTAZA_Error.PV_Error();
		private XMLRW.xml_Update xmlUpdate = new XMLRW.xml_Update();

		public void formPublishLoad()
		{
			try
			{
				lblFolder = new Label();
				lblFolder.Left = 140;
				lblFolder.Top = 400;
				lblFolder.Width = 300;
				lblFolder.Text = "Publish the Virtual Tour to the Folder";
				lblFolder.BackColor = Color.Transparent;
				lblFolder.Height = 15;

				txtFolder = new TextBox();
				txtFolder.Left = 140;
				txtFolder.Top = 420;
				txtFolder.Width = 350;
				txtFolder.BackColor = Color.WhiteSmoke;
				txtFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

				btnBrowse = new Button();
				btnBrowse.Left = 500;
				btnBrowse.Top = 419;
				btnBrowse.Width = 90;
				btnBrowse.BackColor = Color.WhiteSmoke;
				btnBrowse.Text = "Browse...";
				btnBrowse.FlatStyle = FlatStyle.System;
				btnBrowse.Name = "btnBrowse";

				btnPublish = new Button();
				btnPublish.Left = 500;
				btnPublish.Top = 460;
				btnPublish.Width = 90;
				btnPublish.BackColor = Color.WhiteSmoke;
				btnPublish.Text = "Publish";
				btnPublish.FlatStyle = FlatStyle.System;
				btnPublish.Name = "btnPublish";

				// Controls are only attached when the active window is "frmNav".
				if(Form.ActiveForm.Name == "frmNav")
				{
					// The controls join the navigation window's Controls, not this Form's, so they
					// appear in that window's step area.
					Form.ActiveForm.Controls.Add(lblFolder);
					Form.ActiveForm.Controls.Add(txtFolder);
					Form.ActiveForm.Controls.Add(btnBrowse);
					Form.ActiveForm.Controls.Add(btnPublish);

					// Hide/Show Form
					Form.ActiveForm.AccessibleDescription = "Publish";
				}

				btnBrowse.Click += new EventHandler(Browse_Click);
				btnPublish.Click += new EventHandler(Publish_Click);
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}

		/// <summary>
		/// Disposing each control also removes it from the navigation window it was added to, so
		/// disposing this Form clears the step's controls from that window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Dispose Input Controls
				lblFolder.Dispose();
				txtFolder.Dispose();
				btnBrowse.Dispose();
				btnPublish.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Browse_Click(object sender, System.EventArgs e)
		{
			try
			{
				FBD = new FolderBrowserDialog();
				FBD.Description = "Select the Folder to Publish the Virtual Tour";

				// Only OK copies the path; Cancel leaves any earlier text in place.
				if(FBD.ShowDialog() == DialogResult.OK)
				{
					txtFolder.Text = FBD.SelectedPath;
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
				// Blank or whitespace-only text, or a typed path that does not exist, stops here
				// with one message and nothing written.
				if(txtFolder.Text.Trim() == "" || !Directory.Exists(txtFolder.Text))
				{
					MessageBox.Show("Select the Folder to Publish","galroTia", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}

				string albumName = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", "/AlbumName", 0);
				// Child 3 of the album's /MelnoRex node holds the skin name whose folder is copied
				// below.
				string skinName = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 3);
				string tourPage = "P1.html";

				// Slide show albums use the slide show page, as in the scene preview.
				if(xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 2) == "SlideShow")
				{
					tourPage = "SlideShow.html";
				}

				// For folder C:\Out and album Tour_1 this gives C:\Out\Tour_1; CreateDirectory
				// does nothing if the folder already exists.
				string tourFolder = Path.Combine(txtFolder.Text, albumName);
				Directory.CreateDirectory(tourFolder);

				// Overwrite is true throughout, so publishing again to the same folder replaces
				// the earlier copy.
				File.Copy(Application.StartupPath + @"\" + tourPage, tourFolder + @"\" + tourPage, true);
				// The album is copied from temp, the file the editing steps change, and is renamed
				// to [album].pvp.
				File.Copy(Application.StartupPath + @"\temp\album.pvp", tourFolder + @"\" + albumName + ".pvp", true);
				CopyFolder(Application.StartupPath + @"\Pano_Album\" + albumName, tourFolder + @"\Pano_Album\" + albumName);
				CopyFolder(Application.StartupPath + @"\resources\skins\" + skinName, tourFolder + @"\resources\skins\" + skinName);

				MessageBox.Show("Virtual Tour published in " + tourFolder, "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch(Exception ex)
			{
				pvErr.GetException(ex);
			}
		}

		/// <summary>
		/// Copies a folder with its files and subfolders, replacing files already there.
		/// </summary>
		private void CopyFolder(string source, string target)
		{
			// The target is created first so the file copies have somewhere to land; a missing
			// source makes GetFiles throw.
			Directory.CreateDirectory(target);

			foreach(string file in Directory.GetFiles(source))
			{
				File.Copy(file, target + @"\" + Path.GetFileName(file), true);
			}

			foreach(string folder in Directory.GetDirectories(source))
			{
				// Recurses depth first: for source a, the file a\b\c.jpg lands at target\b\c.jpg,
				// after a's own files have been copied.
				CopyFolder(folder, target + @"\" + Path.GetFileName(folder));
			}
		}
	}
}
