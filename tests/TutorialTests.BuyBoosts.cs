using System;
using Xunit;

public partial class TutorialTests
{
	// From progress BuyBoosts: the store's resources tab, the boost crate bought for 60 diamonds and confirmed, home;
	// GiftPack opens the rewards screen, home; Finish's dialog, after which the landing screen is free of the tutorial.
	[Fact]
	public void BuyBoostsGiftPackAndFinishEndTheTutorialOnTheLandingScreen()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] signIn = GameRun.signInAgainAt(server, data, Tutorial.BuyBoosts);
			string run = GameRun.Play(data, server.BaseUrl, [.. signIn,
				"tap 670 595", "wait 2", "tap 590 40", "wait 3", "tap 840 470", "wait 2", "tap 360 430", "wait 3", "tap 480 420", "wait 2",
				"tap 890 605", "wait 4", "screen", "tap 901 600", "wait 3", "screen", "tap 670 595", "wait 2", "tap 890 605", "wait 4", "screen",
				"tap 670 595", "wait 6", "screen", "quit"]);
			// The four dumps are read from the end: the gift dialog, the rewards screen, the
			// Finish dialog, then the landing screen.
			string[] screens = run.Split("\n  image [home_bg]");
			Assert.DoesNotContain("Exception:", run);
			Assert.Contains("label \"Open the gift\"", screens[^4]);
			Assert.Contains("label \"You have a gift pack waiting. Open it!\"", screens[^3]);
			Assert.Contains("label \"Well done, coach of Owls! You know the basics now. Go win the league!\"", screens[^2]);
			// No tutorial background on the last screen means the tutorial no longer overlays the
			// landing screen.
			Assert.DoesNotContain("fte_background", screens[^1]);
			Assert.Contains("button [btn_benefits]", screens[^1]);
			Assert.Equal((int)Tutorial.Finish, server.State.Current.Fte);
			Assert.Equal(340, server.State.Current.Diamond);
			Assert.Equal(13, server.State.Current.Boosts);
		}
	}
}
