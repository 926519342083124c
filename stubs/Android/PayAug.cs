// Stand-in for PayAug, the payment and sign-in SDK of the "lianyun" channels (no SDK here). It answers as the
// SDK does, by UnitySendMessage (EngineLoop.SendMessage) to the listener that the game set:
// login {"status":"ok","accountId","userName"} of the account in AndroidSide.Settings (the one the portal's
// sign-in stand-in signs in), logout {"status":"ok"}, startPay {"status":"cancel"}: nothing is ever paid.
using System.Collections.Generic;
using AndroidSide;
using UnityEngine;

public class PayAug
{
	static readonly object s_lock = new object();
	static string s_loginObject, s_loginMethod;
	static string s_logoutObject, s_logoutMethod;
	static string s_startPayObject, s_startPayMethod;

	public static void setChannel(string channel) { }

	public static void setLoginListener(string gameObjectName, string methodName)
	{
		lock (s_lock) { s_loginObject = gameObjectName; s_loginMethod = methodName; }
	}

	public static void setLogoutListener(string gameObjectName, string methodName)
	{
		lock (s_lock) { s_logoutObject = gameObjectName; s_logoutMethod = methodName; }
	}

	public static void setStartPayListener(string gameObjectName, string methodName)
	{
		lock (s_lock) { s_startPayObject = gameObjectName; s_startPayMethod = methodName; }
	}

	public static void login()
	{
		lock (s_lock)
			EngineLoop.SendMessage(s_loginObject, s_loginMethod, JavaSide.Json(new Dictionary<string, string>
			{
				{ "status", "ok" },
				{ "accountId", Settings.UserId },
				{ "userName", Settings.UserName },
			}));
	}

	public static void logout()
	{
		lock (s_lock) EngineLoop.SendMessage(s_logoutObject, s_logoutMethod, "{\"status\":\"ok\"}");
	}

	public static void startPay(Dictionary<string, string> param)
	{
		lock (s_lock) EngineLoop.SendMessage(s_startPayObject, s_startPayMethod, "{\"status\":\"cancel\"}");
	}

	public static void exit() { }
}
