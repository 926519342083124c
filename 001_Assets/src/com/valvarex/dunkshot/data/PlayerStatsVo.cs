/*
 * Holds one block of a player's stats (type, games, points, assists, rebounds, two- and
 * three-point attempts and makes, blocks and steals) read from a decoded hashtable. deserialize
 * first zeroes every field with reset, then reads each key through read, so a key absent from the
 * hashtable yields 0 rather than the earlier value.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
public class PlayerStatsVo
{
	// The view-name suffix of each type in UIData/CardDataPanel2.
	public static string[] TYPES = new string[] { string.Empty, "League", "PVP", "Total" };

	private int m_type;
	private int m_games;
	private int m_pts;
	private int m_assist;
	private int m_oRebound;
	private int m_dRebound;
	private int m_twopa;
	private int m_twopm;
	private int m_threepa;
	private int m_threepm;
	private int m_block;
	private int m_steal;

	public virtual void reset()
	{
		m_type = m_games = m_pts = m_assist = m_oRebound = m_dRebound = 0;
		m_twopa = m_twopm = m_threepa = m_threepm = m_block = m_steal = 0;
	}

	public virtual void deserialize(Hashtable p_stats)
	{
		reset();
		m_type = read(p_stats, "type");
		m_games = read(p_stats, "games");
		m_pts = read(p_stats, "points");
		m_assist = read(p_stats, "assists");
		m_oRebound = read(p_stats, "offRebounds");
		m_dRebound = read(p_stats, "defRebounds");
		m_twopa = read(p_stats, "shoot2pAttempted");
		m_twopm = read(p_stats, "shoot2pSucceeded");
		m_threepa = read(p_stats, "shoot3pAttempted");
		m_threepm = read(p_stats, "shoot3pSucceeded");
		m_block = read(p_stats, "blocks");
		m_steal = read(p_stats, "steals");
	}

	private int read(Hashtable p_stats, string p_key)
	{
		// Parses the value's text, so the string "12" and a boxed 12 both give 12; a null or
		// absent key gives 0, and text that isn't an integer, such as "1.5", throws.
		return RuntimeServices.EqualityOperator(null, p_stats[p_key]) ? 0 : int.Parse(p_stats[p_key].ToString());
	}

	/// <summary>
	/// type and games are the only stats with setters, so callers can change these two after
	/// reading.
	/// </summary>
	public virtual int type { get { return m_type; } set { m_type = value; } }
	public virtual int games { get { return m_games; } set { m_games = value; } }
	public virtual int pts { get { return m_pts; } }
	public virtual int assist { get { return m_assist; } }
	public virtual int oRebound { get { return m_oRebound; } }
	public virtual int dRebound { get { return m_dRebound; } }
	public virtual int twopa { get { return m_twopa; } }
	public virtual int twopm { get { return m_twopm; } }
	public virtual int threepa { get { return m_threepa; } }
	public virtual int threepm { get { return m_threepm; } }
	public virtual int block { get { return m_block; } }
	public virtual int steal { get { return m_steal; } }
}
