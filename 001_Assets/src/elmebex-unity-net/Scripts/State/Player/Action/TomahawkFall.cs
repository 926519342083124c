/*
 * Last player action of the two-handed tomahawk. It plays the post-dunk fall animation with the
 * dunking flag raised. For the first 40% the height is left alone, after which updateGravity moves
 * the player each tick. When the animation finishes it leaves for nextState, which Tomahawk set to
 * IdleAction unless a position message has replaced it since.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TomahawkFall: ActionState {
    [NonSerialized]
    private static ActionState s_instance;
    
    public virtual void enter(ActionStateMachine p_stateMachine) {
        Player _player = p_stateMachine.player;
        PriorityQueue _priorities = new PriorityQueue();
        // Requests a FINISHED message, which triggers changeToNextState below.
        _priorities.enqueue(new FinishedCommand(_player.id, 1f));
        p_stateMachine.player.startAnimation(AnimationNames.TOMAHAWK_POST_FALL, _priorities, false, false, true);
        // Only isDunking is raised here; this state neither sets nor clears isShooting.
        p_stateMachine.player.setIsDunking(true);
    }    
    
    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha) {
        Player _player = p_stateMachine.player;
        // Up to 40% complete nothing changes, so the player holds the height they had on entry.
        // Past that point, updateGravity advances with p_alpha every tick.
        if (!(_player.animation.percentageComplete <= 0.4f)) _player.updateGravity(p_alpha);        
    }

    public virtual void exit(ActionStateMachine p_stateMachine) {
        p_stateMachine.player.setIsDunking(false);
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine) {
        // Returns false for each type listed below and true for any other type.
        bool _valid = true;        
        int _type = p_msg.type;

        // Ball and steal messages are swallowed so that nothing new starts during the fall.
        if (_type == AnimationMessage.JUMP_BALL
            || _type == AnimationMessage.PASS_BALL_STATE
            || _type == AnimationMessage.DUNK_BALL_STATE
            || _type == AnimationMessage.ALLEY_OOP_STATE
            || _type == AnimationMessage.BLOCK_BALL_STATE
            || _type == AnimationMessage.STEAL_BALL_STATE
            || _type == AnimationMessage.STEAL
            || _type == AnimationMessage.SHOOT_BALL_STATE) {
            _valid = false;             
        } else if (_type == AnimationMessage.CHANGE_POSITION) {
            // Position changes are stored for later and take effect only when FINISHED arrives.
            p_stateMachine.nextState = ChangePosition.instance();
            _valid = false;
        } else if (_type == AnimationMessage.FREE_THROW) {
            _valid = false;
        } else if (_type == AnimationMessage.FINISHED) {                                                                                                                                
            // This is the only exit from the tomahawk sequence: whatever is in nextState runs
            // next.
            p_stateMachine.changeToNextState();
            _valid = false;
        } else if (_type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION) {
            p_stateMachine.nextState = ManToManChangePosition.instance();
            _valid = false;
        } else if (_type == AnimationMessage.REBOUND_STATE) {
            _valid = false;
        }

        return _valid;
    }

    public static ActionState instance() {
        if (null == s_instance) s_instance = new TomahawkFall();
        return s_instance;
    }
    
    public static void releaseInstance() {
        if (null != s_instance) s_instance = null;
    }

    public virtual System.Object isInteruptable { 
        get {
            // Always a boxed false.
            return false;
        }
    }
}
