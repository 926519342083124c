/*
 * Holds one league's state for the client. assignVo reads six fields from a server table and
 * leaves each one unchanged when its key is missing or null. The other fields are set only through
 * their properties. LEAGUERATING[3], for example, is 300.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class BaseLeagueInfoVo
{
	/// <summary>
	/// Two league kinds as integer codes.
	/// </summary>
	public const int LEAGUE_SEASON = 100;
	public const int LEAGUE_PLAYOFF = 200;

	// The team rating recommended for each league, by leagueId.
	public static int[] LEAGUERATING = new int[] { 0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200 };

	private int m_leagueId;
	/// <summary>
	/// Stays null until assignVo or the setter gives it a value.
	/// </summary>
	private string m_leagueName;
	private int m_leagueType;
	private int m_leagueStatus;
	private int m_bestPassRecord;
	private int m_cupStar;
	private int m_leagueLevel;
	private int m_leagueRound;
	private int m_leagueTotalRound;
	private int m_leagueMatchId;
	private bool m_homeMatch;
	private int m_championDiamond;
	private int m_leagueDiamond;

	public virtual void assignVo(Hashtable p_leagueInfo)
	{
		// Comparing with null skips missing keys, for which the Hashtable returns null, and null
		// values alike.
		if (!RuntimeServices.EqualityOperator(null, p_leagueInfo["leagueId"]))
			m_leagueId = int.Parse(p_leagueInfo["leagueId"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_leagueInfo["leagueName"]))
			m_leagueName = p_leagueInfo["leagueName"].ToString();
		if (!RuntimeServices.EqualityOperator(null, p_leagueInfo["leagueType"]))
			m_leagueType = int.Parse(p_leagueInfo["leagueType"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_leagueInfo["leagueStatus"]))
			m_leagueStatus = int.Parse(p_leagueInfo["leagueStatus"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_leagueInfo["bestPassRecord"]))
			m_bestPassRecord = int.Parse(p_leagueInfo["bestPassRecord"].ToString());
		if (!RuntimeServices.EqualityOperator(null, p_leagueInfo["cupStar"]))
			m_cupStar = int.Parse(p_leagueInfo["cupStar"].ToString());
	}

	/// <summary>
	/// Plain get and set over the fields. The setters are the only way leagueLevel through
	/// leagueDiamond get filled, since assignVo does not read them.
	/// </summary>
	public virtual int leagueId { get { return m_leagueId; } set { m_leagueId = value; } }
	public virtual string leagueName { get { return m_leagueName; } set { m_leagueName = value; } }
	public virtual int leagueType { get { return m_leagueType; } set { m_leagueType = value; } }
	public virtual int leagueStatus { get { return m_leagueStatus; } set { m_leagueStatus = value; } }
	public virtual int bestPassRecord { get { return m_bestPassRecord; } set { m_bestPassRecord = value; } }
	public virtual int cupStar { get { return m_cupStar; } set { m_cupStar = value; } }
	public virtual int leagueLevel { get { return m_leagueLevel; } set { m_leagueLevel = value; } }
	public virtual int leagueRound { get { return m_leagueRound; } set { m_leagueRound = value; } }
	public virtual int leagueTotalRound { get { return m_leagueTotalRound; } set { m_leagueTotalRound = value; } }
	public virtual int leagueMatchId { get { return m_leagueMatchId; } set { m_leagueMatchId = value; } }
	public virtual bool homeMatch { get { return m_homeMatch; } set { m_homeMatch = value; } }
	public virtual int championDiamond { get { return m_championDiamond; } set { m_championDiamond = value; } }
	public virtual int leagueDiamond { get { return m_leagueDiamond; } set { m_leagueDiamond = value; } }
}
