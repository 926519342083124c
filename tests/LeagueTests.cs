using System;
using System.Collections;
using Xunit;
using static ServiceCalls;

// Leagues: the world map, a league's info and start popups, the standings of the regular season and the playoff bracket, joining a
// league (and the join the server refuses), the gold cup, championship and time-limited screens.
public class LeagueTests
{
	static Hashtable league(GameServer.User p_user, int p_leagueId)
	{
		Hashtable param = new Hashtable();
		param["userId"] = p_user.Id;
		param["leagueId"] = p_leagueId;
		return param;
	}

	static int status(Hashtable p_answer) { return Convert.ToInt32(p_answer["statusCode"]); }

	[Fact]
	public void JoiningALeagueIsRefusedWhenLockedInAnotherLeagueShortOfRatingOrDiamonds()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User u = server.State.NewUser("league-rules", "Coach", true);
			u.TeamCreated = true; u.TeamName = "Owls";
			u.LeagueStarted = false;
			Assert.Equal(ServiceLayer.CAN_NOT_JOIN, status(call(server, cb => ServiceLayer.getService().startLeague(league(u, 2), cb))));   // locked
			u.LeagueId = 2; u.BestLeague = 2; u.LeagueStarted = true;
			// Started in the City League, the Rookie League is refused with IN_OTHER_LEAGUE.
			Assert.Equal(ServiceLayer.IN_OTHER_LEAGUE, status(call(server, cb => ServiceLayer.getService().startLeague(league(u, 1), cb))));
			// Cleared so the refusals below come only from rating and diamonds.
			u.LeagueStarted = false;
			// the rating the client checks, its lineup's (the five starters' skills): 45, then 50 for the City League's 50
			foreach (GameServer.Card c in u.Players) c.Skills = new[] { 9, 0, 0, 0, 0, 0, 0 };
			// 9 in the first skill for five starters makes 45, below the City League's 50:
			// RATING_ENOUGH is the code for that refusal.
			Assert.Equal(ServiceLayer.RATING_ENOUGH, status(call(server, cb => ServiceLayer.getService().startLeague(league(u, 2), cb))));
			foreach (GameServer.Card c in u.Players) c.Skills = new[] { 10, 0, 0, 0, 0, 0, 0 };
			u.Diamond = 9;
			// Nine diamonds are too few: DIAMOND_ENOUGH is the code for that refusal.
			Assert.Equal(ServiceLayer.DIAMOND_ENOUGH, status(call(server, cb => ServiceLayer.getService().startLeague(league(u, 2), cb))));
			u.Diamond = 15;
			Hashtable joined = call(server, cb => ServiceLayer.getService().startLeague(league(u, 2), cb));
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(joined));
			// 15 - 5: joining the City League took 10 diamonds.
			Assert.Equal(5, Convert.ToInt32((joined["response"] as Hashtable)["diamond"]));
			// on the map: the Rookie League passed and ready to join again, the City League in hand, the State League locked
			ArrayList map = (call(server, cb => ServiceLayer.getService().leagueMap(league(u, 0), cb))["response"] as Hashtable)["leagueInfoVo"] as ArrayList;
			int[] statuses = new int[3];
			// The map's first three entries are the Rookie, City and State Leagues, in that order.
			for (int i = 0; i < 3; i++) { BaseLeagueInfoVo vo = new BaseLeagueInfoVo(); vo.assignVo(map[i] as Hashtable); statuses[i] = vo.leagueStatus; }
			Assert.Equal(new[] { (int)LeagueStatus.Ready, (int)LeagueStatus.Handing, (int)LeagueStatus.Lock }, statuses);
		}
	}

	// one league game as the client plays it: the season screen's answer (a playoff game's opponent is the pair of the bracket the
	// playoff standings show; the "Win reward" card is the one a win deals), then the result; the end's answer
	static Hashtable game(GameServer.Server p_server, GameServer.User p_user, bool p_win)
	{
		ArrayList sets = (call(p_server, cb => ServiceLayer.getService().playOffProgress(league(p_user, p_user.LeagueId), cb))["response"] as Hashtable)["playoffStandingsVos"] as ArrayList;
		Hashtable next = call(p_server, cb => ServiceLayer.getService().getLeagueNpcInfo(league(p_user, 0), cb))["response"] as Hashtable;
		if (Convert.ToInt32(next["leagueType"]) == BaseLeagueInfoVo.LEAGUE_PLAYOFF)
		{
			Hashtable mine = null;
			// The player's team is id 0, so a zero product marks the player's sets, and the last
			// one is their latest round. Adding both ids then gives the opponent's id.
			foreach (Hashtable set in sets) if (Convert.ToInt32(set["homeTeamId"]) * Convert.ToInt32(set["awayTeamId"]) == 0) mine = set;
			Assert.Equal(Convert.ToInt32(mine["homeTeamId"]) + Convert.ToInt32(mine["awayTeamId"]), Convert.ToInt32((next["leagueTeam"] as Hashtable)["opponentId"]));
		}
		Hashtable param = league(p_user, 0), matchState = new Hashtable();
		// 90 or 70 against 80 decides a win or a loss.
		matchState["userTeamScore"] = p_win ? 90 : 70; matchState["npcTeamScore"] = 80;
		param["matchState"] = matchState;
		Hashtable end = call(p_server, cb => ServiceLayer.getService().endLeagueMatch(param, cb))["response"] as Hashtable;
		Hashtable reward = end["matchReward"] as Hashtable;
		if (p_win)
			foreach (Hashtable vo in reward["leagueRewardVos"] as ArrayList)
				if (Convert.ToInt32(vo["index"]) == Convert.ToInt32(reward["index"]))
					Assert.Equal((next["gearCard"] as Hashtable)["baseCardId"], (vo["gearCardVo"] as Hashtable)["baseCardId"]);
		return end;
	}

	static int[] starsOnTheMap(GameServer.Server p_server, GameServer.User p_user)
	{
		ArrayList map = (call(p_server, cb => ServiceLayer.getService().leagueMap(league(p_user, 0), cb))["response"] as Hashtable)["leagueInfoVo"] as ArrayList;
		BaseLeagueInfoVo rookie = new BaseLeagueInfoVo(), city = new BaseLeagueInfoVo();
		rookie.assignVo(map[0] as Hashtable); city.assignVo(map[1] as Hashtable);
		return new[] { rookie.leagueStatus, rookie.cupStar, rookie.bestPassRecord, city.leagueStatus };
	}

	// A Rookie League season lost in the semi-final ends there: no champion reward, one star (the quarter-final won), the City League
	// still locked. The next season won pays the champion reward, three stars, and the City League unlocks and starts. The second pick's
	// coins answer the userCardId (with userId and matchRewardType) the client's CardReward needs to credit any pick.
	[Fact]
	public void ThePlayoffsFollowTheBracketALossThereEndsTheSeasonAndAWonSeasonOpensTheNextLeague()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User u = server.State.NewUser("league-season", "Coach", true);
			u.TeamCreated = true; u.TeamName = "Owls"; u.Fte = (int)Tutorial.Jumped;
			// Three regular season games, then the quarter-final won; the semi-final, lost, is
			// next.
			foreach (bool win in new[] { true, false, true, true }) game(server, u, win);
			Hashtable lost = game(server, u, false);
			Assert.Null(lost["championReward"]);
			Assert.Equal(new[] { (int)LeagueStatus.Ready, 1, 1, (int)LeagueStatus.Lock }, starsOnTheMap(server, u));

			// After that loss the Rookie League can be joined again.
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(call(server, cb => ServiceLayer.getService().startLeague(league(u, 1), cb))));
			// Three regular games, the quarter-final and the semi-final; the game below is the
			// final.
			for (int i = 0; i < 5; i++) game(server, u, true);
			int diamonds = u.Diamond;
			Assert.Equal(1000, Convert.ToInt32((game(server, u, true)["championReward"] as Hashtable)["coins"]));
			// The champion reward also pays 10 diamonds.
			Assert.Equal(diamonds + 10, u.Diamond);
			Assert.Equal(new[] { (int)LeagueStatus.Ready, 3, 3, (int)LeagueStatus.Ready }, starsOnTheMap(server, u));
			// A known second draw, so the pick below answers a known reward.
			u.SecondDraws[2] = new GameServer.Draw { Coin = 300, Cost = 5 };
			Hashtable param = league(u, 0);
			param["rewardType"] = 2;
			Hashtable pick = call(server, cb => ServiceLayer.getService().matchReward(param, cb))["response"] as Hashtable;
			Assert.Equal((u.Id, 0), (Convert.ToInt32(pick["userId"]), Convert.ToInt32(pick["matchRewardType"])));
			Assert.NotNull(pick["userCardId"]);
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(call(server, cb => ServiceLayer.getService().startLeague(league(u, 2), cb))));
			// Level 2 is the City League, now in hand.
			Assert.Equal(2, Convert.ToInt32(((call(server, cb => ServiceLayer.getService().getLeagueNpcInfo(league(u, 0), cb))["response"] as Hashtable)["leagueBaseInfo"] as Hashtable)["leagueLevel"]));
		}
	}

	[Fact]
	public void StandingsMarkThePlayersTeamAndThePlayoffBracketTakesThePlayersScores()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User u = server.State.NewUser("league-standings", "Coach", true);
			u.TeamCreated = true; u.TeamName = "Owls";
			// One regular season win over 1002; LeagueGame counts games played.
			u.Reports.Add(new GameServer.Report { Type = 1, OpponentId = 1002, MyScore = 80, OpScore = 70 });
			u.LeagueGame = 1;
			Hashtable regular = call(server, cb => ServiceLayer.getService().leagueProgress(league(u, 1), cb))["response"] as Hashtable;
			BaseLeagueInfoVo vo = new BaseLeagueInfoVo();
			vo.assignVo(regular["leagueInfoVo"] as Hashtable);
			Assert.Equal(BaseLeagueInfoVo.LEAGUE_SEASON, vo.leagueType);
			Hashtable mine = null;
			// The player's row is the one with team id 0.
			foreach (Hashtable row in regular["leagueTeamVos"] as ArrayList) if (Convert.ToInt32(row["teamId"]) == 0) mine = row;
			Assert.Equal("Owls", mine["teamName"]);
			Assert.Equal(1, Convert.ToInt32(mine["win"]));
			// three regular season games, then the playoffs: the quarter-final the player won 101-99 sends them to the semi-finals
			u.Reports.Insert(0, new GameServer.Report { Type = 1, OpponentId = 1003, MyScore = 90, OpScore = 60 });
			u.Reports.Insert(0, new GameServer.Report { Type = 1, OpponentId = 1004, MyScore = 90, OpScore = 60 });
			u.Reports.Insert(0, new GameServer.Report { Type = 1, OpponentId = 1005, MyScore = 101, OpScore = 99 });
			u.LeagueGame = 4;
			Hashtable playoff = call(server, cb => ServiceLayer.getService().playOffProgress(league(u, 1), cb))["response"] as Hashtable;
			vo.assignVo(playoff["leagueInfoVo"] as Hashtable);
			Assert.Equal(BaseLeagueInfoVo.LEAGUE_PLAYOFF, vo.leagueType);
			ArrayList sets = playoff["playoffStandingsVos"] as ArrayList;
			Assert.Equal(6, sets.Count);   // four quarter-finals, two semi-finals
			// 3-0 heads the table: 1st against 8th.
			Hashtable first = sets[0] as Hashtable;   // 3-0 heads the table: 1st against 8th
			Assert.Equal(0, Convert.ToInt32(first["homeTeamId"]));
			Assert.Equal(101, Convert.ToInt32(first["homeTeamScore"]));
			Assert.Equal(99, Convert.ToInt32(first["awayTeamScore"]));
			Assert.Equal(0, Convert.ToInt32((sets[4] as Hashtable)["homeTeamId"]));
			Assert.Equal(0, Convert.ToInt32((sets[4] as Hashtable)["homeTeamScore"]));   // not played yet
		}
	}

	[Fact]
	public void WorldMapLeaguesStandingsJoiningWhileInAnotherLeagueAndQuickStartAfterQuitting()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			// the Rookie League passed, the City League in hand and at its playoffs
			GameServer.User owls = server.State.Current;
			// Three games played puts the City League at its playoffs.
			owls.LeagueId = 2; owls.BestLeague = 2; owls.LeagueGame = 3;
			string run = GameRun.Play(data, server.BaseUrl, [.. landing,
				"tap 265 600", "wait 4", "screen",                           // world map
				"tap 567 150", "wait 3", "screen",                           // City League: the start popup of the league in hand
				"tap 480 485", "wait 3", "screen",                           // its standings: the playoff bracket
				"tap 70 605", "wait 3", "tap 70 605", "wait 2",              // back to the league's info, back to the map
				"tap 315 150", "wait 3", "screen",                           // Rookie League: passed, ready to join again
				"tap 360 485", "wait 3", "screen",                           // join it: refused, in another league
				"tap 480 420", "wait 1", "tap 70 605", "wait 2",             // OK, back to the map
				"tap 567 150", "wait 3", "tap 255 485", "wait 2", "tap 360 430", "wait 4",   // quit the City League
				"tap 735 605", "wait 2", "screen", "tap 480 420", "wait 1",   // quick start: no league in hand
				"tap 90 65", "wait 4", "tap 90 265", "wait 3", "screen",     // PVP, championship
				"tap 90 365", "wait 3", "screen",                            // time-limited events
				"tap 890 605", "wait 3", "tap 400 30", "wait 4", "screen",   // landing, gold cup
				"quit"]);
			// The pieces after the first follow the "screen" lines in order.
			string[] screens = run.Split("  image [home_bg]");
			Assert.DoesNotContain("Exception:", run);
			Assert.Contains("label \"Rookie League\"", screens[1]);
			Assert.Contains("label \"C i t y   L e a g u e\"", screens[2]);
			Assert.Contains("label \"Quit League\"", screens[2]);
			Assert.Contains("image [bracket_quarter]", screens[3]);
			Assert.Contains("image [team_bg_self]", screens[3]);
			Assert.Contains("label \"Unlock\"", screens[4]);
			Assert.Contains("You are playing in another league: finish or leave it first.", screens[5]);
			Assert.Equal(2, owls.LeagueId);
			Assert.Contains("You have not joined a league yet.", screens[6]);
			Assert.Contains("The championship is coming soon.", screens[7]);
			Assert.Contains("No time-limited event right now.", screens[8]);
			Assert.Contains("image [cup]", screens[9]);
		}
	}
}
