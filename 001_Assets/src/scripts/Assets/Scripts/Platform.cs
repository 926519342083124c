/// <summary>
/// Share-target platform codes for Sina Weibo, Qzone, and WeChat chats and moments, kept as plain
/// strings.
/// </summary>
[System.Serializable]
public class Platform
{
	[System.NonSerialized]
	public static string SNS_SINA_WEIBO_PLATFORM = "sina";
	[System.NonSerialized]
	public static string SNS_QZONE_PLATFORM = "qzone";
	[System.NonSerialized]
	public static string SNS_WECHAT_FRIEND_PLATFORM = "wxsession";
	[System.NonSerialized]
	public static string SNS_WECHAT_FRIEND_CIRCLE_PLATFORM = "wxtimeline";
}
