/*
 * Checks the user profile dialog and the program's error display. The profile is checked on first
 * run from the start screen and then from Navigation's Profile and About entries. Dialog actions
 * are posted with BeginInvoke so they run once the dialog's own message loop is active. Tests that
 * change the profile file restore the shipped text in a finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class ProfileTests
	{
		static string ProfilePath
		{
			// The profile file under the test's program folder; the tests overwrite it and put it
			// back.
			get { return Path.Combine(Ui.Dir, "resources/pvp/profile.pvp"); }
		}

		/// <summary> Runs a step on the window after the handler that saw it returns, so the message boxes it opens are answered. </summary>
		static void Later(Control c, Action step)
		{
			// BeginInvoke needs the control's window handle to exist, so this is only called once
			// the form has been shown.
			c.BeginInvoke(step);
		}

		/// <summary> A profile that exists (an address is stored), written into the test output folder only; returns the shipped one, to put back. </summary>
		static string StoreProfile()
		{
			string shipped = File.ReadAllText(ProfilePath);
			// Replace changes the file only if the shipped profile holds an empty Address element.
			// Otherwise the text written back is the same as before.
			File.WriteAllText(ProfilePath, shipped.Replace("<Address></Address>", "<Address>12 Test Road</Address>"));
			return shipped;
		}

		[Fact]
		public void FirstRunRefusesEmptyAndWrongCodeAndKeepsDialogClosed()
		{
			Ui.Run(() =>
			{
				string shipped = File.ReadAllText(ProfilePath);
				// The path is rooted, so it points at the root of the current drive. File.Delete
				// does not throw when the file is absent.
				File.Delete("/mspvpath.dat");
				bool stillOpen = false;
				bool dialogOpen = true;
				Ui.WhenShown<PV_Profile.Profile>(p => Later(p, () =>
				{
					// The first Done has an empty code and the second a wrong one, so both refusal
					// messages come out in that order.
					Ui.Invoke(p, "btnDone_Click", null, EventArgs.Empty);
					((TextBox)Ui.Get(p, "txtActivationCode")).Text = "WRONG-1234";
					Ui.Invoke(p, "btnDone_Click", null, EventArgs.Empty);
					// Both flags are captured before the dialog is closed, because closing it
					// would make them meaningless.
					stillOpen = !p.IsDisposed && p.Visible;
					dialogOpen = Application.OpenForms.OfType<MelnoRex.Dialog>().Any();
					p.Close();
				}));
				MelnoRex.PanoStart start = new MelnoRex.PanoStart();
				start.Show();
				Ui.Invoke(start, "lblStart_Click", null, EventArgs.Empty);
				Assert.Equal(new[] { "Please enter your Activation Code !", "Invalid Activation Code !" }, Ui.Messages);
				Assert.True(stillOpen);
				Assert.False(dialogOpen);
				// A refused activation must leave the profile untouched, while the program's
				// folder is still written to the rooted path.
				Assert.Equal(shipped, File.ReadAllText(ProfilePath));
				Assert.Equal(Ui.Dir, File.ReadAllText("/mspvpath.dat"));
			});
		}

		[Fact]
		public void FileProfileShowsStoredProfileAndEachWayOutGivesNavigationBack()
		{
			Ui.Run(() =>
			{
				string shipped = StoreProfile();
				try
				{
					MelnoRex.Navigation nav = Ui.NewAlbum("ProfileTest", "Egg");
					// Each exit route gets its own registration and a No answer, and each must
					// dispose the Profile and leave Navigation enabled.
					foreach (string way in new[] { "btnDone_Click", "btnCancel_Click", "picExit_Click" })
					{
						PV_Profile.Profile shown = null;
						string address = null;
						Ui.Answer = DialogResult.No;
						Ui.WhenShown<PV_Profile.Profile>(p => Later(p, () =>
						{
							shown = p;
							address = ((TextBox)Ui.Get(p, "txtAddress")).Text;
							Ui.Invoke(p, way, null, EventArgs.Empty);
						}));
						Ui.Invoke(nav, "Profile_Click", null, EventArgs.Empty);
						Ui.Pump(100);
						Assert.Equal("12 Test Road", address);
						Assert.True(shown.IsDisposed, way + " left the Profile open");
						Assert.False(nav.IsDisposed, way + " closed Navigation");
						Assert.True(nav.Enabled, way + " left Navigation disabled");
					}

					// Yes to the exit icon's save question writes the profile (its modified time)
					// before the window closes.
					PV_Profile.Profile saved = null;
					Ui.Answer = DialogResult.Yes;
					Ui.WhenShown<PV_Profile.Profile>(p => Later(p, () =>
					{
						saved = p;
						Ui.Invoke(p, "picExit_Click", null, EventArgs.Empty);
					}));
					Ui.Invoke(nav, "Profile_Click", null, EventArgs.Empty);
					Ui.Pump(100);
					Assert.True(saved.IsDisposed);
					// Yes writes a non-empty DateTime and keeps the stored address in the saved
					// profile.
					Assert.NotEqual("", Ui.Read(ProfilePath, "", "/DateTime", 1));
					Assert.Equal("12 Test Road", Ui.Read(ProfilePath, "", "/PVUserProfile", 1));
					Assert.True(nav.Enabled);
				}
				finally
				{
					// The shipped profile is restored even when an assertion fails, so later tests
					// see the original file.
					File.WriteAllText(ProfilePath, shipped);
				}
			});
		}

		[Fact]
		public void AboutFromNavigationClosesAndGivesNavigationBack()
		{
			Ui.Run(() =>
			{
				MelnoRex.Navigation nav = Ui.NewAlbum("ProfileTest", "Egg");
				Splash.Form1 about = null;
				Ui.WhenShown<Splash.Form1>(f => Later(f, () =>
				{
					about = f;
					Ui.Invoke(f, "Form1_Click", null, EventArgs.Empty);
				}));
				Ui.Invoke(nav, "mnuItemAboutPV_Click", null, EventArgs.Empty);
				Ui.Pump(100);
				Assert.NotNull(about);
				Assert.True(about.IsDisposed);
				Assert.True(nav.Enabled);
			});
		}

		[Fact]
		public void GetExceptionLogsAndShowsTheTableNameButNoDialogForReferenceToNull()
		{
			Ui.Run(() =>
			{
				_BELTAZA_Error.PV_Error pvErr = new _BELTAZA_Error.PV_Error();
				// A NullReferenceException is only logged; no error window opens.
				pvErr.GetException(new NullReferenceException());
				Assert.Contains("  -  Reference to Null  -  System.NullReferenceException", Ui.ErrorLog);
				Assert.Empty(Ui.Seen.OfType<_BELTAZA_Error.frmDisplayErr>());

				string text = null;
				Image icon = null;
				Ui.WhenShown<_BELTAZA_Error.frmDisplayErr>(f =>
				{
					text = ((TextBox)Ui.Get(f, "txtUser")).Text;
					icon = ((PictureBox)Ui.Get(f, "PicIcon")).Image;
					Ui.Close(f);
				});
				// A FileNotFoundException does open the error window, which shows a short text and
				// an icon and is closed as soon as it appears.
				pvErr.GetException(new FileNotFoundException("gone.jpg"));
				Assert.Equal("File not found", text);
				Assert.NotNull(icon);
				Assert.Contains("  -  File not found  -  System.IO.FileNotFoundException", Ui.ErrorLog);
			});
		}
	}
}
