// Stand-in for the game's server: sign-in, server list and the data the client loads at start.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		void RegisterLogin()
		{
			On("/v2/gameserver", ServerList);
			On("/v2/login", Login);
			On("/user/oauth/start", r => Ok(D("authId", "auth" + S.NextId(), "url", m_server.BaseUrl + "/user/oauth/authorized")));
			On("/user/oauth/check", r => Ok(D("authorized", r.User != null, "status", r.User != null ? 1 : 0)));
			On("/user/oauth/authorized", r => r.User == null ? Err(SERVER_ERROR) : Ok(UserVo(r.User)));
			On("/upgrade", Upgrade);
			On("/v2/static-data", r => Ok(StaticData()));
			On("/v2/task", r => Ok(new List<object> { D("id", 1, "eventId", 1, "type", 0, "eventName", "Opening Week", "description", "Play league matches and win rewards.",
				"startDate", State.Now - 86400000L, "endDate", State.Now + 7 * 86400000L) }));
			On("/v2/server-time", r => Ok(State.Now));
			On("/v2/promotion/get", Promotion);
			On("/v2/announcement", r => Ok(D("announcementVo", new List<object> { D("id", 1, "title", "Welcome", "content",
				"Welcome to the basketball manager! Sign in every day for rewards.", "startDate", State.Now - 86400000L, "endDate", State.Now + 30 * 86400000L) })));
			On("/v2/recordError", r => Ok(null));
			On("/v2/user/fte/progress", r => { if (r.User != null) { EvolvePair(r.User, r.Int("progress")); r.User.Fte = Math.Max(r.User.Fte, r.Int("progress")); } return Ok(D("progress", r.User?.Fte ?? 0)); });
			On("/v2/user/energy/refresh", r => r.User == null ? Err(SERVER_ERROR) : Ok(EnergyVo(r.User)));
			On("/checkTeamName", r => Ok(D("available", !S.Users.Values.Any(u => u.TeamName == r.Str("teamName")), "result", S.Users.Values.Any(u => u.TeamName == r.Str("teamName")) ? 1 : 0)));
			On("/v2/updateTeam", UpdateTeam);
			// the game portal's own calls, should the portal's address point here
			On("/user/login", r => Ok(D("userId", r.Str("userName", "guest"), "token", "token-" + S.NextId(), "userName", r.Str("userName", "guest"))));
			On("/api/getuserdetail", r => Ok(D("userId", r.Str("userId", "guest"), "nickName", r.Str("userId", "guest"), "avatar", "")));
			On("/friend/site/list", r => Ok(new List<object>()));
		}

		Reply ServerList(Request r)
		{
			string url = m_server.BaseUrl;
			Dictionary<string, object> server = D("serverId", 1, "serverName", "Stand-in court", "serverURL", url, "serverSubURL", "", "status", 1,
				"description", "open", "minVersion", "0.0.0", "maxVersion", "99.99.99", "noticeURL", url + "/notice", "payment", 1);
			List<object> urls = new List<object> { D("urlName", "GP_API", "urlPath", url), D("urlName", "GP_LOGIN", "urlPath", url + "/user/login"),
				D("urlName", "GP_APPKEY", "urlPath", "standin") };
			return Ok(D("gameServerList", new List<object> { server }, "urlSettingList", urls));
		}

		// Sign-in: the portal account (facebookId = the portal's uid) or a guest; the first time creates the user.
		Reply Login(Request r)
		{
			string sid = r.Str("facebookId");
			if (sid == null) return Err(SERVER_ERROR);
			User u = S.Users.Values.FirstOrDefault(x => x.SocialId == sid);
			if (u == null)
			{
				u = S.NewUser(sid, r.Str("facebookName", "Coach"), r.Int("isGuest") == 1);
				u.Thumbnail = r.Str("thumbnailUrl", "");
			}
			else if (u.TeamCreated) u.FirstLogin = false;
			u.SocialName = r.Str("facebookName", u.SocialName);
			S.Current = u;
			return Ok(UserVo(u));
		}

		Reply Upgrade(Request r)
		{
			if (r.User == null) return Err(SERVER_ERROR);
			r.User.IsGuest = false;
			if (r.Has("facebookId")) r.User.SocialId = r.Str("facebookId");
			if (r.Has("facebookName")) r.User.SocialName = r.Str("facebookName");
			return Ok(UserVo(r.User));
		}

		// The evolve scene of the tutorial (progress 8, posted as it starts) has the player evolve two identical cards, the main one at its
		// max level: a team that holds no such card gets the pair on its bench.
		void EvolvePair(User u, int progress)
		{
			if (progress != 8 || u.Fte > 8 || u.Players.Any(c => c.Level >= c.MaxLevel)) return;
			Card pick = S.PlayerCatalog.First(c => c.Tier == 1 && !u.Cards.Any(o => o.BaseId == c.BaseId));
			Card main = S.AddCard(u, pick, 2);
			main.Level = main.MaxLevel; main.Exp = 50 * (main.Level - 1) * main.Level;
			S.AddCard(u, pick, 2);
		}

		Reply UpdateTeam(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			if (r.Has("teamName")) u.TeamName = r.Str("teamName");
			u.LogoId = r.Int("logoId", u.LogoId); u.JerseyId = r.Int("jerseyId", u.JerseyId);
			u.PrimaryColor = r.Int("primaryColorId", u.PrimaryColor); u.SecondaryColor = r.Int("secondaryColorId", u.SecondaryColor);
			u.TeamCreated = true;
			Dictionary<string, object> d = UserVo(u);
			foreach (KeyValuePair<string, object> kv in TeamVo(u)) if (!d.ContainsKey(kv.Key)) d[kv.Key] = kv.Value;
			return Ok(d);
		}

		Dictionary<string, object> StaticData()
		{
			List<object> playerExp = new List<object>(), teamExp = new List<object>(), enhance = new List<object>();
			// Row i is level i + 1: the total experience that reaches it, and what its last step needs.
			for (int i = 0; i < 60; i++)
			{
				playerExp.Add(D("totalReqExp", 50 * i * (i + 1), "requiredExp", 100 * i));
				teamExp.Add(D("totalXp", TeamTotalExp(i + 1), "requiredXp", 1000 * i));
			}
			for (int t = 1; t <= 6; t++)
				for (int g = 1; g <= 4; g++)
				{
					Dictionary<string, object> row = new Dictionary<string, object>();
					for (int t2 = 1; t2 <= 6; t2++) for (int g2 = 1; g2 <= 4; g2++) row["tier" + t2 + "Stage" + g2 + "Cost"] = 50 * t * g + 20 * t2 * g2;
					enhance.Add(row);
				}
			Dictionary<string, object> sellPlayer = new Dictionary<string, object>(), sellGear = new Dictionary<string, object>();
			for (int t = 1; t <= 6; t++)
			{
				Dictionary<string, object> p = new Dictionary<string, object>(), g = new Dictionary<string, object>();
				for (int e = 1; e <= 4; e++) { p[e.ToString()] = 2 * t * e; g[e.ToString()] = 100 * t * e; }
				sellPlayer[t.ToString()] = p; sellGear[t.ToString()] = g;
			}
			return D("experienceTableOfPlayer", playerExp, "experienceTableOfTeam", teamExp, "enhanceCostList", enhance,
				"mapSellPlayerCardVal", sellPlayer, "mapSellGearCardVal", sellGear, "energyRecover", ENERGY_RECOVER, "timeIntervalOfEng", EnergyInterval);
		}

		// The team's experience is counted from the start: level n is reached at this total.
		internal static int TeamTotalExp(int p_level)
		{
			return 500 * p_level * (p_level - 1);
		}

		Reply Promotion(Request r)
		{
			User u = r.User;
			bool newMessage = u != null && u.Messages.Any(m => !m.Read);
			return Ok(D("modified", State.Now, "duration", 5, "contentList", new List<object>(), "consumeMessage", new List<object>(),
				"newMessage", newMessage, "newOffense", false, "newDefense", false, "newAchievement", u != null && !u.TasksDone.Contains(1),
				"newActivity", false, "bannerExpired", true));	// no banner is open: /v2/gift/recommend shows none
		}
	}
}
