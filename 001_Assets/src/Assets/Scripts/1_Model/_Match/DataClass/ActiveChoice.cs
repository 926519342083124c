/*
 * Holds one player's chosen action and its outcome flags. It sorts the action into gesture,
 * defense and offense groups by comparing its name with Button constants.
 */
using System;

[Serializable]
public class ActiveChoice {
	public String name;
	public double successRate;
	public bool success;
	public Player player;
	public bool used;
	public bool isGesture;
	public bool forceSuccess;
	public int forceAction;
	
	//Constructors
	
	public ActiveChoice() {
		forceAction = -1;
	}
	
	//Members
	
	public virtual bool isGestureAction() {
		// Every gesture name except DOUBLE_UP is also in the offense list, and DOUBLE_UP is in the
		// defense list, so these groups overlap.
		return  name == Button.DRIVE ||
				name == Button.FAST_BREAK || 
				name == Button.POST || 
				name == Button.ALLEYOOP || 
				name == Button.KICKOUT || 
				name == Button.DOUBLE_UP || 
				name == Button.GIVE_AND_GO || 
				name == Button.PICK || 
				name == Button.FAKE_SHOT;
	}
	
	/// <summary>
	/// No name in this list also appears in the offense list.
	/// </summary>
	public virtual bool isDefense() {
		return  name == Button.STEAL ||
				name == Button.DEFEND ||
				name == Button.BLOCK ||
				name == Button.DOUBLE_UP ||
				name == Button.CHEAT;
	}
	
	public virtual bool isOffense() {
		return  name == Button.SHOOT ||
				name == Button.DRIVE ||
				name == Button.LAYUP ||
				name == Button.PASS ||
				name == Button.DUNK ||
				name == Button.SHOOT_THREE ||
				name == Button.FAST_BREAK ||
				name == Button.POST ||
				name == Button.KICKOUT ||
				name == Button.ALLEYOOP ||
				name == Button.FADEAWAY ||
				name == Button.HOOKSHOT ||
				name == Button.HAIL_MARY ||
				name == Button.GIVE_AND_GO ||
				name == Button.PICK ||
				name == Button.ONE_HANDED_PASS ||
				name == Button.FAKE_SHOT;
	}
}
