using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace BrightnessContrastSaturation
{
	/// <summary>
	/// Brightness, contrast, saturation, greyscale and gamma on a bitmap's pixels. Each works on
	/// the bitmap in place; Saturation also returns it.
	/// </summary>
	public class BCS
	{
		private delegate void PixelFilter(ref double r, ref double g, ref double b);

		private static bool Apply(Bitmap b, PixelFilter filter)
		{
			Rectangle rect = new Rectangle(0, 0, b.Width, b.Height);
			BitmapData bmData = b.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			int length = bmData.Stride * b.Height;
			byte[] p = new byte[length];
			Marshal.Copy(bmData.Scan0, p, 0, length);
			for (int y = 0; y < b.Height; ++y)
			{
				for (int x = 0; x < b.Width; ++x)
				{
					int i = y * bmData.Stride + x * 4;
					double blue = p[i], green = p[i + 1], red = p[i + 2];
					filter(ref red, ref green, ref blue);
					p[i] = Clamp(blue);
					p[i + 1] = Clamp(green);
					p[i + 2] = Clamp(red);
				}
			}
			Marshal.Copy(p, 0, bmData.Scan0, length);
			b.UnlockBits(bmData);
			return true;
		}

		private static byte Clamp(double v)
		{
			if (v < 0) return 0;
			if (v > 255) return 255;
			return (byte)Math.Round(v);
		}

		/// <summary> Adds nBrightness to each colour channel. </summary>
		public static bool Brightness(Bitmap b, int nBrightness)
		{
			return Apply(b, delegate(ref double r, ref double g, ref double bl)
			{
				r += nBrightness; g += nBrightness; bl += nBrightness;
			});
		}

		/// <summary> Spreads the channels from mid-grey; nContrast from -100 to 100. </summary>
		public static bool Contrast(Bitmap b, sbyte nContrast)
		{
			double contrast = (100.0 + nContrast) / 100.0;
			contrast *= contrast;
			return Apply(b, delegate(ref double r, ref double g, ref double bl)
			{
				r = ((r / 255.0 - 0.5) * contrast + 0.5) * 255.0;
				g = ((g / 255.0 - 0.5) * contrast + 0.5) * 255.0;
				bl = ((bl / 255.0 - 0.5) * contrast + 0.5) * 255.0;
			});
		}

		public static bool GrayScale(Bitmap b)
		{
			return Apply(b, delegate(ref double r, ref double g, ref double bl)
			{
				double grey = .299 * r + .587 * g + .114 * bl;
				r = grey; g = grey; bl = grey;
			});
		}

		/// <summary> Raises each channel to 1/gamma: a gamma above 1 lightens. </summary>
		public static bool Gamma(Bitmap b, double red, double green, double blue)
		{
			return Apply(b, delegate(ref double r, ref double g, ref double bl)
			{
				r = 255.0 * Math.Pow(r / 255.0, 1.0 / red);
				g = 255.0 * Math.Pow(g / 255.0, 1.0 / green);
				bl = 255.0 * Math.Pow(bl / 255.0, 1.0 / blue);
			});
		}

		/// <summary> Moves each pixel from its grey by the factor: 1 leaves it, 0 makes it grey. </summary>
		public static Bitmap Saturation(Bitmap b, float factor)
		{
			Apply(b, delegate(ref double r, ref double g, ref double bl)
			{
				double grey = .299 * r + .587 * g + .114 * bl;
				r = grey + (r - grey) * factor;
				g = grey + (g - grey) * factor;
				bl = grey + (bl - grey) * factor;
			});
			return b;
		}
	}
}
