using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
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

		static string Album
		{
			get { return Path.Combine(Ui.Dir, "temp/album.pvp"); }
		}

		/// <summary>
		/// Writes an album of three scenes the way the Dialog and Manage's SaveData leave it
		/// (temp/album.pvp, Pano_Album/name.pvp, PV_Images/BELTAZA_n_PV.jpg), opens it from the
		/// Dialog and enters the Scene step. Returns the step.
		/// </summary>
		static _galroTia_Scene.Scene_BELTAZA OpenSceneStep(string lens)
		{
			string images = Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + "/PV_Images");
			Directory.CreateDirectory(images);
			new XMLRW.xml_Create().xml_Create_XML("Default", lens, AlbumName);
			XMLRW.xml_Update up = new XMLRW.xml_Update();
			for (int j = 1; j <= 3; j++)
			{
				new XMLRW.xml_AddDel().xml_Add_Data(Album, j.ToString(), "");
				up.xml_Scene_Update(Album, j.ToString(), "/PVImage", 0, "BELTAZA_" + j + "_PV.jpg");
				up.xml_Scene_Update(Album, j.ToString(), "/PVImage", 4, "Scene - " + j);
				if (lens == "SlideShow")
				{
					up.xml_Scene_Update(Album, j.ToString(), "/PVImage", 9, "0.6");
				}
				using (Bitmap b = new Bitmap(240, 60))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						g.Clear(Color.FromArgb(80 * j, 100, 200));
					}
					b.Save(Path.Combine(images, "BELTAZA_" + j + "_PV.jpg"), ImageFormat.Jpeg);
				}
			}
			up.xml_Scene_Update(Album, "", "/MelnoRex", 10, "3");
			File.Copy(Album, Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + ".pvp"), true);

			MelnoRex.Dialog dlg = new MelnoRex.Dialog();
			dlg.startAction = "open";
			dlg.Show();
			Ui.Pump(300);
			((ListBox)Ui.Get(dlg, "lstFiles")).SelectedItem = AlbumName;
			Ui.Invoke(dlg, "btnOpen_Click", null, EventArgs.Empty);
			MelnoRex.Navigation nav = Application.OpenForms.OfType<MelnoRex.Navigation>().Single();
			Ui.Pump(500);
			Ui.Invoke(nav, "Scene_Click", null, EventArgs.Empty);
			Assert.Equal("Scene", nav.AccessibleDescription);
			return (_galroTia_Scene.Scene_BELTAZA)Ui.Get(nav, "scForm");
		}

		static MelnoRex.Navigation Nav
		{
			get { return Application.OpenForms.OfType<MelnoRex.Navigation>().Single(); }
		}

		static T C<T>(object step, string field)
		{
			return (T)Ui.Get(step, field);
		}

		static string Read(string file, string id, string node, int child)
		{
			return new XMLRW.xml_Update().xml_Scene_Read(file, id, node, child);
		}

		static void Choose(object step, int scene)
		{
			PictureBox[] pics = C<PictureBox[]>(step, "_Pic");
			((_galroTia_Scene.Scene_BELTAZA)step).Pic_DoubleClick(pics[scene], EventArgs.Empty);
		}

		/// <summary>
		/// Answers the next file dialog as a user does: types the path into its File name box and
		/// presses Open (Mono's own FileDialog form).
		/// </summary>
		static void AnswerFileDialog(string path)
		{
			Timer t = new Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				{
					if (f.GetType().Name == "DialogForm" && f.Visible)
					{
						t.Stop();
						object dlg = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
						((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).Text = path;
						((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dlg)).PerformClick();
					}
				}
			};
			t.Start();
		}

		[Fact]
		public void ChooseAndEditSceneSavesItIntoTheAlbum()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("Kaidan");
				Assert.Contains(C<Panel>(step, "_PanelSceneBottom"), Nav.Controls.Cast<Control>());
				Assert.Equal("1", step.sRef);
				Assert.Equal("Scene - 1", C<TextBox>(step, "_txtSceneName").Text);
				Assert.Equal(1, C<TrackBar>(step, "_trackRotation").Value);
				Assert.EndsWith("MelnoRex.html", C<Control>(step, "_BrowserSceneView").Text);
				Assert.Contains(Ui.Seen, f => f is WaitForm.Waiting);

				// Thumbnails one under another, each name label below its picture.
				PictureBox[] pics = C<PictureBox[]>(step, "_Pic");
				Panel thumbs = C<Panel>(step, "_panelThumbNail");
				Label name = thumbs.Controls.OfType<Label>().First(l => l.Text == "BELTAZA_2_PV.jpg");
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

				C<TextBox>(step, "_txtSceneName").Text = "Lobby";
				C<TextBox>(step, "_txtSceneDescription").Text = "Line one\nLine two";
				C<TrackBar>(step, "_trackRotation").Value = 15;
				Choose(step, 2);
				Assert.Equal("Lobby", Read(Album, "1", "/PVImage", 4));
				Assert.Equal("Line one~Line two", Read(Album, "1", "/PVImage", 5));
				Assert.Equal("1.5", Read(Album, "1", "/PVImage", 9));
				Assert.Equal("90", Read(Album, "1", "/Fov", 0));
				Assert.Equal("Scene - 2", C<TextBox>(step, "_txtSceneName").Text);
				Assert.Equal("2", Read(Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp"), "", "/ScenePreviewChooser", 2));

				C<TextBox>(step, "_txtSceneName").Text = "Garden";
				Ui.Invoke(Nav, "Save_Click", null, EventArgs.Empty);
				string saved = Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + ".pvp");
				Assert.Equal("Garden", Read(saved, "2", "/PVImage", 4));
				Assert.Equal("Lobby", Read(saved, "1", "/PVImage", 4));

				Choose(step, 1);
				Assert.Equal("Line one\nLine two", C<TextBox>(step, "_txtSceneDescription").Text);
				Assert.Equal(15, C<TrackBar>(step, "_trackRotation").Value);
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
				Button add = C<Button>(step, "_btnSound");
				Button remove = C<Button>(step, "_btnRemoveSound");
				Assert.True(add.Visible);

				AnswerFileDialog(source);
				add.PerformClick();
				string copy = Path.Combine(Ui.Dir, "Pano_Album/" + AlbumName + "/PV_Audio/2.wav");
				Assert.Equal("RIFF sound", File.ReadAllText(copy));
				Assert.Equal("2.wav", C<Label>(step, "_lblSoundName").Text);
				Assert.True(remove.Visible);
				Assert.False(add.Visible);
				Ui.Invoke(Nav, "Save_Click", null, EventArgs.Empty);
				Assert.Equal("2.wav", Read(Album, "2", "/Sound", 0));

				// A scene chosen again shows its sound and Remove Sound.
				Choose(step, 1);
				Assert.True(add.Visible);
				Choose(step, 2);
				Assert.Equal("2.wav", C<Label>(step, "_lblSoundName").Text);
				Assert.True(remove.Visible);

				remove.PerformClick();
				Assert.Equal("", Read(Album, "2", "/Sound", 0));
				Assert.Equal("", C<Label>(step, "_lblSoundName").Text);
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
				C<TextBox>(step, "_txtSceneName").Text = "Roof";
				C<TextBox>(step, "_txtSceneDescription").Text = "Up\nhigh";
				string chooser = Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp");
				Control browser = C<Control>(step, "_BrowserSceneView");

				C<Button>(step, "_btnScenePreview").PerformClick();
				Assert.Equal("Roof", Read(Album, "3", "/PVImage", 4));
				Assert.EndsWith("P1.html", browser.Text);
				Assert.Equal("1", Read(chooser, "", "/ScenePreviewChooser", 1));
				Assert.False(C<TextBox>(step, "_txtSceneName").Enabled);
				Assert.False(C<TrackBar>(step, "_trackRotation").Enabled);
				Assert.False(C<Button>(step, "_btnSound").Enabled);
				Assert.False(C<Panel>(step, "_Panel_Thumb_Container").Visible);
				Assert.True(C<Button>(step, "_btnStopPreview").Visible);

				C<Button>(step, "_btnStopPreview").PerformClick();
				Assert.EndsWith("MelnoRex.html", browser.Text);
				Assert.Equal("0", Read(chooser, "", "/ScenePreviewChooser", 1));
				Assert.Equal("3", step.sRef);
				Assert.Equal("Roof", C<TextBox>(step, "_txtSceneName").Text);
				Assert.Equal("Up\nhigh", C<TextBox>(step, "_txtSceneDescription").Text);
				Assert.True(C<TextBox>(step, "_txtSceneName").Enabled);
				Assert.True(C<Button>(step, "_btnSound").Enabled);
				Assert.True(C<Panel>(step, "_Panel_Thumb_Container").Visible);
				Assert.True(C<Button>(step, "_btnScenePreview").Visible);
				Assert.False(C<Button>(step, "_btnStopPreview").Visible);
			});
		}

		[Fact]
		public void SlideShowAlbumShowsDisplayTimeOnTheSlideShowPage()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("SlideShow");
				Assert.StartsWith("Display Time", C<Label>(step, "_lblRotation").Text);
				Assert.Equal(6, C<TrackBar>(step, "_trackRotation").Value);
				Assert.EndsWith("SlideShow.html", C<Control>(step, "_BrowserSceneView").Text);
				C<Button>(step, "_btnScenePreview").PerformClick();
				Assert.EndsWith("SlideShow.html", C<Control>(step, "_BrowserSceneView").Text);
				Assert.Equal("0.6", Read(Album, "1", "/PVImage", 9));
			});
		}

		[Fact]
		public void SceneNameOutOfRangeIsRefusedAndTheSceneStays()
		{
			Ui.Run(() =>
			{
				_galroTia_Scene.Scene_BELTAZA step = OpenSceneStep("Kaidan");
				C<TextBox>(step, "_txtSceneName").Text = "ab";
				Choose(step, 2);
				C<TextBox>(step, "_txtSceneName").Text = new string('x', 26);
				Choose(step, 3);
				Assert.Equal(new[] { "Please Enter the Scene Name", "Please Enter the Scene Name below 25 Characters" }, Ui.Messages);
				Assert.Equal("1", step.sRef);
				Assert.Equal("Scene - 1", Read(Album, "1", "/PVImage", 4));
			});
		}
	}
}
