/*
 * Ball state for a shot that hits the rim and comes off it. On entry the aim point is nudged, the
 * target height is raised by 2.5 and the speed is multiplied by 1.4 before the launch velocity is
 * computed. Execute follows the first rail; at its end it plays the clank and sets a second arc.
 * The end of that second rail finishes the shot, and shotPhase counts the rails completed.
 */
using System;

[Serializable]
public class BackboardShot: BallState {
    [NonSerialized]
    private static BallState s_instance;
    
    public virtual void enter(BallStateMachine p_stateMachine) {
        Ball _ball = p_stateMachine.ball;
        _ball.startShot();
        
        double _xAdjust = 0;
        
        // Targets at x 40 or more move +0.75 and all others move -1. For example, 42 becomes 42.75
        // and 10 becomes 9.
        if (!(_ball.target.x >= 40)) _xAdjust = -1; else  _xAdjust = 0.75f;
           
        double _yAdjust = 0;
        
        // A ball below y 23 lowers the aim by 1, and one above y 27 raises it by 1. Between 23 and
        // 27 inclusive, target.y is left unchanged.
        if (!(_ball.location.y >= 23)) _yAdjust -= 1; 

        if (!(_ball.location.y <= 27)) _yAdjust += 1;
        
        _ball.target.x = (float)(_ball.target.x + _xAdjust);
        _ball.target.y = (float)(_ball.target.y + _yAdjust);
        _ball.targetHeight = _ball.targetHeight + 2.5f;
        _ball.moveType = Ball.RIM_SHOT;
        _ball.moveSpeed = _ball.moveSpeed * 1.4f;
        _ball.calculateInitialVelocity();
        _ball.shotPhase = 0;
    }

    public virtual void execute(BallStateMachine p_stateMachine, double p_alpha) {
        Ball _ball = p_stateMachine.ball;
        if (_ball.shotPhase < 2) {
            _ball.followRail(p_alpha);
            
            if (!(_ball.percentageMove < 1)) {
                _ball.shotPhase = _ball.shotPhase + 1;
                if (_ball.shotPhase == 1) {
                    SoundManager.getInstance().play("shot_miss_rim_clank");
                    // m_vector is reused as scratch space, so whatever it held before is
                    // overwritten here.
                    Vector2D _rimLocation = _ball.m_vector;                
                    _rimLocation.copy(_ball.target);  
                    
                    // The second arc aims one unit back toward mid-court in x, at y 25, and 2.5
                    // below the ball's current height. For example, a target at x 43 past the
                    // court's half-width becomes 42.
                    if (!(_rimLocation.x <= Court.COURT_WIDTH * 0.5f)) _rimLocation.x = _rimLocation.x - 1; else _rimLocation.x = _rimLocation.x + 1;
                        
                    _rimLocation.y = 25;
                    _ball.setBallArc(6, _rimLocation, _ball.height - 2.5f);
                } else _ball.finishShot();
            }
        }
    }

    public virtual void exit(BallStateMachine p_stateMachine) {
    }
    
    public static BallState instance() {
        if (null == s_instance) s_instance = new BackboardShot();
        return s_instance;
    }

    public static void releaseInstance() {
        if (null != s_instance) s_instance = null;
    }
}
