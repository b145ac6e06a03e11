using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class HotSpotTests
	{
		const string Album = "HsAlbum";

		/// <summary>
		/// An album of three 2000x440 scenes made as Dialog (new album) and Manage (scenes, PV_Images
		/// names) make it, then the Navigation window in its Hotspot step.
		/// </summary>
		static PV_HotSpot.HotSpot OpenHotspotStep(string lens = "Kaidan")
		{
			Ui.CloseWhenShown<_BELTAZA_Error.frmDisplayErr>();
			Ui.MakeAlbum(Album, lens, 3, 2000, 440, "");
			new XMLRW.xml_Update().xml_Scene_Update(Path.Combine(Ui.Dir, "temp/PreviewChooser.pvp"), "", "/AlbumName", 0, Album);

			MelnoRex.Navigation nav = new MelnoRex.Navigation();
			nav.lensType = lens;
			nav.Show();
			Ui.Pump(300);
			Ui.Invoke(nav, "Hotspot_Click", null, EventArgs.Empty);
			Assert.Equal("Hotspot", nav.AccessibleDescription);
			return (PV_HotSpot.HotSpot)Ui.Get(nav, "hsForm");
		}

		/// <summary> Scene n dropped on the bin in the Manage step, then back to the Hotspot step. </summary>
		static PV_HotSpot.HotSpot DeleteScene(int n)
		{
			MelnoRex.Navigation nav = Application.OpenForms.OfType<MelnoRex.Navigation>().Single();
			Ui.Invoke(nav, "Manage_Click", null, EventArgs.Empty);
			ManageTests.Drop((_BELTAZAManage.Manage_BELTAZA)Ui.Get(nav, "mgForm"), n);
			Ui.Invoke(nav, "Hotspot_Click", null, EventArgs.Empty);
			return (PV_HotSpot.HotSpot)Ui.Get(nav, "hsForm");
		}

		static string Hs(string scene, int slot, string name, int child, string file = null)
		{
			return new XMLRW.xml_Update().xml_Hs_Read(file ?? Ui.AlbumFile, scene, slot.ToString(), name, child);
		}

		/// <summary> Navigation's Save; returns the album file it writes. </summary>
		static string Save()
		{
			Ui.Invoke(Application.OpenForms.OfType<MelnoRex.Navigation>().Single(), "Save_Click", null, EventArgs.Empty);
			return Path.Combine(Ui.Dir, "Pano_Album/" + Album + ".pvp");
		}

		static void Click(PV_HotSpot.HotSpot hs, string handler)
		{
			Ui.Invoke(hs, handler, null, EventArgs.Empty);
		}

		[Fact]
		public void AddedHotspotIsSavedAndShownAgainFromTheAlbum()
		{
			Ui.Run(() =>
			{
				PV_HotSpot.HotSpot hs = OpenHotspotStep();
				PictureBox[] thumbs = (PictureBox[])Ui.Get(hs, "PicBox");
				Assert.Equal(new[] { 1, 2, 3 }, thumbs.Where(p => p != null).Select(p => (int)p.Tag));
				Assert.Equal("1", Ui.Get(hs, "ImgId"));

				Ui.Invoke(hs, "PicBox_Click", thumbs[2], EventArgs.Empty);
				Click(hs, "btnHotSpot_Click");
				((TextBox)Ui.Get(hs, "txtHint")).Text = "Door";
				((RadioButton)Ui.Get(hs, "rdoNo")).Checked = true;
				((ComboBox)Ui.Get(hs, "cmbSceneImage")).SelectedIndex = 3;
				string saved = Save();

				Assert.Equal("Yes", Ui.Read(Ui.AlbumFile, "2", "/HotSpot", 0));
				Assert.Equal("1", Ui.Read(Ui.AlbumFile, "2", "/HotSpot", 1));
				Assert.Equal("Yes", Hs("2", 1, "/HsP", 0));
				// The default spot (359,139) is the centre (266,49) of the 545x120 preview, in image pixels.
				Assert.Equal(266 * 2000 / 545f, float.Parse(Hs("2", 1, "/Position", 0)), 2);
				Assert.Equal(49 * 440 / 120f, float.Parse(Hs("2", 1, "/Position", 1)), 2);
				Assert.Equal("Door", Hs("2", 1, "/Hint", 0));
				Assert.Equal("No", Hs("2", 1, "/HotSpotVisibility", 0));
				Assert.Equal("3", Hs("2", 1, "/LinkedSceneId", 0));
				Assert.Equal("No", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 0));
				Assert.Equal(File.ReadAllText(Ui.AlbumFile), File.ReadAllText(saved));

				// Back in the step, choosing the scene shows the hotspot as stored.
				Form nav = Application.OpenForms.OfType<MelnoRex.Navigation>().Single();
				Ui.Invoke(nav, "ChangeStep", "Skin");
				Ui.Invoke(nav, "ChangeStep", "Hotspot");
				hs = (PV_HotSpot.HotSpot)Ui.Get(nav, "hsForm");
				Ui.Invoke(hs, "PicBox_Click", ((PictureBox[])Ui.Get(hs, "PicBox"))[2], EventArgs.Empty);
				PictureBox spot = ((PictureBox[])Ui.Get(hs, "PicHotSpot"))[1];
				Assert.True(spot.Visible);
				Assert.Equal(new Point(359, 139), spot.Location);
				Assert.Equal("Door", ((TextBox)Ui.Get(hs, "txtHint")).Text);
				Assert.True(((RadioButton)Ui.Get(hs, "rdoNo")).Checked);
				Assert.Equal("Scene - 3", ((ComboBox)Ui.Get(hs, "cmbSceneImage")).Text);

				// Thumbnail 3 dragged but let go on the strip: a later pass over the preview keeps scene 2.
				PictureBox third = ((PictureBox[])Ui.Get(hs, "PicBox"))[3];
				MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
				Ui.Invoke(hs, "PicThumbMouseDown", third, left);
				Ui.Invoke(hs, "PicThumbMouseMove", third, left);
				Ui.Invoke(hs, "PicThumbMouseUp", third, left);
				Ui.Invoke(hs, "PicPreviewMouseEnter", null, EventArgs.Empty);
				Assert.Equal("2", Ui.Get(hs, "ImgId"));

				// A click on the hotspot, then the pointer over the hint box: the hotspot stays.
				Ui.Invoke(spot, "OnMouseDown", left);
				Ui.Invoke(spot, "OnMouseUp", left);
				TextBox hint = (TextBox)Ui.Get(hs, "txtHint");
				Cursor.Position = hint.PointToScreen(new Point(20, 5));
				Ui.Invoke(spot, "OnMouseMove", left);
				Assert.Equal(new Point(359, 139), spot.Location);
				Assert.Equal(266 * 2000 / 545f, float.Parse(Hs("2", 1, "/Position", 0, Save())), 2);
				Ui.NoErrorLogged();

				// The scene-wide writer finds a hotspot's hint by its scene id.
				Assert.True(new XMLRW.xml_Update().xml_Scene_Update(Ui.AlbumFile, "2", "/Hint", 0, "Hall"));
				Assert.Equal("Hall", Hs("2", 1, "/Hint", 0));
				Assert.NotEqual("Hall", Hs("1", 1, "/Hint", 0));
			});
		}

		[Fact]
		public void AddSavesTheHotspotBeingEditedAndASceneTakesFiveAtMost()
		{
			Ui.Run(() =>
			{
				PV_HotSpot.HotSpot hs = OpenHotspotStep();
				TextBox hint = (TextBox)Ui.Get(hs, "txtHint");
				PictureBox[] spots = (PictureBox[])Ui.Get(hs, "PicHotSpot");
				foreach (string h in new[] { "Go to garden", "", "Info desk" })
				{
					Click(hs, "btnHotSpot_Click");
					hint.Text = h;
				}
				// HS1 clicked and edited, then Add: the edit goes to HS1, not to HS3 before the new slot.
				MouseEventArgs none = new MouseEventArgs(MouseButtons.None, 1, 5, 5, 0);
				Ui.Invoke(hs, "picMD", spots[1], none);
				hint.Text = "Go to garden now";
				Click(hs, "btnHotSpot_Click");
				Assert.Equal("Go to garden now", Hs("1", 1, "/Hint", 0));
				// HS1 deleted and HS2 edited: Add fills slot 1 again and still saves HS2.
				Ui.Invoke(hs, "picMD", spots[1], none);
				Click(hs, "DelHotSpot_Click");
				Ui.Invoke(hs, "picMD", spots[2], none);
				hint.Text = "Edited two";
				((ComboBox)Ui.Get(hs, "cmbSceneImage")).SelectedIndex = 3;
				for (int i = 0; i < 3; i++)
				{
					Click(hs, "btnHotSpot_Click");
				}
				Assert.Equal(new[] { "Sorry you can not enter more than Five HotSpots !" }, Ui.Messages);
				Assert.Equal("5", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 1));
				Assert.True(spots.Skip(1).All(p => p.Visible));
				string saved = Save();
				Assert.Equal("Edited two", Hs("1", 2, "/Hint", 0, saved));
				Assert.Equal("3", Hs("1", 2, "/LinkedSceneId", 0, saved));
				Assert.Equal("Info desk", Hs("1", 3, "/Hint", 0, saved));
				Ui.NoErrorLogged();
			});
		}

		[Fact]
		public void LinkIsKeptWhenSceneIdsNoLongerStartAtOneAndALinkToTheDeletedSceneIsDropped()
		{
			Ui.Run(() =>
			{
				// Scene 3: HS1 and HS2 link to scene 1, which is then deleted, HS3 to scene 2.
				PV_HotSpot.HotSpot hs = OpenHotspotStep("StitchedImages");
				Ui.Invoke(hs, "PicBox_Click", ((PictureBox[])Ui.Get(hs, "PicBox"))[3], EventArgs.Empty);
				foreach (string link in new[] { "Scene - 1", "Scene - 1", "Scene - 2" })
				{
					Click(hs, "btnHotSpot_Click");
					((ComboBox)Ui.Get(hs, "cmbSceneImage")).Text = link;
				}
				hs = DeleteScene(1);
				Assert.Equal("2", Ui.Get(hs, "ImgId"));
				// HS2 added: when scene 2 loads again, HS2, not HS1, is the one in the editor.
				for (int i = 0; i < 2; i++)
				{
					Click(hs, "btnHotSpot_Click");
					((ComboBox)Ui.Get(hs, "cmbSceneImage")).Text = "Scene - 3";
				}
				Assert.Equal("3", Hs("2", 1, "/LinkedSceneId", 0, Save()));

				// Away to scene 3, where HS1 is clicked and left, and back to scene 2 by a click, then
				// by a drag: both loads keep HS1's link, and scene 3 keeps only its link to scene 2.
				PictureBox[] thumbs = (PictureBox[])Ui.Get(hs, "PicBox");
				PictureBox[] spots = (PictureBox[])Ui.Get(hs, "PicHotSpot");
				MouseEventArgs left = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
				MouseEventArgs none = new MouseEventArgs(MouseButtons.None, 1, 5, 5, 0);
				foreach (bool drag in new[] { false, true })
				{
					Ui.Invoke(hs, "PicBox_Click", thumbs[3], EventArgs.Empty);
					Ui.Invoke(hs, "picMD", spots[1], none);
					Ui.Invoke(hs, "picMD", spots[3], none);
					Assert.Equal("", Hs("3", 1, "/LinkedSceneId", 0));
					if (drag)
					{
						Ui.Invoke(hs, "PicThumbMouseDown", thumbs[2], left);
						Ui.Invoke(hs, "PicThumbMouseMove", thumbs[2], left);
						Ui.Invoke(hs, "PicPreviewMouseEnter", null, EventArgs.Empty);
					}
					else
					{
						Ui.Invoke(hs, "PicBox_Click", thumbs[2], EventArgs.Empty);
					}
					Assert.Equal("2", Ui.Get(hs, "ImgId"));
					string saved = Save();
					Assert.Equal("3", Hs("2", 1, "/LinkedSceneId", 0, saved));
					Assert.Equal(new[] { "", "", "2" }, new[] { 1, 2, 3 }.Select(i => Hs("3", i, "/LinkedSceneId", 0, saved)));
				}
				Ui.NoErrorLogged();
			});
		}

		[Fact]
		public void HintWithAListedCharacterOrOver30CharactersIsRefused()
		{
			Ui.Run(() =>
			{
				PV_HotSpot.HotSpot hs = OpenHotspotStep();
				Click(hs, "btnHotSpot_Click");
				TextBox hint = (TextBox)Ui.Get(hs, "txtHint");
				foreach (char c in "!$%&*()~^[]{}/?")
				{
					hint.Text = "a" + c + "b";
					Assert.False(hs.SaveData(), hint.Text);
				}
				hint.Text = new string('a', 31);
				Assert.False(hs.SaveData());
				// A refused hint also keeps the user from adding another hotspot.
				Click(hs, "btnHotSpot_Click");
				Assert.Equal("1", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 1));
				Assert.Equal(17, Ui.Messages.Count(m => m.StartsWith("Please enter valid characters for Hint,")));

				hint.Text = "Door 1, hall-2.";
				Assert.True(hs.SaveData());
				Assert.Equal("Door 1, hall-2.", Hs("1", 1, "/Hint", 0));
				Ui.NoErrorLogged();
			});
		}

		[Fact]
		public void DeleteClearsTheSlotAndTheLastOneClearsTheScene()
		{
			Ui.Run(() =>
			{
				PV_HotSpot.HotSpot hs = OpenHotspotStep();
				Click(hs, "btnHotSpot_Click");
				Click(hs, "btnHotSpot_Click");
				((TextBox)Ui.Get(hs, "txtHint")).Text = "Two";
				Assert.True(hs.SaveData());
				PictureBox[] spots = (PictureBox[])Ui.Get(hs, "PicHotSpot");

				Click(hs, "DelHotSpot_Click");
				Assert.False(spots[2].Visible);
				Assert.Equal("No", Hs("1", 2, "/HsP", 0));
				Assert.Equal("", Hs("1", 2, "/Hint", 0));
				Assert.Equal("", Hs("1", 2, "/Position", 0));
				Assert.Equal("1", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 1));
				Assert.Equal("Yes", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 0));
				Assert.Equal(1, Ui.Get(hs, "HsRef"));

				Click(hs, "DelHotSpot_Click");
				Assert.False(spots[1].Visible);
				Assert.Equal("No", Hs("1", 1, "/HsP", 0));
				Assert.Equal("0", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 1));
				Assert.Equal("No", Ui.Read(Ui.AlbumFile, "1", "/HotSpot", 0));
				Assert.False(((TextBox)Ui.Get(hs, "txtHint")).Enabled);
				Assert.Equal(0, Ui.Get(hs, "HsRef"));
				Ui.NoErrorLogged();
			});
		}
	}
}
