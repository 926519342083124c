using System;
using Xunit;

// TrainPlayer and the start of SecondMatch: a team whose server holds the tutorial at TrainPlayer.
public partial class TutorialTests
{
	// TrainPlayer: team, lineup, the center's card, train, auto select, train, home; the server then holds SecondMatch and the
	// landing screen starts it: the game button, the world map's quick start (in the window's bottom bar), the season's play.
	[Fact]
	public void TrainPlayerTrainsTheCenterAndSecondMatchLeadsToTheQuickStartAndTheLeagueMatch()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] signIn = GameRun.signInAgainAt(server, data, Tutorial.TrainPlayer);
			string run = GameRun.Play(data, server.BaseUrl, [.. signIn,
				"tap 670 595", "wait 2", "tap 159 600", "wait 4", "tap 150 270", "wait 4", "tap 480 200", "wait 4", "tap 577 545", "wait 4",
				"tap 670 595", "wait 2", "tap 615 502", "wait 3", "tap 835 502", "wait 8", "screen", "tap 670 595", "wait 2", "tap 890 605", "wait 5", "screen",
				"tap 265 600", "wait 5", "screen", "tap 735 605", "wait 5", "screen", "quit"]);
			Assert.DoesNotContain("Exception:", run);
			Assert.Contains("label \"Lv.3 Paul Gray\"", run);
			Assert.Contains("label \"Training done! Your player gained experience.\"", run);
			// SecondMatch's first focus: the game button, then quick start and the season's play button
			Assert.Contains("image [focus_tips] at (280,440 400x100)\n  label \"Play\"", run);
			Assert.Contains("button [btn_quickstart] at (650,575 170x60)\n  label \"Quick Start\" at (650,575 170x60)\n  image [focus_tips] at (280,440 400x100)\n  label \"Quick start\"", run);
			Assert.Contains("image [fte_background] at (0,0 960x640)\n  image [] at (0,0 960x640)\n  image [] at (0,0 960x640)\n  button [transparent] at (0,0 960x640)\n  button [btn_play] at (380,420 200x90)", run);
			Assert.Equal((int)Tutorial.SecondMatch, server.State.Current.Fte);
		}
	}
}
