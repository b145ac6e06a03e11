using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MelnoRex;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Stitcher, opened from the Dialog's Stitching tab, on three JPEG photos cut from one wide
	/// picture: 640x300 each, 480 apart (overlaps of 160), the middle one lighter by Lift.
	/// </summary>
	public class StitcherTests
	{
		const int Lift = 20;
		static readonly int[] Offsets = { 0, 480, 960 };
		static Bitmap wide;
		static string reply;

		/// <summary> 1600x300 of fine random detail (a 4-pixel grid, interpolated), the same each run. </summary>
		static Bitmap Wide()
		{
			if (wide != null)
			{
				return wide;
			}
			Random rnd = new Random(11);
			int[,,] grid = new int[401, 76, 3];
			for (int gx = 0; gx <= 400; gx++)
				for (int gy = 0; gy <= 75; gy++)
					for (int c = 0; c < 3; c++)
						grid[gx, gy, c] = rnd.Next(20, 220);
			wide = new Bitmap(1600, 300, PixelFormat.Format24bppRgb);
			for (int x = 0; x < 1600; x++)
				for (int y = 0; y < 300; y++)
				{
					int[] v = new int[3];
					for (int c = 0; c < 3; c++)
					{
						double fx = (x % 4) / 4.0, fy = (y % 4) / 4.0;
						int gx = x / 4, gy = y / 4;
						v[c] = (int)((grid[gx, gy, c] * (1 - fx) + grid[gx + 1, gy, c] * fx) * (1 - fy) + (grid[gx, gy + 1, c] * (1 - fx) + grid[gx + 1, gy + 1, c] * fx) * fy);
					}
					wide.SetPixel(x, y, Color.FromArgb(v[0], v[1], v[2]));
				}
			return wide;
		}

		/// <summary> Writes the three photos as JPEGs into temp/pic and returns that folder. </summary>
		static string Photos()
		{
			string dir = Path.Combine(Ui.Dir, "temp/pic");
			ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(e => e.MimeType == "image/jpeg");
			EncoderParameters q = new EncoderParameters(1);
			q.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 92L);
			for (int i = 0; i < 3; i++)
			{
				using (Bitmap b = Wide().Clone(new Rectangle(Offsets[i], 0, 640, 300), PixelFormat.Format24bppRgb))
				{
					if (i == 1)
					{
						for (int x = 0; x < b.Width; x++)
							for (int y = 0; y < b.Height; y++)
							{
								Color c = b.GetPixel(x, y);
								b.SetPixel(x, y, Color.FromArgb(c.R + Lift, c.G + Lift, c.B + Lift));
							}
					}
					b.Save(Path.Combine(dir, "p" + (i + 1) + ".jpg"), jpeg, q);
				}
			}
			return dir;
		}

		/// <summary>
		/// Opens the Stitcher from the Dialog's Stitching tab (full or half), runs act on it,
		/// then leaves by its Exit. Returns the Dialog.
		/// </summary>
		static Dialog Stitcher(bool full, Action<PanoStitcher> act)
		{
			reply = null;
			Exception failure = null;
			// Acts from the stitcher's own message loop, not inside the harness's timer tick, which
			// must go on ticking to answer the message boxes.
			Ui.WhenShown<PanoStitcher>(s => s.BeginInvoke((MethodInvoker)delegate
			{
				try { act(s); }
				catch (Exception e) { failure = e; }
				Ui.Invoke(s, "Exit_Click", null, EventArgs.Empty);
				reply = Application.SafeTopLevelCaptionFormat;
			}));
			Dialog dialog = new Dialog();
			dialog.Show();
			Ui.Invoke(dialog, "lblStitching_Click", null, EventArgs.Empty);
			((RadioButton)Ui.Get(dialog, full ? "optFullPanorama" : "optHalfPanorama")).Checked = true;
			Ui.Invoke(dialog, "btnStitching_Click", null, EventArgs.Empty);
			// The Dialog's timer stops, so a later test's reply is not taken by this Dialog.
			((Timer)Ui.Get(dialog, "timer1")).Stop();
			if (failure != null)
			{
				throw failure;
			}
			return dialog;
		}

		/// <summary> Writes the photos and picks the three of them in the next Open dialog. </summary>
		static void AnswerOpenWithPhotos(PanoStitcher s)
		{
			string dir = Photos();
			Ui.AnswerFileDialog(string.Join(" ", new[] { 1, 2, 3 }.Select(i => "\"" + dir + "/p" + i + ".jpg\"")));
		}

		static void OpenPhotos(PanoStitcher s)
		{
			AnswerOpenWithPhotos(s);
			Ui.Invoke(s, "imgOpenButton_Click", null, EventArgs.Empty);
		}

		static PictureBox[] Boxes(PanoStitcher s)
		{
			return ((System.Collections.ArrayList)Ui.Get(s, "Array")).Cast<PictureBox>().ToArray();
		}

		/// <summary> Mean of (a - b) in grey over columns [from, from+30) of all rows. </summary>
		static double Lighter(Bitmap a, Bitmap b, int from)
		{
			double sum = 0;
			for (int x = from; x < from + 30; x++)
				for (int y = 0; y < a.Height; y++)
				{
					Color p = a.GetPixel(x, y), q = b.GetPixel(x, y);
					sum += (p.R + p.G + p.B - q.R - q.G - q.B) / 3.0;
				}
			return sum / (30 * a.Height);
		}

		[Fact]
		public void FullStitchBlendsPhotosSavesAndPreviews()
		{
			Ui.Run(() =>
			{
				string saved = Path.Combine(Ui.Dir, "temp/pic/pano-saved.jpg");
				string page = null;
				Bitmap pano = null;
				Ui.WhenShown<previewBrowser.Browser>(b => { page = b.htmlFile; b.Close(); });
				Dialog dialog = Stitcher(true, s =>
				{
					OpenPhotos(s);
					Assert.Equal(new[] { "p1.jpg", "p2.jpg", "p3.jpg" }, Boxes(s).Select(p => p.AccessibleName));
					Ui.Invoke(s, "imgAlignButton_Click", null, EventArgs.Empty);
					Ui.Invoke(s, "imgStitchButton_Click", null, EventArgs.Empty);
					pano = new Bitmap((Image)((PictureBox)Ui.Get(s, "imgPano")).Image);
					Ui.AnswerFileDialog(saved);
					Ui.Invoke(s, "Save_Click", null, EventArgs.Empty);
					Ui.Invoke(s, "Preview_Click", null, EventArgs.Empty);
				});
				Assert.Contains("Auto Align Completed.", Ui.Messages);
				Assert.InRange(pano.Width, 1580, 1600);
				Assert.Equal(300, pano.Height);
				// Before the overlap (480..640) p1 alone: no lift; in its middle p1 and p2 blended:
				// half the lift; after it p2 alone: the whole lift.
				Assert.InRange(Lighter(pano, Wide(), 400), -4, 4);
				Assert.InRange(Lighter(pano, Wide(), 545), Lift / 2 - 5, Lift / 2 + 5);
				Assert.InRange(Lighter(pano, Wide(), 700), Lift - 4, Lift + 4);
				foreach (string f in new[] { "preview/stitch.jpg", "preview/pano.jpg", "temp/pic/pano-saved.jpg" })
				{
					using (Image i = Image.FromFile(Path.Combine(Ui.Dir, f)))
					{
						Assert.Equal(pano.Size, i.Size);
					}
				}
				Assert.Equal("n", page);
				// Exit replies "close:x,y" to the Dialog and leaves it enabled.
				Assert.StartsWith("close:", reply);
				Assert.True(dialog.Enabled);
			});
		}

		[Fact]
		public void AutoAlignPlacesAdjustedPhotoAtTrueOffset()
		{
			Ui.Run(() =>
			{
				int[] lefts = null;
				Stitcher(false, s =>
				{
					OpenPhotos(s);
					// Brightening p2 makes its bitmap 32bpp beside the 24bpp JPEGs.
					Ui.Invoke(s, "imgAdjustButton_Click", null, EventArgs.Empty);
					((ComboBox)Ui.Get(s, "lstAdjust")).SelectedIndex = 1;
					((TrackBar)Ui.Get(s, "TrackBrightness")).Value = 1100;
					Ui.Invoke(s, "mnuAutoAlign_Click", null, EventArgs.Empty);
					lefts = Boxes(s).Select(p => p.Left).ToArray();
				});
				for (int i = 0; i < 3; i++)
				{
					Assert.InRange(lefts[i], Offsets[i] - 3, Offsets[i] + 3);
				}
			});
		}

		[Fact]
		public void HalfStitchByArrowPreviewsOnWidenedStripWithPanmax()
		{
			Ui.Run(() =>
			{
				string page = null;
				Ui.WhenShown<previewBrowser.Browser>(b => { page = b.htmlFile; b.Close(); });
				Stitcher(false, s =>
				{
					// The right arrow opens, then aligns, then stitches.
					AnswerOpenWithPhotos(s);
					for (int i = 0; i < 3; i++)
					{
						Ui.Invoke(s, "Right_Click", null, EventArgs.Empty);
					}
					Assert.Equal(1593, ((PictureBox)Ui.Get(s, "imgPano")).Image.Width);
					Ui.Invoke(s, "Preview_Click", null, EventArgs.Empty);
				});
				Assert.Equal("s", page);
				// 1593x300 is narrower than 8:1: drawn on a 2400x300 black strip, and
				// 1593*100/2400 = 66 gives panmax (66-50)*3.6 = 57.
				using (Image i = Image.FromFile(Path.Combine(Ui.Dir, "preview/pano.jpg")))
				{
					Assert.Equal(new Size(2400, 300), i.Size);
				}
				Assert.Contains("<param name=panmax value=57>", File.ReadAllText(Path.Combine(Ui.Dir, "preview/s.htm")));
			});
		}

		[Fact]
		public void SaturationOfOnePhotoLeavesTheNextSelectedOneUnchanged()
		{
			Ui.Run(() =>
			{
				Color before = Color.Empty, after = Color.Empty, adjusted = Color.Empty;
				Stitcher(true, s =>
				{
					OpenPhotos(s);
					before = ((Bitmap)Boxes(s)[0].Image).GetPixel(100, 100);
					Ui.Invoke(s, "imgAdjustButton_Click", null, EventArgs.Empty);
					((ComboBox)Ui.Get(s, "lstAdjust")).SelectedIndex = 1;
					((TrackBar)Ui.Get(s, "TrackSaturation")).Value = 300;
					adjusted = ((Bitmap)Boxes(s)[1].Image).GetPixel(100, 100);
					// Choosing p1 puts the sliders back to their centres.
					((ComboBox)Ui.Get(s, "lstAdjust")).SelectedIndex = 0;
					after = ((Bitmap)Boxes(s)[0].Image).GetPixel(100, 100);
				});
				Color p2 = Wide().GetPixel(580, 100);
				Assert.True(adjusted.GetSaturation() > p2.GetSaturation());
				Assert.Equal(before.ToArgb(), after.ToArgb());
			});
		}
	}
}