/*
 * Tracks which play a team runs and which of its phases is active, loading plays by name from
 * GameSettings and driving the team's PhaseController. chooseNextOffensivePhase stages
 * m_nextPhase. That staged value is read later by enter for offense-state plays, by
 * enterOffensivePhasePositions and by the advancePlayer helpers. When a phase finishes,
 * enterNextPhase steps forward; after the last phase it rolls into the next play or loops the
 * current one.
 */
using System;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class PlayController
{
	private Play m_play = null;
	private Array m_modifiers;
	private Team m_team = null;
	/// <summary>
	/// Index into m_phases of the active phase.
	/// </summary>
	private int m_phaseIndex = 0;
	private Array m_phases = null;
	/// <summary>
	/// Phase index staged for the next offense entry; each caller indexes its own play's phases
	/// with it.
	/// </summary>
	private int m_nextPhase = 0;
	private int m_aggressiveness = 3;
	public PlayController ( Team p_team )
	{
		m_team = p_team;
		m_nextPhase = 0;
		m_aggressiveness = 3;	// middle aggressiveness
	}
	[System.NonSerialized]
	public static string USER_SELECTED_PLAY = "USER_SELECT";
	/// <summary>
	/// Offense-state plays start at the staged m_nextPhase. Any other play starts at a start phase
	/// from getStartPhase, and m_phaseIndex takes that phase's own phaseIndex.
	/// </summary>
	public virtual void enter ( string p_play )
	{
		Play play = GameSettings.instance().getPlayByName ( p_play );

		// set our internal play			
		m_play = play;
					
		// enter the phase controller
		m_modifiers = ( m_play.modifiers[0] as Array ); // this is the modifiers for the play, we don't care about the phase master
		m_phases = m_play.phases;
		if ( Play.OFFENSE_STATE == m_play.matchState )
		{
			m_team.phaseController.enter ( m_play.phases[m_nextPhase] as Phase );
			m_phaseIndex = m_nextPhase;
		}
		else
		{
			Phase startingPhase = getStartPhase ( m_play );
			m_team.phaseController.enter ( startingPhase );
			m_phaseIndex = startingPhase.phaseIndex;
		}
	}
	public virtual void update ( double p_alpha )
	{
	}
	public virtual void exit ()
	{
	}
	/// <summary>
	/// If the current play names USER_SELECT as next, or its next play name is not found, the
	/// current play is entered again at (m_phaseIndex + 1) % phaseCount. Otherwise the next play's
	/// start phase is staged before entering that play.
	/// </summary>
	public virtual void enterNextPlay ()
	{
		Play nextPlay = null;
		string nextPlayName = null;
		GameSettings settings = null;
		settings = GameSettings.instance ();
		nextPlayName = m_play.nextPlay;
		nextPlay = settings.getPlayByName ( nextPlayName );
		
		if ( nextPlayName == USER_SELECTED_PLAY || null == nextPlay )
		{
			// special case for user selected phases, we let the team state controller pick the next play
			// and fire it into the next decision point, in the meantime we need to set up the next phase
			chooseNextOffensivePhaseCurrentPlay ();
			enter ( m_play.name );
		}
		else
		{
			chooseNextOffensivePhase ( nextPlayName, true );
			enter ( nextPlayName );
		}
	}
	/// <summary>
	/// With three phases and m_phaseIndex 2, the increment gives 3, which is stepped back to 2
	/// before enterNextPlay, so the wrap (2 + 1) % 3 = 0 starts from the last real index.
	/// </summary>
	public virtual void enterNextPhase ()
	{
		if ( null != m_play )
		{
			m_phaseIndex++;
			if ( m_phaseIndex >= m_play.phases.length )
			{
				m_phaseIndex--;
				enterNextPlay ();
			} else
			{
				m_team.phaseController.enter ( m_phases[m_phaseIndex] as Phase );
			}
		}
	}
	public virtual string playName ()
	{
		return ( null != m_play ) ? m_play.name : string.Empty;
	}
	public virtual int aggressiveness
	{
		get { return m_aggressiveness; }
		set { m_aggressiveness = value; }
	}
	public virtual Array modifiers
	{
		get { return m_modifiers; }
	}
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so any of the start phases can be
	/// picked; with none listed, phase 0 is used.
	/// </summary>
	private Phase getStartPhase ( Play p_play )
	{
		Phase startPhase = null;
		int phaseIndex = 0;
		if ( p_play.startPhases.length > 0 )
		{
			phaseIndex = UnityEngine.Random.Range(0, p_play.startPhases.length );
			startPhase = p_play.startPhases[phaseIndex] as Phase;
		}
		else
		{
			startPhase = p_play.phases[0] as Phase;
		}
		return startPhase;
	}
	/// <summary>
	/// Applies the staged m_nextPhase to the named play's phases, not the current play's.
	/// </summary>
	public virtual void advancePlayerToPlay ( Player p_player, string p_playName )
	{
		Play play = GameSettings.instance ().getPlayByName ( p_playName );
		Array phases = play.phases;
		m_team.phaseController.advancePlayerToPhase ( p_player, phases[m_nextPhase] as Phase, p_player.hasBall () );
	}
	public virtual void advancePlayerToPlayPosition ( Player p_player, string p_playName )
	{
		advancePlayerToPlayPosition ( p_player, p_playName, m_nextPhase );
	}
	public virtual void advancePlayerToPlayPosition ( Player p_player, string p_playName, int p_phase )
	{
		Play play = GameSettings.instance ().getPlayByName ( p_playName );
		Array phases = play.phases;
		m_team.phaseController.advancePlayerToPhasePositions ( p_player, phases[p_phase] as Phase, p_player.hasBall () );
	}
	public virtual void chooseNextOffensivePhase ( string p_playName )
	{
		chooseNextOffensivePhase ( p_playName, false );
	}
	/// <summary>
	/// With p_startPlay true, this stages a random start phase of the named play. Otherwise a play
	/// other than the current one gets (m_phaseIndex + 1) modulo its phase count, while the current
	/// play's own name gets a start phase. Either way, m_play must already be set.
	/// </summary>
	public virtual void chooseNextOffensivePhase ( string p_playName, bool p_startPlay )
	{
		Play play = null;
		GameSettings settings = null;
		settings = GameSettings.instance ();
		play = settings.getPlayByName ( p_playName );
		if ( p_startPlay )
		{
			m_nextPhase = getStartPhase ( play ).phaseIndex;			
		}
		else
		{
			int phaseCount = 0;
			phaseCount = play.phases.length;
			if ( p_playName != m_play.name ) m_nextPhase = ( m_phaseIndex + 1 ) % phaseCount;
			else m_nextPhase = getStartPhase ( play ).phaseIndex;
		}
	}
	private void chooseNextOffensivePhaseCurrentPlay ()
	{
		int phaseCount = 0;
		phaseCount = m_play.phases.length;
		m_nextPhase = ( m_phaseIndex + 1 ) % phaseCount;
	}
	/// <summary>
	/// Commits the staged index and moves players to that phase of the current play, leaving
	/// modifiers and controller states untouched.
	/// </summary>
	public virtual void enterOffensivePhasePositions ()
	{
		Phase curPhase = null;
		m_phaseIndex = m_nextPhase;
		curPhase = m_phases[m_phaseIndex] as Phase;
		m_team.phaseController.enterPositions ( curPhase );
	}
}
