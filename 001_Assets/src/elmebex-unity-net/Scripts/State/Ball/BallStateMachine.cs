/*
 * Pairs one ball with its current state. Each update is delegated to that state, and every state
 * change calls exit on the old state and enter on the new one.
 */
using System;

[Serializable]
public class BallStateMachine {
    private Ball m_ball;
    private BallState m_state;

    public BallStateMachine(Ball p_ball) {
        m_ball = p_ball;
        // m_ball is assigned before the first changeState so that the initial state's enter
        // already sees the ball.
        changeState(Wait.instance());
    }

    public virtual void release() {
        m_ball = null;
        m_state = null;
    }

    public virtual Ball ball { 
        get {
            return m_ball;
        }
        set {
            m_ball = value;
        }
    }

    public virtual BallState state { 
        get {
            return m_state;
        }
    }

    public virtual void update(double p_alpha) {
        // Throws NullReferenceException when no state is set, for example after release or
        // changeState(null).
        m_state.execute(this, p_alpha);
    }

    public virtual void changeState(BallState p_state) {
        if (null != m_state) m_state.exit(this);
        m_state = p_state;
        
        // Passing null is allowed: the old state still exits, and nothing enters.
        if (null != m_state) m_state.enter(this);
    }
}
