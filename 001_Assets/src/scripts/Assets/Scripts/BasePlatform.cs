using System;
using System.Collections;
using System.IO;
using Boo.Lang;

[System.Serializable]
public class BasePlatform
{
	private PlatformUser m_platformUser;
	public virtual PlatformUser platformUser {
		get{ return this.m_platformUser;}
	}

	private bool m_isCalled;
	public virtual bool isCalled {
		get{ return this.m_isCalled;}
		set{ this.m_isCalled = value;}
	}

	private bool m_socialError;
	public virtual bool socialError {
		get{ return this.m_socialError;}
		set{ this.m_socialError = value;}
	}

	private string m_appkey;
	public virtual string appkey {
		get{ return this.m_appkey;}
		set{ this.m_appkey = value;}
	}

	public BasePlatform ()
	{
		m_appkey = string.Empty;
	}

	// The account the game saved (GameMain.account_file_path).
	protected virtual string accountFilePath {
		get{ return UnityEngine.Application.persistentDataPath + "/AccountCache.txt";}
	}

	public virtual void initializeUser()
	{
		m_platformUser = new PlatformUser();
	}

	public virtual void initialAndAuthorize(ICallable p_success, ICallable p_error)
	{
		loginWithLocalAccount(p_success, p_error);
	}

	// Signs in with the saved account, or as the device's guest when none is saved; a saved portal account
	// without its token can't sign in (socialError: the player signs in again).
	public virtual void loginWithLocalAccount(ICallable p_success, ICallable p_error)
	{
		initializeUser();
		if (File.Exists(accountFilePath))
		{
			try
			{
				Hashtable data = MiniJSON.MiniJSON.jsonDecode(File.ReadAllText(accountFilePath)) as Hashtable;
				m_platformUser.uid = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)data["userId"]));
				m_platformUser.nickname = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)data["userName"]));
				m_platformUser.token = System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String((string)data["token"]));
				m_platformUser.isGuest = (bool)data["isGuest"];
			}
			catch (Exception e)
			{
				p_error.Call(new object[]{ e.Message });
				return;
			}
			if (!m_platformUser.isGuest && string.IsNullOrEmpty(m_platformUser.token))
			{
				m_socialError = true;
				return;
			}
		}
		else
		{
			m_platformUser.uid = UnityEngine.SystemInfo.deviceUniqueIdentifier;
			m_platformUser.nickname = "Guest";
			m_platformUser.isGuest = true;
		}
		p_success.Call(new object[]{ m_platformUser });
	}

	// A guest's game is moved to the portal account it signed in with (the game server's upgrade answers
	// p_upgradeCallback with its JSON); an account that is no guest has nothing to upgrade.
	public virtual void upgradeAccount(ICallable p_upgradeCallback, ICallable p_noUpgradeCallback, Hashtable p_data)
	{
		if (m_platformUser.isGuest)
			ServiceLayer.getService().upgradeAccount(p_data, p_upgradeCallback);
		else
			p_noUpgradeCallback.Call(new object[0]);
	}
}
