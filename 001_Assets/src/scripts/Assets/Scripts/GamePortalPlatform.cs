using System.IO;
using Boo.Lang;

// GameMain's platform type 1 (PlatformType.GamePortal): the player signs in through the game portal's page,
// which WebViewHelper opens; the page's answer reaches GameMain.webviewCallback, which saves the account.
// A saved account (or the device's guest, see BasePlatform) signs in without the page.
[System.Serializable]
public class GamePortalPlatform : BasePlatform
{
	public override void initialAndAuthorize(ICallable p_success, ICallable p_error)
	{
		if (File.Exists(accountFilePath))
			loginWithLocalAccount(p_success, p_error);
		else
			WebViewHelper.LoginGamePortal();
	}
}
