/*
 * Drives one team through a single phase of a play. Entering a phase gathers its modifiers, resets
 * them and moves every court player to a home spot, a modifier list and a suggested state, chosen
 * by whether that player holds the ball. Court players and the phase's positions are matched by
 * list index, so the phase needs at least as many positions as the team has court players. Each
 * update either hands control to the team's PlayController once finished() reports the phase done,
 * or records whether a pass or shot has happened. All placement goes through setPosition, which
 * mirrors x for the away team.
 */
using System;
using System.Collections.Generic;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class PhaseController
{
	/// <summary>
	/// Phase most recently set by enter or enterPositions; switchPlayerState and updateHome read
	/// its positions, so one of those calls must come first.
	/// </summary>
	private Phase m_phase = null;
	private Team m_team = null;
	/// <summary>
	/// Combined modifiers of the current phase, rebuilt by collectModifiers; finished() needs every
	/// one of them to be met.
	/// </summary>
	private Array m_modifiers;
	private bool m_hasPassModifier = false;
	private bool m_hasShootModifier = false;
	/// <summary>
	/// Pass order taken from the last PASS modifier found; it is only assigned when such a modifier
	/// exists, and otherwise it keeps its earlier value.
	/// </summary>
	private List<int> m_passPriority = null;
	/// <summary>
	/// Set by update or by markPass and markShot, and cleared only when enter starts a new phase.
	/// </summary>
	private bool m_hasPassed = false;
	private bool m_hasShot = false;
	/// <summary>
	/// True when any collected modifier has type NO_DECISION; exposed as skipDecisionPoint.
	/// </summary>
	private bool m_skipDecision = false;
	/// <summary>
	/// Handed to each PlayerPhaseData through setMirror in enter before its positions are read;
	/// true until setMirror changes it.
	/// </summary>
	private bool m_mirror = true;
	public PhaseController ( Team p_team )
	{
		m_team = p_team;
		m_modifiers = new Array ();
		m_hasPassModifier = false;
		m_mirror = true;
	}
	public virtual void setMirror ( bool p_val )
	{
		m_mirror = p_val;
	}
	/// <summary>
	/// Modifiers are collected before players move because collectModifiers picks each player's
	/// with-ball or without-ball list from current ball ownership.
	/// </summary>
	public virtual void enter ( Phase p_phase )
	{
		m_phase = p_phase;
		int playerCount = m_team.courtPlayers.Count;

		// reset the phase controller
		collectModifiers ( p_phase );
		// Reset runs on the freshly collected list, so every modifier of the new phase starts from
		// its reset state.
		resetModifiers ();
		m_hasShot = false;
		m_hasPassed = false;

		// tell team we're in offense
		m_team.phasesInOffense++;

		// advance each player to new position
		for ( int i=0; i<playerCount; i++ )
		{
			Player curPlayer = m_team.courtPlayers[i] as Player;
			PlayerPhaseData data = m_phase.positions[i] as PlayerPhaseData;
			data.setMirror ( m_mirror );
			// The ball holder gets the with-ball set: if player 2 holds the ball,
			// positions[2].positionWithBall becomes their home and stateWithBall is suggested to
			// their controller.
			if ( curPlayer.hasBall () )
			{
				curPlayer.modifiers = data.modifiersWithBall;
				setPosition ( curPlayer, data.positionWithBall );
				curPlayer.controller.suggestState ( data.stateWithBall );
				curPlayer.withBallState = true;
			}
			else
			{
				curPlayer.modifiers = data.modifiersWithoutBall;
				setPosition ( curPlayer, data.positionWithoutBall );
				curPlayer.controller.suggestState ( data.stateWithoutBall );
				curPlayer.withBallState = false;
			}
		}
	}
	/// <summary>
	/// Phase-wide modifiers go in unfiltered, while per-player modifiers skip ATTRIBUTE-type
	/// entries; the cached flags are then worked out again from the combined list.
	/// </summary>
	private void collectModifiers ( Phase p_phase )
	{
		int count = 0;
		Array modifiers = null;
		m_modifiers.Clear ();

		// get generic phase modifiers
		modifiers = p_phase.modifiers;
		addModifiers ( modifiers, false );

		// get modifiers from players
		int playerCount = m_team.courtPlayers.Count;
		for (count=0; count<playerCount; count++)
		{
			Player curPlayer = m_team.courtPlayers[count] as Player;
			PlayerPhaseData data = m_phase.positions[count] as PlayerPhaseData;
			if ( curPlayer.hasBall () )
			{
				modifiers = data.modifiersWithBall;
			}
			else
			{
				modifiers = data.modifiersWithoutBall;
			}
			addModifiers ( modifiers, true );
		}

		// cache some items that will be accessed frequently
		m_hasPassModifier = false;
		m_hasShootModifier = false;
		m_skipDecision = false;
		// A later PASS modifier overwrites m_passPriority, so the last one in list order wins.
		for ( int i=0; i<m_modifiers.length; i++ )
		{
			IModifier mod = m_modifiers[i] as IModifier;
			if ( mod.type () == ModifierType.PASS )
			{
				m_hasPassModifier = true;
				// A PASS-type modifier is cast to RequiredPassModifier here to read its pass
				// order.
				m_passPriority = (mod as RequiredPassModifier).passPriority;
			}
			else if ( mod.type () == ModifierType.SHOOT )
			{
				m_hasShootModifier = true;
			}
			else if ( mod.type () == ModifierType.NO_DECISION )
			{
				m_skipDecision = true;
			}
		}
	}
	/// <summary>
	/// With p_filter true, any entry of type ATTRIBUTE is dropped; with false, every entry is
	/// copied as is.
	/// </summary>
	private void addModifiers ( Array p_modifiers, bool p_filter )
	{
		if ( p_filter )
		{
			for ( int i=0; i<p_modifiers.length; i++ )
			{
				IModifier modifier = null;
				modifier = p_modifiers[i] as IModifier;
				if ( modifier.type () != ModifierType.ATTRIBUTE )
				{
					m_modifiers.Push ( modifier );
				}
			}
		}
		else
		{
			for ( int i=0; i<p_modifiers.length; i++ )
			{
				m_modifiers.Push ( p_modifiers[i] );
			}
		}
	}
	private void resetModifiers ()
	{
		int count = 0;
		IModifier modifier = null;

		for ( count=0; count<m_modifiers.length; count++ )
		{
			modifier = m_modifiers[count] as IModifier;
			modifier.resetModifier ();
		}
	}
	public virtual bool hasPassModifier
	{
		get { return m_hasPassModifier; }
	}
	public virtual bool hasShootModifier
	{
		get { return m_hasShootModifier; }
	}
	public virtual bool skipDecisionPoint
	{
		get { return m_skipDecision; }
	}
	public virtual List<int> passPriority
	{
		get { return m_passPriority; }
	}
	/// <summary>
	/// Rebuilds the modifier list because a change of ball holder changes which per-player list is
	/// collected. Unlike enter, it neither resets modifiers nor clears the pass and shot flags.
	/// Only p_player is moved, and nothing moves if that player is not on court.
	/// </summary>
	public virtual void switchPlayerState ( Player p_player, bool p_withBall )
	{
		int index = ArrayUtilityGC.indexOf ( m_team.courtPlayers, p_player );
		collectModifiers ( m_phase );
		if ( index != -1 )
		{
			PlayerPhaseData data = m_phase.positions[index] as PlayerPhaseData;
			if ( p_withBall )
			{
				p_player.modifiers = data.modifiersWithBall;
				setPosition ( p_player, data.positionWithBall );
				p_player.controller.suggestState ( data.stateWithBall );
				p_player.withBallState = true;
			}
			else
			{
				p_player.modifiers = data.modifiersWithoutBall;
				setPosition ( p_player, data.positionWithoutBall );
				p_player.controller.suggestState ( data.stateWithoutBall );
				p_player.withBallState = false;
			}
		}
	}
	/// <summary>
	/// Same placement as enter, but for one player and any phase, with ball status given by the
	/// caller instead of read from the player; m_phase and the modifier list are left alone.
	/// </summary>
	public virtual void advancePlayerToPhase ( Player p_player, Phase p_phase, bool p_withBall )
	{
		int index = ArrayUtilityGC.indexOf ( m_team.courtPlayers, p_player );
		if ( index != -1 )
		{
			PlayerPhaseData data = p_phase.positions[index] as PlayerPhaseData;
			if ( p_withBall )
			{
				p_player.modifiers = data.modifiersWithBall;
				setPosition ( p_player, data.positionWithBall );
				p_player.controller.suggestState ( data.stateWithBall );
				p_player.withBallState = true;
			}
			else
			{
				p_player.modifiers = data.modifiersWithoutBall;
				setPosition ( p_player, data.positionWithoutBall );
				p_player.controller.suggestState ( data.stateWithoutBall );
				p_player.withBallState = false;
			}
		}
	}
	/// <summary>
	/// On each tick this either advances through the play controller when the phase is done or
	/// records pass and shot; once set, those flags stay true until the next enter.
	/// </summary>
	public virtual void update ( double p_alpha )
	{
		if ( finished () )
		{
			enterNextPhase ();
		}
		else
		{
			Ball ball = m_team.match.ball;
			if ( ball.isPassState () && !m_hasPassed ) m_hasPassed = true;
			if ( ball.isShooting () && !m_hasShot ) m_hasShot = true;
		}
	}
	public virtual void exit ()
	{
	}
	private void enterNextPhase ()
	{
		m_team.playController.enterNextPhase ();
	}
	/// <summary>
	/// Reports completion only while this team is on offense outside training. Every modifier's
	/// isMet is called even after one fails, and an empty list counts as met.
	/// </summary>
	private bool finished ()
	{
		if ( m_team.onOffense ( true ) && !m_team.match.isTraining () )
		{
			int count = 0;
			int modifierCount = 0;
			IModifier modifier = null;
			bool finished = true;
			bool result = false;

			// check to see if we've made the conditions for this phase
			modifierCount = m_modifiers.length;
			finished = true;
			result = false;
			for ( count=0; count<modifierCount; count++ )
			{
				modifier = m_modifiers[count] as IModifier;
				result = modifier.isMet ( m_team );
				if ( !result ) finished = false;
			}

			// Even with all modifiers met, the phase waits until someone owns the ball and that
			// owner is not shooting, driving or passing.
			if ( !m_team.match.ball.isOwned () ) finished = false;
			else if ( m_team.match.ball.owner.isShooting () || m_team.match.ball.owner.isDriving () || m_team.match.ball.owner.isPassing () ) finished = false;
			return finished;
		}
		return false;
	}
	public virtual Array modifiers
	{
		get { return m_modifiers; }
	}
	/// <summary>
	/// This two-argument form passes false, so the base shouldUseMirrorLocation never asks for the
	/// second mirror from this path.
	/// </summary>
	private void setPosition ( Player p_player, Vector2D p_position )
	{
		setPosition ( p_player, p_position, false );
	}
	private void setPosition ( Player p_player, Vector2D p_position, bool p_useMirrorIfCloser )
	{
		p_player.homeLocation = p_position;
		
		// mirror the position first if we are the away team
		if ( p_player.team.isHomeTeam() == false )
			mirrorPlayerHome ( p_player );
			
		if ( shouldUseMirrorLocation ( p_player, p_useMirrorIfCloser ) )
			mirrorPlayerHome ( p_player );
	}
	
	/// <summary>
	/// Compares the absolute value of COURT_WIDTH minus ball x minus home x with the plain
	/// ball-to-home x distance, both cut to int. With a width of 100, ball x 70 and home x 20, 10
	/// &lt; 50 gives true.
	/// </summary>
	public virtual bool shouldUseMirrorLocation ( Player p_player, bool p_useMirrorIfCloser )
	{
		if ( !p_useMirrorIfCloser )
			return false;  // don't roll a mirror, cap'n
			
		// just check if the mirrors would be better
		float distance = Court.COURT_WIDTH - m_team.match.ball.location.x - p_player.homeLocation.x;
		int mirrorDistance = (int)UnityEngine.Mathf.Abs(distance);
		
		distance = m_team.match.ball.location.x - p_player.homeLocation.x;
		int playerDistance = (int)UnityEngine.Mathf.Abs(distance);
		
		return mirrorDistance < playerDistance;
	}
		
	/// <summary>
	/// Reflects x across the court width, so x 30 on a width of 100 becomes 70; y is reflected only
	/// while the team's current play is named Tipoff.
	/// </summary>
	public virtual void mirrorPlayerHome ( Player p_player )
	{
		p_player.homeLocation.x = Court.COURT_WIDTH - p_player.homeLocation.x;
					
		// if it's a tipoff we need to mirror their home Y position too
		if ( p_player.team.playController.playName() == "Tipoff" )
			p_player.homeLocation.y = Court.COURT_HEIGHT - p_player.homeLocation.y;
	}
	/// <summary>
	/// Works out only the home location again from the current phase; modifiers and suggested state
	/// stay as they are.
	/// </summary>
	public virtual void updateHome ( Player p_player, bool p_hasBall )
	{
		int index = ArrayUtilityGC.indexOf ( m_team.courtPlayers, p_player );
		if ( index != -1 )
		{
			PlayerPhaseData data = m_phase.positions[index] as PlayerPhaseData;
			if ( p_hasBall )
			{
				setPosition ( p_player, data.positionWithBall );
			}
			else
			{
				setPosition ( p_player, data.positionWithoutBall );
			}
		}
	}
	/// <summary>
	/// Like advancePlayerToPhase, but no controller state is suggested, so the player's current
	/// state carries on toward the new home.
	/// </summary>
	public virtual void advancePlayerToPhasePositions ( Player p_player, Phase p_phase, bool p_withBall )
	{
		int index = ArrayUtilityGC.indexOf ( m_team.courtPlayers, p_player );
		if ( index != -1 )
		{
			PlayerPhaseData data = p_phase.positions[index] as PlayerPhaseData;
			if ( p_withBall )
			{
				p_player.modifiers = data.modifiersWithBall;
				setPosition ( p_player, data.positionWithBall );
				p_player.withBallState = true;
			}
			else
			{
				p_player.modifiers = data.modifiersWithoutBall;
				setPosition ( p_player, data.positionWithoutBall );
				p_player.withBallState = false;
			}
		}
	}

	/// <summary>
	/// Switches m_phase and moves every court player to a new home. It does not collect or reset
	/// modifiers, so m_modifiers still holds the earlier phase's entries. It also leaves the pass
	/// and shot flags alone, does not count a phase in offense, suggests no states and does not
	/// call setMirror.
	/// </summary>
	public virtual void enterPositions ( Phase p_phase )
	{
		m_phase = p_phase;
		int playerCount = m_team.courtPlayers.Count;

		// advance each player to new position
		for ( int i=0; i<playerCount; i++ )
		{
			Player curPlayer = m_team.courtPlayers[i] as Player;
			PlayerPhaseData data = m_phase.positions[i] as PlayerPhaseData;
			if ( curPlayer.hasBall () )
			{
				curPlayer.modifiers = data.modifiersWithBall;
				setPosition ( curPlayer, data.positionWithBall );
			}
			else
			{
				curPlayer.modifiers = data.modifiersWithoutBall;
				setPosition ( curPlayer, data.positionWithoutBall );
			}
		}
	}
	/// <summary>
	/// Sets the flag directly, apart from the ball checks in update; enter clears both flags.
	/// </summary>
	public virtual void markShot ()
	{
		m_hasShot = true;
	}
	public virtual void markPass ()
	{
		m_hasPassed = true;
	}
	public virtual bool hasPassed
	{
		get { return m_hasPassed; }
	}
	public virtual bool hasShot
	{
		get { return m_hasShot; }
	}
}
