/*
 * Builds a scene editor for a panorama album at run time and places it on the active form when
 * that form is named "frmNav": a scrolling strip of scene thumbnails, an embedded web browser
 * showing the selected scene, and fields for its name, description, rotation speed or slide time,
 * and sound. Scene data lives in temp\album.pvp and the current selection and preview flag in
 * temp\PreviewChooser.pvp, both read and written through xml_RW. Choosing a thumbnail validates
 * and saves the scene being left through frmValidate and writeToXml, then loads the new scene's
 * fields and page. PreviewScene locks editing and hides the thumbnails until PreviewStop restores
 * them and reselects the saved scene. frm360PVScene_Load must run first, because it creates every
 * control the other members use, and dispose tears them down again.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using _BELTAZA_Error;
using XMLRW;
using mshtml;

namespace _galroTia_Scene
{
    public class Scene_BELTAZA : System.Windows.Forms.Form
    {
        /// <summary>
        /// Receives every exception caught in this class through GetException, so failures in event
        /// handlers end there and do not leave the form.
        /// </summary>
        private _BELTAZA_Error.PV_Error pvErr = new _BELTAZA_Error.PV_Error();
        /// <summary>
        /// Reads and updates entries in temp\album.pvp and temp\PreviewChooser.pvp. Each call names
        /// the file path, a scene number (or "" for file-level entries), a node path and a field
        /// index.
        /// </summary>
        private XMLRW.xml_Update xml_RW = new XMLRW.xml_Update();
        private XMLRW.xml_AddDel xmlAD = new XMLRW.xml_AddDel();
        private XMLRW.PV_Help PVHelp;

        private System.Windows.Forms.ToolTip _TT;
        private System.Windows.Forms.PictureBox _imgNextDown;
        private System.Windows.Forms.PictureBox _imgNextUp;
        private System.Windows.Forms.Panel _panelThumbNail;
        private System.Windows.Forms.Panel _PanelSceneTop;
        private System.Windows.Forms.Panel _PanelSceneBottom;
        private System.Windows.Forms.Panel _Panel_Thumb_Container; 
        private System.Windows.Forms.Panel _Panel1;
        private System.Windows.Forms.Label _lblSoundName;
        private System.Windows.Forms.Label _lblRotation;
        private System.Windows.Forms.Label _lblSceneDescription;
        private System.Windows.Forms.Label _lblSceneName;
        private System.Windows.Forms.TextBox _txtSceneDescription;
        private System.Windows.Forms.TextBox _txtSceneName;
        private System.Windows.Forms.TrackBar _trackRotation;
        /// <summary>
        /// Shows the selected scene's HTML page. writeToXml also reads the view angles back from
        /// this page.
        /// </summary>
        private AxSHDocVw.AxWebBrowser _BrowserSceneView;
        private System.Windows.Forms.Button _btnNext;
        private System.Windows.Forms.Button _btnPrevious;
        private System.Windows.Forms.Button _btnSound;
        private System.Windows.Forms.Button _btnRemoveSound;
        private System.Windows.Forms.Button _btnScenePreview;
        private System.Windows.Forms.Button _btnStopPreview;
        private System.Windows.Forms.ToolTip TT;

        /// <summary>
        /// Position for the next thumbnail in _panelThumbNail. It starts at (0, 0), and PicDisplay
        /// moves it down 75 px for each scene.
        /// </summary>
        Point MynewPos;
        /// <summary>
        /// Position for the next thumbnail's name label, kept 62 px below the matching MynewPos.
        /// </summary>
        Point LMynewPos;

        /// <summary>
        /// Holds the scene number last parsed from the album attribute list. The preview loops in
        /// PreviewScene and PreviewStop run their slot index from 1 up to this value.
        /// </summary>
        int i;
        /// <summary>
        /// Scene number of the current selection as an int. PreviewStop loads it back from
        /// PreviewChooser.pvp before reselecting.
        /// </summary>
        int k;
        /// <summary>
        /// Scene count read from album.pvp. PicUp uses it to stop scrolling once the last thumbnail
        /// row reaches the top.
        /// </summary>
        int noImgs;

        /// <summary>
        /// First nonzero scene number in the attribute list. PicDisplay selects this scene when the
        /// view opens.
        /// </summary>
        int initialImg = 0;
        /// <summary>
        /// Receives the result of each xml_Scene_Update call. Every call overwrites it.
        /// </summary>
        bool isSaved = false;
        /// <summary>
        /// Scene numbers as strings, indexed by the same number in 100 slots, so only numbers 0 to
        /// 99 fit.
        /// </summary>
        public string[] sceneRef;
        /// <summary>
        /// Number of the selected scene as a string. It stays null until a scene is first selected,
        /// and every save path checks it so nothing is written before then.
        /// </summary>
        public string sRef = null;
        /// <summary>
        /// Pieces of the '|'-separated attribute list from album.pvp. setBorder and dispose walk it
        /// to reach each thumbnail, skipping empty pieces.
        /// </summary>
        private string[] Attr;
        /// <summary>
        /// Thumbnails indexed by scene number. Slots for numbers not in the list stay null.
        /// </summary>
        private PictureBox[] _Pic;
        /// <summary>
        /// Album folder below the start-up path, built as /Pano_Album/ plus the name stored in
        /// PreviewChooser.pvp. Image and audio paths are joined onto it.
        /// </summary>
        public string albumPath;
        /// <summary>
        /// Value read from album.pvp. "SlideShow" selects the slide page and the display-time
        /// label; any other value selects the rotating view.
        /// </summary>
        private string lensType;

        /// <summary>
        /// Creates and lays out every control in code. A failure at any step jumps to the catch and
        /// leaves the rest of the setup undone, including the call to PicDisplay.
        /// </summary>
        public void frm360PVScene_Load()
        {
            try
            {
                _TT = new System.Windows.Forms.ToolTip();
                TT = new System.Windows.Forms.ToolTip();
                _imgNextDown = new System.Windows.Forms.PictureBox();
                _imgNextUp = new System.Windows.Forms.PictureBox();
                _panelThumbNail = new System.Windows.Forms.Panel();
                _PanelSceneTop = new System.Windows.Forms.Panel();
                _PanelSceneBottom = new System.Windows.Forms.Panel();
                _Panel_Thumb_Container = new System.Windows.Forms.Panel();
                _Panel1 = new System.Windows.Forms.Panel();
                _lblSoundName = new System.Windows.Forms.Label();
                _lblRotation = new System.Windows.Forms.Label();
                _lblSceneDescription = new System.Windows.Forms.Label();
                _lblSceneName = new System.Windows.Forms.Label();
                _txtSceneDescription = new System.Windows.Forms.TextBox();
                _txtSceneName = new System.Windows.Forms.TextBox();
                _trackRotation = new System.Windows.Forms.TrackBar();
                _BrowserSceneView = new AxSHDocVw.AxWebBrowser();
                _btnNext = new System.Windows.Forms.Button();
                _btnPrevious = new System.Windows.Forms.Button();
                _btnSound = new System.Windows.Forms.Button();
                _btnRemoveSound = new System.Windows.Forms.Button();
                _btnScenePreview = new System.Windows.Forms.Button();
                _btnStopPreview = new System.Windows.Forms.Button();

                // Fixes the thread culture so Convert.ToSingle reads stored speeds such as "0.5"
                // with a '.' decimal point. writeToXml then writes them back the same way,
                // whatever the machine's regional settings.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

                // Index 0 of the ScenePreviewChooser entry names the album folder. The result
                // feeds every image and audio path used later.
                albumPath = @"/Pano_Album/" + xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", "ScenePreviewChooser", 0);
    
                _imgNextDown.BackColor = Color.Transparent;
                _imgNextDown.Image = Image.FromFile(Application.StartupPath + @"/images/Top_Scroll.gif");
                _imgNextDown.Location = new System.Drawing.Point(25, 0);
                _imgNextDown.Name = "imgNextDown";
                _imgNextDown.Size = new System.Drawing.Size(50, 15);
                _imgNextDown.Visible = true;
                // The top arrow calls PicDown, which moves the strip down to show earlier
                // thumbnails; the bottom arrow calls PicUp.
                _imgNextDown.Click += new System.EventHandler(this.PicDown);

                _imgNextUp.BackColor = Color.Transparent;
                _imgNextUp.Image = Image.FromFile(Application.StartupPath + @"/images/Bottom_Scroll.gif");
                _imgNextUp.Location = new System.Drawing.Point(25, 170);
                _imgNextUp.Name = "imgNextUp";
                _imgNextUp.Size = new System.Drawing.Size(50, 15);
                _imgNextUp.Visible = true;
                _imgNextUp.Click += new System.EventHandler(this.PicUp);

                _PanelSceneTop.BackColor = Color.Transparent;
                _PanelSceneTop.Location = new System.Drawing.Point(70, 40);
                _PanelSceneTop.Name = "PanelSceneTop";
                _PanelSceneTop.Size = new System.Drawing.Size(620, 184);

                // The container is 150 px tall and clips the much taller _panelThumbNail placed
                // inside it, so two 75 px rows show at a time.
                _Panel_Thumb_Container.Location = new System.Drawing.Point(0, 18);
                _Panel_Thumb_Container.Name = "Panel_Thumb_Container";
                _Panel_Thumb_Container.Size = new System.Drawing.Size(110, 150);

                _PanelSceneBottom.BackColor = Color.Transparent;
                _PanelSceneBottom.Location = new System.Drawing.Point(120, 368);
                _PanelSceneBottom.Name = "PanelSceneBottom";
                _PanelSceneBottom.Size = new System.Drawing.Size(512, 168);
              
                _btnScenePreview.Location = new System.Drawing.Point(392, 136);
                _btnScenePreview.Name = "btnScenePreview";
                _btnScenePreview.Size = new System.Drawing.Size(100, 24);
                _btnScenePreview.Font = new Font("Verdana", 7f, FontStyle.Bold);
                _btnScenePreview.FlatStyle = FlatStyle.System;
                _btnScenePreview.Text = "Scene Preview";                 
                _btnScenePreview.Click += new System.EventHandler(this.PreviewScene);

                // Stop Preview sits at the same spot as Scene Preview. PreviewScene and
                // PreviewStop swap their visibility so only one shows.
                _btnStopPreview.Location = new System.Drawing.Point(392, 136);
                _btnStopPreview.Name = "imgStopPreview";
                _btnStopPreview.Size = new System.Drawing.Size(100, 24);
                _btnStopPreview.Font = new Font("Verdana", 7f, FontStyle.Bold); 
                _btnStopPreview.Text = "Stop Preview";
                _btnStopPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
                _btnStopPreview.Visible = false;
                _btnStopPreview.Click += new System.EventHandler(PreviewStop);

                _lblSoundName.Location = new System.Drawing.Point(360, 85);
                _lblSoundName.Name = "lblSoundName";
                _lblSoundName.Font = new Font("Verdana", 7f);
                _lblSoundName.Size = new System.Drawing.Size(192, 24);
                _lblSoundName.Text = "";
               
                _btnSound.Location = new System.Drawing.Point(264, 80);
                _btnSound.Name = "btnSound";
                _btnSound.Size = new System.Drawing.Size(80, 24);
                _btnSound.Font = new Font("Verdana", 7f, FontStyle.Bold);
                _btnSound.FlatStyle = System.Windows.Forms.FlatStyle.System;
                _btnSound.Text = "Add Sound";   
                _btnSound.Click += new System.EventHandler(this.AddSound);

                // Remove Sound shares Add Sound's location. The two are shown one at a time,
                // depending on whether the scene has a sound.
                _btnRemoveSound.Location = new System.Drawing.Point(264, 80);
                _btnRemoveSound.Name = "btnSound";
                _btnRemoveSound.Size = new System.Drawing.Size(80, 24);
                _btnRemoveSound.Font = new Font("Verdana", 7f, FontStyle.Bold);
                _btnRemoveSound.FlatStyle = System.Windows.Forms.FlatStyle.System;
                _btnRemoveSound.Text = "Remove Sound";   
                _btnRemoveSound.Click += new System.EventHandler(this.RemoveSound);
                _btnRemoveSound.Visible = false;

                _lblRotation.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
                _lblRotation.BackColor = Color.Transparent;
                _lblRotation.Location = new System.Drawing.Point(264, 40);
                _lblRotation.Name = "lblRotation";
                _lblRotation.Font = new Font("Verdana", 7f);
                _lblRotation.Size = new System.Drawing.Size(104, 24);                
                _lblRotation.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
              
                _txtSceneDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                _txtSceneDescription.Location = new System.Drawing.Point(16, 64);
                _txtSceneDescription.Multiline = true;
                _txtSceneDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
                _txtSceneDescription.Font = new Font("Verdana", 7f);
                _txtSceneDescription.Name = "txtSceneDescription";
                _txtSceneDescription.Size = new System.Drawing.Size(232, 96);
                _txtSceneDescription.Text = "";
              
                _lblSceneDescription.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
                _lblSceneDescription.BackColor = Color.Transparent;
                _lblSceneDescription.Location = new System.Drawing.Point(16, 48);
                _lblSceneDescription.Name = "lblSceneDescription";
                _lblSceneDescription.Font = new Font("Verdana", 7f);
                _lblSceneDescription.Size = new System.Drawing.Size(104, 18);
                _lblSceneDescription.Text = "Scene Description";
                _lblSceneDescription.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
             
                _trackRotation.AutoSize = false;
                _trackRotation.BackColor = Color.WhiteSmoke;
                _trackRotation.Font = new Font("Verdana", 7f);
                _trackRotation.Location = new System.Drawing.Point(368, 40);
                _trackRotation.Name = "trackRotation";
                _trackRotation.Size = new System.Drawing.Size(128, 30);
                // Tenths of the stored speed or slide time: 0.1 to 2.0.
                _trackRotation.Minimum = 1;
                _trackRotation.Maximum = 20;

                // Scene name....
                _txtSceneName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                _txtSceneName.Font = new Font("Verdana", 7f);
                _txtSceneName.Location = new System.Drawing.Point(16, 24);
                _txtSceneName.Name = "txtSceneName";
                _txtSceneName.Size = new System.Drawing.Size(232, 18);
                _txtSceneName.Text = "";
              
                _lblSceneName.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
                _lblSceneName.BackColor = Color.Transparent;
                _lblSceneName.Font = new Font("Verdana", 7f);
                _lblSceneName.Location = new System.Drawing.Point(16, 8);
                _lblSceneName.Name = "lblSceneName";
                _lblSceneName.Size = new System.Drawing.Size(104, 18);
                _lblSceneName.Text = "Scene Name";
                _lblSceneName.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
               
                _BrowserSceneView.ContainingControl = this;
                _BrowserSceneView.Enabled = true;
                _BrowserSceneView.Location = new System.Drawing.Point(-3, -3);
                _BrowserSceneView.Size = new System.Drawing.Size(588, 200);
                // The browser starts hidden; PicDisplay shows it once the thumbnails are built.
                _BrowserSceneView.Visible = false;
                _Panel1.Location = new System.Drawing.Point(130, 8);
                _Panel1.Name = "Panel1";
                _Panel1.Size = new System.Drawing.Size(468, 175);
                _Panel1.Controls.Add(_BrowserSceneView);
                _PanelSceneTop.Controls.Add(_Panel1);
                _PanelSceneTop.Controls.Add(_Panel_Thumb_Container);
                _PanelSceneTop.Controls.Add(_imgNextDown);
                _PanelSceneTop.Controls.Add(_imgNextUp);
                _PanelSceneBottom.Controls.Add(_lblSoundName);
                _PanelSceneBottom.Controls.Add(_btnScenePreview);
                _PanelSceneBottom.Controls.Add(_btnStopPreview);
                _PanelSceneBottom.Controls.Add(_btnSound);
                _PanelSceneBottom.Controls.Add(_btnRemoveSound);
                _PanelSceneBottom.Controls.Add(_lblRotation);
                _PanelSceneBottom.Controls.Add(_txtSceneDescription);
                _PanelSceneBottom.Controls.Add(_lblSceneDescription);
                _PanelSceneBottom.Controls.Add(_trackRotation);
                _PanelSceneBottom.Controls.Add(_txtSceneName);
                _PanelSceneBottom.Controls.Add(_lblSceneName);

                // The panels are added only when the active form is named "frmNav"; otherwise they
                // are built but never shown. If no form is active, ActiveForm is null and the
                // exception goes to the catch, which skips PicDisplay.
                if (Form.ActiveForm.Name == "frmNav")
                {
                    Form.ActiveForm.Controls.Add(_PanelSceneTop);
                    Form.ActiveForm.Controls.Add(_PanelSceneBottom);
                    Form.ActiveForm.AccessibleDescription = @"Scene";
                }

                // Read before PicDisplay, because PicDisplay ends by selecting a scene, and that
                // selection picks its HTML page from lensType.
                lensType = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 2);

                PicDisplay();

                // The same track bar value means rotation speed for panoramas and display time for
                // slide shows, so only the label changes.
                if (lensType != "SlideShow")
                {
                    _lblRotation.Text = "Rotation Speed";
                }
                else
                {
                    _lblRotation.Text = "Display Time \n (in sec)";
                }

            }
            catch (Exception e)
            {
                pvErr.GetException(e);
            }
        }

        /// <summary>
        /// Builds the thumbnail strip from album.pvp and then selects the first listed scene. It is
        /// called from frm360PVScene_Load after lensType is known.
        /// </summary>
        public void PicDisplay()
        {
            try
            {

                // Fresh 100-slot arrays, indexed directly by scene number.
                sceneRef = new string[100];
                _Pic = new PictureBox[100];
                // Each name label sits just under its 60 px high thumbnail.
                LMynewPos = new Point(0, 62);

                _panelThumbNail.Location = new System.Drawing.Point(0, 0);
                _panelThumbNail.Size = new System.Drawing.Size(110, 600);

                _BrowserSceneView.AllowDrop = true;
                _PanelSceneTop.Controls.Add(_panelThumbNail);

                // Convert.ToInt32 throws on a value that is not a number, which ends the whole
                // method in the catch before any thumbnail is built.
                noImgs = Convert.ToInt32(xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", "", "/MelnoRex", 10));
                string att = xml_RW.xml_Attribute_List(Application.StartupPath + @"\temp\album.pvp");
                att.Replace(" ", "");
                if (att != null)
                {
                    // For a list such as "3|5|", Split gives "3", "5" and an empty piece, and the
                    // empty piece is skipped below.
                    Attr = att.Split('|');
                    foreach (string attribute in Attr)
                    {
                        if (attribute.Length != 0)
                        {
                            // A number of 100 or more is past the array end and throws. Thumbnails
                            // after it are then not built, and no scene gets selected.
                            i = Convert.ToInt32(attribute);
                            if (initialImg == 0)
                            {
                                initialImg = i;
                            }
                            Label lblThumb = new Label();
                            sceneRef[i] = attribute;
                            // Index 0 under /PVImage is the image file name. It supplies the label
                            // text and is used to load the file from PV_Images.
                            string PVI = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", attribute, "/PVImage", 0);
                            lblThumb.Size = new Size(100, 12);
                            lblThumb.Location = LMynewPos;
                            lblThumb.ForeColor = Color.AntiqueWhite;
                            lblThumb.Text = PVI;
                           
                            lblThumb.Font = new Font("Verdana", 7f);



                            _Pic[i] = new PictureBox();
                            _Pic[i].Size = new Size(100, 60);
                            _Pic[i].Location = MynewPos;
                            _Pic[i].Name = "PicThumb_" + i;
                            _Pic[i].Tag = i;
                            _Pic[i].Text = PVI;
                            _Pic[i].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                            // GetThumbnailImage scales to 120 x 60 while the box is 100 px wide,
                            // so the image's right edge falls outside the box.
                            _Pic[i].Image = Image.FromFile(Application.StartupPath + albumPath + @"/PV_Images/" + PVI).GetThumbnailImage(120, 60, null, IntPtr.Zero);
                            _Pic[i].Click += new System.EventHandler(this.Pic_Click);
                            // Worked: the first scene sits at Y 0 with its label at 62, the second
                            // at 75 and 137, the third at 150 and 212. The panel grows from 600 px
                            // by 75 per scene.
                            MynewPos.Y += 75;
                            LMynewPos.Y += 75;
                            _panelThumbNail.Height += 75;
                            _panelThumbNail.Controls.Add(_Pic[i]);
                            _panelThumbNail.Controls.Add(lblThumb);

                        }
                    }
                    _Panel_Thumb_Container.Controls.Add(_panelThumbNail);
                    this.SetToolTipText();
                    _BrowserSceneView.Visible = true;
                    // Hidden here; the selection below fills the bottom panel's fields and shows
                    // it again.
                    _PanelSceneBottom.Visible = false;
                    // Selects the first scene through the int overload, which does not save, since
                    // nothing has been edited yet. If no scene was listed, initialImg is 0 and
                    // _Pic[0] is null, so the selection ends in that method's catch.
                    Pic_Click(initialImg); 
                }
            }
            catch (Exception e)
            {                
               pvErr.GetException(e);
            }
        }

        /// <summary>
        /// Click handler for a thumbnail. It first validates and saves the scene being left. If
        /// validation fails it returns, so the old scene stays selected and frmValidate's messages
        /// explain why.
        /// </summary>
        public void Pic_Click(object sender, EventArgs e)
        {
            if (sRef != null)
            {
                if (!frmValidate())
                {
                    return;
                }
                writeToXml();
            }
            _BrowserSceneView.Visible = true;
            // Blanking the browser first drops the previous scene's page before the new one loads.
            _BrowserSceneView.Navigate("about:blank");

            try
            {
                // Resets every thumbnail to a flat border; the chosen one then gets the sunken
                // Fixed3D border.
                setBorder();
                // The Tag set in PicDisplay holds the scene number, which is also the thumbnail's
                // slot in _Pic.
                k = Convert.ToInt32(((PictureBox)sender).Tag);
                sRef = k.ToString();
                _Pic[k].BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                // Index 1 is set to "0" here and to "1" by PreviewScene. Index 2 keeps the
                // selected scene number, which PreviewStop reads back.
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 1, "0");
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 2, sRef);

                if (lensType != "SlideShow")
                {
                    _BrowserSceneView.Refresh();
                    _BrowserSceneView.Navigate(Application.StartupPath + @"\MelnoRex.html");
                }
                else
                {
                    _BrowserSceneView.Refresh();
                    _BrowserSceneView.Navigate(Application.StartupPath + @"\SlideShow.html");
                }
                
                // Indexes 4, 5 and 9 under /PVImage are the ones writeToXml saves the name,
                // description and speed to.
                _txtSceneName.Text = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 4);
                _txtSceneDescription.Text = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 5);
                // Newlines in the description are stored as '~' in the album file, and writeToXml
                // converts them back on save.
                _txtSceneDescription.Text = _txtSceneDescription.Text.Replace("~", "\n");

                _lblSoundName.Text = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0);
                // Worked: a stored "0.5" becomes 5.0 and sets the track bar to 5, and writeToXml
                // turns 5 back into "0.5". A stored value outside 0.1 to 2.0 gives a track value
                // outside 1 to 20, which throws and ends the load in the catch.
                float rotation = Convert.ToSingle(xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 9));
                double rot1 = (Convert.ToDouble(rotation) * 10);
                _trackRotation.Value = Convert.ToInt32(rot1);
                this.SetToolTipText();
                _PanelSceneBottom.Visible = true;
                // An empty Sound entry shows Add Sound; any stored name shows Remove Sound
                // instead.
                if (xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0).Replace(" ", "") == null || xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0).Length == 0)
                {
                    _btnSound.Visible = true;
                    _btnRemoveSound.Visible = false;
                }
                else
                {
                    _btnRemoveSound.Visible = true;
                    _btnSound.Visible = false;
                }

                // The modal Waiting form blocks here until it closes, and is then disposed.
                WaitForm.Waiting wFrm = new WaitForm.Waiting();
                wFrm.ShowDialog();
                wFrm.Dispose();
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        /// <summary>
        /// Selects a scene by number without saving the one being left. PicDisplay and PreviewStop
        /// call it when no edits are pending. The remaining steps match the click overload.
        /// </summary>
        public void Pic_Click(int imgRef)
        {
            _BrowserSceneView.Refresh();
            _BrowserSceneView.Visible = true;
            _BrowserSceneView.Navigate("about:blank");
                      
            try
            {

                setBorder();
                k = imgRef;
                sRef = k.ToString();
                // An imgRef with no thumbnail in its slot throws here, before the PreviewChooser
                // entries are written.
                _Pic[k].BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 1, "0");
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 2, sRef);

                if (lensType != "SlideShow")
                {                   
                    _BrowserSceneView.Navigate(Application.StartupPath + @"\MelnoRex.html");
                }
                else
                {                   
                    _BrowserSceneView.Navigate(Application.StartupPath + @"\SlideShow.html");
                }

                _txtSceneName.Text = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 4);
                _txtSceneDescription.Text = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 5);
                _txtSceneDescription.Text = _txtSceneDescription.Text.Replace("~", "\n");

                _lblSoundName.Text = xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0);
                float rotation = Convert.ToSingle(xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 9));
                double rot1 = (Convert.ToDouble(rotation) * 10);
                _trackRotation.Value = Convert.ToInt32(rot1);
                this.SetToolTipText();
                _PanelSceneBottom.Visible = true;
                if (xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0).Replace(" ", "") == null || xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0).Length == 0)
                {
                    _btnSound.Visible = true;                   
                    _btnRemoveSound.Visible = false;
                }
                else
                {
                    _btnRemoveSound.Visible = true;                
                    _btnSound.Visible = false;
                }
                WaitForm.Waiting wFrm = new WaitForm.Waiting();
                wFrm.ShowDialog();
                wFrm.Dispose();
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        /// <summary>
        /// Puts the flat border back on every listed thumbnail so that only the next selection
        /// stands out.
        /// </summary>
        private void setBorder()
        {
            try
            {
                foreach (String att in Attr)
                {
                    if (att.Length != 0)
                    {
                      
                            _Pic[Convert.ToInt32(att)].BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                 
                    }
                }
            }
            catch (Exception e)
            {
                pvErr.GetException(e);
            }
        }

        private void SetToolTipText()
        {
        }

        /// <summary>
        /// Moves the strip down one 75 px row to show earlier thumbnails. It does nothing once Top
        /// is 0, where the first thumbnail is at the top.
        /// </summary>
        private void PicDown(object sender, EventArgs e)
        {
            try
            {
                if (_panelThumbNail.Top != 0)
                {
                    _panelThumbNail.Top += 75;
                }
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        private void PicUp(object sender, EventArgs e)
        {
            try
            {
                // Worked: with noImgs 4 the limit is -225, so Top steps 0, -75, -150, -225 and
                // then stops, leaving the last thumbnail at the top.
                if (_panelThumbNail.Top > -(noImgs - 1) * 75)
                {
                    _panelThumbNail.Top -= 75;
                }
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        /// <summary>
        /// Saves the selected scene's fields to album.pvp under sRef. The callers check sRef and
        /// frmValidate before calling it.
        /// </summary>
        public void writeToXml()
        {
            try
            {
                // Newlines become '~' here, matching the conversion back in Pic_Click.
                String DESC = _txtSceneDescription.Text.Replace("\n", "~");
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 4, _txtSceneName.Text);
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 5, DESC);
              
                // The sound name comes from the label, so the label changes made by AddSound are
                // stored here.
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, @"/Sound", 0, _lblSoundName.Text);
                // Worked: track value 15 becomes 1.5 and is stored as "1.5".
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/PVImage", 9, (Convert.ToSingle(Convert.ToDouble(_trackRotation.Value) / 10).ToString()));
           
                // The view angles come from the page in the browser, read from the values of its
                // inputs named fovInit, panInit and tiltInit. These steps run after the text
                // fields are stored, so a page that cannot be read loses only the angles.
                HTMLDocument doc = (HTMLDocument)_BrowserSceneView.Document;
                foreach (IHTMLElement input in doc.getElementsByTagName("input"))
                {
                    if (input.getAttribute("name", 0).ToString() == "fovInit")
                    {
                        isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/Fov", 0, input.getAttribute("value", 0).ToString());                       
                    }
                    // An empty pan value is skipped and the stored one kept; fov and tilt are
                    // written even when empty.
                    if (input.getAttribute("name", 0).ToString() == "panInit" && (input.getAttribute("value", 0).ToString().Length!=0))
                    {
                        isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/Pan", 0, input.getAttribute("value", 0).ToString());                      
                    }
                    if (input.getAttribute("name", 0).ToString() == "tiltInit")
                    {
                        isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/Tilt", 0, input.getAttribute("value", 0).ToString());                      
                    }
                  
                }
                doc.close();
            }

            catch (Exception e)
            {
                pvErr.GetException(e);
            }
        }

       
        /// <summary>
        /// Saves the current scene, then switches to preview with P1.html, or SlideShow.html for
        /// slide albums. Editing and the thumbnails stay locked until PreviewStop.
        /// </summary>
        private void PreviewScene(object sender, EventArgs e)
        {


            try
            {
                if (sRef != null)
                {
                    if (!frmValidate())
                    {
                        return;
                    }
                    writeToXml();
                }
               
                // Index 1 of ScenePreviewChooser is "1" while preview runs. PreviewStop and scene
                // selection set it back to "0".
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 1, "1");

                // Stopping and blanking before the new navigation ends the page that was running
                // first.
                _BrowserSceneView.Stop();
              
                _BrowserSceneView.Navigate("about:blank");
                if (lensType != "SlideShow")
                {
                    _BrowserSceneView.Navigate(Application.StartupPath + @"\P1.html");
                }
                else
                {
                    _BrowserSceneView.Navigate(Application.StartupPath + @"\SlideShow.html");
                }

                _txtSceneName.Enabled = false;
                _txtSceneDescription.Enabled = false;
                _trackRotation.Enabled = false;
                // Only the sound button on show is disabled. The label text decides which one that
                // is, as in Pic_Click.
                if (_lblSoundName.Text.Length > 0)
                {
                    _btnRemoveSound.Enabled = false;
                }
                else
                {
                    _btnSound.Enabled = false;
                }

                _btnScenePreview.Visible = false;
                _Panel_Thumb_Container.Visible = false;
                _btnStopPreview.Visible = true;

                // Walks slots 1 to i, where i holds the last scene number read from the attribute
                // list.
                for (int n = 1; n <= i; n++)
                {
                    // Deleted scenes leave empty slots.
                    if (_Pic[n] != null)
                    {
                        _Pic[n].Visible = false;
                    }
                }

                WaitForm.Waiting wFrm = new WaitForm.Waiting();

                wFrm.ShowDialog();
                wFrm.Dispose();
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        /// <summary>
        /// Leaves preview and restores the editing controls. It then reselects the scene stored in
        /// index 2 through the overload that does not save, since nothing could be edited during
        /// preview.
        /// </summary>
        private void PreviewStop(object sender, EventArgs e)
        {
            try
            {
                isSaved = xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 1, "0");
                // Reads back the scene number that Pic_Click stored before the preview began.
                k = Convert.ToInt32(xml_RW.xml_Scene_Read(Application.StartupPath + @"\temp\PreviewChooser.pvp", "", @"/ScenePreviewChooser", 2));

                _BrowserSceneView.Stop();
                _BrowserSceneView.Navigate("about:blank");
                _btnStopPreview.Visible = false;

                _txtSceneName.Enabled = true;
                _txtSceneDescription.Enabled = true;
                _trackRotation.Enabled = true;
                if (_lblSoundName.Text.Length > 0)
                {
                    _btnRemoveSound.Enabled = true;
                 }
                else
                {
                    _btnSound.Enabled = true;
                }


                _btnScenePreview.Visible = true;
                _Panel_Thumb_Container.Visible = true;

                for (int n = 1; n <= i; n++)
                {
                    if (_Pic[n] != null)
                    {
                        _Pic[n].Visible = true;
                    }
                }

                Pic_Click(k);
               

            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        /// <summary>
        /// This copies a chosen sound into the album's audio folder. The album entry itself is
        /// written by writeToXml from the label text.
        /// </summary>
        private void AddSound(object sender, System.EventArgs e)
        {
            try
            {
                // Create does nothing if the folder already exists, so repeated adds reuse the
                // same folder.
                new System.IO.DirectoryInfo(Application.StartupPath + albumPath + @"\PV_Audio").Create();

                System.Windows.Forms.OpenFileDialog findFile = new System.Windows.Forms.OpenFileDialog();
                findFile.Filter = "Sound Files (*.mid)|*.mid|(*.wav)|*.wav|(*.au)|*.au|(*.aif)|*.aif";
                if (findFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The copy is named after the scene number: for scene 5 and a chosen
                    // "rain.wav" the name is "5.wav". Overwrite is on, so adding again replaces
                    // that scene's earlier file with the same extension.
                    string fileName = sRef + System.IO.Path.GetExtension(findFile.FileName);
                    _lblSoundName.Text = fileName;
                    System.IO.File.Copy(findFile.FileName, Application.StartupPath + albumPath + @"\PV_Audio\" + fileName, true);
               
                    _btnSound.Visible = false;
                    _btnRemoveSound.Visible = true;
                }
                findFile.Dispose();
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }

        /// <summary>
        /// Clears the sound for the selected scene in album.pvp at once, without waiting for
        /// writeToXml. The file copied to PV_Audio is left in place.
        /// </summary>
        private void RemoveSound(object sender, System.EventArgs e)
        {
            try
            {
            _lblSoundName.Text = null;
            xml_RW.xml_Scene_Update(Application.StartupPath + @"\temp\album.pvp", sRef, "/Sound", 0, null);
            
            _btnRemoveSound.Visible = false;
            _btnSound.Visible = true;
            }
            catch (Exception ee)
            {
                pvErr.GetException(ee);
            }
        }
        
        /// <summary>
        /// Checks that the name has 3 to 25 characters and the description at most 800. Every check
        /// runs, so input that breaks two rules shows two messages before false is returned.
        /// </summary>
        private bool frmValidate()
        {
            bool isValidate = true;
            if (_txtSceneName.Text.Length < 3)
            {
                MessageBox.Show(this, "Please Enter the Scene Name", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isValidate = false;
            }
            if (_txtSceneName.Text.Length > 25)
            {
                MessageBox.Show(this, "Please Enter the Scene Name below 25 Characters", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isValidate = false;
            }

            if (_txtSceneDescription.Text.Length < 0)
            {
                MessageBox.Show(this, "Please Enter the Scene Description", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isValidate = false;
            }
            if (_txtSceneDescription.Text.Length > 800)
            {
                MessageBox.Show(this, "Scene Description is out of Range", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
                isValidate = false;
            }

            return isValidate;
        }

        /// <summary>
        /// Saves the selected scene for callers outside this class. It does nothing when no scene
        /// has been selected, and when validation fails it only shows the messages.
        /// </summary>
        public void SaveData()
        {
            if (sRef != null)
            {
                if(!frmValidate())
                {
                    return;
                }
                writeToXml();

            }
        }

        /// <summary>
        /// Disposes the controls built in frm360PVScene_Load, then each thumbnail, then the form
        /// itself. It needs frm360PVScene_Load to have run, because these fields are null before
        /// that.
        /// </summary>
        public void dispose()
        {
            
            _TT.Dispose();
            _imgNextDown.Dispose();
            _imgNextUp.Dispose();
            _panelThumbNail.Dispose();
            _PanelSceneTop.Dispose();
            _PanelSceneBottom.Dispose();
            _Panel_Thumb_Container.Dispose();
            _Panel1.Dispose();
            _lblSoundName.Dispose();
            _lblRotation.Dispose();
            _lblSceneDescription.Dispose();
            _lblSceneName.Dispose();
            _txtSceneDescription.Dispose();
            _txtSceneName.Dispose();
            _trackRotation.Dispose();
           _BrowserSceneView.Dispose();
            _btnNext.Dispose();
            _btnPrevious.Dispose();
            _btnSound.Dispose();
            _btnScenePreview.Dispose();
            _btnStopPreview.Dispose();

            // The attribute list is read again so each thumbnail slot is found by its scene
            // number, as in PicDisplay.
            String att = xml_RW.xml_Attribute_List(Application.StartupPath + @"\temp\album.pvp");
            att.Replace(" ", "");
            if (att != null)
            {
                Attr = att.Split('|');
                
                foreach (String attribute in Attr)
                {
                    if (attribute.Length != 0)
                    {
                        
                            i = Convert.ToInt32(attribute);
                            _Pic[i].Dispose();
                        
                    }
                }
            }
            // The form is disposed and closed only after its controls, and a forced collection
            // follows.
            base.Dispose(base.Disposing);
            base.Close();
            System.GC.Collect();
        }
    }
}
