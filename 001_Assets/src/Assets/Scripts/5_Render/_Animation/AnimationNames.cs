/*
 * String identifiers for animation clips, grouped by action, plus two arrays of alternative idle
 * clips to pick from. Several constants share one clip string, so code that compares a current
 * animation name against them cannot tell those constants apart.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class AnimationNames {
	/// <summary>
	/// The pick animations come as two numbered position variants plus a plain PICK further down.
	/// </summary>
	[NonSerialized] public static String PICK_2 = "Pick_Position2";
	[NonSerialized] public static String PICK_1 = "Pick_Position1";
	[NonSerialized] public static String GET_UP_FROM_THE_GROUND = "GetUpFromTheGround";
	[NonSerialized] public static String JOGGING = "Jogging";
	[NonSerialized] public static String JOGGING_WITH_THE_BALL = "JoggingWithTheBall";
	[NonSerialized] public static String STUMBLE_FALL = "StumbleFall";
	[NonSerialized] public static String WALKING = "Walking";
	[NonSerialized] public static String WALKING_WITH_THE_BALL = "WalkingWithTheBall";
	[NonSerialized] public static String JOSTLING_FOR_POSITION = "JostlingForPosition";
	[NonSerialized] public static String FALLING_BACK = "FallingBack";

	/// <summary>
	/// Free throws reuse existing clips: the pre-shot uses the same string as DRIBBLE_IDLE and the
	/// shot uses the same string as JUMP_SHOT.
	/// </summary>
	[NonSerialized] public static String FREE_THROW_PRE_SHOT = "DribbleIdle";
	[NonSerialized] public static String FREE_THROW_SHOT = "JumpShot";

	/// <summary>
	/// These five constants and IDLE all resolve to the same Idle clip. Setting any of them on an
	/// AnimationModel while another of them is playing is ignored by the same-name check in
	/// defineAnimation.
	/// </summary>
	[NonSerialized] public static String JUMP_BALL_READY = "Idle";

	[NonSerialized] public static String IDLE_ROTATE = "Idle";

	[NonSerialized] public static String IDLE_READY = "Idle";

	[NonSerialized] public static String GUARD_ROTATE = "Idle";

	[NonSerialized] public static String RECEIVE_TO_DRIBBLE = "Idle";

	[NonSerialized] public static String BLOCK = "Block";
	[NonSerialized] public static String RECEIVE_BALL = "ReceiveBall";
	[NonSerialized] public static String GUARD = "Guard";
	
	/// <summary>
	/// These guard variants are collected in GUARD_IDLE_ANIMS; plain GUARD is not part of that
	/// array.
	/// </summary>
	[NonSerialized] public static String GUARD2 = "Guard2";
	[NonSerialized] public static String GUARD3 = "Guard3";
	[NonSerialized] public static String GUARD4 = "Guard4";
	[NonSerialized] public static String GUARD5 = "Guard5";
	
	[NonSerialized] public static String RUN = "Run";
	[NonSerialized] public static String RUN_HOLDING_BALL = "RunWithBall";
	
	[NonSerialized] public static String DRIBBLE_IDLE = "DribbleIdle";
	[NonSerialized] public static String JUMP_SHOT = "JumpShot";
	[NonSerialized] public static String JUMP_BALL = "JumpBall";
	[NonSerialized] public static String SHOT = "Shot";
	[NonSerialized] public static String DRIBBLE = "Dribble";
	[NonSerialized] public static String IDLE = "Idle";
	[NonSerialized] public static String IDLE_WITH_BALL = "IdleWithBall";
	[NonSerialized] public static String CHEST_PASS = "ChestPass";
	
	/// <summary>
	/// Dunk clips come in stages: a pre clip, then a hang clip for the alley-oop and two-handed
	/// tomahawk, then a fall clip.
	/// </summary>
	[NonSerialized] public static String TOMAHAWK_PRE = "TomahawkPre";
	[NonSerialized] public static String TOMAHAWK_POST_HANG = "TomahawkHang";
	[NonSerialized] public static String TOMAHAWK_POST_FALL = "TomahawkFall";
	
	/// <summary>
	/// The STEAL constant plays the clip named Steal2, while STEAL_FAIL plays the clip named Steal.
	/// </summary>
	[NonSerialized] public static String STEAL = "Steal2";
	[NonSerialized] public static String STEAL_FAIL = "Steal";

	[NonSerialized] public static String Layup = "Layup";
	[NonSerialized] public static String FAKE_SHOT = "FakeShot";
	
	[NonSerialized] public static String ONE_HANDED_PASS = "OneHandPass";

	[NonSerialized] public static String HAIL_MARY = "HailMary";
	[NonSerialized] public static String HOOKSHOT = "HookShot";
	[NonSerialized] public static String FADEAWAY = "Fadeaway";

	[NonSerialized] public static String BEHIND_THE_BACK_PASS = "BehindTheBackPass";
	[NonSerialized] public static String BEHIND_THE_BACK_PASS_LEFT = "BehindTheBackPassLeft";
	
	[NonSerialized] public static String SPIN_DRIBBLE = "SpinDribble";
	[NonSerialized] public static String SPIN_DRIBBLE2 = "SpinDribble2";
	[NonSerialized] public static String KICKOUT = "Kickout";
	[NonSerialized] public static String CHEAT = "Cheat";
	[NonSerialized] public static String FASTBREAK = "Fastbreak";
	
	[NonSerialized] public static String TOMAHAWK_ONE_HAND_PRE = "TomahawkOneHandPre";
	[NonSerialized] public static String TOMAHAWK_ONE_HAND_FALL = "TomahawkOneHandFall";
	
	/// <summary>
	/// Defensive idle clips come in four left and four right variants, and each string repeats its
	/// constant's name.
	/// </summary>
	[NonSerialized] public static String DEFENSE_IDLE_L1 = "DEFENSE_IDLE_L1";
	[NonSerialized] public static String DEFENSE_IDLE_L2 = "DEFENSE_IDLE_L2";
	[NonSerialized] public static String DEFENSE_IDLE_L3 = "DEFENSE_IDLE_L3";
	[NonSerialized] public static String DEFENSE_IDLE_L4 = "DEFENSE_IDLE_L4";
	[NonSerialized] public static String DEFENSE_IDLE_R1 = "DEFENSE_IDLE_R1";
	[NonSerialized] public static String DEFENSE_IDLE_R2 = "DEFENSE_IDLE_R2";
	[NonSerialized] public static String DEFENSE_IDLE_R3 = "DEFENSE_IDLE_R3";
	[NonSerialized] public static String DEFENSE_IDLE_R4 = "DEFENSE_IDLE_R4";
	
	[NonSerialized] public static String RUNNING_BACKWARDS = "RunningBackwards";
	[NonSerialized] public static String JOGGING_BACKWARDS = "JoggingBackwards";

	[NonSerialized] public static String SPIN_DUNK_PRE = "SpinDunk";
	[NonSerialized] public static String SPIN_DUNK_POST = "SpinDunkFall";
		
	[NonSerialized] public static String ALLEY_OOP_PRE = "AlleyOopPre";
	[NonSerialized] public static String ALLEY_OOP_POST_HANG = "AlleyOopHang";
	[NonSerialized] public static String ALLEY_OOP_POST_FALL = "AlleyOopFall";

	[NonSerialized] public static String PICK = "Pick";

	[NonSerialized] public static String GIVE_AND_GO = "GiveAndGo";

	/// <summary>
	/// Static initializers run in declaration order, so GUARD2 to GUARD5 already hold their strings
	/// here. Moving this line above them would fill the array with nulls. The four entries are held
	/// as a UnityScript Array, indexed 0 to 3.
	/// </summary>
	[NonSerialized] public static UnityScript.Lang.Array GUARD_IDLE_ANIMS = new string[]{GUARD2, GUARD3, GUARD4, GUARD5};
	
	
	
	/// <summary>
	/// Two candidate clips for rebounding, one defensive idle and one guard variant, at indexes 0
	/// and 1.
	/// </summary>
	[NonSerialized] public static UnityScript.Lang.Array REBOUND_ANIMATIONS = new string[]{DEFENSE_IDLE_R1, GUARD2};
}
