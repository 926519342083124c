/*
 * Integer message codes for the animation system. The 100 range names animation events, the 200
 * range names ball action states, and 301 stands alone. AnimationCommand subclasses send these
 * codes as their message when an animation reaches a set fraction.
 */
using System;

[Serializable]
public sealed class AnimationMessage {
	/// <summary>
	/// These are static fields rather than constants, so code that branches on them must use if
	/// comparisons instead of switch case labels.
	/// </summary>
	[NonSerialized] public static int PASS = 100; 
	[NonSerialized] public static int SHOOT = 101;
	/// <summary>
	/// Sent by IdleCommand when its animation reaches its end.
	/// </summary>
	[NonSerialized] public static int IDLE = 102;
	[NonSerialized] public static int CHANGE_POSITION = 103;
	[NonSerialized] public static int JUMP_BALL = 104;
	[NonSerialized] public static int BLOCK = 105;
	[NonSerialized] public static int MAN_TO_MAN_CHANGE_POSITION = 106;
	[NonSerialized] public static int RACE = 107;
	[NonSerialized] public static int FINISHED = 108;
	
	/// <summary>
	/// Dispatched by TomahawkShootCommand once its animation is about 40% complete.
	/// </summary>
	[NonSerialized] public static int TOMAHAWK_SHOOT = 109;
	
	[NonSerialized] public static int FREE_THROW = 110;
	[NonSerialized] public static int INSTANT_MOVE = 111;
	[NonSerialized] public static int STEAL = 112;
	/// <summary>
	/// Dispatched by TomahawkRealign at fraction 0, which is the first update of its animation.
	/// </summary>
	[NonSerialized] public static int REALIGN = 113;
	[NonSerialized] public static int LAYUP = 114;
	[NonSerialized] public static int CHANGE_POSITION_RUN_BACKWARDS = 115;
	
	[NonSerialized] public static int MAN_TO_MAN_SWAP = 114;
	
////////////////////				Actions		
	[NonSerialized] public static int SHOOT_BALL_STATE = 201;
	[NonSerialized] public static int DUNK_BALL_STATE = 202;
	[NonSerialized] public static int PASS_BALL_STATE = 203;
	[NonSerialized] public static int BLOCK_BALL_STATE = 204;
	[NonSerialized] public static int ALLEY_OOP_STATE = 205;
	[NonSerialized] public static int STEAL_BALL_STATE = 206;
	[NonSerialized] public static int COLLECT_BALL_STATE = 207;
	[NonSerialized] public static int COLLECT_BALL_THROW_IN_STATE = 208;
	[NonSerialized] public static int TRAINING_INBOUND_STATE = 209;
	[NonSerialized] public static int DRIVE_STATE = 210;
	
	[NonSerialized] public static int DRIVE_INTERCEPT_STATE = 211;
	[NonSerialized] public static int DRIVE_INTERCEPT_FAIL_STATE = 212;
	[NonSerialized] public static int FAST_BREAK_STATE = 213;
	[NonSerialized] public static int LAYUP_STATE = 214;
	[NonSerialized] public static int REBOUND_STATE = 215;
	
	[NonSerialized] public static int SINGLE_TRAINING_INBOUND_STATE = 216;
	[NonSerialized] public static int SINGLE_TRAINING_IDLE_STATE = 217;
	[NonSerialized] public static int FAKE_SHOT_STATE = 218;
	[NonSerialized] public static int HAIL_MARY_STATE = 219;
	[NonSerialized] public static int KICKOUT_STATE = 220;
	
	[NonSerialized] public static int SUGGEST_STATE = 301;
}
