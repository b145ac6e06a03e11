using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Navigation's Skin and Publish steps and its Preview window, on albums made the way the
	/// program makes them and opened through the Dialog.
	/// </summary>
	public class SkinPublishTests
	{
		// ---- helpers ----

		/// <summary> An album as Dialog and Manage leave it: temp/album.pvp with one scene per image,
		/// images in Pano_Album/name/PV_Images and PT_Images, the copy Pano_Album/name.pvp. </summary>
		static void MakeAlbum(string name, string lens, int images)
		{
			string album = Path.Combine(Ui.Dir, "Pano_Album", name);
			Directory.CreateDirectory(Path.Combine(album, "PV_Images"));
			Directory.CreateDirectory(Path.Combine(album, "PT_Images"));
			new XMLRW.xml_Create().xml_Create_XML("Default", lens, name);
			string pvp = Path.Combine(Ui.Dir, "temp", "album.pvp");
			XMLRW.xml_Update xml = new XMLRW.xml_Update();
			for (int j = 1; j <= images; j++)
			{
				new XMLRW.xml_AddDel().xml_Add_Data(pvp, j.ToString(), "up");
				xml.xml_Scene_Update(pvp, j.ToString(), "/PVImage", 0, "BELTAZA_" + j + "_PV.jpg");
				using (Bitmap b = new Bitmap(40, 20))
				{
					b.Save(Path.Combine(album, "PV_Images", "BELTAZA_" + j + "_PV.jpg"), ImageFormat.Jpeg);
					b.Save(Path.Combine(album, "PT_Images", "BELTAZA_" + j + "_PV.jpg"), ImageFormat.Jpeg);
				}
			}
			xml.xml_Scene_Update(pvp, "", "/MelnoRex", 10, images.ToString());
			File.Copy(pvp, album + ".pvp", true);
		}

		/// <summary> Opens the album from the Dialog's list (the open one, else a new one), as a user
		/// does, and waits until the Navigation window it opens is the active one (the steps build
		/// onto the active form). </summary>
		static MelnoRex.Navigation OpenAlbum(string name)
		{
			MelnoRex.Dialog dialog = Application.OpenForms.OfType<MelnoRex.Dialog>().FirstOrDefault() ?? new MelnoRex.Dialog();
			dialog.Show();
			Ui.Invoke(dialog, "optOpenAlbum_Click", null, EventArgs.Empty);
			((ListBox)Ui.Get(dialog, "lstFiles")).Text = name;
			Ui.Invoke(dialog, "btnOpen_Click", null, EventArgs.Empty);
			MelnoRex.Navigation nav = Application.OpenForms.OfType<MelnoRex.Navigation>().Single();
			for (int i = 0; i < 100 && Form.ActiveForm != nav; i++)
			{
				Ui.Pump(50);
			}
			Assert.Same(nav, Form.ActiveForm);
			return nav;
		}

		static void Step(MelnoRex.Navigation nav, string step)
		{
			Ui.Invoke(nav, step + "_Click", null, EventArgs.Empty);
		}

		static T Field<T>(object owner, string name)
		{
			return (T)Ui.Get(owner, name);
		}

		static string AlbumValue(string file, int child)
		{
			return new XMLRW.xml_Update().xml_Scene_Read(Path.Combine(Ui.Dir, file), "", "/MelnoRex", child);
		}

		/// <summary> Answers the file dialog that SkinChooser.OpenImage opens with the given file. </summary>
		static void ChooseFloorMap(object skin, string file)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog));
				if (dialog != null)
				{
					timer.Stop();
					// Types the name and presses Open, as a user does.
					OpenFileDialog ofd = Field<OpenFileDialog>(skin, "OFD");
					((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ofd)).Text = file;
					((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ofd)).PerformClick();
				}
			};
			timer.Start();
			Ui.Invoke(skin, "OpenImage", Field<Button>(skin, "btnFloorMap"), EventArgs.Empty);
			timer.Stop();
		}

		static string ErrorLog()
		{
			return File.ReadAllText(Path.Combine(Ui.Dir, "PVErrorLog.txt"));
		}

		// ---- Skin step ----

		[Fact]
		public void SkinTitleAndDescriptionAreSavedAndComeBackWhenTheAlbumIsOpenedAgain()
		{
			Ui.Run(() =>
			{
				string log = ErrorLog();
				MakeAlbum("Tour", "Egg", 1);
				MelnoRex.Navigation nav = OpenAlbum("Tour");
				Step(nav, "Skin");
				object skin = Ui.Get(nav, "skForm");
				ListBox skins = Field<ListBox>(skin, "lstSkin");
				Assert.True(nav.Controls.Contains(skins));
				Assert.Equal(new[] { "BlackPearl", "Default" }, skins.Items.Cast<string>().ToArray());
				Assert.Equal("Default", skins.Text);
				Assert.Equal("Tour", Field<TextBox>(skin, "txtName").Text);

				skins.Text = "BlackPearl";
				Field<TextBox>(skin, "txtName").Text = "My Tour";
				Field<TextBox>(skin, "txtDescription").Text = "first line\nsecond line";
				Step(nav, "Save");
				Assert.Equal("BlackPearl", AlbumValue("Pano_Album/Tour.pvp", 3));
				Assert.Equal("My Tour", AlbumValue("Pano_Album/Tour.pvp", 4));
				Assert.Equal("first line~second line", AlbumValue("Pano_Album/Tour.pvp", 5));

				// Leaving the step saves into the working copy too.
				Field<TextBox>(skin, "txtName").Text = "Left Tour";
				Step(nav, "Publish");
				Assert.Equal("Left Tour", AlbumValue("temp/album.pvp", 4));
				Assert.False(nav.Controls.Contains(skins));
				Step(nav, "Save");

				// File > Open: the Dialog again, the same album, its Skin step.
				Ui.Invoke(nav, "Open_Click", null, EventArgs.Empty);
				nav = OpenAlbum("Tour");
				Step(nav, "Skin");
				skin = Ui.Get(nav, "skForm");
				Assert.Equal("BlackPearl", Field<ListBox>(skin, "lstSkin").Text);
				Assert.Equal("Left Tour", Field<TextBox>(skin, "txtName").Text);
				Assert.Equal("first line\nsecond line", Field<TextBox>(skin, "txtDescription").Text);
				Assert.Empty(Ui.Messages);
				Assert.Equal(log, ErrorLog());
			});
		}

		[Fact]
		public void FloorMapIsAddedShownKeptAndRemoved()
		{
			Ui.Run(() =>
			{
				string log = ErrorLog();
				string map = Path.Combine(Ui.Dir, "temp", "pic", "map.jpg");
				string saved = Path.Combine(Ui.Dir, "Pano_Album", "Tour", "PV_Images", "btnFloorMap.jpg");
				string shown = Path.Combine(Ui.Dir, "images", "btnFloorMap.jpg");
				using (Bitmap b = new Bitmap(800, 400))
				{
					b.Save(map, ImageFormat.Jpeg);
					b.Save(Path.ChangeExtension(map, ".png"), ImageFormat.Png);
				}
				MakeAlbum("Tour", "Egg", 1);
				MelnoRex.Navigation nav = OpenAlbum("Tour");
				Step(nav, "Skin");
				object skin = Ui.Get(nav, "skForm");

				// Only jpg, bmp and gif are taken.
				ChooseFloorMap(skin, Path.ChangeExtension(map, ".png"));
				Assert.Equal(new[] { "Invalid Image Selected" }, Ui.Messages);
				Assert.False(File.Exists(saved));

				ChooseFloorMap(skin, map);
				using (Image img = Image.FromFile(saved))
				{
					// Over 500 wide: halved.
					Assert.Equal(400, img.Width);
				}
				Assert.True(File.Exists(shown));
				Assert.NotNull(Field<PictureBox>(skin, "imgPhoto").Image);
				Assert.Equal("Remove Map/FloorMap", Field<Button>(skin, "btnFloorMap").Text);

				// Back on the step, the map is found and shown again.
				Step(nav, "Publish");
				Step(nav, "Skin");
				skin = Ui.Get(nav, "skForm");
				Assert.NotNull(Field<PictureBox>(skin, "imgPhoto").Image);
				Assert.Equal("Remove Map/FloorMap", Field<Button>(skin, "btnFloorMap").Text);

				Ui.Invoke(skin, "OpenImage", Field<Button>(skin, "btnFloorMap"), EventArgs.Empty);
				Assert.False(File.Exists(saved));
				Assert.False(File.Exists(shown));
				Assert.Null(Field<PictureBox>(skin, "imgPhoto").Image);
				Assert.Equal("Add Map/FloorMap", Field<Button>(skin, "btnFloorMap").Text);
				Assert.Equal(log, ErrorLog());
			});
		}

		// ---- Preview and Publish ----

		[Fact]
		public void PublishWritesTheTourAndLeavingTheStepRemovesItsControls()
		{
			Ui.Run(() =>
			{
				string log = ErrorLog();
				string target = Path.Combine(Path.GetTempPath(), "skinpub-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(target);
				try
				{
					MakeAlbum("Tour", "Egg", 2);
					MelnoRex.Navigation nav = OpenAlbum("Tour");
					// A scene edited as the Scene step writes it.
					new XMLRW.xml_Update().xml_Scene_Update(Path.Combine(Ui.Dir, "temp", "album.pvp"), "2", "/PVImage", 4, "Garden");
					Step(nav, "Skin");
					Field<ListBox>(Ui.Get(nav, "skForm"), "lstSkin").Text = "BlackPearl";

					// Preview shows the tour page and closes back to the step.
					string page = null;
					Ui.WhenShown<tourWindow.Form1>(f =>
					{
						page = f.Controls.OfType<AxSHDocVw.AxWebBrowser>().Single().Text;
						f.Close();
					});
					Step(nav, "Preview");
					Assert.Equal(Ui.Dir + @"\P1.html", page);
					Assert.Equal("Skin", nav.AccessibleDescription);

					Step(nav, "Publish");
					object publish = Ui.Get(nav, "pbForm");
					TextBox folder = Field<TextBox>(publish, "txtFolder");
					Assert.True(nav.Controls.Contains(folder));

					// No folder chosen: refused, nothing written.
					Ui.Invoke(publish, "Publish_Click", null, EventArgs.Empty);
					Assert.Equal(new[] { "Select the Folder to Publish" }, Ui.Messages);

					folder.Text = target;
					Ui.Invoke(publish, "Publish_Click", null, EventArgs.Empty);
					string tour = Path.Combine(target, "Tour");
					Assert.Equal("Virtual Tour published in " + tour, Ui.Messages.Last());
					Assert.Equal(File.ReadAllText(Path.Combine(Ui.Dir, "P1.html")), File.ReadAllText(Path.Combine(tour, "P1.html")));
					Assert.Equal("BlackPearl", AlbumValue(Path.Combine(tour, "Tour.pvp"), 3));
					Assert.Equal("Garden", new XMLRW.xml_Update().xml_Scene_Read(Path.Combine(tour, "Tour.pvp"), "2", "/PVImage", 4));
					foreach (string f in new[] { "PV_Images/BELTAZA_1_PV.jpg", "PV_Images/BELTAZA_2_PV.jpg", "PT_Images/BELTAZA_2_PV.jpg" })
					{
						Assert.True(File.Exists(Path.Combine(tour, "Pano_Album", "Tour", f)), f);
					}
					Assert.True(File.Exists(Path.Combine(tour, "resources", "skins", "BlackPearl", "images", "BlackPearl.jpg")));
					Assert.False(Directory.Exists(Path.Combine(tour, "resources", "skins", "Default")));

					Step(nav, "Skin");
					Assert.False(nav.Controls.Contains(folder));
					Assert.True(folder.IsDisposed);
					Assert.Equal(log, ErrorLog());
				}
				finally
				{
					Directory.Delete(target, true);
				}
			});
		}

		[Fact]
		public void SlideShowAlbumPreviewsSlideShowPage()
		{
			Ui.Run(() =>
			{
				MakeAlbum("Show", "SlideShow", 1);
				MelnoRex.Navigation nav = OpenAlbum("Show");
				string page = null;
				Ui.WhenShown<tourWindow.Form1>(f =>
				{
					page = f.Controls.OfType<AxSHDocVw.AxWebBrowser>().Single().Text;
					f.Close();
				});
				Step(nav, "Preview");
				Assert.Equal(Ui.Dir + @"\SlideShow.html", page);
			});
		}
	}
}
