/*
 * Fills a friend's profile from a hashtable of values after the base class has read its own keys,
 * and exposes the results through read-only properties.
 */
using System.Collections;
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class Friend : BaseUser {
	
	private int m_rank ;
	private string m_countryCode ;
	private int m_logoId ;
	private int m_rating ;
	private int m_winTimes ;
	private int m_lostTimes ;
	private double m_lastLoginDate ;

	public Friend ()
	{
	}
	
	override public void  assignVo ( Hashtable p_userVo  ){
		base.assignVo(p_userVo);
		Friend g = this ;
		object expr_36 = p_userVo["facebookName"];
		// facebookName is coerced to a string when it is not one, then stored in the inherited
		// social name field.
		if (!(expr_36 is string)) expr_36 = (string) RuntimeServices.Coerce(expr_36, typeof(string));
		g.m_socialName = ((string)(expr_36));
		// These keys are read without a null check, so the hashtable must contain them; each value
		// is turned to text and then parsed.
		m_logoId = UnityBuiltins.parseInt(p_userVo["logoId"].ToString());
		m_rating = UnityBuiltins.parseInt(p_userVo["teamRating"].ToString());
		m_winTimes = UnityBuiltins.parseInt(p_userVo["winMatchTimes"].ToString());
		m_lostTimes = UnityBuiltins.parseInt(p_userVo["lostMatchTimes"].ToString());
		m_lastLoginDate = UnityBuiltins.parseFloat(p_userVo["lastLoginDate"].ToString());
		// ranking and countryCode are optional: a missing ranking leaves m_rank as it was, and a
		// missing country code becomes an empty string.
		if (!RuntimeServices.EqualityOperator(null, p_userVo["ranking"])) m_rank = UnityBuiltins.parseInt(p_userVo["ranking"].ToString());
		m_countryCode = RuntimeServices.EqualityOperator(null, p_userVo["countryCode"]) ? string.Empty : p_userVo["countryCode"].ToString();
	}
	
	virtual public	int logoId {
		get {
			return m_logoId;
		}
	}
	
	virtual public	int rating {
		get {
			return m_rating;
		}
	}
	
	virtual public	int winTimes {
		get {
			return m_winTimes;
		}
	}
	
	virtual public	int lostTimes {
		get {
			return m_lostTimes;
		}
	}
	
	virtual public	double lastLogin {
		get {
			return m_lastLoginDate;
		}
	}

	virtual public	int ranking {
		get {
			return m_rank;
		}
	}
	
	virtual public	string countryCode {
		get {
			return m_countryCode;
		}
	}
}
