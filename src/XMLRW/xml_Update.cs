/*
 * Reads and writes single values in an album XML file, loading the file afresh on every call and
 * addressing a value by its zero-based child index under an element selected by name. Each node is
 * tied to its owner by climbing ParentNode to the PVImage (PVImageId) or HotSpotProp (HsId) above
 * it. The number of levels climbed is fixed per element name to fit the tree built by
 * xml_Add_Data. Writers save the whole file after each change, so no state is kept between calls.
 * Other methods list scene ids and read, rewrite or remove a scene's position attribute or the
 * scene itself.
 */
using System.Xml;
using System.Windows.Forms;

namespace XMLRW
{
    public class xml_Update
    {

        /// <summary>
        /// sName is passed with its own leading slash, for example "/Pan". Prefixed with "/", it
        /// becomes "//Pan", which finds that element at any depth. When sId is empty, the child at
        /// index childIndex of the last matching node is returned. Otherwise only nodes owned by
        /// scene or hotspot sId count. Returns null if nothing matches.
        /// </summary>
        public string xml_Scene_Read(string SFileName, string sId, string sName, int childIndex)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            string str = null;
            string sRet = null;
            xmlDoc = new XmlDocument();
            // A null resolver keeps Load from fetching external DTDs or entities named in the
            // file.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);


            xmlNodeList = xmlDoc.SelectNodes("/" + sName);

            // Each later match overwrites sRet, so when several nodes qualify, the last one in
            // document order is returned.
            foreach (XmlNode xNode in xmlNodeList)
            {

                // A name that appears in none of the lists below leaves str null, and null never
                // equals a non-empty sId, so such a name returns null.
                if (sId.Length != 0)
                {
                    if (sName == "/PVImage")
                    {
                        str = xNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if (sName == "/HotSpotProp")
                    {
                        str = xNode.Attributes.GetNamedItem("HsId").Value;
                    }
                    // These elements are direct children of PVImage, so their scene id is one
                    // level up.
                    if ((sName == "/AdditionalImage") || (sName == "/Sound") || (sName == "/Pan") || (sName == "/Tilt") || (sName == "/Fov") || (sName == "/HotSpot"))
                    {
                        str = xNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    // AddImagePosition sits under AdditionalImage, and HotSpotPresent and
                    // HotSpotNo sit under HotSpot, so their scene is two levels up.
                    if ((sName == "/AddImagePosition") || (sName == "/HotSpotPresent") || (sName == "/HotSpotNo"))
                    {
                        str = xNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    // Hotspot fields sit directly under HotSpotProp, so here sId is compared with
                    // the slot's HsId, not a scene id. Every scene has slots 1 to 5, so HsId "1"
                    // matches once per scene and the last scene's slot wins.
                    if ((sName == "/HsP") || (sName == "/Position") || (sName == "/Size") || (sName == "/HotSpotImage") || (sName == "/Hint") || (sName == "/HotSpotVisibility") || (sName == "/HotSpotUrl") || (sName == "/LinkedSceneId"))
                    {
                        str = xNode.ParentNode.Attributes.GetNamedItem("HsId").Value;
                    }

                    if (str == sId)
                    {
                        // childIndex is zero-based, so it depends on the order in
                        // which xml_Add_Data builds the children. For example, under Pan, index 1
                        // is PanMin.
                        sRet = xNode.ChildNodes.Item(childIndex).InnerText;
                    }

                }
                else
                {
                    sRet = xNode.ChildNodes.Item(childIndex).InnerText;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Unlike xml_Scene_Read, a hotspot field must match both scene sId and slot HsId. The slot
        /// comes from the parent HotSpotProp, and the scene from three levels up through
        /// HotSpotProp, HotSpot and PVImage. For scene-level names hsStr stays null, so they match
        /// only when HsId is also null.
        /// </summary>
        public string xml_Hs_Read(string SFileName, string sId, string HsId, string sName, int childIndex)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            string str = null;
            string hsStr = null;
            string sRet = null;

            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);


            xmlNodeList = xmlDoc.SelectNodes("/" + sName);

            foreach (XmlNode xNode in xmlNodeList)
            {

                if (sId.Length != 0)
                {
                    if (sName == "/PVImage")
                    {
                        str = xNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if (sName == "/HotSpotProp")
                    {
                        hsStr = xNode.Attributes.GetNamedItem("HsId").Value;
                    }
                    if ((sName == "/AdditionalImage") || (sName == "/Sound") || (sName == "/Pan") || (sName == "/Tilt") || (sName == "/Fov") || (sName == "/HotSpot"))
                    {
                        str = xNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if ((sName == "/AddImagePosition") || (sName == "/HotSpotPresent") || (sName == "/HotSpotNo"))
                    {
                        str = xNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if ((sName == "/HsP") || (sName == "/Position") || (sName == "/Size") || (sName == "/HotSpotImage") || (sName == "/Hint") || (sName == "/HotSpotVisibility") || (sName == "/HotSpotUrl") || (sName == "/LinkedSceneId"))
                    {
                        hsStr = xNode.ParentNode.Attributes.GetNamedItem("HsId").Value;
                        str = xNode.ParentNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }

                    // For example, sId "3", HsId "2", sName "/Hint" and childIndex 0 return the
                    // HintText of slot 2 in scene 3.
                    if ((str == sId) && (hsStr == HsId))
                    {
                        sRet = xNode.ChildNodes.Item(childIndex).InnerText;
                    }

                }
                else
                {
                    // With an empty sId every selected node qualifies, so the value comes from the
                    // last one.
                    sRet = xNode.ChildNodes.Item(childIndex).InnerText;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Writes sValue into the child at index childIndex of each matching node and saves the
        /// whole file after every write. Returns true if at least one node was written. An empty
        /// sId writes to every node found.
        /// </summary>
        public bool xml_Scene_Update(string SFileName, string sId, string sName, int childIndex, string sValue)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            bool bRet = false;
            string str = null;
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);


            xmlNodeList = xmlDoc.SelectNodes("/" + sName);

            foreach (XmlNode xNode in xmlNodeList)
            {

                if (sId.Length != 0)
                {
                    if (sName == "/PVImage")
                    {
                        str = xNode.Attributes.GetNamedItem("PVImageId").Value;
                    }

                    if ((sName == "/AdditionalImage") || (sName == "/Sound") || (sName == "/Pan") || (sName == "/Tilt") || (sName == "/Fov") || (sName == "/HotSpot"))
                    {
                        str = xNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if ((sName == "/AddImagePosition") || (sName == "/HotSpotPresent"))
                    {
                        str = xNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    // Position, Size, HotSpotImage and Hint sit under HotSpotProp and HotSpot, so
                    // their scene is three levels up; every hotspot of scene sId is written.
                    if ((sName == "/Position") || (sName == "/Size") || (sName == "/HotSpotImage") || (sName == "/Hint"))
                    {
                        str = xNode.ParentNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }

                    if (str == sId)
                    {
                        // XmlNodeList.Item returns null for an index past the last child, so a
                        // childIndex that is too large throws here, after earlier matches have
                        // already been saved.
                        xNode.ChildNodes.Item(childIndex).InnerText = sValue;
                        xmlDoc.Save(SFileName);
                        bRet = true;
                    }

                }
                else
                {
                    xNode.ChildNodes.Item(childIndex).InnerText = sValue;
                    xmlDoc.Save(SFileName);
                    bRet = true;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Returns the position attribute of the scene whose PVImageId equals sId, or of the last
        /// one when several do. It returns null for an empty sId or when no scene matches.
        /// </summary>
        public string xml_Read_PosAttr(string SFileName, string sId)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            string str = null;
            string sRet = null;
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);

            xmlNodeList = xmlDoc.SelectNodes("//PVImage");

            foreach (XmlNode xNode in xmlNodeList)
            {

                if (sId.Length != 0)
                {

                    str = xNode.Attributes.GetNamedItem("PVImageId").Value;

                    if (str == sId)
                    {
                        sRet = xNode.Attributes.GetNamedItem("position").Value;
                    }

                }

            }
            return sRet;
        }

        /// <summary>
        /// Rewrites position on each scene whose id equals sId and saves after each. It returns
        /// false for an empty sId or when no scene matches.
        /// </summary>
        public bool xml_Update_PosAttr(string SFileName, string sId, string sPosition)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            bool bRet = false;
            string str = null;
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);


            xmlNodeList = xmlDoc.SelectNodes("//PVImage");

            foreach (XmlNode xNode in xmlNodeList)
            {

                if (sId.Length != 0)
                {

                    str = xNode.Attributes.GetNamedItem("PVImageId").Value;

                    if (str == sId)
                    {
                        xNode.Attributes.GetNamedItem("position").Value = sPosition;
                        xmlDoc.Save(SFileName);
                        bRet = true;
                    }

                }

            }
            return bRet;
        }

        /// <summary>
        /// Writes sValue into child childIndex of each node that matches both scene sId and slot
        /// HsId, climbing parents as xml_Hs_Read does. For example, sId "2", HsId "4", sName
        /// "/Position" and childIndex 1 set Y in slot 4 of scene 2. An empty sId writes every node
        /// found, whatever HsId is.
        /// </summary>
        public bool xml_Hs_Update(string SFileName, string sId, string HsId, string sName, int childIndex, string sValue)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            bool bRet = false;
            string str = null;
            string hsStr = null;
            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);


            xmlNodeList = xmlDoc.SelectNodes("/" + sName);

            foreach (XmlNode xNode in xmlNodeList)
            {

                if (sId.Length != 0)
                {
                    if (sName == "/PVImage")
                    {
                        str = xNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if (sName == "/HotSpotProp")
                    {
                        hsStr = xNode.Attributes.GetNamedItem("HsId").Value;
                    }
                    if ((sName == "/AdditionalImage") || (sName == "/Sound") || (sName == "/Pan") || (sName == "/Tilt") || (sName == "/Fov") || (sName == "/HotSpot"))
                    {
                        str = xNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if ((sName == "/AddImagePosition") || (sName == "/HotSpotPresent") || (sName == "/HotSpotNo"))
                    {
                        str = xNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;
                    }
                    if ((sName == "/HsP") || (sName == "/Position") || (sName == "/Size") || (sName == "/HotSpotImage") || (sName == "/Hint") || (sName == "/HotSpotVisibility") || (sName == "/HotSpotUrl") || (sName == "/LinkedSceneId"))
                    {
                        hsStr = xNode.ParentNode.Attributes.GetNamedItem("HsId").Value;
                        str = xNode.ParentNode.ParentNode.ParentNode.Attributes.GetNamedItem("PVImageId").Value;

                    }


                    if ((str == sId) && (hsStr == HsId))
                    {
                        xNode.ChildNodes.Item(childIndex).InnerText = sValue;
                        xmlDoc.Save(SFileName);
                        bRet = true;
                    }

                }
                else
                {
                    xNode.ChildNodes.Item(childIndex).InnerText = sValue;
                    xmlDoc.Save(SFileName);
                    bRet = true;
                }
            }
            return bRet;
        }



        /// <summary>
        /// Joins all scene ids in document order, each followed by "|"; scenes 1 and 2 give "1|2|".
        /// With no scene the loop never runs and the method returns null.
        /// </summary>
        public string xml_Attribute_List(string sFileName)
        {
            XmlDocument xmlDoc;
            XmlNodeList xmlNodeList;
            string str = null;

            xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(sFileName);
            xmlNodeList = xmlDoc.SelectNodes("//PVImage");
            foreach (XmlNode xNode in xmlNodeList)
            {
                str = str + xNode.Attributes.GetNamedItem("PVImageId").Value + "|";
            }
            return str;
        }


        /// <summary>
        /// sceneId is compared as its decimal string. The method always returns
        /// true, even when no scene matched.
        /// </summary>
        public bool xml_Attribute_Update(string SFileName, int sceneId, string sValue)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);

            XmlNodeList xNodeList = xmlDoc.SelectNodes("//PVImage");

            foreach (XmlNode xNodeAttr in xNodeList)
            {
                if (xNodeAttr.Attributes.GetNamedItem("PVImageId").Value == sceneId.ToString())
                {
                    xNodeAttr.Attributes.GetNamedItem("position").Value = sValue;
                    xmlDoc.Save(SFileName);
                }
            }
            return true;


        }


        /// <summary>
        /// Removes each scene whose PVImageId equals sceneId in decimal and saves after each
        /// removal. The method returns true even when nothing matched; sceneId 5 matches the text
        /// "5" but not "05".
        /// </summary>
        public bool xml_Attribute_Delete(string SFileName, int sceneId)
        {

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);

            XmlNodeList xNodeList = xmlDoc.SelectNodes("//PVImage");

            foreach (XmlNode xNodeAttr in xNodeList)
            {

                if (xNodeAttr.Attributes.GetNamedItem("PVImageId").Value == sceneId.ToString())
                {

                    // The scene is first emptied of its children and attributes, then detached
                    // from its parent.
                    xNodeAttr.RemoveAll();
                    xNodeAttr.ParentNode.RemoveChild(xNodeAttr);
                    xmlDoc.Save(SFileName);
                }
            }
            return true;
        }


    }
}
