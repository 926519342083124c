using System;
using Xunit;

// The first-time tutorial of a new account: CreateTeam, Introduce, Scout, ViewLineup, then FirstMatch over the landing screen;
// the progress the client posts is kept by the server, and a second run from the saved account resumes at that scene.
public partial class TutorialTests
{
	// After the README's sign-in and team creation: CreateTeam (the welcome, the gift's cards on the reward screen and its
	// dialogs, back to the stadium for the coins and diamonds), up to the Scout scene's first dialog.
	static readonly string[] s_createTeam = {
		"wait 2", "tap 670 595", "wait 3", "screen", "tap 670 595", "wait 5", "screen", "tap 670 595", "wait 5", "tap 670 595", "wait 6",
		"tap 670 595", "wait 4", "tap 670 595", "wait 8", "screen", "tap 670 595", "wait 2" };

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
			// The step lists run in scene order: each one ends at the first dialog of the next
			// scene, which the following list taps through.
			string first = GameRun.Play(data, server.BaseUrl, [.. GameRun.signInAndCreateTeam(), .. s_createTeam, .. s_toFirstMatch, "screen", "quit"]);
			Assert.DoesNotContain("Exception:", first);
			Assert.Contains("label \"Welcome, coach of Owls! I am your assistant. Let me show you around.\"", first);
			Assert.Contains("label \"Lv.1 Leo Brown\"", first);
			Assert.Contains("label \"Your gift has been added. Let's play your first match!\"", first);
			Assert.Contains("label \"Time for your first match!\"", first);
			Assert.Equal((int)Tutorial.FirstMatch, server.State.Current.Fte);

			// as a new process would, the next run's tutorial reads the progress the server kept
			string second = GameRun.Play(data, server.BaseUrl, "wait 5", "tap 480 480", "wait 10", "tap 480 555", "wait 4", "screen", "quit");
			Assert.DoesNotContain("Exception:", second);
			Assert.Contains("label \"Time for your first match!\"", second);
		}
	}

	// FirstMatch from the progress the server keeps: the league's first game with the scene's lessons (pass, shoot,
	// boost, draw a line, auto play), played to its end; the win's card reward (pick a card, Done), then the landing
	// screen starts TrainPlayer. The action buttons stand where the players are, so the run reads the screen.
	[Fact]
	public void TheFirstMatchTeachesTheMatchAndEndsWithItsCardReward()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] signIn = GameRun.signInAgainAt(server, data, Tutorial.FirstMatch);
			// A live run is used because the action buttons move with the players. Each step waits
			// for text on screen instead of a fixed tap position.
			using (GameRun.Live run = new GameRun.Live(data, server.BaseUrl))
			{
				run.Send(signIn);
				run.Send("tap 670 595", "wait 2", "tap 265 600", "wait 5", "tap 670 595", "wait 2",
					"tap 315 150", "wait 4", "tap 670 595", "wait 2", "tap 705 485", "wait 5", "tap 670 595", "wait 2", "tap 670 595", "wait 2", "tap 480 465");
				Assert.Contains("Draw a line from the ball carrier to a teammate to pass.", run.Await("Draw a line from the ball carrier", 120));
				run.Send("tap 670 595", "wait 2");
				// TapOn takes the button's place from the dump Await returned, since that button
				// stands where its player is at that moment.
				run.Send(GameRun.Live.TapOn(run.Await("InGame_HUD_Action_Text_Pass]", 20), "InGame_HUD_Action_Text_Pass"));
				Assert.Contains("Draw a line to the basket to shoot.", run.Await("Draw a line to the basket", 20));
				run.Send("tap 670 595", "wait 2", "tap 890 560", "wait 2", "tap 890 560", "wait 2", "tap 890 560");
				Assert.Contains("Use a boost to raise your players' skills for a while.", run.Await("Use a boost", 20));
				run.Send("tap 670 595", "wait 2");
				run.Send(GameRun.Live.TapOn(run.Await("InGame_HUD_Action_Text_Shoot]", 20), "InGame_HUD_Action_Text_Shoot"));
				run.Await("Draw a line for your player to follow.", 20);
				// The arrow is read when this argument list is built, after the Await above
				// returned, so it matches the match as it is then.
				run.Send("tap 670 595", "wait 2", traceTheBallCarriersArrow());
				run.Await("You can let the game play itself when you like.", 60);
				run.Send("tap 670 595", "wait 3", "tap 670 595", "wait 2", "tap 635 600");
				// The long wait covers the match playing itself to its end after auto play.
				Assert.Contains("label \"Back\"", run.Await("label \"Back\"", 600));
				run.Send("tap 480 577", "wait 6", "tap 480 300");
				Assert.Contains("label \"Pick a card\"", run.Await("The match is over.", 30));
				run.Send("tap 670 595", "wait 2", "tap 480 318", "wait 3");
				Assert.Contains("Every match gives coins, fans and experience.", run.Await("Every match gives", 30));
				run.Send("tap 670 595", "wait 2", "tap 875 616");
				string landing = run.Await("Training makes your players better.", 30);
				Assert.Contains("Training makes your players better.", landing);
				Assert.DoesNotContain("Exception:", landing);
			}
			// the win's reward was dealt (its second pick waits for diamonds); the progress moved on to TrainPlayer
			Assert.True(server.State.Current.SecondDraws.ContainsKey(2));
			Assert.Equal((int)Tutorial.TrainPlayer, server.State.Current.Fte);
		}
	}

	// The stand-in draws no 3D view: the arrow a player would trace from the ball carrier is read off the match's views.
	static string traceTheBallCarriersArrow()
	{
		// Unity's Find returns null when no "GameMain" object is loaded, so this runs only while
		// the match scene is up.
		Root3D root = UnityEngine.GameObject.Find("GameMain").GetComponent<GameMain>().getRoot3D();
		for (int i = 0; i < root.playerCount; i++)
		{
			Player player = root.player3Ds[i].getPlayer();
			// Only the ball carrier's arrows count.
			if (player.match.ball.owner != player) continue;
			Vector2D from = root.player3Ds[i].getScreenLocation();
			foreach (GestureArrow arrow in player.getGestures())
				if (arrow != null && arrow.visible)
				{
					// The angle is in degrees. The drag runs 100 pixels along it: from (400,300)
					// at angle 0 it ends at (500,300). Coordinates are cut to whole numbers.
					double angle = arrow.getAngleToTarget() * Math.PI / 180;
					return "drag " + (int)from.x + " " + (int)from.y + " " + (int)(from.x + 100 * Math.Cos(angle)) + " " + (int)(from.y + 100 * Math.Sin(angle));
				}
		}
		// With no carrier or no visible arrow, a wait is sent in place of a drag, so the next
		// Await times out instead of the run failing here.
		return "wait 1";
	}
}
