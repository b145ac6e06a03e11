/*
 * Checks Navigation's Skin and Publish steps and its Preview window on generated albums opened
 * through the Dialog. The Skin step's fields are written to the saved album by Save, and to the
 * working album file when the step is left. Floor maps are validated, halved when too wide, and
 * stored in two places. Publish copies the page, the album files and only the chosen skin into a
 * folder under the chosen target. Steps are switched by calling Navigation's click handlers by
 * name.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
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

		static void Step(MelnoRex.Navigation nav, string step)
		{
			// The step name is turned into its handler name, so "Skin" calls Skin_Click.
			Ui.Invoke(nav, step + "_Click", null, EventArgs.Empty);
		}

		/// <summary> Answers the file dialog that SkinChooser.OpenImage opens with the given file. </summary>
		static void ChooseFloorMap(object skin, string file)
		{
			// The answering timer is stopped once OpenImage returns, so it keeps no tick running
			// after that call.
			System.Windows.Forms.Timer answer = Ui.AnswerFileDialog(file);
			Ui.Invoke(skin, "OpenImage", Ui.Get<Button>(skin, "btnFloorMap"), EventArgs.Empty);
			answer.Stop();
		}

		/// <summary> Previews from Navigation: returns the page the tour window shows, and closes it. </summary>
		static string Preview(MelnoRex.Navigation nav)
		{
			string page = null;
			Ui.WhenShown<tourWindow.Form1>(f =>
			{
				// Returns null if the tour window never appeared, because the page is only
				// captured when the window is shown.
				page = f.Controls.OfType<AxSHDocVw.AxWebBrowser>().Single().Text;
				Ui.Close(f);
			});
			Step(nav, "Preview");
			return page;
		}

		// ---- Skin step ----

		[Fact]
		public void SkinTitleAndDescriptionAreSavedAndComeBackWhenTheAlbumIsOpenedAgain()
		{
			Ui.Run(() =>
			{
				Ui.MakeAlbum("Tour", "Egg", 1, 40, 20, "up");
				MelnoRex.Navigation nav = Ui.OpenAlbum("Tour");
				Step(nav, "Skin");
				object skin = Ui.Get(nav, "skForm");
				ListBox skins = Ui.Get<ListBox>(skin, "lstSkin");
				Assert.True(nav.Controls.Contains(skins));
				// Skin names are listed in alphabetical order, and the album's name fills the
				// title by default.
				Assert.Equal(new[] { "BlackPearl", "Default" }, skins.Items.Cast<string>().ToArray());
				Assert.Equal("Default", skins.Text);
				Assert.Equal("Tour", Ui.Get<TextBox>(skin, "txtName").Text);

				skins.Text = "BlackPearl";
				Ui.Get<TextBox>(skin, "txtName").Text = "My Tour";
				Ui.Get<TextBox>(skin, "txtDescription").Text = "first line\nsecond line";
				Step(nav, "Save");
				// Save writes the skin, title and description into attributes 3 to 5 of the saved
				// album's root element, storing line breaks as '~'.
				Assert.Equal("BlackPearl", Ui.Read("Pano_Album/Tour.pvp", "", "/MelnoRex", 3));
				Assert.Equal("My Tour", Ui.Read("Pano_Album/Tour.pvp", "", "/MelnoRex", 4));
				Assert.Equal("first line~second line", Ui.Read("Pano_Album/Tour.pvp", "", "/MelnoRex", 5));

				// Leaving the step saves into the working copy too.
				Ui.Get<TextBox>(skin, "txtName").Text = "Left Tour";
				// Leaving Skin for Publish saves into the working copy as well, and takes the skin
				// list off Navigation.
				Step(nav, "Publish");
				Assert.Equal("Left Tour", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 4));
				Assert.False(nav.Controls.Contains(skins));
				Step(nav, "Save");

				// File > Open: the Dialog again, the same album, its Skin step.
				Ui.Invoke(nav, "Open_Click", null, EventArgs.Empty);
				nav = Ui.OpenAlbum("Tour");
				Step(nav, "Skin");
				skin = Ui.Get(nav, "skForm");
				Assert.Equal("BlackPearl", Ui.Get<ListBox>(skin, "lstSkin").Text);
				Assert.Equal("Left Tour", Ui.Get<TextBox>(skin, "txtName").Text);
				Assert.Equal("first line\nsecond line", Ui.Get<TextBox>(skin, "txtDescription").Text);
				Assert.Empty(Ui.Messages);
				Ui.NoErrorLogged();
			});
		}

		[Fact]
		public void FloorMapIsAddedShownKeptAndRemoved()
		{
			Ui.Run(() =>
			{
				string map = Path.Combine(Ui.Dir, "temp", "pic", "map.jpg");
				string saved = Path.Combine(Ui.Dir, "Pano_Album", "Tour", "PV_Images", "btnFloorMap.jpg");
				string shown = Path.Combine(Ui.Dir, "images", "btnFloorMap.jpg");
				using (Bitmap b = new Bitmap(800, 400))
				{
					// The same blank 800 × 400 image is written as both JPEG and PNG, so the only
					// difference between the two choices is the file type.
					b.Save(map, ImageFormat.Jpeg);
					b.Save(Path.ChangeExtension(map, ".png"), ImageFormat.Png);
				}
				Ui.MakeAlbum("Tour", "Egg", 1, 40, 20, "up");
				MelnoRex.Navigation nav = Ui.OpenAlbum("Tour");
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
				// The map is kept in the album's PV_Images folder and also copied into the
				// program's images folder.
				Assert.True(File.Exists(shown));
				Assert.NotNull(Ui.Get<PictureBox>(skin, "imgPhoto").Image);
				Assert.Equal("Remove Map/FloorMap", Ui.Get<Button>(skin, "btnFloorMap").Text);

				// Back on the step, the map is found and shown again.
				Step(nav, "Publish");
				Step(nav, "Skin");
				skin = Ui.Get(nav, "skForm");
				Assert.NotNull(Ui.Get<PictureBox>(skin, "imgPhoto").Image);
				Assert.Equal("Remove Map/FloorMap", Ui.Get<Button>(skin, "btnFloorMap").Text);

				// With a map present, the same button removes both copies and clears the picture.
				Ui.Invoke(skin, "OpenImage", Ui.Get<Button>(skin, "btnFloorMap"), EventArgs.Empty);
				Assert.False(File.Exists(saved));
				Assert.False(File.Exists(shown));
				Assert.Null(Ui.Get<PictureBox>(skin, "imgPhoto").Image);
				Assert.Equal("Add Map/FloorMap", Ui.Get<Button>(skin, "btnFloorMap").Text);
				Ui.NoErrorLogged();
			});
		}

		// ---- Preview and Publish ----

		[Fact]
		public void PublishWritesTheTourAndLeavingTheStepRemovesItsControls()
		{
			Ui.Run(() =>
			{
				// A GUID-named folder keeps runs apart, and the finally block below deletes it.
				string target = Path.Combine(Path.GetTempPath(), "skinpub-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(target);
				try
				{
					Ui.MakeAlbum("Tour", "Egg", 2, 40, 20, "up");
					MelnoRex.Navigation nav = Ui.OpenAlbum("Tour");
					// A scene edited as the Scene step writes it.
					new XMLRW.xml_Update().xml_Scene_Update(Ui.AlbumFile, "2", "/PVImage", 4, "Garden");
					Step(nav, "Skin");
					Ui.Get<ListBox>(Ui.Get(nav, "skForm"), "lstSkin").Text = "BlackPearl";

					// Preview shows the tour page and closes back to the step.
					Assert.Equal(Ui.Dir + @"\P1.html", Preview(nav));
					Assert.Equal("Skin", nav.AccessibleDescription);

					Step(nav, "Publish");
					object publish = Ui.Get(nav, "pbForm");
					TextBox folder = Ui.Get<TextBox>(publish, "txtFolder");
					Assert.True(nav.Controls.Contains(folder));

					// No folder chosen: refused, nothing written.
					Ui.Invoke(publish, "Publish_Click", null, EventArgs.Empty);
					Assert.Equal(new[] { "Select the Folder to Publish" }, Ui.Messages);

					folder.Text = target;
					Ui.Invoke(publish, "Publish_Click", null, EventArgs.Empty);
					string tour = Path.Combine(target, "Tour");
					Assert.Equal("Virtual Tour published in " + tour, Ui.Messages.Last());
					// The published page must match the generated one, and the published album
					// must carry the chosen skin and the edited scene name.
					Assert.Equal(File.ReadAllText(Path.Combine(Ui.Dir, "P1.html")), File.ReadAllText(Path.Combine(tour, "P1.html")));
					Assert.Equal("BlackPearl", Ui.Read(Path.Combine(tour, "Tour.pvp"), "", "/MelnoRex", 3));
					Assert.Equal("Garden", Ui.Read(Path.Combine(tour, "Tour.pvp"), "2", "/PVImage", 4));
					foreach (string f in new[] { "PV_Images/BELTAZA_1_PV.jpg", "PV_Images/BELTAZA_2_PV.jpg", "PT_Images/BELTAZA_2_PV.jpg" })
					{
						Assert.True(File.Exists(Path.Combine(tour, "Pano_Album", "Tour", f)), f);
					}
					Assert.True(File.Exists(Path.Combine(tour, "resources", "skins", "BlackPearl", "images", "BlackPearl.jpg")));
					// Only the chosen skin is copied into the published folder.
					Assert.False(Directory.Exists(Path.Combine(tour, "resources", "skins", "Default")));

					// Leaving Publish removes its controls from Navigation and disposes them.
					Step(nav, "Skin");
					Assert.False(nav.Controls.Contains(folder));
					Assert.True(folder.IsDisposed);
					Ui.NoErrorLogged();
				}
				finally
				{
					Directory.Delete(target, true);
				}
			});
		}
	}
}
