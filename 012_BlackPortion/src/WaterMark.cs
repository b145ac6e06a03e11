using System.Drawing.Imaging;
using System.Windows.Forms;
using XMLRW;

namespace BlackPortion
{
	/// <summary>
	/// Holds no members yet.
	/// </summary>
	public class WaterMark
	{
		public WaterMark()
		{
			
			
			
		}
		
	}	
}
