// Stand-in for SeAgent, the share sheet SDK (no social networks here): the sheet is never shown and
// answers nothing.
using System.Collections;

public class SeAgent
{
	public static void _presentSnsIconSheetView(string title, string shareText, string shareLinkUrl, string shareImagePath, ArrayList platforms, string gameObjectName, string callbackName) { }
}
