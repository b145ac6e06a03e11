/*
 * Covers the Scene step on a three-scene album: choosing scenes, editing their name, description,
 * rotation and sound, previewing, and the slideshow variant. Each test reopens a generated album
 * through the Dialog and enters Scene from Navigation. Choosing another thumbnail is what writes
 * the current scene's fields into the working album file, and Navigation's Save copies them into
 * the saved album. The tests read back both files by scene number and attribute index.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Navigation's Scene step (Scene_BELTAZA) on an album of three images, opened as the Dialog
	/// opens an album and entered by Navigation's Scene button.
	/// </summary>
	public class SceneTests
	{
		const string AlbumName = "SceneAlbum";

		/// <summary>
		/// Writes an album of three scenes the way the Dialog and Manage's SaveData leave it, opens
		/// it from the Dialog and enters the Scene step. Returns the step.
		/// </summary>
		static _galroTia_Scene.Scene_BELTAZA OpenSceneStep(string lens)
		{
			Ui.MakeAlbum(AlbumName, lens, 3, 240, 60, "");
			// For a slideshow, attribute 9 of every scene is set to "0.6". The working file is
			// then copied over the saved album, so that both files carry the same value before the
			// album is opened.
			if (lens == "SlideShow")
			{
				XMLRW.xml_Update up = new XMLRW.xml_Update();
				for (int j = 1; j <= 3; j++)
				{
					up.xml_Scene_Update(Ui.AlbumFile, j.ToString(), "/PVImage", 9, "0.6");
				}
				File.Copy(Ui.AlbumFile, Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + ".pvp"), true);
			}

			MelnoRex.Navigation nav = Ui.OpenAlbum(AlbumName);
			Ui.Pump(500);
			Ui.Invoke(nav, "Scene_Click", null, EventArgs.Empty);
			Assert.Equal("Scene", nav.AccessibleDescription);
			return (_galroTia_Scene.Scene_BELTAZA)Ui.Get(nav, "scForm");
		}

		static MelnoRex.Navigation Nav
		{
			// Single throws unless exactly one Navigation window is open.
			get { return Application.OpenForms.OfType<MelnoRex.Navigation>().Single(); }
		}

		static void Choose(object step, int scene)
		{
			// _Pic is indexed by scene number, so pics[scene] is that scene's thumbnail.
			PictureBox[] pics = Ui.Get<PictureBox[]>(step, "_Pic");
			((_galroTia_Scene.Scene_BELTAZA)step).Pic_Click(pics[scene], EventArgs.Empty);
		}

		[Fact]
		public void ChooseAndEditSceneSavesItIntoTheAlbum()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("Kaidan");
				Assert.Contains(Ui.Get<Panel>(step, "_PanelSceneBottom"), Nav.Controls.Cast<Control>());
				Assert.Equal("1", step.sRef);
				Assert.Equal("Scene - 1", Ui.Get<TextBox>(step, "_txtSceneName").Text);
				Assert.Equal(1, Ui.Get<TrackBar>(step, "_trackRotation").Value);
				Assert.EndsWith("MelnoRex.html", Ui.Get<Control>(step, "_BrowserSceneView").Text);
				Assert.Contains(Ui.Seen, f => f is WaitForm.Waiting);

				// Thumbnails one under another, each name label below its picture.
				PictureBox[] pics = Ui.Get<PictureBox[]>(step, "_Pic");
				Panel thumbs = Ui.Get<Panel>(step, "_panelThumbNail");
				Label name = thumbs.Controls.OfType<Label>().First(l => l.Text == "BELTAZA_2_PV.jpg");
				// Thumbnails sit 75 pixels apart, and each name label fits in the gap below its
				// picture.
				Assert.Equal(75, pics[2].Top - pics[1].Top);
				Assert.True(name.Top >= pics[2].Bottom && name.Bottom <= pics[3].Top);
				// The arrows scroll one slot and stop at both ends.
				for (int n = 0; n < 4; n++)
				{
					Ui.Invoke(step, "PicUp", null, EventArgs.Empty);
				}
				Assert.Equal(-150, thumbs.Top);
				for (int n = 0; n < 4; n++)
				{
					Ui.Invoke(step, "PicDown", null, EventArgs.Empty);
				}
				Assert.Equal(0, thumbs.Top);

				Ui.Get<TextBox>(step, "_txtSceneName").Text = "Lobby";
				Ui.Get<TextBox>(step, "_txtSceneDescription").Text = "Line one\nLine two";
				Ui.Get<TrackBar>(step, "_trackRotation").Value = 15;
				// Choosing scene 2 saves scene 1 first. Line breaks in the description are stored
				// as '~', and rotation 15 is stored as "1.5", a tenth of the slider value.
				Choose(step, 2);
				Assert.Equal("Lobby", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 4));
				Assert.Equal("Line one~Line two", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 5));
				Assert.Equal("1.5", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 9));
				Assert.Equal("90", Ui.Read(Ui.AlbumFile, "1", "/Fov", 0));
				Assert.Equal("Scene - 2", Ui.Get<TextBox>(step, "_txtSceneName").Text);
				Assert.Equal("2", Ui.Read(Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp"), "", "/ScenePreviewChooser", 2));

				Ui.Get<TextBox>(step, "_txtSceneName").Text = "Garden";
				// Save writes the scene being edited, so "Garden" reaches scene 2 in the saved
				// album without choosing another scene.
				Ui.Invoke(Nav, "Save_Click", null, EventArgs.Empty);
				string saved = Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + ".pvp");
				Assert.Equal("Garden", Ui.Read(saved, "2", "/PVImage", 4));
				Assert.Equal("Lobby", Ui.Read(saved, "1", "/PVImage", 4));

				Choose(step, 1);
				// Reading scene 1 back turns '~' into line breaks again and sets the slider to 15
				// from "1.5".
				Assert.Equal("Line one\nLine two", Ui.Get<TextBox>(step, "_txtSceneDescription").Text);
				Assert.Equal(15, Ui.Get<TrackBar>(step, "_trackRotation").Value);
				Assert.Empty(Ui.Messages);
			});
		}

		[Fact]
		public void AddSoundCopiesItForTheSceneAndRemoveSoundClearsIt()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("Kaidan");
				Choose(step, 2);
				string source = Path.Combine(Ui.Dir, "temp/pic/knock.wav");
				File.WriteAllText(source, "RIFF sound");
				Button add = Ui.Get<Button>(step, "_btnSound");
				Button remove = Ui.Get<Button>(step, "_btnRemoveSound");
				Assert.True(add.Visible);

				Ui.AnswerFileDialog(source);
				add.PerformClick();
				// The sound is copied into the album's PV_Audio folder and named after the scene
				// number, so scene 2's file is 2.wav.
				string copy = Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + "/PV_Audio/2.wav");
				Assert.Equal("RIFF sound", File.ReadAllText(copy));
				Assert.Equal("2.wav", Ui.Get<Label>(step, "_lblSoundName").Text);
				Assert.True(remove.Visible);
				Assert.False(add.Visible);
				Ui.Invoke(Nav, "Save_Click", null, EventArgs.Empty);
				// The Sound element is only written to the working file when Navigation's Save
				// runs.
				Assert.Equal("2.wav", Ui.Read(Ui.AlbumFile, "2", "/Sound", 0));

				// A scene chosen again shows its sound and Remove Sound.
				Choose(step, 1);
				Assert.True(add.Visible);
				Choose(step, 2);
				Assert.Equal("2.wav", Ui.Get<Label>(step, "_lblSoundName").Text);
				Assert.True(remove.Visible);

				// Remove Sound clears the Sound element immediately, without a Save.
				remove.PerformClick();
				Assert.Equal("", Ui.Read(Ui.AlbumFile, "2", "/Sound", 0));
				Assert.Equal("", Ui.Get<Label>(step, "_lblSoundName").Text);
				Assert.True(add.Visible);
				Assert.False(remove.Visible);
			});
		}

		[Fact]
		public void ScenePreviewLocksEditingAndStopReturnsToTheScene()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("Kaidan");
				Choose(step, 3);
				Ui.Get<TextBox>(step, "_txtSceneName").Text = "Roof";
				Ui.Get<TextBox>(step, "_txtSceneDescription").Text = "Up\nhigh";
				string chooser = Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp");
				Control browser = Ui.Get<Control>(step, "_BrowserSceneView");

				// Preview first saves the typed scene name. It then switches the viewer to the
				// preview page, sets the chooser flag to 1, and locks every editing control.
				Ui.Get<Button>(step, "_btnScenePreview").PerformClick();
				Assert.Equal("Roof", Ui.Read(Ui.AlbumFile, "3", "/PVImage", 4));
				Assert.EndsWith("P1.html", browser.Text);
				Assert.Equal("1", Ui.Read(chooser, "", "/ScenePreviewChooser", 1));
				Assert.False(Ui.Get<TextBox>(step, "_txtSceneName").Enabled);
				Assert.False(Ui.Get<TrackBar>(step, "_trackRotation").Enabled);
				Assert.False(Ui.Get<Button>(step, "_btnSound").Enabled);
				Assert.False(Ui.Get<Panel>(step, "_Panel_Thumb_Container").Visible);
				Assert.True(Ui.Get<Button>(step, "_btnStopPreview").Visible);

				// Stop returns to scene 3 with its typed text and resets the chooser flag to 0.
				Ui.Get<Button>(step, "_btnStopPreview").PerformClick();
				Assert.EndsWith("MelnoRex.html", browser.Text);
				Assert.Equal("0", Ui.Read(chooser, "", "/ScenePreviewChooser", 1));
				Assert.Equal("3", step.sRef);
				Assert.Equal("Roof", Ui.Get<TextBox>(step, "_txtSceneName").Text);
				Assert.Equal("Up\nhigh", Ui.Get<TextBox>(step, "_txtSceneDescription").Text);
				Assert.True(Ui.Get<TextBox>(step, "_txtSceneName").Enabled);
				Assert.True(Ui.Get<Button>(step, "_btnSound").Enabled);
				Assert.True(Ui.Get<Panel>(step, "_Panel_Thumb_Container").Visible);
				Assert.True(Ui.Get<Button>(step, "_btnScenePreview").Visible);
				Assert.False(Ui.Get<Button>(step, "_btnStopPreview").Visible);
			});
		}

		[Fact]
		public void SlideShowAlbumShowsDisplayTimeOnTheSlideShowPage()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("SlideShow");
				Assert.StartsWith("Display Time", Ui.Get<Label>(step, "_lblRotation").Text);
				// The stored "0.6" shows on the slider as 6, the same tenfold scale used for
				// rotation.
				Assert.Equal(6, Ui.Get<TrackBar>(step, "_trackRotation").Value);
				Assert.EndsWith("SlideShow.html", Ui.Get<Control>(step, "_BrowserSceneView").Text);
				// In a slideshow album, Preview keeps the slideshow page and leaves the display
				// time unchanged.
				Ui.Get<Button>(step, "_btnScenePreview").PerformClick();
				Assert.EndsWith("SlideShow.html", Ui.Get<Control>(step, "_BrowserSceneView").Text);
				Assert.Equal("0.6", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 9));
			});
		}

		[Fact]
		public void SceneNameOutOfRangeIsRefusedAndTheSceneStays()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("Kaidan");
				// A two-character name is refused, and so is a 26-character one. Either refusal
				// keeps scene 1 selected and leaves its stored name unchanged.
				Ui.Get<TextBox>(step, "_txtSceneName").Text = "ab";
				Choose(step, 2);
				Ui.Get<TextBox>(step, "_txtSceneName").Text = new string('x', 26);
				Choose(step, 3);
				Assert.Equal(new[] { "Please Enter the Scene Name", "Please Enter the Scene Name below 25 Characters" }, Ui.Messages);
				Assert.Equal("1", step.sRef);
				Assert.Equal("Scene - 1", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 4));
				// The kept scene keeps its view in the viewer.
				Assert.EndsWith("MelnoRex.html", Ui.Get<Control>(step, "_BrowserSceneView").Text);
			});
		}
	}
}
