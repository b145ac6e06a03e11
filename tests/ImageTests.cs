/*
 * Checks three image helpers. ImageHeader reads a JPEG built here by hand with an EXIF
 * ImageDescription. WaterMark runs on a black bitmap before and after the profile names a logo.
 * BCS brightness, contrast, saturation and gamma are checked on single pixels. TaggedJpeg writes
 * into temp/pic2, which Ui.Reset empties before each Ui.Run test.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using BlackPortion;
using BrightnessContrastSaturation;
using Xunit;

namespace Tests
{
	public class ImageTests
	{
		/// <summary> A JPEG whose EXIF ImageDescription (tag 270) holds text as SetData writes it: one byte a character, no terminator. </summary>
		internal static string TaggedJpeg(string name, string text)
		{
			string path = Path.Combine(Ui.Dir, "temp/pic2/" + name);
			new Bitmap(64, 16).Save(path, ImageFormat.Jpeg);
			byte[] jpeg = File.ReadAllBytes(path);
			byte[] desc = Encoding.ASCII.GetBytes(text);
			// A TIFF header and one IFD entry; a value of up to 4 bytes stands in the entry itself.
			MemoryStream seg = new MemoryStream();
			BinaryWriter w = new BinaryWriter(seg);
			// The 6-byte Exif header comes before a little-endian TIFF header; IFD offsets count
			// from its start, so the first IFD is at 8.
			w.Write(Encoding.ASCII.GetBytes("Exif\0\0II*\0"));
			w.Write(8);
			w.Write((short)1);
			w.Write((short)270);
			w.Write((short)2);
			w.Write(desc.Length);
			// From the TIFF start: header 8, entry count 2, one 12-byte entry, next-IFD link 4, so
			// a longer text begins at 26.
			w.Write(desc.Length > 4 ? 26 : 0);
			w.Write(0);
			if (desc.Length > 4)
			{
				w.Write(desc);
			}
			else
			{
				// The entry's value field is at TIFF offset 18, which is byte 24 of seg after the
				// Exif header; this overwrites the 0 written there.
				Array.Copy(desc, 0, seg.GetBuffer(), 24, desc.Length);
			}
			MemoryStream file = new MemoryStream();
			file.Write(jpeg, 0, 2);
			// The APP1 segment goes right after the 2-byte SOI marker; its big-endian length
			// counts itself, so a text of up to 4 bytes (seg 32 long) gives 34.
			file.Write(new byte[] { 0xFF, 0xE1, (byte)((seg.Length + 2) >> 8), (byte)(seg.Length + 2) }, 0, 4);
			file.Write(seg.ToArray(), 0, (int)seg.Length);
			file.Write(jpeg, 2, jpeg.Length - 2);
			File.WriteAllBytes(path, file.ToArray());
			return path;
		}

		[Fact]
		public void ImageHeaderReadsTheTagAsWritten()
		{
			Ui.Run(() =>
			{
				ImageHeader header = new ImageHeader();
				Assert.Equal("b", header.GetData(TaggedJpeg("b.jpg", "b")));
				Assert.Equal("n", header.GetData(Path.Combine(Ui.Dir, "images/temp.jpg")));
				Assert.Equal("45", header.GetPanMax(TaggedJpeg("p.jpg", "45")));
				Assert.Equal("f", header.GetPanMax(TaggedJpeg("f.jpg", "f")));
				// A tag with no number in range that the reader can take falls back to 90; a long
				// digit run shrinks to its first number in range.
				Assert.Equal("90", header.GetPanMax(TaggedJpeg("x.jpg", "x")));
				Assert.Equal("25", header.GetPanMax(TaggedJpeg("l.jpg", "25000000000")));
			});
		}

		[Fact]
		public void WaterMarkMarksOnlyWhenTheProfileNamesALogo()
		{
			Ui.Run(() =>
			{
				string wmLogo = Path.Combine(Ui.Dir, "images/wmLogo.jpg");
				using (Bitmap logo = new Bitmap(60, 20))
				{
					using (Graphics g = Graphics.FromImage(logo)) g.Clear(Color.White);
					logo.Save(wmLogo, ImageFormat.Jpeg);
				}
				try
				{
					Bitmap plain = new Bitmap(120, 40);
					using (Graphics g = Graphics.FromImage(plain)) g.Clear(Color.Black);
					Assert.Same(plain, new WaterMark().AddWaterMark(plain));
					Assert.Equal(0, plain.GetPixel(60, 20).R);

					// Once child 2 of /Images is set, the centre moves toward the white logo while
					// the corner stays black, so the mark covers only part of the picture.
					new XMLRW.xml_Update().xml_Scene_Update(Path.Combine(Ui.Dir, "resources/pvp/profile.pvp"), "", "/Images", 2, "myLogo0.jpg");
					Assert.Same(plain, new WaterMark().AddWaterMark(plain));
					int centre = plain.GetPixel(60, 20).R;
					Assert.InRange(centre, 40, 120);
					Assert.Equal(0, plain.GetPixel(2, 2).R);
				}
				finally
				{
					// Ui.Reset leaves the images folder alone, so the logo is removed here even if
					// an assert fails.
					File.Delete(wmLogo);
				}
			});
		}

		[Fact]
		public void BrightnessContrastSaturationChangeThePixels()
		{
			Bitmap b = new Bitmap(2, 1);
			b.SetPixel(0, 0, Color.FromArgb(100, 150, 200));
			b.SetPixel(1, 0, Color.FromArgb(250, 10, 128));
			Assert.True(BCS.Brightness(b, 10));
			Assert.Equal(Color.FromArgb(110, 160, 210).ToArgb(), b.GetPixel(0, 0).ToArgb());
			// 250 + 10 is held at 255.
			Assert.Equal(Color.FromArgb(255, 20, 138).ToArgb(), b.GetPixel(1, 0).ToArgb());

			// Contrast 100 spreads each channel four times as far from mid-grey.
			Assert.True(BCS.Contrast(b, 100));
			// Taking mid-grey as 127.5, R 110 becomes 127.5 - 4 * 17.5 = 57.5, and G 160 becomes
			// 257.5, held at 255.
			Assert.InRange(b.GetPixel(0, 0).R, 57, 58);
			Assert.Equal(255, b.GetPixel(0, 0).G);

			Color before = b.GetPixel(1, 0);
			Assert.Same(b, BCS.Saturation(b, 1f));
			Assert.Equal(before.ToArgb(), b.GetPixel(1, 0).ToArgb());
			BCS.Saturation(b, 0f);
			Color grey = b.GetPixel(1, 0);
			Assert.True(grey.R == grey.G && grey.G == grey.B);

			Bitmap dark = new Bitmap(1, 1);
			dark.SetPixel(0, 0, Color.FromArgb(64, 64, 64));
			BCS.Gamma(dark, 2, 2, 2);
			// 128 is about 255 times the square root of 64/255.
			Assert.Equal(128, dark.GetPixel(0, 0).R);
		}
	}
}
