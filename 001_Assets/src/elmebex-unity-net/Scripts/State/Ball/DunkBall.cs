/*
 * Ball state for a dunk. On entry the ball starts the dunk and the rim clank is played once. After
 * that, each tick advances the ball with the same updateShot call that AirballShot uses.
 */
using System;

[Serializable]
public class DunkBall: BallState {    
    [NonSerialized]
    private static BallState s_instance;
    
    public virtual void enter(BallStateMachine p_stateMachine) {
        Ball _ball = null;
        _ball = p_stateMachine.ball;
        _ball.startDunk();
        SoundManager.getInstance().play("shot_miss_rim_clank"); // Fudging this sound so it can be heard.
    }

    public virtual void execute(BallStateMachine p_stateMachine, double p_alpha) {
        Ball _ball = p_stateMachine.ball;
        _ball.updateShot(p_alpha);         
    }

    public virtual void exit(BallStateMachine p_stateMachine) {        
    }
    
    public static BallState instance() {
        // Built on first request; after releaseInstance, the next request allocates a new
        // instance.
        if (null == s_instance) s_instance = new DunkBall();
        return s_instance;
    }

    public static void releaseInstance() {
        if (null != s_instance) s_instance = null;
    }
}
