/*
 * Holds the simulation's tuning data and switches, and answers court geometry and movement
 * questions for a match. On first use the single instance loads a JSON resource and turns each
 * top-level entry into a DataTable keyed by its name. It then sets up the play settings. Table and
 * play getters load lazily if init has not yet run. Players register themselves once, and the
 * overlap and path checks compare a player only with others in the same match.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class GameSettings
{
	// Switches.
	static public bool TRACE_ACTIONS = false;
	static public int RECOVER_ENERGY = 1; // energy one refill gives, set from the server's static data
	static public int LOCK_AUTO = 1; // vip level that unlocks the automatic play
	static public bool USE_BUTTONS = true;
	static public bool USE_HIT_SPHERES = false;
	static public bool SHORT_MATCH_LENGTH = false;
	static public bool IGNORE_MATCH_COOLDOWN = false;
	static public bool HOME_TEAM_ADVANTAGE = false;
	
	// Table names.
	static public string ADJUSTED_ATTRIBUTE_TABLE = "ADJUSTED_ATTRIBUTE_TABLE";
	static public string AGGRESSIVENESS_PASS_TARGET_MODIFIER = "AGGRESSIVENESS_PASS_TARGET_MODIFIER";
	static public string AI_DEFENSE_RATES_TABLE = "AI_DEFENSE_RATES_TABLE";
	static public string AI_DRIVE_RATE_TABLE = "AI_DRIVE_RATE_TABLE";
	static public string AI_PASS_RATE = "AI_PASS_RATE";
	static public string ALLEY_OOP_RATE = "ALLEY_OOP_RATE";
	static public string COVERAGE_OPENNESS_TABLE = "COVERAGE_OPENNESS_TABLE";
	static public string COVERAGE_POINTS_TABLE = "COVERAGE_POINTS_TABLE";
	static public string COVERAGE_TOLERANCE_TABLE = "COVERAGE_TOLERANCE_TABLE";
	static public string DEFENSE_AWARENESS_LAG_TABLE = "DEFENSE_AWARENESS_LAG_TABLE";
	static public string DRIVE_DEFENSE_REDUCTION_TABLE = "DRIVE_DEFENSE_REDUCTION_TABLE";
	static public string DRIVE_FAILURE_RESULTS_TABLE = "DRIVE_FAILURE_RESULTS_TABLE";
	static public string DRIVE_RANGE_TOLERANCE_TABLE = "DRIVE_RANGE_TOLERANCE_TABLE";
	static public string DRIVE_SUCCESS_RATE = "DRIVE_SUCCESS_RATE";
	static public string DRIVE_SUCCESS_RESULTS_TABLE = "DRIVE_SUCCESS_RESULTS_TABLE";
	static public string DRIVE_VALUE_TABLE = "DRIVE_VALUE_TABLE";
	static public string FASTBREAK_SUCCESS_RATE = "FASTBREAK_SUCCESS_RATE";
	static public string MOVEMENT_SPEED_FACTOR_TABLE = "MOVEMENT_SPEED_FACTOR_TABLE";
	static public string PASSING_SUCCESS_TABLE = "PASSING_SUCCESS_TABLE";
	static public string PASS_DEFENSE_REDUCTION_TABLE = "PASS_DEFENSE_REDUCTION_TABLE";
	static public string PASS_FAILURE_RESULTS_TABLE = "PASS_FAILURE_RESULTS_TABLE";
	static public string PASS_SUCCESS_RESULTS_TABLE = "PASS_SUCCESS_RESULTS_TABLE";
	static public string POST_DIRECTION_TABLE = "POST_DIRECTION_TABLE";
	static public string SHOOT_FAILURE_RESULTS_TABLE = "SHOOT_FAILURE_RESULTS_TABLE";
	static public string SHOOT_SUCCESS_RESULTS_TABLE = "SHOOT_SUCCESS_RESULTS_TABLE";
	static public string SHOT_DEFENSE_REDUCTION_TABLE = "SHOT_DEFENSE_REDUCTION_TABLE";
	static public string SHOT_SUCCESS_TABLE = "SHOT_SUCCESS_TABLE";
	static public string SHOT_TOLERANCE_TABLE = "SHOT_TOLERANCE_TABLE";
	static public string SHOT_VALUE_TABLE = "SHOT_VALUE_TABLE";
	static public string SKILL_COOLDOWN_TABLE = "SKILL_COOLDOWN_TABLE";
	static public string SKILL_REQUIREMENT_TABLE = "SKILL_REQUIREMENT_TABLE";
	static public string UNCOVERED_OPENNESS_TABLE = "UNCOVERED_OPENNESS_TABLE";
	
	/// <summary>
	/// Private table names read by getProperty, getSpeedFor, alphaForAnimation and getSkillBoost.
	/// Each must match a top-level key of the Sim/GameSettings JSON, or getTable returns null.
	/// </summary>
	static private string PROPERTIES_TABLE = "PROPERTIES";
	static private string SPEEDS_TABLE = "SPEEDS";
	static private string ANIMATIONS_TABLE = "ANIMATIONS";
	static private string SKILL_BOOSTS_TABLE = "SKILL_BOOSTS";
	
	// Where the baskets stand (Match: the home team attacks the right one).
	static private Vector2D LEFT_BASKET = new Vector2D( 5.5f, 25 );
	static private Vector2D RIGHT_BASKET = new Vector2D( 88.5f, 25 );
	
	private Hashtable m_tables; // string -> DataTable
	private PlaySettings m_plays;
	private List<Player> m_players; // registered for steering
	
	/// <summary>
	/// Private, so the only way to get an instance is instance(). Tables load later, in init or on
	/// the first lookup.
	/// </summary>
	private GameSettings()
	{
		m_players = new List<Player>();
	}
	
	public virtual void init()
	{
		m_tables = new Hashtable();
		TextAsset lData = Resources.Load( "Sim/GameSettings" ) as TextAsset;
		// Every call replaces all tables with a fresh read of the resource.
		Hashtable lTables = MiniJSON.MiniJSON.jsonDecode( lData.text ) as Hashtable;
		foreach( object k in lTables.Keys )
		{
			DataTable table = new DataTable();
			// Each JSON value is encoded back to text because DataTable.parse takes a string.
			table.parse( MiniJSON.MiniJSON.jsonEncode( lTables[ k ] ) );
			m_tables[ k ] = table;
		}
		
		// Plays load here too, so the play getters below check m_tables to make sure m_plays
		// exists.
		m_plays = new PlaySettings();
		m_plays.init();
	}
	
	public virtual DataTable getTable( string p_name )
	{
		if( m_tables == null ) init();
		// A name not in the resource gives null, since a missing Hashtable entry is null and the
		// cast keeps it null.
		return m_tables[ p_name ] as DataTable;
	}
	
	public virtual double getProperty( string p_name )
	{
		// Column 0 of the row named p_name.
		return getTable( PROPERTIES_TABLE ).getValue( p_name, 0 );
	}
	
	public virtual double getSpeedFor( string p_name )
	{
		return getTable( SPEEDS_TABLE ).getValue( p_name, 0 );
	}
	
	// The length of an animation (0 for a name that is none, such as the "not an animation" that restarts one).
	public virtual double alphaForAnimation( string p_name )
	{
		DataTable table = getTable( ANIMATIONS_TABLE );
		// Checks for the row first, so a name without a row returns 0 without calling getValue.
		return table.getRow( p_name ) != null ? table.getValue( p_name, 0 ) : 0;
	}
	
	// The share of the defence's edge an animation's skill wins back: a base and a part per point of the skill.
	public virtual double getSkillBoost( string p_animation, int p_skill )
	{
		DataTable table = getTable( SKILL_BOOSTS_TABLE );
		// Example: a base of 0.1 and 0.02 per point, with skill 5, gives 0.1 + 0.02 × 5 = 0.2.
		return table.getValue( p_animation, 0 ) + table.getValue( p_animation, 1 ) * p_skill;
	}
	
	public virtual double getGravity()
	{
		return getProperty( "GRAVITY" );
	}
	
	public virtual double playerThreatRange()
	{
		return getProperty( "PLAYER_THREAT_RANGE" );
	}
	
	public virtual double reboundDistance()
	{
		return getProperty( "REBOUND_DISTANCE" );
	}
	
	public virtual int numberOfActionTags()
	{
		// The cast truncates toward zero, so 3.7 gives 3.
		return (int)getProperty( "ACTION_TAGS" );
	}
	
	public virtual bool enforceNonOverlap()
	{
		// Any non-zero value turns the check on.
		return getProperty( "ENFORCE_NON_OVERLAP" ) != 0;
	}
	
	// Plays.
	public virtual Play getPlayByName( string p_name )
	{
		if( m_tables == null ) init();
		return m_plays.getPlay( p_name );
	}
	
	public virtual Play getPlayByID( int p_id )
	{
		if( m_tables == null ) init();
		return m_plays.getPlayByID( p_id );
	}
	
	public virtual Array getOffensivePlays()
	{
		if( m_tables == null ) init();
		return m_plays.getOffensivePlays();
	}
	
	public virtual Array getDefensivePlays()
	{
		if( m_tables == null ) init();
		return m_plays.getDefensivePlays();
	}
	
	// Court: p_leftBasket picks the basket the shot is measured from (the away team's until the half).
	public virtual bool isThreePointer( Vector2D p_location, bool p_leftBasket )
	{
		Vector2D basket = p_leftBasket ? LEFT_BASKET : RIGHT_BASKET;
		// Uses >=, so a shot exactly at the three-point distance scores three.
		return p_location.distanceTo( basket ) >= getProperty( "THREE_POINT_DISTANCE" );
	}
	
	public virtual int scoreForLocation( Vector2D p_location, bool p_isHomeTeam )
	{
		// Home shots are measured from the right basket and away shots from the left.
		return isThreePointer( p_location, !p_isHomeTeam ) ? 3 : 2;
	}
	
	// The chance to try a dunk, falling from 1 under the basket to 0 at DUNK_RANGE feet.
	public virtual double dunkChance( Vector2D p_location, bool p_isHomeTeam )
	{
		Vector2D basket = p_isHomeTeam ? RIGHT_BASKET : LEFT_BASKET;
		// Example: DUNK_RANGE 5 and a player 2 feet away gives 1 − 2 / 5 = 0.6. At 5 feet or more,
		// Max clamps the result to 0.
		return Mathf.Max( 0, 1 - (float)( p_location.distanceTo( basket ) / getProperty( "DUNK_RANGE" ) ) );
	}
	
	// The chance that a missed shot from p_distance feet is an airball.
	public virtual double airChance( double p_distance )
	{
		// Example: 0.02 per foot at 30 feet gives 0.6. Min caps the result at 1 from 50 feet on.
		return Mathf.Min( 1, (float)( p_distance * getProperty( "AIRBALL_CHANCE_PER_FOOT" ) ) );
	}
	
	// Steering: where the players stand, so that paths go round them.
	public virtual void registerPlayerPosition( Player p_player )
	{
		// Contains keeps each player listed once, so repeated calls do not grow the list.
		if( !m_players.Contains( p_player ) ) m_players.Add( p_player );
	}
	
	public virtual bool isLocationOccupied( Vector2D p_location, Player p_player )
	{
		return blockerAt( p_location, p_player ) != null;
	}
	
	private Player blockerAt( Vector2D p_location, Player p_player )
	{
		foreach( Player other in m_players )
		{
			// Two players overlap when their centres are closer than the sum of their radii. The
			// player itself and players of other matches are skipped.
			if( other != p_player && other.match == p_player.match && other.position2D.distanceTo( p_location ) < other.boundingRadius + p_player.boundingRadius ) return other;
		}
		return null;
	}
	
	// The way points after p_start to (p_x, p_y): straight, or by a point beside the first player standing on the way.
	public virtual List<Vector2D> findPath( Vector2D p_start, float p_x, float p_y, List<Vector2D> p_path )
	{
		// A passed list is reused and cleared, so its old contents are lost.
		if( p_path == null ) p_path = new List<Vector2D>();
		p_path.Clear();
		
		Vector2D target = new Vector2D( p_x, p_y );
		Player self = null;
		foreach( Player other in m_players )
		{
			// Vector2D defines no == operator, so this compares references. The moving player is
			// found only when p_start is the very object a player returns as position2D. If
			// several match, the last one wins.
			if( other.position2D == p_start ) self = other;
		}
		if( self != null )
		{
			Line line = new Line( p_start, target );
			foreach( Player other in m_players )
			{
				if( other == self || other.match != self.match ) continue;
				double distance = line.perpendicularDistanceToPoint( other.position2D );
				double clearance = other.boundingRadius + self.boundingRadius;
				// A result of -1 means the foot of the perpendicular falls outside the segment, so
				// players behind the start or past the target are ignored.
				if( distance != -1 && distance < clearance )
				{
					// step aside, perpendicular to the way, far enough to pass the player
					Vector2D aside = new Vector2D( p_y - p_start.y, p_start.x - p_x );
					aside.normalize();
					// Example: radii of 1.5 each give a clearance of 3, so the way point lies 6
					// units beside the blocker's centre.
					aside.scaleBy( (float)( clearance * 2 ) );
					aside.incrementBy( other.position2D );
					p_path.Add( aside );
					// Only the first blocker in list order gets a detour; other players on the way
					// are not checked.
					break;
				}
			}
		}
		p_path.Add( target );
		return p_path;
	}
	
	[NonSerialized]
	static private GameSettings s_instance = null;
	
	static public GameSettings instance()
	{
		// Created on first request and shared from then on.
		if( s_instance == null ) s_instance = new GameSettings();
		return s_instance;
	}
}
