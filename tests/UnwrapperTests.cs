using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class UnwrapperTests
	{
		static readonly string Work = Path.Combine(Path.GetTempPath(), "galrotia-unwrapper-tests");

		public UnwrapperTests()
		{
			if (Directory.Exists(Work))
			{
				Directory.Delete(Work, true);
			}
		}

		/// <summary>
		/// A 320x240 donut photo: a ring of hues by angle (outer band), dark grey near the hole
		/// (inner band), black elsewhere. Ring centre (cx,120), radii 20, 60, 100.
		/// </summary>
		static string Donut(string name, int cx)
		{
			Directory.CreateDirectory(Work);
			string path = Path.Combine(Work, name);
			using (Bitmap b = new Bitmap(320, 240, PixelFormat.Format24bppRgb))
			using (Graphics g = Graphics.FromImage(b))
			{
				g.Clear(Color.Black);
				for (int a = 0; a < 360; a += 10)
				{
					using (Brush br = new SolidBrush(Hue(a)))
					{
						g.FillPie(br, cx - 100, 20, 200, 200, a, 10);
					}
				}
				g.FillEllipse(new SolidBrush(Color.FromArgb(60, 60, 60)), cx - 60, 60, 120, 120);
				g.FillEllipse(Brushes.Black, cx - 20, 100, 40, 40);
				b.Save(path, ImageFormat.Jpeg);
			}
			return path;
		}

		static Color Hue(int a)
		{
			int s = a / 60, f = (a % 60) * 255 / 60;
			int[][] rgb = { new[] { 255, f, 0 }, new[] { 255 - f, 255, 0 }, new[] { 0, 255, f }, new[] { 0, 255 - f, 255 }, new[] { f, 0, 255 }, new[] { 255, 0, 255 - f } };
			return Color.FromArgb(rgb[s][0], rgb[s][1], rgb[s][2]);
		}

		/// <summary>
		/// Runs act on the Unwrapper when it is shown, from a timer of its own (the harness's is
		/// busy in its handler till that returns, and must answer the message boxes); on a
		/// failure closes the Unwrapper, so its opener returns.
		/// </summary>
		static Func<Exception> InUnwrapper(Action<MelnoRex.Unwrapper> act)
		{
			Exception error = null;
			Ui.WhenShown<MelnoRex.Unwrapper>(u =>
			{
				Timer t = new Timer();
				t.Interval = 300;
				t.Tick += delegate
				{
					t.Dispose();
					try
					{
						act(u);
					}
					catch (Exception e)
					{
						error = e;
						Ui.Set(u, "isExitClicked", true);
						u.Close();
					}
				};
				t.Start();
			});
			return () => error;
		}

		static void Open(MelnoRex.Unwrapper u, params string[] files)
		{
			Ui.AnswerFileDialog(string.Join(" ", files.Select(f => "\"" + f + "\"")));
			Ui.Invoke(u, "imgOpenButton_Click", null, EventArgs.Empty);
		}

		static void Click(MelnoRex.Unwrapper u, string handler)
		{
			Ui.Invoke(u, handler, null, EventArgs.Empty);
		}

		static Bitmap Load(string relative)
		{
			using (FileStream fs = new FileStream(Path.Combine(Ui.Dir, relative), FileMode.Open, FileAccess.Read))
			{
				return new Bitmap(fs);
			}
		}

		static bool Grey(Color c)
		{
			return Math.Abs(c.R - c.G) < 20 && Math.Abs(c.G - c.B) < 20 && c.R > 30 && c.R < 100;
		}

		static Control Find(Control parent, Func<Control, bool> match)
		{
			foreach (Control c in parent.Controls)
			{
				Control found = match(c) ? c : Find(c, match);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary> Opens the Unwrapper as Manage's Unwrap button does, and runs act on it. </summary>
		static Exception FromManage(string lens, Action<MelnoRex.Unwrapper> act)
		{
			Func<Exception> error = InUnwrapper(act);
			MelnoRex.Unwrapper u = new MelnoRex.Unwrapper();
			u.isFromManage = true;
			u.lensType = lens;
			u.ShowDialog();
			return error();
		}

		[Fact]
		public void RingHandleDraggedOntoAnOffCentreDonutUnwrapsIt()
		{
			string donut = Donut("right.jpg", 200);
			Shape.Radius ring = null;
			Exception error = null;
			Ui.Run(() => error = FromManage("Kaidan", u =>
			{
				Open(u, donut);
				ring = (Shape.Radius)Ui.Get(u, "shape1");
				PictureBox img360 = (PictureBox)Ui.Get(u, "img360");
				// The centre handle, fitted to the picture's middle, is dragged 30 pixels right
				// onto the ring's centre (200 of 320 shown 240 wide).
				Ui.Invoke(u, "img360_onMouseDown", img360, new MouseEventArgs(MouseButtons.Left, 1, ring.centerX, ring.centerY, 0));
				Ui.Invoke(u, "img360_onMouseMove", img360, new MouseEventArgs(MouseButtons.Left, 0, ring.centerX + 30, ring.centerY, 0));
				Ui.Invoke(u, "img360_onMouseUp", img360, new MouseEventArgs(MouseButtons.Left, 1, ring.centerX, ring.centerY, 0));
				Click(u, "imgUnwrapButton_Click");
				Click(u, "imgExitButton_Click");
			}));
			Assert.Null(error);
			Assert.Equal(150, ring.centerX);
			Assert.DoesNotContain(Ui.Messages, m => m.StartsWith("Unable to unwrap"));
			using (Bitmap strip = Load("temp/pic3/0.jpg"))
			{
				int rows = ring.outerRadius - ring.innerRadius;
				Assert.Equal(new Size((int)(rows * 3.44), rows), strip.Size);
				// The ring's bottom (hue 90: yellow-green) sits three quarters along the strip's
				// outer edge; it lies below the cropped source's width, not outside the source.
				Color c = strip.GetPixel(strip.Width * 3 / 4, 3);
				Assert.True(c.G > 150 && c.B < 100, c.ToString());
			}
		}

		[Fact]
		public void FlipAndPreviewFollowTheImageRevisitedByTheArrows()
		{
			string[] donuts = { Donut("a.jpg", 160), Donut("b.jpg", 160) };
			var pages = new System.Collections.Generic.List<string>();
			bool[] greyTop = new bool[2];
			bool[] stripAtTop = new bool[2];
			Exception error = null;
			Ui.Run(() => error = FromManage("Egg", u =>
			{
				Ui.WhenShown<previewBrowser.Browser>(b => { pages.Add(b.htmlFile); Ui.Close(b); });
				Open(u, donuts);
				Click(u, "imgUnwrapButton_Click");
				Click(u, "Right_Click");
				Click(u, "Left_Click");
				for (int i = 0; i < 2; i++)
				{
					Click(u, "Preview_Click");
					Ui.Pump(300);
					using (Bitmap pano = Load("preview/pano.jpg"))
					{
						stripAtTop[i] = pano.GetPixel(100, 5).GetBrightness() > 0.2;
					}
					Click(u, "imgFlipButton_Click");
					using (Bitmap strip = Load("temp/pic3/0.jpg"))
					{
						greyTop[i] = Grey(strip.GetPixel(100, 5));
					}
				}
				Click(u, "imgExitButton_Click");
			}));
			Assert.Null(error);
			// Egg strips come out "b" (shown at the top of the viewer's page); a flip turns the
			// strip upside down (grey inner band on top) and makes it "t"; a second flip undoes it.
			Assert.Equal(new[] { "b", "t" }, pages);
			Assert.Equal(new[] { true, false }, stripAtTop);
			Assert.Equal(new[] { true, false }, greyTop);
		}

		[Fact]
		public void SaveAndSaveAllFromManageCopyTheStrips()
		{
			string[] donuts = { Donut("a.jpg", 160), Donut("b.jpg", 160) };
			string caption = null;
			Exception error = null;
			Ui.Run(() => error = FromManage("Kaidan", u =>
			{
				Open(u, donuts);
				Click(u, "imgUnwrapButton_Click");
				Click(u, "Right_Click");
				Click(u, "imgUnwrapButton_Click");
				Ui.AnswerFileDialog(Path.Combine(Work, "saved.jpg"));
				Click(u, "Save_Click");
				for (int i = 0; i < 2; i++)
				{
					Ui.AnswerFileDialog(Work);
					Click(u, "SaveAll_Click");
				}
				Click(u, "imgExitButton_Click");
				caption = Application.SafeTopLevelCaptionFormat;
			}));
			Assert.Null(error);
			Func<string, byte[]> bytes = f => File.ReadAllBytes(Path.Combine(Work, f));
			Assert.Equal(File.ReadAllBytes(Path.Combine(Ui.Dir, "temp/pic/1.jpg")), bytes("saved.jpg"));
			foreach (string folder in new[] { "PanoUnwrapImages", "PanoUnwrapImages1" })
			{
				Assert.Equal(new[] { "1.jpg", "2.jpg" }, Directory.GetFiles(Path.Combine(Work, folder)).Select(Path.GetFileName).OrderBy(f => f));
			}
			// Exit from Manage offers no Save All of its own and, all images unwrapped, no question.
			Assert.False(Directory.Exists(Path.Combine(Work, "PanoUnwrapImages2")));
			Assert.Equal(2, Ui.Messages.Count(m => m.StartsWith("2 file(s) saved")));
			Assert.DoesNotContain(Ui.Messages, m => m.StartsWith("You didn't"));
			Assert.StartsWith("close:", caption);
		}

		[Fact]
		public void UnwrapFromDialogWritesStripAndExitBringsDialogBack()
		{
			string[] donuts = { Donut("a.jpg", 160), Donut("b.jpg", 160), Donut("c.jpg", 160) };
			Ui.Run(() =>
			{
				MelnoRex.Dialog dialog = new MelnoRex.Dialog();
				dialog.Show();
				Ui.Invoke(dialog, "lblUnwrapper_Click", null, EventArgs.Empty);
				int thumbnails = 0;
				Func<Exception> error = InUnwrapper(u =>
				{
					Open(u, donuts);
					thumbnails = ((Panel)Ui.Get(u, "panelThumbnail")).Controls.Count;
					Click(u, "imgUnwrapButton_Click");
					Ui.Answer = DialogResult.Yes;
					Ui.AnswerFileDialog(Work);
					Click(u, "imgExitButton_Click");
				});
				Ui.Invoke(dialog, "LensType_Click", Find(dialog, c => c.AccessibleName == "Kaidan"), EventArgs.Empty);
				Ui.Pump(300);
				Assert.Null(error());
				Assert.Equal(3, thumbnails);
				// Ring 15..75 display pixels at scale 1 (75% of a 320x240 photo shown 180 high):
				// 60 rows, 60 * 3.44 columns; hues round the strip, the grey band at the bottom.
				using (Bitmap strip = Load("temp/pic3/0.jpg"))
				{
					Assert.Equal(new Size(206, 60), strip.Size);
					Assert.True(Grey(strip.GetPixel(100, 50)) && !Grey(strip.GetPixel(100, 5)));
					Assert.NotEqual(strip.GetPixel(20, 10).ToArgb() / 0x100000, strip.GetPixel(120, 10).ToArgb() / 0x100000);
				}
				Assert.True(File.Exists(Path.Combine(Ui.Dir, "temp/pic/0.jpg")));
				Assert.True(File.Exists(Path.Combine(Work, "PanoUnwrapImages/1.jpg")));
				Assert.Contains(Ui.Messages, m => m.StartsWith("You didn't unwrap all"));
				Assert.True(dialog.Visible && dialog.Enabled);
			});
		}
	}
}
