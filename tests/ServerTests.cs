/*
 * Starts a server for each test through the field and constructor, points the service layer at it,
 * and disposes of it afterwards. The test replays the client's start-up order (login, static data,
 * then cards) and feeds each answer to the client's own parsers.
 */
using System;
using System.Collections;
using Xunit;
using static ServiceCalls;

public class ServerTests : IDisposable
{
	readonly GameServer.Server m_server = GameServer.Server.Start(0);

	public ServerTests()
	{
		point(m_server);
	}

	public void Dispose()
	{
		m_server.Dispose();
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
		// The card tables and static data are loaded before the cards answer is parsed into the
		// deck.
		CardConstants.instance().setTables(answer["response"] as Hashtable);
		user.parseStatic(answer["response"] as Hashtable);

		Hashtable cards = new Hashtable();
		cards["userId"] = user.userId;
		cards["cardState"] = 1;
		answer = call(cb => ServiceLayer.getService().getCards(cards, cb));
		Assert.Equal(0, Convert.ToInt32(answer["statusCode"]));
		user.deck.assignVo(answer["response"] as Hashtable, 1);
		// A lineup of five is what the state 1 cards give this new guest.
		Assert.Equal(5, user.lineup.length);
	}
}
