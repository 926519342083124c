// Stand-in for the game's server: the dispatcher from path to handler, and the value objects (the JSON shapes
// the client's assignVo/deserialize methods read).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		// error codes the client checks (its ServiceLayer)
		public const int OK = 0, SERVER_ERROR = -1, CARD_USED = 1003, NO_COINS = 1008, LEVEL_TOO_LOW = 3003, PURCHASE_FAILED = 9000,
			NO_GIFT_KEY = 8009, LACK_VIP = 6000, LACK_DIAMOND = 6001, NO_BUY_ENERGY = 6002, IN_OTHER_LEAGUE = 11000, NO_CARD_SPACE = 1050,
			NO_MYSTERIOUS_CARD = 1051, LOST_CARD = 1001, NO_CLUB_ITEM = 13009, CLUB_BAD_ID = 13016, CLUB_LOW_PERMISSION = 13018,
			CLUB_ALREADY_IN = 13001, CLUB_NOT_ENOUGH_CONTRIBUTION = 13021, CLUB_FULL = 13022, CHAT_ALREADY_GOT = 13036, CHAT_ALL_GONE = 13037,
			OUT_OF_CLUB = 13019, NO_NEW_USER = 110;

		readonly State S;
		readonly Server m_server;
		readonly Dictionary<string, Func<Request, Reply>> m_routes = new Dictionary<string, Func<Request, Reply>>();

		public Api(State state, Server server)
		{
			S = state;
			m_server = server;
			RegisterLogin();
			RegisterCards();
			RegisterStore();
			RegisterMatch();
			RegisterSocial();
			RegisterClub();
			RegisterAssistant();
		}

		void On(string path, Func<Request, Reply> handler) { m_routes[path.TrimEnd('/')] = handler; }

		// The client builds URLs as base + sub-URL + path: match the longest known path that ends the request's path.
		public Reply Dispatch(Request r)
		{
			string path = r.Path.TrimEnd('/');
			Func<Request, Reply> handler = null;
			int best = -1;
			foreach (KeyValuePair<string, Func<Request, Reply>> kv in m_routes)
				if (kv.Key.Length > best && path.EndsWith(kv.Key, StringComparison.Ordinal)) { handler = kv.Value; best = kv.Key.Length; }
			if (handler == null) return new Reply(SERVER_ERROR, null);
			int uid = r.Int("userId");
			r.User = (uid != 0 ? S.Get(uid) : null) ?? S.Current;
			if (r.User != null) Recover(r.User);
			return handler(r);
		}

		static Reply Ok(object response) { return new Reply(OK, response ?? new Dictionary<string, object>()); }
		static Reply Err(int code) { return new Reply(code, new Dictionary<string, object>()); }
		// an error whose response the client reads as it is (a string, a number, or null)
		static Reply Err(int code, object response) { return new Reply(code, response); }
		static Dictionary<string, object> D(params object[] kv)
		{
			Dictionary<string, object> d = new Dictionary<string, object>();
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}
		static List<object> L(IEnumerable<object> items) { return items.ToList(); }

		// ---- value objects ----

		public Dictionary<string, object> CardVo(Card c, User owner)
		{
			Dictionary<string, object> d = D("userCardId", c.Id, "baseCardId", c.BaseId, "name", c.Name, "tier", c.Tier, "cardType", c.Type,
				"cardSubType", c.SubType, "cardState", c.State, "evolvedState", c.Evolved, "trainingCosts", 100 * c.Tier * c.Level, "trainingXp", 50 * c.Tier,
				"evolveCost", 500 * c.Tier * c.Evolved, "createDate", c.CreateDate, "level", c.Level, "maxLevel", c.MaxLevel, "exp", c.Exp);
			if (c.IsGear)
			{
				d["gearModel"] = c.SubType; d["texture"] = "gear" + c.BaseId; d["iconId"] = c.BaseId.ToString(); d["bodySection"] = c.SubType;
				string[] b = { "bShoot", "bDunk", "bDefense", "bRebound", "bPassing", "bVision", "bSpeed" };
				for (int i = 0; i < 7; i++) d[b[i]] = c.Skills[i];
				d["rating"] = c.Skills.Sum();
				return d;
			}
			List<Card> gear = owner == null ? new List<Card>() : owner.Cards.Where(g => g.IsGear && g.OwnerId == c.Id).ToList();
			string[] names = { "shoot", "dunk", "defense", "rebound", "passing", "awareness", "speed" };
			string[] bnames = { "bShoot", "bDunk", "bDefense", "bRebound", "bPassing", "bAwareness", "bSpeed" };
			for (int i = 0; i < 7; i++) { d[names[i]] = c.Skills[i]; d[bnames[i]] = gear.Sum(g => g.Skills[i]); }
			d["potrait"] = (1 + (c.BaseId - 100) % 80).ToString();
			d["usedGearSlot"] = gear.Count; d["usedSkillSlot"] = 0; d["gearSlotSize"] = 3; d["skillSlotSize"] = 0;
			d["rating"] = c.Rating; d["jerseyNumber"] = c.Jersey; d["faceTypeId"] = c.Face; d["hairStyleId"] = c.Hair; d["hairColorId"] = c.HairColor;
			d["skinColorId"] = c.Skin; d["mvpCount"] = c.Mvp; d["archetype"] = c.Archetype; d["position"] = c.SubType;
			string[] slots = { "headCardVO", "armsCardVO", "shoesCardVO" };   // by the gear's subtype: the client's EquipmentType HEAD 1, ARMS 2, SHOES 3
			foreach (Card g in gear) d[slots[(g.SubType - 1) % 3]] = CardVo(g, owner);
			return d;
		}

		public Dictionary<string, object> CardsVo(User u, IEnumerable<Card> cards)
		{
			List<Card> l = cards.ToList();
			return D("playerCardVos", L(l.Where(c => !c.IsGear).Select(c => (object)CardVo(c, u))),
				"gearCardVos", L(l.Where(c => c.IsGear).Select(c => (object)CardVo(c, u))));
		}

		public Dictionary<string, object> TeamVo(User u)
		{
			return D("teamName", u.TeamName, "logoId", u.LogoId, "jerseyId", u.JerseyId, "primaryColorId", u.PrimaryColor, "secondaryColorId", u.SecondaryColor,
				"rating", u.Rating, "level", u.Level, "currExp", u.Exp, "nextExp", TeamTotalExp(u.Level + 1), "userId", u.Id, "teamId", u.Id,
				"tacticOffenseId", u.Offense, "tacticDefenseId", u.Defense, "vipLv", u.VipLv, "honor", u.Honor, "fans", u.Fans);
		}

		public Dictionary<string, object> EnergyVo(User u)
		{
			return D("remEnergy", u.Energy, "energy", u.Energy, "maxEnergy", u.MaxEnergy, "lastAddEnergyTime", u.LastEnergy, "currentEnergy", u.Energy,
				"remainTimeTicks", u.LastEnergy + EnergyInterval - State.Now, "canPurchaseEnergy", EnergyPurchasesLeft(u), "energyPrice", EnergyPrice(u), "recoverEnergy", 10);
		}

		static int EnergyPrice(User u) { return 10 * (1 + u.EnergyBought); }
		static int EnergyPurchasesLeft(User u) { return 3 + u.VipLv - u.EnergyBought; }

		// The static data's energyRecover points come back each timeIntervalOfEng (ms; the setting GAME_SERVER_ENERGY_INTERVAL shortens it)
		// from the last point, up to the maximum; while full, the clock waits at now.
		const int ENERGY_RECOVER = 1;
		static long EnergyInterval { get { return long.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_ENERGY_INTERVAL"), out long ms) ? ms : 600000L; } }

		static void Recover(User u)
		{
			long points = (State.Now - u.LastEnergy) / EnergyInterval;
			if (u.Energy < u.MaxEnergy) { u.Energy = (int)Math.Min(u.MaxEnergy, u.Energy + points * ENERGY_RECOVER); u.LastEnergy += points * EnergyInterval; }
			if (u.Energy >= u.MaxEnergy) u.LastEnergy = State.Now;
		}

		public Dictionary<string, object> UserVo(User u)
		{
			Dictionary<string, object> d = D("userId", u.Id, "thumbnailUrl", u.Thumbnail, "firstLogin", u.FirstLogin, "vipLv", u.VipLv, "honor", u.Honor,
				"pvpGroup", u.PvpGroup, "boosts", u.Boosts, "teamVo", TeamVo(u), "coin", u.Coin, "diamond", u.Diamond, "maxCoins", u.MaxCoins,
				"energyVo", EnergyVo(u), "storageCount", u.Cards.Count(c => c.State == 3), "maxStorage", u.MaxStorage, "deckSpace", u.DeckSpace,
				"revision", "1", "blessing", u.Blessing, "joinClub", u.ClubId != 0, "fansVo", D("currFans", u.Fans, "maxFans", u.MaxFans),
				"fteprogress", u.Fte, "checkUpdateTeamVipLevel", false, "gpUserName", u.IsGuest ? "" : u.SocialName, "resetGameTimeItems", u.ClockResets,
				"loudSpeaker", u.Speaker, "speaker", u.Speaker, "clubId", u.ClubId);
			return d;
		}

		// What a purchase, a gift or a reward leaves: the wallet, energy, boosts and the new cards.
		public Dictionary<string, object> WalletVo(User u, IEnumerable<Card> newCards)
		{
			Dictionary<string, object> d = CardsVo(u, newCards ?? new Card[0]);
			d["coin"] = u.Coin; d["coins"] = u.Coin; d["diamond"] = u.Diamond; d["vipLevel"] = u.VipLv;
			d["remainBoosts"] = u.Boosts; d["boosts"] = u.Boosts; d["totalEnergy"] = u.Energy; d["remEnergy"] = u.Energy;
			d["totalDeckSpace"] = u.DeckSpace; d["loudSpeaker"] = u.Speaker; d["resetGameTimeItems"] = u.ClockResets;
			d["honor"] = u.Honor; d["blessing"] = u.Blessing;
			d["loudspeaker"] = u.Speaker; d["bless"] = u.Blessing;
			return d;
		}

		public Dictionary<string, object> ShortTeam(User u)
		{
			return D("userId", u.Id, "teamName", u.TeamName, "logoId", u.LogoId, "jerseyId", u.JerseyId, "level", u.Level, "teamLevel", u.Level,
				"rating", u.Rating, "honor", u.Honor, "vipLv", u.VipLv, "fans", u.Fans, "thumbnailUrl", u.Thumbnail, "facebookName", u.SocialName,
				"wins", u.Wins, "losses", u.Losses, "pvpGroup", u.PvpGroup, "primaryColorId", u.PrimaryColor, "secondaryColorId", u.SecondaryColor);
		}

		public IEnumerable<User> Teams { get { return S.Users.Values.Where(x => x.TeamCreated); } }
	}
}
