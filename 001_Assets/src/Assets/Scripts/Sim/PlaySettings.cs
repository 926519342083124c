/*
 * Loads play definitions from the JSON text asset at Resources path Sim/Plays. PlaySettings.init
 * decodes the file and builds one Play per entry. Each Play reads its fields, five leveled
 * modifier lists and training bonuses, then builds its Phases, and each Phase builds one
 * PlayerPhaseData per player with positions, mirrored positions and modifiers. Modifier fields are
 * comma-separated strings that each class splits into IModifier objects by looking for '+' or '-'
 * in each token. init then groups plays by match state, sorts the offensive and defensive lists by
 * id, and indexes those two lists by id for getPlayByID.
 */
using UnityEngine;
using System.Collections;
using System;
using MiniJSON;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;


[System.Serializable]
public class ModifierType
{
	static public int ATTRIBUTE = 1;
	static public int ACTION = 2;
	static public int PASS = 3;
	static public int POSITION = 4;
	static public int SHOOT = 5;
	static public int NO_DECISION = 6;
}

[System.Serializable]
public class Phase
{
	public string name;
	/// <summary>
	/// Per-player PlayerPhaseData, indexed by the player's position in the JSON players list.
	/// </summary>
	public Array positions;
	public Array modifiers;
	/// <summary>
	/// Set when a START token appears in the modifiers string; Play.loadJSON also sets it for the
	/// first phase.
	/// </summary>
	public bool isStart;
	
	public int phaseIndex;
	
	public Phase()
	{
		name = "NO_PHASE";
		positions = new Array();
		modifiers = new Array();
		
	}
	
	public virtual void loadJSON( Hashtable p_json )
	{
		name = p_json[ "name" ].ToString();
		loadPlayers( p_json[ "players" ] as ArrayList );
		loadModifiers( p_json[ "modifiers" ].ToString() );
	}
	
	private void loadModifiers( string p_modifiers )
	{
		Array modifiersStringArray = new Array( p_modifiers.Split( ',' ) );
		
		string lString = null;
		
		foreach( object l in modifiersStringArray )
		{
			lString = l as string;
			// Tokens are upper-cased, so matching ignores case; '+' is tested before '-', so a
			// token holding both becomes a plus modifier.
			lString = lString.ToUpper();
			
			IModifier lModifier = null;
			
			if( lString.IndexOf( '+' ) != -1 )
			{
				lModifier = new AttributeModifierPlus( 0, lString );
			}
			else if( lString.IndexOf( '-' ) != -1 )
			{
				lModifier = new AttributeModifierMinus( 0, lString );
			}
			else if( lString.Length > 0 )
			{
				// A START token only marks the phase as a start phase and adds no modifier.
				if( lString.Contains( "START" ) )
				{
					isStart = true;
				}
				else
				{
					// newModifier may return null, and then nothing is added; empty tokens, as
					// from an empty string or "A,,B", also add nothing.
					lModifier = ActionModifier.newModifier( lString );
				}
			}
			
			if( lModifier != null )
			{
				modifiers.push( lModifier );
				lModifier = null;
			}
		}
	}
	
	private void loadPlayers( ArrayList p_players )
	{
		for( int i = 0; i < p_players.Count; ++i )
		{
			PlayerPhaseData playerData = new PlayerPhaseData();
			playerData.loadJSON( p_players[ i ] as Hashtable );
			positions[ i ] = playerData;
		}		
	}
}

[System.Serializable]
public class Play
{
	// VARIABLES
	public string name;
	public int id;
	public string iconName;
	public string description;
	public string nextPlay;
	
	public int matchState;
	/// <summary>
	/// It has no initializer, so its value is 0: Offense plays get 0, Defense plays 1, and all
	/// others 2.
	/// </summary>
	static public int OFFENSE_STATE;
	static public int DEFENSE_STATE = 1;
	static public int OTHER_STATE = 2;
	
	public int aggressiveness;
	
	/// <summary>
	/// Five Arrays, one per modifier level; index 0 holds modifiersLevel1.
	/// </summary>
	public Array modifiers;
	/// <summary>
	/// One parsed value per trainingBonus1..5 key, in that order; loadTrainingBonus appends, so a
	/// second loadJSON would add five more.
	/// </summary>
	public Array trainingBonus;
	public Array phases;
	public Array startPhases;
	
	public Play()
	{
		name = "NO_PLAY";
		id = 0;
		iconName = "NO_ICON";
		description = "NO DESCRIPTION";
		nextPlay = "USER_SELECTED";
		
		modifiers = new Array();
		for( int i = 0; i < 5; ++i ) { modifiers.push( new Array() ); }
		
		phases = new Array();

		startPhases = new Array();
		
		trainingBonus = new Array();
	}
	
	public virtual void loadJSON( Hashtable p_json )
	{
		name = p_json[ "name" ].ToString();
		id = Convert.ToInt32( p_json[ "id" ].ToString() );
		iconName = p_json[ "icon" ].ToString();
		description = p_json[ "description" ].ToString();
		nextPlay = p_json[ "nextPlay" ].ToString();
		aggressiveness = Convert.ToInt32( p_json[ "aggressivness" ].ToString() );
		// Only the exact strings "Offense" and "Defense" are recognized; any other value,
		// including a different casing, yields OTHER_STATE.
		matchState = p_json[ "state" ].ToString() == "Offense" ?  OFFENSE_STATE : p_json[ "state" ].ToString() == "Defense" ? DEFENSE_STATE : OTHER_STATE;
		
		// Modifiers
		loadModifiers( p_json[ "modifiersLevel1" ].ToString(), modifiers[ 0 ] as Array );
		loadModifiers( p_json[ "modifiersLevel2" ].ToString(), modifiers[ 1 ] as Array );
		loadModifiers( p_json[ "modifiersLevel3" ].ToString(), modifiers[ 2 ] as Array );
		loadModifiers( p_json[ "modifiersLevel4" ].ToString(), modifiers[ 3 ] as Array );
		loadModifiers( p_json[ "modifiersLevel5" ].ToString(), modifiers[ 4 ] as Array );
		
		loadTrainingBonus( p_json[ "trainingBonus1" ].ToString() );
		loadTrainingBonus( p_json[ "trainingBonus2" ].ToString() );
		loadTrainingBonus( p_json[ "trainingBonus3" ].ToString() );
		loadTrainingBonus( p_json[ "trainingBonus4" ].ToString() );
		loadTrainingBonus( p_json[ "trainingBonus5" ].ToString() );

		
		// Phases
		ArrayList phasesArray = p_json[ "phases" ] as ArrayList;
		
		for( int i = 0; i < phasesArray.Count; ++i  )
		{
			// Create
			Phase phase = new Phase();
			phase.loadJSON( phasesArray[ i ] as Hashtable );
			phases[ i ] = phase;
			
			phase.phaseIndex = i;
			
			// The first phase is always a start phase, even without START; startPhases keeps JSON
			// order.
			if( i == 0 || phase.isStart )
			{
				phase.isStart = true;
				startPhases.Push( phase );
			}
		}
		
		loadIcon();
	}
	
	private void loadTrainingBonus( string p_bonusString )
	{
		double bonusFloat = UnityBuiltins.parseFloat( p_bonusString );
		trainingBonus.push( bonusFloat );
	}
	
	private void loadModifiers( string p_modifiers, Array p_vector )
	{
		Array modifiersStringArray = new Array( p_modifiers.Split( ',' ) );
		string modifierString = null;
		
		foreach( object l in modifiersStringArray )
		{	
			modifierString = l as string;
			
			IModifier modifier = null;
			
			// Unlike the Phase and PlayerPhaseData parsers, this one does not upper-case tokens or
			// handle START, and it builds ActionModifier directly rather than through newModifier,
			// so every non-empty token yields a modifier.
			if( modifierString.Length < 1 ) continue;
			
			if( modifierString.Contains( "+" ) )
			{
				modifier = new AttributeModifierPlus( 0, modifierString );
			}
			else if( modifierString.Contains( "-" ) )
			{
				modifier = new AttributeModifierMinus( 0, modifierString );
			}
			else
			{
				modifier = new ActionModifier( 0, modifierString );
			}
			
			p_vector.push( modifier );
		}
	}
	
	private void loadIcon()
	{
		if( !String.IsNullOrEmpty( iconName ) )
		{
		}
	}
};

[System.Serializable]
public class PlaySettings
{
	// Data Members
	private Hashtable m_plays; // string -> Play.
	
	// Array of playeble plays.
	private Array m_offensivePlays;
	private Array m_defensivePlays;
	
	/// <summary>
	/// Plays stored at the index equal to their id by hashPlays, so the array has holes where ids
	/// are skipped.
	/// </summary>
	private Array m_playIDHash;
	
	private Array m_otherPlays;

	
	public PlaySettings()
	{
		m_plays = new Hashtable();
	}
	
	//  MEMBER ACCESS METHODS
	
	
	public virtual void init()
	{
		// Needs a TextAsset at Sim/Plays; until init runs, getOffensivePlays and getDefensivePlays
		// return null and getPlayByID throws.
		TextAsset lPlaysData = Resources.Load( "Sim/Plays" ) as TextAsset;
		loadJSON( lPlaysData.text );
		initializePlays();
	}
	
	public virtual  Play getPlay( string p_play )
	{ 
		return m_plays[ p_play ] as Play;
	}
	
	public virtual Array getOffensivePlays()
	{
		return m_offensivePlays;
	}
	
	public virtual Array getDefensivePlays()
	{
		return m_defensivePlays;
	}
	
	public virtual Play getPlayByID( int p_id)
	{
		return m_playIDHash[ p_id ] as Play;
	}
	
	// helper Methods
	private void initializePlays()
	{
		m_offensivePlays = new Array();
		m_defensivePlays = new Array();
		m_otherPlays = new Array();
		m_playIDHash = new Array();
		
		foreach( object l in m_plays.Values )
		{
			Play lPlay = l as Play;
			
			// OTHER_STATE plays go only to m_otherPlays, which is neither sorted nor indexed by
			// id, so getPlayByID cannot find them.
			if( lPlay.matchState == Play.OFFENSE_STATE ) m_offensivePlays.push( lPlay );
			if( lPlay.matchState == Play.OTHER_STATE ) m_otherPlays.push( lPlay );
			if( lPlay.matchState == Play.DEFENSE_STATE ) m_defensivePlays.push( lPlay );
		}	
		
		// Sorted by ascending id; the comparison is the id difference cast to int, so ids 4 and 9
		// give -5.
		m_offensivePlays.sort( ( p_lhs, p_rhs ) => (int)playIDCompare( p_lhs as Play, p_rhs as Play ) );
		m_defensivePlays.sort( ( p_lhs, p_rhs ) => (int)playIDCompare( p_lhs as Play, p_rhs as Play ) );
		
		initializePlayIDDictionary();
	}
	
	private void initializePlayIDDictionary()
	{
		// Defensive plays are stored first, so an offensive play with the same id overwrites the
		// defensive one in the index.
		hashPlays( m_defensivePlays );
		hashPlays( m_offensivePlays );
	}
	
	// COMPARSION FUNCTION that uses the ID of the qplay to organize the offensive and defensive plays array
	private double playIDCompare( Play p_a, Play p_b )
	{
		return p_a.id - p_b.id;
	}
	
	private void hashPlays( Array p_plays )
	{
		foreach( object l in p_plays )
		{
			Play lPlay = l as Play;
		
			// The array is lengthened to the id before the play is written at that index.
			if( m_playIDHash.length < lPlay.id )
			{
				m_playIDHash.length = lPlay.id;
			}
			m_playIDHash[ lPlay.id ] = lPlay ;
		}
	}
	
	private void loadJSON( string p_json )
	{
		Hashtable jsonData = MiniJSON.MiniJSON.jsonDecode( p_json ) as Hashtable;
		
	
		ArrayList plays = jsonData[ "Plays" ] as ArrayList;
		
		for( int i = 0; i < plays.Count; ++i )
		{
			// Create Play
			Play play = new Play();
			play.loadJSON( plays[ i ] as Hashtable ); // json from array
			// Keyed by name, so a later play with the same name replaces the earlier one in
			// m_plays.
			m_plays[ play.name ] = play;
		}
	}

}

[System.Serializable]
public class PlayerPhaseData
{
	public string stateWithBall;
	public Vector2D m_positionWithBall;
	public Vector2D m_positionWithBallMirrored;
	private bool m_mirror;
	public Array modifiersWithBall;
	
	public string stateWithoutBall;
	public Vector2D m_positionWithoutBall;
	public Vector2D m_positionWithoutBallMirrored;
	public Array modifiersWithoutBall;
	
	
	/// <summary>
	/// Maps the upper-case state names used in the JSON to the names stored in stateWithBall and
	/// stateWithoutBall; a name missing from the table gives null.
	/// </summary>
	static private Hashtable s_playNameToPlay = new Hashtable
	{
		{ "DRIVE", "Drive" },
		{ "FREE_THROW", "FreeThrow" },
		{ "GET_OPEN", "GetOpen" },
		{ "IDLE", "Idle" },
		{ "MAN_TO_MAN_DEFENSE", "ManToManDefense" },
		{ "ZONE_DEFENSE", "ZoneDefense" },
		{ "MOVE", "Move" },
		{ "PICK", "Pick" },
		{ "REBOUND", "Rebound" },
		{ "SETUP_PLAY", "SetupPlay" },
		{ "THROWIN", "Throwin" },
		{ "THROWIN_MOVE", "ThrowinMove" },
		{ "TIPOFF", "Tipoff" },
		{ "INBOUND_A", "InboundA" },
		{ "DRIVE_TRAINING", "DriveTraining" }
	};
	
	public PlayerPhaseData()
	{
		m_positionWithBall = new Vector2D();
		m_positionWithBallMirrored = new Vector2D();
		
		m_positionWithoutBall = new Vector2D();
		m_positionWithoutBallMirrored = new Vector2D();
		
		modifiersWithBall = new Array();
		modifiersWithoutBall = new Array();
		
		m_mirror = false;
	}
	
	public virtual void setMirror( bool p_val )
	{
		m_mirror = p_val;
	}
	
	/// <summary>
	/// Returns the stored or the mirrored position depending on the last setMirror call; the
	/// default is the stored one.
	/// </summary>
	public virtual Vector2D positionWithBall
	{
		get { return m_mirror == false ? m_positionWithBall : m_positionWithBallMirrored; }
	}
	
	public virtual Vector2D positionWithoutBall
	{
		get { return m_mirror == false ? m_positionWithoutBall : m_positionWithoutBallMirrored; }
	}
	
	public virtual void loadJSON( Hashtable p_json )
	{
		stateWithBall = getPlay( p_json[ "stateWithBall" ].ToString() );
		stateWithoutBall = getPlay( p_json[ "stateWithoutBall" ].ToString() );
		
		// Strings are upper-cased here and again per token; unlike Phase, this parser gives START
		// no special meaning.
		loadModifiers( p_json[ "modifiersWithBall" ].ToString().ToUpper(), modifiersWithBall );
		loadModifiers( p_json[ "modifiersWithoutBall" ].ToString().ToUpper(), modifiersWithoutBall );
		
		loadPosition( p_json[ "positionWithBall" ] as Hashtable, m_positionWithBall );
		m_positionWithBallMirrored.x = m_positionWithBall.x;
		// The mirror keeps x and reflects y about 25, as y' = 50 - y, so 10 becomes 40 and 25
		// stays 25.
		m_positionWithBallMirrored.y = -1f * m_positionWithBall.y + 50f;
		
		loadPosition( p_json[ "positionWithoutBall" ] as Hashtable, m_positionWithoutBall );
		m_positionWithoutBallMirrored.x = m_positionWithoutBall.x;
		m_positionWithoutBallMirrored.y = -1f * m_positionWithoutBall.y + 50f;
	}
	
	private string getPlay( string p_stateName )
	{
		return s_playNameToPlay[ p_stateName ] as string;
	}
	
	private void loadPosition( Hashtable p_positionObject, Vector2D p_positionStore )
	{
		p_positionStore.x = UnityBuiltins.parseFloat( p_positionObject[ "x" ].ToString() );
		p_positionStore.y = UnityBuiltins.parseFloat( p_positionObject[ "y" ].ToString() );
	}
	
	private void loadModifiers( string p_modifiers, Array p_modifiersStore )
	{
		Array modifiersStringArray = new Array( p_modifiers.Split( ',' ) );
		
		foreach( string lEntry in modifiersStringArray )
		{
			string l = lEntry.ToUpper();

			IModifier modifier = null;
			
			if( l.Contains( "+" ) )
			{
				modifier = new AttributeModifierPlus( 0, l );
			}
			else if( l.Contains( "-" ) )
			{
				modifier = new AttributeModifierMinus( 0, l );
			}
			else if( l.Length > 0 )
			{
				modifier = ActionModifier.newModifier( l );
			}
			
			if( modifier != null )
			{
				p_modifiersStore.push( modifier );
				modifier = null;
			}
		}
	}

}
