/*
 * Holds one player's club state as it arrives from the server in Hashtable form, plus lists of
 * recommended, searched and nearby clubs and two queues of chat messages. assignVo copies a club
 * record into the fields, and the update methods then edit individual Hashtable entries in place
 * so screens can redraw without a new fetch. The speaker and consume message lists each have a
 * read cursor: replacing a list through its setter resets its cursor, and the getFrom methods
 * advance it. The hasRemain methods compare the cursors with the list lengths to tell callers
 * whether unread messages are left.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ClubVo
{
	/// <summary>
	/// Each of the club lists and info arrays holds Hashtables whose values the update methods
	/// rewrite as strings, such as "true".
	/// </summary>
	private Array m_recommendClub;

	private string m_searchKey;

	private Array m_searchResult;

	private Array m_nearbyClub;

	private long m_clubId;

	private long m_logoId;

	private int m_clubLevel;

	private string m_clubName;

	private int m_maxTeamNum;

	private int m_currentTeamNum;

	private bool m_isSignIn;

	private int m_createNeedDiamond;

	private int m_createNeedVipLv;

	private int m_createNeedTeamLv;

	private long m_recommendResetTime;

	private long m_recommendRepairSeconds;

	private int m_donatesNum;

	private Array m_signInVos;

	private Array m_interactiveVos;

	private Array m_clubMember;

	private string m_locationName;

	private string m_admName;

	private int m_coin;

	private int m_popularity;

	private string m_presidentName;

	private int m_contribution;

	private long m_presidentId;

	private bool m_canUpgrade;

	/// <summary>
	/// Read-only from outside; it is only set by assignVo and incremented by updateSignInVos.
	/// </summary>
	private int m_signInTimes;

	private int m_userClubRole;

	private int m_repairSignInDiamond;

	private Array m_clubRecourseVos;

	private long m_intCoolDownSeconds;

	private long m_intRepairSeconds;

	private int m_intRepairDiamond;

	private int m_buyCardLevel;

	private int m_openPersonalBoothLevel;

	private Array m_speakerMessage;

	private Array m_consumeMessage;

	private long m_speakLastDate;

	/// <summary>
	/// Read cursors into m_speakerMessage and m_consumeMessage; each is the index of the next entry
	/// to hand out.
	/// </summary>
	private int m_speakerFetch;

	private int m_consumeFetch;

	private string m_notice;

	public virtual int openPersonalBoothLevel
	{
		get
		{
			return m_openPersonalBoothLevel;
		}
		set
		{
			m_openPersonalBoothLevel = value;
		}
	}

	public virtual int buyCardLevel
	{
		get
		{
			return m_buyCardLevel;
		}
		set
		{
			m_buyCardLevel = value;
		}
	}

	public virtual Array recommendClub
	{
		get
		{
			return m_recommendClub;
		}
		set
		{
			m_recommendClub = value;
		}
	}

	public virtual Array nearbyClub
	{
		get
		{
			return m_nearbyClub;
		}
		set
		{
			m_nearbyClub = value;
		}
	}

	public virtual string searchKey
	{
		get
		{
			return m_searchKey;
		}
		set
		{
			m_searchKey = value;
		}
	}

	public virtual Array searchResult
	{
		get
		{
			return m_searchResult;
		}
		set
		{
			m_searchResult = value;
		}
	}

	public virtual string clubName
	{
		get
		{
			return m_clubName;
		}
		set
		{
			m_clubName = value;
		}
	}

	public virtual long clubId
	{
		get
		{
			return m_clubId;
		}
		set
		{
			m_clubId = value;
		}
	}

	public virtual long logoId
	{
		get
		{
			return m_logoId;
		}
	}

	public virtual int clubLevel
	{
		get
		{
			return m_clubLevel;
		}
		set
		{
			m_clubLevel = value;
		}
	}

	public virtual int currentTeamNum
	{
		get
		{
			return m_currentTeamNum;
		}
		set
		{
			m_currentTeamNum = value;
		}
	}

	public virtual int maxTeamNum
	{
		get
		{
			return m_maxTeamNum;
		}
		set
		{
			m_maxTeamNum = value;
		}
	}

	public virtual bool isSignIn
	{
		get
		{
			return m_isSignIn;
		}
		set
		{
			m_isSignIn = value;
		}
	}

	public virtual Array signInVos
	{
		get
		{
			return m_signInVos;
		}
	}

	public virtual Array interactiveVos
	{
		get
		{
			return m_interactiveVos;
		}
	}

	public virtual int donatesNum
	{
		get
		{
			return m_donatesNum;
		}
		set
		{
			m_donatesNum = value;
		}
	}

	public virtual Array clubMember
	{
		get
		{
			return m_clubMember;
		}
		set
		{
			m_clubMember = value;
		}
	}

	public virtual int userClubRole
	{
		get
		{
			return m_userClubRole;
		}
		set
		{
			m_userClubRole = value;
		}
	}

	public virtual string locationName
	{
		get
		{
			return m_locationName;
		}
	}

	public virtual string admName
	{
		get
		{
			return m_admName;
		}
	}

	public virtual int coin
	{
		get
		{
			return m_coin;
		}
		set
		{
			m_coin = value;
		}
	}

	public virtual int popularity
	{
		get
		{
			return m_popularity;
		}
		set
		{
			m_popularity = value;
		}
	}

	public virtual string presidentName
	{
		get
		{
			return m_presidentName;
		}
	}

	public virtual int contribution
	{
		get
		{
			return m_contribution;
		}
		set
		{
			m_contribution = value;
		}
	}

	public virtual long presidentId
	{
		get
		{
			return m_presidentId;
		}
	}

	public virtual bool canUpgrade
	{
		get
		{
			return m_canUpgrade;
		}
	}

	public virtual int signInTimes
	{
		get
		{
			return m_signInTimes;
		}
	}

	public virtual int repairSignInDiamond
	{
		get
		{
			return m_repairSignInDiamond;
		}
		set
		{
			m_repairSignInDiamond = value;
		}
	}

	public virtual Array clubRecourseVos
	{
		get
		{
			return m_clubRecourseVos;
		}
	}

	public virtual int createNeedDiamond
	{
		get
		{
			return m_createNeedDiamond;
		}
		set
		{
			m_createNeedDiamond = value;
		}
	}

	public virtual int createNeedVipLv
	{
		get
		{
			return m_createNeedVipLv;
		}
		set
		{
			m_createNeedVipLv = value;
		}
	}

	public virtual int createNeedTeamLv
	{
		get
		{
			return m_createNeedTeamLv;
		}
		set
		{
			m_createNeedTeamLv = value;
		}
	}

	public virtual long recommendResetTime
	{
		get
		{
			// Clamps the stored value to a minimum of 30. For example, a stored 10 reads as 30,
			// and a stored 45 reads as 45.
			return (!(m_recommendResetTime >= 30)) ? 30 : m_recommendResetTime;
		}
		set
		{
			m_recommendResetTime = value;
		}
	}

	public virtual long recommendRepairSeconds
	{
		get
		{
			return m_recommendRepairSeconds;
		}
		set
		{
			m_recommendRepairSeconds = value;
		}
	}

	public virtual long intCoolDownSeconds
	{
		get
		{
			return m_intCoolDownSeconds;
		}
	}

	public virtual long intRepairSeconds
	{
		get
		{
			return m_intRepairSeconds;
		}
		set
		{
			m_intRepairSeconds = value;
		}
	}

	public virtual int intRepairDiamond
	{
		get
		{
			return m_intRepairDiamond;
		}
	}

	public virtual Array speakerMessage
	{
		get
		{
			return m_speakerMessage;
		}
		set
		{
			m_speakerMessage = value;
			// Resets the cursor so the new list is read from its first entry.
			m_speakerFetch = 0;
		}
	}

	public virtual Array consumeMessage
	{
		get
		{
			return m_consumeMessage;
		}
		set
		{
			m_consumeMessage = value;
			// Resets the cursor so the new list is read from its first entry.
			m_consumeFetch = 0;
		}
	}

	public virtual long speakLastDate
	{
		get
		{
			return m_speakLastDate;
		}
		set
		{
			m_speakLastDate = value;
		}
	}

	public virtual string notice
	{
		get
		{
			return m_notice;
		}
		set
		{
			m_notice = value;
		}
	}

	public ClubVo()
	{
		// The lists start empty rather than null, so the length checks in the message methods work
		// before any data arrives.
		m_recommendClub = new Array();
		m_searchResult = new Array();
		m_searchKey = string.Empty;
		m_canUpgrade = false;
		m_recommendRepairSeconds = 0;
		m_speakerMessage = new Array();
		m_consumeMessage = new Array();
		m_speakLastDate = 0;
		m_speakerFetch = 0;
		m_consumeFetch = 0;
		m_clubMember = new Array();
	}

	/// <summary>
	/// Copies one club record into the fields. Keys read without a null check must be present,
	/// because ToString on a missing Hashtable entry throws NullReferenceException. Keys guarded by
	/// null checks leave the field at its previous value when they are absent.
	/// </summary>
	public virtual void assignVo(Hashtable p_club)
	{
		m_clubId = long.Parse(p_club["clubId"].ToString());
		// A clubId of 0 stops the copy at this point, and every other field keeps its previous
		// value.
		if (m_clubId == 0)
		{
			return;
		}
		m_presidentId = long.Parse(p_club["presidentUserId"].ToString());
		m_logoId = long.Parse(p_club["logoId"].ToString());
		m_clubLevel = UnityBuiltins.parseInt(p_club["clubLevel"].ToString());
		m_clubName = p_club["clubName"].ToString();
		m_maxTeamNum = UnityBuiltins.parseInt(p_club["clubMaxTeamNum"].ToString());
		m_currentTeamNum = UnityBuiltins.parseInt(p_club["clubCurrentTeamNum"].ToString());
		m_isSignIn = bool.Parse(p_club["isSignIn"].ToString());
		m_userClubRole = UnityBuiltins.parseInt(p_club["userClubRole"].ToString());
		if (null != p_club["userSignInVos"])
		{
			m_signInVos = (Array)(p_club["userSignInVos"] as ArrayList).ToArray();
		}
		if (null != p_club["clubInteractiveVos"])
		{
			m_interactiveVos = (Array)(p_club["clubInteractiveVos"] as ArrayList).ToArray();
		}
		if (null != p_club["userClubInfoVos"])
		{
			m_clubMember = (Array)(p_club["userClubInfoVos"] as ArrayList).ToArray();
		}
		if (null != p_club["userLocationVo"])
		{
			Hashtable hashtable = p_club["userLocationVo"] as Hashtable;
			// Joins admName and street directly with no separator. For example, "A" and "B" give
			// "AB".
			m_locationName = RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, hashtable["admName"]), hashtable["street"]);
			m_admName = hashtable["admName"].ToString();
		}
		m_coin = UnityBuiltins.parseInt(p_club["clubCoin"].ToString());
		m_popularity = UnityBuiltins.parseInt(p_club["popularity"].ToString());
		if (null != p_club["clubPresidentName"])
		{
			m_presidentName = p_club["clubPresidentName"].ToString();
		}
		m_contribution = UnityBuiltins.parseInt(p_club["userContribution"].ToString());
		if (null != p_club["buyCardLevel"])
		{
			// These two go through the public setters, while the other values are written to the
			// fields directly.
			buyCardLevel = int.Parse(p_club["buyCardLevel"].ToString());
		}
		if (null != p_club["openPersonalBoothLevel"])
		{
			openPersonalBoothLevel = int.Parse(p_club["openPersonalBoothLevel"].ToString());
		}
		if (null != p_club["canUpgrade"])
		{
			m_canUpgrade = bool.Parse(p_club["canUpgrade"].ToString());
		}
		m_signInTimes = UnityBuiltins.parseInt(p_club["signInNum"].ToString());
		m_repairSignInDiamond = UnityBuiltins.parseInt(p_club["repairSignInDiamond"].ToString());
		if (null != p_club["clubRecourseVos"])
		{
			m_clubRecourseVos = (Array)(p_club["clubRecourseVos"] as ArrayList).ToArray();
		}
		m_intCoolDownSeconds = long.Parse(p_club["coolDownSeconds"].ToString());
		m_intRepairSeconds = long.Parse(p_club["repairSeconds"].ToString());
		m_intRepairDiamond = UnityBuiltins.parseInt(p_club["repairDiamond"].ToString());
		if (null != p_club["notice"])
		{
			m_notice = p_club["notice"].ToString();
		}
	}

	/// <summary>
	/// Sets remainTimes to p_times, stored as a string, on every resource entry whose
	/// interactionType equals p_type. m_clubRecourseVos must already be filled by assignVo.
	/// </summary>
	public virtual void updateRecourseVos(int p_times, int p_type)
	{
		int i = 0;
		for (int length = m_clubRecourseVos.length; i < length; i++)
		{
			Hashtable hashtable = m_clubRecourseVos[i] as Hashtable;
			if (UnityBuiltins.parseInt(hashtable["interactionType"].ToString()) == p_type)
			{
				hashtable["remainTimes"] = RuntimeServices.op_Addition(string.Empty, p_times);
			}
		}
	}

	/// <summary>
	/// Marks the sign-in entry at p_index as signed and counts one more sign-in. m_signInVos must
	/// already be filled by assignVo, and p_index must be in range.
	/// </summary>
	public virtual void updateSignInVos(int p_index)
	{
		m_signInTimes++;
		Hashtable hashtable = m_signInVos[p_index] as Hashtable;
		hashtable["signIn"] = "true";
	}

	/// <summary>
	/// Flags the entry at p_index as already requested and returns the same array, so the caller
	/// can redraw the list with the change in place.
	/// </summary>
	public virtual Array updateRecommendClub(int p_index)
	{
		Hashtable hashtable = m_recommendClub[p_index] as Hashtable;
		hashtable["haveRequest"] = "true";
		return m_recommendClub;
	}

	public virtual Array updateSearchClub(int p_index)
	{
		Hashtable hashtable = m_searchResult[p_index] as Hashtable;
		hashtable["haveRequest"] = "true";
		return m_searchResult;
	}

	public virtual Array updateNearbyClub(int p_index)
	{
		Hashtable hashtable = m_nearbyClub[p_index] as Hashtable;
		hashtable["haveRequest"] = "true";
		return m_nearbyClub;
	}

	/// <summary>
	/// Returns false when both lists are empty or both cursors sit exactly at their list ends, and
	/// true otherwise. For example, 2 speaker messages with 1 fetched gives true.
	/// </summary>
	public virtual bool hasRemainMessage()
	{
		if (m_speakerMessage.length == 0 && m_consumeMessage.length == 0)
		{
			return false;
		}
		if (m_speakerFetch == m_speakerMessage.length && m_consumeFetch == m_consumeMessage.length)
		{
			return false;
		}
		return true;
	}

	public virtual bool hasSpeakRemain()
	{
		if (m_speakerFetch >= m_speakerMessage.length)
		{
			return false;
		}
		return true;
	}

	public virtual bool hasConsumeRemain()
	{
		if (m_consumeFetch >= m_consumeMessage.length)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Returns the next speaker message as "teamName : content" and advances the cursor, or returns
	/// an empty string once the list is used up. A missing teamName gives " : content", and a
	/// missing content gives just the team name.
	/// </summary>
	public virtual string getFromSpeakMessage()
	{
		string text = string.Empty;
		if (m_speakerFetch < m_speakerMessage.length)
		{
			Hashtable hashtable = m_speakerMessage[m_speakerFetch] as Hashtable;
			m_speakerFetch++;
			text = RuntimeServices.op_Addition(text, (!RuntimeServices.EqualityOperator(hashtable["teamName"], null)) ? hashtable["teamName"].ToString() : string.Empty);
			text = RuntimeServices.op_Addition(text, (!RuntimeServices.EqualityOperator(hashtable["content"], null)) ? RuntimeServices.op_Addition(" : ", hashtable["content"].ToString()) : string.Empty);
		}
		return text;
	}

	/// <summary>
	/// Returns the next consume message's text and advances the cursor. It returns an empty string
	/// when the list is used up or the entry has no message.
	/// </summary>
	public virtual string getFromConsumeMessage()
	{
		string result = string.Empty;
		if (m_consumeFetch < m_consumeMessage.length)
		{
			Hashtable hashtable = m_consumeMessage[m_consumeFetch] as Hashtable;
			m_consumeFetch++;
			result = ((!RuntimeServices.EqualityOperator(hashtable["message"], null)) ? hashtable["message"].ToString() : string.Empty);
		}
		return result;
	}
}
