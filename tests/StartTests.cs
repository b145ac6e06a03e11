using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		/// <summary> Starts the program as a user does and clicks the splash's Exit label. </summary>
		[Fact]
		public void SplashExitEndsTheProgram()
		{
			ProcessStartInfo info = new ProcessStartInfo("mono", "galroTia.exe");
			info.WorkingDirectory = Ui.Dir;
			info.UseShellExecute = false;
			using (Process program = Process.Start(info))
			{
				try
				{
					Process.Start("xdotool", "search --sync --name ^galroTia$ sleep 1 mousemove --window %1 613 252 click 1").WaitForExit(30000);
					Assert.True(program.WaitForExit(10000), "the program still runs");
					Assert.Equal(0, program.ExitCode);
				}
				finally
				{
					if (!program.HasExited)
					{
						program.Kill();
					}
				}
			}
		}
	}
}
