using System;
using System.Collections;

/// <summary>
/// Represents a BaseUser, having an userId (int) and social info
/// </summary>
#pragma warning disable 312
[System.Serializable]
public class BaseUser
{
	/// <summary>
	/// Only userId is filled from the Vo; socialId and socialName are set solely through their
	/// setters.
	/// </summary>
	protected int m_userId;
	protected String m_socialId;
	protected String m_socialName;
	protected String m_socialThumbnailUrl;
	
	/// <summary>
	/// Instantiates a BaseUser object
	/// </summary>
	public BaseUser(){}
	
	/// <summary>
	/// Assigns the data from userVo to member variables
	///
	/// The keys & values expected in userVo are
	/// [
	/// 'userId' -> int,
	/// 'thumbnailUrl' -> string,
	/// ]
	/// </summary> 
	/// <param name="p_userVo"></param>
	public virtual void assignVo(Hashtable p_userVo)
	{
		// userId is required: a missing key throws NullReferenceException and a non-numeric value
		// throws FormatException from int.Parse.
		m_userId = int.Parse(p_userVo["userId"].ToString());
		// thumbnailUrl is optional; when absent the earlier value is kept, and a non-string value
		// becomes null through the as cast.
		if(null != p_userVo["thumbnailUrl"]){
			m_socialThumbnailUrl = p_userVo["thumbnailUrl"] as String;
		}
	}
	
	/// <summary>
	/// Gets the userId
	/// </summary>
	/// <returns>The userId Variable</returns>
	public virtual int userId { get { return m_userId; } }
	/// <summary>
	/// Gets and sets the socialId
	/// </summary>
	/// <returns>The socialId</returns>
	public virtual String socialId { get { return m_socialId; } set { m_socialId = value; } }
	/// <summary>
	/// Gets and sets the socialName
	/// </summary>
	/// <returns>The socialName</returns>
	public virtual String socialName { get { return m_socialName; } set { m_socialName = value; } }
	/// <summary>
	/// Gets and sets the socialThumbnailUrl
	/// </summary>
	/// <returns>The socialThumbnailUrl</returns> 
	public virtual String socialThumbnailUrl { get { return m_socialThumbnailUrl; } set { m_socialThumbnailUrl = value; } }
}
#pragma warning restore 312
