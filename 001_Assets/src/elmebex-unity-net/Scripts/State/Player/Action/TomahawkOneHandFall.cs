/*
 * Last player action of the one-handed tomahawk. On entry it puts the player 1.7 short of the
 * basket straight away. For the first 30% of the fall animation it raises the height linearly from
 * 7.7 below the basket by up to 0.4; after that, updateGravity takes over each tick. When the
 * animation finishes it moves on to nextState.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class TomahawkOneHandFall: ActionState {
    [NonSerialized]
    private static ActionState s_instance;
    [NonSerialized]
    private static double DISTANCE_FOR_DUNK = 1.7f;
    [NonSerialized]
    private static double FEET_UNDER_BASKET = 7.7f;                
        
    public virtual void enter(ActionStateMachine p_stateMachine) {
        Player _player = p_stateMachine.player;
        PriorityQueue _priorities = new PriorityQueue();
        _priorities.enqueue(new FinishedCommand(_player.id, 1f));
        p_stateMachine.player.startAnimation(AnimationNames.TOMAHAWK_ONE_HAND_FALL, _priorities, false, false, true);
        // target = start + unit(basket - start)·(distance - 1.7). A start 3.7 from the basket ends
        // 2.0 along the line.
        _player.startLocation = _player.position2D;
        Vector2D _vector = _player.m_vector;        
        
        double _distance = 0f;
        
        _vector.copy(_player.team.opposingBasket.location);        
        _vector.decrementBy(_player.startLocation);
        _distance = _vector.length;
        _vector.normalize();
        _vector.scaleBy((float)(_distance - DISTANCE_FOR_DUNK));
        _vector.incrementBy(_player.startLocation);
        _player.targetLocation = _vector;
        // Only isDunking is raised; isShooting is never set or cleared in this state.
        _player.setIsDunking(true);

        // With p_max true the interpolation is skipped, and the player is placed at targetLocation
        // during enter, before any tick of the fall.
        setExpectedLocation(p_stateMachine, true);
    }    
    
    public virtual void setExpectedLocation(ActionStateMachine p_stateMachine, bool p_max) {
        Player _player = p_stateMachine.player;  
        Vector2D _startLocation = _player.startLocation;
        double _percentComplete = _player.animation.percentageComplete;
        
        if (p_max) _percentComplete = 1; 
        
        Vector2D _expectedLocation = _player.m_vector;
        _expectedLocation.copy(_player.targetLocation);
        _expectedLocation.decrementBy(_startLocation);
        double _distance = _expectedLocation.length;
        _expectedLocation.normalize();
        _expectedLocation.scaleBy((float)(_distance * _percentComplete));
        _expectedLocation.incrementBy(_startLocation);
        _player.position2D.copy(_expectedLocation);       
    }    
        
    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha) {
        Player _player = p_stateMachine.player;
        // Progress up to 0.3 is rescaled to the range 0 to 1 for updateHeight; for example, 15%
        // gives 0.5. Past 0.3, height is left to updateGravity.
        if (!(_player.animation.percentageComplete <= 0.3f)) _player.updateGravity(p_alpha); else updateHeight(_player, _player.animation.percentageComplete / 0.3f);        
    }
    
    public virtual void updateHeight(Player p_player, double p_percent) {
        // height = basket height - 7.7 + 0.4·p. So p 0.5 gives 0.2 above the base and p 1 gives
        // 0.4. The height is rewritten from scratch each tick rather than accumulated.
        p_player.height = p_player.team.opposingBasket.height - FEET_UNDER_BASKET + (p_percent*0.4f);        
    }

    public virtual void exit(ActionStateMachine p_stateMachine) {
        p_stateMachine.player.setIsDunking(false);
    }

    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine) {
        // Returns false for each type listed below and true for any other type.
        bool _valid = true;        
        int _type = p_msg.type;

        // CHANGE_POSITION is not among the types handled here, so for it this returns true and
        // nextState is left as it is.
        if (_type == AnimationMessage.JUMP_BALL
            || _type == AnimationMessage.PASS_BALL_STATE
            || _type == AnimationMessage.DUNK_BALL_STATE
            || _type == AnimationMessage.ALLEY_OOP_STATE
            || _type == AnimationMessage.BLOCK_BALL_STATE
            || _type == AnimationMessage.STEAL_BALL_STATE
            || _type == AnimationMessage.STEAL
            || _type == AnimationMessage.SHOOT_BALL_STATE) {
            _valid = false;             
        } else if (_type == AnimationMessage.FINISHED) {                                                                                                
            // Leaves the one-hand sequence for whatever nextState holds.
            p_stateMachine.changeToNextState();
            _valid = false;
        } else if (_type == AnimationMessage.FREE_THROW) {
            _valid = false;
        } else if (_type == AnimationMessage.MAN_TO_MAN_CHANGE_POSITION) {
            // Only the stored nextState changes; the fall still plays out.
            p_stateMachine.nextState = ManToManChangePosition.instance();
            _valid = false;
        } else if (_type == AnimationMessage.REBOUND_STATE) {
            _valid = false;
        }

        return _valid;
    }

    public static ActionState instance() {
        if (null == s_instance) s_instance = new TomahawkOneHandFall();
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
