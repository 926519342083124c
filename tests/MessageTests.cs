/*
 * Tests the mail against a server started on a free port, each test with its own server. The first
 * test adds two reports to the player's user, scripts taps through the client, and splits the
 * output into screens to check each view. The second calls the message and battle-report services
 * one at a time through ServiceCalls. It then reads the user objects the server holds to check the
 * state each call left behind.
 */
using System;
using System.Collections;
using Xunit;

public class MessageTests
{
	[Fact]
	public void TheMailReadsAMessageCollectsItsGiftListsBothSidesBattleReportsAndTheProfileShowsTheNotices()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			// The Hawks are read from the server's user 1001, so the labels asserted below use
			// whatever team name that user holds.
			GameServer.User me = server.State.Current, hawks = server.State.Get(1001);
			// Type 2 lands in the offence tab and Type 3 in the defence tab, as the asserts on
			// screens 3 and 4 show; MyScore is the player's side.
			me.Reports.Add(new GameServer.Report { Id = 901, Type = 2, OpponentId = hawks.Id, OpponentName = hawks.TeamName, MyScore = 88, OpScore = 80 });
			me.Reports.Add(new GameServer.Report { Id = 902, Type = 3, OpponentId = hawks.Id, OpponentName = hawks.TeamName, MyScore = 71, OpScore = 75 });
			string run = GameRun.Play(data, server.BaseUrl, [.. landing, "tap 50 600", "wait 3", "tap 700 150", "wait 3", "screen", "tap 70 600", "wait 2",
				"tap 830 150", "wait 3", "screen", "tap 480 420", "wait 3", "tap 350 50", "wait 3", "screen", "tap 560 50", "wait 3", "screen",
				"tap 890 600", "wait 3", "tap 150 30", "wait 3", "tap 410 410", "wait 3", "screen", "quit"]);
			// Each shown screen prints the home background first, so splitting on it gives one
			// piece per screen, read below by position.
			string[] screens = run.Split("\n  image [home_bg] at (0,0 960x640)");
			Assert.DoesNotContain("Exception", run);
			Assert.Contains("label \"Welcome, coach! Here is a gift to start.\"", screens[1]);
			Assert.Contains("label \"System\"", screens[1]);
			Assert.Contains("Reward claimed!", screens[2]);
			Assert.Contains("button [btn_obtained]", screens[2]);
			// offence: our attack on the Hawks, 88 to 80; defence: their visit, 75 to 71, which we may avenge
			Assert.Contains("label \"" + hawks.TeamName + "\" at (145,135", screens[3]);
			Assert.Contains("label \"88\"", screens[3]);
			// 71 belongs only to the Type 3 report, so its absence shows the offence tab left the
			// defence report out.
			Assert.DoesNotContain("label \"71\"", screens[3]);
			Assert.Contains("label \"" + hawks.TeamName + "\" at (475,135", screens[4]);
			Assert.Contains("label \"71\"", screens[4]);
			Assert.Contains("button [btn_revenge]", screens[4]);
			Assert.Contains("label \"6,000\"", screens[4]);
			// the notices, from the profile (the landing shows them once, on a process's first landing)
			Assert.Contains("label \"Welcome to the basketball manager! Sign in every day for rewards.\"", screens[5]);
		}
	}

	[Fact]
	public void ReadingMarksAMessageReadItsGiftIsCollectedOnceAndReportsSplitByTheSideTheTeamPlayed()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			int userId = ServiceCalls.signIn(server);
			GameServer.User me = server.State.Get(userId);
			me.Reports.Add(new GameServer.Report { Id = 902, Type = 3, OpponentName = "B", MyScore = 75, OpScore = 71 });
			me.Reports.Add(new GameServer.Report { Id = 903, Type = 1, OpponentName = "C", MyScore = 90, OpScore = 60 });   // a league match: in neither tab
			Hashtable post = new Hashtable();
			post["userId"] = userId;
			Hashtable message = ((ServiceCalls.call(cb => ServiceLayer.getService().getMessageList(post, cb))["response"] as Hashtable)["messageList"] as ArrayList)[0] as Hashtable;
			Assert.Equal(false, message["isRead"]);
			// Parsing the ToString form takes the id whatever numeric type the decoded answer
			// holds; the same post table is reused for the detail call.
			post["messageId"] = UnityScript.Lang.UnityBuiltins.parseInt(message["messageId"].ToString());
			Assert.Equal("Welcome, coach! Here is a gift to start.", (ServiceCalls.call(cb => ServiceLayer.getService().getMessageDetailInfo(post, cb))["response"] as Hashtable)["content"]);
			// Listing again after the detail call shows that the detail call set isRead; the first
			// listing had found it unread.
			message = ((ServiceCalls.call(cb => ServiceLayer.getService().getMessageList(post, cb))["response"] as Hashtable)["messageList"] as ArrayList)[0] as Hashtable;
			Assert.Equal(true, message["isRead"]);

			Hashtable pick = new Hashtable();
			pick["userId"] = userId;
			pick["giftRecordId"] = UnityScript.Lang.UnityBuiltins.parseInt(message["giftRecordId"].ToString());
			Assert.Equal(6000, Convert.ToInt32((ServiceCalls.call(cb => ServiceLayer.getService().pickItem(pick, cb))["response"] as Hashtable)["coin"]));
			// A second pick of the same gift record must answer a non-zero status, and the coin
			// total below stays at the first pick's 6000.
			Assert.NotEqual(0, Convert.ToInt32(ServiceCalls.call(cb => ServiceLayer.getService().pickItem(pick, cb))["statusCode"]));
			Assert.Equal(6000, me.Coin);

			// an attack on the Hawks by a team of 20 cups lost 80 to 88: it paid 50 coins, 3 fans and -5 cups, which its report shows
			GameServer.User hawks = server.State.Get(1001);
			// Honor holds what the reports call cups; 20 leaves room for the full -5 a loss takes.
			me.Honor = 20;
			Hashtable matchState = new Hashtable();
			// No offenseUserId is set, yet the match lands in this user's offence list, as the
			// asserts below show.
			matchState["defenseUserId"] = hawks.Id; matchState["offenseScore"] = 80; matchState["defenseScore"] = 88;
			post["matchState"] = matchState;
			// The post table still carries messageId and userId from the mail steps; endPvp and
			// both report lists get them too.
			ServiceCalls.call(cb => ServiceLayer.getService().endPvp(post, cb));
			post["type"] = MessageScreen.BATTLE_TYPE_OFFENSE;
			ArrayList offence = (ServiceCalls.call(cb => ServiceLayer.getService().getBattleReportList(post, cb))["response"] as Hashtable)["matchRecordList"] as ArrayList;
			post["type"] = MessageScreen.BATTLE_TYPE_DEFENSE;
			ArrayList defence = (ServiceCalls.call(cb => ServiceLayer.getService().getBattleReportList(post, cb))["response"] as Hashtable)["matchRecordList"] as ArrayList;
			Assert.Equal(hawks.TeamName, (offence[0] as Hashtable)["opponentTeamName"]);
			Assert.Equal((50, 3, -5), (Convert.ToInt32((offence[0] as Hashtable)["coins"]), Convert.ToInt32((offence[0] as Hashtable)["fans"]), Convert.ToInt32((offence[0] as Hashtable)["cups"])));
			// The offence list holds only the new match: the seeded Type 1 league report shows in
			// neither tab.
			Assert.Single(offence);
			// B is the opponent of the seeded Type 3 report, so that report is the one the defence
			// list returns.
			Assert.Equal("B", (defence[0] as Hashtable)["opponentTeamName"]);
			// the offence's result: the attack that lost, the defence that held
			Assert.Equal(0, Convert.ToInt32((offence[0] as Hashtable)["isWin"]));
			// isWin is 0 even though the player scored 75 to 71, because it follows the attacking
			// side's result.
			Assert.Equal(0, Convert.ToInt32((defence[0] as Hashtable)["isWin"]));
		}
	}
}
