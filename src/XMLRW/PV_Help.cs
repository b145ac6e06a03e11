/*
 * Returns one help text from the help XML file in the XML folder under the start directory.
 * hlpNode is appended straight to the fixed root path, so it should begin with a slash. Among the
 * selected nodes, the one whose ID attribute equals i in decimal supplies the text of its first
 * child when refx is 0, and of its second child otherwise.
 */
using System;
using System.Xml;
using System.Windows.Forms;

namespace XMLRW
{
    public class PV_Help
    {
        public string PV_Help_Read(int i, int refx, string hlpNode)
        {
            string str = null;
            XmlNodeList xmlNodeList;
            try
            {

                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;

                xmlDoc.Load(Application.StartupPath + @"\XML\BELTAZA_Scene_Help.xml");


                xmlNodeList = xmlDoc.SelectNodes("/MelnoRexHelp" + hlpNode); // Select HelpFile

                foreach (XmlNode xNode in xmlNodeList)
                {
                    string strID = xNode.Attributes.GetNamedItem("ID").Value;

                    // Each later match overwrites str, so the last matching node wins; with no
                    // match the method returns null.
                    if (strID == i.ToString())
                    {
                        if (refx == 0)
                        {
                            str = xNode.ChildNodes.Item(0).InnerText;

                        }
                        else
                        {
                            str = xNode.ChildNodes.Item(1).InnerText;

                        }

                    }





                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return str;

        }

    }
}
