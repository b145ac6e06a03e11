/*
 * Builds a clickable PictureBox named after one image key, placed at a fixed height and a shifted
 * horizontal position.
 */
#region

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace MelnoRex
{
    internal class CreateButton
    {
        public PictureBox ctlName;

        public CreateButton(string imageName, int xPosition)
        {
            // For example, xPosition 10 gives location (165, 230), and key "play" loads
            // images\play_up.gif from the application's startup folder.
            ctlName = new PictureBox
                          {
                              Name = imageName,
                              Location = new Point(xPosition + 155, 230),
                              Size = new Size(86, 63),
                              Cursor = Cursors.Hand,
                              Image = Image.FromFile(Application.StartupPath + @"\images\" + imageName + "_up.gif")
                          };
        }
    }
}
