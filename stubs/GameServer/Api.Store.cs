// Stand-in for the game's server: the store (coins, diamonds, energy, boosts, card packs), gifts and codes.
// Real-money items never succeed here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Api
	{
		static readonly Dictionary<string, int[]> GiftCodes = new Dictionary<string, int[]> { { "WELCOME", new[] { 5000, 20 } }, { "BASKETBALL", new[] { 2000, 50 } } };

		void RegisterStore()
		{
			On("/v2/getStoreItemList", r => Ok(D("storeItemVos", L(S.Store.Where(i => i.Category == r.Int("categoryType", 10)).Select(i => (object)ItemVo(i))))));
			On("/buyItem/check", CheckBuy);
			On("/v2/buyItem", Buy);
			foreach (string p in new[] { "/v2/buyItemInAppStore", "/v2/buyItemInAlipay", "/v2/buyItemFromHuawei", "/v2/buyItemFromJiuyao", "/v2/buyItemFromXiaomi",
				"/v2/buyItemFromPaojiao", "/v2/buyItemFromOppo", "/v2/buyItemFromWoniu", "/v2/buyItemFromDuoku", "/v2/buyItemFromEqiwan", "/v2/buyItemFromGfan", "/v2/buyItemFromPayAug" })
				On(p, r => Err(PURCHASE_FAILED));
			On("/user/transaction/update", r => Err(PURCHASE_FAILED));
			On("/user/invoiceid/list", r => Ok(new List<object>()));
			On("/create-payment.action", r => Err(PURCHASE_FAILED));
			On("/v2/buyEnergy", BuyEnergy);
			On("/user/energy/add", AddEnergy);
			On("/giftpack", r => Ok(D("giftPackVos", new List<object>())));
			On("/giftcode/receive", GiftCode);
			On("/v2/giftpack/receive", PickGift);
			On("/giftbox/open", PickGift);
			On("/v2/gift/recommend", r => Ok(new List<object> { D("recommendType", 1, "status", 0, "remaintime", 0L), D("recommendType", 2, "status", 0, "remaintime", 0L) }));
		}

		Dictionary<string, object> ItemVo(StoreItem i)
		{
			return D("storeItemId", i.Id, "currencyType", i.CurrencyType, "cost", i.Cost, "orgCost", i.Cost, "unlockLevel", i.UnlockLevel, "unlockCash", 0,
				"hidden", 0, "hot", i.Hot, "unlockOptionId", 0, "oneFree", false, "categoryType", i.Category,
				"packVo", D("coins", i.Coins, "diamonds", i.Diamonds, "energy", i.Energy, "boosts", i.Boosts, "deckSpace", i.DeckSpace, "loudSpeaker", i.Speaker,
					"playerCards", i.PlayerCards, "gearCards", i.GearCards, "minTier", i.MinTier));
		}

		StoreItem Item(Request r) { int id = r.Int("storeItemId"); return S.Store.FirstOrDefault(i => i.Id == id); }

		// Why an item can't be bought now, or 0.
		int CantBuy(User u, StoreItem i, bool realMoney)
		{
			if (u == null) return SERVER_ERROR;
			if (i == null) return SERVER_ERROR;
			if (realMoney || i.CurrencyType == 2) return PURCHASE_FAILED;
			if (u.Level < i.UnlockLevel) return LEVEL_TOO_LOW;
			if (i.CurrencyType == 1 && u.Coin < i.Cost) return NO_COINS;
			if (i.CurrencyType == 3 && u.Diamond < i.Cost) return LACK_DIAMOND;
			if (i.PlayerCards + i.GearCards > 0 && u.Cards.Count(c => c.State == 3) + i.PlayerCards + i.GearCards > u.MaxStorage) return NO_CARD_SPACE;
			return 0;
		}

		Reply CheckBuy(Request r)
		{
			StoreItem i = Item(r);
			int why = CantBuy(r.User, i, r.Str("type") == "server");
			return Ok(D("checkBuyItemVo", D("status", why == 0 ? 1 : 0, "errorCode", why, "storeItemId", i?.Id ?? 0, "cost", i?.Cost ?? 0, "currencyType", i?.CurrencyType ?? 0)));
		}

		Reply Buy(Request r)
		{
			User u = r.User;
			StoreItem i = Item(r);
			int why = CantBuy(u, i, r.Str("type") == "server");
			if (why != 0) return Err(why);
			if (i.CurrencyType == 1) u.Coin -= i.Cost; else u.Diamond -= i.Cost;
			u.Coin += i.Coins; u.Diamond += i.Diamonds; u.Energy += i.Energy; u.Boosts += i.Boosts; u.DeckSpace += i.DeckSpace; u.Speaker += i.Speaker; u.MaxEnergy += i.MaxEnergy;
			List<Card> got = new List<Card>();
			for (int k = 0; k < i.PlayerCards; k++) got.Add(S.AddCard(u, S.RandomCard(false, i.MinTier), NewCardState(u)));
			for (int k = 0; k < i.GearCards; k++) got.Add(S.AddCard(u, S.RandomCard(true, i.MinTier), NewCardState(u)));
			u.Bought[i.Id] = (u.Bought.TryGetValue(i.Id, out int n) ? n : 0) + 1;
			Dictionary<string, object> d = WalletVo(u, got);
			d["totalDeckSpace"] = 0;
			if (i.Speaker == 0) d.Remove("loudSpeaker");   // the client tells of new loudspeakers whenever this is above its count
			if (i.DeckSpace > 0) d["addDeckSpaceMax"] = i.DeckSpace;
			if (i.MaxEnergy > 0) d["addEnergyMax"] = i.MaxEnergy;
			d["storeItemId"] = i.Id;
			return Ok(d);
		}

		Reply BuyEnergy(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			if (EnergyPurchasesLeft(u) <= 0) return Err(NO_BUY_ENERGY);
			int price = EnergyPrice(u);
			if (u.Diamond < price) return Err(LACK_DIAMOND);
			u.Diamond -= price; u.EnergyBought++; u.Energy = Math.Max(u.Energy, u.MaxEnergy);
			return Ok(D("diamond", u.Diamond, "remEnergy", u.Energy, "nextRecoverEnergy", 10, "nextEnergyPrice", EnergyPrice(u),
				"canPurchaseEnergy", EnergyPurchasesLeft(u)));
		}

		// An energy refill item: fills the energy; the answer is the energy.
		Reply AddEnergy(Request r)
		{
			User u = r.User;
			if (u == null || u.ClockResets <= 0) return Err(NO_BUY_ENERGY, null);
			u.ClockResets--; u.Energy = u.MaxEnergy;
			return Ok(u.Energy);
		}

		Reply GiftCode(Request r)
		{
			User u = r.User;
			string code = (r.Str("codeString") ?? "").Trim().ToUpperInvariant();
			if (u == null || !GiftCodes.TryGetValue(code, out int[] gift)) return Err(8100, "fail");
			if (!u.CodesUsed.Add(code)) return Err(8104, "fail");
			u.Coin += gift[0]; u.Diamond += gift[1];
			return Ok("success");
		}

		// Picks the reward attached to a message (recordId) or opens a gift box (type 21/22).
		Reply PickGift(Request r)
		{
			User u = r.User;
			if (u == null) return Err(SERVER_ERROR);
			List<Card> got = new List<Card>();
			if (r.Has("type"))
			{
				got.Add(S.AddCard(u, S.RandomCard(r.Str("type") == "22", 1), NewCardState(u)));
			}
			else
			{
				Message m = u.Messages.FirstOrDefault(x => x.Id == r.Int("recordId", r.Int("giftRecordId")));
				if (m == null || m.Picked || m.RewardCoins + m.RewardDiamonds == 0) return Err(8004);
				m.Picked = true; m.Read = true;
				u.Coin += m.RewardCoins; u.Diamond += m.RewardDiamonds;
			}
			return Ok(WalletVo(u, got));
		}
	}
}
