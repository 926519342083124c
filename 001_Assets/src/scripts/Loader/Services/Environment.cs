/*
 * Holds the game's server and client settings as statics: channel, channel type, version and
 * server name set by callers, and the host that init reads from GAME_SERVER_URL or the default.
 * Service and purchase URLs are built from the host, so init or setHosts must run first; before
 * that getServiceURL returns only "rest" and getPurchaseURL throws.
 */
using System;

[Serializable]
public class Environment
{
	public static string DEFAULT_SERVER_URL = "http://127.0.0.1:8080/";
	public static string REST_URL = "rest";
	public static string SERVER_SUB_URL = REST_URL;
	public static string API_MD5_KEY = System.Environment.GetEnvironmentVariable("GAME_API_MD5_KEY") ?? string.Empty;
	public static bool RMB_PURCHASE = true;

	private static string s_channel;
	private static string s_channelType;
	private static string s_version;
	private static string s_serverName;
	private static string s_hosts;

	public static void setChannel(string p_channel) { s_channel = p_channel; }
	public static string getChannel() { return s_channel; }
	public static void setChannelType(string p_type) { s_channelType = p_type; }
	public static string getChannelType() { return s_channelType; }
	public static void setVersion(string p_version) { s_version = p_version; }
	public static string getVersion() { return s_version; }
	public static void setServerName(string p_serverName) { s_serverName = p_serverName; }
	public static string getServerName() { return s_serverName; }

	// Called once the device has reported its server name: the base address of that server.
	public static void init()
	{
		string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		setHosts(string.IsNullOrEmpty(url) ? DEFAULT_SERVER_URL : url);
	}

	public static void setHosts(string p_hosts)
	{
		// Example: "srv" becomes "srv/", so getServiceURL gives "srv/rest" and getPurchaseURL
		// gives "srv".
		s_hosts = p_hosts.EndsWith("/") ? p_hosts : p_hosts + "/";
	}

	public static string getServiceURL()
	{
		return s_hosts + SERVER_SUB_URL;
	}

	public static string getPurchaseURL()
	{
		return s_hosts.TrimEnd('/');
	}

	public static string getDeviceType() { return "android"; }

	public static string getDeviceMode() { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; }

	/// <summary>
	/// Less than 1 GiB of memory available to the GC counts as low.
	/// </summary>
	public static bool isLowMemDevice() { return GC.GetGCMemoryInfo().TotalAvailableMemoryBytes < 1024L * 1024 * 1024; }
}
