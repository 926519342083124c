using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Xunit;

public class ServerTests : IDisposable
{
	readonly GameServer.Server m_server = GameServer.Server.Start(0);

	public ServerTests()
	{
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", m_server.BaseUrl);
		Environment.init();
	}

	public void Dispose()
	{
		m_server.Dispose();
	}

	// Sends one call through the game's service layer and pumps it, as GameMain.Update does, until it answers.
	static Hashtable call(Func<Boo.Lang.ICallable, HttpRequest> p_send)
	{
		string answer = null;
		p_send(new StringCallback(s => answer = s));
		Stopwatch clock = Stopwatch.StartNew();
		while (answer == null && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			ServiceLayer.getService().update();
			Thread.Sleep(5);
		}
		return (MiniJSON.MiniJSON.jsonDecode(answer) as Hashtable)["jsonResponse"] as Hashtable;
	}

	[Fact]
	public void LoginStaticDataAndCardsAnswerWhatTheClientReads()
	{
		Hashtable login = new Hashtable();
		login["facebookId"] = "guest-1";
		login["facebookName"] = "Guest";
		login["isGuest"] = 1;
		Hashtable answer = call(cb => ServiceLayer.getService().login(login, cb));
		Assert.Equal(0, Convert.ToInt32(answer["statusCode"]));
		UserV2 user = new UserV2();
		user.assignVo(answer["response"] as Hashtable);
		Assert.True(user.userId > 0);

		answer = call(cb => ServiceLayer.getService().getStaticData(null, cb));
		Assert.Equal(0, Convert.ToInt32(answer["statusCode"]));
		CardConstants.instance().setTables(answer["response"] as Hashtable);
		user.parseStatic(answer["response"] as Hashtable);

		Hashtable cards = new Hashtable();
		cards["userId"] = user.userId;
		cards["cardState"] = 1;
		answer = call(cb => ServiceLayer.getService().getCards(cards, cb));
		Assert.Equal(0, Convert.ToInt32(answer["statusCode"]));
		user.deck.assignVo(answer["response"] as Hashtable, 1);
		Assert.Equal(5, user.lineup.length);
	}
}
