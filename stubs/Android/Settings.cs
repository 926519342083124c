// Stand-in for the phone's build settings and the player's portal account (no Android here): what the Java
// side of the plug-ins and PayAug answer, from environment variables with plain defaults.
//   ANDROID_CHANNEL       the channel (default "GamePortal")
//   ANDROID_CHANNEL_TYPE  the channel type (default "cps": sign-in and payment through the web view)
//   ANDROID_VERSION       the game's version (default "1.0.0")
//   ANDROID_SERVER_NAME   the game server's name, which the game's Environment turns into its address
//                         (default "local": this machine's game-server stand-in)
//   PORTAL_USER_ID, PORTAL_USER_NAME, PORTAL_TOKEN  the account the portal's sign-in page signs in
//                         (defaults "player1", "Player", "portal-token")
using System;

namespace AndroidSide
{
	public static class Settings
	{
		static string Get(string variable, string fallback)
		{
			string value = Environment.GetEnvironmentVariable(variable);
			return string.IsNullOrEmpty(value) ? fallback : value;
		}

		public static string Channel { get { return Get("ANDROID_CHANNEL", "GamePortal"); } }
		public static string ChannelType { get { return Get("ANDROID_CHANNEL_TYPE", "cps"); } }
		public static string Version { get { return Get("ANDROID_VERSION", "1.0.0"); } }
		public static string ServerName { get { return Get("ANDROID_SERVER_NAME", "local"); } }
		public static string UserId { get { return Get("PORTAL_USER_ID", "player1"); } }
		public static string UserName { get { return Get("PORTAL_USER_NAME", "Player"); } }
		public static string Token { get { return Get("PORTAL_TOKEN", "portal-token"); } }
	}
}
