/// <summary>
/// Decides whether a drill is won or lost. The state starts invalid, start() sets the start state,
/// and each update() returns the state. Subclasses change that state from team scores once the ball
/// and player have settled. The match goal can only succeed; the single-player goal can also fail.
/// </summary>
[System.Serializable]
public class DrillGoal {
    [System.NonSerialized]
	public static int GOAL_INVALID = -1;
	[System.NonSerialized]
	public static int GOAL_SUCCEEDED = 1;
	[System.NonSerialized]
	public static int GOAL_FAILED = 2;
	[System.NonSerialized]
	public static int GOAL_START = 0;
	
	protected Match m_match;
	protected int m_state;

    public DrillGoal( Match p_match ) {
		m_state = GOAL_INVALID;
		m_match = p_match;
	}
	
	public virtual int update() {
		return m_state;
	}
	
	public virtual void start() {
		m_state = GOAL_START;
	}
}

[System.Serializable]
public class MatchDrillGoal : DrillGoal {
	[System.NonSerialized]
	private static int SCORE_GOAL = 5;
	public MatchDrillGoal(Match p_match) : base(p_match) {}
	
	/// <summary>
	/// Either team reaching five succeeds, but only once the ball is below height 1 or held;
	/// otherwise the state is left as it was.
	/// </summary>
	public override int update() {
		if ( m_match.homeTeam.score >= SCORE_GOAL && canComplete() ) {
			m_state = GOAL_SUCCEEDED;
		}
		else if ( m_match.awayTeam.score >= SCORE_GOAL && canComplete() ) {
			m_state = GOAL_SUCCEEDED;
		}
		return m_state;
	}
	
	private bool canComplete() {
		bool complete = (m_match.ball.height < 1);
		if ( !complete ) {
			complete = m_match.ball.isOwned();
		}
		return complete;
	}
}

[System.Serializable]
public class SingleDrillGoal : DrillGoal {
	[System.NonSerialized]
	private static int SCORE_GOAL = 5;
	public SingleDrillGoal(Match p_match) : base(p_match) {}
	
	public override int update() {
		Ball ball = m_match.ball;
		Team homeTeam = m_match.homeTeam;
		Player player = homeTeam.courtPlayers[0];
		
		// check Basket
		int shotNumber = m_match.drillTracker.shots();
		if ( homeTeam.score >= SCORE_GOAL && canComplete() ) {
			m_state = GOAL_SUCCEEDED;
		}
		else if ( (shotNumber <= 0) || ( shotNumber < SCORE_GOAL - homeTeam.score ) ) {
			if ( canComplete() ) {
				m_state = GOAL_FAILED;
			}
		}
		return m_state;
	}
	
	private bool canComplete() {
		Ball ball = m_match.ball;
		Player player = m_match.homeTeam.courtPlayers[0];
		
		// The first home court player must be on the ground before the ball check counts.
		bool complete = (player.height == 0);
		if (complete) {
			complete = (ball.height < 1);
			if (!complete) {
				complete = ball.isOwned();
			}
		}
		return complete;
	}
}
