/*
 * Decides whether players may perform each special move, and records a use by restarting the
 * move's cooldown. A move is available when the player's match attributes meet the requirement
 * ActionReqUtil loads for the move's id and the player's own cooldowns, if he has any, have the
 * move ready. Each canX method checks one player, or both players for two-player moves, while each
 * useX restarts the move on the cooldowns this instance holds, which come from the constructor's
 * player unless setCooldowns replaces them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillAvailability
{
	/// <summary>
	/// Move ids, each looked up as a requirement id in ActionReqUtil and passed as the skill id to
	/// the cooldowns; an id with no row in the requirement table makes its move need no attributes.
	/// </summary>
	public static int ALLEYOOP = 0;
	public static int BEHIND_THE_BACK_PASS = 1;
	public static int BLOCK = 2;
	public static int CHEAT = 3;
	public static int DOUBLE_UP = 4;
	public static int DRIVE = 5;
	public static int DUNK = 6;
	public static int FADE_AWAY = 7;
	public static int FAKE_SHOT = 8;
	public static int FAST_BREAK = 9;
	public static int GIVE_AND_GO = 10;
	public static int HAIL_MARY = 11;
	public static int HOLD = 12;
	public static int KICKOUT = 13;
	public static int LAYUP = 14;
	public static int ONE_HANDED_PASS = 15;
	public static int PICK = 16;
	public static int POST = 17;
	public static int SHOOT_3_POINTER = 18;
	public static int SKYHOOK = 19;
	public static int SPIN_DRIBBLE = 20;
	public static int SPIN_DUNK = 21;
	public static int STEAL = 22;
	public static int TOMAHAWK_DUNK = 23;

	// The match attribute standing for each card skill (PlayerSkill).
	private static int[] s_skillAttributes = new int[] { PlayerAttributes.ATTRIBUTE_2_POINT_SHOOTING, PlayerAttributes.ATTRIBUTE_DUNKING, PlayerAttributes.ATTRIBUTE_STEALING, PlayerAttributes.ATTRIBUTE_REBOUNDING, PlayerAttributes.ATTRIBUTE_HANDLING, PlayerAttributes.ATTRIBUTE_AWARENESS, PlayerAttributes.ATTRIBUTE_SPEED };
	
	private Player m_player;
	/// <summary>
	/// The cooldowns that use writes to; when null, uses are not recorded.
	/// </summary>
	private PlayerCooldowns m_cooldowns;
	
	/// <summary>
	/// Takes the player's cooldowns now; a later change to p_player.cooldowns isn't seen unless
	/// setCooldowns is called.
	/// </summary>
	public SkillAvailability( Player p_player )
	{
		m_player = p_player;
		m_cooldowns = p_player.cooldowns;
	}
	
	public virtual void setCooldowns( PlayerCooldowns p_cooldowns )
	{
		m_cooldowns = p_cooldowns;
	}
	
	// Whether the player meets the skill's requirement.
	private static bool hasSkill( Player p_player, int p_skillID )
	{
		// Example: with skill1 1 (dunking), req1 60 and skill2 -1, a player with dunking 65 passes
		// the first test and, needing no second skill, qualifies; with dunking 55 he fails at the
		// first test.
		ActionRequirement req = ActionReqUtil.instance().getRequirement( p_skillID );
		if( req == null ) return true;
		// A negative skill1 counts as 0, so it passes only when req1 is 0 or less.
		if( attributeValue( p_player, req.skill1 ) < req.req1 ) return false;
		return req.skill2 < 0 || attributeValue( p_player, req.skill2 ) >= req.req2;
	}
	
	private static int attributeValue( Player p_player, int p_skill )
	{
		// Maps a card skill index through s_skillAttributes; if the attribute is fractional the
		// cast drops the fraction, so 59.9 fails a requirement of 60. An index above 6 is outside
		// the table and throws.
		return p_skill < 0 ? 0 : (int)p_player.attributes.getAttribute( s_skillAttributes[ p_skill ] );
	}
	
	// Whether the player meets the skill's requirement and the skill is off his cooldown.
	private static bool isAvailable( Player p_player, int p_skillID )
	{
		// A player without cooldowns is limited by the requirement alone.
		return hasSkill( p_player, p_skillID ) && ( p_player.cooldowns == null || p_player.cooldowns.isAvailable( p_skillID ) );
	}
	
	private void use( int p_skillID )
	{
		if( m_cooldowns == null ) return;
		ActionRequirement req = ActionReqUtil.instance().getRequirement( p_skillID );
		// The restart is given the value of m_player, not of whoever was checked, in the
		// requirement's first skill, or 0 when the move has no requirement or skill1 is negative.
		m_cooldowns.resetSkill( p_skillID, req == null ? 0 : attributeValue( m_player, req.skill1 ) );
	}
	
	public virtual bool canAlleyoop( Player p_passer, Player p_receiver )
	{
		// Both players must qualify and have the move ready, yet useAlleyoop records it once, on
		// the held cooldowns only.
		return isAvailable( p_passer, ALLEYOOP ) && isAvailable( p_receiver, ALLEYOOP );
	}
	
	public virtual void useAlleyoop()
	{
		use( ALLEYOOP );
	}
	
	public virtual bool canBehindTheBackPass( Player p_player )
	{
		return isAvailable( p_player, BEHIND_THE_BACK_PASS );
	}
	
	public virtual void useBehindTheBackPass()
	{
		use( BEHIND_THE_BACK_PASS );
	}
	
	public virtual bool canBlock( Player p_player )
	{
		return isAvailable( p_player, BLOCK );
	}
	
	public virtual void useBlock()
	{
		use( BLOCK );
	}
	
	public virtual bool canCheat( Player p_player )
	{
		return isAvailable( p_player, CHEAT );
	}
	
	public virtual void useCheat()
	{
		use( CHEAT );
	}
	
	public virtual bool canDoubleUp( Player p_player )
	{
		return isAvailable( p_player, DOUBLE_UP );
	}
	
	public virtual void useDoubleUp()
	{
		use( DOUBLE_UP );
	}
	
	public virtual bool canDrive( Player p_player )
	{
		return isAvailable( p_player, DRIVE );
	}
	
	public virtual void useDrive()
	{
		use( DRIVE );
	}
	
	public virtual bool canDunk( Player p_player )
	{
		return isAvailable( p_player, DUNK );
	}
	
	public virtual void useDunk()
	{
		use( DUNK );
	}
	
	public virtual bool canFadeAway( Player p_player )
	{
		return isAvailable( p_player, FADE_AWAY );
	}
	
	public virtual void useFadeAway()
	{
		use( FADE_AWAY );
	}
	
	public virtual bool canFakeShot( Player p_player )
	{
		return isAvailable( p_player, FAKE_SHOT );
	}
	
	public virtual void useFakeShot()
	{
		use( FAKE_SHOT );
	}
	
	public virtual bool canFastBreak( Player p_ballOwner, Player p_runner )
	{
		return isAvailable( p_ballOwner, FAST_BREAK ) && isAvailable( p_runner, FAST_BREAK );
	}
	
	public virtual void useFastBreak()
	{
		use( FAST_BREAK );
	}
	
	public virtual bool canGiveAndGo( Player p_player )
	{
		return isAvailable( p_player, GIVE_AND_GO );
	}
	
	public virtual void useGiveAndGo()
	{
		use( GIVE_AND_GO );
	}
	
	public virtual bool canHailMary( Player p_player )
	{
		return isAvailable( p_player, HAIL_MARY );
	}
	
	public virtual void useHailMary()
	{
		use( HAIL_MARY );
	}
	
	public virtual bool canHold( Player p_player )
	{
		return isAvailable( p_player, HOLD );
	}
	
	public virtual void useHold()
	{
		use( HOLD );
	}
	
	public virtual bool canKickout( Player p_player )
	{
		return isAvailable( p_player, KICKOUT );
	}
	
	public virtual void useKickout()
	{
		use( KICKOUT );
	}
	
	public virtual bool canLayup( Player p_player )
	{
		return isAvailable( p_player, LAYUP );
	}
	
	public virtual void useLayup()
	{
		use( LAYUP );
	}
	
	public virtual bool canOneHandedPass( Player p_player )
	{
		return isAvailable( p_player, ONE_HANDED_PASS );
	}
	
	public virtual void useOneHandedPass()
	{
		use( ONE_HANDED_PASS );
	}
	
	public virtual bool canPick( Player p_player )
	{
		return isAvailable( p_player, PICK );
	}
	
	public virtual void usePick()
	{
		use( PICK );
	}
	
	public virtual bool canPost( Player p_player )
	{
		return isAvailable( p_player, POST );
	}
	
	public virtual void usePost()
	{
		use( POST );
	}
	
	public virtual bool canShoot3Pointer( Player p_player )
	{
		return isAvailable( p_player, SHOOT_3_POINTER );
	}
	
	// Whether the three-point shot is off the player's cooldown (shooting from beyond the arc).
	public virtual bool canShoot3PointerCooldown( Player p_player )
	{
		// Unlike canShoot3Pointer, ignores attribute requirements and checks only the cooldown; a
		// player without cooldowns always may.
		return p_player.cooldowns == null || p_player.cooldowns.isAvailable( SHOOT_3_POINTER );
	}
	
	public virtual void useShoot3Pointer()
	{
		use( SHOOT_3_POINTER );
	}
	
	public virtual bool canSkyhook( Player p_player )
	{
		return isAvailable( p_player, SKYHOOK );
	}
	
	public virtual void useSkyhook()
	{
		use( SKYHOOK );
	}
	
	public virtual bool canSpinDribble( Player p_player )
	{
		return isAvailable( p_player, SPIN_DRIBBLE );
	}
	
	public virtual void useSpinDribble()
	{
		use( SPIN_DRIBBLE );
	}
	
	public virtual bool canSpinDunk( Player p_player )
	{
		return isAvailable( p_player, SPIN_DUNK );
	}
	
	public virtual void useSpinDunk()
	{
		use( SPIN_DUNK );
	}
	
	public virtual bool canSteal( Player p_player )
	{
		return isAvailable( p_player, STEAL );
	}
	
	public virtual void useSteal()
	{
		use( STEAL );
	}
	
	public virtual bool canTomahawkDunk( Player p_player )
	{
		return isAvailable( p_player, TOMAHAWK_DUNK );
	}
	
	public virtual void useTomahawkDunk()
	{
		use( TOMAHAWK_DUNK );
	}
	
}
