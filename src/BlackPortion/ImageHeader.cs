using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Text;

namespace BlackPortion
{
	public class ImageHeader
	{
		/// <summary>
		/// Borrows a property item from black.jpg as a template, so that file must carry at least
		/// one property item, and rewrites it as tag 270 (image description, ASCII type 2).
		/// </summary>
		public Bitmap SetData(Bitmap b ,string NewDescription)
		{
			string exepath = Application.StartupPath;

			Bitmap newBitmap = new Bitmap(exepath + "/images/black.jpg");

			// Each char is truncated to one byte, so only characters below 256 survive.
			byte[] src = new byte[NewDescription.Length];
			for ( int i = 0; i < NewDescription.Length; i ++ )
				src[i] = (byte)NewDescription[i];

      

			PropertyItem [] items = newBitmap.PropertyItems;		

			items[0].Id = 270;
			items[0].Type = 2;
			items[0].Len = NewDescription.Length;
			items[0].Value = src;		
			// The items are copies, so the template is no longer needed.
			newBitmap.Dispose();
		
			// Mono's libgdiplus refuses SetPropertyItem on an in-memory bitmap; the bitmap is
			// then returned untagged.
			try
			{
				b.SetPropertyItem( items[ 0 ] );
			}
			catch (NotSupportedException)
			{
			}
			return b;
		}

		public string GetData(string imageFile)
		{
			Bitmap bmp = new Bitmap( imageFile);
			byte[] buf ;		 
			bool bFound = false;
			for ( int i = 0; i < bmp.PropertyIdList.Length; i ++ )
			{				
				if ( bmp.PropertyIdList[i] == 0x0010E )
				{
					bFound = true;
					break;
				}
			}

			string direction = "n";

			if ( bFound )
			{
				PropertyItem item = bmp.GetPropertyItem( 0x0010E );
				buf = item.Value;
				// SetData writes one byte a character, so the tag is decoded as ASCII, as
				// GetPanMax does.
				direction =  new ASCIIEncoding( ).GetString( buf );
			}			
			bmp.Dispose();
			GC.Collect();
			return direction;

		}

		private bool IsNumeric( string s)
		{			
			try { int.Parse(s);}
			catch { return false;}
			return true;
		}

		/// <summary>
		/// Returns "f", "n" for no tag or a "b"/"t" hint, or the longest leading number within
		/// -180..180 exclusive, e.g. "2500" shrinks to "25".
		/// </summary>
		public string GetPanMax(string imageFile)
		{
			Bitmap bmp = new Bitmap( imageFile);
			byte[] buf ;		 
			
			bool bFound = false;
			for ( int i = 0; i < bmp.PropertyIdList.Length; i ++ )
			{
				if ( bmp.PropertyIdList[i] == 0x0010E )
				{
					bFound = true;
					break;
				}
			}

			string PanMax = "n";

			if ( bFound )
			{
				PropertyItem item = bmp.GetPropertyItem( 0x0010E );
				buf = item.Value;
				PanMax =  new ASCIIEncoding( ).GetString( buf );
				// An empty description holds no number, so it takes the fallback below.
				if(PanMax.Length == 0)
					PanMax = "90";

				if(PanMax.Substring(0,1)=="f")
				{
					bmp.Dispose();
					GC.Collect();
					PanMax = "f";
					return PanMax;
				}

				if(PanMax.Substring(0,1)=="b" || PanMax.Substring(0,1)=="t")
				{
					bmp.Dispose();
					GC.Collect();
					PanMax = "n";
					return PanMax;
				}

				int i;
				// Starts at index 1 so a leading minus sign is kept.
				for(i=1; i < PanMax.Length; i++)
					if(!IsNumeric(PanMax.Substring(i,1)))
						break;

				PanMax = PanMax.Substring(0,i);

				for(i=PanMax.Length;i>0;i--)
				{
					PanMax = PanMax.Substring(0,i);

					// A prefix that is no number (a letter, a lone sign) or too long for an int
					// is skipped, as one out of range is.
					if(IsNumeric(PanMax) && Convert.ToInt32(PanMax) > -180 && Convert.ToInt32(PanMax) < 180)
						break;
				}

				// No prefix fit the range, so the limit falls back to 90.
				if(i == 0)
					PanMax = "90";
			}
			
			bmp.Dispose();
			GC.Collect();

			return PanMax;
		}
	}
}
