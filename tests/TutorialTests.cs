using System;
using Xunit;

// The first-time tutorial of a new account: Introduce, Scout, ViewLineup, then FirstMatch over the landing screen; the
// progress the client posts is kept by the server, and a second run from the saved account resumes at that scene.
public partial class TutorialTests
{
	// After the README's sign-in and team creation: Introduce (stadium, scout), Scout (search, flip, sign, home) and
	// ViewLineup (lineup, card detail, change a starter for the bench player, home), up to FirstMatch's first dialog.
	static readonly string[] s_toFirstMatch = {
		"tap 670 595", "wait 1", "tap 795 600", "wait 3", "tap 810 482", "wait 4", "tap 670 595", "wait 1", "tap 125 134", "wait 4",
		"tap 670 595", "wait 1", "tap 590 482", "wait 3", "tap 600 430", "wait 2", "tap 670 595", "wait 2", "tap 890 605", "wait 4",
		"tap 159 600", "wait 4", "tap 670 595", "wait 2", "tap 150 270", "wait 4", "tap 670 595", "wait 2", "tap 480 200", "wait 4",
		"tap 187 545", "wait 4", "tap 670 595", "wait 2", "tap 85 420", "wait 3", "tap 800 255", "wait 4", "tap 890 605", "wait 4" };

	[Fact]
	public void ANewTeamWalksTheTutorialToItsFirstMatchAndASecondRunResumesThere()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string first = GameRun.Play(data, server.BaseUrl, [.. GameRun.signInAndCreateTeam(), .. s_toFirstMatch, "screen", "quit"]);
			Assert.DoesNotContain("Exception:", first);
			Assert.Contains("label \"Time for your first match!\"", first);
			Assert.Equal((int)Tutorial.FirstMatch, server.State.Current.Fte);

			// as a new process would, the next run's tutorial reads the progress the server kept
			typeof(TutorialController).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
			string second = GameRun.Play(data, server.BaseUrl, "wait 5", "tap 480 480", "wait 10", "tap 480 555", "wait 4", "screen", "quit");
			Assert.DoesNotContain("Exception:", second);
			Assert.Contains("label \"Time for your first match!\"", second);
		}
	}
}
