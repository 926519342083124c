using System;
using Xunit;

public partial class TutorialTests
{
	// EnterPvpGroup from its first dialog: the game button, the world map's PVP tab, the group's search, the start screen's
	// PLAY (the focused button), up to the PVP match the server started (it spent the match's energy). The match itself
	// plays in real time (minutes), so the test stops at its start.
	[Fact]
	public void EnterPvpGroupWalksToThePvpMatch()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] signIn = GameRun.signInAgainAt(server, data, Tutorial.EnterPvpGroup);
			string run = GameRun.Play(data, server.BaseUrl, [.. signIn,
				"tap 670 595", "wait 2", "tap 265 600", "wait 4", "tap 90 65", "wait 4", "tap 670 595", "wait 2", "tap 570 465", "wait 5",
				"tap 670 595", "wait 2", "tap 670 595", "wait 2", "screen", "tap 480 445", "wait 6", "screen", "quit"]);
			string[] screens = run.Split("\n  image [home_bg]");
			Assert.DoesNotContain("Exception:", run);
			// Only the part after the tutorial background is searched, so the PLAY found is the
			// one the overlay puts in focus.
			Assert.Contains("button [btn_play] at (380,400 200x90)", screens[1].Split("image [fte_background]")[1]);
			Assert.Contains("label \"OWLS\" at (245,4 160x26)", screens[2]);
			Assert.Equal(17, server.State.Current.Energy);
		}
	}

	// BuyCards from its first dialog: the store button, the cards tab, the focused Buy of the player card, the confirm, the
	// card's reveal, up to BuyBoosts' first dialog; the server sold the card for its coins and holds progress BuyBoosts.
	[Fact]
	public void BuyCardsBuysAPlayerCardUpToBuyBoosts()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] signIn = GameRun.signInAgainAt(server, data, Tutorial.BuyCards);
			// Read before the run, so the assertions check the change: one card more and 1000
			// coins less.
			int cards = server.State.Current.Cards.Count, coins = server.State.Current.Coin;
			string run = GameRun.Play(data, server.BaseUrl, [.. signIn,
				"tap 670 595", "wait 2", "tap 583 600", "wait 4", "tap 670 595", "wait 2", "tap 360 40", "wait 3", "tap 670 595", "wait 2",
				"tap 840 470", "wait 3", "tap 360 430", "wait 5", "tap 480 320", "wait 3", "screen", "quit"]);
			Assert.DoesNotContain("Exception:", run);
			Assert.Contains("label \"Boosts help in hard matches. Let's buy some.\"", run);
			Assert.Equal(cards + 1, server.State.Current.Cards.Count);
			Assert.Equal(coins - 1000, server.State.Current.Coin);
			Assert.Equal((int)Tutorial.BuyBoosts, server.State.Current.Fte);
		}
	}
}
