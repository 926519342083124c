using System;
using System.Collections;
using System.Linq;
using Xunit;
using static ServiceCalls;

public class TeamTests
{
	// The team screen from the landing screen, as a player: the team's name edited, a new starter in the lineup, an evolution,
	// a training, a sale, gear on and off, an appraisal, and once a training the coins left can't pay, which the screen refuses.
	[Fact]
	public void ThePlayerManagesTheTeamFromTheLandingScreen()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			string data = GameRun.NewDataFolder();
			string[] landing = GameRun.landingPastTheTutorial(server, data);
			// a starter at his top level with a twin on the bench, so that he can evolve
			GameServer.User user = server.State.Current;
			GameServer.Card kevin = user.Cards.First(c => c.BaseId == 106 && c.State == 1);
			kevin.Level = kevin.MaxLevel;
			server.State.AddCard(user, server.State.PlayerCatalog.First(c => c.BaseId == 106), 2);
			// 2750 pays the whole walk: 2750 - 500 evolve = 2250, - 2 x 100 training = 2050, + 208
			// sale = 2258, - 2000 appraisal = 258, and 258 can't pay the last training's 300.
			user.Coin = 2750;

			string run = GameRun.Play(data, server.BaseUrl, [.. landing, "tap 109 600", "wait 1.5",
				// edit team: the name box shows the team's name; another name saved, back to the team screen
				"tap 690 85", "wait 1.5", "screen", "tap 540 160", "type Bears", "tap 750 535", "wait 3",
				// lineup: the first starter's card, change, the bench card, confirm
				"tap 150 270", "wait 1.5", "tap 110 200", "wait 1.5", "tap 187 545", "wait 1.5", "tap 85 420", "wait 1", "tap 800 255", "wait 1.5", "screen",
				"tap 70 605", "wait 1.5", "tap 70 605", "wait 1.5",
				// evolve: the main card (its twin is fed), evolve
				"tap 810 270", "wait 1.5", "tap 150 185", "wait 1.5", "tap 85 120", "wait 1", "tap 780 430", "wait 2", "screen", "tap 70 605", "wait 1.5",
				// train: Mike Chen, two cards fed
				"tap 590 270", "wait 1.5", "tap 130 160", "wait 1.5", "tap 385 130", "wait 1", "tap 670 90", "wait 1", "tap 235 160", "wait 0.5", "tap 235 360", "wait 0.5",
				"tap 850 505", "wait 1", "tap 835 502", "wait 3", "screen", "tap 70 605", "wait 1.5",
				// sell the first bench card
				"tap 370 440", "wait 1.5", "tap 85 150", "wait 0.5", "tap 840 492", "wait 3", "screen", "tap 480 420", "wait 0.5", "tap 70 605", "wait 1.5",
				// equipment: the first player, quick equip, take off all, then the head slot's gear picked by hand
				"tap 150 440", "wait 1.5", "tap 150 190", "wait 1", "tap 85 130", "wait 1", "tap 835 140", "wait 1.5", "screen", "tap 835 70", "wait 1.5", "screen",
				"tap 365 75", "wait 1.5", "tap 255 110", "wait 0.5", "tap 70 605", "wait 1.5", "screen", "tap 70 605", "wait 1.5",
				// appraise a mysterious card
				"tap 590 440", "wait 1.5", "tap 780 450", "wait 3", "screen", "tap 70 605", "wait 1.5",
				// once: Mike Chen's next training costs 300 for one card fed, more than the coins left
				"tap 590 270", "wait 1.5", "tap 130 160", "wait 1.5", "tap 385 130", "wait 1", "tap 670 90", "wait 1", "tap 85 160", "wait 0.5", "tap 850 505", "wait 1",
				"tap 835 502", "wait 1", "screen", "quit"]);
			Assert.DoesNotContain("Exception:", run);
			// Each screen dump is split at the home background it carries. Pieces are counted from
			// the end, so the landing steps before the first dump don't move them: ^9 is the
			// lineup dump and ^1 is the refused training.
			string[] screens = run.Split("\n  image [home_bg] at (0,0 960x640)");
			// Before the edit, the name box still shows the old name, so it is found anywhere in
			// the run. The saved name is read from the server on the next line.
			Assert.Contains("label \"Owls\" at (340,130 400x60)", run);
			Assert.Equal("Bears", user.TeamName);
			// Mike Chen is the new starter (team rating 245 -> 237), and so he stays on the server a restart reads
			Assert.Contains("label \"Lv 1 Mike Chen\" at (210,20 180x36)", screens[^9]);
			Assert.Contains("label \"237\" at (660,52 80x36)", screens[^9]);
			Assert.Equal("Mike Chen", user.Cards.Single(c => c.Type == 4 && c.State == 1 && c.SubType == 1).Name);
			// Kevin Stone evolved: a second star, for 500 coins
			Assert.Contains("label \"Lv.30 Kevin Stone\" at (649,299 202x36)", screens[^8]);
			Assert.Contains("image [Star] at (712,299 25x25)", screens[^8]);
			Assert.Contains("label \"2,250\"", screens[^8]);
			// Mike Chen trained to level 3 (+2 to each skill) for 2 x 100 coins
			Assert.Contains("label \"Lv.3 Mike Chen\"", screens[^7]);
			Assert.Contains("label \"+2\" at (455,90 80x36)", screens[^7]);
			Assert.Contains("label \"2,050\"", screens[^7]);
			// Leo Brown (PG) sold for 208 coins: gone from the deck
			Assert.Contains("label \"The player card was sold.\" at (350,200 303x27)", screens[^6]);
			Assert.Contains("label \"2,258\"", screens[^6]);
			Assert.Contains("label \"Card space: 4/70\"", screens[^6]);
			Assert.DoesNotContain("label \"PG\" at (108,59 37x19)", screens[^6]);
			// gear: on (shoot 53 +4), off, and on again by hand
			Assert.Contains("button [gear500] at (310,20 110x110)", screens[^5]);
			Assert.Contains("label \"+4\" at (600,343 100x40)", screens[^5]);
			Assert.Contains("button [Head] at (310,20 110x110)", screens[^4]);
			Assert.DoesNotContain("label \"+4\"", screens[^4]);
			Assert.Contains("button [gear500] at (310,20 110x110)", screens[^3]);
			// the appraisal: a card for 2000 coins, one mysterious card left
			Assert.Contains("label \"x1\" at (380,330 200x40)", screens[^2]);
			Assert.Contains("label \"258\"", screens[^2]);
			Assert.Contains("label \"1\" at (620,60 300x40)", screens[^2]);
			// once: the training is refused, and nothing is paid
			Assert.Contains("label \"300\" at (325,485 120x40)", screens[^1]);
			Assert.Contains("You do not have enough coins.", screens[^1]);
			Assert.Contains("label \"Lv.3 Mike Chen\"", screens[^1]);
			// The refusal is checked on the server too, not only in the dialog: the coins are
			// still the 258 left after the appraisal.
			Assert.Equal(258, user.Coin);
		}
	}

	// The rules the team screens rest on, as the server answers the game's own service calls.
	[Fact]
	public void TheCardCallsRefuseWhatTheRulesForbid()
	{
		using (GameServer.Server server = GameServer.Server.Start(0))
		{
			point(server);
			GameServer.User u = server.State.NewUser("team-rules", "Coach", true);
			Hashtable p = new Hashtable();
			p["userId"] = u.Id;
			p["cardState"] = 4;
			Hashtable answer = call(cb => ServiceLayer.getService().getCards(p, cb));
			UserV2 user = new UserV2();
			user.deck.assignVo(answer["response"] as Hashtable, 4);
			Card starter = user.lineup[0] as Card;
			// Needs at least three bench cards. bench[0] is sold below, while bench[1] and
			// bench[2] stay for the lineup and training calls.
			Card[] bench = user.deck.deck.Cast<Card>().Where(c => c.type == 4).ToArray();
			// the sell screen offers the bench only; a starter sent anyway is refused, and the coins stay
			Assert.DoesNotContain(user.deck.deck.Cast<Card>(), c => c.cardState == 1);
			p = new Hashtable();
			p["userId"] = u.Id;
			// A starter mixed with a bench card: the whole request is refused, so the bench card
			// must still be there afterwards.
			p["cardIds"] = starter.id + "," + bench[0].id;
			Assert.Equal(ServiceLayer.SERVER_CARD_USED, status(call(cb => ServiceLayer.getService().sellCards(p, cb))));
			Assert.Equal(5000, u.Coin);
			Assert.NotNull(u.Find(bench[0].id));
			// a bench card sells for what the sell screen shows
			CardConstants.instance().setTables(call(cb => ServiceLayer.getService().getStaticData(null, cb))["response"] as Hashtable);
			// p keeps its userId; only the card list changes, now the bench card alone.
			p["cardIds"] = bench[0].id.ToString();
			Assert.Equal(ServiceLayer.SERVER_SUCCESS, status(call(cb => ServiceLayer.getService().sellCards(p, cb))));
			// The base is still 5000 because the refused sale above paid nothing.
			Assert.Equal(5000 + CardConstants.instance().getSellValue(bench[0]), u.Coin);

			// a starter can only leave the lineup for a bench card
			p = new Hashtable();
			p["userId"] = u.Id;
			p["on"] = starter.id;
			// The roles are reversed: the card sent "on" is already in the lineup and the one sent
			// "off" is on the bench.
			p["off"] = bench[1].id;
			Assert.Equal(ServiceLayer.SERVER_CARD_USED, status(call(cb => ServiceLayer.getService().setLineup(p, cb))));

			// training and appraising cost coins: too few are refused, and nothing changes
			u.Coin = 150;
			p = new Hashtable();
			p["userId"] = u.Id;
			p["playerCardId"] = starter.id;
			p["feedCards"] = bench[1].id + "," + bench[2].id;
			p["isBlessing"] = 0;
			Assert.Equal(ServiceLayer.SERVER_NO_COINS, status(call(cb => ServiceLayer.getService().trainCard(p, cb))));
			// Nothing was consumed: the starter keeps level 1 and the feed card is still in the
			// deck.
			Assert.Equal(1, u.Find(starter.id).Level);
			Assert.NotNull(u.Find(bench[2].id));
			p = new Hashtable();
			p["userId"] = u.Id;
			p["isBlessing"] = "False";
			Assert.Equal(ServiceLayer.SERVER_NO_COINS, status(call(cb => ServiceLayer.getService().openMysteriousCard(p, cb))));
			Assert.Equal(2, u.Mysterious);
			Assert.Equal(150, u.Coin);
			// an appraised card goes to the deck, where the team screens find it, while the deck has space
			u.Coin = 2000;
			Hashtable appraised = call(cb => ServiceLayer.getService().openMysteriousCard(p, cb))["response"] as Hashtable;
			// An appraisal answers with either a player or a gear card, so whichever is present is
			// read. Its state must be the bench state 2 that the team screens list.
			Assert.Equal(2, Convert.ToInt32(((appraised["playerCardVo"] ?? appraised["gearCardVo"]) as Hashtable)["cardState"]));
		}
	}

	/// <summary>
	/// Convert reads statusCode whatever boxed numeric type the answer holds it in.
	/// </summary>
	static int status(Hashtable p_answer)
	{
		return Convert.ToInt32(p_answer["statusCode"]);
	}

}
