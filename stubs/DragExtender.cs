// Stand-in for the outside DragExtenderProvider component (not in any package served here):
// pressing the left button on a control made draggable and moving the mouse moves Form.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DragExtenderProvider
{
	public class DragExtender
	{
		private Form form;
		private Point pressAt;
		private bool dragging;

		public Form Form
		{
			get { return form; }
			set { form = value; }
		}

		public void SetDraggable(Control control, bool draggable)
		{
			control.MouseDown += new MouseEventHandler(OnMouseDown);
			control.MouseMove += new MouseEventHandler(OnMouseMove);
			control.MouseUp += new MouseEventHandler(OnMouseUp);
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && form != null)
			{
				dragging = true;
				pressAt = Control.MousePosition;
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (!dragging || form == null)
			{
				return;
			}
			Point now = Control.MousePosition;
			form.Location = new Point(form.Left + now.X - pressAt.X, form.Top + now.Y - pressAt.Y);
			pressAt = now;
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			dragging = false;
		}
	}
}
