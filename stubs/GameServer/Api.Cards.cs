// Stand-in for the game's server: the user's cards (lineup, deck, storage), gear, selling, evolving and training.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		void RegisterCards()
		{
			On("/v2/card/getUserCards", GetCards);
			On("/v2/card/sell", SellCards);
			On("/v2/card/useCard", UseCard);
			On("/v2/card/equipGearCard", EquipGear);
			On("/v2/card/takeOffGearCard", TakeOffGear);
			On("/v2/card/setPlayerCards", SetPlayerCards);
			On("/v2/card/setLineup", SetLineup);
			On("/v2/card/evolveCard", r => Evolve(r, false));
			On("/v2/card/previewEvolveCard", r => Evolve(r, true));
			On("/v2/player/training", r => Train(r, false));
			On("/v2/card/previewTraining", r => Train(r, true));
			On("/v2/player/stats", PlayerStats);
			On("/v2/card/mysteriousCards", r => Ok(r.User == null ? 0 : r.User.Mysterious));
			On("/v2/card/openMysteriousCard", OpenMysterious);
		}

		// cardState 1 lineup, 2 deck, 3 storage, 4 lineup+deck, 5 deck+storage, 8 all, 6 (the client's CardState.ENCYCLOPEDIA,
		// which the equipment screen asks for to choose one of the user's players) all; anything else: the encyclopedia.
		Reply GetCards(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			int st = r.Int("cardState", 8);
			IEnumerable<Card> free = u.Cards.Where(c => c.OwnerId == 0);
			switch (st)
			{
				case 1: case 2: case 3: return Ok(CardsVo(u, free.Where(c => c.State == st)));
				case 4: return Ok(CardsVo(u, free.Where(c => c.State == 1 || c.State == 2)));
				case 5: return Ok(CardsVo(u, free.Where(c => c.State == 2 || c.State == 3)));
				case 6: case 8: return Ok(CardsVo(u, free));
				default:
					Dictionary<string, object> d = CardsVo(null, S.PlayerCatalog.Concat(S.GearCatalog).Select(c => new Card
					{ Id = c.BaseId, BaseId = c.BaseId, Name = c.Name, Tier = c.Tier, Type = c.Type, SubType = c.SubType, State = 0, Rating = c.Rating, Skills = c.Skills, Jersey = c.Jersey, Archetype = c.Archetype, MaxLevel = c.MaxLevel }));
					d["ownedBaseCardIds"] = L(u.Cards.Select(c => (object)c.BaseId).Distinct());
					return Ok(d);
			}
		}

		List<Card> OwnCards(User u, List<int> ids) { return ids.Select(u.Find).ToList(); }

		Reply SellCards(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			List<Card> cards = OwnCards(u, r.Ids("cardIds"));
			if (cards.Count == 0 || cards.Any(c => c == null)) return Err(LOST_CARD);
			if (cards.Any(c => c.State == 1)) return Err(CARD_USED);
			int pay = 0;
			foreach (Card c in cards)
			{
				pay += c.IsGear ? 100 * c.Tier * c.Evolved : 2 * c.Tier * c.Evolved * c.Rating;
				foreach (Card g in u.Cards.Where(g => g.OwnerId == c.Id)) { g.OwnerId = 0; g.State = 2; }
				u.Cards.Remove(c);
			}
			u.Coin += pay;
			return Ok(D("coins", pay, "coin", u.Coin, "sellCoins", pay, "storageCount", u.Cards.Count(c => c.State == 3)));
		}

		// The deck's space holds its cards, players and gear (not the lineup's, nor gear worn).
		static bool DeckFull(User u) { return u.Cards.Count(x => x.State == 2 && x.OwnerId == 0) >= u.DeckSpace; }

		// Where a new card goes: the deck while it has space (the client lists the lineup and the deck to play, train and evolve), else storage.
		static int NewCardState(User u) { return DeckFull(u) ? 3 : 2; }

		// Moves one card between lineup (1), deck (2) and storage (3).
		Reply UseCard(Request r)
		{
			User u = r.User;
			Card c = u?.Find(r.Int("userCardId", r.Int("cardId")));
			if (c == null) return Err(LOST_CARD);
			int st = r.Int("cardState", c.State == 3 ? 2 : 3);
			if (st == 2 && c.State != 2 && DeckFull(u)) return Err(NO_CARD_SPACE);
			if (st == 3 && c.State != 3 && u.Cards.Count(x => x.State == 3) >= u.MaxStorage) return Err(NO_CARD_SPACE);
			c.State = st;
			return Ok(D("exCardStates", D(c.Id.ToString(), c.State), "cardVo", CardVo(c, u)));
		}

		Reply SetPlayerCards(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			Dictionary<string, object> changed = new Dictionary<string, object>();
			foreach (KeyValuePair<string, int> kv in new[] { new KeyValuePair<string, int>("lineup", 1), new KeyValuePair<string, int>("deck", 2), new KeyValuePair<string, int>("storage", 3) })
				foreach (int id in r.Ids(kv.Key))
				{
					Card c = u.Find(id);
					if (c == null) return Err(LOST_CARD);
					c.State = kv.Value; changed[id.ToString()] = kv.Value;
				}
			return Ok(D("exCardStates", changed));
		}

		// "on" goes into the lineup in place of "off", which goes to the deck.
		Reply SetLineup(Request r)
		{
			User u = r.User;
			Card on = u?.Find(r.Int("on")), off = u?.Find(r.Int("off"));
			if (on == null || off == null || on.IsGear || off.IsGear) return Err(LOST_CARD);
			if (off.State != 1) return Err(CARD_USED);
			int was = on.State;
			on.State = 1; off.State = was == 1 ? 2 : was;
			return Ok(D("exCardStates", D(on.Id.ToString(), on.State, off.Id.ToString(), off.State), "rating", u.Rating));
		}

		Reply EquipGear(Request r)
		{
			User u = r.User;
			Card p = u?.Find(r.Int("playerCardId"));
			if (p == null || p.IsGear) return Err(LOST_CARD);
			List<Card> gear = OwnCards(u, r.Ids("gearCardIds"));
			if (gear.Count == 0 || gear.Any(g => g == null || !g.IsGear)) return Err(LOST_CARD);
			if (gear.Any(g => g.OwnerId != 0 && g.OwnerId != p.Id)) return Err(CARD_USED);
			foreach (Card g in gear)
			{
				foreach (Card old in u.Cards.Where(x => x.IsGear && x.OwnerId == p.Id && x.SubType == g.SubType && x != g)) { old.OwnerId = 0; old.State = 2; }
				g.OwnerId = p.Id; g.State = p.State;
			}
			return Ok(D("playerCardVo", CardVo(p, u), "rating", u.Rating));
		}

		Reply TakeOffGear(Request r)
		{
			User u = r.User;
			Card p = u?.Find(r.Int("playerCardId"));
			if (p == null) return Err(LOST_CARD);
			List<Card> gear = OwnCards(u, r.Ids("gearCardIds"));
			if (gear.Any(g => g == null || g.OwnerId != p.Id)) return Err(LOST_CARD);
			foreach (Card g in gear) { g.OwnerId = 0; g.State = 2; }
			return Ok(D("playerCardVo", CardVo(p, u), "gearCardVos", L(gear.Select(g => (object)CardVo(g, u))), "rating", u.Rating));
		}

		// Evolving feeds card two into card one (same base card): one evolution stage up, for coins.
		Reply Evolve(Request r, bool preview)
		{
			User u = r.User;
			Card a = u?.Find(r.Int("cardOneId")), b = u?.Find(r.Int("cardTwoId"));
			if (a == null || b == null || a == b) return Err(LOST_CARD);
			int cost = 500 * a.Tier * a.Evolved;
			bool wish = r.Int("isBlessing") == 1 && u.Blessing > 0;
			Card result = new Card { Id = a.Id, BaseId = a.BaseId, Name = a.Name, Tier = a.Tier, Type = a.Type, SubType = a.SubType, State = a.State, Evolved = Math.Min(4, a.Evolved + 1),
				Level = a.Level, MaxLevel = a.MaxLevel + 10, Exp = a.Exp, Skills = a.Skills.Select(s => s + 3).ToArray(), Jersey = a.Jersey, Face = a.Face, Hair = a.Hair,
				HairColor = a.HairColor, Skin = a.Skin, Archetype = a.Archetype, CreateDate = a.CreateDate, OwnerId = a.OwnerId };
			result.Rating = a.IsGear ? 0 : (int)result.Skills.Average();
			string key = a.IsGear ? "gearCardVo" : "playerCardVo";
			if (preview) return Ok(D(key, CardVo(result, u), "cost", cost));
			if (u.Coin < cost) return Err(NO_COINS);
			if (b.State == 1 || b.OwnerId != 0) return Err(CARD_USED);
			u.Coin -= cost;
			if (wish) u.Blessing--;
			a.Evolved = result.Evolved; a.MaxLevel = result.MaxLevel; a.Skills = result.Skills; a.Rating = result.Rating;
			foreach (Card g in u.Cards.Where(g => g.OwnerId == b.Id)) { g.OwnerId = 0; g.State = 2; }
			u.Cards.Remove(b);
			return Ok(D(key, CardVo(a, u), "cost", cost, "blessing", u.Blessing, "evolveResult", 1, "coin", u.Coin));
		}

		// Training feeds cards to a player card: experience and levels, for coins.
		Reply Train(Request r, bool preview)
		{
			User u = r.User;
			Card p = u?.Find(r.Int("playerCardId"));
			if (p == null) return Err(LOST_CARD);
			List<Card> feed = OwnCards(u, r.Ids("feedCards"));
			if (feed.Any(f => f == null || f == p)) return Err(LOST_CARD);
			// the client's cost: the trained card's training cost for each card fed; a wish doubles the experience
			int cost = feed.Count * 100 * p.Tier * p.Level, xp = feed.Sum(f => 50 * f.Tier * f.Evolved) * (r.Int("isBlessing") == 1 && u.Blessing > 0 ? 2 : 1);
			Card t = new Card { Id = p.Id, BaseId = p.BaseId, Name = p.Name, Tier = p.Tier, Type = p.Type, SubType = p.SubType, State = p.State, Evolved = p.Evolved, Level = p.Level,
				MaxLevel = p.MaxLevel, Exp = p.Exp + xp, Skills = (int[])p.Skills.Clone(), Jersey = p.Jersey, Face = p.Face, Hair = p.Hair, HairColor = p.HairColor, Skin = p.Skin,
				Archetype = p.Archetype, CreateDate = p.CreateDate, OwnerId = p.OwnerId };
			// exp counts from the start: level L + 1 is reached at 50 * L * (L + 1), as the static data's experienceTableOfPlayer says
			while (t.Level < t.MaxLevel && t.Exp >= 50 * t.Level * (t.Level + 1)) { t.Level++; for (int i = 0; i < 7; i++) t.Skills[i]++; }
			t.Rating = t.IsGear ? 0 : (int)t.Skills.Average();
			string key = p.IsGear ? "gearCardVo" : "trainedPlayerCardVo";
			if (preview) return Ok(D(key, CardVo(t, u), "playerCardVo", CardVo(t, u), "cost", cost));
			if (u.Coin < cost) return Err(NO_COINS);
			if (feed.Any(f => f.State == 1 || f.OwnerId != 0)) return Err(CARD_USED);
			u.Coin -= cost;
			if (r.Int("isBlessing") == 1 && u.Blessing > 0) u.Blessing--;
			p.Level = t.Level; p.Exp = t.Exp; p.Skills = t.Skills; p.Rating = t.Rating;
			foreach (Card f in feed)
			{
				foreach (Card g in u.Cards.Where(g => g.OwnerId == f.Id)) { g.OwnerId = 0; g.State = 2; }
				u.Cards.Remove(f);
			}
			return Ok(D(key, CardVo(p, u), "cost", cost, "blessing", u.Blessing, "coin", u.Coin));
		}

		// What the matches recorded for the card: 1 league, 2 PVP, 3 the two together, under the keys the client's PlayerStatsVo reads.
		Reply PlayerStats(Request r)
		{
			Card c = null;
			foreach (User u in S.Users.Values) { c = u.Find(r.Int("userCardId")); if (c != null) break; }
			List<object> l = new List<object>();
			for (int type = 1; type <= 3; type++)
			{
				Dictionary<string, object> d = D("type", type, "userCardId", r.Int("userCardId"));
				if (c != null)
					foreach (string k in c.Stats[0].Keys.Union(c.Stats[1].Keys))
						d[k] = (type != 2 ? c.Stats[0].GetValueOrDefault(k) : 0) + (type != 1 ? c.Stats[1].GetValueOrDefault(k) : 0);
				l.Add(d);
			}
			return Ok(l);
		}

		// Adds a finished match's player stats (the match results' list of them) to the cards' totals: kind 0 league, 1 PVP.
		void RecordStats(User u, object stats, int kind)
		{
			foreach (Dictionary<string, object> s in (stats as List<object> ?? new List<object>()).OfType<Dictionary<string, object>>())
			{
				Card c = u.Find(Convert.ToInt32(s.GetValueOrDefault("userCardId") ?? 0));
				if (c == null) continue;
				c.Stats[kind]["games"] = c.Stats[kind].GetValueOrDefault("games") + 1;
				foreach (KeyValuePair<string, object> kv in s)
					if (kv.Key != "userCardId" && (kv.Value is long || kv.Value is double)) c.Stats[kind][kv.Key] = c.Stats[kind].GetValueOrDefault(kv.Key) + Convert.ToInt32(kv.Value);
			}
		}

		Reply OpenMysterious(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			if (u.Mysterious <= 0) return Err(NO_MYSTERIOUS_CARD);
			if (u.Coin < 2000) return Err(NO_COINS);   // the appraisal's price (the client's CardAppraiseScreen)
			u.Coin -= 2000;
			u.Mysterious--;
			if (r.Bool("isBlessing") && u.Blessing > 0) u.Blessing--;
			Card c = S.AddCard(u, S.RandomCard(S.Random.Next(3) == 0, 2), NewCardState(u));
			Dictionary<string, object> d = D("totalMysteriousCards", u.Mysterious, "blessing", u.Blessing, "boots", 0, "coins", 0, "diamonds", 0);
			d[c.IsGear ? "gearCardVo" : "playerCardVo"] = CardVo(c, u);
			return Ok(d);
		}
	}
}
