using System;
using System.Collections;
using System.Linq;
using Xunit;
using static ServiceCalls;

// PVP: from the landing screen the game button's world map, its PVP tab, a search for an opponent, the PVP start screen, the match
// played to its result, the PVP rewards; a search the client refuses without the energy for a match; and the server's PVP rules.
public class PvpTests
{
	// A team with 3 energy: the search finds an opponent and the start screen shows what a win pays; the match (short periods) runs
	// through halftime to its end and the rewards the server paid; the match spent the energy, so the next search is refused with
	// the buy-energy popup.
	[Fact]
	public void APvpMatchFromTheLandingScreenEndsWithItsRewardsAndTheNextSearchIsRefusedWithoutEnergy()
	{
		GameSettings.SHORT_MATCH_LENGTH = true;
		// The regulation lengths are saved before the short setting rewrites them, so the finally
		// can put them back.
		int minutes = Match.MATCH_PERIOD_MINUTES_REGULATION, seconds = Match.MATCH_PERIOD_SECONDS_REGULATION;
		try
		{
			using (GameServer.Server server = GameServer.Server.Start(0))
			{
				string data = GameRun.NewDataFolder();
				string[] landing = GameRun.landingPastTheTutorial(server, data);
				GameServer.User owls = server.State.Current;
				// Three energy pays for exactly one match, so the second search must be refused.
				owls.Energy = 3;
				// This is the balance before the search; the search takes 100 of it.
				int coins = owls.Coin;
				// the first run's match left its overtime callback on the static Intermission state (the Match constructor clears only
				// the halftime and game-over ones): a new process would start without it
				// the match: halftime's Continue; then the final window's Back, or in overtime (a tie) the pause window's Forfeit
				string run = GameRun.Play(data, server.BaseUrl, [.. landing,
					"tap 265 600", "wait 4", "tap 90 60", "wait 4", "screen", "tap 570 440", "wait 5", "screen",
					"tap 480 430", "wait 8", "screen", "tap 480 577", "wait 6", "tap 480 577", "wait 4", "screen",
					"tap 50 45", "wait 2", "tap 350 450", "wait 4", "screen", "tap 480 320", "wait 3", "tap 570 440", "wait 2", "screen", "quit"]);
				string[] screens = run.Split("\n  image [home_bg]");
				Assert.DoesNotContain("Exception", run);
				Assert.Contains("label \"Find Opponent\" at (450,415", screens[1]);
				// The tab shows the search's cost of 100 coins.
				Assert.Contains("label \"100\" at (562,476", screens[1]);
				// the start screen: the opponent the server found, a win's coins, cups and fans, the energy a match spends
				GameServer.User opponent = server.State.Get(owls.Reports[0].OpponentId);
				Assert.Contains("label \"" + opponent.TeamName.ToUpper() + "\" at (630,215", screens[2]);
				Assert.Contains("label \"300\" at (440,190", screens[2]);
				Assert.Contains("label \"10\" at (440,230", screens[2]);
				Assert.Contains("label \"15\" at (440,270", screens[2]);
				Assert.Contains("label \"3\" at (480,458", screens[2]);
				Assert.Contains("label \"Continue\" at (380,545", screens[3]);
				// the rewards screen shows the coins the server paid, after the search's 100
				string rewards = screens.Single(s => s.Contains("button [result_bg]"));
				// The label should be what the match paid. For example, 1,000 before, 900 after
				// the search and 1,200 at the end gives 300.
				Assert.Contains("label \"" + (owls.Coin - (coins - 100)) + "\" at (560,370", rewards);
				// The last dump is the second search, refused for lack of energy.
				Assert.Contains("label \"You are out of energy. Buy more energy?\"", screens[^1]);
				// the server recorded the match for both teams
				Assert.Equal(0, owls.Energy);
				// A short match can end either way, so only the count of results is checked.
				Assert.Equal(1, owls.PvpWins + owls.PvpLosses);
				Assert.Equal(2, owls.Reports[0].Type);
				Assert.Equal(3, opponent.Reports[0].Type);
				// Both teams' reports share one id: type 2 on the attacker and type 3 on the
				// defender.
				Assert.Equal(owls.Reports[0].Id, opponent.Reports[0].Id);
			}
		}
		finally
		{
			// the short length stays in Match's statics: back to the regulation length for the next tests
			GameSettings.SHORT_MATCH_LENGTH = false;
			Match.MATCH_PERIOD_MINUTES_REGULATION = minutes;
			Match.MATCH_PERIOD_SECONDS_REGULATION = seconds;
		}
	}

	static Hashtable post(GameServer.User p_user, params object[] p_pairs)
	{
		Hashtable param = new Hashtable();
		param["userId"] = p_user.Id;
		// The arguments alternate key and value. An odd count throws on its last key.
		for (int i = 0; i < p_pairs.Length; i += 2) param[p_pairs[i]] = p_pairs[i + 1];
		return param;
	}

	static int status(Hashtable p_answer) { return Convert.ToInt32(p_answer["statusCode"]); }
	static int number(Hashtable p_answer, string p_key) { return Convert.ToInt32((p_answer["response"] as Hashtable)[p_key]); }

	static Hashtable end(GameServer.User p_user, GameServer.User p_opponent, int p_mine, int p_theirs)
	{
		Hashtable matchState = new Hashtable();
		// The posting user is always the attacker here.
		matchState["offenseUserId"] = p_user.Id; matchState["defenseUserId"] = p_opponent.Id;
		matchState["offenseScore"] = p_mine; matchState["defenseScore"] = p_theirs;
		return post(p_user, "matchState", matchState);
	}

	// The search costs the group's search expense and tells a win's reward; without the coins it is refused and costs nothing.
	// A start needs a known opponent and the 3 energy it spends.
	[Fact]
	public void TheSearchCostsTheGroupsExpenseAndTheStartSpendsThreeEnergyEachRefusedWhenShort()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User u = server.State.NewUser("pvp-rules", "Coach", true);
			u.TeamCreated = true; u.TeamName = "Owls";
			// A group-3 search costs 200: 199 coins is refused and left untouched, and 200 leaves
			// 0.
			u.PvpGroup = 3; u.Coin = 199;
			Assert.Equal(ServiceLayer.SERVER_NO_COINS, status(call(server, cb => ServiceLayer.getService().getPvpInfo(post(u), cb))));
			Assert.Equal(199, u.Coin);
			u.Coin = 200;
			Hashtable found = call(server, cb => ServiceLayer.getService().getPvpInfo(post(u), cb));
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(found));
			Assert.Equal(0, u.Coin);
			Assert.Equal(new[] { 300, 10, 15 }, new[] { number(found, "coins"), number(found, "cups"), number(found, "fans") });
			int opponentId = number(found, "opponentId");
			Assert.NotEqual(u.Id, opponentId);

			// 99999 is an id no user holds.
			Assert.Equal(11011, status(call(server, cb => ServiceLayer.getService().startPvp(post(u, "opponentId", 99999), cb))));
			u.Energy = 2;
			// Two energy is refused, and the energy is left as it was.
			Assert.Equal(1002, status(call(server, cb => ServiceLayer.getService().startPvp(post(u, "opponentId", opponentId), cb))));
			Assert.Equal(2, u.Energy);
			u.Energy = 3;
			Hashtable started = call(server, cb => ServiceLayer.getService().startPvp(post(u, "opponentId", opponentId), cb));
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(started));
			Assert.Equal(0, number(started, "currentEnergy"));
			Assert.Equal(0, u.Energy);
		}
	}

	// A win pays 300 coins, 10 cups and 15 fans and counts on both teams; 100 cups move the team up a PVP group; the exp that
	// crosses a level answers the level-up reward; a loss takes 5 cups, never below none, and its report says what it took.
	[Fact]
	public void TheEndPaysAWinMovesTheGroupUpAnswersALevelUpAndALossNeverTakesCupsBelowNone()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User u = server.State.NewUser("pvp-end", "Coach", true);
			u.TeamCreated = true; u.TeamName = "Owls";
			GameServer.User o = server.State.Get(1001);
			int oLosses = o.PvpLosses;
			// 95 cups plus a win's 10 gives 105, past 100, so the team moves to group 2. The exp
			// of 990 crosses to level 2, whose reward adds another 1,000 coins.
			u.Honor = 95; u.Exp = 990; u.Coin = 1000; u.Fans = 100;
			Hashtable won = call(server, cb => ServiceLayer.getService().endPvp(end(u, o, 12, 8), cb));
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(won));
			Assert.Equal(new[] { 300, 10, 15, 2 }, new[] { number(won, "coins"), number(won, "cups"), number(won, "fans"), number(won, "pvpGroup") });
			Assert.Equal(2, Convert.ToInt32(((won["response"] as Hashtable)["levelUpReward"] as Hashtable)["level"]));
			Assert.Equal((105, 2, 2, 115, 1000 + 300 + 1000), (u.Honor, u.PvpGroup, u.Level, u.Fans, u.Coin));
			Assert.Equal((1, oLosses + 1), (u.PvpWins, o.PvpLosses));
			Assert.Equal((2, 12, 8), (u.Reports[0].Type, u.Reports[0].MyScore, u.Reports[0].OpScore));
			Assert.Equal((3, 8, 12), (o.Reports[0].Type, o.Reports[0].MyScore, o.Reports[0].OpScore));

			// At zero cups the loss's -5 is clamped. The answer still says -5, while the team and
			// its report keep 0.
			u.Honor = 0;
			Hashtable lost = call(server, cb => ServiceLayer.getService().endPvp(end(u, o, 0, 20), cb));
			Assert.Equal((-5, 50), (number(lost, "cups"), number(lost, "coins")));
			Assert.False((lost["response"] as Hashtable).ContainsKey("levelUpReward"));
			// The group follows the cups after the loss, so 0 cups drops the team from 2 back to
			// 1.
			Assert.Equal((0, 1, 1), (u.Honor, u.PvpGroup, u.PvpLosses));
			Assert.Equal(0, u.Reports[0].Cups);   // the report keeps the cups the match changed
		}
	}
}
