using System;
using System.Drawing;
using System.Windows.Forms;

namespace Publish_details
{
	/// <summary>
	/// Step 5 of Navigation: publishes the virtual tour.
	/// </summary>
	public class Publish : System.Windows.Forms.Form
	{
		public void formPublishLoad()
		{
		}
	}
}
