/*
 * Drives the album Dialog and the Navigation window by invoking their private handlers through Ui,
 * as clicks would, and then checks what they leave on disk: the working album file, the Pano_Album
 * copies and the preview chooser file. Message boxes are collected in Ui.Messages, and Ui.Answer
 * is set before any step that asks a question. Each test runs inside Ui.Run. The helpers show a
 * Dialog and find the Navigation window it opens, which must be disposed before the next album is
 * made.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary> The Dialog (new, open, delete album) and the Navigation window around the steps. </summary>
	public class AlbumTests
	{
		/// <summary>
		/// Show is modeless, so the test keeps control. startAction is set first, and "open"
		/// selects the Open Album option, as the open test checks.
		/// </summary>
		static MelnoRex.Dialog ShowDialog(string action)
		{
			MelnoRex.Dialog d = new MelnoRex.Dialog();
			d.startAction = action;
			d.Show();
			Ui.Pump(200);
			return d;
		}

		static MelnoRex.Navigation Nav()
		{
			Ui.Pump(300);
			// Returns null when no window opened, as after a refused name. SingleOrDefault throws
			// if two are open, which is why every test disposes its window.
			return Application.OpenForms.OfType<MelnoRex.Navigation>().SingleOrDefault(n => !n.IsDisposed);
		}

		/// <summary> Types the name and clicks the lens button, as the Dialog's album tab does. </summary>
		static MelnoRex.Navigation NewAlbum(string name, string lensButton)
		{
			MelnoRex.Dialog d = ShowDialog("");
			((TextBox)Ui.Get(d, "txtAlbumName")).Text = name;
			Panel lens = (Panel)Ui.Get(d, "panelLens");
			// The lens button is passed as the sender, as a real click on it would pass it.
			Ui.Invoke(d, "LensType_Click", lens.Controls[lensButton], EventArgs.Empty);
			return Nav();
		}

		static PictureBox Button(MelnoRex.Navigation nav, string step)
		{
			return (PictureBox)Ui.Get(nav, "img" + step + "Button");
		}

		[Fact]
		public void NewAlbumForEachLensOpensNavigationWithItsAlbumAndCopy()
		{
			Ui.Run(() =>
			{
				// The three arrays run in parallel: index i gives a button, its stored lens name
				// and the subtitle shown.
				string[] buttons = { "imgEgg", "imgKaidan", "imgZero360", "imgTotalView", "imgRemote", "imgStitched" };
				string[] lenses = { "Egg", "Kaidan", "Zero360", "TotalView", "RemoteReality", "StitchedImages" };
				string[] subtitles = { "Lens : Egg Solution", "Lens : Kaidan", "Lens : 0 - 360", "Lens : Total View", "Lens : Remote Reality", "Stitched Images" };
				// Runs lenses.Length + 1 times; the extra pass, i == 6, makes a slide show album
				// through its own tab instead of a lens button.
				for (int i = 0; i <= lenses.Length; i++)
				{
					MelnoRex.Navigation nav;
					string name = "Tour " + i;
					if (i < lenses.Length)
					{
						nav = NewAlbum(name, buttons[i]);
					}
					else
					{
						MelnoRex.Dialog d = ShowDialog("");
						Ui.Invoke(d, "lblSlideShow_Click", null, EventArgs.Empty);
						((TextBox)Ui.Get(d, "txtSSName")).Text = name;
						Ui.Invoke(d, "btnSlideShow_Click", null, EventArgs.Empty);
						nav = Nav();
					}
					string lens = i < lenses.Length ? lenses[i] : "SlideShow";
					// A name such as "Tour 3" is stored as Tour_3, as the folder, file and label
					// checks below expect.
					string copy = Path.Combine(Ui.Dir, "Pano_Album/Tour_" + i + ".pvp");
					Assert.NotNull(nav);
					Assert.True(Directory.Exists(Path.Combine(Ui.Dir, "Pano_Album/Tour_" + i)));
					// The Pano_Album copy starts byte for byte equal to the working album file.
					Assert.Equal(File.ReadAllBytes(Ui.AlbumFile), File.ReadAllBytes(copy));
					Assert.Equal(lens, Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 2));
					Assert.Equal("Default", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 3));
					Assert.Equal("Tour_" + i, Ui.Read(Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp"), "", "/ScenePreviewChooser", 0));
					Assert.Equal("Album Name : Tour_" + i, ((Label)Ui.Get(nav, "lblAlbumName")).Text);
					Assert.Equal(i < lenses.Length ? subtitles[i] : "PanoShow", ((Label)Ui.Get(nav, "lblSubTitle")).Text);
					nav.Dispose();
				}
				Assert.Empty(Ui.Messages);
			});
		}

		[Fact]
		public void BlankInvalidLongAndUsedNamesAreRefused()
		{
			Ui.Run(() =>
			{
				// Taken is made first so that the last name below is refused as already used.
				NewAlbum("Taken", "imgEgg").Dispose();
				// Blank, containing a dot, 31 characters long, and already used: each must be
				// refused.
				foreach (string name in new[] { "", "a.b", new string('x', 31), "Taken" })
				{
					Ui.Messages.Clear();
					Assert.Null(NewAlbum(name, "imgKaidan"));
					// Each refusal shows exactly one message and opens no Navigation window.
					Assert.Single(Ui.Messages);
				}
				// Only Taken's folder and file remain, so no refused name left anything behind,
				// and the working album is still Taken's Egg one.
				Assert.Equal(new[] { "Taken", "Taken.pvp" }, Directory.GetFileSystemEntries(Path.Combine(Ui.Dir, "Pano_Album")).Select(Path.GetFileName).OrderBy(n => n));
				Assert.Equal("Egg", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 2));
			});
		}

		[Fact]
		public void OpenAlbumCopiesItToTempWithItsLensAndDeleteRemovesIt()
		{
			Ui.Run(() =>
			{
				NewAlbum("Kept", "imgTotalView").Dispose();
				NewAlbum("Gone", "imgEgg").Dispose();
				MelnoRex.Dialog d = ShowDialog("open");
				ListBox list = (ListBox)Ui.Get(d, "lstFiles");
				Assert.True(((RadioButton)Ui.Get(d, "optOpenAlbum")).Checked);
				// Both albums are listed, Gone first, although Kept was made first.
				Assert.Equal(new object[] { "Gone", "Kept" }, list.Items.Cast<object>());

				// Yes answers the delete confirmation; the folder, the .pvp file and the list
				// entry all go.
				Ui.Answer = DialogResult.Yes;
				list.SelectedItem = "Gone";
				Ui.Invoke(d, "btnDelete_Click", null, EventArgs.Empty);
				Assert.False(Directory.Exists(Path.Combine(Ui.Dir, "Pano_Album/Gone")));
				Assert.False(File.Exists(Path.Combine(Ui.Dir, "Pano_Album/Gone.pvp")));
				Assert.Equal(new object[] { "Kept" }, list.Items.Cast<object>());

				list.SelectedItem = "Kept";
				// Opening closes the Dialog, copies Kept.pvp over the working file and reads its
				// lens into nav.lensType.
				Ui.Invoke(d, "btnOpen_Click", null, EventArgs.Empty);
				MelnoRex.Navigation nav = Nav();
				Assert.True(d.IsDisposed);
				Assert.Equal("TotalView", nav.lensType);
				Assert.Equal(File.ReadAllBytes(Path.Combine(Ui.Dir, "Pano_Album/Kept.pvp")), File.ReadAllBytes(Ui.AlbumFile));
				Assert.Equal("Kept", Ui.Read(Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp"), "", "/ScenePreviewChooser", 0));

				// File > New comes back to the Dialog with New Album checked.
				Ui.Invoke(nav, "New_Click", null, EventArgs.Empty);
				MelnoRex.Dialog back = Application.OpenForms.OfType<MelnoRex.Dialog>().Single(f => !f.IsDisposed);
				Assert.True(nav.IsDisposed);
				Assert.True(((RadioButton)Ui.Get(back, "optNewAlbum")).Checked);
			});
		}

		[Fact]
		public void StepsByButtonsArrowsAndMenuDisableTheCurrentStep()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav = NewAlbum("Steps", "imgEgg");
				// A new album has no images, so Scene, Hotspot and Publish start disabled.
				foreach (string step in new[] { "Scene", "Hotspot", "Publish" })
				{
					Assert.False(Button(nav, step).Enabled);
				}
				Assert.False(((MenuItem)Ui.Get(nav, "mnuItemScene")).Enabled);
				Assert.Equal("Select the Skin", ((ToolTip)Ui.Get(nav, "TT")).GetToolTip(Button(nav, "Skin")));

				// Right_Click moves from Manage to Skin; the step being shown gets a disabled
				// button with the No cursor.
				Ui.Invoke(nav, "Right_Click", null, EventArgs.Empty);
				Assert.Equal("Skin", nav.AccessibleDescription);
				Assert.False(Button(nav, "Skin").Enabled);
				Assert.Equal(Cursors.No, Button(nav, "Skin").Cursor);

				Ui.Invoke(nav, "Manage_Click", null, EventArgs.Empty);
				Assert.Equal("Manage", nav.AccessibleDescription);
				Assert.True(Button(nav, "Skin").Enabled);
				Assert.False(Button(nav, "Manage").Enabled);

				// From Manage with no images, the arrow refuses with one message and the step
				// stays Manage.
				Ui.Invoke(nav, "Right_Click", null, EventArgs.Empty);
				Assert.Equal("Manage", nav.AccessibleDescription);
				Assert.Equal(new[] { "No Image Selected" }, Ui.Messages);

				((MenuItem)Ui.Get(nav, "mnuItemSkin")).PerformClick();
				Assert.Equal("Skin", nav.AccessibleDescription);
				Assert.True(Button(nav, "Manage").Enabled);

				// An album with images enables the later steps; Publish, entered by the menu, is disabled.
				nav.MinimumSize = new System.Drawing.Size(100, 200);
				Assert.True(Button(nav, "Scene").Enabled);
				((MenuItem)Ui.Get(nav, "mnuItemPublish")).PerformClick();
				Assert.Equal("Publish", nav.AccessibleDescription);
				Assert.False(Button(nav, "Publish").Enabled);
				// Publish is the last step, so the right arrow is hidden.
				Assert.False(((PictureBox)Ui.Get(nav, "imgRightButton")).Visible);
			});
		}

		[Fact]
		public void SaveCopiesTheAlbumAndExitAsksOnlyWhenItChanged()
		{
			Ui.Run(() =>
			{
				string saved = Path.Combine(Ui.Dir, "Pano_Album/Saved.pvp");
				// Exit deletes this file; the test writes it empty to check that.
				string floorMap = Path.Combine(Ui.Dir, "images/btnFloorMap.jpg");
				MelnoRex.Navigation nav = NewAlbum("Saved", "imgEgg");

				// Changed: Cancel keeps the window, No leaves the copy as it was.
				new XMLRW.xml_Update().xml_Scene_Update(Ui.AlbumFile, "", "/MelnoRex", 4, "Changed");
				// Child 4 was changed just above, so Exit asks; Cancel keeps the window open.
				Ui.Answer = DialogResult.Cancel;
				Ui.Invoke(nav, "Exit_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "Do you want to save the changes ?" }, Ui.Messages);
				Assert.False(nav.IsDisposed);
				// No closes without copying, so Saved.pvp keeps the value it was created with, and
				// Open returns to the Dialog with startAction set to open.
				Ui.Answer = DialogResult.No;
				Ui.Invoke(nav, "Open_Click", null, EventArgs.Empty);
				Assert.True(nav.IsDisposed);
				Assert.Equal("Saved", Ui.Read(saved, "", "/MelnoRex", 4));
				MelnoRex.Dialog back = Application.OpenForms.OfType<MelnoRex.Dialog>().Single(f => !f.IsDisposed);
				Assert.Equal("open", back.startAction);
				back.Dispose();

				// Save copies it; then nothing differs and Exit asks nothing.
				nav = NewAlbum("Other", "imgEgg");
				new XMLRW.xml_Update().xml_Scene_Update(Ui.AlbumFile, "", "/MelnoRex", 4, "Changed");
				// Save copies the working file to Other.pvp, so Exit then finds no difference.
				Ui.Invoke(nav, "Save_Click", null, EventArgs.Empty);
				Assert.Equal("Changed", Ui.Read(Path.Combine(Ui.Dir, "Pano_Album/Other.pvp"), "", "/MelnoRex", 4));
				Ui.Messages.Clear();
				File.WriteAllText(floorMap, "");
				Ui.Invoke(nav, "Exit_Click", null, EventArgs.Empty);
				Assert.Empty(Ui.Messages);
				Assert.True(nav.IsDisposed);
				Assert.False(File.Exists(floorMap));

				// Changed, Yes: Exit saves before it ends.
				nav = NewAlbum("Third", "imgEgg");
				new XMLRW.xml_Update().xml_Scene_Update(Ui.AlbumFile, "", "/MelnoRex", 4, "Yes");
				Ui.Answer = DialogResult.Yes;
				Ui.Invoke(nav, "Exit_Click", null, EventArgs.Empty);
				Assert.Equal("Yes", Ui.Read(Path.Combine(Ui.Dir, "Pano_Album/Third.pvp"), "", "/MelnoRex", 4));
				Assert.True(nav.IsDisposed);

				// Changed, Yes, but the copy fails (the Pano_Album folder is gone): Open keeps the
				// window and its changes.
				nav = NewAlbum("Fourth", "imgEgg");
				string albums = Path.Combine(Ui.Dir, "Pano_Album");
				// With Pano_Album moved away the save copy fails; the error window this raises is
				// closed as soon as it shows.
				Directory.Move(albums, albums + "-away");
				try
				{
					new XMLRW.xml_Update().xml_Scene_Update(Ui.AlbumFile, "", "/MelnoRex", 4, "Kept");
					Ui.CloseWhenShown<_BELTAZA_Error.frmDisplayErr>();
					Ui.Invoke(nav, "Open_Click", null, EventArgs.Empty);
					Assert.False(nav.IsDisposed);
					Assert.Empty(Application.OpenForms.OfType<MelnoRex.Dialog>().Where(f => !f.IsDisposed));
					Assert.Equal("Kept", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 4));
				}
				finally
				{
					// The folder is moved back even when an assertion fails.
					Directory.Move(albums + "-away", albums);
				}
			});
		}

		[Fact]
		public void SendBugReportWritesTheReportAndReportsThePageThatCannotOpen()
		{
			Ui.Run(() =>
			{
				// The report should hold the error log text, the sender read from the profile and
				// the computer name.
				string report = Path.Combine(Ui.Dir, "bugreport.htm");
				File.Delete(report);
				File.WriteAllText(Path.Combine(Ui.Dir, "PVErrorLog.txt"), "logged fault");
				new XMLRW.xml_Update().xml_Scene_Update(Path.Combine(Ui.Dir, "resources/pvp/profile.pvp"), "", "/PVUserProfile", 6, "me@example.org");
				MelnoRex.Navigation nav = NewAlbum("Help", "imgEgg");
				string shown = null;
				// Captures the text the error window shows, then closes the window so the test can
				// go on.
				Ui.WhenShown<_BELTAZA_Error.frmDisplayErr>(f =>
				{
					shown = ((TextBox)Ui.Get(f, "txtUser")).Text;
					Ui.Close(f);
				});
				Ui.Invoke(nav, "mnuItemBugReport_Click", null, EventArgs.Empty);
				string html = File.ReadAllText(report);
				Assert.Contains("<pre>logged fault</pre>", html);
				Assert.Contains("From: me@example.org", html);
				Assert.Contains("Computer: " + SystemInformation.ComputerName, html);
				Assert.Equal("The page could not be opened", shown);
				// The failed page opening is also written to the error log, together with its
				// exception type.
				Assert.Contains("  -  The page could not be opened  -  System.ComponentModel.Win32Exception", Ui.ErrorLog);
				Assert.True(nav.Visible && !nav.IsDisposed);
			});
		}
	}
}
