/*
 * Player action for the take-off of the one-handed tomahawk. It stops 3.7 short of the basket,
 * aims 7.7 under the basket height and gives 21 units of airtime, and it uses the tomahawk dunk
 * skill. On entry it fixes the ground target, height goal and launch speed. Each tick it derives
 * position and height from animation progress. On FINISHED it snaps to the end pose, shoots the
 * ball as a dunk if the player still owns it, and moves to TomahawkOneHandFall, which then leads
 * to the IdleAction stored in nextState.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class TomahawkOneHand: ActionState {
    [NonSerialized]
    private static ActionState s_instance;            
    [NonSerialized]
    private static double DISTANCE_FOR_DUNK = 3.7f;
    [NonSerialized]
    private static double FEET_UNDER_BASKET = 7.7f;
    [NonSerialized]
    private static double TIME_IN_FREEFALL = 21;
    
    public virtual void enter(ActionStateMachine p_stateMachine) {
        Player _player = p_stateMachine.player;
        PriorityQueue _priorities = new PriorityQueue();
        // Requests a FINISHED message, which handleMessage uses to end the take-off.
        _priorities.enqueue(new FinishedCommand(_player.id, 1f));
        _player.startAnimation(AnimationNames.TOMAHAWK_ONE_HAND_PRE, _priorities, false, true, true);
        _player.startLocation = _player.position2D;
        Vector2D _vector = _player.m_vector;        
        
        double _distance = 0f;
        
        // target = start + unit(basket - start)·(distance - 3.7). Starting 10 from the basket
        // gives a point 6.3 along the line. Starting under 3.7 away makes the scale negative,
        // which places the point on the far side of the start from the basket.
        _vector.copy(_player.team.opposingBasket.location);        
        _vector.decrementBy(_player.startLocation);
        _distance = _vector.length;
        _vector.normalize();
        _vector.scaleBy((float)(_distance - DISTANCE_FOR_DUNK));
        _vector.incrementBy(_player.startLocation);
        _player.targetLocation = _vector;
        
        // Height is reset to 0 and the goal set 7.7 below the basket height before
        // calculateInitialVelocity reads targetHeight.
        _player.height = 0;
        _player.targetHeight = _player.team.opposingBasket.height - FEET_UNDER_BASKET;

        calculateInitialVelocity(p_stateMachine);
        // TomahawkOneHandFall moves to this state through changeToNextState, unless a position
        // message replaces nextState first.
        p_stateMachine.nextState = IdleAction.instance();
        if (_player.useDunk) _player.skills.useTomahawkDunk();
        _player.setIsDunking(true);
        _player.setIsShooting(true);
    }        
    
    public virtual void execute(ActionStateMachine p_stateMachine, double p_alpha) {
        Player _player = p_stateMachine.player;
        // Rotates toward the basket, then derives height and ground position fresh from animation
        // progress instead of adding to them per tick.
        _player.rotateHeadingTowardsTarget(_player.team.opposingBasket.location, p_alpha);        
        setExpectedHeight(p_stateMachine);
        setExpectedLocation(p_stateMachine);    
    }

    public virtual void exit(ActionStateMachine p_stateMachine) {
        p_stateMachine.player.setIsDunking(false);
        p_stateMachine.player.setIsShooting(false);
    }
    
    public virtual void setExpectedHeight(ActionStateMachine p_stateMachine) {
        setExpectedHeight(p_stateMachine, false);
    }
    
    public virtual void setExpectedHeight(ActionStateMachine p_stateMachine, bool p_max) {
        Player _player = p_stateMachine.player;
        double _animationLength = GameSettings.instance().alphaForAnimation(AnimationNames.TOMAHAWK_PRE);
        double _percentComplete = p_stateMachine.player.animation.percentageComplete;
        // p_max forces the 100% value, which handleMessage uses when it snaps the final pose.
        if (p_max) _percentComplete = 1;
        double _expectedTime = _percentComplete * _animationLength;     
        
        _expectedTime = mapToAirTime(_expectedTime, _animationLength);
        double _gravity = GameSettings.instance().getGravity();
        // h = g·t²/2 + v0·t with t from mapToAirTime. At completion t is exactly 21, so h lands on
        // targetHeight as the animation ends.
        double _height = 0.5f * _gravity * _expectedTime * _expectedTime + _player.initialVerticalVelocity * _expectedTime;
        _player.height = _height;
    }
    
    public virtual double mapToAirTime(double p_time, double p_animationAlphas) {
        double _startFreefall = default(double);
        double _result = default(double);
        _startFreefall = p_animationAlphas - TIME_IN_FREEFALL;
        
        // Air time is 0 until the last 21 units, then the time since freefall began. For a length
        // of 80, freefall starts at 59: time 50 gives 0 and time 70 gives 11. With a length under
        // 21, the start is negative and air time is already positive at time 0.
        if (_startFreefall <= p_time) _result = p_time - _startFreefall; else _result = 0;
        
        return _result;
    }
    
    public virtual void calculateInitialVelocity(ActionStateMachine p_stateMachine) {
        Player _player = p_stateMachine.player;
        double _gravity = GameSettings.instance().getGravity();
        double _duration = TIME_IN_FREEFALL;        
        // Solves targetHeight = g·T²/2 + v0·T for v0 with T = 21, so targetHeight must be set
        // before this call.
        _player.initialVerticalVelocity = (_player.targetHeight - (_gravity * _duration * _duration * 0.5f)) / _duration;       
    }
    
    public virtual void setExpectedLocation(ActionStateMachine p_stateMachine) {
        setExpectedLocation(p_stateMachine, false);
    }
    
    public virtual void setExpectedLocation(ActionStateMachine p_stateMachine, bool p_max) {
        Player _player = p_stateMachine.player;  
        Vector2D _startLocation = _player.startLocation;
        // The player is placed along the straight line from startLocation to targetLocation at the
        // animation's progress. For example, 40% of a 6.3 path is 2.52 from the start. m_vector is
        // reused as scratch space.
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
    
    public virtual bool handleMessage(GameMessage p_msg, ActionStateMachine p_stateMachine) {
        // Returns false for each type listed below and true for any other type.
        bool _valid = true;
        int _type = p_msg.type;

        // Ball and steal messages are swallowed with no effect while the take-off runs.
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
            Player _player = p_stateMachine.player;                
            Ball _ball = _player.match.ball;                
            // The boost flag is refreshed from a fast-break drive or a boosted dunk or drive
            // button before shotSuccess is called.
            _player.boostedDunk = _player.fastBreakDrive || _player.isBoosted(Button.DUNK) || _player.isBoosted(Button.DRIVE);
            bool _success = ProbabilityCalculator.instance().shotSuccess(_player);
            _success = true; // Dunks always succeed.
            // Snaps the player to targetHeight at targetLocation before the shot, whatever frame
            // the message arrived on.
            setExpectedHeight(p_stateMachine, true);                
            setExpectedLocation(p_stateMachine, true);
                		
            // Only record and shoot if this player still owns the ball.
            if (_ball.owner == _player) {
                _player.team.statistics.recordFieldGoal(_player, _success);
                _player.team.statistics.recordDunk(_player, _success);
                _ball.shoot(_success, Ball.DUNK_SHOT);
            }

            // Runs whether or not the owner check above let the shot happen.
            p_stateMachine.changePossessionStatus(false);
            p_stateMachine.changeState(TomahawkOneHandFall.instance());
            _valid = false;
        } else if (_type == AnimationMessage.CHANGE_POSITION) {
            // Only nextState changes; the one-hand sequence carries on.
            p_stateMachine.nextState = ChangePosition.instance();
            _valid = false;
        } else if (_type == AnimationMessage.FREE_THROW) {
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
        if (null == s_instance) s_instance = new TomahawkOneHand();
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
