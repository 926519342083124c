// Stand-in for the game's server: the assistant (achievements, activities, daily tasks and their rewards),
// the scout (search, sign, drop) and the recommended gift packs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		// taskId, name, what counts, how many, coins, diamonds, energy. Status: 1 in progress, 2 done (reward waiting), 3 received.
		static readonly object[][] Tasks = {
			new object[] { 1, "First match", "Play a league match", 1, 500, 0, 0 },
			new object[] { 2, "Winner", "Win 3 league matches", 3, 1000, 5, 0 },
			new object[] { 3, "PVP fighter", "Win a PVP match", 1, 800, 0, 5 },
			new object[] { 4, "Collector", "Own 15 cards", 15, 0, 10, 0 } };
		// the daily tasks: the first two achievements under ids of their own (the client claims a reward by its taskId alone)
		static readonly object[][] DailyTasks = Tasks.Take(2).Select(t => t.Select((v, k) => k == 0 ? 100 + (int)v : v).ToArray()).ToArray();
		const int SCOUT_COIN = 1000, SCOUT_DIAMOND = 10, SIGN_COIN = 2000, SIGN_DIAMOND = 20, DROP_DIAMOND = 0, SCOUT_COINS_A_DAY = 1, SCOUT_DIAMONDS_A_DAY = 3;

		void RegisterAssistant()
		{
			On("/v2/assistant", r => r.User == null ? Err(SERVER_ERROR) : Ok(AssistantVo(r.User)));
			On("/v2/user/taskReawrd", r => r.User == null ? Err(SERVER_ERROR) : Ok(AssistantVo(r.User)));
			On("/v2/obtainReward", ObtainReward);
			On("/v2/user/scout", r => r.User == null ? Err(SERVER_ERROR) : Ok(ScoutVo(r.User)));
			On("/v2/scoutSearch", ScoutSearch);
			On("/v2/scoutSign", ScoutSign);
			On("/v2/scoutDrop", r => { if (r.User == null) return Err(SERVER_ERROR); r.User.Scouted.Clear(); Dictionary<string, object> d = ScoutVo(r.User); d["status"] = 1; d["remDiamond"] = r.User.Diamond; return Ok(d); });
			// the purchase rewards: a gift for each step of real money spent (never any here, the payment page answers unpaid)
			On("/v2/user/recommend", r => Ok(D("userExpense", 0, "nextExpense", 1, "nextGiftId", 101, "giftPackVos", L(new[] { 101, 103 }.Select((id, k) => (object)D("giftId", id, "index_", k + 1,
				"giftName", k == 0 ? "First top-up gift" : "Top-up gift", "giftPackId", id, "storeItemId", id, "recommendType", 1, "status", 0, "remaintime", 0L))))));
			// a gift's detail: its player cards drawn at random, by tier, and its gear cards by name (the detail's card frames)
			On("/v2/user/recommend/detail", r => { StoreItem i = S.Store.FirstOrDefault(x => x.Id == r.Int("giftPackId")); if (i == null) return Err(8000);
				Dictionary<string, object> d = ItemVo(i); d["tiers"] = L(Enumerable.Repeat((object)i.MinTier, i.PlayerCards));
				d["playerCardVos"] = L(S.GearCatalog.Where(g => g.Tier == i.MinTier).Take(i.GearCards).Select(g => (object)CardVo(g, null))); return Ok(d); });
		}

		int TaskCount(User u, int id)
		{
			switch (id % 100) { case 1: return u.Wins + u.Losses; case 2: return u.Wins; case 3: return u.PvpWins; default: return u.Cards.Count; }
		}

		Dictionary<string, object> TaskVo(User u, object[] t)
		{
			int id = (int)t[0], need = (int)t[3], done = Math.Min(need, TaskCount(u, id));
			int status = u.TasksDone.Contains(id) ? 3 : done >= need ? 2 : 1;
			return D("taskId", id, "achievementName", t[1], "activityName", t[1], "description", t[2], "times", done, "requiredTimes", need, "status", status,
				"coin", t[4], "diamond", t[5], "energy", t[6], "showProcess", 1, "type", 1, "expireDate", -2, "level", 1,
				"rewardVo", D("coin", t[4], "diamond", t[5], "energy", t[6], "playerCardTier", 0));
		}

		Dictionary<string, object> AssistantVo(User u)
		{
			return D("achievementVos", L(Tasks.Select(t => (object)TaskVo(u, t))), "activityVos", new List<object> { D("taskId", 0, "activityName", "Redemption code", "type", 4, "status", 0, "rewardVo", D()) }, "taskVos", L(DailyTasks.Select(t => (object)TaskVo(u, t))),
				"scoutsSearchVo", ScoutVo(u), "vipVo", VipVo(u));
		}

		Reply ObtainReward(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			object[] t = Tasks.Concat(DailyTasks).FirstOrDefault(x => (int)x[0] == r.Int("taskId"));
			if (t == null) return Err(8000);
			if (u.TasksDone.Contains((int)t[0])) return Err(CHAT_ALREADY_GOT);
			if (TaskCount(u, (int)t[0]) < (int)t[3]) return Err(8002);
			u.TasksDone.Add((int)t[0]);
			u.Coin += (int)t[4]; u.Diamond += (int)t[5]; u.Energy += (int)t[6];
			// the reward itself: the client adds it to its wallet
			return Ok(D("coin", t[4], "diamond", t[5], "energy", t[6], "playerVos", new List<object>()));
		}

		static int ScoutsToday(User u, bool p_diamonds) { return IsToday(u.LastScout) ? (p_diamonds ? u.DiamondScouts : u.CoinScouts) : 0; }

		// The next search's cost and the searches left today: the client searches with coins while coinNeed is there, else with diamonds.
		Dictionary<string, object> ScoutVo(User u)
		{
			long now = State.Now;
			int coins = SCOUT_COINS_A_DAY - ScoutsToday(u, false);
			Dictionary<string, object> cost = D("diamondNeed", SCOUT_DIAMOND, "coinSearchNum", coins, "diamondSearchNum", SCOUT_DIAMONDS_A_DAY - ScoutsToday(u, true), "signCoin", SIGN_COIN,
				"signDiamond", SIGN_DIAMOND, "dropDiamond", DROP_DIAMOND, "updateTimestamp", now, "nextUpdateTimestamp", now + 3600000L,
				"remCoin", u.Coin, "remDiamond", u.Diamond);
			if (coins > 0) cost["coinNeed"] = SCOUT_COIN;
			// the first player is the one the tapped card shows and the sign takes (SearchPlayerScreen.showStats); the other cards show the unselected ones
			return D("taskId", 1, "playerVos", L(u.Scouted.Select((c, i) => (object)D("playerVo", CardVo(c, null), "isSelected", i == 0 ? 1 : 0))), "searchCostVo", cost, "signCostVo", cost, "scoutCostVo", cost);
		}

		// Three different players, one for each card: with coins while the day's coin searches last, then with diamonds (better ones).
		Reply ScoutSearch(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			int coinsDone = ScoutsToday(u, false), diamondsDone = ScoutsToday(u, true);
			bool diamonds = coinsDone >= SCOUT_COINS_A_DAY;
			if (diamonds && diamondsDone >= SCOUT_DIAMONDS_A_DAY) return Err(SERVER_ERROR);
			if (!diamonds && u.Coin < SCOUT_COIN) return Err(NO_COINS);
			if (diamonds && u.Diamond < SCOUT_DIAMOND) return Err(LACK_DIAMOND);
			if (diamonds) u.Diamond -= SCOUT_DIAMOND; else u.Coin -= SCOUT_COIN;
			u.CoinScouts = coinsDone + (diamonds ? 0 : 1); u.DiamondScouts = diamondsDone + (diamonds ? 1 : 0); u.LastScout = State.Now;
			u.Scouted.Clear();
			for (int i = 0; i < 3; i++)
			{
				Card b;
				do b = S.RandomCard(false, diamonds ? 3 : 1); while (u.Scouted.Any(c => c.BaseId == b.BaseId));
				u.Scouted.Add(new Card { Id = -(i + 1), BaseId = b.BaseId, Name = b.Name, Tier = b.Tier, Type = 4, SubType = b.SubType, State = 3, Rating = b.Rating, Skills = b.Skills, Jersey = b.Jersey, Archetype = b.Archetype, MaxLevel = b.MaxLevel, CreateDate = State.Now });
			}
			Dictionary<string, object> d = ScoutVo(u);
			d["status"] = 1; d["coin"] = u.Coin; d["diamond"] = u.Diamond; d["remDiamond"] = u.Diamond;
			return Ok(d);
		}

		Reply ScoutSign(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			Card pick = u.Scouted.FirstOrDefault(c => c.BaseId == r.Int("baseCardId") || c.Id == r.Int("userCardId")) ?? u.Scouted.FirstOrDefault();
			if (pick == null) return Err(LOST_CARD);
			if (u.Coin < SIGN_COIN) return Err(NO_COINS);
			u.Coin -= SIGN_COIN;
			Card c = S.AddCard(u, pick, 3);
			u.Scouted.Clear();
			Dictionary<string, object> d = ScoutVo(u);
			d["status"] = 1; d["coin"] = u.Coin; d["remDiamond"] = u.Diamond; d["playerCardVo"] = CardVo(c, u);
			d["playerVos"] = new List<object> { D("playerVo", CardVo(c, u), "isSelected", 1) };
			return Ok(d);
		}
	}
}
