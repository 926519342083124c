using System;
using System.Collections;
using System.Linq;
using Xunit;
using static ServiceCalls;

public class StoreTests
{
	// From the landing screen of a team with 1,500 coins, 400 diamonds and 4 energy: a paid item goes to the payment page,
	// which answers unpaid; a player card for coins and one for diamonds are bought and revealed; a gear card for more
	// coins than are left shows the not-enough-coins popup; the energy button refills the energy for diamonds.
	[Fact]
	public void TheStoreSellsForCoinsAndDiamondsRefillsEnergyAndNeverGrantsPaidItems()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			// 1,500 coins pay for one coin card and leave too few for the gear card.
			server.State.Current.Coin = 1500;
			server.State.Current.Energy = 4;
			string run = GameRun.Play(data, server.BaseUrl, [.. landing,
				"tap 583 600", "wait 3", "tap 840 470", "wait 2",
				"tap 360 40", "wait 2", "tap 840 470", "wait 1", "tap 360 430", "wait 3", "screen", "tap 480 320", "wait 2",
				"tap 360 220", "tap 840 470", "wait 1", "tap 360 430", "wait 3", "screen", "tap 480 320", "wait 2",
				"tap 820 220", "tap 840 470", "wait 1", "tap 360 430", "wait 1", "screen",
				"tap 70 600", "wait 3", "tap 860 20", "wait 1", "tap 430 265", "wait 2", "screen", "quit"]);
			string[] screens = run.Split("\n  image [home_bg]");
			// The payment page's traffic is logged before the first dump.
			Assert.Contains("create-payment.action", screens[0]);
			Assert.Contains("__CLOSEDBYUSER__", screens[0]);
			// 1,500 coins less the coin card leaves 500.
			Assert.Contains("label \"500\" at (300,585", screens[1]);
			Assert.Contains("label \"Lv.1 ", screens[1]);
			Assert.DoesNotContain("Exception", run);
			// 400 diamonds less the diamond card's 30 leaves 370.
			Assert.Contains("label \"370\" at (490,585", screens[2]);
			Assert.Contains("label \"Not Enough Coins\"", screens[3]);
			Assert.Contains("label \"You do not have enough coins.\"", screens[3]);
			// The refused gear card leaves the coins at 500.
			Assert.Contains("label \"500\" at (300,585", screens[3]);
			Assert.Contains("label \"20 / 20\"", screens[^1]);
			// The energy refill costs 10 diamonds, taking 370 down to 360.
			Assert.Contains("label \"360\" at (800,10", screens[^1]);
			Assert.Equal(360, server.State.Current.Diamond);
			Assert.Equal(500, server.State.Current.Coin);
		}
	}

	static Hashtable buy(int p_userId, int p_item, string p_type)
	{
		Hashtable buy = new Hashtable();
		buy["userId"] = p_userId;
		buy["storeItemId"] = p_item;
		buy["type"] = p_type;
		return call(cb => ServiceLayer.getService().buyItem(buy, cb));
	}

	// The server's side of a purchase: what the team can't pay for answers the client's error codes and changes nothing;
	// a paid item never succeeds, even as the payment's own confirmation; only an item with loudspeakers tells their count;
	// a card goes to the deck while it has space.
	[Fact]
	public void APurchaseTheWalletCantPayOrARealMoneyItemChangesNothing()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			point(server);
			GameServer.User user = server.State.NewUser("store-test", "Store", true);
			user.Coin = 700;
			user.Diamond = 20;

			// Item 101 costs more than 700 coins, 102 more than 20 diamonds, and 133 is a paid
			// item.
			Assert.Equal(GameServer.Api.NO_COINS, Convert.ToInt32(buy(user.Id, 101, "client")["statusCode"]));
			Assert.Equal(GameServer.Api.LACK_DIAMOND, Convert.ToInt32(buy(user.Id, 102, "client")["statusCode"]));
			Assert.Equal(GameServer.Api.PURCHASE_FAILED, Convert.ToInt32(buy(user.Id, 133, "client")["statusCode"]));
			// the payment's confirmation, as the client posts it after a paid payment page
			System.Net.Http.HttpClient http = new System.Net.Http.HttpClient();
			// The confirmation is posted as form text straight to the server, the way the payment
			// page's return would arrive.
			string confirmed = http.PostAsync(Environment.getServiceURL() + GameServerPath.BUY_ITEM_FROM_ALI,
				new System.Net.Http.StringContent("userId=" + user.Id + "&storeItemId=133&type=server&out_trade_no=1&trade_no=1")).Result.Content.ReadAsStringAsync().Result;
			Assert.Contains("\"statusCode\":" + GameServer.Api.PURCHASE_FAILED, confirmed);
			// After all the refusals, the coins, diamonds and 14 starting cards are unchanged.
			Assert.Equal(PayResult(700, 20, 14), PayResult(user.Coin, user.Diamond, user.Cards.Count));

			Hashtable boost = buy(user.Id, 121, "client");
			Assert.Equal(0, Convert.ToInt32(boost["statusCode"]));
			Assert.Null((boost["response"] as Hashtable)["loudSpeaker"]);
			Hashtable speakers = buy(user.Id, 123, "client");
			Assert.Equal(4, Convert.ToInt32((speakers["response"] as Hashtable)["loudSpeaker"]));
			// The two buys together took 500 coins and 5 diamonds.
			Assert.Equal(PayResult(200, 15, 14), PayResult(user.Coin, user.Diamond, user.Cards.Count));

			// a card bought goes to the deck (where the team screens find it: lineup and deck) while the deck has space, then to storage
			user.Coin = 2000;
			// The deck has room for one more card, so the first buy lands in the deck (state 2)
			// and the second in storage (state 3).
			user.DeckSpace = user.Cards.Count(c => c.State == 2) + 1;
			foreach (int state in new[] { 2, 3 })
			{
				Hashtable card = ((buy(user.Id, 101, "client")["response"] as Hashtable)["playerCardVos"] as ArrayList)[0] as Hashtable;
				Assert.Equal(state, Convert.ToInt32(card["cardState"]));
			}
		}
	}

	// Energy comes back a point each interval (600,000 ms) from the last point, up to the maximum, and the refresh tells the
	// milliseconds to the next point, a whole interval while full; each buy of energy answers the purchases left, none after the third.
	[Fact]
	public void EnergyComesBackAPointAnIntervalAndEachBuyCountsDownThePurchasesLeft()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			point(server);
			GameServer.User user = server.State.NewUser("energy-test", "Energy", true);
			Hashtable id = new Hashtable();
			id["userId"] = user.Id;
			user.Energy = 5;
			// The last point was two intervals and a second ago: 5 plus 2 gives 7, and the next
			// point is about 599,000 ms away. The range allows for the call's delay.
			user.LastEnergy = GameServer.State.Now - 2 * 600000 - 1000;
			Hashtable energy = call(cb => ServiceLayer.getService().refreshEnergy(id, cb))["response"] as Hashtable;
			Assert.Equal(7, Convert.ToInt32(energy["currentEnergy"]));
			Assert.InRange(Convert.ToInt64(energy["remainTimeTicks"]), 590000L, 599000L);
			// Three purchases are available before any buy.
			Assert.Equal(3, Convert.ToInt32(energy["canPurchaseEnergy"]));
			// A hundred intervals would pass the maximum, so the energy stops at 20. While full,
			// the wait is a whole interval.
			user.LastEnergy -= 100 * 600000L;
			energy = call(cb => ServiceLayer.getService().refreshEnergy(id, cb))["response"] as Hashtable;
			Assert.Equal(20, Convert.ToInt32(energy["currentEnergy"]));
			Assert.InRange(Convert.ToInt64(energy["remainTimeTicks"]), 599000L, 600000L);

			// Each buy answers the purchases left: 2, then 1, then 0.
			for (int left = 2; left >= 0; left--)
				Assert.Equal(left, Convert.ToInt32((call(cb => ServiceLayer.getService().buyEnergy(id, cb))["response"] as Hashtable)["canPurchaseEnergy"]));
			// A fourth buy is refused.
			Assert.Equal(ServiceLayer.SERVER_NO_BUY_ENERGY_TIME, Convert.ToInt32(call(cb => ServiceLayer.getService().buyEnergy(id, cb))["statusCode"]));
			Assert.Equal(340, user.Diamond);
		}
	}

	/// <summary>
	/// One string holds all three values, so a mismatch shows every one of them.
	/// </summary>
	static string PayResult(int p_coins, int p_diamonds, int p_cards) { return p_coins + " coins, " + p_diamonds + " diamonds, " + p_cards + " cards"; }
}
