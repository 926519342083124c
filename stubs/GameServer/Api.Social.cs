// Stand-in for the game's server: messages, battle reports, rankings, profiles, fans, chat room and system messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		void RegisterSocial()
		{
			On("/v2/messageList", r => r.User == null ? Err(SERVER_ERROR) : Ok(D("messageList", L(r.User.Messages.Select(m => (object)MessageVo(m))),
				"fans", r.User.Fans, "cups", r.User.Honor, "pvpGroup", r.User.PvpGroup)));
			On("/v2/messageDetail", MessageDetail);
			On("/v2/battleReport", r => r.User == null ? Err(SERVER_ERROR) : Ok(D("matchRecordList", L(r.User.Reports.Where(x => x.Type == 2 + r.Int("type"))
				.Select(x => (object)ReportVo(r.User, x))), "fans", r.User.Fans, "cups", r.User.Honor, "pvpGroup", r.User.PvpGroup)));
			On("/v2/groupTeamRanking", r => Ok(D("rankings", GroupRanking(r.User), "pvpGroup", r.User?.PvpGroup ?? 1, "expiredDays", 3, "expiredHours", 12,
				"rewardConfigs", D("items", new List<object>()), "userRankingVo", UserRank(r.User, t => t.Honor))));
			On("/v2/topTeamRanking", r => Ok(L(Teams.OrderByDescending(t => t.Rating * 100 + t.Level).Take(20).Select(t => (object)RankingTeam(t, r.User)))));
			On("/v2/topPlayerRanking", r => Ok(D("rankings", PlayerRanking(r.Int("type")))));
			On("/v2/topPlayerSeasonRanking", r => Ok(D("rankings", PlayerRanking(r.Int("type")))));
			On("/v2/personalInfo", r => r.User == null ? Err(SERVER_ERROR) : Ok(PersonalInfo(r.User)));
			On("/v2/user/teamDetail", r => { User t = S.Get(r.Int("userId")) ?? r.User; return t == null ? Err(SERVER_ERROR) : Ok(TeamDetail(t)); });
			On("/v2/personalClubInfo", r => r.User == null ? Err(SERVER_ERROR) : Ok(D("vipVo", VipVo(r.User), "personalClubInfoVo", ProfileClub(r.User))));
			On("/v2/pvpSeasonSummary", FansInfo);
			On("/v2/doSharingTask", r => { if (r.User != null) r.User.Diamond += 0; return Ok(D("diamond", r.User?.Diamond ?? 0, "coin", r.User?.Coin ?? 0)); });
			On("/publish", r => Ok(null));
			On("/publish/img", r => Ok(null));
			On("/accounts", r => Ok(new List<object>()));
			On("/v2/chatroom/join", r => Ok(D("cost", 2, "speaker", r.User?.Speaker ?? 0, "userClubRole", S.ClubOf(r.User)?.Find(r.User.Id)?.Role ?? 0,
				"messageList", ChatVos(S.WorldChat, 0), "date", State.Now)));
			On("/v2/chatroom/message", r => Ok(D("messageList", ChatVos(S.WorldChat, ParseLong(r.Str("lastDate"))), "date", State.Now)));
			On("/v2/chatroom/send", SendChat);
			On("/v2/speakerMessage/get", r => Ok(ChatVos(S.WorldChat.Where(c => c.Speaker), 0)));
			On("/v2/message/get", r => Ok(D("consumeMessage", L(S.WorldChat.Where(c => c.Speaker && c.Date > ParseLong(r.Str("lastDate"))).Select(c => (object)D("id", c.Id, "message", c.Name + ": " + c.Content))), "date", State.Now)));
		}

		static long ParseLong(string s) { return long.TryParse(s, out long l) ? l : 0; }

		Dictionary<string, object> MessageVo(Message m)
		{
			return D("messageId", m.Id, "title", m.Title, "summary", m.Content.Length > 30 ? m.Content.Substring(0, 30) : m.Content, "sendDate", DateTimeOffset.FromUnixTimeMilliseconds(m.Date).ToLocalTime().ToString("yyyy-MM-dd HH:mm"), "sender", m.FromName,
				"messageType", m.Type, "isRead", m.Read, "giftRecordId", m.RewardCoins + m.RewardDiamonds > 0 && !m.Picked ? m.Id : 0, "coin", m.RewardCoins, "diamond", m.RewardDiamonds);
		}

		Reply MessageDetail(Request r)
		{
			Message m = r.User?.Messages.FirstOrDefault(x => x.Id == r.Int("messageId"));
			if (m == null) return Err(CLUB_MESSAGE_NOT_FOUND);
			m.Read = true;
			return Ok(D("content", m.Content, "sender", m.FromName, "title", m.Title, "sendDate", m.Date));
		}
		const int CLUB_MESSAGE_NOT_FOUND = 13017;

		Dictionary<string, object> ReportVo(User u, Report x)
		{
			User o = S.Get(x.OpponentId);
			bool attacker = x.Type != 3;
			return D("matchId", x.Id, "battleReportType", x.Type, "offenseUserId", attacker ? u.Id : x.OpponentId, "defenseUserId", attacker ? x.OpponentId : u.Id,
				"offenseScore", attacker ? x.MyScore : x.OpScore, "defenseScore", attacker ? x.OpScore : x.MyScore, "isWin", (attacker ? x.MyScore > x.OpScore : x.OpScore > x.MyScore) ? 1 : 0, "canRevenge", x.Type == 3 && x.MyScore < x.OpScore ? 1 : 0,
				"opponentTeamName", x.OpponentName, "opponentLogoId", o?.LogoId ?? 0, "opponentRating", o?.Rating ?? 0, "opponentTeamLevel", o?.Level ?? 1,
				"coins", x.Coins, "fans", x.Fans, "bonusFans", 0, "cups", x.Cups, "defenseCups", 0, "useBoost", 0, "createDate", x.Date);
		}

		// my pvp group's teams by cups
		List<object> GroupRanking(User me)
		{
			int group = me?.PvpGroup ?? 1;
			return L(Teams.Where(t => t.PvpGroup == group).OrderByDescending(t => t.Honor).Select(t => (object)RankingTeam(t, me)));
		}

		// a team's row in the ranking lists: PVP wins as attacker and as defender, leagues won, cups
		Dictionary<string, object> RankingTeam(User t, User me)
		{
			Dictionary<string, object> d = ShortTeam(t); d["teamLogo"] = t.LogoId; d["offenseWin"] = t.PvpWins;
			d["defenseWin"] = t.Reports.Count(x => x.Type == 3 && x.MyScore > x.OpScore); d["champions"] = t.LeagueId - 1; d["cups"] = t.Honor; d["isMe"] = t == me;
			return d;
		}

		Dictionary<string, object> UserRank(User me, Func<User, int> score)
		{
			if (me == null) return D();
			int rank = Teams.OrderByDescending(score).ToList().IndexOf(me) + 1;
			Dictionary<string, object> d = ShortTeam(me); d["rank"] = rank; d["ranking"] = rank; d["score"] = score(me);
			return d;
		}

		List<object> PlayerRanking(int type)
		{
			// per game, from the starters' skills (shoot dunk defense rebound passing awareness speed) and MVPs; the type's value ranks them
			string[] keys = { "rating", "points", "rebounds", "assists", "steals", "blocks", "success3p" };
			return L(Teams.SelectMany(t => t.Cards.Where(c => c.Type == 4 && c.State == 1).Select(c => new { t, c, s = D("rating", c.Rating, "points", (c.Skills[0] + c.Skills[1]) / 5 + c.Mvp,
					"rate", c.Skills[0] * 2 / 3, "rebounds", c.Skills[3] / 6, "assists", c.Skills[4] / 7, "steals", c.Skills[2] / 12, "blocks", c.Skills[2] / 14, "success3p", c.Skills[0] / 15, "rate3p", c.Skills[0] / 2) }))
				.OrderByDescending(x => (int)x.s[keys[Math.Clamp(type, 0, 6)]]).Take(20)
				.Select((x, i) => { Dictionary<string, object> d = D("rank", i + 1, "rankOrder", i + 1, "userCardId", x.c.Id, "name", x.c.Name, "playerName", x.c.Name, "teamName", x.t.TeamName,
					"teamLevel", x.t.Level, "teamLogo", x.t.LogoId, "userId", x.t.Id, "value", x.s[keys[Math.Clamp(type, 0, 6)]], "tier", x.c.Tier, "potrait", (1 + (x.c.BaseId - 100) % 80).ToString(), "position", x.c.SubType);
					foreach (KeyValuePair<string, object> k in x.s) d[k.Key] = k.Value; return (object)d; }));
		}

		Dictionary<string, object> VipVo(User u) { return D("vipLevel", u.VipLv, "level", u.VipLv, "experience", 0, "requiredExperience", 100 * (u.VipLv + 1), "nextVipDiamond", 100 * (u.VipLv + 1)); }

		Dictionary<string, object> ProfileClub(User u)
		{
			Club c = S.ClubOf(u);
			return c == null ? null : D("clubId", c.Id, "clubName", c.Name, "clubLevel", c.Level, "userClubRole", c.Find(u.Id)?.Role ?? 3);
		}

		Dictionary<string, object> PersonalInfo(User u)
		{
			Dictionary<string, object> d = ShortTeam(u);
			foreach (KeyValuePair<string, object> kv in UserVo(u)) d[kv.Key] = kv.Value;
			d["pvpWin"] = u.PvpWins; d["pvpLoss"] = u.PvpLosses; d["leagueWin"] = u.Wins; d["leagueLoss"] = u.Losses; d["vipVo"] = VipVo(u);
			d["playerCount"] = u.Cards.Count(c => c.Type == 4); d["gearCount"] = u.Cards.Count(c => c.IsGear); d["clubName"] = S.ClubOf(u)?.Name ?? "";
			return d;
		}

		Dictionary<string, object> TeamDetail(User t)
		{
			Dictionary<string, object> d = ShortTeam(t);
			d["teamVo"] = TeamVo(t);
			d["players"] = L(t.Cards.Where(c => c.Type == 4 && c.State == 1).Select(c => (object)CardVo(c, t)));
			d["playerCardVos"] = d["players"];
			Club club = S.ClubOf(t);
			d["clubName"] = club?.Name ?? "";
			// the personal info screen: the team's record (with the club's requests it answered and those it posted), achievements and lineup
			d["playerInfoVo"] = D("teamName", t.TeamName, "cupNum", t.Honor, "offensiveVictory", t.Reports.Count(x => x.Type == 2 && x.MyScore > x.OpScore),
				"deffensiveVictory", t.Reports.Count(x => x.Type == 3 && x.MyScore > x.OpScore),
				"recentSupport", club?.Chat.Count(l => l.Answered.Contains(t.Id)) ?? 0, "recentForHelp", club?.Chat.Count(l => l.Type == 4 && l.UserId == t.Id) ?? 0);
			d["achievementVos"] = L(Tasks.Select(x => (object)D("achievementName", x[1], "description", x[2], "times", Math.Min((int)x[3], TaskCount(t, (int)x[0])), "requiredTimes", x[3], "showProcess", 1)));
			d["userCardVo"] = CardsVo(t, t.Cards.Where(c => c.Type == 4 && c.State == 1));
			return d;
		}

		// The fans screen: the fans won, and the fans and blessings won since it last showed them.
		Reply FansInfo(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			Dictionary<string, object> d = D("currFans", u.Fans, "maxFans", u.MaxFans, "fans", u.Fans, "cups", u.Honor, "pvpGroup", u.PvpGroup, "pvpWin", u.PvpWins, "pvpLoss", u.PvpLosses,
				"lastLeagueFans", 0, "rank", 1, "totalFans", u.Fans, "newFans", u.Fans - u.FansSeen, "newBlessing", u.Blessing - u.BlessingSeen);
			u.FansSeen = u.Fans; u.BlessingSeen = u.Blessing;
			return Ok(d);
		}

		List<object> ChatVos(IEnumerable<ChatLine> lines, long after)
		{
			return L(lines.Where(c => c.Date > after).Select(c =>
			{
				User u = S.Get(c.UserId);
				Club club = S.ClubOf(u);
				return (object)D("messageId", c.Id, "userId", c.UserId, "teamName", c.Name, "content", c.Content, "createdDate", DateTimeOffset.FromUnixTimeMilliseconds(c.Date).ToLocalTime().ToString("HH:mm"), "messageType", c.Speaker ? 6 : 2,
					"interactionType", 0, "teamLogo", u?.LogoId ?? 0, "vipLevel", u?.VipLv ?? 0, "clubRole", club?.Find(c.UserId)?.Role ?? 0);
			}));
		}

		// Speaking with the loudspeaker uses one speaker item, or diamonds when none are left.
		Reply SendChat(Request r)
		{
			User u = r.User;
			string text = r.Str("content");
			if (u == null || string.IsNullOrWhiteSpace(text)) return Err(14001);
			bool speaker = r.Bool("withSpeaker");
			if (speaker)
			{
				if (u.Speaker > 0) u.Speaker--;
				else if (u.Diamond >= 2) u.Diamond -= 2;
				else return Err(LACK_DIAMOND);
			}
			ChatLine line = new ChatLine { Id = S.NextId(), UserId = u.Id, Name = u.TeamName, Content = text, Date = State.Now, Speaker = speaker };
			S.WorldChat.Add(line);
			return Ok(true);
		}
	}
}
