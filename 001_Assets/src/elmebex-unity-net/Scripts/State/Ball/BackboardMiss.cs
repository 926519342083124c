/*
 * Ball state for a backboard miss. The ball follows its rail, and once more than 75% of the path
 * is covered the rebounder is flagged as chosen. Each time the rail ends, shotPhase goes up by one
 * and the code either hands off to a rebound or finishes the shot.
 */
using System;

[Serializable]
public class BackboardMiss: BallState {
    [NonSerialized]
    private static BallState s_instance;
    
    public virtual void enter(BallStateMachine p_stateMachine) {
        p_stateMachine.ball.startBackboardMiss();
        p_stateMachine.ball.shotPhase = 0;
    }

    public virtual void execute(BallStateMachine p_stateMachine, double p_alpha) {
        Ball _ball = p_stateMachine.ball;                      
        if (_ball.shotPhase < 2) {
            _ball.followRail(p_alpha);
            if (!(_ball.percentageMove <= 0.75)) _ball.rebounderChosen = true;
            if (!(_ball.percentageMove < 1)) {
                _ball.shotPhase = _ball.shotPhase + 1;
                // The dangling else binds to the inner if. On reaching phase 1, finishShot runs
                // only when reboundToPlayer returns false. Any other phase finishes the shot, and
                // once shotPhase reaches 2 execute does nothing.
                if (_ball.shotPhase == 1) if (_ball.reboundToPlayer()) {            
                } else _ball.finishShot(); else _ball.finishShot();
            }
        }
    }

    public virtual void exit(BallStateMachine p_stateMachine) {
    }
    
    public static BallState instance() {
        if (null == s_instance) s_instance = new BackboardMiss();
        return s_instance;
    }

    public static void releaseInstance() {
        if (null != s_instance) s_instance = null;
    }
}
