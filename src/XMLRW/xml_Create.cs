using System;
using System.Windows.Forms;
using System.Xml;
using System.Text;

namespace XMLRW
{
    public class xml_Create
    {


        public bool xml_Create_XML(string strSkinName, string strLens, string strAlbumTitle)
        {
            // The new album is always written to temp\album.pvp under the start directory in
            // UTF-16, replacing any file already there.
            XmlTextWriter xtw = new XmlTextWriter(Application.StartupPath + @"\temp\album.pvp", System.Text.Encoding.Unicode);

            // write the Xml indented
            xtw.Formatting = Formatting.Indented;

            //Specify a default Nspace and schema for the file
            xtw.WriteStartElement("MelnoRex");
            // An empty namespace argument makes the writer emit these as literal xmlns
            // declarations on the root.
            xtw.WriteStartAttribute("xmlns:xs", "");
            xtw.WriteString("http://www.w3.org/2001/XMLSchema");
            xtw.WriteEndAttribute();
            xtw.WriteStartAttribute("xmlns:xsi", "");
            xtw.WriteString("http://www.w3.org/2001/XMLSchema-instance");
            xtw.WriteEndAttribute();

            // The ° sign is one reason the file is written in a Unicode encoding.
            xtw.WriteElementString("Software", "360° MelnoRex Software");
            xtw.WriteElementString("Version", "1.0");
            xtw.WriteElementString("ImageLensType", strLens);
            xtw.WriteElementString("SkinFileName", strSkinName);
            xtw.WriteElementString("AlbumTitle", strAlbumTitle);
            xtw.WriteElementString("AlbumDescription", strAlbumTitle);
            // The date uses the current culture format, so its text differs between machines.
            xtw.WriteElementString("AlbumDate", DateTime.Now.ToString());
            // A single space, not an empty string, is written so each element keeps a text node
            // that can be overwritten later.
            xtw.WriteElementString("LogoImg", " ");
            xtw.WriteElementString("WaitScreenImg", " ");
            xtw.WriteElementString("FloorMapImg", " ");
            xtw.WriteElementString("NoOfImages", " ");
            // PVImageData must stay the last child of the root, because xml_Add_Data appends
            // scenes to DocumentElement.LastChild.
            xtw.WriteElementString("PVImageData", " ");


            // Close the MelnoRex element

            xtw.WriteEndElement();
            xtw.Flush();
            xtw.Close();
            return true;
        }

    }
}
