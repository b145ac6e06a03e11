/*
 * Pads a panorama image with black and writes it as a quality-90 JPEG into the PT_Images folder of
 * the album named in temp\PreviewChooser.pvp. It creates that folder if needed and keeps the
 * source file name. The height path reads the image's description tag through ImageHeader.GetData
 * to place the black below or above. The width path reads the tag through GetPanMax and either
 * copies the file unchanged or widens it. Both paths build their canvas by stretching
 * images/black.jpg to the target size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using XMLRW;

namespace BlackPortion
{
	public class AddBlackPortion
	{
		public void AddBlackPortionHeight(string sImage)
		{
			ImageHeader ih = new ImageHeader();

			string direction = ih.GetData(sImage);
			Bitmap theBitMap;

			theBitMap = (Bitmap)Image.FromFile(sImage);
			// The canvas is 57% taller, truncated: a 1000-pixel-high image gets 570 pixels of
			// black and a 1570-pixel canvas.
			double padHeight = theBitMap.Height *.57;				
			Size size = new Size(theBitMap.Width , (int)(theBitMap.Height + padHeight));
			Image newImage =Image.FromFile(Application.StartupPath +"/images/black.jpg");
			Bitmap newp = new Bitmap(newImage,size);
			newImage.Dispose();
			Graphics g = Graphics.FromImage(newp);
			// With "b" the picture sits at the top and the black below. With "t" it is shifted
			// down so the black is above. Any other tag draws nothing, and the output is all
			// black.
			if (direction=="b")
				g.DrawImage(theBitMap , new RectangleF(0,0,theBitMap.Width , theBitMap.Height  ));
			if (direction=="t")
				g.DrawImage(theBitMap , new RectangleF(0,(int)padHeight,theBitMap.Width , theBitMap.Height  ));
			theBitMap.Dispose();
			g.Save();
			g.Dispose();
		
		    xml_Update xup = new xml_Update();
			string sAlbumName = xup.xml_Scene_Read(Application.StartupPath +"\\temp\\PreviewChooser.pvp","","/AlbumName",0);

			if(!Directory.Exists(Application.StartupPath + "\\Pano_Album\\" +sAlbumName + "\\PT_Images"))
				Directory.CreateDirectory(Application.StartupPath +"\\Pano_Album\\" +sAlbumName +"\\PT_Images");
			string newpath = Application.StartupPath + "\\Pano_Album\\" + sAlbumName + "\\PT_Images\\" + Path.GetFileName(sImage);
			FileStream fs=new FileStream(newpath,FileMode.Create);
			SaveJPEG(newp,fs);
			fs.Close();
			newp.Dispose();

		}		

		public void AddBlackPortionWidth(string sImage)
		{
			xml_Update xup = new xml_Update();
			string sAlbumName = xup.xml_Scene_Read(Application.StartupPath +"\\temp\\PreviewChooser.pvp","","/AlbumName",0);

			if(!Directory.Exists(Application.StartupPath +"\\Pano_Album\\" +sAlbumName +"\\PT_Images"))
				Directory.CreateDirectory(Application.StartupPath +"\\Pano_Album\\" +sAlbumName +"\\PT_Images");
			string newpath = Application.StartupPath + "\\Pano_Album\\" + sAlbumName + "\\PT_Images\\" + Path.GetFileName(sImage);

			ImageHeader ih = new ImageHeader();

			string panMax = ih.GetPanMax(sImage);
			// A tag starting with "n" means no padding, and so does exactly "179"; GetPanMax also
			// returns "n" when the tag is missing or begins with "b" or "t". The file is then
			// copied as it is, overwriting any earlier copy.
			if(panMax.Substring(0,1)=="n" || panMax == "179")
			{
				File.Copy(sImage , newpath , true);
				return;
			}

			FileStream fs;
			fs=new FileStream(sImage,FileMode.Open);
			Bitmap theBitMap;
			// Image.FromStream needs its stream kept open for the bitmap to stay usable; later
			// calls on theBitMap depend on that, so it is closed after the bitmap is disposed.
			theBitMap = (Bitmap)Image.FromStream(fs);
		

			// The canvas is eight times as wide as the image is high, with the picture at its left
			// edge: 1200×500 becomes 4000×500.
			Size size = new Size(theBitMap.Height  * 8 , theBitMap.Height );
			Image newImage =Image.FromFile(Application.StartupPath + "/images/black.jpg");
			Bitmap newp = new Bitmap(newImage , size );
			newImage.Dispose();
			Graphics g = Graphics.FromImage(newp);
			g.DrawImage(theBitMap , new RectangleF(0,0,theBitMap.Width , theBitMap.Height  )  );			
			g.Save();
			g.Dispose();
			theBitMap.Dispose();
			fs.Close();
			fs=new FileStream(newpath , FileMode.Create);			
			SaveJPEG(newp,fs);
			fs.Close();
			newp.Dispose();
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
