/*
 * Ball state for an alley-oop pass. Entering it starts the pass on the ball, and each tick passes
 * p_alpha unchanged to the ball's updatePass, which BehindTheBackPass also uses.
 */
using System;

[Serializable]
public class AlleyOopPass: BallState {    
    [NonSerialized]
    private static BallState s_instance;
    
    public virtual void enter(BallStateMachine p_stateMachine) {        
        p_stateMachine.ball.startAlleyOopPass();
    }

    public virtual void execute(BallStateMachine p_stateMachine, double p_alpha) {
        Ball _ball = p_stateMachine.ball;
        _ball.updatePass(p_alpha);         
    }

    public virtual void exit(BallStateMachine p_stateMachine) {
    }
    
    public static BallState instance() {
        // Lazily created shared instance. Clearing it with releaseInstance makes the next request
        // build a new object.
        if (null == s_instance) s_instance = new AlleyOopPass();
        return s_instance;
    }

    public static void releaseInstance() {
        if (null != s_instance) s_instance = null;
    }
}
