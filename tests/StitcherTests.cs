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
	/// picture: 600x400 each, 400 apart (overlaps of 200), the middle one lighter by Lift.
	/// </summary>
	public class StitcherTests
	{
		const int Lift = 20;
		static readonly int[] Offsets = { 0, 400, 800 };
		static Bitmap wide;
		static string reply;

		/// <summary>
		/// 1400x400 of fine random detail (a 2-pixel grid, interpolated) in one tint, which JPEG's
		/// coarser colour keeps; the same each run.
		/// </summary>
		static Bitmap Wide()
		{
			if (wide != null)
			{
				return wide;
			}
			Random rnd = new Random(11);
			int[,] grid = new int[701, 201];
			for (int gx = 0; gx <= 700; gx++)
				for (int gy = 0; gy <= 200; gy++)
					grid[gx, gy] = rnd.Next(20, 200);
			wide = new Bitmap(1400, 400, PixelFormat.Format24bppRgb);
			for (int x = 0; x < 1400; x++)
				for (int y = 0; y < 400; y++)
				{
					double fx = (x % 2) / 2.0, fy = (y % 2) / 2.0;
					int gx = x / 2, gy = y / 2;
					int v = (int)((grid[gx, gy] * (1 - fx) + grid[gx + 1, gy] * fx) * (1 - fy) + (grid[gx, gy + 1] * (1 - fx) + grid[gx + 1, gy + 1] * fx) * fy);
					wide.SetPixel(x, y, Color.FromArgb(v + 30, v + 15, v));
				}
			return wide;
		}

		/// <summary>
		/// Writes the three photos into temp/pic, as JPEGs or else GIFs, at scale times their size,
		/// and returns that folder.
		/// </summary>
		static string Photos(int scale = 1, bool gif = false)
		{
			string dir = Path.Combine(Ui.Dir, "temp/pic");
			ImageCodecInfo jpeg = ImageCodecInfo.GetImageEncoders().First(e => e.MimeType == "image/jpeg");
			EncoderParameters q = new EncoderParameters(1);
			q.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 92L);
			for (int i = 0; i < 3; i++)
			{
				using (Bitmap b = Wide().Clone(new Rectangle(Offsets[i], 0, 600, 400), PixelFormat.Format24bppRgb))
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
					using (Bitmap photo = new Bitmap(b, 600 * scale, 400 * scale))
					{
						if (gif)
							photo.Save(Path.Combine(dir, "p" + (i + 1) + ".gif"), ImageFormat.Gif);
						else
							photo.Save(Path.Combine(dir, "p" + (i + 1) + ".jpg"), jpeg, q);
					}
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
		static void AnswerOpenWithPhotos(PanoStitcher s, int scale = 1, bool gif = false)
		{
			string dir = Photos(scale, gif);
			Ui.AnswerFileDialog(string.Join(" ", new[] { 1, 2, 3 }.Select(i => "\"" + dir + "/p" + i + (gif ? ".gif\"" : ".jpg\""))));
		}

		static void OpenPhotos(PanoStitcher s, int scale = 1, bool gif = false)
		{
			AnswerOpenWithPhotos(s, scale, gif);
			Ui.Invoke(s, "imgOpenButton_Click", null, EventArgs.Empty);
		}

		static PictureBox[] Boxes(PanoStitcher s)
		{
			return ((System.Collections.ArrayList)Ui.Get(s, "Array")).Cast<PictureBox>().ToArray();
		}

		/// <summary>
		/// The worst column of the panorama: the largest mean difference per pixel between one of
		/// its columns and that column of the wide picture with p2's share of the lift added (p2
		/// blends in across 400..600, out across 800..1000).
		/// </summary>
		static double WorstColumn(Bitmap pano)
		{
			double worst = 0;
			for (int x = 0; x < pano.Width; x++)
			{
				double lift = Lift * Math.Max(0, Math.Min(1, Math.Min(x - 400, 1000 - x) / 200.0)), sum = 0;
				for (int y = 0; y < pano.Height; y++)
				{
					Color p = pano.GetPixel(x, y), q = Wide().GetPixel(x, y);
					sum += Math.Abs((p.R + p.G + p.B - q.R - q.G - q.B) / 3.0 - lift);
				}
				worst = Math.Max(worst, sum / pano.Height);
			}
			return worst;
		}

		[Fact]
		public void FullStitchRebuildsTheWidePictureSavesAndPreviews()
		{
			Ui.Run(() =>
			{
				string saved = Path.Combine(Ui.Dir, "temp/pic/pano-saved.jpg");
				string page = null;
				int[] lefts = null;
				Ui.WhenShown<previewBrowser.Browser>(b => { page = b.htmlFile; Ui.Close(b); });
				Dialog dialog = Stitcher(true, s =>
				{
					OpenPhotos(s);
					Assert.Equal(new[] { "p1.jpg", "p2.jpg", "p3.jpg" }, Boxes(s).Select(p => p.AccessibleName));
					Ui.Invoke(s, "imgAlignButton_Click", null, EventArgs.Empty);
					lefts = Boxes(s).Select(p => p.Left).ToArray();
					// Zoomed in, the stitch scales the boxes back by a Ratio of 0.5.
					foreach (string zoom in new[] { "imgZoomOut_Click", "imgZoomIn_Click", "imgZoomIn_Click" })
					{
						Ui.Invoke(s, zoom, null, EventArgs.Empty);
					}
					Ui.Invoke(s, "imgStitchButton_Click", null, EventArgs.Empty);
					Ui.AnswerFileDialog(saved);
					Ui.Invoke(s, "Save_Click", null, EventArgs.Empty);
					Ui.Invoke(s, "Preview_Click", null, EventArgs.Empty);
				});
				Assert.Contains("Auto Align Completed.", Ui.Messages);
				Assert.Equal(Offsets, lefts);
				// The stitch leaves off the last five columns (the gap Align Horizontal leaves).
				foreach (string f in new[] { "preview/stitch.jpg", "preview/pano.jpg", "temp/pic/pano-saved.jpg" })
				{
					using (Image i = Image.FromFile(Path.Combine(Ui.Dir, f)))
					{
						Assert.Equal(new Size(1395, 400), i.Size);
					}
				}
				using (Bitmap pano = new Bitmap(saved))
				{
					// JPEG noise gives 7 at most; a photo drawn one column off gives about 30.
					Assert.InRange(WorstColumn(pano), 0, 12);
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
				Assert.Equal(Offsets, lefts);
			});
		}

		[Fact]
		public void AutoAlignPlacesGifPhotosAtTrueOffsets()
		{
			Ui.Run(() =>
			{
				int[] lefts = null;
				Stitcher(true, s =>
				{
					OpenPhotos(s, 1, true);
					Ui.Invoke(s, "mnuAutoAlign_Click", null, EventArgs.Empty);
					lefts = Boxes(s).Select(p => p.Left).ToArray();
				});
				Assert.Equal(Offsets, lefts);
			});
		}

		[Fact]
		public void PhotosWiderThan1000AreHalvedAndResetKeepsTheHalf()
		{
			Ui.Run(() =>
			{
				Size[] sizes = null;
				int[] lefts = null;
				Stitcher(true, s =>
				{
					// 1200x800 photos come in at 600x400; Reset on p2 reloads it at that size, so
					// auto align still finds the offsets.
					OpenPhotos(s, 2);
					sizes = Boxes(s).Select(p => p.Image.Size).ToArray();
					Ui.Invoke(s, "imgAdjustButton_Click", null, EventArgs.Empty);
					((ComboBox)Ui.Get(s, "lstAdjust")).SelectedIndex = 1;
					Ui.Invoke(s, "btnReset_Click", null, EventArgs.Empty);
					Ui.Invoke(s, "mnuAutoAlign_Click", null, EventArgs.Empty);
					lefts = Boxes(s).Select(p => p.Left).ToArray();
				});
				Assert.All(sizes, z => Assert.Equal(new Size(600, 400), z));
				Assert.Equal(Offsets, lefts);
			});
		}

		[Fact]
		public void StitchDrawsThePhotosAfterOneDraggedClearOfItsNeighbour()
		{
			Ui.Run(() =>
			{
				Bitmap pano = null;
				Stitcher(true, s =>
				{
					OpenPhotos(s);
					Ui.Invoke(s, "imgAlignButton_Click", null, EventArgs.Empty);
					// p2 dragged 250 to the right (650..1250) clears p1 (0..600); p3 stays at 800.
					PictureBox p2 = Boxes(s)[1];
					Ui.Invoke(s, "imgStitch_onMouseDown", p2, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
					Ui.Invoke(s, "imgStitch_onMouseMove", p2, new MouseEventArgs(MouseButtons.Left, 0, 260, 10, 0));
					Ui.Invoke(s, "imgStitchButton_Click", null, EventArgs.Empty);
					pano = new Bitmap(((PictureBox)Ui.Get(s, "imgPano")).Image);
				});
				// Past p2's right edge the panorama is p3 alone: the wide picture, up to JPEG noise.
				using (pano)
				{
					Assert.Equal(new Size(1395, 400), pano.Size);
					for (int x = 1250; x < pano.Width; x += 20)
					{
						double sum = 0;
						for (int y = 0; y < pano.Height; y++)
						{
							Color p = pano.GetPixel(x, y), q = Wide().GetPixel(x, y);
							sum += Math.Abs((p.R + p.G + p.B - q.R - q.G - q.B) / 3.0);
						}
						Assert.InRange(sum / pano.Height, 0, 12);
					}
				}
			});
		}

		[Fact]
		public void HalfStitchByArrowPreviewsOnWidenedStripWithPanmax()
		{
			Ui.Run(() =>
			{
				string page = null;
				Ui.WhenShown<previewBrowser.Browser>(b => { page = b.htmlFile; Ui.Close(b); });
				Stitcher(false, s =>
				{
					// The right arrow opens, then aligns, then stitches.
					AnswerOpenWithPhotos(s);
					for (int i = 0; i < 3; i++)
					{
						Ui.Invoke(s, "Right_Click", null, EventArgs.Empty);
					}
					Assert.Equal(1395, ((PictureBox)Ui.Get(s, "imgPano")).Image.Width);
					Ui.Invoke(s, "Preview_Click", null, EventArgs.Empty);
				});
				Assert.Equal("s", page);
				// 1395x400 is narrower than 8:1: drawn on a 3200x400 black strip, and
				// 1395*100/3200 = 43.59 gives panmax -(180-(int)(43.59*3.6)) = -24.
				using (Image i = Image.FromFile(Path.Combine(Ui.Dir, "preview/pano.jpg")))
				{
					Assert.Equal(new Size(3200, 400), i.Size);
				}
				Assert.Contains("<param name=panmax value=-24>", File.ReadAllText(Path.Combine(Ui.Dir, "preview/s.htm")));
			});
		}

		[Fact]
		public void DragMovesAPhotoWithTheMouseAndItsMenuRemovesIt()
		{
			Ui.Run(() =>
			{
				Size moved = Size.Empty;
				string[] left = null, again = null;
				Stitcher(true, s =>
				{
					OpenPhotos(s);
					PictureBox p3 = Boxes(s)[2];
					Point at = p3.Location;
					// Pressed at (10, 10) in p3, the mouse moves four steps of (10, 5); its
					// position is relative to p3, which moves under it.
					Ui.Invoke(s, "imgStitch_onMouseDown", p3, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
					for (int i = 1; i <= 4; i++)
					{
						Ui.Invoke(s, "imgStitch_onMouseMove", p3, new MouseEventArgs(MouseButtons.Left, 0, at.X + 10 + 10 * i - p3.Left, at.Y + 10 + 5 * i - p3.Top, 0));
					}
					moved = new Size(p3.Location) - new Size(at);
					// Remove, chosen in the menu of a right-clicked p2: under Mono the item runs
					// inside the menu's Show.
					ContextMenu menu = (ContextMenu)Ui.Get(s, "mnuContextMenu");
					menu.Popup += delegate { s.BeginInvoke((MethodInvoker)delegate { menu.MenuItems[4].PerformClick(); Ui.Invoke(menu, "Hide"); }); };
					Ui.Invoke(s, "imgStitch_onMouseDown", Boxes(s)[1], new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
					left = Boxes(s).Select(p => p.AccessibleName).ToArray();
					// p2 opened again after that, then removed by its menu, takes none of the others.
					Ui.AnswerFileDialog("\"" + Path.Combine(Ui.Dir, "temp/pic/p2.jpg") + "\"");
					Ui.Invoke(s, "imgOpenButton_Click", null, EventArgs.Empty);
					Ui.Invoke(s, "imgStitch_onMouseDown", Boxes(s)[2], new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
					again = Boxes(s).Select(p => p.AccessibleName).ToArray();
				});
				Assert.Equal(new Size(40, 20), moved);
				Assert.Equal(new[] { "p1.jpg", "p3.jpg" }, left);
				Assert.Equal(left, again);
				Ui.NoErrorLogged();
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
				Color p2 = Wide().GetPixel(Offsets[1] + 100, 100);
				Assert.True(adjusted.GetSaturation() > p2.GetSaturation());
				Assert.Equal(before.ToArgb(), after.ToArgb());
			});
		}
	}
}