/*
 * Signs in from the saved account file if present, else opens the portal login through
 * WebViewHelper.
 */
using System.IO;
using Boo.Lang;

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
