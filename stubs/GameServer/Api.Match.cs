// Stand-in for the game's server: leagues (world map, league info, regular season, playoffs), league matches,
// PVP, training drills, boosts. The client plays the match; the server keeps the result and pays the reward.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		static readonly string[] LeagueNames = { "Rookie League", "City League", "State League", "National League", "Gold Cup", "Championship" };
		const int LEAGUE_GAMES = 6, NO_ENERGY = 1002, NO_OPPONENT = 11011;
		// a league: regular season games, then the playoffs (quarter-final, semi-final, final); the client's leagueType and leagueStatus numbers
		const int PLAYOFF_ROUNDS = 3, LEAGUE_SEASON = 100, LEAGUE_PLAYOFF = 200, LOCK = 1, READY = 2, HANDING = 4;
		const int CAN_NOT_JOIN = 11001, RATING_TOO_LOW = 11002, LEAGUE_LACK_DIAMOND = 1020;
		// a PVP match spends the energy the client's PVPScreenStart.pvpEnergySpend tells; a win pays what the search answer shows
		const int PVP_ENERGY = 3, PVP_WIN_COINS = 300, PVP_WIN_CUPS = 10, PVP_WIN_FANS = 15;
		static readonly int[] SearchExpense = { 100, 180, 200, 280, 300, 320, 380, 400, 420, 480, 500, 520 };

		void RegisterMatch()
		{
			On("/v2/leagueMap", r => Ok(D("leagueInfoVo", L(Enumerable.Range(1, LeagueNames.Length).Select(id => (object)LeagueVo(r.User, id))), "pvpGroup", r.User?.PvpGroup ?? 1)));
			On("/v2/leagueInfo", LeagueInfo);
			On("/v2/startLeague", StartLeague);
			On("/v2/leagueProgress", r => Ok(Standings(r.User, r.Int("leagueId", r.User?.LeagueId ?? 1), false, out _)));
			On("/v2/playoffProgress", r => Ok(Standings(r.User, r.Int("leagueId", r.User?.LeagueId ?? 1), true, out _)));
			On("/v2/league-match", NpcInfo);
			On("/v2/league-match/start", StartMatch);
			On("/league-match/start", StartMatch);
			On("/v2/league-match/end", EndMatch);
			On("/league-match/end", EndMatch);
			On("/v2/league-match/reward", SecondPick);
			On("/v2/closeLeague", r => { if (r.User != null) { r.User.LeagueStarted = false; r.User.LeagueGame = 0; } return Ok(true); });
			On("/v2/useBoosts", UseBoost);
			On("/resetGameTime", r => { User u = r.User; if (u == null || u.ClockResets <= 0) return Err(NO_ENERGY); u.ClockResets--; return Ok(D("resetGameTimeItems", u.ClockResets, "remainMatchCD", u.ClockResets)); });
			On("/training/start", r => r.User == null ? Err(SERVER_ERROR) : Ok(D("matchTime", State.Now.ToString(), "userId", r.User.Id)));
			On("/training/end", r => { User u = r.User; if (u == null) return Err(SERVER_ERROR); u.Exp += 10; return Ok(D("exp", 10, "coins", 0, "coin", u.Coin, "level", u.Level)); });
			On("/v2/pvp/search", PvpSearch);
			On("/v2/pvp/start", PvpStart);
			On("/v2/pvp/end", PvpEnd);
		}

		// the highest league reached: the ones below it are passed
		static int TopLeague(User u) { return Math.Max(u.LeagueId, u.BestLeague); }
		int Stars(User u, int leagueId) { return u != null && u.LeagueStars.TryGetValue(leagueId, out int stars) ? stars : 0; }
		static bool InPlayoffs(User u, int id) { return u != null && id == u.LeagueId && u.LeagueGame >= LEAGUE_GAMES - PLAYOFF_ROUNDS; }

		Dictionary<string, object> LeagueVo(User u, int id)
		{
			// locked above the highest league reached; in hand: the league being played; ready to (re)join: the others
			int status = u == null || id > TopLeague(u) ? LOCK : id == u.LeagueId && u.LeagueStarted ? HANDING : READY;
			bool playoff = InPlayoffs(u, id);
			int round = id != u?.LeagueId ? 0 : playoff ? u.LeagueGame - (LEAGUE_GAMES - PLAYOFF_ROUNDS) + 1 : u.LeagueGame + 1;
			return D("leagueId", id, "leagueName", LeagueNames[id - 1], "leagueType", playoff ? LEAGUE_PLAYOFF : LEAGUE_SEASON, "leagueStatus", status, "cupStar", Stars(u, id),
				"bestPassRecord", Stars(u, id), "unlockLevel", (id - 1) * 5, "leagueLevel", id, "leagueRound", round, "leagueTotalRound", playoff ? PLAYOFF_ROUNDS : LEAGUE_GAMES - PLAYOFF_ROUNDS,
				"matchCoins", 200 * id, "matchExp", 50 * id, "diamond", id == 1 ? 0 : 5 * id, "rating", 40 + 5 * id);
		}

		// a reward card as the league popups read it (RewardCard: cardName, potrait, lineUpPosition)
		Dictionary<string, object> RewardCardVo(Card c)
		{
			Dictionary<string, object> d = CardVo(c, null);
			d["cardName"] = c.Name; d["lineUpPosition"] = c.SubType;
			if (c.IsGear) d["potrait"] = c.BaseId;
			return d;
		}

		// the card a league match's win deals (its free pick), as the league popups and the season screen show it
		Card LeagueCard(int id) { return S.GearCatalog[id % S.GearCatalog.Count]; }

		Reply LeagueInfo(Request r)
		{
			int id = Math.Clamp(r.Int("leagueId", 1), 1, LeagueNames.Length);
			Card reward = S.PlayerCatalog[(id * 7) % S.PlayerCatalog.Count];
			return Ok(D("leagueInfoVo", LeagueVo(r.User, id), "openConditionVo", D("diamond", id == 1 ? 0 : 5 * id, "passLeagueName", id == 1 ? "" : LeagueNames[id - 2], "rating", 40 + 5 * id),
				"passRewardVo", D("rewardCardVo", RewardCardVo(reward), "coins", 1000 * id), "matchRewardCardVo", RewardCardVo(LeagueCard(id))));
		}

		Reply StartLeague(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			int id = r.Int("leagueId", 1), cost = id == 1 ? 0 : 5 * id;
			if (u.LeagueStarted && u.LeagueId != id) return Err(IN_OTHER_LEAGUE);
			if (id < 1 || id > TopLeague(u)) return Err(CAN_NOT_JOIN);
			if (u.LineupRating < 40 + 5 * id) return Err(RATING_TOO_LOW);
			if (u.Diamond < cost) return Err(LEAGUE_LACK_DIAMOND);
			u.BestLeague = TopLeague(u);
			u.Diamond -= cost; u.LeagueId = id; u.LeagueStarted = true; u.LeagueGame = 0;
			return Ok(D("diamond", u.Diamond, "leagueInfoVo", LeagueVo(u, id)));
		}

		// The league's table: the player's team (teamId 0, as the client marks it) and seven other teams, by their record; the player's record
		// and games against each team are this league's regular season games (the latest reports before the playoff games). The playoffs
		// pair the table 1-8, 2-7, 3-6, 4-5; the player's sets take the scores of their playoff games, the others go to the better record.
		// opponent: the player's opponent in the bracket's next game (null in the regular season)
		Dictionary<string, object> Standings(User u, int id, bool playoff, out User opponent)
		{
			opponent = null;
			List<Report> games = u == null || id != u.LeagueId ? new List<Report>() : u.Reports.Where(x => x.Type == 1).Take(u.LeagueGame).ToList();
			int playoffGames = u == null || id != u.LeagueId ? 0 : Math.Max(0, u.LeagueGame - (LEAGUE_GAMES - PLAYOFF_ROUNDS));
			List<Report> played = games.Take(playoffGames).Reverse().ToList();
			games = games.Skip(playoffGames).ToList();
			List<User> teams = new[] { u }.Where(x => x != null).Concat(Teams.Where(t => t != u).Take(7)).ToList();
			Func<User, int> wins = t => t == u ? games.Count(x => x.MyScore > x.OpScore) : t.Wins, losses = t => t == u ? games.Count(x => x.MyScore <= x.OpScore) : t.Losses;
			List<User> table = teams.OrderByDescending(t => wins(t) * 1000 / Math.Max(1, wins(t) + losses(t))).ThenByDescending(wins).ToList();
			List<Dictionary<string, object>> rows = table.Select((t, i) => D("teamId", t == u ? 0 : t.Id, "teamName", t.TeamName, "logoId", t.LogoId,
				"win", wins(t), "lose", losses(t), "rank", i + 1, "star", Stars(t, id), "vsTimes", games.Count(x => x.OpponentId == t.Id))).ToList();
			Dictionary<string, object> d = D("leagueInfoVo", LeagueVo(u, id), "leagueTeamVos", L(rows), "star", Stars(u, id));
			if (playoff)
			{
				List<User> round = new[] { 0, 7, 1, 6, 2, 5, 3, 4 }.Where(i => i < table.Count).Select(i => table[i]).ToList();
				List<object> sets = new List<object>();
				for (int r = 0; round.Count > 1; r++)
				{
					List<User> next = new List<User>();
					for (int i = 0; i + 1 < round.Count; i += 2)
					{
						User home = round[i], away = round[i + 1];
						if (r == played.Count && (home == u || away == u)) opponent = home == u ? away : home;
						int hs = 0, aws = 0;
						Report mine = home == u || away == u ? (r < played.Count ? played[r] : null) : null;
						if (mine != null) { hs = home == u ? mine.MyScore : mine.OpScore; aws = home == u ? mine.OpScore : mine.MyScore; }
						else if (r < played.Count)
						{
							bool homeWins = wins(home) > wins(away) || wins(home) == wins(away) && home.Rating >= away.Rating;
							int w = 90 + (home.Id + away.Id) % 15, l = w - 1 - (home.Id * away.Id) % 12;
							hs = homeWins ? w : l; aws = homeWins ? l : w;
						}
						sets.Add(D("homeTeamId", home == u ? 0 : home.Id, "homeTeamName", home.TeamName, "homeTeamLogoId", home.LogoId, "homeTeamScore", hs,
							"awayTeamId", away == u ? 0 : away.Id, "awayTeamName", away.TeamName, "awayTeamLogoId", away.LogoId, "awayTeamScore", aws));
						next.Add(hs >= aws ? home : away);
					}
					if (r >= played.Count) break;
					round = next;
				}
				d["playoffStandingsVos"] = sets;
			}
			return d;
		}

		User Opponent(User u, int salt)
		{
			List<User> others = Teams.Where(t => t != u).ToList();
			return others.Count == 0 ? null : others[Math.Abs(salt) % others.Count];
		}

		Dictionary<string, object> OpponentTeamVo(User o)
		{
			Dictionary<string, object> d = ShortTeam(o);
			d["rating"] = o.LineupRating; d["logo"] = o.LogoId; d["opponentId"] = o.Id; d["tacticOffenseId"] = o.Offense; d["tacticDefenseId"] = o.Defense;
			d["players"] = L(o.Cards.Where(c => c.Type == 4 && c.State == 1).Select(c => (object)CardVo(c, o)));
			d["pvpOpponentVo"] = D("pvpWin", o.PvpWins, "pvpLoss", o.PvpLosses);
			return d;
		}

		Reply NpcInfo(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			Standings(u, u.LeagueId, InPlayoffs(u, u.LeagueId), out User paired);   // a playoff game: the bracket's pair
			User o = paired ?? Opponent(u, u.LeagueGame + u.LeagueId);
			if (o == null) return Err(NO_OPPONENT);
			u.PendingOpponent = o.Id;
			return Ok(D("leagueBaseInfo", D("leagueName", LeagueNames[u.LeagueId - 1], "leagueLevel", u.LeagueId, "leagueType", InPlayoffs(u, u.LeagueId) ? LEAGUE_PLAYOFF : LEAGUE_SEASON,
					"leagueRound", u.LeagueGame + 1, "leagueTotalRound", LEAGUE_GAMES, "leagueMatchId", u.LeagueGame + 1, "homeMatch", u.LeagueGame % 2 == 0,
					"championDiamond", 10 * u.LeagueId, "leagueDiamond", 5 * u.LeagueId),
				"leagueTeam", OpponentTeamVo(o), "npcTeamStanding", 2, "npcTeamWin", o.Wins, "npcTeamLoss", o.Losses,
				"userTeamStanding", 1, "userTeamWin", u.Wins, "userTeamLoss", u.Losses,
				// what the season screen shows of the next game: its reward and both teams' records
				"leagueType", InPlayoffs(u, u.LeagueId) ? LEAGUE_PLAYOFF : LEAGUE_SEASON, "leagueRound", u.LeagueGame + 1, "totalRound", LEAGUE_GAMES,
				"matchCoins", 200 * u.LeagueId, "matchExp", 50, "gearCard", CardVo(LeagueCard(u.LeagueId), null), "homePlayed", u.Wins + u.Losses, "homeWin", u.Wins,
				"awayPlayed", o.Wins + o.Losses, "awayWin", o.Wins));
		}

		// a league match spends the energy the client's PLAY shows and asks for (User.energySpend; the sign-in answer sends none)
		const int LEAGUE_ENERGY = 3;

		Reply StartMatch(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			if (u.Energy < LEAGUE_ENERGY) return Err(NO_ENERGY);
			u.Energy -= LEAGUE_ENERGY;
			Dictionary<string, object> d = EnergyVo(u);
			d["matchTime"] = State.Now.ToString();
			return Ok(d);
		}

		// The result the client played: wins pay more; the league moves on a round. A playoff game lost ends the season, the final won passes
		// the league (its champion reward, the next league unlocked); either way the season's stars are the playoff games it won.
		Reply EndMatch(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			Dictionary<string, object> ms = r.Obj("matchState") ?? new Dictionary<string, object>();
			int mine = ToInt(ms, "userTeamScore"), theirs = ToInt(ms, "npcTeamScore");
			bool win = mine > theirs && !(ms.TryGetValue("quit", out object q) && q is bool b && b), playoff = InPlayoffs(u, u.LeagueId);
			int coins = win ? 200 * u.LeagueId : 50 * u.LeagueId, exp = win ? 50 : 20, fans = win ? 10 : 2;
			if (win) u.Wins++; else u.Losses++;
			int level = u.Level;
			Pay(u, coins, exp, fans);
			if (ms.TryGetValue("playerMatchStatsVos", out object stats) && stats is List<object> sl)
				foreach (Dictionary<string, object> s in sl.OfType<Dictionary<string, object>>())
					if (s.ContainsKey("mvp")) { Card c = u.Find(ToInt(s, "userCardId")); if (c != null) c.Mvp++; }
			RecordStats(u, stats, 0);
			User o = S.Get(u.PendingOpponent);
			u.Reports.Insert(0, new Report { Id = S.NextId(), Type = 1, OpponentId = o?.Id ?? 0, OpponentName = o?.TeamName ?? "", MyScore = mine, OpScore = theirs, Date = State.Now });
			u.LeagueGame++;
			Dictionary<string, object> reward = D("coins", coins, "bonusCoins", 0, "exp", exp, "fans", fans, "bonusFans", 0);
			if (win || u.Fte < FTE_FINISH) DealCards(u, reward, DRAW_LEAGUE, 5 * u.LeagueId);   // the tutorial's matches teach the card reward whatever the score
			else { reward["index"] = 0; reward["secondIndex"] = 0; }
			Dictionary<string, object> d = D("matchReward", reward,
				"star", win ? 3 : 1, "mysteriousCard", false, "coin", u.Coin, "exp", u.Exp, "level", u.Level, "isWin", win);
			if (u.Level > level) d["levelUpReward"] = D("coins", 500 * u.Level, "teamLv", u.Level, "level", u.Level);
			if (playoff && (!win || u.LeagueGame >= LEAGUE_GAMES))
			{
				u.LeagueStars[u.LeagueId] = Math.Max(Stars(u, u.LeagueId), u.LeagueGame - (LEAGUE_GAMES - PLAYOFF_ROUNDS) - (win ? 0 : 1));
				if (win)
				{
					d["championReward"] = D("coins", 1000 * u.LeagueId, "diamond", 10 * u.LeagueId);
					DealCards(u, (Dictionary<string, object>)d["championReward"], DRAW_CHAMPION, 10 * u.LeagueId);
					u.Coin += 1000 * u.LeagueId; u.Diamond += 10 * u.LeagueId;
					if (u.LeagueId < LeagueNames.Length) u.LeagueId++;
				}
				u.LeagueStarted = false; u.LeagueGame = 0;
			}
			return Ok(d);
		}

		const int DRAW_CHAMPION = 1, DRAW_LEAGUE = 2, FTE_FINISH = 14;

		// A win's (or a tutorial match's) five face-down rewards (leagueRewardVos): the one at "index" is the free pick (a league match's: the
		// league's card) and is given now; the one at "secondIndex" waits for a second pick paid in diamonds (league-match/reward); the others
		// are only shown.
		void DealCards(User u, Dictionary<string, object> reward, int type, int cost)
		{
			List<object> vos = new List<object>();
			int index = 1 + S.Random.Next(5), second = 1 + (index + S.Random.Next(4)) % 5;
			for (int i = 1; i <= 5; i++)
			{
				Card dealt = i == index && type == DRAW_LEAGUE ? LeagueCard(u.LeagueId) : null;
				int kind = dealt == null ? S.Random.Next(3) : dealt.IsGear ? 1 : 0;
				Draw draw = new Draw { Base = kind == 2 ? null : dealt ?? S.RandomCard(kind == 1, 1), Coin = kind == 2 ? 100 * (1 + S.Random.Next(5)) : 0, Cost = cost };
				Card card = draw.Base;
				if (i == index) { if (card != null) card = S.AddCard(u, card, 3); else u.Coin += draw.Coin; }
				if (i == second) u.SecondDraws[type] = draw;
				Dictionary<string, object> vo = D("index", i, "rewardType", kind + 1, "coin", draw.Coin);
				if (card != null) vo[card.IsGear ? "gearCardVo" : "playerCardVo"] = CardVo(card, i == index ? u : null);
				vos.Add(vo);
			}
			reward["leagueRewardVos"] = vos; reward["index"] = index; reward["secondIndex"] = second;
		}

		Reply SecondPick(Request r)
		{
			User u = r.User;
			if (u == null || !u.SecondDraws.TryGetValue(r.Int("rewardType"), out Draw draw)) return Err(SERVER_ERROR);
			if (u.Diamond < draw.Cost) return Err(LACK_DIAMOND);
			u.Diamond -= draw.Cost;
			u.SecondDraws.Remove(r.Int("rewardType"));
			Dictionary<string, object> d = D("diamond", u.Diamond, "coin", u.Coin, "userId", u.Id, "matchRewardType", r.Int("rewardType") == DRAW_CHAMPION ? 1 : 0);
			// the client credits the pick (its card or coins) only when the answer has userCardId
			d["userCardId"] = draw.Base != null ? S.AddCard(u, draw.Base, 3).Id : 0;
			if (draw.Base == null) u.Coin += draw.Coin;
			return Ok(d);
		}

		void Pay(User u, int coins, int exp, int fans)
		{
			u.Coin += coins; u.Exp += exp; u.Fans = Math.Min(u.MaxFans, u.Fans + fans);
			while (u.Exp >= TeamTotalExp(u.Level + 1)) { u.Level++; u.Coin += 500 * u.Level; }
		}

		static int ToInt(Dictionary<string, object> d, string k)
		{
			if (d == null || !d.TryGetValue(k, out object v) || v == null) return 0;
			return int.TryParse(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture), out int i) ? i : (int)Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
		}

		Reply UseBoost(Request r)
		{
			User u = r.User;
			int n = r.Int("boosts", 1);
			if (u == null) return Err(SERVER_ERROR);
			if (u.Boosts < n) return Err(NO_COINS);
			u.Boosts -= n;
			return Ok(D("boosts", u.Boosts, "remainBoosts", u.Boosts));
		}

		Reply PvpSearch(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			int cost = SearchExpense[Math.Clamp(u.PvpGroup - 1, 0, SearchExpense.Length - 1)];
			if (u.Coin < cost) return Err(NO_COINS);
			User o = r.Has("revengeMatchId") ? S.Get(u.Reports.FirstOrDefault(x => x.Id == r.Int("revengeMatchId"))?.OpponentId ?? 0) : null;
			o = o ?? Opponent(u, S.Random.Next(1000));
			if (o == null) return Err(NO_OPPONENT);
			u.Coin -= cost;
			u.PendingOpponent = o.Id;
			Dictionary<string, object> d = OpponentTeamVo(o);
			// what a win pays, as the start screen shows it
			d["searchCost"] = cost; d["coin"] = u.Coin; d["coins"] = PVP_WIN_COINS; d["cups"] = PVP_WIN_CUPS; d["fans"] = PVP_WIN_FANS;
			return Ok(d);
		}

		Reply PvpStart(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			if (S.Get(r.Int("opponentId", u.PendingOpponent)) == null) return Err(NO_OPPONENT);
			if (u.Energy < PVP_ENERGY) return Err(NO_ENERGY);
			u.PendingOpponent = r.Int("opponentId", u.PendingOpponent);
			u.Energy -= PVP_ENERGY;
			Dictionary<string, object> d = EnergyVo(u);
			d["diamond"] = u.Diamond; d["matchTime"] = State.Now.ToString();
			return Ok(d);
		}

		Reply PvpEnd(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			Dictionary<string, object> ms = r.Obj("matchState") ?? new Dictionary<string, object>();
			int mine = ToInt(ms, "offenseScore"), theirs = ToInt(ms, "defenseScore");
			bool win = mine > theirs;
			RecordStats(u, ms.TryGetValue("offensePlayerStatsVos", out object ps) ? ps : null, 1);
			User o = S.Get(ToInt(ms, "defenseUserId")) ?? S.Get(u.PendingOpponent);
			int cups = win ? PVP_WIN_CUPS : -5, coins = win ? PVP_WIN_COINS : 50, fans = win ? PVP_WIN_FANS : 3;
			if (win) { u.PvpWins++; if (o != null) o.PvpLosses++; } else { u.PvpLosses++; if (o != null) o.PvpWins++; }
			int held = u.Honor;
			u.Honor = Math.Max(0, u.Honor + cups);
			u.PvpGroup = Math.Clamp(1 + u.Honor / 100, 1, 12);
			int level = u.Level;
			Pay(u, coins, win ? 30 : 10, fans);
			Report rep = new Report { Id = S.NextId(), Type = 2, OpponentId = o?.Id ?? 0, OpponentName = o?.TeamName ?? "", MyScore = mine, OpScore = theirs, Date = State.Now, Coins = coins, Fans = fans, Cups = u.Honor - held };
			u.Reports.Insert(0, rep);
			if (o != null) o.Reports.Insert(0, new Report { Id = rep.Id, Type = 3, OpponentId = u.Id, OpponentName = u.TeamName, MyScore = theirs, OpScore = mine, Date = rep.Date, Coins = coins, Fans = fans, Cups = cups });
			Dictionary<string, object> d = D("coins", coins, "bonusCoins", 0, "fans", fans, "bonusFans", 0, "cups", cups, "exp", win ? 30 : 10, "pvpGroup", u.PvpGroup,
				"honor", u.Honor, "coin", u.Coin, "isWin", win, "star", win ? 3 : 1, "opponentId", o?.Id ?? 0, "matchStatus", win ? 1 : 0);
			if (u.Level > level) d["levelUpReward"] = D("coins", 500 * u.Level, "teamLv", u.Level, "level", u.Level);
			return Ok(d);
		}
	}
}
