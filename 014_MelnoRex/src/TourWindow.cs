using System;
using System.Drawing;
using System.Windows.Forms;

namespace tourWindow
{
	/// <summary>
	/// Preview Virtual Tour window.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
	}
}
