/*
 * Runs the program's entry point twice against a temporary prefs file named through GAME_PREFS.
 * The first run must boot with level 2 locked, win, and save the unlock; the second, after Restart
 * (), must boot with level 2 already unlocked. The finally block restores the console and
 * environment and deletes the file.
 */
using System;
using System.IO;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void TheStartPlaysLevelOneToAWinAndASecondRunBootsFromTheSavedProgress ()
	{
		string prefs = Path.Combine (Path.GetTempPath (), "start-test-" + Environment.ProcessId + ".prefs");
		// Removing any leftover file makes the first run start from empty progress.
		File.Delete (prefs);
		Environment.SetEnvironmentVariable ("GAME_PREFS", prefs);
		TextWriter console = Console.Out;
		try {
			StringWriter first = new StringWriter ();
			Console.SetOut (first);
			Assert.Equal (0, Program.Main ());
			Assert.Contains ("boot: menu, level 2 unlocked: False", first.ToString ());
			Assert.Contains ("won True", first.ToString ());
			Assert.Contains ("back in menu; progress saved: level 2 unlocked True", first.ToString ());

			Restart ();
			StringWriter second = new StringWriter ();
			Console.SetOut (second);
			Assert.Equal (0, Program.Main ());
			Assert.Contains ("boot: menu, level 2 unlocked: True", second.ToString ());
		} finally {
			Console.SetOut (console);
			Environment.SetEnvironmentVariable ("GAME_PREFS", null);
			File.Delete (prefs);
		}
	}
}
