/*
 * Loads an image, shrinking it, and saves a bitmap as a quality-90 JPEG. OpenImage divides the
 * size by 4, 3 and 2 as the width passes 2000, 1500 and 1000 in turn. A 3000-wide image ends at
 * 750, though a very wide one can stay above 1000. SaveImage takes ownership and disposes the
 * bitmap after writing.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Text;
using System.IO;
using XMLRW;

namespace BlackPortion
{
	public class Compress
	{
		public Bitmap OpenImage(string sPath)
		{
            Bitmap image;

            FileStream fs = new FileStream(sPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            image = (Bitmap)Image.FromStream(fs);
			
			// The checks run in sequence, so one image can be shrunk more than once, keeping its
			// aspect: 2400×1800 becomes 600×450.
			if (image.Width>2000)
				image = new Bitmap(image,new Size(image.Width/4,image.Height/4));			
			if (image.Width>1500)
				image = new Bitmap(image,new Size(image.Width/3,image.Height/3));
			if (image.Width>1000)
				image = new Bitmap(image,new Size(image.Width/2,image.Height/2));
			return image;
			
		}
		public void SaveImage(Bitmap bitmap, string sPath)
		{
			FileStream fs=new FileStream(sPath,FileMode.Create);
			SaveJPEG(bitmap,fs);
			fs.Close();
			bitmap.Dispose();
			GC.Collect();
		}

		private  void SaveJPEG(Bitmap theBitMap,FileStream stream)
		{
			ImageCodecInfo CodecInfo=GetEncoderInfo("image/jpeg");
			System.Drawing.Imaging.Encoder enc=System.Drawing.Imaging.Encoder.Quality;
			EncoderParameters eps=new EncoderParameters(1);
			EncoderParameter ep=new EncoderParameter(enc,90L);
			eps.Param[0]=ep; 	
			theBitMap.Save(stream,CodecInfo,eps);
		}

		/// <summary>
		/// Returns the first installed encoder whose MIME type matches, or null when none does.
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(string mimeType)
		{	
			int i;
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
			for(i=0;i < encoders.Length;++i)
				if (encoders[i].MimeType==mimeType)
					return encoders[i];
			return null; 
		}
	}
}
