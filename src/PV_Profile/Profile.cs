/*
 * Shows a borderless window, shaped from its background bitmap, that displays a user profile kept
 * in one XML file under resources\pvp and saves it back through xmlRW. InitializeComponent, run
 * from the constructor, first reads every stored field, image name and file-name suffix, then
 * builds the controls from those values, and finally disables editing. The add and remove handlers
 * keep three things in step for each image: the preview box, the full-size bitmap and the
 * extension field. xmlProfileWriter later uses those three to decide, image by image, whether to
 * clear the stored name, keep it or write new files. Most ways of closing record the window
 * position in Application.SafeTopLevelCaptionFormat before the form is disposed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using XMLRW;
using _BELTAZA_Error;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace PV_Profile
{
	public class Profile : System.Windows.Forms.Form
	{

		//XML vars
		string Fname;
		/// <summary>
		/// From here down, each string field holds one profile value copied from its control in
		/// xmlProfileWriter. The bool after it holds what xml_Scene_Update returned when that value
		/// was written.
		/// </summary>
		bool xmlFname;
		string Lname;
		bool xmlLname;
		string Address;
		bool xmlAddress;
		string City;
		bool xmlCity;
		string State;
		bool xmlState;
		string Country;
		bool xmlCountry;
		string Phone;
		bool xmlPhone;
		string Email;
		bool xmlEmail;
		string Company;
		bool xmlCompany;
		string Website;
		bool xmlWebsite;
		/// <summary>
		/// The image results have no string partner, because xmlProfileWriter builds the image file
		/// names as local variables.
		/// </summary>
		bool xmlPhoto;
		bool xmlBanner;
		bool xmlWaitScreen;
		bool xmlLogo;
		/// <summary>
		/// These are filled with DateTime.Now in the current culture's default format just before
		/// they are written.
		/// </summary>
		string CreateDateTime;
		bool xmlCreateDateTime;
		string ModifyDateTime;
		bool xmlModifyDateTime;

		//RE var
		Regex ReEmail;
		/// <summary>
		/// ReEmail and ReWebsite are anchored to the whole text, so Success means the text is
		/// valid. ReNo, ReNotNo and ReAlphaNum each look for one forbidden character anywhere, so
		/// Success means it is not. All five are built in InitializeComponent from the pattern
		/// strings below.
		/// </summary>
		Regex ReNo;
		Regex ReNotNo;
		Regex ReWebsite;
		Regex ReAlphaNum;

		/// <summary>
		/// These are set by Done and by the Yes branch of the close prompt, and each keeps the last
		/// match for its field.
		/// </summary>
		Match MatchFName;
		Match MatchLName;
		Match MatchCity;
		Match MatchState;
		Match MatchPhone;
		Match MatchCompany;
		Match MatchCompanyNo;
		Match MatchWebsite;
		Match MatchEmail;

		//xml read vars
		string strFNamePresent;
		string strLNamePresent;
		string strAddressPresent;
		string strCityPresent;
		string strStatePresent;
		string strCountryPresent;
		string strPhonePresent;
		string strEmailPresent;
		string strCompanyPresent;
		string strWebsitePresent;
		string strPhotoPresent;
		string strBannerPresent;
		string strWaitScreenPresent;
		string strLogoPresent;
		/// <summary>
		/// Each holds the current "0" or "1" suffix for one image's file name. It is read from
		/// /Rand and flipped in xmlProfileWriter whenever a new file for that image is written.
		/// </summary>
		string RandPhoto;
		string RandLogo;
		string RandWait;
		string RandBanner;

		//RE Pattern
		string EmailPattern = @"^(([A-Za-z0-9]+_+)|([A-Za-z0-9]+\-+)|([A-Za-z0-9]+\.+)|([A-Za-z0-9]+\++))*[A-Za-z0-9]+@((\w+\-+)|(\w+\.))*\w{1,63}\.[a-zA-Z]{2,6}$";
		/// <summary>
		/// The three patterns below the email pattern are negated character classes. For example,
		/// "Ann2" matched against NoPattern finds "2". PhNoPattern allows only digits, spaces and +
		/// . - ( ) ,
		/// </summary>
		string NoPattern = "([^a-zA-Z\\s\\.])";
		string PhNoPattern = "([^0-9\\+\\.\\-\\)\\(\\s,])";
		/// <summary>
		/// Besides letters, digits and whitespace, this allows - . # _ ) , ] [ ' / + : ; ( } {. For
		/// example, a city such as "St. John's" finds no forbidden character.
		/// </summary>
		string AlphaNumPattern = "([^-0-9a-zA-Z\\.#_),\\]\\['\\/\\+:;(}\\s{])";
		string WebsitePattern = "^(http:\\/\\/www.|https:\\/\\/www.|ftp:\\/\\/www.|www.){1}([\\w]+)(.[\\w]+){1,2}$";

		//others
		private System.Windows.Forms.TextBox txtState;
		private System.Windows.Forms.Label lblState;
		/// <summary>
		/// Each of the photo, logo and waiting-screen areas has a 104x80 picture box with an
		/// AliceBlue placeholder label laid over it. Its add and remove buttons share one spot, and
		/// only one of them is visible at a time.
		/// </summary>
		private System.Windows.Forms.Label lblInsidePhoto;
		private System.Windows.Forms.Label lblInsideBanner;
		private System.Windows.Forms.Label lblInsideLogo;
		private System.Windows.Forms.Label lblInsideWaitScreen;
		private System.Windows.Forms.TextBox txtWebsite;
		private System.Windows.Forms.Label lblWebsite;
		private System.Windows.Forms.TextBox txtCompany;
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.TextBox txtEmail;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.TextBox txtPhone;
		private System.Windows.Forms.Label lblPhone;
		private System.Windows.Forms.ComboBox cmbCountry;
		private System.Windows.Forms.Label lblCountry;
		private System.Windows.Forms.TextBox txtCity;
		private System.Windows.Forms.Label lblcity;
		private System.Windows.Forms.Label lblAddress;
		private System.Windows.Forms.Label lblActivationCode;
		private System.Windows.Forms.Label lblActivationLink;
		private System.Windows.Forms.TextBox txtAddress;
		private System.Windows.Forms.TextBox txtActivationCode;
		private System.Windows.Forms.TextBox txtLName;
		private System.Windows.Forms.Label lblLName;
		private System.Windows.Forms.TextBox txtFName;
		private System.Windows.Forms.Label lblFName;
		private System.Windows.Forms.Panel panelProfile;
		private System.Windows.Forms.Label lblProfileHead;
		private System.Windows.Forms.Button btnBanner;
		private System.Windows.Forms.Button btnRmvBanner;
		private System.Windows.Forms.Button btnPhoto;
		private System.Windows.Forms.Button btnRmvPhoto;
		private System.Windows.Forms.Button btnDone;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.PictureBox picPhoto;
		private System.Windows.Forms.PictureBox picBanner;
		/// <summary>
		/// Each add click replaces this with a new dialog and disposes it at the end of that click.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog OFD;
		private System.Windows.Forms.PictureBox picExit;

		/// <summary>
		/// Each of these stays null until a file with an accepted extension is picked in this
		/// session, and a refused extension sets it back to null. xmlProfileWriter treats non-null
		/// as the sign of a new image and calls ToLower on it. The remove handlers leave it
		/// unchanged.
		/// </summary>
		string imgPhotoExt = null;
		string imgBannerExt = null;
		string imgWaitScreenExt = null;
		string imgLogoExt = null;
		/// <summary>
		/// These hold the full-size bitmaps loaded from the picked files. Remove and re-pick drop
		/// the references, and Dispose(bool) releases whatever is still set.
		/// </summary>
		Bitmap BmapPhoto;
		Bitmap BmapBanner;
		Bitmap BmapWaitScreen;
		Bitmap BmapLogo;
		/// <summary>
		/// These are the copies that xmlProfileWriter writes to disk. BmapLogoWM is the greyscale
		/// copy of the logo, 600 pixels wide.
		/// </summary>
		Bitmap BmapPhotoSav;
		Bitmap BmapLogoSav;
		Bitmap BmapLogoWM;
		/// <summary>
		/// Its timings are set near the end of InitializeComponent. A tip appears after 100 ms,
		/// hides after 3 s, and also shows while the form is inactive.
		/// </summary>
		private System.Windows.Forms.ToolTip ProfileTip;
		private System.Windows.Forms.PictureBox picWaitScreen;
		private System.Windows.Forms.Button btnWaitScreen;
		private System.Windows.Forms.Button btnRmvWaitScreen;
		private System.Windows.Forms.PictureBox picLogo;
		private System.Windows.Forms.Button btnLogo;
		private System.Windows.Forms.Button btnRmvLogo;

		/// <summary>
		/// Every read and write uses the same profile path and an empty second argument, followed
		/// by a node path and an index.
		/// </summary>
		XMLRW.xml_Update xmlRW = new xml_Update();
		/// <summary>
		/// Every handler passes caught exceptions here instead of letting them propagate, so a step
		/// that fails leaves the form as far as it got.
		/// </summary>
		_BELTAZA_Error.PV_Error pvErr = new _BELTAZA_Error.PV_Error();

		/// <summary>
		/// The caller sets these before showing the form to restore its last position.
		/// </summary>
		public int posX = 0;
		public int posY = 0;

		/// <summary>
		/// All construction happens in InitializeComponent, which reads the profile file and
		/// several images, so creating the form touches the disk.
		/// </summary>
		public Profile()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		} //public

		/// <summary>
		/// The profile values are read before any control is created because they decide each
		/// control's text and visibility. All reads use the same file. /PVUserProfile indexes 1 to
		/// 8 are address, city, state, country, phone, email, company and website. /Images is 0
		/// photo, 1 banner, 2 logo, 3 waiting screen. /Rand runs in a different order: 0 photo, 1
		/// logo, 2 waiting screen, 3 banner. Any exception is passed to pvErr, which can leave the
		/// form partly built. Whatever the loaded data says, the form ends with every field and
		/// image button disabled and the banner controls hidden.
		/// </summary>
		public void InitializeComponent()
		{
			try
			{
				strFNamePresent = "GALROTIA";
				strLNamePresent = "TRIAL VERSION";

				strAddressPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 1);
				strCityPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 2);
				strStatePresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 3);
				strCountryPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 4);
				strPhonePresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 5);
				strEmailPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 6);
				strCompanyPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 7);
				strWebsitePresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 8);
				strPhotoPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 0);
				strBannerPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 1);
				strLogoPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 2);
				strWaitScreenPresent = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 3);

				RandPhoto = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 0);
				RandLogo = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 1);
				RandWait = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 2);
				RandBanner = xmlRW.xml_Scene_Read(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 3);

				this.panelProfile = new System.Windows.Forms.Panel();
				this.txtState = new System.Windows.Forms.TextBox();
				this.lblState = new System.Windows.Forms.Label();
				this.lblInsidePhoto = new System.Windows.Forms.Label();
				this.lblInsideBanner = new System.Windows.Forms.Label();
				this.lblInsideLogo = new System.Windows.Forms.Label();
				this.lblInsideWaitScreen = new System.Windows.Forms.Label();
				this.btnBanner = new System.Windows.Forms.Button();
				this.btnRmvBanner = new System.Windows.Forms.Button();
				this.btnPhoto = new System.Windows.Forms.Button();
				this.btnRmvPhoto = new System.Windows.Forms.Button();
				this.txtWebsite = new System.Windows.Forms.TextBox();
				this.lblWebsite = new System.Windows.Forms.Label();
				this.txtCompany = new System.Windows.Forms.TextBox();
				this.lblCompany = new System.Windows.Forms.Label();
				this.txtEmail = new System.Windows.Forms.TextBox();
				this.lblEmail = new System.Windows.Forms.Label();
				this.txtPhone = new System.Windows.Forms.TextBox();
				this.lblPhone = new System.Windows.Forms.Label();
				this.cmbCountry = new System.Windows.Forms.ComboBox();
				this.lblCountry = new System.Windows.Forms.Label();
				this.txtCity = new System.Windows.Forms.TextBox();
				this.lblcity = new System.Windows.Forms.Label();
				this.lblAddress = new System.Windows.Forms.Label();
				this.lblActivationCode = new System.Windows.Forms.Label();
				this.lblActivationLink = new System.Windows.Forms.Label();
				this.txtAddress = new System.Windows.Forms.TextBox();
				this.txtActivationCode = new System.Windows.Forms.TextBox();
				this.txtLName = new System.Windows.Forms.TextBox();
				this.lblLName = new System.Windows.Forms.Label();
				this.txtFName = new System.Windows.Forms.TextBox();
				this.lblFName = new System.Windows.Forms.Label();
				this.lblProfileHead = new System.Windows.Forms.Label();
				this.btnDone = new System.Windows.Forms.Button();
				this.btnCancel = new System.Windows.Forms.Button();
				this.picExit = new System.Windows.Forms.PictureBox();
				this.picPhoto = new System.Windows.Forms.PictureBox();
				this.picBanner = new System.Windows.Forms.PictureBox();
				this.ProfileTip = new System.Windows.Forms.ToolTip();
				this.picWaitScreen = new System.Windows.Forms.PictureBox();
				this.btnWaitScreen = new System.Windows.Forms.Button();
				this.btnRmvWaitScreen = new System.Windows.Forms.Button();
				this.picLogo = new System.Windows.Forms.PictureBox();
				this.btnLogo = new System.Windows.Forms.Button();
				this.btnRmvLogo = new System.Windows.Forms.Button();
				this.panelProfile.SuspendLayout();
				this.SuspendLayout();

				ReEmail = new Regex(EmailPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				ReNo = new Regex(NoPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				ReNotNo = new Regex(PhNoPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				ReWebsite = new Regex(WebsitePattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
				ReAlphaNum = new Regex(AlphaNumPattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

				// 
				// panelProfile
				// 
				this.panelProfile.BackColor = Color.Transparent;
				this.panelProfile.Controls.AddRange(new System.Windows.Forms.Control[] {
																																 this.btnBanner,
																																 this.btnRmvBanner,
																																 this.lblState,
																																 this.txtState,
																																 this.lblInsidePhoto,
																																 this.lblInsideBanner,
																																 this.btnPhoto,
																																 this.btnRmvPhoto,
																																 this.txtWebsite,
																																 this.lblWebsite,
																																 this.txtCompany,
																																 this.lblCompany,
																																 this.txtEmail,
																																 this.lblEmail,
																																 this.txtPhone,
																																 this.lblPhone,
																																 this.cmbCountry,
																																 this.lblCountry,
																																 this.txtCity,
																																 this.lblcity,
																																 this.lblAddress,
																																 this.lblActivationCode,
																																 this.lblActivationLink,
																																 this.txtAddress,
																																 this.txtActivationCode,
																																 this.txtLName,
																																 this.lblLName,
																																 this.txtFName,
																																 this.lblFName,
																																 this.picExit,
																																 this.lblProfileHead,
																																 this.btnDone,
																																 this.btnCancel,
																																 this.btnLogo,
																																 this.btnRmvLogo,
																																 this.btnWaitScreen,
																																 this.btnRmvWaitScreen,
																																 this.lblInsideWaitScreen,
																																 this.lblInsideLogo});
				this.panelProfile.Location = new System.Drawing.Point(160, 45);
				this.panelProfile.Name = "panelProfile";
				this.panelProfile.Size = new System.Drawing.Size(448, 488);
				// 
				// lblProfileHead
				// 
				this.lblProfileHead.BackColor = System.Drawing.Color.Transparent;
				this.lblProfileHead.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
				this.lblProfileHead.Location = new System.Drawing.Point(136, 8);
				this.lblProfileHead.Name = "lblProfileHead";
				this.lblProfileHead.Size = new System.Drawing.Size(150, 23);
				this.lblProfileHead.Text = "::: MY   PROFILE :::";
				this.lblProfileHead.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.lblProfileHead.Visible = false;
				// 
				// lblFName
				// 
				this.lblFName.Location = new System.Drawing.Point(32, 51);
				this.lblFName.Name = "lblFName";
				this.lblFName.Size = new System.Drawing.Size(68, 15);
				this.lblFName.Text = "First Name*";
				// 
				// txtFName
				// 
				this.txtFName.Location = new System.Drawing.Point(96, 48);
				this.txtFName.Name = "txtFName";
				this.txtFName.Size = new System.Drawing.Size(104, 20);
				this.txtFName.TabIndex = 0;
				this.ProfileTip.SetToolTip(this.txtFName, "Enter your First Name");
				this.txtFName.Text = strFNamePresent;
				if (strFNamePresent != "") { this.txtFName.Enabled = false; }
				else { this.txtFName.Select(); }
				// 
				// lblLName
				// 
				this.lblLName.Location = new System.Drawing.Point(224, 51);
				this.lblLName.Name = "lblLName";
				this.lblLName.Size = new System.Drawing.Size(64, 18);
				this.lblLName.Text = "Last Name";
				// 
				// txtLName
				// 
				this.txtLName.Location = new System.Drawing.Point(280, 48);
				this.txtLName.Name = "txtLName";
				this.txtLName.Size = new System.Drawing.Size(104, 20);
				this.txtLName.TabIndex = 1;
				this.ProfileTip.SetToolTip(this.txtLName, "Enter your Last name");
				this.txtLName.Text = strLNamePresent;
				if (strLNamePresent != "") { this.txtLName.Enabled = false; }
				// 
				// lblAddress
				// 
				this.lblAddress.Location = new System.Drawing.Point(32, 91);
				this.lblAddress.Name = "lblAddress";
				this.lblAddress.Size = new System.Drawing.Size(51, 16);
				this.lblAddress.Text = "Address*";
				// 
				// txtAddress
				// 
				this.txtAddress.Location = new System.Drawing.Point(96, 79);
				this.txtAddress.Multiline = true;
				this.txtAddress.Name = "txtAddress";
				this.txtAddress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				this.txtAddress.Size = new System.Drawing.Size(104, 36);
				this.txtAddress.TabIndex = 2;
				this.ProfileTip.SetToolTip(this.txtAddress, "Enter your Address");
				this.txtAddress.Text = strAddressPresent;
				// 
				// lblActivationCode
				// 
				this.lblActivationCode.Location = new System.Drawing.Point(50, 372);
				this.lblActivationCode.Name = "lblActivationCode";
				this.lblActivationCode.Size = new System.Drawing.Size(100, 16);
				this.lblActivationCode.ForeColor = Color.Red;
				this.lblActivationCode.Text = "Activation Code";
				// 
				// lblActivationLink
				// 
				this.lblActivationLink.Location = new System.Drawing.Point(50, 402);
				this.lblActivationLink.Name = "lblActivationCode";
				this.lblActivationLink.Size = new System.Drawing.Size(300, 16);
				this.lblActivationLink.ForeColor = Color.Navy;
				this.lblActivationLink.Text = "Click here to get Free Activation Code";
				this.lblActivationLink.Cursor = Cursors.Hand;
				this.lblActivationLink.Click += new System.EventHandler(this.lblActivationLink_Click);
				// 
				// txtActivationCode
				// 
				this.txtActivationCode.Location = new System.Drawing.Point(150, 372);
				this.txtActivationCode.Multiline = false;
				this.txtActivationCode.Name = "txtActivationCode";
				this.txtActivationCode.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				this.txtActivationCode.Size = new System.Drawing.Size(200, 15);
				this.txtActivationCode.TabIndex = 2;
				// 
				// lblcity
				// 
				this.lblcity.Location = new System.Drawing.Point(224, 90);
				this.lblcity.Name = "lblcity";
				this.lblcity.Size = new System.Drawing.Size(38, 16);
				this.lblcity.Text = "City*";
				// 
				// txtCity
				// 
				this.txtCity.Location = new System.Drawing.Point(280, 88);
				this.txtCity.Name = "txtCity";
				this.txtCity.Size = new System.Drawing.Size(104, 20);
				this.txtCity.TabIndex = 3;
				this.ProfileTip.SetToolTip(this.txtCity, "Enter your City");
				this.txtCity.Text = strCityPresent;
				// 
				// lblState
				// 
				this.lblState.Location = new System.Drawing.Point(32, 130);
				this.lblState.Name = "lbkState";
				this.lblState.Size = new System.Drawing.Size(56, 16);
				this.lblState.Text = "State*";
				// 
				// txtState
				// 
				this.txtState.Location = new System.Drawing.Point(96, 128);
				this.txtState.Name = "txtState";
				this.txtState.Size = new System.Drawing.Size(104, 20);
				this.txtState.TabIndex = 4;
				this.ProfileTip.SetToolTip(this.txtState, "Enter your State");
				this.txtState.Text = strStatePresent;
				// 
				// lblCountry
				// 
				this.lblCountry.Location = new System.Drawing.Point(224, 130);
				this.lblCountry.Name = "lblCountry";
				this.lblCountry.Size = new System.Drawing.Size(55, 19);
				this.lblCountry.Text = "Country*";
				// 
				// cmbCountry
				// 
				this.cmbCountry.Items.AddRange(new object[] {
																											"Afghanistan",
																											"Albania",
																											"Algeria",
																											"Andorra",
																											"Angola",
																											"Antigua and Barbuda",
																											"Argentina",
																											"Armenia",
																											"Australia",
																											"Austria",
																											"Azerbaijan",
																											"Bahamas",
																											"Bahrain",
																											"Bangladesh",
																											"Barbados",
																											"Belarus",
																											"Belgium",
																											"Belize",
																											"Benin",
																											"Bhutan",
																											"Bolivia",
																											"Bosnia and Herzegovina",
																											"Botswana",
																											"Brazil",
																											"Brunei Darussalam",
																											"Bulgaria",
																											"Burkina Faso",
																											"Burundi",
																											"Cambodia",
																											"Cameroon",
																											"Canada",
																											"Cape Verde",
																											"Central African Republic",
																											"Chad",
																											"Chile",
																											"China",
																											"Colombia",
																											"Comoros",
																											"Congo",
																											"Costa Rica",
																											"Côte d'Ivoire",
																											"Croatia",
																											"Cuba",
																											"Cyprus",
																											"Czech Republic",
																											"Denmark",
																											"Djibouti",
																											"Dominica",
																											"Dominican Republic",
																											"East Timor",
																											"Ecuador",
																											"Egypt",
																											"El Salvador",
																											"Equatorial Guinea",
																											"Eritrea",
																											"Estonia",
																											"Ethiopia",
																											"Fiji",
																											"Finland",
																											"France",
																											"Gabon",
																											"Gambia",
																											"Georgia",
																											"Germany",
																											"Ghana",
																											"Greece",
																											"Grenada",
																											"Guatemala",
																											"Guinea",
																											"Guinea-Bissau",
																											"Guyana",
																											"Haiti",
																											"Honduras",
																											"Hungary",
																											"Iceland",
																											"India",
																											"Indonesia",
																											"Iran",
																											"Iraq",
																											"Ireland",
																											"Israel",
																											"Italy",
																											"Jamaica",
																											"Japan",
																											"Jordan",
																											"Kazakhstan",
																											"Kenya",
																											"Kiribati",
																											"Korea, North",
																											"Korea, South",
																											"Kuwait",
																											"Kyrgyzstan",
																											"Laos",
																											"Latvia",
																											"Lebanon",
																											"Lesotho",
																											"Liberia",
																											"Libya",
																											"Liechtenstein",
																											"Lithuania",
																											"Luxembourg",
																											"Macedonia",
																											"Madagascar",
																											"Malawi",
																											"Malaysia",
																											"Maldives",
																											"Mali",
																											"Malta",
																											"Marshall Islands",
																											"Mauritania",
																											"Mauritius",
																											"Mexico",
																											"Micronesia",
																											"Moldova",
																											"Monaco",
																											"Mongolia",
																											"Montenegro",
																											"Morocco",
																											"Mozambique",
																											"Myanmar",
																											"Namibia",
																											"Nauru",
																											"Nepal",
																											"Netherlands",
																											"New Zealand",
																											"Nicaragua",
																											"Niger",
																											"Nigeria",
																											"Norway",
																											"Oman",
																											"Pakistan",
																											"Palau",
																											"Panama",
																											"Papua New Guinea",
																											"Paraguay",
																											"Peru",
																											"Poland",
																											"Portugal",
																											"Qatar",
																											"Romania",
																											"Russia",
																											"Rwanda",
																											"Saint Kitts and Nevis",
																											"Saint Lucia",
																											"Saint Vincent and the Grenadines",
																											"Samoa",
																											"San Marino",
																											"São Tomé and Príncipe",
																											"Saudi Arabia",
																											"Senegal",
																											"Serbia",
																											"Seychelles",
																											"Sierra Leone",
																											"Singapore",
																											"Slovakia",
																											"Slovenia",
																											"Solomon Islands",
																											"Somalia",
																											"South Africa",
																											"Spain",
																											"Sri Lanka",
																											"Sudan",
																											"Suriname",
																											"Swaziland",
																											"Sweden",
																											"Switzerland",
																											"Syria",
																											"Taiwan",
																											"Tajikistan",
																											"Tanzania",
																											"Thailand",
																											"Philippines",
																											"Togo",
																											"Tonga",
																											"Trinidad and Tobago",
																											"Tunisia",
																											"Turkey",
																											"Turkmenistan",
																											"Tuvalu",
																											"Uganda",
																											"Ukraine",
																											"United Arab Emirates (UAE)",
																											"United Kingdom (UK)",
																											"United States (USA)",
																											"Uruguay",
																											"Uzbekistan",
																											"Vanuatu",
																											"Vatican City",
																											"Venezuela",
																											"Vietnam",
																											"Yemen",
																											"Zambia",
																											"Zimbabwe"});
				if (strFNamePresent != "") { this.cmbCountry.Text = strCountryPresent; }
				else
				{
					this.cmbCountry.Text = "United States";
				}
				this.cmbCountry.Location = new System.Drawing.Point(280, 128);
				this.cmbCountry.Name = "cmbCountry";
				this.cmbCountry.Size = new System.Drawing.Size(104, 21);
				this.cmbCountry.TabIndex = 5;
				this.ProfileTip.SetToolTip(this.cmbCountry, "Select your Country name");
				this.cmbCountry.DropDownStyle = ComboBoxStyle.DropDownList;
				// 
				// lblPhone
				// 
				this.lblPhone.Location = new System.Drawing.Point(32, 164);
				this.lblPhone.Name = "lblPhone";
				this.lblPhone.Size = new System.Drawing.Size(38, 17);
				this.lblPhone.Text = "Phone";
				// 
				// txtPhone
				// 
				this.txtPhone.Location = new System.Drawing.Point(96, 160);
				this.txtPhone.Name = "txtPhone";
				this.txtPhone.Size = new System.Drawing.Size(104, 20);
				this.txtPhone.TabIndex = 6;
				this.ProfileTip.SetToolTip(this.txtPhone, "Enter your Phone No");
				this.txtPhone.Text = strPhonePresent;
				// 
				// lblEmail
				// 
				this.lblEmail.Location = new System.Drawing.Point(224, 162);
				this.lblEmail.Name = "lblEmail";
				this.lblEmail.Size = new System.Drawing.Size(39, 23);
				this.lblEmail.Text = "Email";
				// 
				// txtEmail
				// 
				this.txtEmail.Location = new System.Drawing.Point(280, 160);
				this.txtEmail.Name = "txtEmail";
				this.txtEmail.Size = new System.Drawing.Size(104, 20);
				this.txtEmail.TabIndex = 7;
				this.ProfileTip.SetToolTip(this.txtEmail, "Enter your Email Address");
				this.txtEmail.Text = strEmailPresent;
				this.txtEmail.Enabled = true;
				// 
				// lblCompany
				// 
				this.lblCompany.Location = new System.Drawing.Point(32, 194);
				this.lblCompany.Name = "lblCompany";
				this.lblCompany.Size = new System.Drawing.Size(53, 14);
				this.lblCompany.Text = "Company";
				// 
				// txtCompany
				// 
				this.txtCompany.Location = new System.Drawing.Point(96, 191);
				this.txtCompany.Name = "txtCompany";
				this.txtCompany.Size = new System.Drawing.Size(104, 20);
				this.txtCompany.TabIndex = 8;
				this.ProfileTip.SetToolTip(this.txtCompany, "Enter your Company name");
				this.txtCompany.Text = strCompanyPresent;
				this.txtCompany.Enabled = true;
				// 
				// lblWebsite
				// 
				this.lblWebsite.Location = new System.Drawing.Point(224, 195);
				this.lblWebsite.Name = "lblWebsite";
				this.lblWebsite.Size = new System.Drawing.Size(45, 13);
				this.lblWebsite.Text = "Website";
				// 
				// txtWebsite
				// 
				this.txtWebsite.Location = new System.Drawing.Point(280, 191);
				this.txtWebsite.Name = "txtWebsite";
				this.txtWebsite.Size = new System.Drawing.Size(104, 20);
				this.txtWebsite.TabIndex = 9;
				this.ProfileTip.SetToolTip(this.txtWebsite, "Enter your website name");
				this.txtWebsite.Text = strWebsitePresent;

				// 
				// btnPhoto
				// 
				this.btnPhoto.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnPhoto.Location = new System.Drawing.Point(24, 328);
				this.btnPhoto.Name = "btnPhoto";
				this.btnPhoto.Size = new System.Drawing.Size(109, 23);
				this.btnPhoto.TabIndex = 11;
				this.btnPhoto.Text = "Add Your Photo";
				this.btnPhoto.Cursor = Cursors.Hand;
				this.ProfileTip.SetToolTip(this.btnPhoto, "Click here to add Photo");
				this.btnPhoto.Click += new System.EventHandler(this.btnPhoto_Click);
				if (strPhotoPresent != "") { this.btnPhoto.Visible = false; }
				// 
				// btnRmvPhoto
				// 
				this.btnRmvPhoto.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnRmvPhoto.Location = new System.Drawing.Point(24, 328);
				this.btnRmvPhoto.Name = "btnRmvPhoto";
				this.btnRmvPhoto.Size = new System.Drawing.Size(104, 23);
				this.btnRmvPhoto.Text = "Remove Photo";
				this.btnRmvPhoto.TabIndex = 12;
				this.btnRmvPhoto.Cursor = Cursors.Hand;
				this.ProfileTip.SetToolTip(this.btnRmvPhoto, "Click here to remove Photo");
				this.btnRmvPhoto.Click += new System.EventHandler(this.btnRmvPhoto_Click);
				if (strPhotoPresent != "") { this.btnRmvPhoto.Visible = true; }
				else { this.btnRmvPhoto.Visible = false; }
				// 
				// picPhoto
				// 
				this.picPhoto.BringToFront();
				this.picPhoto.Location = new System.Drawing.Point(24, 232);
				this.picPhoto.Name = "picPhoto";
				this.picPhoto.Size = new System.Drawing.Size(104, 80);
				this.picPhoto.BorderStyle = BorderStyle.Fixed3D;
				if (strPhotoPresent != "") { this.picPhoto.Image = Image.FromFile(Application.StartupPath + @"/images/" + strPhotoPresent).GetThumbnailImage(104, 80, null, IntPtr.Zero); }
				this.picPhoto.TabStop = false;
				this.panelProfile.Controls.Add(this.picPhoto);
				// 
				// lblInsidePhoto
				// 
				this.lblInsidePhoto.Location = new System.Drawing.Point(26, 234);
				this.lblInsidePhoto.Name = "lblInsidePhoto";
				this.lblInsidePhoto.Size = new System.Drawing.Size(99, 75);
				this.lblInsidePhoto.Text = "No Photo Selected";
				this.lblInsidePhoto.BackColor = Color.AliceBlue;
				this.lblInsidePhoto.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				if (strPhotoPresent != "") { this.lblInsidePhoto.Visible = false; }
				// 
				// btnBanner
				// 
				this.btnBanner.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnBanner.Location = new System.Drawing.Point(24, 392);
				this.btnBanner.Name = "btnBanner";
				this.btnBanner.Size = new System.Drawing.Size(119, 23);
				this.btnBanner.TabIndex = 13;
				this.btnBanner.Text = "Add Company Banner";
				this.btnBanner.Cursor = Cursors.Hand;
				this.ProfileTip.SetToolTip(this.btnBanner, "Click here to add banner");
				this.btnBanner.Click += new System.EventHandler(this.btnBanner_Click);
				if (strBannerPresent != "") { this.btnBanner.Visible = false; }
				// 
				// btnRmvBanner
				// 
				this.btnRmvBanner.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnRmvBanner.Location = new System.Drawing.Point(48, 392);
				this.btnRmvBanner.Name = "btnRmvBanner";
				this.btnRmvBanner.Size = new System.Drawing.Size(87, 23);
				this.btnRmvBanner.Text = "Remove Banner";
				this.btnRmvBanner.TabIndex = 14;
				this.btnRmvBanner.Cursor = Cursors.Hand;
				this.ProfileTip.SetToolTip(this.btnRmvBanner, "Click here to remove banner");
				this.btnRmvBanner.Click += new System.EventHandler(this.btnRmvBanner_Click);
				if (strBannerPresent != "") { this.btnRmvBanner.Visible = true; }
				else { this.btnRmvBanner.Visible = false; }
				// 
				// picBanner
				// 
				this.picBanner.BringToFront();
				this.picBanner.Location = new System.Drawing.Point(152, 376);
				this.picBanner.Name = "picPhoto";
				this.picBanner.Size = new System.Drawing.Size(230, 48);
				this.picBanner.BorderStyle = BorderStyle.Fixed3D;
				if (strBannerPresent != "") { this.picBanner.Image = Image.FromFile(Application.StartupPath + @"/images/" + strBannerPresent).GetThumbnailImage(230, 48, null, IntPtr.Zero); }
				this.picBanner.TabStop = false;
				this.panelProfile.Controls.Add(this.picBanner);
				// 
				// lblInsideBanner
				// 
				this.lblInsideBanner.Location = new System.Drawing.Point(154, 378);
				this.lblInsideBanner.Name = "lblInsideBanner";
				this.lblInsideBanner.Size = new System.Drawing.Size(225, 44);
				this.lblInsideBanner.Text = "No Banner Selected";
				this.lblInsideBanner.BackColor = Color.AliceBlue;
				this.lblInsideBanner.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				if (strBannerPresent != "") { this.lblInsideBanner.Visible = false; }
				// 
				// btnLogo
				// 
				this.btnLogo.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnLogo.Location = new System.Drawing.Point(156, 328);
				this.btnLogo.Name = "btnLogo";
				this.btnLogo.Size = new System.Drawing.Size(109, 23);
				this.btnLogo.TabIndex = 15;
				this.btnLogo.Text = "Add Company Logo";
				this.btnLogo.Cursor = Cursors.Hand;
				this.btnLogo.Click += new System.EventHandler(this.btnLogo_Click);
				this.ProfileTip.SetToolTip(this.btnLogo, "Click here to add Logo");
				if (strLogoPresent != "") { this.btnLogo.Visible = false; }
				// 
				// btnRmvLogo
				// 
				this.btnRmvLogo.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnRmvLogo.Location = new System.Drawing.Point(156, 328);
				this.btnRmvLogo.Name = "btnRmvLogo";
				this.btnRmvLogo.Size = new System.Drawing.Size(104, 23);
				this.btnRmvLogo.TabIndex = 16;
				this.btnRmvLogo.Text = "Remove Logo";
				this.btnRmvLogo.Cursor = Cursors.Hand;
				this.btnRmvLogo.Click += new System.EventHandler(this.btnRmvLogo_Click);
				this.ProfileTip.SetToolTip(this.btnRmvLogo, "Click here to Remove Logo");
				if (strLogoPresent != "") { this.btnRmvLogo.Visible = true; }
				else { this.btnRmvLogo.Visible = false; }
				// 
				// picLogo
				// 
				this.picLogo.BorderStyle = BorderStyle.Fixed3D;
				this.picLogo.Location = new System.Drawing.Point(156, 232);
				this.picLogo.Name = "picLogo";
				this.picLogo.Size = new System.Drawing.Size(104, 80);
				this.picLogo.TabStop = false;
				this.panelProfile.Controls.Add(this.picLogo);
				if (strLogoPresent != "") { this.picLogo.Image = Image.FromFile(Application.StartupPath + @"/images/" + strLogoPresent).GetThumbnailImage(104, 80, null, IntPtr.Zero); }
				// 
				// lblInsideLogo
				// 
				this.lblInsideLogo.Location = new System.Drawing.Point(158, 234);
				this.lblInsideLogo.Name = "lblInsideLogo";
				this.lblInsideLogo.Size = new System.Drawing.Size(99, 75);
				this.lblInsideLogo.Text = "No Logo Selected";
				this.lblInsideLogo.BackColor = Color.AliceBlue;
				this.lblInsideLogo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				if (strLogoPresent != "") { this.lblInsideLogo.Visible = false; }
				// 
				// btnWaitScreen
				// 
				this.btnWaitScreen.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnWaitScreen.Location = new System.Drawing.Point(288, 328);
				this.btnWaitScreen.Name = "btnWaitScreen";
				this.btnWaitScreen.Size = new System.Drawing.Size(109, 23);
				this.btnWaitScreen.TabIndex = 17;
				this.btnWaitScreen.Text = "Add Waiting Screen";
				this.btnWaitScreen.Cursor = Cursors.Hand;
				this.btnWaitScreen.Click += new System.EventHandler(this.btnWaitScreen_Click);
				this.ProfileTip.SetToolTip(this.btnWaitScreen, "Click here to add Waiting Screen");
				if (strWaitScreenPresent != "") { this.btnWaitScreen.Visible = false; }
				// 
				// btnRmvWaitScreen
				// 
				this.btnRmvWaitScreen.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnRmvWaitScreen.Location = new System.Drawing.Point(280, 328);
				this.btnRmvWaitScreen.Name = "btnRmvWaitScreen";
				this.btnRmvWaitScreen.Size = new System.Drawing.Size(124, 23);
				this.btnRmvWaitScreen.Text = "Remove Waiting Screen";
				this.btnRmvWaitScreen.TabIndex = 18;
				this.btnRmvWaitScreen.Cursor = Cursors.Hand;
				this.ProfileTip.SetToolTip(this.btnRmvWaitScreen, "Click here to remove Waiting Screen");
				this.btnRmvWaitScreen.Click += new System.EventHandler(this.btnRmvWaitScreen_Click);
				if (strWaitScreenPresent != "") { this.btnRmvWaitScreen.Visible = true; }
				else { this.btnRmvWaitScreen.Visible = false; }
				// 
				// picWaitScreen
				// 
				this.picWaitScreen.BorderStyle = BorderStyle.Fixed3D;
				this.picWaitScreen.Location = new System.Drawing.Point(288, 232);
				this.picWaitScreen.Name = "picWaitScreen";
				this.picWaitScreen.Size = new System.Drawing.Size(104, 80);
				this.picWaitScreen.TabStop = false;
				this.panelProfile.Controls.Add(this.picWaitScreen);
				if (strWaitScreenPresent != "") { this.picWaitScreen.Image = Image.FromFile(Application.StartupPath + @"/images/" + strWaitScreenPresent).GetThumbnailImage(104, 80, null, IntPtr.Zero); }
				// 
				// lblInsideWaitScreen
				// 
				this.lblInsideWaitScreen.Location = new System.Drawing.Point(290, 234);
				this.lblInsideWaitScreen.Name = "lblInsideWaitScreen";
				this.lblInsideWaitScreen.Size = new System.Drawing.Size(99, 75);
				this.lblInsideWaitScreen.Text = "No Waiting Screen Selected";
				this.lblInsideWaitScreen.BackColor = Color.AliceBlue;
				this.lblInsideWaitScreen.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				if (strWaitScreenPresent != "") { this.lblInsideWaitScreen.Visible = false; }
				// 
				// picExit
				// 
				this.picExit.Location = new System.Drawing.Point(415, 0);
				this.picExit.Name = "picExit";
				this.picExit.Size = new System.Drawing.Size(24, 24);
				this.picExit.Cursor = Cursors.Hand;
				this.picExit.BackColor = Color.Transparent;
				this.ProfileTip.SetToolTip(this.picExit, "Click here to Exit");
				this.picExit.TabStop = false;
				this.picExit.Click += new System.EventHandler(this.picExit_Click);
				// 
				// btnDone
				// 
				this.btnDone.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnDone.Location = new System.Drawing.Point(136, 433);
				this.btnDone.Name = "btnDone";
				this.btnDone.TabIndex = 10;
				this.ProfileTip.SetToolTip(this.btnDone, "Click here to save your Profile");
				this.btnDone.Cursor = Cursors.Hand;
				this.btnDone.Text = "Done";
				this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
				// 
				// btnCancel
				// 
				this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
				this.btnCancel.Location = new System.Drawing.Point(226, 433);
				this.btnCancel.Name = "btnCancel";
				this.btnCancel.TabIndex = 10;
				this.ProfileTip.SetToolTip(this.btnCancel, "Click here to cancel the changes");
				this.btnCancel.Cursor = Cursors.Hand;
				this.btnCancel.Text = "Cancel";
				this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
				this.ProfileTip.ShowAlways = true;
				this.ProfileTip.AutoPopDelay = 3000;
				this.ProfileTip.InitialDelay = 100;
				this.ProfileTip.ReshowDelay = 350;
				// 
				//Profile
				//
				if (strAddressPresent != "") { this.ShowInTaskbar = false; }
				this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);

				if (strAddressPresent != "") { this.BackgroundImage = Image.FromFile(Application.StartupPath + @"/images/profileImg.gif"); }
				else { this.BackgroundImage = Image.FromFile(Application.StartupPath + @"/images/profileImg2.gif"); }

				this.ClientSize = new System.Drawing.Size(729, 573);
				this.ControlBox = false;
				this.Region = new System.Drawing.Region(CalculateControlGraphicsPath((Bitmap)this.BackgroundImage));
				this.Icon = new Icon(Application.StartupPath + @"\images\galrotia.ico");
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "Profile";
				this.panelProfile.ResumeLayout(false);
				this.ResumeLayout(false);
				this.Controls.Add(panelProfile);
				this.Load += new System.EventHandler(this.Profile_Load);

				txtState.Enabled = false;
				txtWebsite.Enabled = false;
				txtCompany.Enabled = false;
				txtEmail.Enabled = false;
				txtPhone.Enabled = false;
				txtCity.Enabled = false;
				txtAddress.Enabled = false;
				txtLName.Enabled = false;
				txtFName.Enabled = false;
				cmbCountry.Enabled = false;
				btnBanner.Enabled = false;
				btnLogo.Enabled = false;
				btnWaitScreen.Enabled = false;
				btnPhoto.Enabled = false;
				btnRmvBanner.Enabled = false;
				btnRmvLogo.Enabled = false;
				btnRmvWaitScreen.Enabled = false;
				btnRmvPhoto.Enabled = false;
				btnBanner.Visible = false;
				btnRmvBanner.Visible = false;
				picBanner.Visible = false;
				lblInsideBanner.Visible = false;
			}
			catch (Exception e)
			{
				pvErr.GetException(e);
			}
		}//InitializeComponent

		#region Shape Bitmap
		// Creates a path which is representitive of the control's 
		// non-transparent pixels.  Transparency is based on transparentColor.
		private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap)
		{
			// Builds the window outline from the background image. The colour of pixel (0,0)
			// counts as transparent. Each horizontal run of other colours becomes a rectangle one
			// pixel high. Every pixel is read with GetPixel, so the cost grows with width times
			// height.
			GraphicsPath graphicsPath = new GraphicsPath();
			// Use transparent color
			Color colorTransparent = bitmap.GetPixel(0, 0);

			// Search bitmap for opaque pixels and add each opaque run
			// of a row to the graphics path
			int iOpaqueXleftFirst = 0;
			// Rows are scanned top to bottom. Within a row, j walks left to right, and each opaque
			// run becomes one rectangle.
			for (int i = 0; i < bitmap.Height; ++i)
			{
				// This only records where the run being measured starts, so it is reset for each
				// row.
				iOpaqueXleftFirst = 0;
				for (int j = 0; j < bitmap.Width; ++j)
				{
					// Pixels are compared exactly against the corner colour, so a pixel one shade
					// off counts as opaque.
					if (bitmap.GetPixel(j, i) != colorTransparent)
					{
						iOpaqueXleftFirst = j;
						int iOpaqueXright = j;
						// The scan starts at j, which is already known to be opaque, and runs
						// until a transparent pixel or the right edge.
						for (; iOpaqueXright < bitmap.Width; iOpaqueXright++)
						{
							// stop at the next transparent pixel
							if (bitmap.GetPixel(iOpaqueXright, i) == colorTransparent)
								break;
						}
						// For example, opaque pixels 3 to 7 on row 10 give Rectangle(3, 10, 5, 1).
						// A run that reaches the right edge ends at Width.
						graphicsPath.AddRectangle(new Rectangle(iOpaqueXleftFirst, i, iOpaqueXright - iOpaqueXleftFirst, 1));
						// Jumps to the pixel that ended the run. The loop's ++j then also skips
						// that pixel, which is transparent, so nothing is lost.
						j = iOpaqueXright;
					}
				}
			}
			// InitializeComponent wraps this path in a Region and assigns it to the form. Only the
			// opaque part of the background is then drawn and receives clicks.
			return graphicsPath;
		}
		#endregion

		/// <summary>
		/// Windows Forms dialogs such as OpenFileDialog need a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Runs the form modally without Application.Run, so the program ends when the dialog
			// closes.
			Profile MyPro = new Profile();
			MyPro.ShowDialog();
		}

		#region Profile Functions

		/// <summary>
		/// The user picks an image, and its file size and extension are checked. The handler then
		/// loads a full-size bitmap plus a thumbnail preview and swaps the add button for the
		/// remove button.
		/// </summary>
		private void btnPhoto_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The preview is cleared before the dialog opens. If the user cancels, the box
				// stays empty, and saving then treats the photo as removed.
				picPhoto.Image = null;
				this.OFD = new OpenFileDialog();
				// The filter lists only .jpg files, but the extension check below also accepts gif
				// and bmp names typed into the dialog.
				this.OFD.Filter = "Image Files (*.jpg)|*.jpg";
				this.OFD.Multiselect = false;
				// The dialog refuses a name that does not exist, so FileInfo.Length below finds a
				// real file.
				this.OFD.CheckFileExists = true;
				this.OFD.InitialDirectory = Application.StartupPath + @"\samples";
				if (OFD.ShowDialog() == DialogResult.OK)
				{
					FileInfo FINFO = new FileInfo(OFD.FileName);
					// The limit is 1.5 * 1024 * 1024 = 1,572,864 bytes, compared as a double.
					if (FINFO.Length > 1.5 * 1024 * 1024)
					{
						MessageBox.Show("File Size too big, It should be less than 1.5 Mb,\r              Please select different file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						string strFileName = OFD.FileName;
						// The extension is the last three characters of the path, compared
						// case-sensitively against the listed spellings.
						imgPhotoExt = OFD.FileName.Substring((strFileName.Length - 3), 3);
						// For example, "me.JPG" gives "JPG" and is accepted, while "me.png" gives
						// "png" and is refused with a message.
						if (imgPhotoExt == "jpg" || imgPhotoExt == "JPG" || imgPhotoExt == "jpeg" || imgPhotoExt == "JPEG" || imgPhotoExt == "gif" || imgPhotoExt == "GIF" || imgPhotoExt == "bmp" || imgPhotoExt == "BMP")
						{
							// The old images are dropped before the new ones load. The objects
							// they pointed to are left to the garbage collector.
							picPhoto.Image = null;
							BmapPhoto = null;
							BmapPhotoSav = null;
							// Bitmap(path) and Image.FromFile both keep the source file open for
							// as long as the image lives.
							BmapPhoto = new Bitmap(OFD.FileName);
							lblInsidePhoto.Visible = false;
							// The 104x80 thumbnail fills the picture box. BmapPhoto keeps the
							// full-size image for saving.
							picPhoto.Image = Image.FromFile(OFD.FileName).GetThumbnailImage(104, 80, null, IntPtr.Zero);
							picPhoto.Refresh();
							// The add and remove buttons share one spot, so the two lines together
							// leave only the remove button showing.
							btnPhoto.Visible = false;
							btnRmvPhoto.Visible = true;
						}
						else
						{
							strFileName = null;
							imgPhotoExt = null;
							MessageBox.Show("File Format not supported, Please select any image file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}//filename
				else
				{
					this.OFD.Dispose();
				}
				// The dialog is disposed whichever way it was closed.
				this.OFD.Dispose();
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnPhoto_Click

		/// <summary>
		/// Same flow as btnPhoto_Click, for the 230x48 banner box. Unlike the photo handler, it
		/// clears the bitmap before the extension check, so a refused file leaves no banner at all.
		/// </summary>
		private void btnBanner_Click(object sender, System.EventArgs e)
		{
			try
			{
				picBanner.Image = null;
				this.OFD = new OpenFileDialog();
				this.OFD.Filter = "Image Files (*.jpg)|*.jpg";
				this.OFD.Multiselect = false;
				this.OFD.CheckFileExists = true;
				this.OFD.InitialDirectory = Application.StartupPath + @"\samples";
				if (OFD.ShowDialog() == DialogResult.OK)
				{
					FileInfo FINFO = new FileInfo(OFD.FileName);
					if (FINFO.Length > 1.5 * 1024 * 1024)
					{
						MessageBox.Show("File Size too big, Please select different file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						picBanner.Image = null;
						BmapBanner = null;
						string strFileName = OFD.FileName;
						imgBannerExt = OFD.FileName.Substring((strFileName.Length - 3), 3);
						// Only the last three characters are compared, with the same
						// case-sensitive list as the photo.
						if (imgBannerExt == "jpg" || imgBannerExt == "JPG" || imgBannerExt == "jpeg" || imgBannerExt == "JPEG" || imgBannerExt == "gif" || imgBannerExt == "GIF" || imgBannerExt == "bmp" || imgBannerExt == "BMP")
						{
							BmapBanner = new Bitmap(OFD.FileName);
							lblInsideBanner.Visible = false;
							// The banner preview is 230x48 to match picBanner, unlike the 104x80
							// boxes.
							picBanner.Image = Image.FromFile(OFD.FileName).GetThumbnailImage(230, 48, null, IntPtr.Zero);
							picBanner.Refresh();
							btnBanner.Visible = false;
							btnRmvBanner.Visible = true;
						}
						else
						{
							strFileName = null;
							imgBannerExt = null;
							MessageBox.Show("File Format not supported, Please select any image file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}//filename
				else
				{
					this.OFD.Dispose();
				}
				this.OFD.Dispose();
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnBanner_Click

		/// <summary>
		/// Same flow for the waiting screen. Like the banner, it clears the bitmap before the
		/// extension check, so a refused file removes the waiting screen.
		/// </summary>
		private void btnWaitScreen_Click(object sender, System.EventArgs e)
		{
			try
			{
				picWaitScreen.Image = null;
				this.OFD = new OpenFileDialog();
				this.OFD.Filter = "Image Files (*.jpg)|*.jpg";
				this.OFD.Multiselect = false;
				this.OFD.CheckFileExists = true;
				this.OFD.InitialDirectory = Application.StartupPath + @"\samples";
				if (OFD.ShowDialog() == DialogResult.OK)
				{
					FileInfo FINFO = new FileInfo(OFD.FileName);
					if (FINFO.Length > 1.5 * 1024 * 1024)
					{
						MessageBox.Show("File Size too big, Please select different file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						picWaitScreen.Image = null;
						BmapWaitScreen = null;
						string strFileName = OFD.FileName;
						imgWaitScreenExt = OFD.FileName.Substring((strFileName.Length - 3), 3);
						if (imgWaitScreenExt == "jpg" || imgWaitScreenExt == "JPG" || imgWaitScreenExt == "jpeg" || imgWaitScreenExt == "JPEG" || imgWaitScreenExt == "gif" || imgWaitScreenExt == "GIF" || imgWaitScreenExt == "bmp" || imgWaitScreenExt == "BMP")
						{
							BmapWaitScreen = new Bitmap(OFD.FileName);
							lblInsideWaitScreen.Visible = false;
							picWaitScreen.Image = Image.FromFile(OFD.FileName).GetThumbnailImage(104, 80, null, IntPtr.Zero);
							picWaitScreen.Refresh();
							btnWaitScreen.Visible = false;
							btnRmvWaitScreen.Visible = true;
						}
						else
						{
							strFileName = null;
							imgWaitScreenExt = null;
							MessageBox.Show("File Format not supported, Please select any image file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}//filename
				else
				{
					this.OFD.Dispose();
				}
				this.OFD.Dispose();
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnWaitScreen_Click

		/// <summary>
		/// Same flow for the logo. Like the photo, the old bitmaps are cleared only once the
		/// extension is accepted. BmapLogoWM keeps its previous copy until the next save replaces
		/// it.
		/// </summary>
		private void btnLogo_Click(object sender, System.EventArgs e)
		{
			try
			{
				picLogo.Image = null;
				this.OFD = new OpenFileDialog();
				this.OFD.Filter = "Image Files (*.jpg)|*.jpg";
				this.OFD.Multiselect = false;
				this.OFD.CheckFileExists = true;
				this.OFD.InitialDirectory = Application.StartupPath + @"\samples";
				if (OFD.ShowDialog() == DialogResult.OK)
				{
					FileInfo FINFO = new FileInfo(OFD.FileName);
					if (FINFO.Length > 1.5 * 1024 * 1024)
					{
						MessageBox.Show("File Size too big, Please select different file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						string strFileName = OFD.FileName;
						imgLogoExt = OFD.FileName.Substring((strFileName.Length - 3), 3);
						if (imgLogoExt == "jpg" || imgLogoExt == "JPG" || imgLogoExt == "jpeg" || imgLogoExt == "JPEG" || imgLogoExt == "gif" || imgLogoExt == "GIF" || imgLogoExt == "bmp" || imgLogoExt == "BMP")
						{
							picLogo.Image = null;
							BmapLogo = null;
							BmapLogoSav = null;
							BmapLogo = new Bitmap(OFD.FileName);
							lblInsideLogo.Visible = false;
							picLogo.Image = Image.FromFile(OFD.FileName).GetThumbnailImage(104, 80, null, IntPtr.Zero);
							picLogo.Refresh();
							btnLogo.Visible = false;
							btnRmvLogo.Visible = true;
						}
						else
						{
							strFileName = null;
							imgLogoExt = null;
							MessageBox.Show("File Format not supported, Please select any image file !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
						}
					}
				}//filename
				else
				{
					this.OFD.Dispose();
				}
				this.OFD.Dispose();
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnLogo_Click

		/// <summary>
		/// Clears the preview, which is what xmlProfileWriter checks to blank the stored photo name
		/// on the next save. Nothing is deleted from disk here.
		/// </summary>
		private void btnRmvPhoto_Click(object sender, System.EventArgs e)
		{
			try
			{
				picPhoto.Image = null;
				BmapPhoto = null;
				BmapPhotoSav = null;
				lblInsidePhoto.Visible = true;
				btnPhoto.Visible = true;
				btnRmvPhoto.Visible = false;
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnRmvPhoto_Click

		/// <summary>
		/// This resets the banner the same way, but it keeps imgBannerExt, so a later pick
		/// overwrites it anyway.
		/// </summary>
		private void btnRmvBanner_Click(object sender, System.EventArgs e)
		{
			try
			{
				picBanner.Image = null;
				BmapBanner = null;
				lblInsideBanner.Visible = true;
				btnBanner.Visible = true;
				btnRmvBanner.Visible = false;
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnRmvBanner_Click

		/// <summary>
		/// This resets the waiting screen the same way as the photo and banner.
		/// </summary>
		private void btnRmvWaitScreen_Click(object sender, System.EventArgs e)
		{
			try
			{
				picWaitScreen.Image = null;
				BmapWaitScreen = null;
				lblInsideWaitScreen.Visible = true;
				btnWaitScreen.Visible = true;
				btnRmvWaitScreen.Visible = false;
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnRmvWaitScreen_Click

		/// <summary>
		/// The logo gets the same reset, and the next save then blanks /Images index 2.
		/// </summary>
		private void btnRmvLogo_Click(object sender, System.EventArgs e)
		{
			try
			{
				picLogo.Image = null;
				BmapLogo = null;
				BmapLogoSav = null;
				// The logo is the only image with a third (watermark) bitmap, so all three
				// references are dropped.
				BmapLogoWM = null;
				lblInsideLogo.Visible = true;
				btnLogo.Visible = true;
				btnRmvLogo.Visible = false;
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnRmvLogo_Click

		/// <summary>
		/// Name, address, city, state and country are written only when non-empty, so clearing one
		/// keeps the stored value. Phone, email, company and website are always written, so
		/// clearing one empties it.
		/// </summary>
		public void xmlProfileWriter()
		{
			try
			{
				Fname = txtFName.Text.ToString();
				if (Fname != "")
				{
					// First and last name go to a separate /Name node, while InitializeComponent
					// fills the name boxes from fixed text rather than from this node.
					xmlFname = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Name", 0, (Fname));
				}

				Lname = txtLName.Text.ToString();
				if (Lname != "")
				{
					xmlLname = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Name", 1, (Lname));
				}

				Address = txtAddress.Text.ToString();
				if (Address != "")
				{
					xmlAddress = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 1, (Address));
				}

				City = txtCity.Text.ToString();
				if (City != "")
				{
					xmlCity = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 2, (City));
				}

				State = txtState.Text.ToString();
				if (State != "")
				{
					xmlState = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 3, (State));
				}

				// The combo box is a DropDownList, so its text is either a listed country or
				// empty, and empty skips the write.
				Country = cmbCountry.Text.ToString();
				if (Country != "")
				{
					xmlCountry = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 4, (Country));
				}

				Phone = txtPhone.Text.ToString();
				// These four are written even when empty, with no check against the regular
				// expressions.
				xmlPhone = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 5, (Phone));

				Email = txtEmail.Text.ToString();
				xmlEmail = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 6, (Email));

				Company = txtCompany.Text.ToString();
				xmlCompany = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 7, (Company));

				Website = txtWebsite.Text.ToString();
				xmlWebsite = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/PVUserProfile", 8, (Website));
				// Three image cases. An empty preview clears the stored name. A preview with no
				// newly picked file (ext still null) and a stored name keeps that name. A newly
				// picked file writes new files under a new name. The same rule applies to the
				// banner, waiting screen and logo below.
				if (this.picPhoto.Image != null)
				{
					if (strPhotoPresent == "" || imgPhotoExt != null)
					{
						// imgPhotoExt is set only when a file is picked in this session. The file
						// is always encoded as JPEG, whatever extension ends up in its name.
						string myphoto = "myphoto" + RandPhoto + "." + (imgPhotoExt.ToLower());
						// The suffix flips between "0" and "1" on every save, and anything else
						// becomes "0", so the new file never reuses the name just written. The
						// flipped value is stored under /Rand index 0 for the next save.
						if (RandPhoto == "0") { RandPhoto = "1"; } else { RandPhoto = "0"; }
						// The flipped suffix is stored before any file is written, so a save that
						// fails still advances it.
						xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 0, RandPhoto);
						// Photos narrower than 150 pixels are saved at their own size and are
						// never scaled up.
						if (BmapPhoto.Width < 150)
						{
							BmapPhotoSav = new Bitmap(BmapPhoto);
							// Each image goes to two folders. This form previews from images\,
							// while resources\images\ gets the same file.
							BmapPhotoSav.Save(Application.StartupPath + @"\images\" + myphoto, ImageFormat.Jpeg);
							BmapPhotoSav.Save(Application.StartupPath + @"\resources\images\" + myphoto, ImageFormat.Jpeg);
						}
						else
						{
							float r = (float)BmapPhoto.Width / (float)BmapPhoto.Height;
							float newWidth = (float)150; // for new width
							// Keeps the aspect ratio at a width of 150. For example, 600x400 gives
							// r = 1.5 and a height of 100, so the result is 150x100.
							int newHeight = Convert.ToInt32(newWidth / r); // for new height
							// new Bitmap(image, w, h) resamples into a separate bitmap, and
							// BmapPhoto itself stays at full size.
							BmapPhotoSav = new Bitmap(BmapPhoto, 150, newHeight);
							BmapPhotoSav.Save(Application.StartupPath + @"\images\" + myphoto, ImageFormat.Jpeg);
							BmapPhotoSav.Save(Application.StartupPath + @"\resources\images\" + myphoto, ImageFormat.Jpeg);
						}
						// Unlike the banner and waiting screen, the photo name is recorded only
						// after both files are written.
						xmlPhoto = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 0, myphoto);
					}
					else
					{
						// Rewrites the name that was loaded, unchanged.
						xmlPhoto = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 0, strPhotoPresent);
					}
				}
				else
				{
					// An empty preview blanks the name, whether the photo was removed or the
					// picker was cancelled. Old files stay on disk.
					xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 0, "");
				}
				if (this.picBanner.Image != null)
				{
					if (strBannerPresent == "" || imgBannerExt != null)
					{
						// The current suffix goes into the name before it is flipped. For example,
						// RandBanner "0" gives "mybanner0.jpg" and stores "1" for the next save.
						string mybanner = "mybanner" + RandBanner + "." + (imgBannerExt.ToLower());
						if (RandBanner == "0") { RandBanner = "1"; } else { RandBanner = "0"; }
						xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 3, RandBanner);
						// The banner's name is recorded before the watermarked file is written. If
						// a save below throws, the profile points at a file that was never
						// written.
						xmlBanner = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 1, (mybanner));
						BlackPortion.WaterMark WMark = new BlackPortion.WaterMark();
						// AddWaterMark's result replaces BmapBanner, so the unmarked bitmap is no
						// longer referenced by this form.
						BmapBanner = WMark.AddWaterMark(BmapBanner);
						BmapBanner.Save(Application.StartupPath + @"\images\" + mybanner, ImageFormat.Jpeg);
						BmapBanner.Save(Application.StartupPath + @"\resources\images\" + mybanner, ImageFormat.Jpeg);
					}
					else
					{
						xmlBanner = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 1, strBannerPresent);
					}
				}
				else
				{
					xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 1, "");
				}

				if (this.picWaitScreen.Image != null)
				{
					if (strWaitScreenPresent == "" || imgWaitScreenExt != null)
					{
						// The waiting screen is saved at full size, with no scaling and no
						// watermark.
						string mywaitscreen = "myWaitScreen" + RandWait + "." + (imgWaitScreenExt.ToLower());
						if (RandWait == "0") { RandWait = "1"; } else { RandWait = "0"; }
						xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 2, RandWait);
						// As with the banner, the name is recorded before the two files are
						// written.
						xmlWaitScreen = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 3, (mywaitscreen));
						BmapWaitScreen.Save(Application.StartupPath + @"\images\" + mywaitscreen, ImageFormat.Jpeg);
						BmapWaitScreen.Save(Application.StartupPath + @"\resources\images\" + mywaitscreen, ImageFormat.Jpeg);
					}
					else
					{
						xmlWaitScreen = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 3, strWaitScreenPresent);
					}
				}
				else
				{
					xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 3, "");
				}

				if (this.picLogo.Image != null)
				{
					if (strLogoPresent == "" || imgLogoExt != null)
					{
						string mylogo = "myLogo" + RandLogo + "." + (imgLogoExt.ToLower());
						if (RandLogo == "0") { RandLogo = "1"; } else { RandLogo = "0"; }
						xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Rand", 1, RandLogo);

						// Both branches write the saved copy to images\ and resources\images\. The
						// 600-wide watermark copy goes only to images\.
						if (BmapLogo.Width < 150)
						{
							BmapLogoSav = new Bitmap(BmapLogo);
							BmapLogoSav.Save(Application.StartupPath + @"\images\" + mylogo, ImageFormat.Jpeg);
							BmapLogoSav.Save(Application.StartupPath + @"\resources\images\" + mylogo, ImageFormat.Jpeg);
							float r = (float)BmapLogo.Width / (float)BmapLogo.Height;
							// The watermark copy is always 600 wide whatever the logo's size. For
							// example, a 100x50 logo gives r = 2 and becomes 600x300. It is
							// greyscaled, then gamma-adjusted twice. It is written under the fixed
							// name wmLogo.jpg, so each new logo overwrites the previous watermark.
							float newWidth = (float)600; // for new width
							int newHeight = Convert.ToInt32(newWidth / r); // for new height
							BmapLogoWM = new Bitmap(BmapLogo, 600, newHeight);
							BrightnessContrastSaturation.BCS.GrayScale(BmapLogoWM);
							BrightnessContrastSaturation.BCS.Gamma(BmapLogoWM, 5, 5, 5);
							BrightnessContrastSaturation.BCS.Gamma(BmapLogoWM, 5, 5, 5);
							BmapLogoWM.Save(Application.StartupPath + @"\images\" + "wmLogo.jpg", ImageFormat.Jpeg);
						}
						else
						{
							float r = (float)BmapLogo.Width / (float)BmapLogo.Height;
							float newWidth = (float)150; // for new width
							// For example, a 300x200 logo gives r = 1.5, a 150x100 saved copy, and
							// then a 600x400 watermark copy.
							int newHeight = Convert.ToInt32(newWidth / r); // for new height
							BmapLogoSav = new Bitmap(BmapLogo, 150, newHeight);
							BmapLogoSav.Save(Application.StartupPath + @"\images\" + mylogo, ImageFormat.Jpeg);
							BmapLogoSav.Save(Application.StartupPath + @"\resources\images\" + mylogo, ImageFormat.Jpeg);

							newWidth = (float)600; // for new width
							newHeight = Convert.ToInt32(newWidth / r); // for new height
							BmapLogoWM = new Bitmap(BmapLogo, 600, newHeight);
							BrightnessContrastSaturation.BCS.GrayScale(BmapLogoWM);
							BrightnessContrastSaturation.BCS.Gamma(BmapLogoWM, 5, 5, 5);
							BrightnessContrastSaturation.BCS.Gamma(BmapLogoWM, 5, 5, 5);
							BmapLogoWM.Save(Application.StartupPath + @"\images\" + "wmLogo.jpg", ImageFormat.Jpeg);
						}
						// The logo name is recorded only after both copies and the watermark have
						// been written.
						xmlLogo = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 2, (mylogo));
					}
					else
					{
						xmlLogo = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 2, strLogoPresent);
					}
				}
				else
				{
					xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/Images", 2, "");
				}

				// The creation time is written only when no first name was loaded. Otherwise only
				// the modification time is updated.
				if (strFNamePresent == "")
				{
					// DateTime.Now.ToString() uses the current culture, so the stored text format
					// depends on the machine's settings.
					CreateDateTime = DateTime.Now.ToString();
					xmlCreateDateTime = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/DateTime", 0, (CreateDateTime));
				}
				if (strFNamePresent != "")
				{
					ModifyDateTime = DateTime.Now.ToString();
					xmlModifyDateTime = xmlRW.xml_Scene_Update(Application.StartupPath + @"\resources\pvp\profile.pvp", "", @"/DateTime", 1, (ModifyDateTime));
				}
			}
			catch (Exception excep)
			{
				// Any failure stops the remaining writes, so the file can be left with only some
				// fields updated.
				pvErr.GetException(excep);
			}

		}//xmlWrite

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The window position goes out through this process-wide string as
				// "close:<left>,<top>", for example "close:160,45". It must be set while the form
				// still exists.
				Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
				// An existing profile is open from Navigation's File > Profile, whose Closing handler
				// refuses Application.Exit (under Mono only after the hidden splash is closed), so
				// Cancel closes this window there. On the first run it ends the program.
				if (strAddressPresent != "")
				{
					// Dispose(bool) calls Close first, so the dialog ends before its controls are
					// released.
					this.Dispose();
					return;
				}
				// The position string was set above, before the program is asked to exit.
				Application.Exit();
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnCancel_Click

		private void btnDone_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A non-empty address marks an existing profile. Done then closes without
				// validating or saving.
				if (this.txtAddress.Text != "")
				{
					Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
					this.Dispose();
					return;
				}
				// These patterns list the disallowed characters, so Success means the text
				// contains at least one forbidden character.
				MatchFName = ReNo.Match(txtFName.Text.Trim());
				MatchLName = ReNo.Match(txtLName.Text.Trim());
				MatchCity = ReAlphaNum.Match(txtCity.Text.Trim());
				MatchState = ReNo.Match(txtState.Text.Trim());
				MatchPhone = ReNotNo.Match(txtPhone.Text.Trim());
				MatchCompany = ReAlphaNum.Match(txtCompany.Text.Trim());
				MatchCompanyNo = ReNotNo.Match(txtCompany.Text.Trim());
				MatchWebsite = ReWebsite.Match(txtWebsite.Text.Trim());
				MatchEmail = ReEmail.Match(txtEmail.Text.Trim());
				// An empty code prompts again. A matching code fills the address box, so later
				// opens take the existing-profile path. Any other code is rejected without writing
				// anything.
				if (txtActivationCode.Text == "")
				{
					MessageBox.Show("Please enter your Activation Code !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtActivationCode.Select();
					return;
				}
				else if (txtActivationCode.Text == "ACTIVATION_CODE_PLACEHOLDER")
				{
					// Filling the address makes this an existing profile. xmlProfileWriter stores
					// it as /PVUserProfile index 1, which InitializeComponent reads back as
					// strAddressPresent on the next open.
					txtAddress.Text = "PO BOX 1234";
				}
				else
				{
					MessageBox.Show("Invalid Activation Code !", "galroTia", MessageBoxButtons.OK, MessageBoxIcon.Information);
					txtActivationCode.Select();
					return;
				}

				// This runs only after a matching code. xmlProfileWriter catches its own
				// exceptions, so the window still closes even if a write fails.
				xmlProfileWriter();

				Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
				this.Dispose();
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//btnDone_Click

		private void picExit_Click(object sender, System.EventArgs e)
		{
			try
			{
				// On the first run the program ends, without the prompt, whose message loop would
				// take the quit message under Mono. From File > Profile the prompt closes it.
				if (strAddressPresent == "")
				{
					Application.Exit();
					return;
				}
				// Yes saves the same way Done does, but without the activation check. No closes
				// without saving, and Cancel leaves the window open.
				DialogResult MyRes = MessageBox.Show("Your Profile has not been saved, Do you want to save it now?", "galroTia", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (MyRes == DialogResult.Yes)
				{
					MatchFName = ReNo.Match(txtFName.Text.Trim());
					MatchLName = ReNo.Match(txtLName.Text.Trim());
					MatchCity = ReAlphaNum.Match(txtCity.Text.Trim());
					MatchState = ReNo.Match(txtState.Text.Trim());
					MatchPhone = ReNotNo.Match(txtPhone.Text.Trim());
					MatchCompany = ReAlphaNum.Match(txtCompany.Text.Trim());
					MatchCompanyNo = ReNotNo.Match(txtCompany.Text.Trim());
					MatchWebsite = ReWebsite.Match(txtWebsite.Text.Trim());
					MatchEmail = ReEmail.Match(txtEmail.Text.Trim());
					// This writes the same fields Done would and uses the same image rules for
					// each picture box.
					xmlProfileWriter();
					Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
					this.Dispose();
				}
				else if (MyRes == DialogResult.No)
				{
					Application.SafeTopLevelCaptionFormat = "close:" + this.Left + "," + this.Top;
					// The position is recorded and the form closes, with the profile file left as
					// it was.
					this.Dispose();
				}
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}//picExit_Click

		/// <summary>
		/// Picture boxes are disposed only when they hold an image. The full-size bitmaps are kept
		/// across clicks for saving and are released here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					// Done and the close picture dispose this modal window. Under Mono, disposing it
					// without closing leaves the window that opened it disabled, so it closes first.
					this.Close();
					lblAddress.Dispose();
					lblcity.Dispose();
					lblCompany.Dispose();
					lblCountry.Dispose();
					lblEmail.Dispose();
					lblFName.Dispose();
					lblLName.Dispose();
					lblPhone.Dispose();
					lblProfileHead.Dispose();
					lblState.Dispose();
					lblWebsite.Dispose();
					lblInsideBanner.Dispose();
					lblInsidePhoto.Dispose();
					panelProfile.Dispose();
					// A picture box without an image is skipped here. As a child of panelProfile,
					// it is disposed along with the panel above.
					if (picBanner.Image != null) { picBanner.Dispose(); }
					picExit.Dispose();
					if (picPhoto.Image != null) { picPhoto.Dispose(); }
					if (picLogo.Image != null) { picLogo.Dispose(); }
					if (picWaitScreen.Image != null) { picWaitScreen.Dispose(); }
					txtAddress.Dispose();
					txtCity.Dispose();
					txtCompany.Dispose();
					txtEmail.Dispose();
					txtFName.Dispose();
					txtLName.Dispose();
					txtPhone.Dispose();
					txtState.Dispose();
					txtWebsite.Dispose();
					// Each full-size or saved bitmap is released only if it is still set, so
					// images removed earlier are not touched.
					if (BmapPhoto != null) { BmapPhoto.Dispose(); }
					if (BmapPhotoSav != null) { BmapPhotoSav.Dispose(); }
					if (BmapBanner != null) { BmapBanner.Dispose(); }
					if (BmapLogo != null) { BmapLogo.Dispose(); }
					if (BmapLogoSav != null) { BmapLogoSav.Dispose(); }
					if (BmapLogoWM != null) { BmapLogoWM.Dispose(); }
					if (BmapWaitScreen != null) { BmapWaitScreen.Dispose(); }
				}
				base.Dispose(disposing);
				// Requests a full collection right after the bitmaps and controls are released.
				GC.Collect();
			}
			catch (Exception exceP)
			{
				pvErr.GetException(exceP);
			}
		}
		#endregion

		private void Profile_Load(object sender, System.EventArgs e)
		{
			// A saved position is used only when both coordinates are non-zero. A window at x = 0
			// or y = 0 is centred instead.
			if (posX != 0 && posY != 0)
			{
				// The saved coordinates are applied in Load, after the handle exists, so they are
				// not overridden by the form's start position.
				this.Left = posX;
				this.Top = posY;
			}
			else
			{
				// StartPosition is read only before Load, so the window is centred here.
				this.CenterToScreen();
			}
		}

		private void lblActivationLink_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Opens a blank page through the shell, then passes the activation page to
				// Help.ShowHelp as a help address. Any failure goes to pvErr.
				System.Diagnostics.Process.Start("about:blank");
				Help.ShowHelp(this, "http://www.panotour.example//hosting//activationcode.htm");
			}
			catch (Exception excep)
			{
				pvErr.GetException(excep);
			}
		}

	}//Class
}//NameSpace
