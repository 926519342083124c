/*
 * Checks the rankings in two ways: a scripted client run whose screens are split and checked by
 * label, and direct calls to the group and top-player services whose answers are checked for order
 * and membership. Each test starts its own server on a free port.
 */
using System;
using System.Collections;
using Xunit;
using static ServiceCalls;

// Rankings: the player's PVP group, the season's and the top players' lists by skill, and the top teams, each from the server.
public class RankingTests
{
	[Fact]
	public void RankingTabsShowMyGroupTopTeamsAndTopPlayers()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			string run = GameRun.Play(data, server.BaseUrl, [.. landing,
				"tap 371 600", "wait 3", "screen",                           // my group
				"tap 294 45", "wait 3", "screen",                            // season: points
				"tap 480 45", "wait 3", "screen",                            // top teams
				"tap 666 45", "wait 3", "tap 860 125", "wait 2", "screen",   // top players: rating
				"quit"]);
			// The pieces are read by position: indexes 1 to 4 follow the four screen commands
			// above, in the same order.
			string[] screens = run.Split("  image [home_bg]");
			Assert.DoesNotContain("Exception:", run);
			// group 1: Stone Heat (600 cups), Park Suns (300), Chen Hawks and the player's Owls
			Assert.Contains("label \"Bronze III\"", screens[1]);
			Assert.Contains("label \"Stone Heat\"", screens[1]);
			Assert.Contains("label \"Owls\"", screens[1]);
			// The group screen leaves out a team that the top teams screen (index 3) lists, which
			// shows the group tab is filtered.
			Assert.DoesNotContain("label \"Hill Magic\"", screens[1]);
			Assert.Contains("label \"Points: 23\"", screens[2]);
			Assert.Contains("label \"Hill Magic\"", screens[3]);
			Assert.Contains("label \"Titles: 0\"", screens[3]);
			Assert.Contains("label \"Rating: 53\"", screens[4]);
		}
	}

	[Fact]
	public void MyGroupHoldsMyPvpGroupByCupsAndPlayerListsRankByTheAskedSkill()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			GameServer.User u = server.State.NewUser("ranking-rules", "Coach", true);
			// The new user is placed in PVP group 2 with 450 cups, so the group answer must
			// include it among that group's teams.
			u.TeamCreated = true; u.TeamName = "Owls"; u.PvpGroup = 2; u.Honor = 450;
			Hashtable param = new Hashtable();
			param["userId"] = u.Id;
			ArrayList group = (call(server, cb => ServiceLayer.getService().getMyGroup(param, cb))["response"] as Hashtable)["rankings"] as ArrayList;
			int last = int.MaxValue;
			bool mine = false;
			foreach (Hashtable team in group)
			{
				Assert.Equal(2, Convert.ToInt32(team["pvpGroup"]));
				// last starts at int.MaxValue, so the first team always passes; each later team
				// may tie the one before but never exceed it, so the list runs from most cups to
				// fewest.
				Assert.True(Convert.ToInt32(team["cups"]) <= last);
				last = Convert.ToInt32(team["cups"]);
				// mine turns true once any entry is the test user's Owls and then stays true.
				mine |= (string)team["teamName"] == "Owls";
			}
			Assert.True(mine);
			foreach (int type in new[] { PlayerAttrConst.RANKING_REBOUNDS, PlayerAttrConst.RANKING_SHOOT3P })
			{
				// Each type is checked on its own field: rebounds for RANKING_REBOUNDS and
				// success3p for the three-point ranking.
				string key = type == PlayerAttrConst.RANKING_REBOUNDS ? "rebounds" : "success3p";
				param["type"] = type;
				ArrayList players = (call(server, cb => ServiceLayer.getService().getTopPlayerList(param, cb))["response"] as Hashtable)["rankings"] as ArrayList;
				Assert.NotEmpty(players);
				// Starting at 1 compares each player with the one before; NotEmpty above keeps an
				// empty list from passing with no comparison.
				for (int i = 1; i < players.Count; i++)
					Assert.True(Convert.ToInt32((players[i - 1] as Hashtable)[key]) >= Convert.ToInt32((players[i] as Hashtable)[key]));
			}
		}
	}
}
