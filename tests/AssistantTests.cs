using System;
using System.Collections;
using System.Linq;
using Xunit;
using static ServiceCalls;

public class AssistantTests
{
	// From the landing screen: the scout searches a player for coins and signs him, which completes the "Own 15 cards"
	// achievement; the rewards screen tells an unknown redemption code, takes a known one, pays the achievement's
	// diamonds and shows the purchase rewards, whose top-up gift names its cards.
	[Fact]
	public void TheScoutSignsAPlayerAndTheRewardsScreenTakesCodesAndPaysAnAchievement()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			// The landing steps run first, and the taps are screen coordinates, so a layout change
			// moves them.
			string run = GameRun.Play(data, server.BaseUrl, [.. landing,
				"tap 795 600", "wait 3", "tap 810 480", "wait 4", "tap 125 134", "wait 2", "tap 540 480", "wait 3", "screen", "tap 600 430", "wait 1",
				"tap 70 600", "wait 3", "tap 901 600", "wait 3",
				"tap 240 140", "type NOSUCHCODE", "tap 845 135", "wait 2", "screen", "tap 480 420",
				"tap 240 140", "type welcome", "tap 845 135", "wait 2", "screen", "tap 480 420",
				"tap 355 37", "wait 1", "tap 845 477", "wait 2", "screen", "tap 480 420",
				"tap 815 37", "wait 2", "screen", "tap 280 290", "wait 3", "screen", "quit"]);
			// Piece 0 is the output before the first home_bg image. The checks below take pieces 1
			// to 6 to be the six "screen" dumps in order, so a "screen" step added ahead of them
			// shifts every index.
			string[] screens = run.Split("\n  image [home_bg]");
			Assert.DoesNotContain("Exception", run);
			Assert.Contains("label \"The player has joined your team!\"", screens[1]);
			Assert.Contains("label \"2,000\" at (300,585", screens[1]);
			Assert.Contains("label \"This code does not exist.\"", screens[2]);
			Assert.Contains("label \"Gift claimed!\"", screens[3]);
			Assert.Contains("label \"已完成  15/15\"", screens[4]);
			Assert.Contains("label \"Reward claimed!\"", screens[4]);
			Assert.Contains("label \"410\" at (490,585", screens[4]);
			Assert.Contains("label \"You have spent 0. Spend 1 more to get First top-up gift.\"", screens[5]);
			Assert.Contains("label \"Gear 4  <size=40>x1</size>\"", screens[6]);
			Assert.Contains("label \"Gear 10  <size=40>x1</size>\"", screens[6]);
			Assert.Contains("label \"3 random 橙 cards\"", screens[6]);
			Assert.Equal(430, server.State.Current.Diamond);
			Assert.Equal(7000, server.State.Current.Coin);
		}
	}

	/// <summary>
	/// With a null key the post holds only userId.
	/// </summary>
	static Hashtable post(int p_userId, string p_key, object p_value)
	{
		Hashtable post = new Hashtable();
		post["userId"] = p_userId;
		if (p_key != null) post[p_key] = p_value;
		return post;
	}

	static int status(Hashtable p_answer) { return Convert.ToInt32(p_answer["statusCode"]); }

	// The server's side of the rewards: a task's reward only once it is done and only once, answered as the reward
	// itself (the client adds it to its wallet), a daily task's apart from the achievement of the same name; a redemption
	// code it doesn't know or one used again; the scout's costs and the day's searches, coins first, then diamonds, each with
	// three players, and the sign of the first.
	[Fact]
	public void RewardsCodesAndTheScoutFollowTheServersRules()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			point(server);
			GameServer.User user = server.State.NewUser("assistant-test", "Assistant", true);
			BaseService service = ServiceLayer.getService();

			// Task 4 cannot be claimed (8002) until one more card is added.
			Assert.Equal(8002, status(call(cb => service.receiveReward(post(user.Id, "taskId", 4), cb))));
			user.Cards.Add(new GameServer.Card());
			Hashtable reward = call(cb => service.receiveReward(post(user.Id, "taskId", 4), cb));
			Assert.Equal(0, status(reward));
			// The answer holds the reward, 10, not the new total.
			Assert.Equal(10, Convert.ToInt32((reward["response"] as Hashtable)["diamond"]));
			Assert.Equal(0, Convert.ToInt32((reward["response"] as Hashtable)["coin"]));
			Assert.Equal(GameServer.Api.CHAT_ALREADY_GOT, status(call(cb => service.receiveReward(post(user.Id, "taskId", 4), cb))));
			// 400 before the claim plus the 10 of the reward.
			Assert.Equal(410, user.Diamond);
			// the daily task and the achievement of the same name are claimed apart, each once
			user.Losses = 1;
			Hashtable lists = call(cb => service.getActivitys(post(user.Id, null, null), cb))["response"] as Hashtable;
			foreach (string list in new[] { "achievementVos", "taskVos" })
			{
				Hashtable firstMatch = (lists[list] as ArrayList)[0] as Hashtable;
				string taskId = firstMatch["taskId"].ToString();   // as the rewards screen posts it
				Assert.Equal("First match", firstMatch["achievementName"]);
				Assert.Equal(0, status(call(cb => service.receiveReward(post(user.Id, "taskId", taskId), cb))));
				Assert.Equal(GameServer.Api.CHAT_ALREADY_GOT, status(call(cb => service.receiveReward(post(user.Id, "taskId", taskId), cb))));
			}
			Assert.Equal(6000, user.Coin);

			Hashtable unknown = call(cb => service.getGiftCode(post(user.Id, "codeString", "NOSUCHCODE"), cb));
			Assert.Equal(8100, status(unknown));
			Assert.Equal("fail", unknown["response"]);
			// The code is matched with its spaces trimmed and without regard to case, so reusing
			// it in capitals counts as a second use (8104).
			Assert.Equal("success", call(cb => service.getGiftCode(post(user.Id, "codeString", " basketball "), cb))["response"]);
			Assert.Equal(8104, status(call(cb => service.getGiftCode(post(user.Id, "codeString", "BASKETBALL"), cb))));
			// The code paid 2000 coins (6000 to 8000) and 50 diamonds (410 to 460).
			Assert.Equal(8000, user.Coin);
			Assert.Equal(460, user.Diamond);

			// Signing before any search is refused.
			Assert.Equal(GameServer.Api.LOST_CARD, status(call(cb => service.signingCard(post(user.Id, null, null), cb))));
			user.Coin = 999;
			// 999 is below the coin search's cost, and a refused search leaves the coins
			// untouched.
			Assert.Equal(GameServer.Api.NO_COINS, status(call(cb => service.scoutSearch(post(user.Id, null, null), cb))));
			Assert.Equal(999, user.Coin);
			// the day's coin search, then the diamond searches: each answer holds the next search's cost (no coinNeed: diamonds) and the searches left,
			// and three different players for the three cards, the first (the one the tapped card shows and the sign takes) marked selected
			user.Coin = 1000;
			ArrayList players = null;
			// The first pass is the day's coin search (1000 coins, down to 0), and the second is a
			// diamond search (10 diamonds, 460 to 450). Each answer describes the search after it.
			foreach (string left in new[] { "0 coin, 3 diamond searches", "0 coin, 2 diamond searches" })
			{
				Hashtable answer = call(cb => service.scoutSearch(post(user.Id, null, null), cb))["response"] as Hashtable;
				Hashtable next = answer["searchCostVo"] as Hashtable;
				Assert.Null(next["coinNeed"]);
				Assert.Equal(left, next["coinSearchNum"] + " coin, " + next["diamondSearchNum"] + " diamond searches");
				players = answer["playerVos"] as ArrayList;
				Assert.Equal(new[] { 1, 0, 0 }, players.Cast<Hashtable>().Select(p => Convert.ToInt32(p["isSelected"])));
				Assert.Equal(3, players.Cast<Hashtable>().Select(p => (p["playerVo"] as Hashtable)["baseCardId"]).Distinct().Count());
			}
			Assert.Equal(0, user.Coin);
			Assert.Equal(450, user.Diamond);
			user.Coin = 2000;
			Hashtable signed = call(cb => service.signingCard(post(user.Id, null, null), cb))["response"] as Hashtable;
			// The sign takes the selected first player of the last search.
			Assert.Equal(((players[0] as Hashtable)["playerVo"] as Hashtable)["baseCardId"], (signed["playerCardVo"] as Hashtable)["baseCardId"]);
		}
	}
}
