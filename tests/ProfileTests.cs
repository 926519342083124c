/*
 * Plays three client runs against one server. They check the profile and fans screens, that a
 * settings change reaches Config.txt and shows again after a restart, and a club member's info.
 * Between runs the test changes the server's users and clubs directly. It also clears the sound
 * singleton through reflection, so each run reads its settings as a new process would.
 */
using System.IO;
using System.Reflection;
using Xunit;

public class ProfileTests
{
	[Fact]
	public void TheProfileShowsTheTeamAndVipTheFansScreenItsFansASettingsChangeStandsAfterARestartAndAClubMembersInfoItsRecord()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			freshSoundManager();
			// The drags land on the first and third switches (at y 120 and 320, 44 high);
			// afterwards the config holds soundsMuted and canDark as 1, and the next run shows
			// those two switches off.
			string run = GameRun.Play(data, server.BaseUrl, [.. landing, "tap 150 30", "wait 4", "screen", "tap 770 410", "wait 3",
				"drag 354 142 290 142", "wait 1", "drag 354 342 290 342", "wait 1", "tap 100 600", "wait 2", "tap 230 410", "wait 3", "screen", "quit"]);
			Assert.DoesNotContain("Exception", run);
			Assert.Contains("label \"" + server.State.Current.Id + "\" at (560,190", run);
			Assert.Contains("label \"Player\" at (290,240", run);
			Assert.Contains("label \"Progress to the next VIP level: 0 / 100\"", run);
			string config = File.ReadAllText(System.IO.Path.Combine(data, "Config.txt"));
			Assert.Contains("\"soundsMuted\":1", config);
			Assert.Contains("\"canDark\":1", config);

			// Adding 15 fans on the server gives the 115 both fans labels show, so the player had
			// 100 before.
			server.State.Current.Fans += 15;
			freshSoundManager();
			run = GameRun.Play(data, server.BaseUrl, [.. landing, "tap 860 55", "wait 5", "screen", "tap 890 600", "wait 4",
				"tap 150 30", "wait 4", "tap 770 410", "wait 3", "screen", "quit"]);
			Assert.DoesNotContain("Exception", run);
			// the fans won, and those won since the fans screen was last shown
			Assert.Contains("label \"115\" at (280,190", run);
			Assert.Contains("label \"x 115\"", run);
			Assert.Contains("image [Switch_Off] at (280,120 100x44)", run);
			Assert.Contains("image [Switch_On] at (280,220 100x44)", run);
			Assert.Contains("image [Switch_Off] at (280,320 100x44)", run);

			// a club member's personal info: the team's record, the club's requests it answered (1) and posted (2), and its
			// lineup (the member menu's Details button)
			GameServer.User kings = server.State.Get(1003);
			kings.Honor = 230;
			kings.Reports.Add(new GameServer.Report { Id = 901, Type = 2, OpponentId = 1001, MyScore = 90, OpScore = 70 });
			// Answered holds the Kings' id, which gives the 1 the member info shows for answered
			// requests.
			server.State.Join(server.State.Clubs[1], server.State.Current);
			server.State.Clubs[1].Chat.Add(new GameServer.ChatLine { Type = 4, Interaction = 1, UserId = server.State.Current.Id, Answered = { kings.Id } });
			run = GameRun.Play(data, server.BaseUrl, [.. landing, "tap 477 600", "wait 5", "tap 300 50", "wait 4", "tap 700 215", "wait 2", "tap 430 215", "wait 5", "screen", "quit"]);
			Assert.DoesNotContain("Exception", run);
			Assert.Contains("label \"" + kings.TeamName + "\" at (40,20 500x40)", run);
			// 230 is the Honor set above; the 1 and 0 follow from the single report added, which
			// the Kings won 90 to 70.
			Assert.Contains("label \"230\" at (40,70", run);
			Assert.Contains("label \"1\" at (200,70", run);
			Assert.Contains("label \"0\" at (360,70", run);
			Assert.Contains("label \"1\" at (520,70", run);
			Assert.Contains("label \"2\" at (680,70", run);
		}
	}

	// The game's sound settings live in a singleton read once from the config file: a new process reads it anew.
	static void freshSoundManager()
	{
		// The field is private and static, so it is found with NonPublic and Static and set with a
		// null target; the next use then builds a new instance.
		typeof(SoundManager).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}
}
