using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using XMLRW;

namespace BlackPortion
{
	/// <summary>
	/// Draws the profile's logo faintly onto a picture. Profile writes images\wmLogo.jpg
	/// (greyscale, gamma) from the logo named in profile.pvp.
	/// </summary>
	public class WaterMark
	{
		public WaterMark()
		{
			
			
			
		}
		
		/// <summary>
		/// Returns the same bitmap, marked when the profile names a logo and wmLogo.jpg exists, so
		/// its property items stay.
		/// </summary>
		public Bitmap AddWaterMark(Bitmap bmp)
		{
			xml_Update xmlUpdate = new xml_Update();
			string logo = xmlUpdate.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", "/Images", 2);
			string wmPath = Application.StartupPath + "/images/wmLogo.jpg";
			if (logo == null || logo.Length == 0 || !File.Exists(wmPath))
			{
				return bmp;
			}
			FileStream fs = new FileStream(wmPath, FileMode.Open, FileAccess.Read);
			Image wm = Image.FromStream(fs);
			float scale = System.Math.Min(1f, System.Math.Min((float)bmp.Width / wm.Width, (float)bmp.Height / wm.Height));
			int w = (int)(wm.Width * scale);
			int h = (int)(wm.Height * scale);
			ColorMatrix faint = new ColorMatrix();
			faint.Matrix33 = 0.3f;
			ImageAttributes attr = new ImageAttributes();
			attr.SetColorMatrix(faint);
			Graphics g = Graphics.FromImage(bmp);
			g.DrawImage(wm, new Rectangle((bmp.Width - w) / 2, (bmp.Height - h) / 2, w, h), 0, 0, wm.Width, wm.Height, GraphicsUnit.Pixel, attr);
			g.Dispose();
			wm.Dispose();
			fs.Close();
			return bmp;
		}
	}	
}
