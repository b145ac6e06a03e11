/*
 * Drives the album's Manage step end to end: images come in through the open dialog, the unwrapper
 * or AddImage, and are then deleted by dragging, reordered, edited, saved and reloaded. Each test
 * builds a fresh album, enters Manage from Navigation, and checks three things: the scene list in
 * the working album file, the thumbnail strip, and the colour at the centre of the saved preview
 * JPEGs. Every generated image has a single solid colour, so a saved file can be matched to its
 * source by a centre pixel alone. SaveData has to run before the preview files are read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using _BELTAZAManage;
using Xunit;

namespace Tests
{
	public class ManageTests
	{
		/// <summary>
		/// Source colours by scene: the image made from Colours[k] becomes scene k + 1, so the
		/// checks compare Colours[n - 1] against scene n.
		/// </summary>
		static readonly Color[] Colours = { Color.Red, Color.Blue, Color.Lime };

		/// <summary> A new album made by the Dialog, then Navigation's Manage step. </summary>
		static Manage_BELTAZA NewAlbum(string lens, out MelnoRex.Navigation nav)
		{
			nav = Ui.NewAlbum("Tour", lens);
			return Enter(nav);
		}

		/// <summary>
		/// The window is activated and pumped before Manage_Click, and pumped again after it, so
		/// the step's form exists before it is read back from Navigation.
		/// </summary>
		static Manage_BELTAZA Enter(MelnoRex.Navigation nav)
		{
			nav.Activate();
			Ui.Pump(200);
			Ui.Invoke(nav, "Manage_Click", null, EventArgs.Empty);
			Ui.Pump(100);
			return (Manage_BELTAZA)Ui.Get(nav, "mgForm");
		}

		/// <summary> JPEGs of one colour each, 400 x 200, outside the program's folder. </summary>
		static string[] Images(string dir, params Color[] colours)
		{
			// Images are named img0.jpg, img1.jpg and so on, in the order of the colours given. An
			// existing file of the same name is overwritten.
			Directory.CreateDirectory(dir);
			return colours.Select((c, k) =>
			{
				string f = Path.Combine(dir, "img" + k + ".jpg");
				using (Bitmap b = new Bitmap(400, 200))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						g.Clear(c);
					}
					b.Save(f, ImageFormat.Jpeg);
				}
				return f;
			}).ToArray();
		}

		static string[] Scenes()
		{
			// The attribute list is a '|'-separated string of scene numbers, and empty entries are
			// dropped. For example "1|3|" gives { "1", "3" }, and a null list gives an empty
			// array.
			return (new XMLRW.xml_Update().xml_Attribute_List(Ui.AlbumFile) ?? "").Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
		}

		static Color Centre(string file)
		{
			// The bitmap is read through a stream that is disposed with it, instead of
			// Bitmap(path), so the file is not left locked and a later SaveData can overwrite it.
			using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
			using (Bitmap b = new Bitmap(fs))
			{
				return b.GetPixel(b.Width / 2, b.Height / 2);
			}
		}

		static bool Near(Color a, Color b)
		{
			// JPEG compression shifts solid colours slightly, so each channel only has to lie
			// within 40. For example a read-back of (250, 3, 8) still counts as Color.Red (255, 0,
			// 0).
			return Math.Abs(a.R - b.R) < 40 && Math.Abs(a.G - b.G) < 40 && Math.Abs(a.B - b.B) < 40;
		}

		static PictureBox[] Strip(Manage_BELTAZA m)
		{
			// Thumbnails that are disposed but still listed are skipped, and the rest are ordered
			// by their left edge, so the array follows what the user sees from left to right.
			return ((Panel)Ui.Get(m, "_Panel_Thumbnail")).Controls.OfType<PictureBox>().Where(p => !p.IsDisposed).OrderBy(p => p.Left).ToArray();
		}

		static string PV(int n)
		{
			// The path of the preview JPEG that saving writes for scene n of the album "Tour".
			return Path.Combine(Ui.Dir, "Pano_Album/Tour/PV_Images/BELTAZA_" + n + "_PV.jpg");
		}

		static string Temp(string name)
		{
			// Test images are kept under the system temp folder, outside the program's own
			// directories.
			return Path.Combine(Path.GetTempPath(), "galrotia-manage-" + name);
		}

		/// <summary> Drags scene n's thumbnail onto the bin, as a user deletes it. </summary>
		internal static void Drop(Manage_BELTAZA m, int n)
		{
			PictureBox bin = (PictureBox)Ui.Get(m, "_DelPicture");
			PictureBox pic = ((PictureBox[])Ui.Get(m, "_Pic"))[n];
			// The press and the release both go to the same picture, and only the real cursor
			// position changes between them. That position therefore decides whether the release
			// counts as a drop on the bin.
			Ui.Invoke(m, "PicMouseDown", pic, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
			Cursor.Position = bin.PointToScreen(new Point(bin.Width / 2, bin.Height / 2));
			Ui.Pump(100);
			Ui.Invoke(m, "PicMouseUp", pic, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
		}

		[Fact]
		public void AddedImagesAreSavedAndTheStripIsRebuiltFromTheAlbum()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("Kaidan", out nav);
				Assert.True(((Button)Ui.Get(m, "_btnOpenImages")).Visible);
				// The Open picture, then the file dialog, as the user brings images in.
				Ui.AnswerFileDialog(string.Join(" ", Images(Temp("add"), Colours).Select(f => "\"" + f + "\"")));
				Ui.Invoke(m, "loadImage", null, EventArgs.Empty);
				// Attribute 10 of the root element follows the scene count: 3 here, then 2 and 0
				// in the deletion test.
				Assert.Equal(new[] { "1", "2", "3" }, Scenes());
				Assert.Equal("3", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 10));
				Assert.Equal(3, Strip(m).Length);
				// With images present, Navigation's minimum height is 200. Once every scene has
				// been deleted it drops to 100.
				Assert.Equal(200, nav.MinimumSize.Height);

				// Leaving the step saves it; coming back rebuilds the strip from the album.
				Ui.Invoke(nav, "Skin_Click", null, EventArgs.Empty);
				Ui.Pump(100);
				m = Enter(nav);
				PictureBox[] strip = Strip(m);
				Assert.Equal(3, strip.Length);
				// Tags are boxed ints, so the expected array is object[] rather than int[].
				Assert.Equal(new object[] { 1, 2, 3 }, strip.Select(p => p.Tag).ToArray());
				Assert.All(strip, p => Assert.NotNull(p.Image));
				string[] paths = (string[])Ui.Get(m, "imgFilePath");
				for (int n = 1; n <= 3; n++)
				{
					Assert.Equal("BELTAZA_" + n + "_PV.jpg", Ui.Read(Ui.AlbumFile, n.ToString(), "/PVImage", 0));
					// imgFilePath is indexed by scene number. After re-entering, each slot points
					// at that scene's saved preview, not at the temp source.
					Assert.Equal(Path.GetFullPath(PV(n)), Path.GetFullPath(paths[n]));
					Assert.True(Near(Colours[n - 1], Centre(PV(n))));
				}
				Assert.Equal(1, Ui.Get(m, "DDVal"));
				Assert.False(((Button)Ui.Get(m, "_btnOpenImages")).Visible);
			});
		}

		[Fact]
		public void UnwrapFromManageAddsTheUnwrappedImages()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("Egg", out nav);
				// The Unwrapper is left after its Form_Load (which empties temp\pic), as by its
				// exit button, with three images unwrapped.
				Ui.WhenShown<MelnoRex.Unwrapper>(u =>
				{
					// The timer lets the Unwrapper's load finish before the images are written
					// into temp\pic. Writing them earlier would have them cleared by that load.
					Timer later = new Timer();
					later.Interval = 300;
					later.Tick += delegate
					{
						// The timer stops itself first, so the tick runs exactly once, even while
						// the exit handler is pumping messages.
						later.Stop();
						Images(Path.Combine(Ui.Dir, "temp/pic"), Colours);
						Ui.Invoke(u, "imgExitButton_Click", null, EventArgs.Empty);
					};
					later.Start();
				});
				Ui.Invoke(m, "UnWrapper", null, EventArgs.Empty);
				Assert.Equal(new[] { "1", "2", "3" }, Scenes());
				Assert.True(nav.Enabled);
				Assert.Equal(3, Strip(m).Length);
				// The preview files only exist after SaveData, so the colour checks follow it.
				m.SaveData();
				for (int n = 1; n <= 3; n++)
				{
					Assert.True(Near(Colours[n - 1], Centre(PV(n))));
				}
			});
		}

		[Fact]
		public void DroppingAThumbnailOnTheBinDeletesItsScene()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("Kaidan", out nav);
				Ui.Invoke(m, "AddImage", (object)Images(Temp("del"), Colours));
				Drop(m, 2);
				// Scene numbers are not renumbered after a delete: scene 3 keeps its number, and
				// slot 2 of imgFilePath is left null.
				Assert.Equal(new[] { "1", "3" }, Scenes());
				Assert.Equal("2", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 10));
				Assert.Equal(new object[] { 1, 3 }, Strip(m).Select(p => p.Tag).ToArray());
				Assert.Null(((string[])Ui.Get(m, "imgFilePath"))[2]);

				// A plain press and release away from the bin deletes nothing.
				PictureBox first = ((PictureBox[])Ui.Get(m, "_Pic"))[1];
				// The cursor is placed on the thumbnail itself, so the release happens away from
				// the bin.
				Cursor.Position = first.PointToScreen(new Point(5, 5));
				Ui.Invoke(m, "PicMouseDown", first, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
				Ui.Invoke(m, "PicMouseUp", first, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
				Assert.Equal(2, Scenes().Length);

				Drop(m, 1);
				Drop(m, 3);
				Assert.Empty(Scenes());
				Assert.Equal("0", Ui.Read(Ui.AlbumFile, "", "/MelnoRex", 10));
				Assert.Empty(Strip(m));
				Assert.Equal(100, nav.MinimumSize.Height);
				// With no scenes left, the step returns to its empty layout: both import buttons
				// are shown and the brightness slider is hidden.
				Assert.True(((Button)Ui.Get(m, "_btnOpenImages")).Visible);
				Assert.True(((Button)Ui.Get(m, "_btnUnWrapper")).Visible);
				Assert.False(((TrackBar)Ui.Get(m, "_TrackBrightness")).Visible);
			});
		}

		[Fact]
		public void MovesAndSavesKeepEveryImage()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("Kaidan", out nav);
				Ui.Invoke(m, "AddImage", (object)Images(Temp("move"), Colours));
				Ui.Invoke(m, "PicDoubleClick_N", 1);
				// MoveRight swaps scene 1 with scene 2, and the selection moves with it to 2, so
				// the order becomes blue, red, lime.
				Ui.Invoke(m, "MoveRight", null, EventArgs.Empty);
				Assert.Equal(2, Ui.Get(m, "DDVal"));
				m.SaveData();
				Assert.True(Near(Color.Blue, Centre(PV(1))));
				Assert.True(Near(Color.Red, Centre(PV(2))));

				// The slots now point at each other's saved files: move again and save twice.
				Ui.Invoke(m, "PicDoubleClick_N", 3);
				// Scene 3 (lime) moves left twice: blue, red, lime becomes blue, lime, red, and
				// then lime, blue, red, which is the order checked below.
				Ui.Invoke(m, "MoveLeft", null, EventArgs.Empty);
				Ui.Invoke(m, "MoveLeft", null, EventArgs.Empty);
				m.SaveData();
				m.SaveData();
				Assert.True(Near(Color.Lime, Centre(PV(1))));
				Assert.True(Near(Color.Blue, Centre(PV(2))));
				Assert.True(Near(Color.Red, Centre(PV(3))));
			});
		}

		[Fact]
		public void AutoFixAndALogoNamedInCapitalsEditTheShownImage()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("Kaidan", out nav);
				// A mid-tone colour is used so that a brightness or saturation change is visible
				// at pixel (10, 10).
				Ui.Invoke(m, "AddImage", (object)Images(Temp("fix"), Color.FromArgb(100, 120, 140)));
				PictureBox preview = (PictureBox)Ui.Get(m, "_Pic_Preview");
				Color before = ((Bitmap)preview.Image).GetPixel(10, 10);
				// AutoFix applies a brightness step and the saturation slider's factor, and keeps them.
				Ui.Invoke(m, "AutoFix", null, EventArgs.Empty);
				Assert.NotEqual(before, ((Bitmap)preview.Image).GetPixel(10, 10));
				Ui.NoErrorLogged();

				// The capitalised name checks that an upper-case .JPG extension is accepted as a
				// logo.
				string logo = Path.Combine(Temp("fix"), "LOGO.JPG");
				// The copy overwrites any earlier LOGO.JPG, so repeated runs succeed.
				File.Copy(Images(Temp("logo"), Color.Yellow)[0], logo, true);
				Ui.AnswerFileDialog(logo);
				Ui.Invoke(m, "AddLogoImage", null, EventArgs.Empty);
				Assert.DoesNotContain("Invalid Image Selected", Ui.Messages);
				Assert.Equal(logo, ((string[])Ui.Get(m, "imgFilePathLogo"))[1]);
			});
		}

		[Fact]
		public void TotalViewTakesTheOneShotBranch()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("TotalView", out nav);
				Ui.Invoke(m, "AddImage", (object)Images(Temp("lens"), Color.Red));
				// Unlike the second session below, this lens warns when the image is added, writes
				// "114" into the first PVImage attribute, and leaves Flip Vertical off Navigation.
				Assert.Contains("Warning: Image not Unwrapped using galroTia, Result may vary", Ui.Messages);
				Assert.Equal("114", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 1));
				Assert.DoesNotContain((Button)Ui.Get(m, "_btnFlipVertical"), nav.Controls.OfType<Button>());
				// An image unwrapped looking up ("t"), picked with one that has no such header: only
				// the first gets the narrower tilt range, when added and when saved.
				string up = ImageTests.TaggedJpeg("up.jpg", "t");
				Ui.Invoke(m, "AddImage", (object)new[] { up, Images(Temp("plain"), Color.Blue)[0] });
				// Reads the two Tilt attributes of scene n. Scene 1 is the red image, so the added
				// pair are scenes 2 and 3.
				Func<string, string[]> tilt = n => new[] { Ui.Read(Ui.AlbumFile, n, "/Tilt", 1), Ui.Read(Ui.AlbumFile, n, "/Tilt", 2) };
				Assert.Equal(new[] { "-80", "20" }, tilt("2"));
				Assert.Equal(new[] { "-90", "90" }, tilt("3"));
				m.SaveData();
				// Saving under this lens also writes a copy into PT_Images.
				Assert.True(File.Exists(Path.Combine(Ui.Dir, "Pano_Album/Tour/PT_Images/BELTAZA_1_PV.jpg")));
				Assert.Equal(new[] { "-80", "20" }, tilt("2"));
				Assert.Equal(new[] { "-90", "90" }, tilt("3"));
			});
			// The second session uses a fresh album with another lens, so the one-shot path can be
			// compared against the normal one.
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav;
				Manage_BELTAZA m = NewAlbum("Kaidan", out nav);
				// Red on the left, blue on the right.
				string halves = Temp("halves.jpg");
				using (Bitmap b = new Bitmap(400, 200))
				{
					using (Graphics g = Graphics.FromImage(b))
					{
						g.Clear(Color.Red);
						g.FillRectangle(Brushes.Blue, 200, 0, 200, 200);
					}
					b.Save(halves, ImageFormat.Jpeg);
				}
				Ui.Invoke(m, "AddImage", (object)new[] { halves });
				Assert.Empty(Ui.Messages);
				Assert.Equal("0", Ui.Read(Ui.AlbumFile, "1", "/PVImage", 1));
				Assert.Contains((Button)Ui.Get(m, "_btnFlipVertical"), nav.Controls.OfType<Button>());
				// Select it, Flip Horizontal, then the Save button: the saved image is mirrored.
				Ui.Invoke(m, "PicDoubleClick_N", 1);
				Ui.Invoke(m, "FlipHorizontal", null, EventArgs.Empty);
				Ui.Invoke(m, "SavePreview", null, EventArgs.Empty);
				// The bytes are loaded into memory first, so the bitmap holds no lock on the saved
				// file.
				using (Bitmap saved = new Bitmap(new MemoryStream(File.ReadAllBytes(PV(1)))))
				{
					// The samples are taken at a quarter and three quarters of the width (x = 100
					// and 300 for a 400-wide image), away from the blurred seam at 200.
					Assert.True(Near(Color.Blue, saved.GetPixel(saved.Width / 4, saved.Height / 2)));
					Assert.True(Near(Color.Red, saved.GetPixel(saved.Width * 3 / 4, saved.Height / 2)));
				}
			});
		}
	}
}
