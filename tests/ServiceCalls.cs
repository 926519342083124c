using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;

// The game's service layer against a server stand-in, one call at a time, as GameMain.Update pumps it.
static class ServiceCalls
{
	// Points the service layer at the server stand-in.
	public static void point(GameServer.Server p_server)
	{
		// The variable must be set before the game's Environment.init reads it. That class is not
		// System.Environment, hence the full name here.
		System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", p_server.BaseUrl);
		Environment.init();
	}

	public static int signIn(GameServer.Server p_server)
	{
		point(p_server);
		Hashtable login = new Hashtable();
		login["facebookId"] = "social-1";
		login["facebookName"] = "Social";
		login["isGuest"] = 1;
		return Convert.ToInt32((call(cb => ServiceLayer.getService().login(login, cb))["response"] as Hashtable)["userId"]);
	}

	public static Hashtable call(GameServer.Server p_server, Func<Boo.Lang.ICallable, HttpRequest> p_send)
	{
		point(p_server);
		return call(p_send);
	}

	// Sends one call and pumps it, as GameMain.Update does, until it answers.
	public static Hashtable call(Func<Boo.Lang.ICallable, HttpRequest> p_send)
	{
		string answer = null;
		// The callback only fires from update, which this thread pumps, so the answer is set on
		// this thread.
		p_send(new StringCallback(s => answer = s));
		Stopwatch clock = Stopwatch.StartNew();
		// The wait is bounded at 10 seconds. The 5 ms sleep keeps the loop from spinning.
		while (answer == null && clock.Elapsed < TimeSpan.FromSeconds(10))
		{
			ServiceLayer.getService().update();
			Thread.Sleep(5);
		}
		// Every answer arrives wrapped under "jsonResponse".
		return (MiniJSON.MiniJSON.jsonDecode(answer) as Hashtable)["jsonResponse"] as Hashtable;
	}
}
