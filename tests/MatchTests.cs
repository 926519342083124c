using System;
using Xunit;

public class MatchTests
{
	// A league match from the landing screen: the league's standings (its 8 teams, the player's own row marked), the season
	// screen (both teams' ratings and tactics), PLAY, the 3D match runs (clock and HUD), pause and resume through the options
	// window, forfeit; the reward screen pays the loss, the server records it, and the landing screen shows the coins. The
	// match took the 3 energy PLAY shows, too little for a second match: starting it opens the energy popup.
	[Fact]
	public void ALeagueMatchPausesResumesAndEndsWithItsRewardAndWithoutEnergyTheEnergyPopupOpens()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			// Exactly one match's energy, so the second PLAY opens the energy popup.
			server.State.Current.Energy = 3;
			string[] toLeague = ["tap 265 600", "wait 4", "tap 315 150", "wait 4"], toSeason = [.. toLeague, "tap 705 485", "wait 5"];
			string run = GameRun.Play(data, server.BaseUrl, [.. landing, .. toLeague, "tap 480 485", "wait 3", "screen", "tap 70 605", "wait 3",
				"tap 705 485", "wait 5", "screen", "tap 480 465", "wait 12", "screen",
				"tap 50 45", "wait 2", "screen", "tap 610 450", "wait 4", "screen",
				"tap 50 45", "wait 2", "tap 350 450", "wait 5", "screen", "tap 480 577", "wait 4", "tap 70 605", "wait 4", "screen",
				.. toSeason, "screen", "quit"]);
			Assert.Contains("image [progress_list_user]", run);
			Assert.Contains("label \"8\" at (165,575 50x60)", run);
			Assert.Contains("label \"OWLS\"", run);
			// both ratings counted as the client counts a lineup (the teams field the same cards), the computer's team defends man to man
			Assert.Contains("label \"" + server.State.Current.LineupRating + "\" at (170,285", run);
			Assert.Contains("label \"" + server.State.Current.LineupRating + "\" at (770,285", run);
			Assert.Contains("label \"man to man\" at (770,351", run);
			Assert.Contains("label \"Paused\"", run);
			Assert.Contains("label \"Resume\"", run);
			Assert.Equal(1, server.State.Current.Losses);
			// 3 energy less the 3 the match took.
			Assert.Equal(0, server.State.Current.Energy);
			// The landing screen's coins after the loss's reward.
			Assert.Contains("label \"5,050\"", run);
			Assert.Contains("label \"20 / 1000\"", run);
			Assert.Contains("You are out of energy. Buy more energy?", run);
		}
	}

	// The match clock: it counts real time only while started, hands back what it didn't count, and shows the
	// period's displayed length in proportion (a regulation period of 1:05 shows 24:00).
	[Fact]
	public void TheMatchClockRunsOnlyWhileStartedAndShowsTheDisplayedTime()
	{
		// 1:05 of real time, shown as 24:00. update takes milliseconds and returns what it did not
		// count.
		Clock clock = new Clock(1, 5, 24, 0);
		// Not started: all 1000 ms handed back, the shown time still 24:00.
		Assert.Equal(1000.0, clock.update(1000.0));
		Assert.Equal(24, clock.minutesSim);
		clock.start();
		// 32500 ms is half of 65000, so half of 24:00 remains: 12:00.
		Assert.Equal(0.0, clock.update(32500.0));
		Assert.Equal(12, clock.minutesSim);
		Assert.Equal(0, clock.secondsSim);
		// Only 32500 ms were left, so 500 of the 33000 come back and the clock expires.
		Assert.Equal(500.0, clock.update(33000.0));
		Assert.True(clock.isExpired());
		clock.reset();
		Assert.False(clock.isExpired());
	}
}
