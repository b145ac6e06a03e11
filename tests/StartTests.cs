using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartOpensActivationProfileOnFirstRun()
		{
			Ui.Run(() =>
			{
				bool dialogOpenBehindProfile = true;
				Ui.WhenShown<PV_Profile.Profile>(p =>
				{
					dialogOpenBehindProfile = Application.OpenForms.OfType<MelnoRex.Dialog>().Any();
					p.Close();
				});
				MelnoRex.PanoStart start = new MelnoRex.PanoStart();
				start.Show();
				Ui.Invoke(start, "label1_Click", null, EventArgs.Empty);
				Assert.True(Ui.Seen.OfType<PV_Profile.Profile>().Any());
				Assert.False(dialogOpenBehindProfile);
				Assert.False(start.Visible);
			});
		}
	}
}
