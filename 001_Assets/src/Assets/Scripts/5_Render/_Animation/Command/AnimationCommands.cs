/*
 * Presets of AnimationCommand. Each fixes the message and, unless a constructor takes one, the
 * completion fraction at which AnimationModel dispatches it.
 */
using System;
using UnityEngine;

[Serializable]
public class BlockCommand: AnimationCommand {
	/// <summary>
	/// Float literals widen to doubles slightly off their decimal value. 0.4f becomes about
	/// 0.40000001, so the priority truncates to 59 rather than 60, and 0.3f gives 69.
	/// </summary>
	public BlockCommand(int p_target) : base(p_target, AnimationMessage.BLOCK, 0.4f) {}	
}

[Serializable]
public class ChangePositionCommand: AnimationCommand {
	/// <summary>
	/// Fraction 1 fires only once the clip's elapsed fraction reaches 1, which for a non-looping
	/// clip is its clamped end.
	/// </summary>
	public ChangePositionCommand(int p_target) : base(p_target, AnimationMessage.CHANGE_POSITION, 1) {}
}

[Serializable]
public class FinishedCommand: AnimationCommand {
	public FinishedCommand(int p_target) : base(p_target, AnimationMessage.FINISHED, 1) {}
	/// <summary>
	/// Lets the finish message fire before the clip ends, for example at 0.8.
	/// </summary>
	public FinishedCommand(int p_target, double p_endPercentage) : base(p_target, AnimationMessage.FINISHED, p_endPercentage) {}
}

[Serializable]
public class IdleCommand: AnimationCommand {
	public IdleCommand(int p_target) : base(p_target, AnimationMessage.IDLE, 1) {}
}

[Serializable]
public class JumpBallCommand: AnimationCommand {
	public JumpBallCommand(int p_target) : base(p_target, AnimationMessage.JUMP_BALL, 0.3f) {}
}

[Serializable]
public class JumpShotCommand: AnimationCommand {
	public JumpShotCommand(int p_target) : base(p_target, AnimationMessage.SHOOT, 0.25f) {}
	public JumpShotCommand(int p_target, double p_percentage) : base(p_target, AnimationMessage.SHOOT, p_percentage) {}
}

[Serializable]
public class LayupCommand: AnimationCommand {
	public LayupCommand(int p_target) : base(p_target, AnimationMessage.LAYUP, 0.4f) {}
}

[Serializable]
public class PassCommand: AnimationCommand {
	public PassCommand(int p_target) : base(p_target, AnimationMessage.PASS, 0.3f) {}
	public PassCommand(int p_target, double p_percentage) : base(p_target, AnimationMessage.PASS, p_percentage) {}
}


[Serializable]
public class StealCommand: AnimationCommand {
	public StealCommand(int p_target) : base(p_target, AnimationMessage.STEAL, 0.3f) {}
}

[Serializable]
public class TomahawkRealign: AnimationCommand {
	/// <summary>
	/// Fraction 0 is met on the clip's first update, and its priority is 100.
	/// </summary>
	public TomahawkRealign(int p_target) : base(p_target, AnimationMessage.REALIGN, 0) {}	
}

[Serializable]
public class TomahawkShootCommand: AnimationCommand {
	public TomahawkShootCommand(int p_target) : base(p_target, AnimationMessage.TOMAHAWK_SHOOT, 0.4f) {}	
}
