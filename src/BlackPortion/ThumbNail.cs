using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace BlackPortion
{
	public class ThumbNail
	{
		public Image GetThumbNail(string sImage)
		{
			FileStream fs=new FileStream(sImage,FileMode.Open);
			System.Drawing.Image image	= Image.FromStream(fs);
			
			// 0x501B is the embedded thumbnail tag; when it is absent, null is returned.
			if (Array.IndexOf(image.PropertyIdList,0x501B) > -1) 
			{
				System.Drawing.Imaging.PropertyItem p =image.GetPropertyItem(0x501B);
				Byte[] buffer = p.Value;	
				System.IO.MemoryStream s = new System.IO.MemoryStream(buffer.Length);
				s.Write(buffer, 0, buffer.Length);
				// Decoding starts at the stream's position, so back to the first byte.
				s.Position = 0;
				image.Dispose();
				// The thumbnail is copied, so the image returned does not depend on the
				// MemoryStream closed below.
				Image thumb = Image.FromStream(s);
				image = new Bitmap(thumb);
				thumb.Dispose();
				buffer=null;
				s.Close();
				fs.Close();
				return image;
			}
			else 
			{
				image.Dispose();
				fs.Close();
				return null;
			}			
		}

		
	}
}
