// Stand-in for the Java side of the game's Android plug-ins (no Android here): the classes that
// GetResourcesHelper, WebViewHelper, TextInputHelper and NativeCustomPopup (002_Scripts) and GameMain's push
// service reach through UnityEngine.AndroidJavaObject and AndroidJavaClass. JavaSide.Install() puts them on
// AndroidJavaObject.Bridge; they answer as the Java side does, with UnitySendMessage (EngineLoop.SendMessage,
// delivered on the next frame) to the GameObject and method that the C# side named:
//   com.velnevia.basketball.GetResourceHelper  getChannel, getChannelType, getVersion, getServerName (Settings)
//   com.velnevia.basketball.MyWebViewHelper    initWebView: the portal's sign-in page answers
//                                              {"userId","userName","token"} of the account in Settings; a
//                                              payment page (create-payment) answers "__CLOSEDBYUSER__" (unpaid)
//   com.velnevia.basketball.MyTextInputHelper  openTextInput opens a text box; the text the player types
//                                              (MyTextInputHelper.Type) answers {"token","content"}
//   com.velnevia.basketball.MyDialog           the notice page: plain, no answer
//   com.tuisongbao.android.unity.PushYunProxy  the push service: plain, no answer
// Calls to any other class or method answer null.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace AndroidSide
{
	public static class JavaSide
	{
		static readonly object s_lock = new object();
		static GetResourceHelper s_resources = new GetResourceHelper();
		static MyWebViewHelper s_webView = new MyWebViewHelper();
		static MyTextInputHelper s_textInput = new MyTextInputHelper();

		// Answers the Java calls from now on, with the plug-ins' state cleared.
		public static void Install()
		{
			lock (s_lock)
			{
				s_resources = new GetResourceHelper();
				s_webView = new MyWebViewHelper();
				s_textInput = new MyTextInputHelper();
			}
			AndroidJavaObject.Bridge = Call;
		}

		static object Call(string className, string methodName, object[] args)
		{
			lock (s_lock)
			{
				switch (className)
				{
					case "com.velnevia.basketball.GetResourceHelper":
						if (methodName == "<init>") s_resources = new GetResourceHelper();
						s_resources.Call(methodName, args);
						break;
					case "com.velnevia.basketball.MyWebViewHelper":
						if (methodName == "<init>") s_webView = new MyWebViewHelper();
						s_webView.Call(methodName, args);
						break;
					case "com.velnevia.basketball.MyTextInputHelper":
						if (methodName == "<init>") s_textInput = new MyTextInputHelper();
						s_textInput.Call(methodName, args);
						break;
				}
			}
			return null;
		}

		internal static string Json(Dictionary<string, string> values)
		{
			return JsonSerializer.Serialize(values);
		}
	}

	internal class GetResourceHelper
	{
		string m_gameObjectName;
		string m_channelCallback;
		string m_channelTypeCallback;
		string m_versionCallback;
		string m_serverNameCallback;

		internal void Call(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "setGameObjectName": m_gameObjectName = (string)args[0]; break;
				case "setChannelCallbackFunc": m_channelCallback = (string)args[0]; break;
				case "setChannelTypeCallbackFunc": m_channelTypeCallback = (string)args[0]; break;
				case "setVersionCallbackFunc": m_versionCallback = (string)args[0]; break;
				case "setServerNameCallbackFunc": m_serverNameCallback = (string)args[0]; break;
				case "getChannel": EngineLoop.SendMessage(m_gameObjectName, m_channelCallback, Settings.Channel); break;
				case "getChannelType": EngineLoop.SendMessage(m_gameObjectName, m_channelTypeCallback, Settings.ChannelType); break;
				case "getVersion": EngineLoop.SendMessage(m_gameObjectName, m_versionCallback, Settings.Version); break;
				case "getServerName": EngineLoop.SendMessage(m_gameObjectName, m_serverNameCallback, Settings.ServerName); break;
			}
		}
	}

	internal class MyWebViewHelper
	{
		// The payment page's path (GameServerPath.CREATE_PAYMENT); every other page is the portal's sign-in.
		const string PaymentPage = "create-payment";

		string m_gameObjectName;
		string m_callbackName;

		internal void Call(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "setGameObjectName": m_gameObjectName = (string)args[0]; break;
				case "setCallbackFunc": m_callbackName = (string)args[0]; break;
				case "initWebView":
					string url = (string)args[0] ?? string.Empty;
					Debug.Log("Web view: " + url);
					if (url.Contains(PaymentPage))
					{
						EngineLoop.SendMessage(m_gameObjectName, m_callbackName, "__CLOSEDBYUSER__");
					}
					else
					{
						EngineLoop.SendMessage(m_gameObjectName, m_callbackName, JavaSide.Json(new Dictionary<string, string>
						{
							{ "userId", Settings.UserId },
							{ "userName", Settings.UserName },
							{ "token", Settings.Token },
						}));
					}
					break;
			}
		}
	}

	public class MyTextInputHelper
	{
		// The text box open now, which the player's next typed text answers.
		static MyTextInputHelper s_open;
		static string s_token;

		string m_gameObjectName;
		string m_callbackName;

		// The player types into the open text box (the start calls this).
		public static void Type(string text)
		{
			MyTextInputHelper open = s_open;
			if (open == null)
				return;
			s_open = null;
			EngineLoop.SendMessage(open.m_gameObjectName, open.m_callbackName, JavaSide.Json(new Dictionary<string, string>
			{
				{ "token", s_token },
				{ "content", text },
			}));
		}

		internal void Call(string methodName, object[] args)
		{
			switch (methodName)
			{
				case "setGameObjectName": m_gameObjectName = (string)args[0]; break;
				case "setCallbackFunc": m_callbackName = (string)args[0]; break;
				case "openTextInput":
					s_open = this;
					s_token = (string)args[0];
					break;
			}
		}
	}
}
