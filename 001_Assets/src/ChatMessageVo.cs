/*
 * Holds one chat message's fields, filled from a Hashtable of loosely typed values by assignVo and
 * then read or overwritten through plain property pairs. Numeric fields start at 0 and text fields
 * at null, and they keep those values until assignVo or a setter changes them.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable()]
public class ChatMessageVo
{
	private long m_messageId = 0;
	
	private long m_userId = 0;
	
	private string m_teamName = null;
	
	private int m_teamLogo = 0;
	
	private int m_messageType = 0;
	
	private int m_interactionType = 0;
	
	private string m_content = null;
	
	private string m_createdDate = null;
	
	private int m_vipLevel = 0;
	
	private int m_clubRole = 0;
	
	public ChatMessageVo ()
	{
	}
	
	/// <summary>
	/// Each key is optional: a missing key or a null value leaves the matching field untouched, so
	/// calling this on a reused instance keeps the old value for any key the table lacks. Present
	/// values are turned into text with ToString and then parsed, so the number 42 and the text
	/// "42" both give 42. Non-numeric text makes long.Parse or int.Parse throw a FormatException,
	/// and the fields after it are not assigned.
	/// </summary>
	public virtual void assignVo (System.Collections.Hashtable p_chatMessageData)
	{
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["messageId"]))
			m_messageId = long.Parse(p_chatMessageData["messageId"].ToString());
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["userId"]))
			m_userId = long.Parse(p_chatMessageData["userId"].ToString());
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["teamName"]))
			m_teamName = p_chatMessageData["teamName"].ToString();
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["teamLogo"]))
			m_teamLogo = int.Parse(p_chatMessageData["teamLogo"].ToString());
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["messageType"]))
			m_messageType = int.Parse(p_chatMessageData["messageType"].ToString());
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["interactionType"]))
			m_interactionType = int.Parse(p_chatMessageData["interactionType"].ToString());
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["content"]))
			m_content = p_chatMessageData["content"].ToString();
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["createdDate"]))
			m_createdDate = p_chatMessageData["createdDate"].ToString();
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["vipLevel"]))
			m_vipLevel = int.Parse(p_chatMessageData["vipLevel"].ToString());
		
		if (!RuntimeServices.EqualityOperator(null, p_chatMessageData["clubRole"]))
			m_clubRole = int.Parse(p_chatMessageData["clubRole"].ToString());
	}
	
	public virtual long messageId
	{
		get
		{
			return m_messageId;
		}
		set
		{
			m_messageId = value;
		}
	}
	
	public virtual long userId
	{
		get
		{
			return m_userId;
		}
		set
		{
			m_userId = value;
		}
	}
	
	public virtual string teamName
	{
		get
		{
			return m_teamName;
		}
		set
		{
			m_teamName = value;
		}
	}
	
	public virtual int teamLogo
	{
		get
		{
			return m_teamLogo;
		}
		set
		{
			m_teamLogo = value;
		}
	}
	
	public virtual int messageType
	{
		get
		{
			return m_messageType;
		}
		set
		{
			m_messageType = value;
		}
	}
	
	public virtual int interactionType
	{
		get
		{
			return m_interactionType;
		}
		set
		{
			m_interactionType = value;
		}
	}
	
	public virtual string content
	{
		get
		{
			return m_content;
		}
		set
		{
			m_content = value;
		}
	}
	
	public virtual string createdDate
	{
		get
		{
			return m_createdDate;
		}
		set
		{
			m_createdDate = value;
		}
	}
	
	public virtual int vipLevel
	{
		get
		{
			return m_vipLevel;
		}
		set
		{
			m_vipLevel = value;
		}
	}
	
	public virtual int clubRole
	{
		get
		{
			return m_clubRole;
		}
		set
		{
			m_clubRole = value;
		}
	}
}
