/*
 * Adds default scene records to an album XML file and clears them. xml_Add_Data loads the file and
 * builds one PVImage element with a fixed layout: placeholders, an additional-image block, sound,
 * pan, tilt and field-of-view limits, and five empty hotspot slots. It appends that element under
 * the root's last child and rewrites the file. xml_Delete_Data empties every PVImageData element.
 * The index-based readers and writers in xml_Update address values by the child order built here,
 * so inserting or reordering children shifts their indexes.
 */
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace XMLRW
{
    public class xml_AddDel
    {

        /// <summary>
        /// Returns true only after the save succeeds; load or save failures surface as exceptions
        /// rather than false. sId and ImgPos are written as given, so a repeated sId yields two
        /// PVImage elements with that id. The xml_Update readers then return the later one's
        /// values, and the updaters write to both.
        /// </summary>
        public bool xml_Add_Data(string SFileName, string sId, string ImgPos)
        {
            bool b = false;
            // Defaults are kept as strings because they go straight into InnerText: pan runs from
            // -180 to 180 starting at 0, tilt from -90 to 90 starting at 0, and field of view from
            // 20 to 160 starting at 80.
            string pLimit = "180";
            string nLimit = "-180";
            string iPan = "0";
            string pLimitT = "90";
            string nLimitT = "-90";
            string iTilt = "0";
            string maxFov = "160";
            string minFov = "20";
            string iFov = "80";
            string BP_Height = "0";

            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps Load from fetching any external DTD or entity the file refers
            // to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);


            XmlElement sceneElement = xmlDoc.CreateElement("PVImage");
            XmlAttribute sceneId = xmlDoc.CreateAttribute("PVImageId");
            sceneId.Value = sId;

            sceneElement.SetAttributeNode(sceneId);

            XmlAttribute scenePos = xmlDoc.CreateAttribute("position");
            scenePos.Value = ImgPos;
            sceneElement.SetAttributeNode(scenePos);

            XmlElement ImageFileName = xmlDoc.CreateElement("ImageFileName");
            ImageFileName.InnerText = " ";
            sceneElement.AppendChild(ImageFileName);

            XmlElement BPHeight = xmlDoc.CreateElement("BPHeight");
            BPHeight.InnerText = BP_Height;
            sceneElement.AppendChild(BPHeight);

            // Image Order
            XmlElement ImageOrder = xmlDoc.CreateElement("ImageOrder");
            // Every new scene gets order 1, whatever the number of scenes already present.
            ImageOrder.InnerText = "1";
            sceneElement.AppendChild(ImageOrder);


            // Thumb Image Size
            XmlElement ImageSize = xmlDoc.CreateElement("ImageSize");
            ImageSize.InnerText = "200";
            sceneElement.AppendChild(ImageSize);

            // Scene Name
            XmlElement sceneName = xmlDoc.CreateElement("SceneName");
            sceneName.InnerText = "SceneName";
            sceneElement.AppendChild(sceneName);


            // Scene Description
            XmlElement sceneDesc = xmlDoc.CreateElement("SceneDescription");
            sceneDesc.InnerText = " ";
            sceneElement.AppendChild(sceneDesc);

            // Scene Additional image
            XmlElement addImage = xmlDoc.CreateElement("AdditionalImage");
            // AdditionalImage children are, by index, AddImageName 0, AddImageSize 1,
            // AddImageTransparency 2 and AddImagePosition 3, which in turn holds PosX 0 and PosY
            // 1.
            sceneElement.AppendChild(addImage);

            //        Additional image name
            XmlElement addImageName = xmlDoc.CreateElement("AddImageName");
            addImageName.InnerText = " ";
            addImage.AppendChild(addImageName);

            //        Additional image size
            XmlElement addImageSize = xmlDoc.CreateElement("AddImageSize");
            addImageSize.InnerText = "100";
            addImage.AppendChild(addImageSize);


            //        Additional image transperancy
            XmlElement addImageTransparency = xmlDoc.CreateElement("AddImageTransparency");
            addImageTransparency.InnerText = "YES";
            addImage.AppendChild(addImageTransparency);


            //        Additional image postion
            XmlElement addImagePosition = xmlDoc.CreateElement("AddImagePosition");
            addImage.AppendChild(addImagePosition);

            //        x
            XmlElement addImagePosX = xmlDoc.CreateElement("PosX");
            addImagePosX.InnerText = "0";
            addImagePosition.AppendChild(addImagePosX);

            //        y
            XmlElement addImagePosY = xmlDoc.CreateElement("PosY");
            addImagePosY.InnerText = "0";
            addImagePosition.AppendChild(addImagePosY);



            /* Added Image End */

            //  Scene Sound
            XmlElement xmlSceneSound = xmlDoc.CreateElement("Sound");
            // Sound children are SoundFileName at index 0 and SoundSize at index 1.
            sceneElement.AppendChild(xmlSceneSound);

            XmlElement xmlSoundFileName = xmlDoc.CreateElement("SoundFileName");
            xmlSoundFileName.InnerText = " ";
            xmlSceneSound.AppendChild(xmlSoundFileName);

            XmlElement xmlSoundSize = xmlDoc.CreateElement("SoundSize");
            xmlSoundSize.InnerText = "200";
            xmlSceneSound.AppendChild(xmlSoundSize);

            // Transition Effects
            XmlElement trEff = xmlDoc.CreateElement("TransitionEffects");
            trEff.InnerText = " ";
            sceneElement.AppendChild(trEff);

            // AutoRotating Speed
            XmlElement ARS = xmlDoc.CreateElement("AutoRotatingSpeed");
            ARS.InnerText = "0.1";
            sceneElement.AppendChild(ARS);

            // Pan

            XmlElement PanProp = xmlDoc.CreateElement("Pan");
            // Pan, Tilt and Fov each hold initial, minimum and maximum in that order, so index 2
            // under Fov reads FovMax.
            sceneElement.AppendChild(PanProp);

            XmlElement iPanElem = xmlDoc.CreateElement("PanInitial");
            iPanElem.InnerText = iPan;
            PanProp.AppendChild(iPanElem);

            XmlElement iPanMin = xmlDoc.CreateElement("PanMin");
            iPanMin.InnerText = nLimit;
            PanProp.AppendChild(iPanMin);

            XmlElement iPanMax = xmlDoc.CreateElement("PanMax");
            iPanMax.InnerText = pLimit;
            PanProp.AppendChild(iPanMax);

            // TiltProp

            XmlElement TiltProp = xmlDoc.CreateElement("Tilt");
            sceneElement.AppendChild(TiltProp);

            XmlElement iTiltInit = xmlDoc.CreateElement("TiltInitial");
            iTiltInit.InnerText = iTilt;
            TiltProp.AppendChild(iTiltInit);

            XmlElement iTiltMin = xmlDoc.CreateElement("TiltMin");
            iTiltMin.InnerText = nLimitT;

            TiltProp.AppendChild(iTiltMin);

            XmlElement iTiltMax = xmlDoc.CreateElement("TiltMax");
            iTiltMax.InnerText = pLimitT;
            TiltProp.AppendChild(iTiltMax);

            // Fov

            XmlElement FovProp = xmlDoc.CreateElement("Fov");
            sceneElement.AppendChild(FovProp);

            XmlElement iFovInit = xmlDoc.CreateElement("FovInitial");
            iFovInit.InnerText = iFov;
            FovProp.AppendChild(iFovInit);

            XmlElement iFovMin = xmlDoc.CreateElement("FovMin");
            iFovMin.InnerText = minFov;
            FovProp.AppendChild(iFovMin);

            XmlElement iFovMax = xmlDoc.CreateElement("FovMax");
            iFovMax.InnerText = maxFov;
            FovProp.AppendChild(iFovMax);

            // HotSpot 

            XmlElement hsProp = xmlDoc.CreateElement("HotSpot");
            // HotSpot holds HotSpotPresent at index 0 and HotSpotNo at index 1, followed by the
            // slots at indexes 2 to 6. HotSpotNo starts at 0 even though all five slots exist.
            sceneElement.AppendChild(hsProp);

            XmlElement hsPresent = xmlDoc.CreateElement("HotSpotPresent");
            hsPresent.InnerText = "No";
            hsProp.AppendChild(hsPresent);

            XmlElement hsNo = xmlDoc.CreateElement("HotSpotNo");
            hsNo.InnerText = "0";
            hsProp.AppendChild(hsNo);

            // i runs from 1 to 5, giving HsId "1" through "5". Each slot holds HsP 0, Position 1,
            // HotSpotImage 2, Hint 3, HotSpotVisibility 4 and LinkedSceneId 5. A slot field such
            // as Position therefore sits three levels below its PVImage.
            for (int i = 1; i < 6; i++)
            {


                XmlElement hsSlot = xmlDoc.CreateElement("HotSpotProp");
                hsProp.AppendChild(hsSlot);



                // Set the Hotspot id
                XmlAttribute hsAtt = xmlDoc.CreateAttribute("HsId");
                hsAtt.Value = i.ToString();
                hsSlot.SetAttributeNode(hsAtt);


                XmlElement hsP = xmlDoc.CreateElement("HsP");
                hsP.InnerText = "No";
                hsSlot.AppendChild(hsP);


                XmlElement hsPosition = xmlDoc.CreateElement("Position");
                hsSlot.AppendChild(hsPosition);
                XmlElement hsX = xmlDoc.CreateElement("X");
                hsX.InnerText = " ";
                hsPosition.AppendChild(hsX);
                XmlElement hsY = xmlDoc.CreateElement("Y");
                hsY.InnerText = " ";
                hsPosition.AppendChild(hsY);

                XmlElement hsImage = xmlDoc.CreateElement("HotSpotImage");
                hsSlot.AppendChild(hsImage);
                XmlElement hsImageName = xmlDoc.CreateElement("ImageName");
                hsImageName.InnerText = " ";
                hsImage.AppendChild(hsImageName);
                // This shares its element name with the scene's thumb ImageSize, so a
                // document-wide //ImageSize query returns both.
                XmlElement hsImageSize = xmlDoc.CreateElement("ImageSize");
                hsImageSize.InnerText = " ";
                hsImage.AppendChild(hsImageSize);

                XmlElement hsHint = xmlDoc.CreateElement("Hint");
                hsSlot.AppendChild(hsHint);
                XmlElement hsHintText = xmlDoc.CreateElement("HintText");
                hsHintText.InnerText = " ";
                hsHint.AppendChild(hsHintText);
                XmlElement hsHintBackColor = xmlDoc.CreateElement("HintBackgroundColor");
                hsHintBackColor.InnerText = " ";
                hsHint.AppendChild(hsHintBackColor);


                XmlElement hsVisibility = xmlDoc.CreateElement("HotSpotVisibility");
                hsSlot.AppendChild(hsVisibility);
                XmlElement hsVisibilityValue = xmlDoc.CreateElement("Visibility");
                hsVisibilityValue.InnerText = " ";
                hsVisibility.AppendChild(hsVisibilityValue);


                XmlElement hsLinkedSceneId = xmlDoc.CreateElement("LinkedSceneId");
                hsSlot.AppendChild(hsLinkedSceneId);
                XmlElement hsLinkedSceneIdValue = xmlDoc.CreateElement("Id");
                hsLinkedSceneIdValue.InnerText = " ";
                hsLinkedSceneId.AppendChild(hsLinkedSceneIdValue);



            }

            // In an album written by xml_Create the root's last child is PVImageData, so each
            // scene lands inside it. If the root ends with some other node, the scene is appended
            // there instead.
            xmlDoc.DocumentElement.LastChild.AppendChild(sceneElement);
            // The file is known to exist because Load just read it. Truncate empties it before
            // Save, so a shorter document leaves no trailing bytes from the old content.
            FileStream xmlfileStrm = new FileStream(SFileName, FileMode.Truncate, FileAccess.Write, FileShare.ReadWrite);
            xmlDoc.Save(xmlfileStrm);
            xmlfileStrm.Close();
            xmlDoc = null;

            b = true;
            return b;



        }

        /// <summary>
        /// RemoveAll strips the children and attributes of each PVImageData but keeps the element,
        /// so an album from xml_Create still ends with it for the next xml_Add_Data. The method
        /// returns false only when no PVImageData is found.
        /// </summary>
        public bool xml_Delete_Data(string SFileName)
        {
            bool b = false;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(SFileName);
            // The double slash finds PVImageData at any depth, not only under the root.
            XmlNodeList Node = xmlDoc.SelectNodes("//PVImageData");

            foreach (XmlNode xNode in Node)
            {

                xNode.RemoveAll();
                xmlDoc.Save(SFileName);
                b = true;
            }

            xmlDoc = null;

            return b;

        }

    }
}
