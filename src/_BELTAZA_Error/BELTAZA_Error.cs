/*
 * Turns an exception into a log entry and a modal error dialog. GetException maps the exception's
 * runtime type to a display name and severity through an XML table in the startup folder, appends
 * a line to a log file there, and packs name, severity and text into one '|'-separated string.
 * ErrDisplay splits that string into fields, the Load handler copies them into the text boxes and
 * picks an icon by severity, and the Details button toggles a taller window that shows the full
 * exception text.
 */
using System;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace _BELTAZA_Error
{
	public class PV_Error
	{
		/// <summary>
		/// Any failure while reading the table, writing the log or showing the dialog is rethrown
		/// to the caller.
		/// </summary>
		public void GetException(Exception e)
		{
            string Name = null;
            string Desc = null;
            string Severity = null;
            string msg = null;

            frmDisplayErr frmErr = new frmDisplayErr();

            try
			{
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, DTDs and external entities named in the table are not fetched.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(Application.StartupPath +"\\XML\\BELTAZA_Error.xml");

                XmlNodeList elemNode = xmlDoc.GetElementsByTagName("PVErrorType");
                foreach (XmlNode node in elemNode)
                {
                    // Compares against the full type name, such as System.NullReferenceException,
                    // so table entries must use that form.
                    if (node.InnerText == e.GetType().ToString())
                    {
                        // The display name and severity must be the two elements right after the
                        // matching PVErrorType, in that order; a missing sibling throws.
                        Name = node.NextSibling.InnerText;
                        Severity = node.NextSibling.NextSibling.InnerText;
                        break;
                    }
                }
                // Types not in the table show their full type name with severity "1", the warning
                // icon.
                if (Name == null)
                {
                    Name = e.GetType().ToString();
                    Severity = "1";
                }

                // Holds the message and the stack trace, which also fill the details box.
                Desc = e.ToString();

                // AppendText creates the log file if it does not exist yet.
                TextWriter tw = File.AppendText(Application.StartupPath + "\\PVErrorLog.txt");
                // DateTime.Today has no time of day, so entries carry only the date.
                tw.WriteLine(DateTime.Today + "  -  " + Name + "  -  " + Desc);
                tw.WriteLine();
                tw.Flush();
                tw.Close();

                // ErrDisplay reads these fields back by position after splitting on '|', so Name
                // and Severity must not contain '|'.
                msg = Name + "|" + Severity + "|" + Desc;

                // Must match the display name in the XML table exactly; this error is logged but
                // gets no dialog.
                if (Name != "Reference to Null")
                {
                    frmErr.ErrDisplay(msg);
                    frmErr.ShowDialog();
                }
                // Runs whether or not the dialog was shown.
                frmErr.Dispose();
			}
			catch(System.Exception er)
			{
				throw er; 
			}
		}
    }
    public class frmDisplayErr : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnDetails;
        private System.Windows.Forms.Panel PanelUser;
        private System.Windows.Forms.TextBox txtDetail;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.PictureBox PicIcon;

        /// <summary>
        /// These three fields carry the data from ErrDisplay to the Load handler.
        /// </summary>
        public string usrText;
        public string usrDetails;
        public string iconRef;

        private System.ComponentModel.Container components = null;

        public frmDisplayErr()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose (disposing);
            // Forces a full collection each time the form is disposed.
            GC.Collect();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The form starts 91 pixels tall, so txtDetail at y 106 lies below the visible area until
        /// Details enlarges the window. txtUser is not added to the form here; Load puts it in
        /// PanelUser.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Cursor.Show();
            this.PanelUser = new System.Windows.Forms.Panel();
            this.PicIcon = new System.Windows.Forms.PictureBox();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.txtDetail = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // PanelUser
            // 
            this.PanelUser.Location = new System.Drawing.Point(40, 13);
            this.PanelUser.Name = "PanelUser";
            this.PanelUser.Size = new System.Drawing.Size(232, 64);
            this.PanelUser.TabIndex = 0;
            // 
            // PicIcon
            // 
            this.PicIcon.Location = new System.Drawing.Point(7, 9);
            this.PicIcon.Name = "PicIcon";
            this.PicIcon.Size = new System.Drawing.Size(35, 35);
            this.PicIcon.TabIndex = 2;
            this.PicIcon.TabStop = false;
            // 
            // txtUser
            // 
            this.txtUser.BackColor = System.Drawing.SystemColors.Control;
            this.txtUser.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUser.Location = new System.Drawing.Point(5, 5);
            this.txtUser.Multiline = true;
            this.txtUser.Name = "txtUser";
            this.txtUser.ReadOnly = true;
            this.txtUser.Size = new System.Drawing.Size(207, 100);
            this.txtUser.TabIndex = 1;
            this.txtUser.Text = "";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(280, 16);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnDetails
            // 
            this.btnDetails.Location = new System.Drawing.Point(280, 48);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(72, 23);
            this.btnDetails.TabIndex = 2;
            this.btnDetails.Text = "Details >>";
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // txtDetail
            // 
            this.txtDetail.BackColor = System.Drawing.SystemColors.Control;
            this.txtDetail.Location = new System.Drawing.Point(14, 106);
            this.txtDetail.Multiline = true;
            this.txtDetail.Name = "txtDetail";
            this.txtDetail.ReadOnly = true;
            this.txtDetail.Size = new System.Drawing.Size(313, 174);
            this.txtDetail.TabIndex = 3;
            this.txtDetail.Text = "";
            // 
            // frmDisplayErr
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.ClientSize = new System.Drawing.Size(358, 91);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.PanelUser);
            this.Controls.Add(this.txtDetail);
            this.Controls.Add(this.PicIcon);
			
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "frmDisplayErr";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "galroTia";
            this.Load += new System.EventHandler(this.frmDisplayErr_Load);
            this.ResumeLayout(false);
            this.TopMost = true;
        }
        #endregion

        public void ErrDisplay(string ExceptionStr)
        {
            try
            {
                this.usrText = null;
                this.usrDetails = null;
                this.iconRef = null;

                // Needs at least three fields; fewer throws, and the error is shown in a message
                // box.
                string[] strArray = ExceptionStr.Split(new Char[] { '|' });
                // The counter is unused, so every pass assigns the same three fields.
                for(int i=0; i <= strArray.Length; i++)
                {
                    this.usrText = strArray[0];
                    // A '|' inside the exception text splits it further, so the details keep only
                    // the text before that '|'.
                    this.usrDetails = strArray[2];
                    this.iconRef = strArray[1];
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.ToString());
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            // The dialog counts as expanded only at a height of exactly 325; any other height
            // expands it.
            if(ActiveForm.Height != 325)
            {
                // Expanding to 325 pixels brings txtDetail, which starts at y 106, into view;
                // collapsing to 125 hides it again.
                ActiveForm.Size = new Size(400, 325);
                btnDetails.Text = "<< Details";
                txtDetail.Show();
            }
            else
            {
                ActiveForm.Size = new Size(400, 125);
                btnDetails.Text = "Details>>";
                txtDetail.Hide();
            }
        }

        /// <summary>
        /// Reads the fields set by ErrDisplay, so that call must come before ShowDialog.
        /// </summary>
        private void frmDisplayErr_Load(object sender, EventArgs e)
        {
            txtUser.Text = this.usrText;
            txtDetail.Text = this.usrDetails;
            // Adding the box here makes its location (5, 5) relative to the panel, not the form.
            PanelUser.Controls.Add(txtUser);
            
            // Only "0", "1" and "2" pick an icon; any other value leaves the box empty.
            if(this.iconRef == "0")
            {
                PicIcon.Image = Image.FromFile(Application.StartupPath +"/icons/Error.ico");
            }
            if(this.iconRef == "1")
            {
                PicIcon.Image = Image.FromFile(Application.StartupPath +"/icons/Warning.ico");
            }
            if(this.iconRef == "2")
            {
                PicIcon.Image = Image.FromFile(Application.StartupPath +"/icons/Information.ico");
            }
        }
    }
}
