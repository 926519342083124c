/*
 * Serializable account record for a platform user, holding uid, names, password, thumbnail URL,
 * token and a guest flag, each behind a virtual property that subclasses can override.
 */
using UnityEngine;

[System.Serializable]
public class PlatformUser
{
	private string m_uid;
	public virtual string uid {
		get{ return this.m_uid;}
		set{ this.m_uid = value;}
	}

	private string m_username;
	public virtual string username {
		get{ return this.m_username;}
		set{ this.m_username = value;}	
	}

	private string m_nickname;
	public virtual string nickname {
		get{ return this.m_nickname;}
		set{ this.m_nickname = value;}	
	}
	
	private string m_password;
	public virtual string password {
		get { return this.m_password; } 
		set { this.m_password = value;} 
	}
	
	private string m_thumbnailUrl;
	public virtual string thumbnailUrl {
		get{ return this.m_thumbnailUrl;}
		set{ this.m_thumbnailUrl = value;}	
	}
	
	private string m_token;
	public virtual string token {
		get{ return this.m_token;}
		set{ this.m_token = value;}	
	}	
	
	private bool m_isGuest;
	public virtual bool isGuest {
		get { return this.m_isGuest; }
		set { this.m_isGuest = value; }
	}
	
	/// <summary>
	/// Starts every string field as string.Empty so readers get empty text, not null, before any
	/// value is set; m_isGuest keeps its default of false.
	/// </summary>
	public PlatformUser ()
	{
		m_uid = string.Empty;
		m_username = string.Empty;
		m_nickname = string.Empty;
		m_thumbnailUrl = string.Empty;
		m_token = string.Empty;
		m_password = string.Empty;
	}
}
