/*
 * Each class builds one WinForms control in its constructor at a fixed y with a caller-given x and
 * exposes it through ctlName, which the caller must add to a form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace MelnoRex
{
	//Dialog Navigation Buttons
	
	internal class CreateRadioButton
	{
		public RadioButton ctlName;
		
		public CreateRadioButton(string textValue, int xPosition)
		{
			ctlName				=	new RadioButton();
			// The y value is fixed at 85, so every radio button sits on one row.
			ctlName.Location	=	new Point(xPosition,85);
			ctlName.Size		=	new Size(90,15);
			ctlName.Text		=	textValue;	
			ctlName.BackColor	=	Color.Transparent;
		}
	}
	
	internal class CreateButton
	{
		public PictureBox ctlName;
		
		public CreateButton(String imageName,int xPosition)
		{		
			ctlName				=	new PictureBox();
			ctlName.Name		=	imageName;
			ctlName.Location	=	new Point(xPosition,65);
			ctlName.Size		=	new Size(46,57);
			ctlName.Cursor		=	Cursors.Hand;
			// The file "<imageName>2.gif" must exist under images in the startup folder, because
			// Image.FromFile throws otherwise and the constructor fails.
			ctlName.Image		=	Image.FromFile(Application.StartupPath+"/images/"+imageName+"2.gif");
		}
	}

	internal class CreateLabel
	{
		public Label ctlName;

		public CreateLabel(string textValue, int xPosition, int width)
		{		
			ctlName				=	new Label();
			ctlName.Location	=	new Point(xPosition,120);
			ctlName.Size		=	new Size(width,25);
			ctlName.Text		=	textValue;
			ctlName.BackColor	=	Color.Transparent;
			ctlName.Font       =	new Font("Verdana",7);
		}
	}



}
