// Stand-in for the game's server: clubs (create, search, nearby, recommended, join, members, sign-in, donate,
// upgrade, notice, store and card market, gifts, club chat, club match, quit, disband).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		const int CLUB_CREATE_DIAMOND = 20, CLUB_CREATE_LEVEL = 1, ILLEGAL_CHARACTER = 15001;

		void RegisterClub()
		{
			On("/v2/club/create", CreateClub);
			On("/v2/club/recommend", r => Ok(D("clubVos", L(S.Clubs.Values.Select(c => (object)ClubShort(c))), "clubInfoVo", D("diamond", CLUB_CREATE_DIAMOND,
				"vipLevel", 0, "recommendSeconds", 600, "teamLevel", CLUB_CREATE_LEVEL, "joinClub", r.User?.ClubId > 0), "userLocationVo", LocationVo(r.User), "clubId", r.User?.ClubId ?? 0)));
			On("/v2/club/search", r => IllegalName(r.Str("clubName", "")) ? Err(ILLEGAL_CHARACTER, null) : Ok(L(S.Clubs.Values.Where(c => c.Name.IndexOf(r.Str("clubName", ""), StringComparison.OrdinalIgnoreCase) >= 0).Select(c => (object)ClubShort(c)))));
			On("/v2/club/nearby", r => Ok(L(S.Clubs.Values.OrderBy(c => Math.Abs(c.Lat - (r.User?.Lat ?? 0)) + Math.Abs(c.Lng - (r.User?.Lng ?? 0))).Select(c => (object)ClubShort(c)))));
			On("/v2/club/detail", r => { Club c = ClubById(r.Int("clubId")); return c == null ? Err(CLUB_BAD_ID) : Ok(ClubFull(c, r.User)); });
			On("/v2/club/user", r => { Club c = S.ClubOf(r.User); return c == null ? Ok(D("clubId", 0, "clubVos", L(S.Clubs.Values.Select(x => (object)ClubShort(x))))) : Ok(ClubFull(c, r.User)); });
			On("/v2/club/member", r => { Club c = ClubById(r.Int("clubId")) ?? S.ClubOf(r.User); return c == null ? Err(CLUB_BAD_ID) : Ok(Members(c)); });
			On("/v2/club/requestJoin", JoinClub);
			On("/v2/club/responseJoin", ResponseJoin);
			On("/v2/club/quit", r => { Club c = S.ClubOf(r.User); if (c == null) return Err(OUT_OF_CLUB); S.Leave(c, r.User); return Ok(true); });
			On("/v2/club/disband", Disband);
			On("/v2/club/notice/update", r => { Club c = S.ClubOf(r.User); if (c == null) return Err(OUT_OF_CLUB); if (c.Find(r.User.Id).Role > 2) return Err(CLUB_LOW_PERMISSION); c.Notice = r.Str("content", ""); return Ok(true); });
			On("/v2/club/member/setting", MemberSetting);
			On("/v2/club/signIn", ClubSignIn);
			On("/v2/club/donate", r => { Club c = S.ClubOf(r.User); return c == null ? Err(OUT_OF_CLUB) : Ok(D("donates", L(new[] { 1000, 5000, 20000 }.Select((v, i) => (object)D("donateId", i + 1, "coin", v, "contribution", v / 100))),
				"userRemainDonatestimes", DonationsADay(r.User) - DonationsToday(c.Find(r.User.Id)), "userContribution", c.Find(r.User.Id).Contribution)); });
			On("/v2/club/user/donate", Donate);
			On("/v2/club/upgradeCondition", r => { Club c = S.ClubOf(r.User); return c == null ? Err(OUT_OF_CLUB) : Ok(D("oldClubLevel", c.Level, "newClubLevel", c.Level + 1, "oldTeamNum", c.MaxMembers, "newTeamNum", c.MaxMembers + 5,
				"oldExchangeNum", ClubItems(c).Count(i => (int)i["clubLevel"] <= c.Level), "newExchangeNum", ClubItems(c).Count(i => (int)i["clubLevel"] <= c.Level + 1), "oldBoothNum", c.Level, "newBoothNum", c.Level + 1,
				"clubCurrentCoin", c.Funds, "clubPopularity", c.Exp, "upgradeCoin", UpgradeCost(c), "upgradePopularity", UpgradePopularity(c))); });
			On("/v2/club/upgrade", UpgradeClub);
			On("/v2/club/request", ClubInteraction);
			On("/v2/club/resetCooldown", r => { User u = r.User; if (u == null || u.Diamond < 5) return Err(LACK_DIAMOND); u.Diamond -= 5; return Ok(D("diamond", u.Diamond, "coolDownSeconds", 0)); });
			On("/v2/club/response", ClubResponse);
			On("/v2/club/message", r => { Club c = S.ClubOf(r.User); return c == null ? Err(OUT_OF_CLUB) : Ok(D("messageList", ClubChatVos(c, c.Chat, ParseLong(r.Str("lastDate"))), "date", State.Now)); });
			On("/v2/club/chat", r =>
			{
				Club c = S.ClubOf(r.User);
				if (c == null) return Err(OUT_OF_CLUB);
				if (string.IsNullOrWhiteSpace(r.Str("content"))) return Err(14001);
				ChatLine line = new ChatLine { Id = S.NextId(), UserId = r.User.Id, Name = r.User.TeamName, Content = r.Str("content"), Date = State.Now };
				c.Chat.Add(line);
				return Ok(true);
			});
			On("/v2/club/contributionMarket", r => { Club c = S.ClubOf(r.User); return c == null ? Err(OUT_OF_CLUB) : Ok(D("contributionMarketVos", L(ClubItems(c).Select(i => (object)i)), "speaker", r.User.Speaker, "userContribution", c.Find(r.User.Id).Contribution)); });
			On("/v2/club/contribution", BuyClubItem);
			On("/v2/club/cardMarket", r => { Club c = S.ClubOf(r.User); return c == null ? Err(OUT_OF_CLUB) : Ok(D("cardMarketVos", L(c.Market.Select(m => (object)MarketVo(m))), "buyCardLevel", 1, "openPersonalBoothLevel", 1,
				"userCardMarketVo", c.Market.Where(m => m.SellerId == r.User.Id).Select(m => (object)MarketVo(m)).FirstOrDefault())); });
			On("/v2/club/sellCard", SellAtClub);
			On("/v2/club/buyCard", BuyClubCard);
			On("/v2/club/grab/gift", GrabGift);
			On("/v2/club/startMatch", r =>
			{
				Club c = S.ClubOf(r.User);
				if (c == null) return Err(OUT_OF_CLUB);
				// the match is against the member who asked for one in the club's chat
				ChatLine line = c.Chat.FirstOrDefault(l => l.Id == r.Int("messageId") && l.Type == 4 && l.Interaction == 2);
				User o = S.Get(r.Int("opponentId")) ?? (line == null ? null : S.Get(line.UserId));
				if (o == null) return Err(NO_OPPONENT);
				r.User.PendingOpponent = o.Id;
				return Ok(D("matchInfo", OpponentTeamVo(o), "matchTime", State.Now.ToString()));
			});
			On("/v2/club/endMatch", PvpEnd);
			On("/v2/user/location", r => { if (r.User != null) { r.User.Lat = ParseDouble(r.Str("latitude", r.Str("lat"))); r.User.Lng = ParseDouble(r.Str("longitude", r.Str("lng"))); } return Ok(LocationVo(r.User)); });
		}

		static double ParseDouble(string s) { return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? d : 0; }

		// club names hold letters, digits and spaces only
		static bool IllegalName(string s) { return s.Any(ch => !char.IsLetterOrDigit(ch) && ch != ' '); }

		Club ClubById(int id) { return S.Clubs.TryGetValue(id, out Club c) ? c : null; }
		static int UpgradeCost(Club c) { return 10000 * c.Level; }
		static int UpgradePopularity(Club c) { return 2 * c.Level; }
		static bool CanUpgrade(Club c) { return c.Funds >= UpgradeCost(c) && c.Exp >= UpgradePopularity(c); }

		Dictionary<string, object> LocationVo(User u) { return D("admCode", "0", "admName", "Downtown", "street", "Main St", "latitude", u?.Lat ?? 0, "longitude", u?.Lng ?? 0); }

		Dictionary<string, object> ClubShort(Club c)
		{
			User p = S.Get(c.OwnerId);
			return D("clubId", c.Id, "clubName", c.Name, "logoId", c.Logo, "clubLevel", c.Level, "clubCurrentTeamNum", c.Members.Count, "clubMaxTeamNum", c.MaxMembers,
				"clubPresidentName", p?.TeamName ?? "", "presidentUserId", c.OwnerId, "popularity", c.Exp, "notice", c.Notice, "admName", "Downtown", "street", "Main St", "distance", 1);
		}

		List<object> Members(Club c)
		{
			return L(c.Members.Select(m => { User u = S.Get(m.UserId); return (object)D("userId", m.UserId, "teamName", u?.TeamName ?? "", "teamLevel", u?.Level ?? 1,
				"teamLogoId", u?.LogoId ?? 0, "teamRating", u?.Rating ?? 0, "userClubRole", m.Role, "userClubStatus", 1, "userContribution", m.Contribution, "vipLevel", u?.VipLv ?? 0); }));
		}

		Dictionary<string, object> ClubFull(Club c, User me)
		{
			Dictionary<string, object> d = ClubShort(c);
			Member m = me == null ? null : c.Find(me.Id);
			bool signed = m != null && DateTimeOffset.FromUnixTimeMilliseconds(m.LastSignIn).UtcDateTime.Date == DateTime.UtcNow.Date;
			d["isSignIn"] = signed; d["userClubRole"] = m?.Role ?? 0; d["userContribution"] = m?.Contribution ?? 0; d["clubCoin"] = c.Funds;
			d["userClubInfoVos"] = Members(c); d["userSignInVos"] = SignInVos(m);
			d["clubInteractiveVos"] = L(c.JoinRequests.Select(id => (object)D("userId", id, "teamName", S.Get(id)?.TeamName ?? "", "content", "")));
			// the interactions the member may still ask for today, and what an answer gives (1 energy, 2 coins for a match, 3 a blessing)
			d["clubRecourseVos"] = L(new[] { 1, 2, 3 }.Select(t => (object)D("interactionType", t, "remainTimes", INTERACTIONS_A_DAY - (m == null ? 0 : InteractionsToday(m, t)), "rewardValue", t == 2 ? 500 : 1)));
			d["userLocationVo"] = LocationVo(me); d["buyCardLevel"] = 1; d["openPersonalBoothLevel"] = 1; d["canUpgrade"] = CanUpgrade(c);
			d["signInNum"] = m == null ? 0 : SignInsThisMonth(m); d["repairSignInDiamond"] = 5; d["coolDownSeconds"] = 0; d["repairSeconds"] = 0; d["repairDiamond"] = 5;
			d["haveRequest"] = c.JoinRequests.Count > 0;
			return d;
		}

		Reply CreateClub(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			if (u.ClubId != 0) return Err(13000, null);   // the client's create state: 13000 already in a club, 13031 the name is taken
			string name = r.Str("clubName");
			if (string.IsNullOrWhiteSpace(name) || IllegalName(name)) return Err(ILLEGAL_CHARACTER, null);
			if (S.Clubs.Values.Any(c => c.Name == name)) return Err(13031, null);
			if (u.Diamond < CLUB_CREATE_DIAMOND) return Err(LACK_DIAMOND, null);
			u.Diamond -= CLUB_CREATE_DIAMOND;
			Club club = S.NewClub(u, name, u.Lat, u.Lng);
			club.Logo = r.Int("logoId", 1);
			return Ok(true);
		}

		Reply JoinClub(Request r)
		{
			User u = r.User;
			Club c = ClubById(r.Int("clubId"));
			if (u == null) return Err(SERVER_ERROR);
			if (c == null) return Err(CLUB_BAD_ID, null);   // the join state reads a response only as a bool
			if (u.ClubId != 0) return Err(CLUB_ALREADY_IN, null);
			if (c.Members.Count >= c.MaxMembers) return Err(CLUB_FULL, null);
			User owner = S.Get(c.OwnerId);
			if (owner != null && owner.SocialId.StartsWith("npc")) { S.Join(c, u); return Ok(true); }   // a club run by one of the stand-in's own teams takes the team at once
			if (!c.JoinRequests.Contains(u.Id)) { c.JoinRequests.Add(u.Id); c.Chat.Add(new ChatLine { Id = S.NextId(), UserId = u.Id, Name = u.TeamName, Type = 3, Content = u.TeamName + " asks to join", Date = State.Now }); }
			return Ok(true);
		}

		// The president (or a director) answers a join request posted in the club's chat.
		Reply ResponseJoin(Request r)
		{
			Club c = S.ClubOf(r.User);
			if (c == null) return Err(OUT_OF_CLUB);
			if (c.Find(r.User.Id).Role > 2) return Err(CLUB_LOW_PERMISSION);
			ChatLine line = c.Chat.FirstOrDefault(l => l.Id == r.Int("messageId") && l.Type == 3);
			if (line == null || !c.JoinRequests.Contains(line.UserId)) return Ok(false);
			c.JoinRequests.Remove(line.UserId); c.Chat.Remove(line);
			User u = S.Get(line.UserId);
			if (r.Str("agreement") != "True" && r.Str("agreement") != "true") return Ok(true);
			if (u == null || u.ClubId != 0 || c.Members.Count >= c.MaxMembers) return Ok(false);
			S.Join(c, u);
			return Ok(true);
		}

		Reply Disband(Request r)
		{
			Club c = S.ClubOf(r.User) ?? ClubById(r.Int("clubId"));
			if (c == null) return Err(CLUB_BAD_ID);
			if (c.OwnerId != r.User?.Id) return Err(CLUB_LOW_PERMISSION);
			foreach (Member m in c.Members.ToList()) { User x = S.Get(m.UserId); if (x != null) x.ClubId = 0; }
			S.Clubs.Remove(c.Id);
			return Ok(true);
		}

		// settingType: 1 make director, 2 cancel director, 3 make president, 4 cancel, 5 fire (the client's constants order).
		Reply MemberSetting(Request r)
		{
			Club c = S.ClubOf(r.User);
			if (c == null) return Err(OUT_OF_CLUB);
			Member me = c.Find(r.User.Id), to = c.Find(r.Int("toUserId"));
			if (to == null) return Err(OUT_OF_CLUB);
			if (me.Role >= to.Role && me.Role != 1) return Err(CLUB_LOW_PERMISSION);
			switch (r.Int("settingType"))
			{
				case 1: to.Role = 2; break;
				case 2: to.Role = 3; break;
				case 3: to.Role = 1; me.Role = 3; c.OwnerId = to.UserId; break;
				case 4: to.Role = 3; break;
				default: S.Leave(c, S.Get(to.UserId)); break;
			}
			return Ok(Members(c));
		}

		const int SIGN_IN_DAYS = 28, REPAIR_DIAMOND = 5, REPAIRS_A_DAY = 3, INTERACTIONS_A_DAY = 3;

		static bool IsToday(long ms) { return DateTimeOffset.FromUnixTimeMilliseconds(ms).UtcDateTime.Date == DateTime.UtcNow.Date; }
		static int SignInsThisMonth(Member m)
		{
			DateTime last = DateTimeOffset.FromUnixTimeMilliseconds(m.LastSignIn).UtcDateTime;
			return last.Year == DateTime.UtcNow.Year && last.Month == DateTime.UtcNow.Month ? m.SignIns : 0;
		}
		static int InteractionsToday(Member m, int type) { return IsToday(m.LastInteraction) && m.Interactions.TryGetValue(type, out int n) ? n : 0; }

		// The month's sign-in calendar: each day gives 500 coins, every 7th 5 diamonds; the days signed so far are marked.
		static List<object> SignInVos(Member m)
		{
			int done = m == null ? 0 : SignInsThisMonth(m);
			return L(Enumerable.Range(1, SIGN_IN_DAYS).Select(n => (object)D("clubSignInId", n, "rewardType", n % 7 == 0 ? 2 : 1, "coin", n % 7 == 0 ? 0 : 500,
				"diamond", n % 7 == 0 ? 5 : 0, "contribution", 10, "count", 1, "signIn", n <= done)));
		}

		// type 1 signs in for today; type 2 signs in for a missed day, for diamonds (a few times a day). Either takes the next day of the calendar.
		Reply ClubSignIn(Request r)
		{
			User u = r.User;
			Club c = S.ClubOf(u);
			if (c == null) return Err(OUT_OF_CLUB);
			Member m = c.Find(u.Id);
			bool repair = r.Int("type", 1) == 2;
			int done = SignInsThisMonth(m);
			if (!repair && IsToday(m.LastSignIn)) return Err(13002);
			if (done >= SIGN_IN_DAYS) return Err(13030);
			if (r.Int("clubSignInId") != done + 1) return Err(13034);
			if (repair && (IsToday(m.LastSignIn) ? m.Repairs : 0) >= REPAIRS_A_DAY) return Err(13035);
			if (repair && u.Diamond < REPAIR_DIAMOND) return Err(1020);
			if (repair) { u.Diamond -= REPAIR_DIAMOND; m.Repairs = (IsToday(m.LastSignIn) ? m.Repairs : 0) + 1; }
			int day = done + 1;
			if (day % 7 == 0) u.Diamond += 5; else u.Coin += 500;
			m.SignIns = day; m.LastSignIn = State.Now; m.Contribution += 10; c.Exp += 1;
			return Ok(D("userCoin", u.Coin, "userContribution", m.Contribution, "diamond", u.Diamond, "nextDiamond", m.Repairs < REPAIRS_A_DAY ? REPAIR_DIAMOND : 0,
				"playerCardVos", new List<object>(), "gearCardVos", new List<object>()));
		}

		static int DonationsADay(User u) { return 3 + u.VipLv; }
		static int DonationsToday(Member m) { return IsToday(m.LastDonate) ? m.Donations : 0; }

		// Coins from the member to the club's funds, for contribution; a few times a day (more with VIP).
		Reply Donate(Request r)
		{
			User u = r.User;
			Club c = S.ClubOf(u);
			if (c == null) return Err(OUT_OF_CLUB);
			Member m = c.Find(u.Id);
			int coins = new[] { 1000, 5000, 20000 }[Math.Clamp(r.Int("donateId", 1) - 1, 0, 2)];
			if (DonationsToday(m) >= DonationsADay(u)) return Err(13014);
			if (u.Coin < coins) return Err(NO_COINS);
			u.Coin -= coins; c.Funds += coins;
			m.Donations = DonationsToday(m) + 1; m.LastDonate = State.Now; m.Contribution += coins / 100;
			return Ok(true);
		}

		Reply UpgradeClub(Request r)
		{
			Club c = S.ClubOf(r.User);
			if (c == null) return Err(OUT_OF_CLUB);
			if (c.Find(r.User.Id).Role != 1) return Err(13013);   // the upgrade state's codes: 13013 not the president, 13012 short of club coins
			if (!CanUpgrade(c)) return Err(13012);
			c.Funds -= UpgradeCost(c); c.Level++; c.MaxMembers += 5;
			return Ok(true);
		}

		// An interaction asks the club for energy (1), a match (2) or a blessing (3): a message in the club's chat that the others answer.
		Reply ClubInteraction(Request r)
		{
			Club c = S.ClubOf(r.User);
			if (c == null) return Err(OUT_OF_CLUB);
			Member m = c.Find(r.User.Id);
			int type = r.Int("interactionType");
			if (type < 1 || type > 3) return Err(SERVER_ERROR);
			int used = InteractionsToday(m, type);
			if (used >= INTERACTIONS_A_DAY) return Err(13021);   // the interaction state's "no times left"
			if (!IsToday(m.LastInteraction)) m.Interactions.Clear();
			m.Interactions[type] = used + 1; m.LastInteraction = State.Now;
			c.Exp += 1; m.Contribution += 1;
			c.Chat.Add(new ChatLine { Id = S.NextId(), UserId = r.User.Id, Name = r.User.TeamName, Type = 4, Interaction = type, Date = State.Now,
				Content = new[] { "", "Send me some energy!", "Who wants a match?", "Wish me luck!" }[type] });
			return Ok(true);
		}

		// Answers another member's interaction: energy or a blessing goes to them, once per member (false: already answered).
		Reply ClubResponse(Request r)
		{
			Club c = S.ClubOf(r.User);
			if (c == null) return Err(OUT_OF_CLUB);
			ChatLine line = c.Chat.FirstOrDefault(l => l.Id == r.Int("messageId") && l.Type == 4);
			if (line == null) return Err(NO_CLUB_ITEM);
			if (line.UserId == r.User.Id || line.Answered.Contains(r.User.Id)) return Ok(false);
			line.Answered.Add(r.User.Id);
			User to = S.Get(line.UserId);
			if (to != null && line.Interaction == 1) to.Energy = Math.Min(to.MaxEnergy, to.Energy + 1);
			if (to != null && line.Interaction == 3) to.Blessing++;
			c.Find(r.User.Id).Contribution += 1; c.Exp += 1;
			return Ok(true);
		}

		// newest first: the chat panel puts each batch on top as it comes
		List<object> ClubChatVos(Club c, IEnumerable<ChatLine> lines, long after)
		{
			return L(lines.Where(l => l.Date > after).Reverse().Select(l => { User u = S.Get(l.UserId); return (object)D("messageId", l.Id, "userId", l.UserId, "teamName", l.Name,
				"content", l.Content, "createdDate", l.Date, "messageType", l.Type, "interactionType", l.Interaction, "teamLogo", u?.LogoId ?? 0, "vipLevel", u?.VipLv ?? 0,
				"clubRole", c.Find(l.UserId)?.Role ?? 0); }));
		}

		// itemType as the store panel draws it: 1 loudspeaker, 2 player card (by tier), 3 gear card (by tier), 4 boost; the stock goes down as the club's members buy
		List<Dictionary<string, object>> ClubItems(Club c)
		{
			List<Dictionary<string, object>> items = new List<Dictionary<string, object>> {
				D("clubMarketId", 1, "clubId", c.Id, "clubLevel", 1, "contribution", 20, "itemName", "Boost", "description", "One match boost", "itemType", 4, "tier", 1, "remainNum", 99, "sellNum", 0, "locked", false),
				D("clubMarketId", 2, "clubId", c.Id, "clubLevel", 1, "contribution", 30, "itemName", "Loudspeaker", "description", "Speak to everyone", "itemType", 1, "tier", 1, "remainNum", 99, "sellNum", 0, "locked", false),
				D("clubMarketId", 3, "clubId", c.Id, "clubLevel", 2, "contribution", 100, "itemName", "Player card", "description", "A blue player card", "itemType", 2, "tier", 2, "remainNum", 10, "sellNum", 0, "locked", c.Level < 2) };
			foreach (Dictionary<string, object> i in items) { i["sellNum"] = c.Sold.GetValueOrDefault((int)i["clubMarketId"]); i["remainNum"] = (int)i["remainNum"] - (int)i["sellNum"]; }
			return items;
		}

		Reply BuyClubItem(Request r)
		{
			User u = r.User;
			Club c = S.ClubOf(u);
			if (c == null) return Err(OUT_OF_CLUB);
			Dictionary<string, object> item = ClubItems(c).FirstOrDefault(i => (int)i["clubMarketId"] == r.Int("clubMarketId"));
			if (item == null || (bool)item["locked"] || (int)item["remainNum"] <= 0) return Err(NO_CLUB_ITEM);
			Member m = c.Find(u.Id);
			if (m.Contribution < (int)item["contribution"]) return Err(CLUB_NOT_ENOUGH_CONTRIBUTION);
			m.Contribution -= (int)item["contribution"];
			List<Card> got = new List<Card>();
			switch ((int)item["itemType"]) { case 1: u.Speaker++; break; case 4: u.Boosts++; break; default: got.Add(S.AddCard(u, S.RandomCard(false, 2), 3)); break; }
			c.Sold[r.Int("clubMarketId")] = (int)item["sellNum"] + 1;
			Dictionary<string, object> d = WalletVo(u, got);
			d["userContribution"] = m.Contribution; d["remainNum"] = (int)item["remainNum"] - 1;
			return Ok(d);
		}

		Dictionary<string, object> MarketVo(MarketCard m)
		{
			User s = S.Get(m.SellerId);
			return D("clubMarketId", m.Id, "userId", m.SellerId, "sellCoin", m.Price, "startDate", m.Until - 86400000L, "endDate", m.Until, "state", 1, "empty", false,
				"userCardVo", CardVo(m.Card, s), "playerCardVos", m.Card.IsGear ? new List<object>() : new List<object> { CardVo(m.Card, s) },
				"gearCardVos", m.Card.IsGear ? new List<object> { CardVo(m.Card, s) } : new List<object>());
		}

		// Puts a card of the user's on the club's market: it leaves the user's cards until someone buys it.
		Reply SellAtClub(Request r)
		{
			User u = r.User;
			Club c = S.ClubOf(u);
			if (c == null) return Err(OUT_OF_CLUB);
			Card card = u.Find(r.Int("userCardId"));
			if (card == null) return Err(LOST_CARD);
			if (card.State == 1 || card.OwnerId != 0) return Err(CARD_USED);
			u.Cards.Remove(card);
			MarketCard m = new MarketCard { Id = S.NextId(), SellerId = u.Id, Price = Math.Max(1, r.Int("sellCoins", 1000)), Card = card, Until = State.Now + Math.Max(3600, r.Int("seconds", 86400)) * 1000L };
			c.Market.Add(m);
			return Ok(D("coin", u.Coin, "userCardMarketVo", MarketVo(m)));
		}

		Reply BuyClubCard(Request r)
		{
			User u = r.User;
			Club c = S.ClubOf(u);
			if (c == null) return Err(OUT_OF_CLUB);
			MarketCard m = c.Market.FirstOrDefault(x => x.Id == r.Int("clubMarketId"));
			if (m == null) return Err(NO_CLUB_ITEM);
			if (m.SellerId != u.Id && u.Coin < m.Price) return Err(NO_COINS);
			if (m.SellerId != u.Id) { u.Coin -= m.Price; User s = S.Get(m.SellerId); if (s != null) s.Coin += m.Price; }
			c.Market.Remove(m);
			m.Card.State = 3; m.Card.OwnerId = 0;
			u.Cards.Add(m.Card);
			Dictionary<string, object> d = CardsVo(u, new[] { m.Card });
			d["userCoin"] = u.Coin;
			return Ok(d);
		}

		Reply GrabGift(Request r)
		{
			User u = r.User;
			Club c = S.ClubOf(u);
			if (c == null) return Err(OUT_OF_CLUB);
			Gift g = c.Gifts.FirstOrDefault(x => x.Id == r.Int("messageId")) ?? c.Gifts.LastOrDefault();
			if (g == null || g.Left <= 0) return Err(CHAT_ALL_GONE);
			if (g.Takers.Contains(u.Id)) return Err(CHAT_ALREADY_GOT);
			int coins = Math.Max(1, g.Left / Math.Max(1, c.Members.Count));
			g.Left -= coins; g.Takers.Add(u.Id); u.Coin += coins;
			return Ok(D("coins", coins, "diamond", 0, "popularity", c.Exp));
		}
	}
}
